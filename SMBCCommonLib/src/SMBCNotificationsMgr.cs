/*
 * Declares a public class whose empty constructor sets no state and does no work.
 */
using System.Security.Principal;

using SMStrings;
using SMHelpers;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    public class SMBCNotificationsMgr
    {

       
        public SMBCNotificationsMgr()
        {
        }
    }
}
