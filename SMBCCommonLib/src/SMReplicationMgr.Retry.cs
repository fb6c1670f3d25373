using System;
using System.Collections.Generic;
using SMBCInterfaces;
using BralaDor;
using BralaDor.SDSnapRemote_10;

namespace SMBCCommonLib {
    public partial class SMReplicationMgr {
        /// <summary>
        /// The operation status of a storage-agent message: its SdStatus code (NOP 0, OK 1, Pending 2,
        /// Error -1) is the SmSdOpStatus of the same value, as SMBCStorageManager reads it.
        /// </summary>
        public static SmSdOpStatus OpStatus(int nSDError) {
            return (SmSdOpStatus)nSDError;
        }

        /// <summary>
        /// Mirrors not found under their destination volume are asked for once more by their source
        /// volume; each one found replaces its placeholder in lstMirrorStatus. A failure of this
        /// second query only leaves the placeholders as they were.
        /// </summary>
        void RetryGetSnapMirrorInfoUsingSource(List<SMMirrorId> lstMirrors, ref List<SMSnapMirror> lstMirrorStatus) {
            if (lstMirrors == null || lstMirrorStatus == null || lstMirrorStatus.Count != lstMirrors.Count) {
                return;
            }
            List<SMMirrorId> lstRetry = new List<SMMirrorId>();
            List<string> lstSourceVolumes = new List<string>();
            for (int i = 0; i < lstMirrors.Count; i++) {
                if (!lstMirrorStatus[i].bValidSnapMirror && !string.IsNullOrEmpty(lstMirrors[i].source)) {
                    lstRetry.Add(lstMirrors[i]);
                    lstSourceVolumes.Add(lstMirrors[i].source);
                }
            }
            if (lstRetry.Count <= 0) {
                return;
            }
            SDSnapMirrorServiceClient proxy = null;
            try {
                SDSnapmirrorGetStatusRequest request = GetSnapMirrorStatusRequest(lstSourceVolumes);
                proxy = new SDSnapMirrorServiceClient(Environment.MachineName);
                SDSnapmirrorGetStatusResponse response = proxy.channel.SDSnapmirrorGetStatus(request);
                proxy.CloseServiceChannel();
                List<SMSnapMirror> lstFound = ProcessGetSnapMirrorStatusResponseEx(lstRetry, response);
                if (lstFound == null) {
                    return;
                }
                for (int j = 0; j < lstRetry.Count && j < lstFound.Count; j++) {
                    if (!lstFound[j].bValidSnapMirror) {
                        continue;
                    }
                    int i = lstMirrors.IndexOf(lstRetry[j]);
                    if (i >= 0) {
                        lstMirrorStatus[i] = lstFound[j];
                    }
                }
            }
            catch (Exception ex) {
                SMLogMgr.Log("Retrieving the SnapMirror status by source volume failed: " + ex.Message);
            }
        }
    }
}
