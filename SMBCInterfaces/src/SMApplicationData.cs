using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    /// <summary>
    /// This is the object passed to the CoE during Backup/Restore, and reset/activate/replace actions
    /// </summary>
    [DataContract, Serializable]
    public class SMApplicationData
    {
        /// <summary>
        /// All three parts start as fresh instances, so a receiver sees non-null objects unless the
        /// sender cleared them.
        /// </summary>
        [DataMember, XmlElement("smeinfo")]
        public SMData smData = new SMData();

        /// <summary>
        /// Exchange 2007 data travels beside the 2003 data in the same object; which one is used is
        /// decided by the consumer, not here.
        /// </summary>
        [XmlElement("ex07data"), DataMember]
        public SMExchange07Data ex07Data = new SMExchange07Data();

        /// <summary>
        /// Unlike the 2007 part, most resource members of this object default to null, so readers
        /// must check them before use.
        /// </summary>
        [XmlElement("ex03data"), DataMember]
        public SMExchange03Data ex03Data = new SMExchange03Data();
    }


    /// <summary>
    /// This object contains information about the workflow
    /// </summary>
    [DataContract, Serializable]
    public class SMData
    {
        /// <summary>
        /// This element is used to determine the type of dataset.
        /// Possible values are defined in the SMWkFlowType enumeration.
        /// </summary>
        [XmlElement("optype"), DataMember]
        public SMWkFlowType opType = SMWkFlowType.default_workflow;
    }


    /// <summary>
    /// This object contains information about E2007 specific data
    /// </summary>
    [DataContract, Serializable]
    public class SMExchange07Data
    {
        /// <summary>
        /// This element is used to determine if CoE should re-home mailboxes while doing 2007 restore
        /// </summary>
        [DataMember, XmlAttribute("rehome_mailboxes")]
        public bool bRehomeMailBoxes = false;

        /// <summary>
        /// This object contains information about 2007 mailboxes
        /// </summary>
        [XmlElement("mailbox_settings"), DataMember]
        public SMEx07MailBoxSettings smMailboxSettings = new SMEx07MailBoxSettings();

    }

    /// <summary>
    /// This object contains information about E2003 specific data
    /// </summary>
    [DataContract, Serializable]
    public class SMExchange03Data
    {
        /// <summary>
        /// This element contains information about the system attendant resource
        /// </summary>
        [XmlElement("sysattendant"), DataMember]
        public SMExSystemAttendant smExSystemAttendant = null;

        /// <summary>
        /// This element contains information about the MTA Services
        /// </summary>
        [DataMember, XmlElement("mta")]
        public SMExMsgTranferAgent smExMsgTranferAgent = null;

        /// <summary>
        /// This element contains information about the infostore resource
        /// </summary>
        [DataMember, XmlElement("infostore")]
        public SMExInformationStore smExInformationStore = null;

        /// <summary>
        /// This element contains information about the routing service
        /// </summary>
        [DataMember, XmlElement("routing")]
        public SMExRoutingService smExRoutingService = null;

        /// <summary>
        /// This element contains information about the Search Service
        /// </summary>
        [XmlElement("searchinstance"), DataMember]
        public List<SMMSSearchServiceInstance> smMSSearchServiceInstance = null;

        /// <summary>
        /// This element contains information about the SMTP resource
        /// </summary>
        [XmlElement("smtp"), DataMember]
        public List<SMExSMTPInstance> smExSMTPInstance = null;

        /// <summary>
        /// This element contains information about the HTTP resource
        /// </summary>
        [DataMember,XmlElement("http")]
        public List<SMExHttpInstance> smExHttpInstance = null;

        /// <summary>
        /// This element contains information about the POP3 resource
        /// </summary>
        [DataMember, XmlElement("pop3")]
        public List<SMExPOP3Instance> smExPOP3Instance = null;

        /// <summary>
        /// This element contains information about the IMAP4 resource
        /// </summary>
        [DataMember, XmlElement("imap4")]
        public List<SMExIMAP4Instance> smExIMAP4Instance = null;

        /// <summary>
        /// This object contains information about Mailboxes
        /// </summary>
        [XmlElement("mailbox_settings"), DataMember]
        public SMEx03MailBoxSettings smMailboxSettings = new SMEx03MailBoxSettings();

        /// <summary>
        /// This element contains information about the data directory of Exchange
        /// </summary>
        [DataMember, XmlElement("ex03_data_directory")]
        public string strDataDirectory = string.Empty;
    }



    /// <summary>
    /// This object contains information about a cluster
    /// </summary>
    [DataContract, Serializable]
    public class SMClusterData
    {
        /// <summary>
        /// This element contains information about the cluster
        /// </summary>
        [XmlElement("node"), DataMember]
        public List<string> lstNodes = new List<string>();

        /// <summary>
        /// This element contains information about the netname resource
        /// </summary>
        [XmlElement("netnameres"), DataMember]
        public List<SMNetNameResource> NetNameResources = new List<SMNetNameResource>();
    }
}
