/*
 * Builds readable text from exceptions for display and logging. Format and FormatEx check the
 * exact runtime type and dispatch to a per-type formatter. The short variants give the message
 * plus any error code and SM error fields, while the Ex variants add source, stack trace and
 * inner-exception message. FormatEx asks SMBCConfigMgr whether to fall back to the short form.
 * Every formatter returns an empty string for null input, and the two dispatchers also return
 * empty text if formatting throws.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.ServiceModel;

using SMEStrings;

namespace SMBCInterfaces
{
	public class SMBCMsgHandler
	{
		/// <summary>
		/// Message only; source, stack trace and inner exceptions are left out.
		/// </summary>
		public static string FormatException(Exception ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
			}

			return str;
		}

		/// <summary>
		/// The message is added without a trailing newline. Source and StackTrace each end with one
		/// and are prefixed by their string-table labels.
		/// </summary>
		public static string FormatExceptionEx(Exception ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SOURCE_23") + ex.Source) + "\n";
			}

			if (string.IsNullOrEmpty(ex.StackTrace) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace) + "\n";
			}

			return str;
		}

		public static string FormatCommunicationException(CommunicationException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
			}

			return str;
		}

		/// <summary>
		/// Only one level of inner exception is reported, and only its message.
		/// </summary>
		public static string FormatCommunicationExceptionEx(CommunicationException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SOURCE_23") + ex.Source) + "\n";
			}

			if (string.IsNullOrEmpty(ex.StackTrace) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace) + "\n";
			}

			if (ex.InnerException != null)
			{
				if (string.IsNullOrEmpty(ex.InnerException.Message) == false)
				{
					str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_DETAILS_13") + ex.InnerException.Message) + "\n";
				}
			}

			return str;
		}

		/// <summary>
		/// Same message-only form as FormatException, typed for FaultException.
		/// </summary>
		public static string FormatFaultException(FaultException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
			}

			return str;
		}

		public static string FormatFaultExceptionEx(FaultException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SOURCE_23") + ex.Source) + "\n";
			}

			if (string.IsNullOrEmpty(ex.StackTrace) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace) + "\n";
			}

			if (ex.InnerException != null)
			{
				if (string.IsNullOrEmpty(ex.InnerException.Message) == false)
				{
					str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_DETAILS_13") + ex.InnerException.Message) + "\n";
				}
			}

			return str;
		}

		/// <summary>
		/// ex.Detail has static type SMErrorDetails, so this calls the SMErrorDetails overload of
		/// FormatSMException. A fault with no Detail yields an empty string even if Message is set.
		/// </summary>
		public static string FormatSMFaultException(FaultException<SMErrorDetails> ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (ex.Detail != null)
			{
				string strException = SMBCMsgHandler.FormatSMException(ex.Detail);
				str += strException;
			}

			return str;
		}

		/// <summary>
		/// Detail is formatted first with its own source and stack trace. The fault's own Source,
		/// StackTrace and inner message then follow under separate WCF labels, so the two sets can
		/// be told apart.
		/// </summary>
		public static string FormatSMFaultExceptionEx(FaultException<SMErrorDetails> ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (ex.Detail != null)
			{
				string strException = SMBCMsgHandler.FormatSMExceptionEx(ex.Detail);
				str += strException;
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_WCFERRORSOURCE_25") + ex.Source) + "\n";
			}

			if (string.IsNullOrEmpty(ex.StackTrace) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_WCFSTACKTRACE_26") + ex.StackTrace) + "\n";
			}

			if (ex.InnerException != null)
			{
				if (string.IsNullOrEmpty(ex.InnerException.Message) == false)
				{
					str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_WCFINNEREXCEPTI_27") + ex.InnerException.Message) + "\n";
				}
			}

			return str;
		}

		public static string Format(Exception ex)
		{
			try
			{
				if (ex == null)
				{
					return string.Empty;
				}
				// Comparison is on the exact type, not with is checks, so types derived from
				// CommunicationException and the others fall through to the generic branch. Exact
				// matching also keeps FaultException<SMErrorDetails>, which derives from
				// FaultException and CommunicationException, from being taken by either of those
				// branches. As a result, the order of the branches does not matter.
				Type typeEx = ex.GetType();

				if (typeEx == typeof (SMException))
				{
					return SMBCMsgHandler.FormatSMException(ex as SMException);
				}
				else if (typeEx == typeof (ManagementException))
				{
					return SMBCMsgHandler.FormatMgmtException(ex as ManagementException);
				}
				else if (typeEx == typeof (CommunicationException))
				{
					return SMBCMsgHandler.FormatCommunicationException(ex as CommunicationException);
				}
				else if (typeEx == typeof (FaultException<SMErrorDetails>))
				{
					return SMBCMsgHandler.FormatSMFaultException(ex as FaultException<SMErrorDetails>);
				}
				else if (typeEx == typeof(FaultException))
				{
					return SMBCMsgHandler.FormatFaultException(ex as FaultException);
				}
				else
				{
					return SMBCMsgHandler.FormatException(ex);
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Detailed counterpart of Format, with the same exact-type dispatch but choosing the Ex
		/// formatter for each type.
		/// </summary>
		public static string FormatEx(Exception ex)
		{
			try
			{
				// If the configuration check itself throws, the error is ignored and the detailed
				// format below is used. When the check returns true, the short Format output is
				// returned instead.
				try
				{
					if (SMBCConfigMgr.NoDetailedExceptionLogging())
					{
						return SMBCMsgHandler.Format(ex);
					}
				}
				catch (Exception)
				{
				}

				if (ex == null)
				{
					return string.Empty;
				}
				Type typeEx = ex.GetType();

				if (typeEx == typeof (SMException))
				{
					return SMBCMsgHandler.FormatSMExceptionEx(ex as SMException);
				}
				else if (typeEx == typeof (ManagementException))
				{
					return SMBCMsgHandler.FormatMgmtExceptionEx(ex as ManagementException);
				}
				else if (typeEx == typeof (CommunicationException))
				{
					return SMBCMsgHandler.FormatCommunicationExceptionEx(ex as CommunicationException);
				}
				else if (typeEx == typeof (FaultException<SMErrorDetails>))
				{
					return SMBCMsgHandler.FormatSMFaultExceptionEx(ex as FaultException<SMErrorDetails>);
				}
				else if (typeEx == typeof(FaultException))
				{
					return SMBCMsgHandler.FormatFaultExceptionEx(ex as FaultException);
				}
				else
				{
					return SMBCMsgHandler.FormatExceptionEx(ex);
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// ErrorCode is appended only together with a non-empty message, passed as argument 0 to
		/// the localized error-code format string.
		/// </summary>
		public static string FormatMgmtException(ManagementException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
				str += string.Format(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode);
				str += "\n";
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SOURCE_23") + ex.Source) + "\n";
			}

			// ErrorInformation is indexed by a property name that itself comes from the string
			// table, so that table entry must name a property of the WMI error object. If the
			// lookup throws, the extended information is left out.
			if (ex.ErrorInformation != null)
			{
				try
				{
					str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_EXTENDEDINFORMA_29") + ex.ErrorInformation[SMEStrings.StringTable.GetString(@"SMBCINTERFACES_DESCRIPTION_30")]);
				}
				catch (Exception)
				{
				}
			}

			return str;
		}

		public static string FormatMgmtExceptionEx(ManagementException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;
				str += string.Format(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode);
				str += "\n";
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SOURCE_23") + ex.Source) + "\n";
			}

			if (ex.ErrorInformation != null)
			{
				try
				{
					str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_EXTENDEDINFORMA_29") + ex.ErrorInformation[SMEStrings.StringTable.GetString(@"SMBCINTERFACES_DESCRIPTION_30")]);
				}
				catch (Exception)
				{
				}
			}

			// Unlike the other fields, the stack trace label is appended unconditionally, so it
			// appears even when StackTrace is null.
			str += (SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace);

			return str;
		}

		/// <summary>
		/// The four SM formatters share one layout for SMException and SMErrorDetails, so a change
		/// to one should be mirrored in the others. Example: Message "X", ErrorCode 0, Description
		/// "D" and an empty Detail give X, a newline, the error-information label, then D and a
		/// newline. A non-zero ErrorCode would be inserted after X.
		/// </summary>
		public static string FormatSMExceptionEx(SMException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;

				if (ex.ErrorCode != 0)
				{
					str += string.Format(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode);
				}

				str += "\n";
			}

			// Description and Detail are gathered first so the error-information label is written
			// once, and only when at least one of them is non-empty.
			string strTag = string.Empty;
			if (string.IsNullOrEmpty(ex.Description) == false)
			{
				strTag += ex.Description + "\n";
			}
			if (string.IsNullOrEmpty(ex.Detail) == false)
			{
				strTag += ex.Detail + "\n";
			}

			if (string.IsNullOrEmpty(strTag) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORINFORMATIO_31") + strTag;
			}

			// Resolution, Source and StackTrace are appended without separating newlines, so each
			// label directly follows the previous text.
			if (string.IsNullOrEmpty(ex.Resolution) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_RESOLUTION_32") + ex.Resolution;
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SOURCE_23") + ex.Source;
			}

			if (string.IsNullOrEmpty(ex.StackTrace) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace;
			}

			return str;
		}

		/// <summary>
		/// Same as FormatSMExceptionEx but stops after Resolution, leaving out source and stack
		/// trace.
		/// </summary>
		public static string FormatSMException(SMException ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;

				if (ex.ErrorCode != 0)
				{
					str += string.Format(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode);
				}

				str += "\n";
			}

			string strTag = string.Empty;
			if (string.IsNullOrEmpty(ex.Description) == false)
			{
				strTag += ex.Description + "\n";
			}
			if (string.IsNullOrEmpty(ex.Detail) == false)
			{
				strTag += ex.Detail + "\n";
			}

			if (string.IsNullOrEmpty(strTag) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORINFORMATIO_31") + strTag;
			}

			if (string.IsNullOrEmpty(ex.Resolution) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_RESOLUTION_32") + ex.Resolution;
			}

			return str;
		}

		/// <summary>
		/// Same layout as FormatSMExceptionEx for SMException, read from an SMErrorDetails instead.
		/// </summary>
		public static string FormatSMExceptionEx(SMErrorDetails ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;

				if (ex.ErrorCode != 0)
				{
					str += string.Format(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode);
				}

				str += "\n";
			}

			string strTag = string.Empty;
			if (string.IsNullOrEmpty(ex.Description) == false)
			{
				strTag += ex.Description + "\n";
			}
			if (string.IsNullOrEmpty(ex.Detail) == false)
			{
				strTag += ex.Detail + "\n";
			}

			if (string.IsNullOrEmpty(strTag) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORINFORMATIO_31") + strTag;
			}

			if (string.IsNullOrEmpty(ex.Resolution) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_RESOLUTION_32") + ex.Resolution;
			}

			if (string.IsNullOrEmpty(ex.Source) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_SOURCE_23") + ex.Source;
			}

			if (string.IsNullOrEmpty(ex.StackTrace) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_STACKTRACE_24") + ex.StackTrace;
			}

			return str;
		}

		/// <summary>
		/// Short form for SMErrorDetails: message, error code, description, detail and resolution
		/// only.
		/// </summary>
		public static string FormatSMException(SMErrorDetails ex)
		{
			string str = string.Empty;

			if (ex == null)
			{
				return str;
			}

			if (string.IsNullOrEmpty(ex.Message) == false)
			{
				str += ex.Message;

				if (ex.ErrorCode != 0)
				{
					str += string.Format(SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORCODE_28"), ex.ErrorCode);
				}

				str += "\n";
			}

			string strTag = string.Empty;
			if (string.IsNullOrEmpty(ex.Description) == false)
			{
				strTag += ex.Description + "\n";
			}
			if (string.IsNullOrEmpty(ex.Detail) == false)
			{
				strTag += ex.Detail + "\n";
			}

			if (string.IsNullOrEmpty(strTag) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_ERRORINFORMATIO_31") + strTag;
			}

			if (string.IsNullOrEmpty(ex.Resolution) == false)
			{
				str += SMEStrings.StringTable.GetString(@"SMBCINTERFACES_RESOLUTION_32") + ex.Resolution;
			}

			return str;
		}
	}
}
