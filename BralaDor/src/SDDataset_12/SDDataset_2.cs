namespace BralaDor.SDDataset_12  
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetBackupLocationGet", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetBackupLocationGetRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DatasetName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> BackupVersion;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 2)]
        public int BackupId;


        public SDDatasetBackupLocationGetRequest()
        {
        }


        public SDDatasetBackupLocationGetRequest(string DatasetName, System.Nullable<int> BackupVersion, int BackupId)
        {
            this.DatasetName = DatasetName;
            this.BackupVersion = BackupVersion;
            this.BackupId = BackupId;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetBackupLocationGetResponse", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetBackupLocationGetResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public SDMessage Message;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public BackupLocationInfo1[] BackupLocations;


        public SDDatasetBackupLocationGetResponse()
        {
        }


        public SDDatasetBackupLocationGetResponse(SDMessage Message, BackupLocationInfo1[] BackupLocations)
        {
            this.Message = Message;
            this.BackupLocations = BackupLocations;
        }
    }




    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetGetInfo", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetGetInfoRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DatasetName;


        public SDDatasetGetInfoRequest()
        {
        }


        public SDDatasetGetInfoRequest(string DatasetName)
        {
            this.DatasetName = DatasetName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetGetInfoResponse", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetGetInfoResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public SDMessage Message;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public DatasetInfo1 DatasetInfo;


        public SDDatasetGetInfoResponse()
        {
        }


        public SDDatasetGetInfoResponse(SDMessage Message, DatasetInfo1 DatasetInfo)
        {
            this.Message = Message;
            this.DatasetInfo = DatasetInfo;
        }

    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetPolicyIterNext", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetPolicyIterNextRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string Tag;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 1)]
        public int Maximum;


        public SDDatasetPolicyIterNextRequest()
        {
        }


        public SDDatasetPolicyIterNextRequest(string Tag, int Maximum)
        {
            this.Tag = Tag;
            this.Maximum = Maximum;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetPolicyIterNextResponse", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetPolicyIterNextResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public SDMessage Message;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 1)]
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable = true)]
        public DatasetPolicyInfo1[] PolicyInfoList;


        public SDDatasetPolicyIterNextResponse()
        {
        }


        public SDDatasetPolicyIterNextResponse(SDMessage Message, DatasetPolicyInfo1[] PolicyInfoList)
        {
            this.Message = Message;
            this.PolicyInfoList = PolicyInfoList;
        }

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetDFMProxy", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetDFMProxyRequest
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DFMRequest;


        public SDDatasetDFMProxyRequest()
        {
        }


        public SDDatasetDFMProxyRequest(string DFMRequest)
        {
            this.DFMRequest = DFMRequest;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "SDDatasetDFMProxyResponse", WrapperNamespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", IsWrapped = true)]
    public class SDDatasetDFMProxyResponse
    {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public SDMessage Message;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.galdalor.com/SnapDrive/Dataset/v_1_2", Order = 1)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string DFMResponse;


        public SDDatasetDFMProxyResponse()
        {
        }


        public SDDatasetDFMProxyResponse(SDMessage Message, string DFMResponse)
        {
            this.Message = Message;
            this.DFMResponse = DFMResponse;
        }

    }
}
