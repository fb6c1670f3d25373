/*
 * Defines a WCF contract for querying SnapMirror relationships by LUN mount point, by volume or by
 * mirror id. It also breaks, resyncs, releases and updates those relationships. Each call returns
 * its results through an out parameter, and ISMReplicationEvents is the callback contract for
 * mirror status.
 */
using System.ServiceModel;
using System.Collections.Generic;

namespace SMBCInterfaces
{
    /// <summary>
    /// Clients must implement ISMReplicationEvents and connect over a duplex-capable binding.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ISMReplicationEvents))]
    public interface ISMBCReplicationService
    {
        #region APIs for LUNs

        /// <summary>
        /// The input is a list of mount-point strings, and the output lists SnapMirror information
        /// per LUN.
        /// </summary>
        [OperationContract]        
        [FaultContract(typeof(SMErrorDetails))]
        void GetSnapMirrorInfoforLuns(List<string> listMountPoints, out List<SMLunSnapMirrorInfo> lunSnapMirrorInfo);

        #endregion

        #region APIs for Volumes

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void GetSnapMirrorInfoforVolumes(List<string> lstWaflVolumes, out List<SMVolumeSnapMirrorInfo> volSnapMirrorInfo);

        #endregion

        #region APIs for SnapMirrors
        /// <summary>
        /// The query and the break, resync and release operations all take SMMirrorId lists and
        /// return SMSnapMirror status lists.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void GetSnapMirrorInfo(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void BreakMirrors(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus);

        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void ResynchMirrors(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus);
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void ReleaseMirrors(List<SMMirrorId> lstMirrors, out List<SMSnapMirror> lstMirrorStatus);
        /// <summary>
        /// Takes a single SMUpdateMirrorsData object instead of a list of mirror ids.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SMErrorDetails))]
        void UpdateMirrors(SMUpdateMirrorsData updateData, out SMUpdateMirrorResults lstUpdateMirrorResults);

        #endregion
    }
}
