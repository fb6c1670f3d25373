// Part of the server's start: the service behavior its .config gives every service host of the process
// (the nameless service behavior, element <replyActionFaults />). Mono's dispatcher sends a declared fault
// (FaultException<T> of the operation's [FaultContract]) with the fault's own action; Mono's duplex client
// (DuplexChannelFactory) takes a message as the reply to its waiting call only when its action is one of
// the contract's message actions, so it drops such a fault and the call waits out its send timeout. Here a
// declared fault of a request/reply operation is sent with the operation's reply action and the request's
// message id as RelatesTo, so the client's call throws the FaultException<T>. It also gives each per-session
// endpoint a locked instance context table: Mono's own (SessionInstanceContextProvider) fills a Dictionary
// without a lock, so sessions opened at the same moment can break it and a first call is never answered.
// And it gives each channel dispatcher its endpoint binding's timeouts: Mono's reads each session with its
// listener's base timeouts, WCF's defaults whatever the binding says, so it would close a session idle for
// ten minutes (the default receive timeout) and the client's next call would wait out its send timeout.
// Each timeout is capped at int.MaxValue milliseconds (about 24 days): Mono sets a session's socket
// timeout to (int) timeout.TotalMilliseconds, which for the bindings' TimeSpan.MaxValue is int.MinValue
// on x86-64 (the setter throws and no message is read) and int.MaxValue on Arm.
// And it keeps each net.tcp listener's list of accepted sessions empty: Mono's listener drops, unread and
// unclosed, a new connection whose peer address and port are those of a session still in that list; on
// loopback a closed connection's port is taken again at once, so a client connecting as an earlier
// session from that port was ending waited for good in its open (busy machines most). The list only
// serves that check and closing at the listener's close, which the dispatcher does for its sessions too.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace SnapManagerService
{
    public class ReplyActionFaults : IServiceBehavior, IErrorHandler
    {
        static readonly FieldInfo DispatcherTimeouts = typeof(ChannelDispatcher).GetField("timeouts", BindingFlags.NonPublic | BindingFlags.Instance);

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

        static TimeSpan Capped(TimeSpan timeout)
        {
            return timeout.TotalMilliseconds > int.MaxValue ? TimeSpan.FromMilliseconds(int.MaxValue) : timeout;
        }

        static void KeepNoSessionList(object listener)
        {
            for (FieldInfo inner; (inner = listener.GetType().GetField("inner_listener", BindingFlags.NonPublic | BindingFlags.Instance)) != null; )
                listener = inner.GetValue(listener);
            FieldInfo list = listener.GetType().GetField("accepted_channels", BindingFlags.NonPublic | BindingFlags.Instance);
            if (list != null)
                list.SetValue(listener, Activator.CreateInstance(typeof(NoSessions<>).MakeGenericType(list.FieldType.GetGenericArguments())));
        }

        public bool HandleError(Exception error)
        {
            return false;
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcher in serviceHostBase.ChannelDispatchers)
            {
                ((ChannelDispatcher)dispatcher).ErrorHandlers.Add(this);
                KeepNoSessionList(dispatcher.Listener);
                foreach (ServiceEndpoint endpoint in serviceDescription.Endpoints)
                    if (endpoint.ListenUri == dispatcher.Listener.Uri)
                        DispatcherTimeouts.SetValue(dispatcher, new CustomBinding(endpoint.Binding)
                        {
                            OpenTimeout = Capped(endpoint.Binding.OpenTimeout), CloseTimeout = Capped(endpoint.Binding.CloseTimeout),
                            SendTimeout = Capped(endpoint.Binding.SendTimeout), ReceiveTimeout = Capped(endpoint.Binding.ReceiveTimeout)
                        });
                foreach (EndpointDispatcher endpoint in ((ChannelDispatcher)dispatcher).Endpoints)
                {
                    IInstanceContextProvider provider = endpoint.DispatchRuntime.InstanceContextProvider;
                    if (provider != null && provider.GetType().Name == "SessionInstanceContextProvider")
                        endpoint.DispatchRuntime.InstanceContextProvider = new SessionInstanceContexts();
                }
            }
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

    /// <summary>A session's instance context by its session id, as Mono's SessionInstanceContextProvider, under a lock.</summary>
    class SessionInstanceContexts : IInstanceContextProvider
    {
        readonly Dictionary<string, InstanceContext> _contexts = new Dictionary<string, InstanceContext>();

        public InstanceContext GetExistingInstanceContext(Message message, IContextChannel channel)
        {
            InstanceContext context;
            lock (_contexts)
                return _contexts.TryGetValue(channel.SessionId ?? String.Empty, out context) ? context : null;
        }

        public void InitializeInstanceContext(InstanceContext instanceContext, Message message, IContextChannel channel)
        {
            string key = channel.SessionId ?? String.Empty;
            lock (_contexts)
                _contexts[key] = instanceContext;
            channel.Closed += delegate
            {
                lock (_contexts)
                    _contexts.Remove(key);
                instanceContext.Close();
            };
        }

        public bool IsIdle(InstanceContext instanceContext)
        {
            return false;
        }

        public void NotifyIdle(InstanceContextIdleCallback callback, InstanceContext instanceContext)
        {
        }
    }

    /// <summary>A listener's list of accepted sessions that keeps none (see the header).</summary>
    class NoSessions<T> : SynchronizedCollection<T>
    {
        protected override void InsertItem(int index, T item)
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
