/*
 * Declares a public class whose only member is an empty parameterless constructor, so creating one
 * holds no state and does no work.
 */
using SMStrings;
using System.ServiceModel;
using SMHelpers;
using SMBCInterfaces;
using System.Security.Principal;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.CodeDom;

namespace SMBCCommonLib
{
    #region class SMBCConfigSvcProvider


    public class SMBCConfigSvcProvider
    {
        #region constructors

        public SMBCConfigSvcProvider()
        {
        }

        #endregion
    }
    #endregion
}
