/*
 * Holds per-snapshot flags and indexes, keeping the raw constructor inputs next to values derived
 * from them so that IsValid can rebuild a tag and compare. The derived fields are
 * bDidSnapshotExist (snapshot existed or remote backup) and bIsEseFiled (true only for the active
 * EseFile value). dataMask is stored and passed to the helpers but no helper uses it.
 */
using System;


namespace SMEUICommon
{
    public class SnapTag
    {
        #region member data

        public bool bDidSnapshotExist; //bSnapshotExisted || bRemoteBackup
        public bool bIsEseFiled;
        public UInt32 snapIdx;
        public UInt32 sgIdx;

        public int nEseFiled;
        public bool bSnapshotExisted;
        public bool bRemoteBackup;
        public UInt32 dataMask;
        
        #endregion

        /// <summary>
        /// The index and derived fields are set first through the Initialize helpers, then the raw
        /// inputs are stored. All fields are public, so a later change to one side without the
        /// other makes IsValid return false.
        /// </summary>
        public SnapTag(bool bSnapshotExisted, bool bRemoteBackup, int nEseFiled, UInt32 snapIdx, UInt32 sgIdx, UInt32 dataMask)
        {
            InitializeSnapIdx(snapIdx, dataMask);
            InitializeSgIdx(sgIdx, dataMask);
            InitializeDidSnapshotExist(bSnapshotExisted, bRemoteBackup, dataMask);
            InitializeIsEseFiled(nEseFiled, dataMask); 

            //set tag to match
            this.nEseFiled = nEseFiled;
            this.bSnapshotExisted = bSnapshotExisted;
            this.bRemoteBackup = bRemoteBackup;
            this.dataMask = dataMask;
        }

        private void InitializeSnapIdx(UInt32 snapIdx, UInt32 dataMask)
        {
            this.snapIdx = snapIdx;
        }

        private void InitializeSgIdx(UInt32 sgIdx, UInt32 dataMask)
        {
            this.sgIdx = sgIdx;
        }      

        private void InitializeDidSnapshotExist(bool bSnapshotExisted, bool bRemoteBackup, UInt32 dataMask)
        {
            bool bExists = bSnapshotExisted ? true : bRemoteBackup;
            this.bDidSnapshotExist = bExists;
        }

        private void InitializeIsEseFiled(int nEseFiled, UInt32 dataMask)
        {
            bool bIsFiled = false;
            // Only esef_esefactive yields true; none, unknown and any other value leave the flag
            // false.
            switch (nEseFiled)
            {
                case (int)EseFile.esef_esefactive:
                    bIsFiled = true;
                    break;
                case (int)EseFile.esef_esefnone:
                    bIsFiled = false;
                    break;
                case (int)EseFile.esef_esefunknown:
                    bIsFiled = false;
                    break;
            }
            this.bIsEseFiled = bIsFiled;
        }

        /// <summary>
        /// Builds a fresh tag from the stored raw inputs and compares its derived flags and indexes
        /// with this instance. For example, with bSnapshotExisted false and bRemoteBackup true, a
        /// tag whose bDidSnapshotExist was later set to false is invalid.
        /// </summary>
        public bool IsValid()
        {
            bool bValid = true;

            SnapTag tagTest = new SnapTag(this.bSnapshotExisted, this.bRemoteBackup, this.nEseFiled, 
                                                this.snapIdx, this.sgIdx, this.dataMask);
            if (tagTest.bDidSnapshotExist != this.bDidSnapshotExist)
            {
                bValid = false;
            }
            else if (tagTest.bIsEseFiled != this.bIsEseFiled)
            {
                bValid = false;
            }
            else if (tagTest.sgIdx != this.sgIdx)
            {
                bValid = false;

            }
            else if (tagTest.snapIdx != this.snapIdx)
            {
                bValid = false;

            }

            return bValid;

        }

        /// <summary>
        /// A null tag counts as invalid.
        /// </summary>
        public static bool IsValid(SnapTag tagSnapIn)
        {
            if (tagSnapIn == null)
                return false;

            if (tagSnapIn.IsValid() == false)
                return false;

            return true;
        }
    }
}
