/*
 * Defines the data contracts exchanged for running scripts and for reporting the outcome of
 * Exchange shutdown, LUN connection, restore, cleanup and the overall workflow. SMBCRunScriptInfo
 * carries a script's server, file and arguments, the integer result and an SMConditionCheck, and
 * Succedded compares that result against the condition. Several step result types add nothing to
 * SMBCOpResult and serve as distinct typed holders, while SMBCWorkflowResults bundles one of each
 * step result.
 */
namespace SMBCInterfaces
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Runtime.Serialization;

    using SMEStrings;

    [DataContractAttribute]
    public class SMBCRunScriptInfo
    {
        /// <summary>
        /// Bool to indicate whether the results of the scirpt should be vallidated
        /// as well.
        /// </summary>
        [DataMemberAttribute]
        public bool bCheckResults;

        [DataMemberAttribute]
        public string strServer = string.Empty;
        
        [DataMemberAttribute]
        public string strFile = string.Empty;
        
        [DataMemberAttribute]
        public string strArgs = string.Empty;

        /// <summary>
        /// If bCheckResults is true, the nResults value will be checkd against
        /// the Contions contained in the check object
        /// </summary>
        [DataMemberAttribute]
        public int nResult;

        /// <summary>
        /// The check is private, so its values arrive only through the data contract; a new
        /// instance holds SMOp's zero value and 0.
        /// </summary>
        [DataMemberAttribute]
        SMConditionCheck check = new  SMConditionCheck();

        /// <summary>
        /// Method to Calculate if the operation succeeded based on the Condition
        /// check.
        /// </summary>
        /// <returns></returns>
        public bool Succedded()
        {
            // With bCheckResults false the script counts as succeeded, whatever nResult is.
            if (!bCheckResults)
                return true;

            if(check.condition == SMOp.equalto)
            {
                if(nResult != check.nValue)
                    return false ;
                else
                    return true ;

            }
            else if (check.condition == SMOp.greater_than)
            {
                // greater_than fails when nResult is at or below nValue; for nValue 0, a result of
                // 0 fails and 1 passes.
                if(nResult <= check.nValue)
                    return false ;
                else
                    return true ;
            }
            else if (check.condition == SMOp.greaterthan_equalto)
            {
                // greaterthan_equalto fails only below nValue; for nValue 0, a result of 0 passes
                // and -1 fails.
                if(nResult < check.nValue)
                    return false ;
                else
                    return true ;
                
            }
            else if (check.condition == SMOp.less_than)
            {
                if(nResult >= check.nValue)
                    return false ;
                else
                    return true ;
                
            }
            else if (check.condition == SMOp.lessthan_or_equalto)
            {
                if(nResult > check.nValue)
                    return false ;
                else
                    return true ;
                
            }
            else if (check.condition == SMOp.not_equalto)
            {
                if (nResult == check.nValue)
                    return false ;
                else
                    return true ;

			}		
            // A condition matching none of the six operators counts as success.
            return true ;
        }
    }

    [DataContractAttribute]
    public class SMConditionCheck
    {
        [DataMemberAttribute]
        public SMOp condition;
        
        [DataMemberAttribute]
        public int nValue;
    }

    [DataContractAttribute]
    public class SMBCExShutdownResults : SMBCOpResult
    {
        [DataMemberAttribute]
        public SMHost hostInfo;
        
        [DataMemberAttribute]
        public string strDetails = string.Empty;

        /// <summary>
        /// Concatenates source and message with no separator, then a string table entry, the status
        /// name and a closing bracket. For source "S", message "M" and status eError the result is
        /// "SM", then the table text, then "eError]". A null argument or any exception gives an
        /// empty string.
        /// </summary>
        public static string GetDescription(SMBCExShutdownResults results)
        {
            try
            {
                string strDesc = string.Empty;
                if (results == null)
                    return string.Empty;
                if (!string.IsNullOrEmpty(results.strSource))
                    strDesc += results.strSource;
                if(!string.IsNullOrEmpty(results.strMessage))
                    strDesc += results.strMessage;


                SMBCOperationStatus status = results.eStatus;

                strDesc = strDesc + SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STATUS_15")+ status.ToString()+ "]";

                return strDesc;
            }
            catch (Exception)
            {
                return string.Empty;
            }


        }
    }

    [DataContractAttribute]
    public class SMBCLunConnectionResults : SMBCOpResult
    {
        public SMLunConnectResults resultsSif = null;
        
        public SMLunConnectResults resultsEx = null;
    }

    [DataContractAttribute]
    public class SMBCExReInstationResults : SMBCOpResult
    {
    }

    [DataContractAttribute]
    public class SMBCRestoreResults : SMBCOpResult
    {
    }

    [DataContractAttribute]
    public class SMBCCleanupResults : SMBCOpResult
    {
    }

    [DataContractAttribute]
    public class SMBCExOfflineResults : SMBCOpResult
    {
    }

    [DataContractAttribute]
    public class SMBCProgressInfo
    {
        [DataMemberAttribute]
        public string strSource = string.Empty;

        [DataMemberAttribute]
        public List<string> listProgressDetails = new List<string>();
    }

    [DataContractAttribute]
    public class SMBCLunConnectProgressInfo
    {
        [DataMemberAttribute]
        public string strLun = string.Empty;

        [DataMemberAttribute]
        public string strDescription = string.Empty;

        [DataMemberAttribute]
        public SMBCOperationStatus opStatus = SMBCOperationStatus.eUnknown;
    }

    /// <summary>
    /// Only resSiteValidation is marked DataMember, so it alone crosses the data contract. The
    /// other step results are plain fields that start as empty instances.
    /// </summary>
    [DataContractAttribute]
    public class SMBCWorkflowResults : SMBCOpResult
    {
        [DataMemberAttribute]
        public SMBCSiteValidationResults resSiteValidation = new SMBCSiteValidationResults();

        public SMBCBreakMirrorResults resBreakMirrors = new SMBCBreakMirrorResults();

        public SMBCLunConnectionResults resLunConnection = new SMBCLunConnectionResults();

        public SMBCExReInstationResults resExReInstate = new SMBCExReInstationResults();

        public SMBCRestoreResults resRestoreResults = new SMBCRestoreResults();

        public SMBCCleanupResults resCleanupResults = new SMBCCleanupResults();

        public SMBCExOfflineResults resExOfflineResults = new SMBCExOfflineResults();
    }
}
