using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    /// <summary>
    /// This object contains information about Exchange 2003 mailboxes
    /// </summary>
    [DataContract, Serializable]
    public class SMEx03MailBoxSetting
    {
        /// <summary>
        /// Defaults: duplicate tracking on (1) and a background cleanup value of 6000; these differ
        /// from the 2007 defaults.
        /// </summary>
        [XmlElement("track_duplicates")]
        [DataMember]
        public int nTrackDuplicates = 1;

        [XmlElement("background_cleanup")]
        [DataMember]
        public int nBackgroundCleanup = 6000;

        /// <summary>
        /// Stored as text and written as the mailbox_id element; no format is checked here.
        /// </summary>
        [XmlElement("mailbox_id"), DataMember]
        public string strMailBoxGuid = string.Empty;
    }

    /// <summary>
    /// This object contains all settings related to 2003 mailboxes
    /// </summary>
    [DataContract, Serializable]
    public class SMEx03MailBoxSettings
    {
        [XmlElement("mailbox_setting"), DataMember]
        public List<SMEx03MailBoxSetting> lstMailBoxSettings = new List<SMEx03MailBoxSetting>();
    }
}
