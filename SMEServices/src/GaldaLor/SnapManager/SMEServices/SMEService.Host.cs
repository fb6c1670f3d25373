using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace GaldaLor.SnapManager.SMEServices
{
/// <summary>
/// The service's start, its notification plumbing and the helpers its operations share. The work
/// of every operation is done by the engine (smeSrvr, one per process); each session has its own
/// event forwarder advised to the engine, so a message the engine fires reaches every subscribed
/// client.
/// </summary>
public partial class SMEService
{
	public const string ServerRegistryKey = @"SOFTWARE\Network Appliance\SnapManager for Exchange\Server";
	public const string ServicePortValueName = "ServicePort";
	public const string ServicePortDefault = "810";

	/// <summary>
	/// Where the service listens when that is not its address (set by the host before OnStart, e.g.
	/// when a router owns the service port); null: at its address.
	/// </summary>
	public Uri ListenUri;

	public SMEService()
	{
		smeSrvr = CElsatraSnapMgr.GetInstance();
		_eventForwarder = new SMEEventForwarder(new SMEEventForwarder.ForwardHandler(RaiseNotifyClient));
		smeSrvr.Advise(_eventForwarder);
	}

	/// <summary>
	/// Opens the service at net.tcp://&lt;host&gt;:&lt;ServicePort&gt;/GaldaLorServices/SMEServices/Service
	/// with the binding the clients use (SMEServiceProvider).
	/// </summary>
	public virtual void OnStart()
	{
		string strfunction = "GaldaLor::SnapManager::SMEServices::SMEService::OnStart";
		SmTrace.Trace(string.Format("{0}: START", strfunction));
		Uri baseAddress = new Uri("net.tcp://" + GetListenHostName() + ":" + ReadPortValueFromRegistry() + "/GaldaLorServices/SMEServices/");
		_serviceHost = new ServiceHost(typeof(SMEService), baseAddress);
		ServiceEndpoint serviceEndpoint = _serviceHost.AddServiceEndpoint(typeof(ISMEService), CreateBinding(), "Service");
		if (s_isMono)
		{
			serviceEndpoint.Behaviors.Add(new NotifyReplySink());
		}
		if (null != ListenUri)
		{
			serviceEndpoint.ListenUri = ListenUri;
			serviceEndpoint.ListenUriMode = ListenUriMode.Explicit;
		}
		foreach (ServiceEndpoint endpoint in _serviceHost.Description.Endpoints)
		{
			foreach (OperationDescription operation in endpoint.Contract.Operations)
			{
				DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
				if (behavior != null)
				{
					behavior.MaxItemsInObjectGraph = int.MaxValue;
				}
			}
		}
		_serviceHost.Open();
		SmTrace.Trace(string.Format("{0}: END service at {1}Service", strfunction, baseAddress));
	}

	/// <summary>
	/// The same settings as the client's binding (SMEServiceProvider.InitializeSMEServiceChannel).
	/// </summary>
	public static NetTcpBinding CreateBinding()
	{
		NetTcpBinding binding = new NetTcpBinding();
		binding.MaxReceivedMessageSize = int.MaxValue;
		binding.ReceiveTimeout = TimeSpan.MaxValue;
		binding.SendTimeout = new TimeSpan(18, 0, 0);
		binding.OpenTimeout = new TimeSpan(0, 30, 0);
		binding.CloseTimeout = new TimeSpan(0, 2, 0);
		System.Xml.XmlDictionaryReaderQuotas readerQuotas = new System.Xml.XmlDictionaryReaderQuotas();
		readerQuotas.MaxArrayLength = int.MaxValue;
		readerQuotas.MaxBytesPerRead = int.MaxValue;
		readerQuotas.MaxDepth = int.MaxValue;
		readerQuotas.MaxNameTableCharCount = int.MaxValue;
		readerQuotas.MaxStringContentLength = int.MaxValue;
		binding.ReaderQuotas = readerQuotas;
		return binding;
	}

	/// <summary>
	/// The port clients use: registry ServicePort (a string value) under the server key, default 810.
	/// </summary>
	public static string ReadPortValueFromRegistry()
	{
		try
		{
			Microsoft.Win32.RegistryKey serverKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ServerRegistryKey);
			if (serverKey == null)
			{
				return ServicePortDefault;
			}
			string strValue = serverKey.GetValue(ServicePortValueName) as string;
			return string.IsNullOrEmpty(strValue) ? ServicePortDefault : strValue;
		}
		catch (Exception)
		{
			return ServicePortDefault;
		}
	}

	/// <summary>
	/// The host name the service listens on: app setting "SMEServiceHost", default localhost.
	/// </summary>
	static string GetListenHostName()
	{
		string host = null;
		try
		{
			host = System.Configuration.ConfigurationManager.AppSettings["SMEServiceHost"];
		}
		catch (System.Configuration.ConfigurationErrorsException)
		{
		}
		return string.IsNullOrEmpty(host) ? "localhost" : host;
	}

	/// <summary>
	/// Called by the engine's forwarder for each message; raises this session's NotifyClientEvent.
	/// </summary>
	private void RaiseNotifyClient(string strText, int hr, int type)
	{
		NotifyClientEventHandler handler = NotifyClientEvent;
		if (null != handler)
		{
			NotifyClientEventArgs e = new NotifyClientEventArgs();
			e.strText = strText;
			e.hrResult = hr;
			e.type = type;
			handler(this, e);
		}
	}

	/// <summary>
	/// Sends one message to this session's client; a client that cannot be reached is unsubscribed.
	/// </summary>
	public void NotifyClientHandler(object sender, NotifyClientEventArgs e)
	{
		ISMENotifyCallback callback = _notifyCallback;
		if (null == callback)
		{
			return;
		}
		try
		{
			if (null != _clientChannel && _clientChannel.State != CommunicationState.Opened)
			{
				Unsubscribe();
				return;
			}
			SendNotifyClient(callback, e.strText, e.hrResult, e.type);
		}
		catch (Exception ex)
		{
			SmTrace.Trace(string.Format("GaldaLor::SnapManager::SMEServices::SMEService::NotifyClientHandler: client not reached, unsubscribed: {0}", ex.Message));
			Unsubscribe();
		}
	}

	/// <summary>
	/// Passes a client's message on to every subscribed client.
	/// </summary>
	public virtual void PublishNotifyClient(string msg, int hr, int type)
	{
		smeSrvr.Fire(msg, hr, type);
	}

	[ThreadStatic]
	private static string t_reportFile;
	[ThreadStatic]
	private static OperationContext t_reportContext;

	/// <summary>
	/// Starts the report of the running operation: &lt;report folder&gt;/&lt;category&gt;/&lt;time stamp&gt;.txt.
	/// </summary>
	private void BeginReport(string strCategory, string strTimeStamp)
	{
		t_reportFile = smeSrvr.ReportFile(strCategory, strTimeStamp);
		t_reportContext = OperationContext.Current;
		smeSrvr.BeginOperation();
	}

	/// <summary>
	/// Writes a line to the report of the running operation (without one: to the day's Debug report).
	/// </summary>
	public void WriteToReport(string strText)
	{
		string file = t_reportFile;
		if (null == file || !object.ReferenceEquals(t_reportContext, OperationContext.Current))
		{
			file = smeSrvr.ReportFile("Debug", DateTime.Now.ToString("MM-dd-yyyy") + "_00.00.00");
		}
		smeSrvr.WriteToReport(file, strText);
	}

	/// <summary>
	/// Unadvises this session from the engine and drops its subscription.
	/// </summary>
	public void ReleaseResources()
	{
		if (null != _notifyClientHandler)
		{
			NotifyClientEvent -= _notifyClientHandler;
			_notifyClientHandler = null;
		}
		_notifyCallback = null;
		if (null != smeSrvr && null != _eventForwarder)
		{
			smeSrvr.Unadvise(_eventForwarder);
		}
	}

	private static string FunctionName(string strOperation)
	{
		return "GaldaLor::SnapManager::SMEServices::SMEService::" + strOperation;
	}

	/// <summary>
	/// Maps a failure to the fault the contracts declare: a fault passes through, an engine error
	/// keeps its HRESULT and message, anything else goes through SmErrors. Always throws.
	/// </summary>
	private void ThrowFault(string strfunction, Exception ex)
	{
		if (ex is FaultException)
		{
			ExceptionDispatchInfo.Capture(ex).Throw();
		}
		SMEEngineException engineEx = ex as SMEEngineException;
		if (null != engineEx)
		{
			SmTrace.TraceError(strfunction, engineEx.ErrorCode);
			SmException exSm = new SmException(engineEx.ErrorCode, engineEx.Message, strfunction);
			exSm.Source = strfunction;
			exSm.Type = engineEx.GetType().ToString();
			WriteToReport(strfunction + StringFailed + string.Format("0x{0:X8}: {1}", engineEx.ErrorCode, engineEx.Message));
			throw SmErrors.CreateFault(exSm);
		}
		SmErrors.ProcessException(strfunction, ex);
		SmErrors.ProcessUnknownException(strfunction);
	}

	/// <summary>
	/// For the operations that report by return code: the failure's HRESULT and message.
	/// </summary>
	private uint ErrorCodeOf(string strfunction, Exception ex, out string errMessage)
	{
		errMessage = ex.Message;
		int hr;
		FaultException<SmException> fault = ex as FaultException<SmException>;
		if (null != fault)
		{
			hr = fault.Detail.ErrorCode;
		}
		else if (ex is SMEEngineException)
		{
			hr = ((SMEEngineException)ex).ErrorCode;
		}
		else
		{
			hr = Marshal.GetHRForException(ex);
		}
		SmTrace.TraceError(strfunction, hr);
		if (0 == hr)
		{
			hr = unchecked((int)0x80004005);
		}
		return unchecked((uint)hr);
	}

	private void TraceStart(string strfunction)
	{
		SmTrace.Trace(string.Format("{0}: START", strfunction));
	}

	private void TraceEnd(string strfunction, uint hr)
	{
		SmTrace.Trace(string.Format("{0}: END hr={1:X}", strfunction, hr));
	}
}
}
