/*
 * Bundles application errors as a list of SMResultInfo entries in one data contract; the list
 * starts empty, not null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SMBCInterfaces
{
    /// <summary>
    /// Information about application errors
    /// </summary>
    [DataContract, Serializable]
    public class SMApplicationErrorInfo
    {
        [DataMember]
        public List<SMResultInfo> lstApplicationErrors = new List<SMResultInfo>();
    }
}
