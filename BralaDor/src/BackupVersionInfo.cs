namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupVersionInfo {
        
        private int backupVersionField;
        
        private BackupIdInfo[] backupIdsField;
        
        private TransferStatus backupTransferStatusField;
        
        private bool backupTransferStatusFieldSpecified;
        
        private bool forPropagationField;
        
        private bool forPropagationFieldSpecified;
        
        private string backupDescriptionField;
        
        private RetentionType retentionTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int BackupVersion {
            get {
                return this.backupVersionField;
            }
            set {
                this.backupVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public BackupIdInfo[] BackupIds {
            get {
                return this.backupIdsField;
            }
            set {
                this.backupIdsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public TransferStatus BackupTransferStatus {
            get {
                return this.backupTransferStatusField;
            }
            set {
                this.backupTransferStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BackupTransferStatusSpecified {
            get {
                return this.backupTransferStatusFieldSpecified;
            }
            set {
                this.backupTransferStatusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool ForPropagation {
            get {
                return this.forPropagationField;
            }
            set {
                this.forPropagationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForPropagationSpecified {
            get {
                return this.forPropagationFieldSpecified;
            }
            set {
                this.forPropagationFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string BackupDescription {
            get {
                return this.backupDescriptionField;
            }
            set {
                this.backupDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public RetentionType RetentionType {
            get {
                return this.retentionTypeField;
            }
            set {
                this.retentionTypeField = value;
            }
        }
    }
}
