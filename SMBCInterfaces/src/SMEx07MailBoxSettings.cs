/*
 * Holds tuning values for 2007 mailboxes: each SMEx07MailBoxSetting pairs numeric settings with a
 * mailbox id string, and SMEx07MailBoxSettings lists them as repeated mailbox_setting elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    /// <summary>
    /// This object contains data about 2007 mailboxes
    /// </summary>
    [DataContract, Serializable]
    public class SMEx07MailBoxSetting
    {
        /// <summary>
        /// XmlSerializer runs these field initializers, so an element missing from the XML keeps
        /// the default shown; DataContractSerializer skips initializers, so a missing member
        /// arrives as 0.
        /// </summary>
        [XmlElement("track_duplicates"), DataMember]
        public int nTrackDuplicates = 0;

        [XmlElement("general_event_log"), DataMember]
        public int nGeneralEventLog = 0;

        [XmlElement("transport_event_log"), DataMember]
        public int nTransportEventLog = 0;

        [XmlElement("background_cleanup")]
        [DataMember]
        public int nBackgroundCleanup = 60000;

        [XmlElement("background_search")]
        [DataMember]
        public int nBackgroundSearch = 5000;

        [XmlElement("nonmapi_named_props_quota"), DataMember]
        public int nNonMAPINamedProps_Quota = 8192;

        [XmlElement("mailbox_id"), DataMember]
        public string strMailBoxGuid = string.Empty;
    }

    /// <summary>
    /// This object contains settings related to 2007 mailbox
    /// </summary>
    [DataContract, Serializable]
    public class SMEx07MailBoxSettings
    {
        /// <summary>
        /// The list starts empty rather than null, so entries can be added without creating it
        /// first.
        /// </summary>
        [XmlElement("mailbox_setting"), DataMember]
        public List<SMEx07MailBoxSetting> lstMailBoxSettings = new List<SMEx07MailBoxSetting>();
    }
}
