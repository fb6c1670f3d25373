/*
 * Holds OS identification as data contract fields: four numeric version parts that start at 0 and
 * four strings that start empty; no XML names are declared, and SMHost keeps it out of XML through
 * XmlIgnore.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    /// <summary>
    /// This class contains information about the OS
    /// </summary>
    [DataContract, Serializable]
    public class SMOSInfo
    {
        [DataMember]
        public int nOSMajorVersion = 0;

        [DataMember]
        public int nOSMinorVersion = 0;

        [DataMember]
        public int nOSBuildVersion = 0;

        [DataMember]
        public int nOSRevisionVersion = 0;

        [DataMember]
        public string strOSType = string.Empty;

        [DataMember]
        public string strOSServicePack = string.Empty;

        [DataMember]
        public string strOSName = string.Empty;

        [DataMember]
        public string strOSVersion = string.Empty;
    }
}
