using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    /// <summary>
    /// This object holds information about a resource
    /// </summary>
    [DataContract, Serializable]
    public class SMResource
    {
        [XmlAttribute("name"), DataMember]
        public string strName = string.Empty;

        /// <summary>
        /// Runtime state such as status, owner and group is sent over the service but is not saved
        /// to XML in this base class.
        /// </summary>
        [XmlIgnore, DataMember]
        public string strStatus = string.Empty;

        [XmlIgnore, DataMember]
        public string strOwnerNode = string.Empty;

        [XmlIgnore, DataMember]
        public string strResourceGroup = string.Empty;

        [XmlIgnore, DataMember]
        public SMClusterResourceState ResourceState;
    }


    /// <summary>
    /// This object holds information about the netname resource
    /// </summary>
    [DataContract, Serializable]
    public class SMNetNameResource : SMResource
    {
        /// <summary>
        /// Re-exposes the base class group, which the base hides from XML, so netname resources do
        /// write their group as an attribute; the property has no DataMember because the field
        /// already carries it on the wire.
        /// </summary>
        [XmlAttribute("resourcegroup")]
        public string ResourceGroup
        {
            get { return strResourceGroup; }
            set { strResourceGroup = value; }
        }

        [XmlAttribute("netname"), DataMember]
        public string strNetName = string.Empty;

        [XmlAttribute("creatingdc"), DataMember]
        public string strCreatingDC = string.Empty;

        /// <summary>
        /// These switches are uints rather than bools and default to 0.
        /// </summary>
        [XmlAttribute("dns"), DataMember]
        public uint RequireDNS = 0;

        [XmlAttribute("kerberos"), DataMember]
        public uint RequireKerberos = 0;

        [XmlElement("ipaddressres"), DataMember]
        public List<SMIPAddressResource> IPAddressResources = new List<SMIPAddressResource>();

        [XmlAttribute("remappipenames"), DataMember]
        public uint RemapPipeNames = 0;

        /// <summary>
        /// This method is called whenever the command prompt tries to output this object
        /// </summary>
        /// <returns>The NetName property</returns>
        public override string ToString()
        {
            // Shows the network name, which may be empty, rather than the resource name.
            return strNetName;
        }
    }

    /// <summary>
    /// This object holds information about the IP Address resource
    /// </summary>
    [DataContract, Serializable]
    public class SMIPAddressResource : SMResource
    {
        [XmlAttribute("ipaddress"), DataMember]
        public string strIPAddress = string.Empty;

        [XmlAttribute("subnetmask"), DataMember]
        public string strSubNetMask = string.Empty;

        [XmlAttribute("network"), DataMember]
        public string strNetwork = string.Empty;

        /// <summary>
        /// Kept as uint, not bool, despite the b prefix; 0 is the default.
        /// </summary>
        [XmlAttribute("netbios"), DataMember]
        public uint bEnableNetBIOS = 0;

        [XmlAttribute("overrideaddressmatch"), DataMember]
        public uint bOverrideAddressMatch = 0;
    }


    /// <summary>
    /// This object holds information about the System Attendant resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExSystemAttendant : SMResource
    {
        [XmlAttribute("resourceversion"), DataMember]
        public uint nResourceVersion = 0;

        [XmlAttribute("resourcebuild"), DataMember]
        public uint nResourceBuild = 0;

        /// <summary>
        /// The network name is not written to XML here and in the sibling resource types.
        /// </summary>
        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;
    }

    /// <summary>
    /// This object holds information about the MTA resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExMsgTranferAgent : SMResource
    {

        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;

        [XmlAttribute("destpath"), DataMember]
        public string strDestPath = string.Empty;
    }

    /// <summary>
    /// This object holds information about the InformationStore resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExInformationStore : SMResource
    {
        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;

        [XmlAttribute("destpath"), DataMember]
        public string strDestPath = string.Empty;
    }

    /// <summary>
    /// This object holds information about the Routing Service resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExRoutingService : SMResource
    {
        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;
    }

    /// <summary>
    /// This object contains information about the MS Search Service
    /// </summary>
    [DataContract, Serializable]
    public class SMMSSearchServiceInstance : SMResource
    {

        [XmlAttribute("applicationname"), DataMember]
        public string strApplicationName = string.Empty;

        [XmlAttribute("applicationpath"), DataMember]
        public string strApplicationPath = string.Empty;
    }

    /// <summary>
    /// This object holds information about the SMTP resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExSMTPInstance : SMResource
    {
        /// <summary>
        /// SMTP, POP3 and IMAP4 instances default to id 1, while HTTP defaults to 100.
        /// </summary>
        [XmlAttribute("protocolinstanceid"), DataMember]
        public uint nProtocolInstanceId = 1;

        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;
    }

    /// <summary>
    /// This object holds information about the HTTP resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExHttpInstance : SMResource
    {
        [XmlAttribute("protocolinstanceid"), DataMember]
        public uint nProtocolInstanceId = 100;

        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;
    }

    /// <summary>
    /// This object holds information about the POP3 resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExPOP3Instance : SMResource
    {
        [XmlAttribute("protocolinstanceid"), DataMember]
        public uint nProtocolInstanceId = 1;

        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;
    }

    /// <summary>
    /// This object holds information about the IMAP4 resource
    /// </summary>
    [DataContract, Serializable]
    public class SMExIMAP4Instance : SMResource
    {
        [XmlAttribute("protocolinstanceid"), DataMember]
        public uint nProtocolInstanceId = 1;

        [XmlIgnore, DataMember]
        public string strNetworkName = string.Empty;
    }
}
