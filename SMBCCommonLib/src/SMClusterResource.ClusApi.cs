using System;
using System.Management;
using System.Runtime.InteropServices;

namespace SMBCCommonLib
{
    /// <summary>
    /// Stands in for one entry of a native cluster property list (the value list returned by
    /// ClusterResourceControl with CLUSCTL_RESOURCE_GET_COMMON/PRIVATE_PROPERTIES), already split into
    /// a property name and a string value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ClusProp
    {
        public char* pszName;
        public char* pszValue;
    }

    public partial class SMClusterResource
    {
        /// <summary>
        /// Fills the common and private property dictionaries from the native property lists.
        /// </summary>
        unsafe void ClusApiInitProperties(Int32 cCommonCount, Int32 cPrivCount, ClusProp* pCommonProps, ClusProp* pPrivProps)
        {
            for (int i = 0; pCommonProps != null && i < cCommonCount; i++)
            {
                string strProp = new string(pCommonProps[i].pszName);
                string strValue = pCommonProps[i].pszValue == null ? null : new string(pCommonProps[i].pszValue);
                _props[strProp] = new SMCIMProperty(strProp, strValue, CimType.String);
            }
            for (int i = 0; pPrivProps != null && i < cPrivCount; i++)
            {
                string strProp = new string(pPrivProps[i].pszName);
                string strValue = pPrivProps[i].pszValue == null ? null : new string(pPrivProps[i].pszValue);
                _priv_props[strProp] = new SMCIMProperty(strProp, strValue, CimType.String);
            }
        }
    }
}
