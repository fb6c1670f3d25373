/*
 * Describes one host for serialization: name and host type as XML attributes, cluster nodes and
 * netname resources under hostdata, and OS details that travel only through data contracts because
 * XmlIgnore drops them from XML. GetIPaddress walks from the host to its first netname resource
 * and then to that resource's first IP address resource.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    /// <summary>
    /// This object contains information about a host
    /// </summary>
    [DataContract, Serializable]
    public class SMHost
    {
        [XmlAttribute("name"), DataMember]
        public string strName = string.Empty;

        [XmlAttribute("hosttype"), DataMember]
        public SMHostType eHostType;

        [XmlElement("hostdata"), DataMember]
        public SMClusterData hostData = new SMClusterData();

        [XmlIgnore, DataMember]
        public SMOSInfo osInfo = new SMOSInfo();

        /// <summary>
        /// Gets the IP address from SMHost object.
        /// This function returns the IP of the first netname resource
        /// only.
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public static string GetIPaddress(SMHost host)
        {
            try
            {
                // Each link is checked for null and each list for being empty, so a host with no
                // netname or no IP resource yields an empty string instead of throwing; only index
                // 0 is read, so later resources are ignored.
                if (host != null
                    && host.hostData != null
                    && host.hostData.NetNameResources != null
                    && host.hostData.NetNameResources.Count > 0 && host.hostData.NetNameResources[0] != null
                    && host.hostData.NetNameResources[0].IPAddressResources != null
                    && host.hostData.NetNameResources[0].IPAddressResources.Count > 0 && host.hostData.NetNameResources[0].IPAddressResources[0] != null
                    )
                {
                    string ipaddress = host.hostData.NetNameResources[0].IPAddressResources[0].strIPAddress;
                    return (ipaddress);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
