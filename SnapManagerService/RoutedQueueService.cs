// Part of the server's start: the queue service (024 SME.SmeQueueService) listening where the router
// passes its connections. SmeQueueService.OnStart opens its host at the service port itself, which the
// router owns in this process (see NetTcpRouter); this opens the same host with the router's listen
// address. (Once SmeQueueService takes a listen address as SMEService.ListenUri does, use it directly.)
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using GaldaLor.SnapManager.SMEServices;

namespace SnapManagerService
{
    public class RoutedQueueService : SME.SmeQueueService
    {
        ServiceHost _host;
        readonly Uri _listenUri;

        public RoutedQueueService(Uri listenUri)
        {
            _listenUri = listenUri;
        }

        public override void OnStart()
        {
            string address = "net.tcp://" + Dns.GetHostName() + ":" + SMEService.ReadPortValueFromRegistry() + ServicePath;
            if (SME.SmeConcurrentVerificationMgr.GetConcurrentVerificationMgr() == null)
            {
                throw new InvalidOperationException("The verification job manager could not be initialized.");
            }
            _host = new ServiceHost(typeof(SME.SmeQueueService));
            ServiceEndpoint endpoint = _host.AddServiceEndpoint(typeof(ISMEQueueService), CreateBinding(), address);
            endpoint.ListenUri = _listenUri;
            endpoint.ListenUriMode = ListenUriMode.Explicit;
            endpoint.Behaviors.Add(new SME.CallbackReplySink());
            _host.Open();
        }

        public override void OnStop()
        {
            if (_host != null)
            {
                try
                {
                    _host.Close();
                }
                catch (Exception)
                {
                    _host.Abort();
                }
                _host = null;
            }
            base.OnStop();
        }
    }
}
