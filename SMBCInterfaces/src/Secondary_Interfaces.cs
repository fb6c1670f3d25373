/*
 * Data-contract types exchanged for business continuity operations: plan context with its
 * activities and per-task scripts, cancel and preview results, generic result info, LUN connect
 * and disconnect parameters and results, snapshot details, and restore inputs. Most are plain
 * field holders whose initializers give new instances non-null strings and lists. A data contract
 * deserializer does not run those initializers, so received objects carry only what was sent. The
 * LUN result lists add Succedded and GetResultMessage, and SMVolumeSnapshotInfo splits a
 * storage:volume string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SMEStrings;

namespace SMBCInterfaces
{
    /// <summary>
    /// Class that holds plan context info for different common exchange functions
    /// </summary>
    [DataContract]
    public class SMBCPlanContextInfo
    {
        [DataMember]
        public SMWkFlowType eWkflowType;

        [DataMember]
        public string strPlanPath = string.Empty;

        [DataMember]
        public string strFrom = string.Empty;

        [DataMember]
        public string strTo = string.Empty;

        /// <summary>
        /// Added to hold the source and destination exchange names
        /// </summary>
        [DataMember]
        public string strSource = string.Empty;

        [DataMember]
        public string strDestination = string.Empty;

        /// <summary>
        /// Added to handle script invocations between tasks or at the different stages of the failover
        /// </summary>
        [DataMember]
        public List<string> lstActivities = new List<string>();

        /// <summary>
        /// Added to handle script invocations between tasks or at the different stages of the failover
        /// </summary>
        [DataMember]
        public List<SMBCTaskScript> lstScripts = new List<SMBCTaskScript>();

        /// <summary>
        /// Builds a fixed English heading followed by one line per activity, each text coming from
        /// SMBCHelper.GetTaskDescription. A null context or activity list gives an empty string,
        /// while an empty list gives the heading alone. Any exception also yields an empty string
        /// rather than a partial list.
        /// </summary>
        public static string GetTaskDescriptionForPlan(SMBCPlanContextInfo context)
        {
            try
            {
                if (context == null || context.lstActivities == null)
                    return string.Empty;

                string strDesc = "The following tasks will be executed." + System.Environment.NewLine + System.Environment.NewLine;
                foreach (string str in context.lstActivities)
                {
                    strDesc += SMBCHelper.GetTaskDescription(str) + System.Environment.NewLine;
                }

                return strDesc;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

    }

    /// <summary>
    /// Class that provides required script information for given task 
    /// </summary>
    [DataContract]
    public class SMBCTaskScript
    {
        [DataMember]
        public bool bBefore;

        [DataMember]
        public bool bAfter;

        [DataMember]
        public string strTask = string.Empty;

        /// <summary>
        /// Both script holders are allocated by their initializers for instances built with new.
        /// </summary>
        [DataMember]
        public SMBCRunScriptInfo beforeScript = new SMBCRunScriptInfo();

        [DataMember]
        public SMBCRunScriptInfo afterScript = new SMBCRunScriptInfo();
    }

    /// <summary>
    /// Class to hold the results of cancel operation
    /// </summary>
    [DataContract]
    public class SMBCCancelResults
    {
        [DataMember]
        public bool bIsSuccessful;

        [DataMember]
        public string strDescription = string.Empty;
    }

    [DataContract]
    public class SMBCPreviewResult
    {
        /// <summary>
        /// Defaults to true for instances created with new.
        /// </summary>
        [DataMember]
        public bool bOk = true;

        [DataMember]
        public string strActivity = string.Empty;

        [DataMember]
        public List<string> lstInfo = new List<string>();
    }

    [DataContract]
    public class SMBCPreviewResults: SMBCOpResult
    {
        /// <summary>
        /// Per-activity preview entries, added to the members inherited from SMBCOpResult.
        /// </summary>
        [DataMember]
        public List<SMBCPreviewResult> lstInfo = new List<SMBCPreviewResult>();
    }

    ///<summary>SMResultInfo stores the result of a call into a C# interface 
    /// Defined here to avoid inconsistency between the C# and C++ interfaces
    ///</summary>
    [Serializable]
    [DataContract]
    public class SMResultInfo
    {
        [DataMember]
        public Int32 nErrorCode;

        [DataMember]
        public String strResult = string.Empty;

        [DataMember]
        public String strDescription = string.Empty;

        [DataMember]
        public String strCause = string.Empty;

        [DataMember]
        public String strResolution = string.Empty;

        /// <summary>
        /// Defaults to eUnknown only for instances created with new; a deserialized object gets the
        /// value that was sent, or the enum's default if the member was absent.
        /// </summary>
        [DataMember]
        public SMBCOperationStatus opStatus = SMBCOperationStatus.eUnknown;
    };

    ///<summary>SMLunConnectParam stores the parameters for lun ConnectEx
    ///</summary>
    [DataContract]
    public class SMLunConnectParam
    {
        [DataMember]
        public List<SMLUNInitiators> luns = new List<SMLUNInitiators>();

        [DataMember]
        public bool bShared;

        [DataMember]
        public bool bAbortOnError;

        [DataMember]
        public string strResGroup = string.Empty;

        /// <summary>
        /// Defaults to 2 for new instances unless the caller assigns another value.
        /// </summary>
        [DataMember]
        public int nConcurrencyLevel = 2;
    };

    ///<summary>SMLunDisConnectParam stores the parameters for lun DisconnectEx
    ///</summary>
    [DataContract]
    public class SMLunDisConnectParam
    {
        [DataMember]
        public List<SmLun> luns = new List<SmLun>();

        [DataMember]
        public bool bAbortOnError;

        [DataMember]
        public int nConcurrencyLevel = 2;
    };

    /// <summary>
    /// The smSnapShotInfo class contains all fields of the
    /// corresponding C++ struct sm_snap_shot_info.
    /// </summary>
    [DataContract]
    public class SmSnapShotInfo
    {
        /// <summary>
        /// Every field carries [DataMember], and the class is marked [DataContract]. So a
        /// data contract serializer sends all of these values.
        /// </summary>
        [DataMember] public String snapName;
        [DataMember] public M_OLD_LARGE_INTEGER modTime;
        [DataMember] public M_OLD_ULARGE_INTEGER total;
        [DataMember] public M_OLD_ULARGE_INTEGER cum_total;
        [DataMember] public String strPercentTotal;
        [DataMember] public String strPercentUsed;
        [DataMember] public System.DateTime timestamp;
        [DataMember] public UInt64 busy;
        [DataMember] public UInt64 type;
        [DataMember] public SmSnapShotType eTypeOfSnapShot;
    };

    ///<summary>SMLunConnectResult stores result of connecting a Lun
    ///</summary>
    [DataContract]
    public class SMLunConnectResult
    {
        [DataMember]
        public SmSdOpStatus status;

        [DataMember]
        public SmLun lun = new SmLun();

        [DataMember]
        public string strMsg = string.Empty;
    };

    ///<summary>SMLunConnectResults is a list of individual lun connection results.
    ///</summary>
    [DataContract]
    public class SMLunConnectResults
    {
        [DataMember]
        public List<SMLunConnectResult> connectionResults = new List<SMLunConnectResult>();

        /// <summary>
        /// Success requires a non-empty list in which no entry is ERR, NOP or Pending; OK and any
        /// other status pass. Example: statuses OK, OK give true; OK, Pending give false; an empty
        /// or null list gives false.
        /// </summary>
        public bool Succedded()
        {
            if (connectionResults == null || connectionResults.Count <= 0)
                return false;

            foreach (SMLunConnectResult result in connectionResults)
            {
                if (result.status == SmSdOpStatus.ERR || 
                    result.status == SmSdOpStatus.NOP ||
                    result.status == SmSdOpStatus.Pending)
                    return false;
            }

            return true;
        }

        public string GetResultMessage()
        {
            string strMsg = string.Empty;
            try
            {
                if (connectionResults == null || connectionResults.Count <= 0)
                {
                    // An empty or missing list produces this single message and no per-LUN lines.
                    strMsg = StringTable.GetString("SMBCINTERFACES_THELUNCONNECTIO_12");
                    return strMsg;
                }

                // Each result appends its LUN description and a status label. ERR, NOP, Pending
                // and unrecognized statuses also append the detail text when strMsg is set. A
                // result is skipped when its description already occurs anywhere in the message,
                // so repeated results for one LUN report only the first status seen.
                foreach (SMLunConnectResult result in connectionResults)
                {
                    if (result.status == SmSdOpStatus.OK)
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_CONNECTEDN_112");
                    }
                    else if (result.status == SmSdOpStatus.ERR) 
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_ERRORN_116");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                    else if (result.status == SmSdOpStatus.NOP) // Not attempted at all
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_CONNECTIONNOTP_113");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                    else if (result.status == SmSdOpStatus.Pending)
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_OPERATIONPENDI_117");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                    else
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_UNKNOWNSNAPDRI_118");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                // A failure part-way, such as a result whose lun is null, appends a generic error
                // line plus the exception message to what was built so far instead of discarding
                // it.
                strMsg += StringTable.GetString("SMBCINTERFACES_NANERROROCCURE_106") + StringTable.GetString("SMBCINTERFACES_DETAILS_13") + exp.Message;
            }

            return strMsg;
        }
    };

    ///<summary>SMLunDisConnectResult stores result of Disconnecting a Lun
    ///</summary>
    [DataContract]
    public class SMLunDisConnectResult
    {
        [DataMember]
        public SmSdOpStatus status;

        [DataMember]
        public SmLun lun = new SmLun();

        [DataMember]
        public string strMsg = string.Empty;
    };

    ///<summary>SMLunDisConnectResults is a list of individual lun disconnection results.
    ///</summary>
    [DataContract]
    public class SMLunDisConnectResults
    {
        [DataMember]
        public List<SMLunDisConnectResult> disconnectResults = new List<SMLunDisConnectResult>();

        /// <summary>
        /// Same rule as SMLunConnectResults.Succedded: the list must be non-empty and contain no
        /// ERR, NOP or Pending entry.
        /// </summary>
        public bool Succedded()
        {
            if (disconnectResults == null || disconnectResults.Count <= 0)
                return false;

            foreach (SMLunDisConnectResult result in disconnectResults)
            {
                if (result.status == SmSdOpStatus.ERR ||
                    result.status == SmSdOpStatus.NOP ||
                    result.status == SmSdOpStatus.Pending)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Same structure as the connect report, with disconnect-specific labels for OK and NOP.
        /// The same first-status-wins skipping by LUN description applies, and exceptions are
        /// appended rather than thrown.
        /// </summary>
        public string GetResultMessage()
        {
            string strMsg = string.Empty;
            try
            {
                if (disconnectResults == null || disconnectResults.Count <= 0)
                {
                    strMsg = StringTable.GetString("SMBCINTERFACES_THELUNDISCONNEC_14");
                    return strMsg;
                }

                foreach (SMLunDisConnectResult result in disconnectResults)
                {
                    if (result.status == SmSdOpStatus.OK)
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_DISCONNECTEDN_114");
                    }
                    else if (result.status == SmSdOpStatus.ERR) 
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_ERRORN_116");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                    else if (result.status == SmSdOpStatus.NOP) // Not attempted at all
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_DISCONNECTNOTP_115");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                    else if (result.status == SmSdOpStatus.Pending)
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_OPERATIONPENDI_117");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                    else
                    {
                        if (!strMsg.Contains(result.lun.LunDescription()))
                        {
                            strMsg += result.lun.LunDescription() + StringTable.GetString("SMBCINTERFACES_UNKNOWNSNAPDRI_118");
                            if (!string.IsNullOrEmpty(result.strMsg))
                                strMsg += StringTable.GetString("SMBCINTERFACES_DETAILS_13") + result.strMsg + "\n";
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                strMsg += StringTable.GetString("SMBCINTERFACES_NANERROROCCURE_107") + StringTable.GetString("SMBCINTERFACES_DETAILS_13") +exp.Message;
            }

            return strMsg;
        }

    };

    /*******************************************************************************
     * SMRestoreData
     * *************
     * Holds information for failover/failback
     * *******************************************************************************/
    [DataContract]
    public class SMRestoreData
    {
        /*************************************************
         * Boolean Flags
         **************************************************/
        [DataMember]
        public bool bAbortOnError;

        [DataMember]
        public List<SMVolumeSnapshotInfo> lstVolSnapShotInfo = new List<SMVolumeSnapshotInfo>();
    }


    /*******************************************************************************
    * SMVolumeSnapshotInfo
    * **************
    * Holds storage system and volume and snapshot information.
    *******************************************************************************/
    [DataContract]
    public class SMVolumeSnapshotInfo
    {
        /************************************************
         * Restore Specific Fields
         ************************************************/
        [DataMember] public string strStorageSystem = string.Empty;
        [DataMember] public string strVolume = string.Empty;
        [DataMember] public string strSnapshot = string.Empty;
        /************************************************
      * Functions
      *************************************************/

        public SMVolumeSnapshotInfo()
        {

        }

        /// <summary>
        /// Expects strVol as a storage system and a volume separated by a colon. Example:
        /// filer1:vol5 gives strStorageSystem filer1 and strVolume vol5, and a:b:c keeps a and b
        /// and drops c. Without a colon, reading index 1 throws and both parts are reset to empty;
        /// a null strVol ends the same way. strSnapshot, assigned first, keeps its value in every
        /// case.
        /// </summary>
        public SMVolumeSnapshotInfo(string strVol, string strSnap)
        {
            strSnapshot = strSnap;
            try
            {
                string[] strVolTemp = strVol.Split(':');
                strStorageSystem = strVolTemp[0];
                strVolume = strVolTemp[1];
            }
            catch (Exception)
            {
                strStorageSystem = string.Empty;
                strVolume = string.Empty;
            }
        }

    }

    /// <summary>
    /// Returns the result of snapshot restore.
    /// </summary>
    [DataContract]
    public class SmSnapshotRestoreResult
    {
        [DataMember]
        public SmSdOpStatus status;

        [DataMember]
        public string strStorageSystemName = string.Empty;

        [DataMember]
        public string strVolumeName = string.Empty;

        [DataMember]
        public string strSnapshotName = string.Empty;

        [DataMember]
        public string strErrDescription = string.Empty;

    }

    /*******************************************************************************
    * SMNetNameValidationInput
    * **************
    * Input class for Network name validation interface
    *******************************************************************************/
    [DataContract]
    public class SMNetNameValidationInput
    {
        [DataMember]
        public string strNetworkName = string.Empty;
    }

}
