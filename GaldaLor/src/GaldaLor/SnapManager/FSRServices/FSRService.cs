/*
 * Hosts a WCF service for the IFractSpaceReserve contract at a TCP base address read from the
 * FSRBaseTcpAddress app setting, with metadata publishing enabled. After the host opens,
 * Initialize starts on a background thread so startup does not wait for it. The constructor
 * fetches the shared policy manager and trace objects. OnStart must run before OnStop has a host
 * to close, and startup failures are traced, not thrown.
 */
using System;
using System.Linq;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace GaldaLor.SnapManager.FSRServices
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class FSRService : IFractSpaceReserve
    {
        public delegate void InitializeDelegate();

        private ServiceHost _serviceHost;
        private FsrTrace _fsrTrace;
        private FractSpacePolicyMgr _fsrPolicyMgr;

        public FSRService()
        {
            _fsrPolicyMgr = FractSpacePolicyMgr.GetInstance();
            _fsrTrace = FsrTrace.GetInstance(@"FSRService.log");
        }
        public virtual void OnStart()
        {
            try
            {
                // If the setting is absent, Get returns null and the Uri constructor throws, so
                // the catch traces the error and no host is opened.
                Uri tcpBaseAddress = new Uri(ConfigurationManager.AppSettings.Get("FSRBaseTcpAddress"));

                // WCF builds its own FSRService from this type and does not use this object; with
                // InstanceContextMode.Single that one instance answers every call, and
                // ConcurrencyMode.Multiple lets calls overlap.
                _serviceHost = new ServiceHost(typeof(FSRService), new Uri[] { tcpBaseAddress });

                _serviceHost.Description.Behaviors.Add(new ServiceMetadataBehavior());

                _serviceHost.Open();

                this.InitializeAsync();
            }
            catch (Exception ex)
            {
                FsrTrace.TraceException("GaldaLor::SnapManager::FSRServices::FSRService::OnStart", ex);
            }
        }

        public virtual void OnStop()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Close();
            }
        }

        public void InitializeAsync()
        {
            try
            {
                InitializeDelegate handler = new InitializeDelegate(this.Initialize);
                // BeginInvoke queues Initialize on a thread-pool thread and returns at once, so
                // the catch below only sees failures to queue it, not exceptions thrown inside
                // Initialize.
                handler.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                FsrTrace.TraceException("GaldaLor::SnapManager::FSRServices::FSRService::InitializeAsync", ex);
            }

        }

        public virtual int ReInitialize()
        {
            int rc = 0;
            try
            {
                InitializeDelegate handler = new InitializeDelegate(this.Initialize);
                handler.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                FsrTrace.TraceException("GaldaLor::SnapManager::FSRServices::FSRService::ReInitialize", ex);
                // Returned only when queuing fails; otherwise rc stays 0 even if the later
                // Initialize run fails.
                return unchecked((int)0x80004005);
            }

            return rc;
        }
    }
}
