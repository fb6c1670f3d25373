using System;
using System.Diagnostics;
using System.Runtime;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMEServices
{
public class SmErrors
{
	public SmErrors()
	{
	}

	/// <summary>
	/// The typed fault the contracts declare. The code is the SOAP 1.2 Sender code with its
	/// namespace, so it is written as a qualified name (Mono writes a code without namespace as a
	/// bare "Sender", which clients then cannot read).
	/// </summary>
	public static FaultException<SmException> CreateFault(SmException exSm)
	{
		return new FaultException<SmException>(exSm, new FaultReason(exSm.Message ?? string.Empty),
			new FaultCode("Sender", "http://www.w3.org/2003/05/soap-envelope"));
	}
	/// <summary>
	/// Always throws a fault except when ex is null, where it returns silently and the caller
	/// carries on.
	/// </summary>
	public static void ProcessException(string src, System.Exception ex)
	{
		if (ex==null)
		{
			return;
		}

		// The code sent is the failure's HRESULT (a Win32 error as HRESULT_FROM_WIN32).
		System.ComponentModel.Win32Exception win32Ex = ex as System.ComponentModel.Win32Exception;
		int hr = null != win32Ex ? unchecked((int)0x80070000) | (win32Ex.NativeErrorCode & 0xFFFF) : Marshal.GetHRForException(ex);
		SmTrace.Trace(string.Format("{0}: FaultException hr={1:X} {2}", src, hr, ex.Message));

		Type exType = ex.GetType();
		// Exact type checks: a subclass of COMException or CommunicationException falls to the
		// final branch instead of its own.
		if(exType == typeof (Exception))
		{
			SmException exSm = new SmException(ex);
			exSm.ErrorCode = hr;
			throw CreateFault(exSm);
		}
		else if (exType == typeof(System.Runtime.InteropServices.COMException))
		{
			SmException exSm = new SmException((COMException)ex);
			throw CreateFault(exSm);
		}
		else if(exType==typeof(System.ServiceModel.CommunicationException))
		{
			SmException exSm = new SmException((System.ServiceModel.CommunicationException)ex);
			exSm.ErrorCode = hr;
			throw CreateFault(exSm);
		}
		else if(exType == typeof(FaultException))
		{
			throw ex;
		}
		else
		{
			SmException exSm = new SmException((ex));
			exSm.ErrorCode = hr;
			throw CreateFault(exSm);
		}
	}

	public static void ProcessSmException(string src, SmException ex)
	{
		// For this one code the message already on the exception is kept; every other code gets
		// its text from the error table.
		const int ErrorCode = -1073474444;
		int nRetval=ex.ErrorCode;
		if(nRetval != ErrorCode)
		{
			ex.Message=SmeErrors.GetErrorDescription(nRetval);
		}
		SmTrace.Trace(string.Format("{0}: SM FaultException hr={1:X} {2}", src, ex.ErrorCode, ex.Message));
		throw CreateFault(ex);
	}

	/// <summary>
	/// Used when no exception object is available; the client sees error code -1 and the source
	/// name.
	/// </summary>
	public static void ProcessUnknownException(string src)
	{
		SmTrace.Trace(string.Format("{0}: FaultException Unknown", src));
		SmException exSm = new SmException();
		exSm.Message = "An unexpected Error occured while processing the Service Request - " + src;
		exSm.Source = src;
		exSm.ErrorCode= -1;
		throw CreateFault(exSm);
	}
}
}
