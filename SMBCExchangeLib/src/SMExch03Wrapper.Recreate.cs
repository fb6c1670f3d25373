/*
 * Rebuilds the cluster resources of an Exchange 2003 virtual server from saved data, using two
 * passes over one ordered list. The list holds the four single resources first (system attendant,
 * information store, message transfer agent, routing service), followed by every item of each
 * instance list through AddAll, each paired with its cluster resource type. The first pass creates
 * every resource and adds its dependencies. The second pass brings them online, so no resource
 * goes online before all of them exist and are linked.
 */
using System;
using System.Collections.Generic;
using SMBCCommonLib;
using SMBCInterfaces;

namespace SMBCExchangeLib
{
    public partial class SMExch03Wrapper
    {
        /// <summary>
        /// Recreates the Exchange 2003 virtual server resources of exData in the cluster: each
        /// resource is created in its group, made dependent on the network name and the disks, and
        /// brought online.
        /// </summary>
        public void RecreateExch2003Resources(SMExchange03Data exData,
            string strNetNameRes, List<string> listDiskRes, ISMWFEngineEvents events)
        {
            using (SmLog log = new SmLog("SMBCExchangeLib::SMExch03Wrapper::RecreateExch2003Resources"))
            {
                // Null data is rejected before any cluster change is made.
                if (exData == null)
                {
                    throw new SMException("The Exchange 2003 data of the Business Continuance Plan is empty.");
                }
                SMResWMIWrapper wrapper = new SMResWMIWrapper(m_strMachine);
                // Each resource is paired with its type string, and the order of this list is both
                // the creation order and the online order.
                List<KeyValuePair<SMResource, string>> lstRes = new List<KeyValuePair<SMResource, string>>();
                if (exData.smExSystemAttendant != null)
                    lstRes.Add(new KeyValuePair<SMResource, string>(exData.smExSystemAttendant, SMResTypes._res_exsystemattendant));
                if (exData.smExInformationStore != null)
                    lstRes.Add(new KeyValuePair<SMResource, string>(exData.smExInformationStore, SMResTypes._res_exstore));
                if (exData.smExMsgTranferAgent != null)
                    lstRes.Add(new KeyValuePair<SMResource, string>(exData.smExMsgTranferAgent, SMResTypes._res_exmtagent));
                if (exData.smExRoutingService != null)
                    lstRes.Add(new KeyValuePair<SMResource, string>(exData.smExRoutingService, SMResTypes._res_exroutingservice));
                // Instance lists may be null, in which case AddAll adds nothing.
                AddAll(lstRes, exData.smMSSearchServiceInstance, SMResTypes._res_exsearch);
                AddAll(lstRes, exData.smExSMTPInstance, SMResTypes._res_exsmtpserver);
                AddAll(lstRes, exData.smExHttpInstance, SMResTypes._res_exhttpserver);
                AddAll(lstRes, exData.smExPOP3Instance, SMResTypes._res_expop3);
                AddAll(lstRes, exData.smExIMAP4Instance, SMResTypes._res_eximap4);

                foreach (KeyValuePair<SMResource, string> pair in lstRes)
                {
                    SMResource res = pair.Key;
                    SMLogMgr.ReportandLog("Creating the cluster resource [" + res.strName + "].", events);
                    // Each resource is created in its own group, res.strResourceGroup, with the
                    // separate-monitor and timeout flags taken from SMBCConfigData.
                    wrapper.CreateResource(res.strName, res.strResourceGroup, pair.Value, SMBCConfigData.bSeparateMonitor, null, null, SMBCConfigData.bNoTimeOut);
                    // When no network name resource is given, no network name dependency is added,
                    // but the resources are still created and brought online.
                    if (!string.IsNullOrEmpty(strNetNameRes))
                    {
                        wrapper.AddDependency(res.strName, pair.Value, strNetNameRes);
                    }
                    // Only the system attendant is made dependent on the disks; every other
                    // resource gets at most the network name dependency.
                    if (pair.Value == SMResTypes._res_exsystemattendant && listDiskRes != null)
                    {
                        foreach (string strDisk in listDiskRes)
                        {
                            wrapper.AddDependency(res.strName, pair.Value, strDisk);
                        }
                    }
                }
                // Nothing here catches or rolls back. An exception from the wrapper leaves the
                // method, and whatever was already created or brought online stays that way.
                foreach (KeyValuePair<SMResource, string> pair in lstRes)
                {
                    SMLogMgr.ReportandLog("Bringing the cluster resource [" + pair.Key.strName + "] online.", events);
                    wrapper.OnlineResource(pair.Key.strName, pair.Value);
                }
            }
        }

        /// <summary>
        /// Appends every item of lst with the same type string, keeping list order, and adds
        /// nothing for a null lst. The generic parameter lets typed instance lists be passed in,
        /// since a List of a derived type cannot be passed as a List&lt;SMResource&gt;.
        /// </summary>
        static void AddAll<T>(List<KeyValuePair<SMResource, string>> lstRes, List<T> lst, string strType) where T : SMResource
        {
            if (lst == null)
                return;
            foreach (T res in lst)
            {
                lstRes.Add(new KeyValuePair<SMResource, string>(res, strType));
            }
        }
    }
}
