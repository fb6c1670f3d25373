// Part of the server's start: the service behavior its .config gives every service host of the process
// (the nameless service behavior, element <replyActionFaults />). Mono's dispatcher sends a declared fault
// (FaultException<T> of the operation's [FaultContract]) with the fault's own action; Mono's duplex client
// (DuplexChannelFactory) takes a message as the reply to its waiting call only when its action is one of
// the contract's message actions, so it drops such a fault and the call waits out its send timeout. Here a
// declared fault of a request/reply operation is sent with the operation's reply action and the request's
// message id as RelatesTo, so the client's call throws the FaultException<T>.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace SnapManagerService
{
    public class ReplyActionFaults : IServiceBehavior, IErrorHandler
    {
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            OperationContext context = OperationContext.Current;
            Type type = error.GetType();
            if (null == context || !type.IsGenericType || type.GetGenericTypeDefinition() != typeof(FaultException<>))
                return;
            foreach (DispatchOperation operation in context.EndpointDispatcher.DispatchRuntime.Operations)
            {
                if (operation.IsOneWay || operation.Action != context.IncomingMessageHeaders.Action)
                    continue;
                foreach (FaultContractInfo info in operation.FaultContractInfos)
                {
                    if (info.Detail == type.GetGenericArguments()[0])
                    {
                        fault = Message.CreateMessage(version, ((FaultException)error).CreateMessageFault(), operation.ReplyAction);
                        fault.Headers.RelatesTo = context.IncomingMessageHeaders.MessageId;
                        return;
                    }
                }
            }
        }

        public bool HandleError(Exception error)
        {
            return false;
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcher in serviceHostBase.ChannelDispatchers)
                ((ChannelDispatcher)dispatcher).ErrorHandlers.Add(this);
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

    /// <summary>The .config element of ReplyActionFaults.</summary>
    public class ReplyActionFaultsElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(ReplyActionFaults); }
        }

        protected override object CreateBehavior()
        {
            return new ReplyActionFaults();
        }
    }
}
