namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="RestoreNewPathResult", Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1_1")]
    public partial class RestoreNewPathResult1 : JobResult {
        
        private StorageResourceMapping1[] connectedResourcesField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1_1")]
        public StorageResourceMapping1[] ConnectedResources {
            get {
                return this.connectedResourcesField;
            }
            set {
                this.connectedResourcesField = value;
            }
        }
    }
}
