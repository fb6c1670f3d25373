/*
 * Carries the results of network-name checks, site validation and mirror breaking as data
 * contracts. The site validation result can roll its per-item statuses into a single success flag
 * plus separate warning and error flags.
 */
namespace SMBCInterfaces
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class SMNetNameValidationResults
    {
        [DataMemberAttribute]
        public bool bNetNameUp;

        [DataMember]
        public string strMsg = string.Empty;
    }

    [DataContractAttribute]
    public class SMBCSiteValidationResults : SMBCOpResult
    {
        [DataMember]
        public List<SMResultInfo> listResults = new List<SMResultInfo>();

        /// <summary>
        /// Scans every entry without stopping early, so both flags can end up true, and a warning
        /// alone also means failure. For example, one eWarning entry and no eError gives bWarnings
        /// true, bErrors false and a false return. A null result or list, or any exception, sets
        /// bErrors and returns false.
        /// </summary>
        public static bool Succedded(SMBCSiteValidationResults results,
            out bool bWarnings, out bool bErrors)
        {
            bWarnings = false;
            bErrors = false;
            try
            {
                if (results == null || results.listResults == null)
                {
                    bErrors = true;
                    return false;
                }
                foreach (SMResultInfo info in results.listResults)
                {
                    if (info.opStatus == SMBCOperationStatus.eError)
                        bErrors = true;
                    else if (info.opStatus == SMBCOperationStatus.eWarning)
                        bWarnings = true;
                }
                if (bErrors || bWarnings)
                    return false;
                return true;

            }
            catch (Exception)
            {
                bErrors = true;
                return false;
            }
        }

        /// <summary>
        /// Set when the object is built with new; data contract deserialization does not run field
        /// initializers, so a received object keeps the value that was sent.
        /// </summary>
        [DataMemberAttribute]
        public DateTime timeValidation = DateTime.Now;
    }

    [DataContractAttribute]
    public class SMBCBreakMirrorResults : SMBCOpResult
    {
        [DataMemberAttribute]
        public List<SMSnapMirror> drMirrors = new List<SMSnapMirror>();

        [DataMember]
        public List<SMSnapMirror> invalidMirrors = new List<SMSnapMirror>();
    }
}
