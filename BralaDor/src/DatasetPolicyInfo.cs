namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class DatasetPolicyInfo {
        
        private string policyNameField;
        
        private string descriptionField;
        
        private PolicyConnectionInfo[] policyConnectionsField;
        
        private PolicyNodeInfo[] policyNodesField;
        
        private bool isNDLRCompatibleField;
        
        private bool isNDLRCompatibleFieldSpecified;
        
        private bool isModifiableField;
        
        private bool isModifiableFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string PolicyName {
            get {
                return this.policyNameField;
            }
            set {
                this.policyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PolicyConnectionInfo[] PolicyConnections {
            get {
                return this.policyConnectionsField;
            }
            set {
                this.policyConnectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public PolicyNodeInfo[] PolicyNodes {
            get {
                return this.policyNodesField;
            }
            set {
                this.policyNodesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool IsNDLRCompatible {
            get {
                return this.isNDLRCompatibleField;
            }
            set {
                this.isNDLRCompatibleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsNDLRCompatibleSpecified {
            get {
                return this.isNDLRCompatibleFieldSpecified;
            }
            set {
                this.isNDLRCompatibleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool IsModifiable {
            get {
                return this.isModifiableField;
            }
            set {
                this.isModifiableField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsModifiableSpecified {
            get {
                return this.isModifiableFieldSpecified;
            }
            set {
                this.isModifiableFieldSpecified = value;
            }
        }
    }
}
