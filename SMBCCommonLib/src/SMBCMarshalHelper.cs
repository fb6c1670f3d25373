/*
 * Declares an empty internal class in the global namespace, outside SMBCCommonLib.
 */
using SMHelpers;
using System.Security.Principal;
using SMStrings;
using SMBCInterfaces;

namespace SMBCCommonLib
{
}
internal class SMBCMarshalHelper
{

}
