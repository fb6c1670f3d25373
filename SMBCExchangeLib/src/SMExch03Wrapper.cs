/*
 * Holds PowerShell command templates for Exchange mailbox databases, and wraps Exchange 2003
 * cluster work for one machine. Each constructor records a machine name, either the one passed in
 * or the local machine's, and builds the cluster WMI scope from it with
 * SMWmiQueries._scope_cluster. GetVirtSvrResources reads the cluster resources of one type and
 * group through an SMResWMIWrapper and converts each to the requested resource type. The
 * three-argument RecreateExch2003Resources forwards to an overload with one more argument.
 */
using System;

namespace SMBCExchangeLib
{
    using System.Collections.Generic;
    using SMBCInterfaces;
    using SMBCCommonLib;    
    using Microsoft.Win32;

    public class SmExHelper
    {
        public SmExHelper() { }

        /// <summary>
        /// The {0} placeholder is the server for get-mailboxdatabase and the database identity for
        /// dismount-database. The quotes keep an identity that contains spaces as one value, and
        /// -confirm:$false suppresses the confirmation prompt.
        /// </summary>
        public static string _ps_get_database = "get-mailboxdatabase -server {0} -status";
		public static string _ps_dismount_database = "dismount-database -identity \"{0}\" -confirm:$false";
		/// <summary>
		/// This is the name of the Exchange management PowerShell snap-in.
		/// </summary>
		public static string _msft_ex = "Microsoft.Exchange.Management.PowerShell.Admin";
    }

    public partial class SMExch03Wrapper
    {
     
        
        #region ctor

        public SMExch03Wrapper(string strMachine)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMExch03Wrapper::SMExch03Wrapper"))
            {
                this.m_strMachine = strMachine;
                this._scope_cluster =
                    SMBCCommonLib.SMWmiQueries._scope_cluster(m_strMachine);
            }
        }

        /// <summary>
        /// Uses Environment.MachineName, so the WMI scope points at the local cluster node.
        /// </summary>
        public SMExch03Wrapper()
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMExch03Wrapper::SMExch03Wrapper"))
            {
                this.m_strMachine = Environment.MachineName;
                this._scope_cluster =
                    SMBCCommonLib.SMWmiQueries._scope_cluster(m_strMachine);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// lst stays null if the WMI read throws. If an SMException comes from the read or from a
        /// conversion, its message and description are logged, the exception is not rethrown, and
        /// lst keeps whatever it held: null, or a partly filled list. For example, if the third of
        /// five conversions throws, lst holds two items.
        /// </summary>
        private void GetVirtSvrResources<T>(SMResWMIWrapper wmiWrapper, string strType, string strResGroup, out List<T> lst)
            where T:SMResource
        {            
            SMException hr = null;
            using (SmLog log = new SmLog("SMBCExchangeLib::SMExch03Wrapper::GetVirtSvrResources"))
            {
               
                lst = null;
                try
                {
                    List<SMClusterResource> lstRes = null;
                    wmiWrapper.GetResourceData(strType, strResGroup, out lstRes);
                    lst = new List<T>();

                    foreach (SMClusterResource res in lstRes)
                    {
                        // _Convert returns its result as a base type. The cast to T throws
                        // InvalidCastException when that result is not a T, and this exception is
                        // not caught here, so it reaches the caller.
                        T tRes = (T)SMClusterResource._Convert(res);
                        lst.Add(tRes);
                    }                    
                }
                catch (SMException e)
                {
                    hr = e;
                    SMLogMgr.ReportandLog(hr.Message);
                    SMLogMgr.ReportandLog(hr.Description);                    
                }
            }            
        }

        public void RecreateExch2003Resources(SMExchange03Data exData,
            string strNetNameRes, List<string> listDiskRes)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMExch03Wrapper::RecreateExch2003Resources"))
            {               
                // Passes null as the fourth argument of the overload.
                this.RecreateExch2003Resources(exData, strNetNameRes, listDiskRes,null);
            }
        }      
        #endregion

        #region Members

        protected string m_strMachine;
        protected string _scope_cluster;
        /// <summary>
        /// A registry key path under CurrentControlSet\Services and two name strings, all public
        /// static fields that other code can reassign.
        /// </summary>
        public static string _store_service = @"SYSTEM\CurrentControlSet\Services\MSExchangeIS";
        public static string _Background_Cleanup = "Background Cleanup";
        public static string _Track_Duplicates = "Track Duplicates";
        #endregion

       
    }
}
