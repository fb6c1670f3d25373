/*
 * Holds the settings for one workflow run and picks its workflow type. The machine names default
 * to the local computer, and the constructor fills an ordered list of seven activity names.
 * GetWkFlowType reads that list to choose between validation and failover.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using System.ServiceModel;
using SMBCInterfaces;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.ServiceModel.Description;
using System.Net.Sockets;
using SMEUICommon;

namespace SMEPSSnapin
{
    public class SMBCFailoverInfo
    {
        /// <summary>
        /// All three names start as the local machine name until a caller overwrites them.
        /// </summary>
        public string strEx = Environment.MachineName;
        public string strFrom = Environment.MachineName;
        public string strTo = Environment.MachineName;
        public string[] mirrors;

        public string strSource = String.Empty;
        public string strDestination = String.Empty;
        public string strPlan = string.Empty;

        public List<String> lstTasks = new List<string>();

        /// <summary>
        /// Callers wanting a validation-only run must cut the list down to the single validate-site
        /// entry.
        /// </summary>
        public SMBCFailoverInfo()
        {
            lstTasks.Add(SMEBcActivities._val_site);
            lstTasks.Add(SMEBcActivities._cleanup_site);
            lstTasks.Add(SMEBcActivities._offline_exchange);
            lstTasks.Add(SMEBcActivities._break_mirrors);
            lstTasks.Add(SMEBcActivities._connect_luns);
            lstTasks.Add(SMEBcActivities._reinst_ex);
            lstTasks.Add(SMEBcActivities._restore_bkup);
        }
        public SMWkFlowType GetWkFlowType()
        {
            // The comparison ignores case. A lone validate entry returns validate; an empty list
            // or two entries returns failover.
            if ((lstTasks != null) && (lstTasks.Count == 1) && (lstTasks[0].ToLower() == SMEBcActivities._val_site.ToLower()))
                return SMWkFlowType.validate;
            return SMWkFlowType.failover;

        }

    }
}
