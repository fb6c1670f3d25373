using System;
using System.Collections.Generic;
using SmSd = GaldaLor.SnapManager.SMEServices;
using SMBCInterfaces;

namespace SMBCCommonLib
{
    public partial class SMBCStorageManager
    {
        /// <summary>
        /// The LUNs of strHost as the SME server keeps them. No LUN discovery is made here; the list
        /// is empty (nothing in the workflows calls this).
        /// </summary>
        public void GetAllDisks(out SmSd.SmeLunList vldList)
        {
            vldList = new SmSd.SmeLunList();
            vldList.strHost = strHost;
            vldList.cwVLDs = 0;
            vldList.rgVLDInfo = new SmSd.SmeLunInfo[0];
        }

        /// <summary>
        /// The snapshots of the volume. No snapshot discovery is made here; the list is empty
        /// (nothing in the workflows calls this).
        /// </summary>
        public void GetSnapShots(string strVolume, out List<SmSnapShotInfo> lstSnapshots)
        {
            lstSnapshots = new List<SmSnapShotInfo>();
        }
    }
}
