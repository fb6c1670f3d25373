/*
 * Holds WMI data read from cluster objects. SMCIMProperty pairs a property name with its value and
 * CimType, all fixed at construction, while SMPropertyCollection keys raw values by name.
 */
using System;
using System.Collections.Generic;
using SMBCInterfaces;
using System.Management;

namespace SMBCCommonLib
{
    public class SMCIMProperty
    {
        private string strName;
        private object value;
        private CimType cimType;

        public SMCIMProperty()
        {
            strName = string.Empty;
            value = null;
        }

        public SMCIMProperty(string szName, object val, CimType cType)
        {
            strName = szName;
            value = val;
            cimType = cType;
        }

        public string Name { get { return strName; } }
        public object Value { get { return value; } }
        public CimType CIMType { get { return cimType; } }
    }

    public class SMPropertyCollection
    {
        public Dictionary<string, object> props;

        public SMPropertyCollection()
        {
            // Keys compare ordinally ignoring case, so "Name" and "NAME" address one entry.
            props = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
