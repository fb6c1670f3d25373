using SMStrings;
using SMESTRINGS;
using System.ServiceModel;
using SMInterfaces;
using SMHelpers;
using SMBCInterfaces;
using System.Security.Principal;
using System.Xml.Serialization;
using System.Security.AccessControl;
using SMSched;
using System.CodeDom;
using SMBC;

namespace SMBCCommonLib
{
    #region class SMBCConfigSvcProvider


    /// <summary>
    /// Holds no state or members; only the parameterless constructor is defined, so instances carry
    /// nothing.
    /// </summary>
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
