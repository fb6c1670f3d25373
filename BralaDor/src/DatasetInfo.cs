namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class DatasetInfo {
        
        private ConformanceStatus conformanceStatusField;
        
        private ProtectionStatus protectionStatusField;
        
        private bool protectionStatusFieldSpecified;
        
        private bool applicationDataField;
        
        private bool dpIgnoredField;
        
        private bool dpSuspendedField;
        
        private bool protectedField;
        
        private int memberCountField;
        
        private SDMessage messageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ConformanceStatus ConformanceStatus {
            get {
                return this.conformanceStatusField;
            }
            set {
                this.conformanceStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ProtectionStatus ProtectionStatus {
            get {
                return this.protectionStatusField;
            }
            set {
                this.protectionStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProtectionStatusSpecified {
            get {
                return this.protectionStatusFieldSpecified;
            }
            set {
                this.protectionStatusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ApplicationData {
            get {
                return this.applicationDataField;
            }
            set {
                this.applicationDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool DpIgnored {
            get {
                return this.dpIgnoredField;
            }
            set {
                this.dpIgnoredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool DpSuspended {
            get {
                return this.dpSuspendedField;
            }
            set {
                this.dpSuspendedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool Protected {
            get {
                return this.protectedField;
            }
            set {
                this.protectedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int MemberCount {
            get {
                return this.memberCountField;
            }
            set {
                this.memberCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public SDMessage Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
}
