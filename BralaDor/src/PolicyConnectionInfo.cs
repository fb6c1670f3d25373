namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class PolicyConnectionInfo {
        
        private string fromNodeNameField;
        
        private int fromNodeIdField;
        
        private string toNodeNameField;
        
        private int toNodeIdField;
        
        private ConnectionType connectionTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string FromNodeName {
            get {
                return this.fromNodeNameField;
            }
            set {
                this.fromNodeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int FromNodeId {
            get {
                return this.fromNodeIdField;
            }
            set {
                this.fromNodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ToNodeName {
            get {
                return this.toNodeNameField;
            }
            set {
                this.toNodeNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int ToNodeId {
            get {
                return this.toNodeIdField;
            }
            set {
                this.toNodeIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ConnectionType ConnectionType {
            get {
                return this.connectionTypeField;
            }
            set {
                this.connectionTypeField = value;
            }
        }
    }
}
