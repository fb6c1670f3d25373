using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// Sending a notification to a client. Under Mono a request-reply callback made outside an
/// operation of the client's own session takes its reply from the channel the service's dispatcher
/// also reads, so one of them gets the other's message; there the callback request is written to
/// the session channel as it is and the client's reply is dropped by NotifyReplySink. Inside an
/// operation of the session, and elsewhere than Mono, the callback channel is used.
/// </summary>
public partial class SMEService
{
	private static readonly bool s_isMono = (null != Type.GetType("Mono.Runtime"));
	private IOutputChannel _sessionChannel;
	private MessageVersion _messageVersion;
	private ClientOperation _notifyOperation;
	private IContextChannel _contextChannel;
	private readonly object _sendLock = new object();

	/// <summary>
	/// Called by Subscribe: keeps what a raw send to this session needs.
	/// </summary>
	private void PrepareCallback(OperationContext context)
	{
		_contextChannel = context.Channel;
		if (!s_isMono)
		{
			return;
		}
		_sessionChannel = FindSessionChannel(context.Channel, 0);
		_messageVersion = context.IncomingMessageVersion;
		ClientRuntime callbackRuntime = context.EndpointDispatcher.DispatchRuntime.CallbackClientRuntime;
		if (null != callbackRuntime)
		{
			foreach (ClientOperation operation in callbackRuntime.Operations)
			{
				if (operation.Name == "NotifyClient" && null != operation.Formatter)
				{
					_notifyOperation = operation;
				}
			}
		}
	}

	/// <summary>
	/// Sends NotifyClient to this session's client.
	/// </summary>
	private void SendNotifyClient(ISMENotifyCallback callback, string strText, int hr, int type)
	{
		OperationContext current = OperationContext.Current;
		bool bInOwnOperation = null != current && object.ReferenceEquals(current.Channel, _contextChannel);
		if (bInOwnOperation || null == _sessionChannel || null == _notifyOperation)
		{
			callback.NotifyClient(strText, hr, type);
			return;
		}
		Message message = _notifyOperation.Formatter.SerializeRequest(_messageVersion, new object[] { strText, hr, type });
		if (null == message.Headers.Action)
		{
			message.Headers.Action = _notifyOperation.Action;
		}
		message.Headers.MessageId = new UniqueId();
		lock (_sendLock)
		{
			_sessionChannel.Send(message);
		}
	}

	/// <summary>
	/// The transport channel of the session, found under the context channel (a proxy over Mono's
	/// runtime channels, which keep it in private fields).
	/// </summary>
	private static IOutputChannel FindSessionChannel(object contextChannel, int depth)
	{
		object target = contextChannel;
		if (null == target || depth > 4)
		{
			return null;
		}
		if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(target))
		{
			target = System.Runtime.Remoting.RemotingServices.GetRealProxy(target);
		}
		if (target is IDuplexSessionChannel && target.GetType().Name.IndexOf("RuntimeChannel", StringComparison.Ordinal) < 0)
		{
			return (IOutputChannel)target;
		}
		for (Type type = target.GetType(); null != type; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (typeof(IChannel).IsAssignableFrom(field.FieldType) || field.FieldType.Name.IndexOf("Channel", StringComparison.Ordinal) >= 0)
				{
					object value = field.GetValue(target);
					if (null != value && !object.ReferenceEquals(value, contextChannel))
					{
						IOutputChannel channel = FindSessionChannel(value, depth + 1);
						if (null != channel)
						{
							return channel;
						}
					}
				}
			}
		}
		return null;
	}
}

/// <summary>
/// Takes the messages that match no operation of the service (the clients' replies to the
/// notifications written to their session channels) and drops them, without answering.
/// </summary>
public class NotifyReplySink : IEndpointBehavior, IOperationInvoker
{
	public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
	{
	}

	public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
	{
	}

	public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
	{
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
		return new object[1];
	}

	public object Invoke(object instance, object[] inputs, out object[] outputs)
	{
		outputs = new object[0];
		return null;
	}

	public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
	{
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
