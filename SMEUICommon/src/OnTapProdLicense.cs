namespace SMEUICommon
{
    /// <summary>
    /// Each member's number is kept explicit; code that stores or exchanges these values relies on
    /// them, so renumbering or reordering members changes what a stored number means.
    /// </summary>
    public enum OnTapProdLicense
    {
        /// <summary>
        /// Values run from zero up without gaps, so a member's number can also serve as its
        /// position in a list of 33 flags.
        /// </summary>
        NTAP_LICENSE_NFS = 0,                       //NFS is licensed
        NTAP_LICENSE_CIFS = 1,                      //CIFS is licensed 
        NTAP_LICENSE_HTTP = 2,                      //HTTP is licensed 
        NTAP_LICENSE_NETCACHE = 3,                  //NetCache is licensed 
        NTAP_LICENSE_HA = 4,                        //HA Pair is licensed
        NTAP_LICENSE_VOLCOPY = 5,                   //Volume Copy is licensed 
        NTAP_LICENSE_REPLICATE = 6,                 //Replication is licensed 
        NTAP_LICENSE_SNAPRESTORE = 7,               //Snap Restore is licensed 
        NTAP_LICENSE_NNTP = 8,                      //NNTP is licensed 
        NTAP_LICENSE_MMSSTREAM = 9,                 //MMS streaming is licensed
        NTAP_LICENSE_REALSTREAM = 10,               //Real media streaming is licensed.
        NTAP_LICENSE_SNAPMGR = 11,                  //SnapManager is licensed
        NTAP_LICENSE_DAFS = 12,                     //DAFS is licensed
        NTAP_LICENSE_SYNCMIRROR = 13,               //SyncMirror is licensed
        NTAP_LICENSE_VFILER = 14,                   //vFiler is licensed
        NTAP_LICENSE_ICAP = 15,                     //ICAP is licensed
        NTAP_LICENSE_GRM = 16,			            //Global Resource Mirroring feature is licensed
        NTAP_LICENSE_QTSTREAM = 17,                 //Quick Time Streaming is licensed
        NTAP_LICENSE_NCAGENT = 18,                  //GaldaLor Connection Agent is licensed
        NTAP_LICENSE_MMSSTREAM_PRO = 19,            //MMS Pro Streaming use license (channel)
        NTAP_LICENSE_VLD = 20,                      //Volume Level Delegation is licensed
        NTAP_LICENSE_SNAPMGRSQL = 21,               //SnapManager for SQL is licensed
        NTAP_LICENSE_SNAPVAULT_CLIENT = 22,         //SnapVaultClient is licensed
        NTAP_LICENSE_SNAPVAULT_SERVER = 23,         //SnapVaultServer is licensed
        NTAP_LICENSE_SNAPMGR_DOMINO = 24,           //SnapManager for Lotus is licensed
        NTAP_LICENSE_PNFS = 25,                     //PNFS is licensed
        NTAP_LICENSE_REMOTESYNCMIRROR = 26,         //Remote SyncMirror is licensed
        NTAP_LICENSE_FCP = 27,                      //FCP is licensed
        NTAP_LICENSE_ISCSI = 28,                    //ISCSI is licensed
        NTAP_LICENSE_REALPRO = 29,                  //Licensed with an extented feature pack.
        NTAP_LICENSE_MMSULTRA = 30,                 //Licensed with an extented feature pack.
        NTAP_LICENSE_REALULTRA = 31,				//Licensed with an extented feature pack.
        /// <summary>
        /// New licences go after this one with the next free number, keeping every earlier number
        /// unchanged.
        /// </summary>
        NTAP_LICENSE_FLEXCLONE = 32                 //FlexClone is licensed
    }

}
