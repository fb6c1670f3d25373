/*
 * Summarizes SnapMirror operation results for messages and event logging. IsOk and EventType
 * reduce a list of per-mirror results to a pass or fail verdict. GetOperationMsg describes which
 * mirrors an operation will be attempted on. GetSnapMirrorOperationStatus reports per-mirror
 * outcomes plus any exception text from SMBCMsgHandler.FormatEx. GetOpName and GetSdOpStatus
 * supply the localized labels used in these messages.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Management;
using System.Collections.Generic;
using System.DirectoryServices;

using SMEStrings;

namespace SMBCInterfaces
{
	public class SMOpsHelper
	{
		/// <summary>
		/// True only for a non-empty list in which every entry has opStatus OK. Null or empty
		/// input, any non-OK entry, or an exception such as one from a null element gives false.
		/// </summary>
		public static bool IsOk(List<SMSnapMirror> lstMirrorStatus)
		{
			try
			{
				// Check empty list
				if ((lstMirrorStatus == null) ||
					(lstMirrorStatus.Count <= 0))
				{
					return false;
				}

				foreach (SMSnapMirror mir in lstMirrorStatus)
				{
					// Any single failure is considered a failure
					if (mir.opStatus != SmSdOpStatus.OK)
					{
						return false;
					}
				}

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Same check as IsOk mapped to an event level, except that a null or empty list is
		/// reported as Information rather than as a failure. A non-OK entry or an exception gives
		/// Error.
		/// </summary>
		public static EventLogEntryType EventType(List<SMSnapMirror> lstMirrorStatus)
		{
			try
			{
				// Check empty list
				if ((lstMirrorStatus == null) ||
					(lstMirrorStatus.Count <= 0))
				{
					return EventLogEntryType.Information;
				}

				foreach (SMSnapMirror mir in lstMirrorStatus)
				{
					// Any single failure is considered a failure
					if (mir.opStatus != SmSdOpStatus.OK)
					{
						return EventLogEntryType.Error;
					}
				}

				return EventLogEntryType.Information;
			}
			catch (Exception)
			{
				return EventLogEntryType.Error;
			}
		}

		/// <summary>
		/// The header naming the operation is built before the try block, so the empty-list and
		/// exception paths can still include it.
		/// </summary>
		public static string GetOperationMsg( SMMirOp op, List<SMMirrorId> lstMirrors )
		{
			string strMsg = StringTable.GetString(@"SMBCINTERFACES_OPERATION_33") + @" [" + GetOpName(op) + @"]";
			string strDetail = String.Empty;
			string strFinal  = String.Empty;

			try
			{
				// Check empty list
				if ((lstMirrors == null) ||
					(lstMirrors.Count <= 0))
				{
					strDetail = StringTable.GetString(@"SMBCINTERFACES_NOMIRRORSHAVEB_97");
					strFinal = strMsg + System.Environment.NewLine + strDetail;
					return strFinal;
				}

				// Get the list of objects that the operation will be attempted on
				strMsg += String.Format(StringTable.GetString(@"SMBCINTERFACES_0WILLBEATTEMPTE_34"), System.Environment.NewLine);

				// Each mirror adds one line from MirrorDisplayInfo. The header has already had the
				// localized attempted-on text appended, with NewLine passed as its format argument
				// 0.
				foreach (SMMirrorId id in lstMirrors)
				{
					strDetail += id.MirrorDisplayInfo() + System.Environment.NewLine;
				}

				strFinal = strMsg + System.Environment.NewLine + strDetail;
				return strFinal;
			}
			catch (Exception ex)
			{
				strFinal = strMsg + System.Environment.NewLine + StringTable.GetString(@"SMBCINTERFACES_ANUNEXPECTEDER_56") + System.Environment.NewLine + SMBCMsgHandler.FormatEx(ex);
				return strFinal;
			}
		}

		public static string GetSnapMirrorOperationStatus(SMMirOp op, List<SMSnapMirror> lstMirrorStatus)
		{
			return SMOpsHelper.GetSnapMirrorOperationStatus(op, lstMirrorStatus, null);
		}

		/// <summary>
		/// An exception passed in marks the result as failed even when every mirror reports OK.
		/// Example: two OK mirrors and a null exception give the success description. The same list
		/// with an exception, or with one mirror at ERR, gives the failure description, and any
		/// exception text follows the mirror lines.
		/// </summary>
		public static string GetSnapMirrorOperationStatus(SMMirOp op, List<SMSnapMirror> lstMirrorStatus, Exception ex)
		{
			string strMsg = StringTable.GetString(@"SMBCINTERFACES_OPERATION_33") + @" [" + SMOpsHelper.GetOpName(op) + @"]";
			string strDesc = StringTable.GetString(@"SMBCINTERFACES_UNKNOWN_47");
			string strMirrors = string.Empty;
			string strOutput = string.Empty;
			string strException = string.Empty;
			bool isErr = false;

			try
			{
				if (ex != null)
				{
					isErr = true;
					strException = SMBCMsgHandler.FormatEx(ex);
				}

				// If there is nothing in the list, it is an error			
				if ((lstMirrorStatus == null) ||
					(lstMirrorStatus.Count <= 0))
				{
					// Returns before the exception text is added, so a supplied exception is not
					// shown when the list is null or empty.
					strDesc = StringTable.GetString(@"SMBCINTERFACES_ERRORTHELISTOF_64");
					strOutput = strMsg + System.Environment.NewLine + strDesc;
					return strOutput;
				}

				// Format the output
				foreach (SMSnapMirror mir in lstMirrorStatus)
				{
					// Each line is the mirror description followed by [status label : operation
					// message].
					string strMirDetail = mir.GetDescription() + @"[" + SMOpsHelper.GetSdOpStatus(mir.opStatus) + @" : " + mir.opMessage + @"]";
					strMirrors += strMirDetail + System.Environment.NewLine;

					if (mir.opStatus != SmSdOpStatus.OK)
					{
						isErr = true;
					}
				}

				if (isErr)
				{
					strDesc = StringTable.GetString(@"SMBCINTERFACES_THEOPERATIONCO_61");
				}
				else
				{
					strDesc = StringTable.GetString(@"SMBCINTERFACES_THEOPERATIONCO_60");
				}

				strOutput = strMsg + System.Environment.NewLine + strDesc + System.Environment.NewLine + strMirrors;

				// Append error info if available
				if (string.IsNullOrEmpty(strException) == false)
				{
					strOutput += StringTable.GetString(@"SMBCINTERFACES_EXCEPTIONDETAIL_35") + System.Environment.NewLine + strException;
				}

				return strOutput;
			}
			catch (Exception exInn)
			{
				strOutput = strMsg + System.Environment.NewLine + StringTable.GetString(@"SMBCINTERFACES_ANUNEXPECTEDERR_36") + System.Environment.NewLine + SMBCMsgHandler.FormatEx(exInn);
				return strOutput;
			}
		}

		public static string GetOpName(SMMirOp op)
		{
			// Any operation without a branch keeps the unknown-operation label. The catch returns
			// whatever label was assigned before the failure.
			string strOpName = StringTable.GetString(@"SMBCINTERFACES_UNKNOWNOPERATIO_48");

			try
			{
				if (op == SMMirOp.breakmirror)
				{
					strOpName = StringTable.GetString(@"SMBCINTERFACES_BREAKMIRRORS_49");
				}
				else if (op == SMMirOp.resyncmirror)
				{
					strOpName = StringTable.GetString(@"SMBCINTERFACES_RESYNCMIRRORS_50");
				}
				else if (op == SMMirOp.releasemirror)
				{
					strOpName = StringTable.GetString(@"SMBCINTERFACES_RELEASEMIRRORS_51");
				}
				else if (op == SMMirOp.getmirror)
				{
					strOpName = StringTable.GetString(@"SMEPSSNAPIN_GETSTATMIRRORS_970");
				}

				return strOpName;
			}
			catch (Exception)
			{
				return strOpName;
			}
		}

		public static string GetSdOpStatus(SmSdOpStatus status)
		{
			// Statuses without a branch keep the unknown label. The catch returns whatever label
			// was assigned before the failure.
			string strOpName = StringTable.GetString(@"SMBCINTERFACES_UNKNOWN_47");

			try
			{
				if (status == SmSdOpStatus.ERR)
				{
					strOpName = StringTable.GetString(@"SMBCINTERFACES_ERROR_52");
				}
				else if (status == SmSdOpStatus.NOP)
				{
					strOpName = StringTable.GetString(@"SMBCINTERFACES_OPERATIONNOTPER_53");
				}
				else if (status == SmSdOpStatus.OK)
				{
					strOpName = StringTable.GetString(@"SMBCINTERFACES_SUCCESSFUL_54");
				}
				else if (status == SmSdOpStatus.Pending)
				{
					strOpName = StringTable.GetString(@"SMBCINTERFACES_OPERATIONPENDIN_55");
				}

				return strOpName;
			}
			catch (Exception)
			{
				return strOpName;
			}
		}
	}
}
