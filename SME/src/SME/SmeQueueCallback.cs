/*
 * Delivers queue events to one client session. SmeQueueCallback always takes the callback proxy.
 * Under Mono it also takes, by reflection, the session's transport channel, the incoming message
 * version and the callback client runtime. Each notify method first tries to serialize and send
 * the request itself through that channel, and uses the proxy when any of these is missing.
 * Replies to those requests match no service operation, so CallbackReplySink must be on the
 * endpoint to swallow them.
 */
namespace SME
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Xml;

    using GaldaLor.SnapManager.SMEServices;
    using SMFW;

    /// <summary>
    /// The callback (ISMEQueueServiceCallback) of one client session of the queue service.
    /// Under Mono, a request-reply callback made outside an operation of the session takes its reply
    /// from the channel that the service's own dispatcher also reads, so one of them gets the other's
    /// message; there the callback request is written to the session channel as it is and the
    /// client's reply is consumed by CallbackReplySink. Elsewhere the callback channel is used.
    /// </summary>
    public class SmeQueueCallback
    {
        /// <summary>
        /// The Mono.Runtime type exists only under Mono; the check runs once per process.
        /// </summary>
        private static readonly bool s_isMono = (Type.GetType("Mono.Runtime") != null);

        private readonly ISMEQueueServiceCallback m_callback;
        private readonly IOutputChannel m_sessionChannel;
        private readonly MessageVersion m_messageVersion;
        private readonly ClientRuntime m_callbackRuntime;

        public SmeQueueCallback(OperationContext context)
        {
            // Taken on every platform because it is the fallback whenever SendRequest returns
            // false.
            m_callback = context.GetCallbackChannel<ISMEQueueServiceCallback>();
            if (s_isMono)
            {
                // Null when the search fails, which makes SendRequest fall back to the proxy.
                m_sessionChannel = FindSessionChannel(context.Channel, 0);
                m_messageVersion = context.IncomingMessageVersion;
                // The callback client runtime supplies each callback operation's formatter and
                // action.
                m_callbackRuntime = context.EndpointDispatcher.DispatchRuntime.CallbackClientRuntime;
            }
        }

        /// <summary>
        /// The transport channel of the session, found under the context channel (a proxy over
        /// Mono's runtime channels, which keep it in private fields).
        /// </summary>
        private static IOutputChannel FindSessionChannel(object contextChannel, int depth)
        {
            // A depth-first search: a transparent proxy is replaced by its RealProxy. The first
            // duplex session channel whose type name lacks "RuntimeChannel" is returned.
            // Otherwise, fields of the type and its base types that are IChannel or have "Channel"
            // in their type name are searched recursively.
            object target = contextChannel;

            // Depths 0 to 4 are examined, so at most five levels are searched; depth 5 returns
            // null.
            if (target == null || depth > 4)
            {
                return null;
            }
            if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(target))
            {
                target = System.Runtime.Remoting.RemotingServices.GetRealProxy(target);
            }
            // Runtime channels are themselves duplex session channels, so they are skipped by name
            // and searched through instead.
            if (target is IDuplexSessionChannel && target.GetType().Name.IndexOf("RuntimeChannel", StringComparison.Ordinal) < 0)
            {
                return (IOutputChannel)target;
            }
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (typeof(IChannel).IsAssignableFrom(field.FieldType) || field.FieldType.Name.IndexOf("Channel", StringComparison.Ordinal) >= 0)
                    {
                        object value = field.GetValue(target);
                        // Skipping the starting object avoids looping straight back to it; any
                        // other cycle is cut off by the depth limit.
                        if (value != null && !Object.ReferenceEquals(value, contextChannel))
                        {
                            IOutputChannel channel = FindSessionChannel(value, depth + 1);
                            if (channel != null)
                            {
                                return channel;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private bool SendRequest(string operationName, object[] parameters)
        {
            // False sends the caller to the callback proxy.
            if (m_sessionChannel == null || m_callbackRuntime == null)
            {
                return false;
            }
            ClientOperation operation = null;
            // Operations are matched by name, and the first match wins; callers pass the callback
            // interface's method names.
            foreach (ClientOperation clientOperation in m_callbackRuntime.Operations)
            {
                if (clientOperation.Name == operationName)
                {
                    operation = clientOperation;
                    break;
                }
            }
            if (operation == null || operation.Formatter == null)
            {
                return false;
            }
            // The parameters must be in the operation's parameter order, which the notify methods'
            // arrays follow.
            Message message = operation.Formatter.SerializeRequest(m_messageVersion, parameters);
            // The operation's action is used only when the formatter left the header empty.
            if (message.Headers.Action == null)
            {
                message.Headers.Action = operation.Action;
            }
            // Each request gets a new MessageId so the client's reply can refer to it.
            message.Headers.MessageId = new UniqueId();
            // Send returns without waiting for the reply. An exception from Send is not caught
            // here, so no fallback to the proxy happens.
            m_sessionChannel.Send(message);
            return true;
        }

        public void NotifyClientEvent(string message, uint hr, int type)
        {
            if (!SendRequest("NotifyClientEvent", new object[] { message, hr, type }))
            {
                m_callback.NotifyClientEvent(message, hr, type);
            }
        }

        public void OnNewJob(SMEJob job)
        {
            if (!SendRequest("OnNewJob", new object[] { job }))
            {
                m_callback.OnNewJob(job);
            }
        }

        public void OnJobStatusChanged(SMJobStatus newJobStatus)
        {
            if (!SendRequest("OnJobStatusChanged", new object[] { newJobStatus }))
            {
                m_callback.OnJobStatusChanged(newJobStatus);
            }
        }

        public void OnUpdatedJob(SMEJob job)
        {
            if (!SendRequest("OnUpdatedJob", new object[] { job }))
            {
                m_callback.OnUpdatedJob(job);
            }
        }
    }

    /// <summary>
    /// Takes the messages that match no operation of the service (the clients' replies to the
    /// callback requests sent by SmeQueueCallback) and drops them, without answering.
    /// </summary>
    public class CallbackReplySink : IEndpointBehavior, IOperationInvoker
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Becomes the runtime's unhandled operation for any action. With no deserialization
            // and no reply serialization, the message body is never read.
            DispatchOperation unhandled = new DispatchOperation(endpointDispatcher.DispatchRuntime, "*", "*");
            unhandled.Invoker = this;
            unhandled.DeserializeRequest = false;
            unhandled.SerializeReply = false;
            endpointDispatcher.DispatchRuntime.UnhandledDispatchOperation = unhandled;
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public object[] AllocateInputs()
        {
            // One slot that nothing reads, since requests are not deserialized.
            return new object[1];
        }

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            outputs = new object[0];
            return null;
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            // The dispatcher uses the synchronous Invoke because IsSynchronous is true.
            throw new NotSupportedException();
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            throw new NotSupportedException();
        }

        public bool IsSynchronous
        {
            get { return true; }
        }
    }
}
