namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Dataset/v_1.0")]
    public partial class DatasetMemberInfo {
        
        private SDStorageResource[] datasetAccessPointsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/SnapDrive/Common/v_1.0")]
        public SDStorageResource[] DatasetAccessPoints {
            get {
                return this.datasetAccessPointsField;
            }
            set {
                this.datasetAccessPointsField = value;
            }
        }
    }
}
