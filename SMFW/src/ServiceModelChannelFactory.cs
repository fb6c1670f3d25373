/*
 * Builds WCF channel factories from the client endpoints of a configuration loaded by
 * SMConfiguration instead of from the application's own config file. Init must run first: it keeps
 * the configuration and its system.serviceModel section group, which FindEndpoint and
 * CreateBinding then read. Each Create method looks up the endpoint by name, builds its binding
 * and address, and passes both to a new ChannelFactory or DuplexChannelFactory.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

namespace SMFW
{
    /// <summary>
    /// Creates WCF channel factories from the client endpoints of an SMConfiguration rather than
    /// from the application's own configuration file.
    /// </summary>
    public class ServiceModelChannelFactory
    {
        private SMConfiguration m_configuration;
        private ServiceModelSectionGroup m_serviceModel;

        public ServiceModelChannelFactory()
        {
        }

        public void Init(SMConfiguration configuration)
        {
            // A null configuration, or one whose Configuration object is missing, is refused
            // before any field is set, so the fields keep their earlier values.
            if (null == configuration || null == configuration.Configuration)
            {
                throw new ArgumentException("The configuration is not loaded", "configuration");
            }
            m_configuration = configuration;
            m_serviceModel = ServiceModelSectionGroup.GetSectionGroup(configuration.Configuration);
            if (null == m_serviceModel)
            {
                throw new ConfigurationErrorsException(string.Format("No system.serviceModel section in {0}", configuration.ConfigurationFile));
            }
        }

        public DuplexChannelFactory<TChannel> CreateDuplexChannelFactory<TChannel>(InstanceContext callbackInstance, string endpointConfigurationName)
        {
            ChannelEndpointElement endpoint = FindEndpoint(endpointConfigurationName);
            // The factory is built from the endpoint's binding and address alone, and the
            // endpoint's contract is not compared with TChannel.
            return new DuplexChannelFactory<TChannel>(callbackInstance, CreateBinding(endpoint), CreateAddress(endpoint));
        }

        public ChannelFactory<TChannel> CreateChannelFactory<TChannel>(string endpointConfigurationName)
        {
            ChannelEndpointElement endpoint = FindEndpoint(endpointConfigurationName);
            return new ChannelFactory<TChannel>(CreateBinding(endpoint), CreateAddress(endpoint));
        }

        private ChannelEndpointElement FindEndpoint(string endpointConfigurationName)
        {
            if (null == m_serviceModel)
            {
                throw new InvalidOperationException("ServiceModelChannelFactory is not initialized");
            }
            // Names are compared ordinally, so case matters, and the first endpoint with a
            // matching name wins.
            foreach (ChannelEndpointElement endpoint in m_serviceModel.Client.Endpoints)
            {
                if (string.Equals(endpoint.Name, endpointConfigurationName, StringComparison.Ordinal))
                {
                    return endpoint;
                }
            }
            throw new InvalidOperationException(string.Format("No client endpoint named {0} in {1}", endpointConfigurationName, m_configuration.ConfigurationFile));
        }

        private static EndpointAddress CreateAddress(ChannelEndpointElement endpoint)
        {
            return new EndpointAddress(endpoint.Address);
        }

        private Binding CreateBinding(ChannelEndpointElement endpoint)
        {
            foreach (BindingCollectionElement bindingCollection in m_serviceModel.Bindings.BindingCollections)
            {
                // The endpoint's binding attribute names a binding collection, such as
                // netTcpBinding, whose BindingType is created with its default constructor.
                if (!string.Equals(bindingCollection.BindingName, endpoint.Binding, StringComparison.Ordinal))
                {
                    continue;
                }
                Binding binding = (Binding)Activator.CreateInstance(bindingCollection.BindingType);
                // If the endpoint gives no binding configuration name, or no configured binding
                // has that name, the binding keeps its default settings.
                if (!string.IsNullOrEmpty(endpoint.BindingConfiguration))
                {
                    foreach (IBindingConfigurationElement element in bindingCollection.ConfiguredBindings)
                    {
                        if (string.Equals(element.Name, endpoint.BindingConfiguration, StringComparison.Ordinal))
                        {
                            element.ApplyConfiguration(binding);
                            break;
                        }
                    }
                }
                return binding;
            }
            // An endpoint whose binding name matches no collection is treated as an error rather
            // than given a default binding.
            throw new InvalidOperationException(string.Format("Unknown binding {0} of endpoint {1}", endpoint.Binding, endpoint.Name));
        }
    }
}
