/*
 * Wraps the configuration, replication and management service channels for the business
 * continuance server named at construction, and caches the host information and plan list read
 * from it. Each channel property asks its proxy factory for the instance keyed by that server name
 * on every access, and Initialize also stores the factory results in private fields. GetBcSiteInfo
 * and GetBcPlans return the cached value when there is one and otherwise query the configuration
 * channel; the Ex variants clear the cache first so the query always runs. A failure is shown to
 * the user as an error box and the caller gets null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SMEUISnapin;
using SMBCInterfaces;

using SMBCServiceProxy;

using SMEStrings;

namespace PriveNex
{
    public class SMBCAgent
    {
        /// <summary>
        /// Callback sink last passed to RegisterBcEventSink; null until one is registered.
        /// </summary>
        ISMBusinessContinuanceCallback events = null;
        /// <summary>
        /// Resolved through the factory on each access rather than read from bcConfig, so a null
        /// here makes the getters below return null without querying.
        /// </summary>
        public ISMBCConfigurationService iBCConfig
        {
            get 
            {
                return SMBCConfigProxyFactory.GetInstance(this.m_strBCSvr).channel;
            }
        }

        public ISMBCReplicationService iBCRepl
        {
            get 
            {
                return SMBCRepProxyFactory.GetInstance(this.m_strBCSvr).channel;
            }
        }

        public ISMBusinessContinuanceService iBCMgmt
        {
            get
            {
                return SMBCMgmtProxyFactory.GetInstance(this.m_strBCSvr).channel;
            }
        }

        public SMHost smHost = null;
        public List<SMBCPlan> smBcPlans = null;

        private SMBCConfigSvcProxy bcConfig = null;
        private SMBCRepSvcProxy bcRepl = null;
        private SMBCMgmtSvcProxy bcMgmt = null;
        private string m_strBCSvr = string.Empty;

        /// <summary>
        /// The server name is stored before Initialize because every factory lookup is keyed by it.
        /// </summary>
        public SMBCAgent(string strServer)
        {
            this.m_strBCSvr = strServer;
            Initialize();
        }

        /// <summary>
        /// Keeps the sink locally and registers it with the management proxy factory for this
        /// server; the Events setter routes through here, so both paths register.
        /// </summary>
        public void RegisterBcEventSink(ISMBusinessContinuanceCallback eventSink)
        {
            events = eventSink;
            SMBCMgmtProxyFactory.RegisterEventSink(this.events, this.m_strBCSvr);
        }

        public ISMBusinessContinuanceCallback Events
        {
            get { return events; }
            set { RegisterBcEventSink(value); }
        }

        public void Initialize()
        {
            bcConfig = SMBCConfigProxyFactory.GetInstance(this.m_strBCSvr);
            bcRepl = SMBCRepProxyFactory.GetInstance(this.m_strBCSvr);
            bcMgmt = SMBCMgmtProxyFactory.GetInstance(this.m_strBCSvr);
        }

        /// <summary>
        /// Clearing the cached host first stops GetBcSiteInfo from returning the old value, so this
        /// always queries the server.
        /// </summary>
        public SMHost GetBcSiteInfoEx()
        {
            smHost = null;
            smHost = GetBcSiteInfo();
            return smHost;
        }

        public SMHost GetBcSiteInfo()
        {
            string strMsg;
            try
            {
                // A host found here is returned with no server call, so later changes on the
                // server are only seen through GetBcSiteInfoEx.
                if (smHost != null)
                {
                    return smHost;
                }

                if (iBCConfig == null)
                {
                    return null;
                }

                iBCConfig.GetHostInfo(out smHost);
                // A null host is turned into an exception so it reaches the same error report as a
                // failed call, and the method then returns null.
                if (smHost == null)
                {
                    throw new SMException(string.Format(StringTable.GetString("SMBCSNAPIN_FAILEDTORETRIV_1"), this.m_strBCSvr));
                }
                return smHost;
            }
            catch (Exception ex)
            {
                strMsg = string.Format(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_2"), this.m_strBCSvr);                                
                SMEBCExceptionHandler.ProcessException(ex, strMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }


        /// <summary>
        /// Clears the cached list so GetBcPlans has to query the server again.
        /// </summary>
        public List<SMBCPlan> GetBcPlansEx()
        {
            smBcPlans = null;
            smBcPlans = GetBcPlans();
            return smBcPlans;
        }

        public List<SMBCPlan> GetBcPlans()
        {
            string strMsg = string.Empty;
            try
            {
                // Only a non-empty list counts as cached; an empty list triggers a new query on
                // every call.
                if ((smBcPlans != null) && (smBcPlans.Count > 0))
                {
                    return smBcPlans;
                }
                if (iBCConfig == null)
                {
                    return null;
                }

                // Unlike the host lookup, a null list from the service is returned as is, without
                // an error message.
                iBCConfig.GetBCPlans(out smBcPlans);
                return smBcPlans;
            }
            catch (Exception ex)
            {
                strMsg = string.Format(StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_3"), this.m_strBCSvr);
                SMEBCExceptionHandler.ProcessException(ex, strMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
    }
}
