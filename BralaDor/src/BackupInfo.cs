namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class BackupInfo {
        
        private int backupVersionField;
        
        private int backupIdField;
        
        private string nodeNameField;
        
        private int nodeIdField;
        
        private bool nodeIdFieldSpecified;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int BackupId {
            get {
                return this.backupIdField;
            }
            set {
                this.backupIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string NodeName {
            get {
                return this.nodeNameField;
            }
            set {
                this.nodeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int NodeId {
            get {
                return this.nodeIdField;
            }
            set {
                this.nodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NodeIdSpecified {
            get {
                return this.nodeIdFieldSpecified;
            }
            set {
                this.nodeIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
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
