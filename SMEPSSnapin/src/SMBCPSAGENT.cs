/*
 * Wraps the three business continuance service proxies for one server. The constructor records the
 * server name, Initialize builds the configuration, replication and management proxies, and the
 * three properties hand out each proxy's channel. Initialize must run before the channel
 * properties, the event sink registration or InitializeBcSiteInfo, since each of them reads a
 * proxy field that stays null until then. Dispose releases the proxies once.
 */
using System;
using System.Management.Automation;
using System.Collections.Generic;
using SMBCInterfaces;
using SMBCServiceProxy;

namespace SMEPSSnapin
{
    public class SMBCPSAgent:IDisposable
    {
        ISMBusinessContinuanceCallback events;

        // General purpose properties.
        private string m_strBCSvr=string.Empty;
        public SMHost smHost;
        public List<SMBCPlan> smBcPlans;


        private SMBCConfigSvcProxy bcConfig;
        private SMBCRepSvcProxy bcRepl;
        private SMBCMgmtSvcProxy bcMgmt;

        // Config Properties
        public ISMBCConfigurationService iBCConfig
        {
            // Reads the proxy field directly, so before Initialize this throws a
            // NullReferenceException instead of returning null; the same holds for the two
            // properties below.
            get { return bcConfig.channel; }
        }
        // Replication properties.
        public ISMBCReplicationService iBCRepl
        {
            get { return bcRepl.channel; }
        }
        // BC Management status properties.
        public ISMBusinessContinuanceService iBCMgmt
        {
            get { return bcMgmt.channel; }
        }

        public SMBCPSAgent(String strServer)
        {
            m_strBCSvr = strServer;
        }
        // Business Continuance UI event sink registrations.
        // Call backs and other notifications are channeled through this sink.
        public void RegisterBcEventSink(ISMBusinessContinuanceCallback eventSink)
        {
            events = eventSink;
            // Hands the sink to the management proxy so its callbacks reach the caller; bcMgmt is
            // null until Initialize has run.
            bcMgmt.eventSink = events;
        }

        // DR Call backs and event sink
        public ISMBusinessContinuanceCallback Events
        {
            get
            {
                return events;
            }
            set
            {
                // Going through RegisterBcEventSink keeps the stored sink and the management
                // proxy's sink the same.
                RegisterBcEventSink(value);
            }
        }

        //Initialzes the proxies
        public void Initialize()
        {

            // All three factories are given the same server name taken at construction.
            bcConfig = SMBCConfigProxyFactory.GetInstanceEx(m_strBCSvr);
            bcRepl = SMBCRepProxyFactory.GetInstanceEx(m_strBCSvr);
            bcMgmt = SMBCMgmtProxyFactory.GetInstanceEx(m_strBCSvr);
        }

        public void InitializeBcSiteInfo()
        {
            try
            {
                if (iBCConfig == null)
                {
                    throw new SMException("Failed to retrieve host information. The proxy is uninitialized.");
                }
                // GetHostInfo fills smHost through its out parameter; a null result is treated as
                // a failure.
                iBCConfig.GetHostInfo(out smHost);
                if (smHost == null) { throw new SMException("Failed to retrieve host information"); }
            }
            catch (Exception ex)
            {
                // Every exception from the block, including the two SMExceptions thrown above, is
                // wrapped in a further SMException carrying this message.
                throw new SMException(ex, "An error occured while retrieving host information");
            }
            catch
            {
                throw new SMException("An unknown error occured while retrieving host information");
            }
        }

        #region IDispose Implementation
        /// <summary>
        /// Clean up
        /// </summary>
        public void Dispose() // implement IDisposable.Dispose
        {

            try
            {
                // bDisposed makes repeat calls return at once; because it is set in finally, a
                // cleanup that threw part way still counts as disposed.
                if (bDisposed)
                    return;
                if (bcConfig != null)
                {
                    bcConfig.Dispose();
                    bcConfig = null;
                }
                if (bcRepl != null)
                {
                    bcRepl.Dispose();
                    bcRepl = null;
                }
                if (bcMgmt != null)
                {
                    bcMgmt.Dispose();
                    bcMgmt = null;
                }
            }
            catch (Exception ) { }
            finally
            {
                bDisposed = true;
            }
        }
        protected bool bDisposed;
        #endregion
    }
}
