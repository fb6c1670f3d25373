// Part of the server's start: FSRService (014) listening where the router passes its connections.
// FSRService.OnStart opens its host at its address (app setting FSRBaseTcpAddress + the app.config's
// endpoint; here with the server's ServicePort as its port) on the service port itself, which the router owns in this process (see NetTcpRouter); this
// opens the same host with the router's listen address.
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Description;
using GaldaLor.SnapManager.FSRServices;

namespace SnapManagerService
{
    public class RoutedFSRService : FSRService
    {
        ServiceHost _host;
        readonly Uri _listenUri;

        public RoutedFSRService(Uri listenUri)
        {
            _listenUri = listenUri;
        }

        public override void OnStart()
        {
            // The clients reach FSR at the server's ServicePort, so that is the port of its address.
            UriBuilder baseAddress = new UriBuilder(ConfigurationManager.AppSettings.Get("FSRBaseTcpAddress"));
            baseAddress.Port = Int32.Parse(GaldaLor.SnapManager.SMEServices.SMEService.ReadPortValueFromRegistry());
            Uri tcpBaseAddress = baseAddress.Uri;
            _host = new ServiceHost(typeof(FSRService), new Uri[] { tcpBaseAddress });
            _host.Description.Behaviors.Add(new ServiceMetadataBehavior());
            foreach (ServiceEndpoint endpoint in _host.Description.Endpoints)
            {
                endpoint.ListenUri = _listenUri;
                endpoint.ListenUriMode = ListenUriMode.Explicit;
            }
            _host.Open();
            InitializeAsync();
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
        }
    }
}
