namespace SMBCInterfaces
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Application data holder of a site: a key/value collection looked up by key. Reading a key
    /// that is not there throws; writing a key with a type adds it or replaces its value and type.
    /// </summary>
    [DataContractAttribute]
    [KnownType(typeof(SmKeyValue[]))]
    public class SmOpdata : SmKeyValueCollection
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SmOpdata()
        {
        }

        /// <summary>
        /// gets the pair of the given key; throws KeyNotFoundException when it is missing
        /// </summary>
        [XmlIgnore]
        public SmKeyValue this[string key]
        {
            get
            {
                SmKeyValue found = Find(key);
                if (found == null)
                    throw new KeyNotFoundException(key);
                return found;
            }
        }

        /// <summary>
        /// sets the value (with its type) of the given key, adding the pair when it is missing
        /// </summary>
        [XmlIgnore]
        public string this[string key, string type]
        {
            get
            {
                return this[key].Value;
            }
            set
            {
                SmKeyValue found = Find(key);
                if (found == null)
                {
                    if (keyvalueCollection == null)
                        keyvalueCollection = new List<SmKeyValue>();
                    keyvalueCollection.Add(new SmKeyValue(key, value, type));
                }
                else
                {
                    found.Value = value;
                    found.Type = type;
                }
            }
        }

        /// <summary>
        /// the pair of the given key or null
        /// </summary>
        protected SmKeyValue Find(string key)
        {
            if (keyvalueCollection == null)
                return null;
            foreach (SmKeyValue info in keyvalueCollection)
            {
                if (info != null && info.Key == key)
                    return info;
            }
            return null;
        }
    }
}
