/*
 * Root object XML-serialized for the server list, with each entry written as a SMESERVER element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SMEUISnapin
{
    public class SMESvrDataCollection
    {
        [XmlElement(ElementName="SMESERVER")]
        public List<SMESvrData> m_lstSvrData = new List<SMESvrData>();
    }
}
