namespace BralaDor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.568")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/SnapDrive/Snapshot/v_1.0")]
    public partial class RestoreJobResult : JobResult {
        
        private CheckResult[] checkResultsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public CheckResult[] CheckResults {
            get {
                return this.checkResultsField;
            }
            set {
                this.checkResultsField = value;
            }
        }
    }
}
