/*
 * Holds key/value/type string triples and a list of them, each serializable two ways. The data
 * contract serializer reads the protected fields marked DataMember. The XML serializer skips those
 * fields and uses the public properties instead, writing each triple as key, value and type
 * attributes. Both classes also render a plain-text description with one "key : value" line per
 * entry, and return an empty string instead of throwing if formatting fails.
 */
namespace SMBCInterfaces
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    using SMEStrings;

    [DataContractAttribute]
    public class SmKeyValue
    {
        [DataMemberAttribute]
        [XmlIgnore]
        protected string m_strType = string.Empty;
        
        [XmlIgnore]
        [DataMemberAttribute]
        protected string m_Value = string.Empty;
        
        [DataMemberAttribute]
        [XmlIgnore]
        protected string m_strKey = string.Empty;

        /// <summary>
        /// Default contructor
        /// </summary>
        public SmKeyValue()
        {  
        }

        /// <summary>
        /// Constructor that sets key, value and type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="type"></param>
        public SmKeyValue(string key,string value,string type)
        {
            m_strKey = key ;
            m_Value = value ;
            m_strType = type;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="keyValue"></param>
        public SmKeyValue(SmKeyValue keyValue)
        {
            // The copy constructor reads through the argument's properties, so a null argument
            // throws NullReferenceException.
            m_strKey = keyValue.Key ;
            m_Value = keyValue.Value ;
            m_strType = keyValue.Type;
        }

        [XmlAttribute("type")]
        public string Type
        {
            set
            {
                m_strType = value ;
            }

            get
            {
                return m_strType;
            }

        }

        [XmlAttribute("value")]
        public string Value
        {
            set
            {
                m_Value = value ;
            }

            get
            {
                return m_Value ;
            }
        }

        [XmlAttribute("key")]
        public string Key
        {
            set
            {
                m_strKey = value ;
            }

            get
            {
                return m_strKey;
            }
        }

        /// <summary>
        /// Formats as "key : value"; for key "Port" and value "80" the result is "Port : 80", and a
        /// null field prints as nothing.
        /// </summary>
        public string GetDescription()
        {
            try
            {
                string strDesc = string.Format("{0} : {1}",m_strKey,m_Value);
                return strDesc;
            }
            catch (Exception)
            {
                return string.Empty;
            }
            catch
            {	
                return string.Empty;
            }
        }
    }

    [DataContractAttribute]
    [KnownType(typeof(SmKeyValue[]))]
    public class SmKeyValueCollection
    {
        [DataMemberAttribute]
        [XmlIgnore]
        protected List<SmKeyValue> keyvalueCollection = new List<SmKeyValue>();

        /// <summary>
        /// XmlElement on a list writes each entry as its own repeated data element with no wrapping
        /// element. The getter hands out the live list, so callers who add to it change this
        /// collection.
        /// </summary>
        [XmlElement("data")]
        public List<SmKeyValue> Data
        {
            get
            {
                return keyvalueCollection ;
            }

            set
            {
                keyvalueCollection = value;
            }
        }

        public string GetDescription()
        {
            try
            {

                // A null list, possible after Data is set to null, yields an empty string just
                // like an empty list.
                if (keyvalueCollection == null || keyvalueCollection.Count <= 0)
                    return (string.Empty);

                string strDesc = string.Empty;

                foreach (SmKeyValue info in keyvalueCollection)
                {
                    // Every entry, the last included, is followed by Environment.NewLine, so two
                    // entries give "a : 1", a newline, "b : 2" and another newline.
                    strDesc = strDesc + info.GetDescription() + System.Environment.NewLine;
                }

                return strDesc;
            }
            catch (Exception)
            {
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
