using System;

namespace BralaDor
{
    /// <summary>
    /// The parameters of a snapshot restore operation
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SnapshotRestoreParam", Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1_1")]
    public partial class SnapshotRestoreParam1 : object
    {
        private SnapshotLocator[] snapshotsField;

        private SDStorageResource[] storageResourcesField;

        private VolumeBasedRestore1 volumeBasedRestoreField;

        private bool allowSharedResourceRestoreField;

        private bool allowSharedResourceRestoreFieldSpecified;

        private bool useRollbackField;

        private bool useRollbackFieldSpecified;

        private bool forceRestoreField;

        private bool forceRestoreFieldSpecified;

        /// <summary>
        ///  The snapshots used to perform the restore operation
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SnapshotLocator[] Snapshots
        {
            get { return this.snapshotsField; }
            set { this.snapshotsField = value; }
        }
        
        /// <summary>
        /// The storage resources for which to perform the restore operation
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDStorageResource[] StorageResources
        {
            get { return this.storageResourcesField; }
            set { this.storageResourcesField = value; }
        }
        
        /// <summary>
        ///  Indicates to what extent the restore operation should be volume based.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public VolumeBasedRestore1 VolumeBasedRestore
        {
            get { return this.volumeBasedRestoreField; }
            set { this.volumeBasedRestoreField = value; }
        }
        
        /// <summary>
        /// When this field is set to True, the operation proceeds even if disks are shared among multiple storage entities that are already mounted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool AllowSharedResourceRestore
        {
            get { return this.allowSharedResourceRestoreField; }
            set { this.allowSharedResourceRestoreField = value; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowSharedResourceRestoreSpecified
        {
            get { return this.allowSharedResourceRestoreFieldSpecified; }
            set { this.allowSharedResourceRestoreFieldSpecified = value; }
        }
        
        /// <summary>
        ///  If this field is True, if the selected snapshot is bad for restore operation, (“Damaged snapshot” ) then SD will recommend different snapshot for performing the successful restore operation.  This command allows the user to use that alternative snapshot provided by SD.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool UseRollback
        {
            get { return this.useRollbackField; }
            set { this.useRollbackField = value; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseRollbackSpecified
        {
            get { return this.useRollbackFieldSpecified; }
            set { this.useRollbackFieldSpecified = value; }
        }
        
        /// <summary>
        ///   This switch can be used by the caller to force the restore operation in case the snapshot being restored shares a storage entity (disk/LUN/directory/qtree/volume) with other storage entities which are not being restored as a part of the current restore operation. 
        /// Could result in data loss if other storage entities are already mounted and in use.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool ForceRestore
        {
            get { return this.forceRestoreField; }
            set { this.forceRestoreField = value; }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForceRestoreSpecified
        {
            get { return this.forceRestoreFieldSpecified; }
            set { this.forceRestoreFieldSpecified = value; }
        }
    }
}
