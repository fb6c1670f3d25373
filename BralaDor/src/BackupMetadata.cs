namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupMetadata {
        
        private int backupIdField;
        
        private bool backupIdFieldSpecified;
        
        private Metadata[] metadataField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int BackupId {
            get {
                return this.backupIdField;
            }
            set {
                this.backupIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BackupIdSpecified {
            get {
                return this.backupIdFieldSpecified;
            }
            set {
                this.backupIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public Metadata[] Metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }
    }
}
