/*
 * Converts operation status values, activity names and workflow identifiers into display text.
 * Localized text comes from StringTable, and every lookup goes through an Ex method that takes the
 * culture. The plain and EnUs wrappers supply the table culture or the en-US culture to those
 * methods. Task descriptions for activities are fixed English strings held in this class instead.
 * The two volume checks read SMExObjectType bit flags to classify what a volume holds.
 */
using System;
using System.Management;
using System.Globalization;
using System.DirectoryServices;
using System.ServiceModel;

using SMEStrings;

namespace SMBCInterfaces
{
	public class SMBCHelper
	{
		#region Op Status
		public static string GetOpStatusEnUs(SMBCOperationStatus status)
		{
			return SMBCHelper.GetOpStatusEx(status, StringTable.GetEnUsCulture());
		}

		public static string GetOpStatus(SMBCOperationStatus status)
		{
			return SMBCHelper.GetOpStatusEx(status, StringTable.GetTableCulture());
		}

		/// <summary>
		/// Each known status maps to its own string-table key. A value outside the chain gets the
		/// unknown-status text, and an exception during lookup is answered with the generic
		/// error-occurred text rather than propagated.
		/// </summary>
		public static string GetOpStatusEx(SMBCOperationStatus status, CultureInfo cultureDesc)
		{
			try
			{
				if (status == SMBCOperationStatus.eSuccess)
				{
					return StringTable.GetString(@"SMBCINTERFACES_SUCCESSFUL_54", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eError)
				{
					return StringTable.GetString(@"SMBCINTERFACES_ERROR_16", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eWarning)
				{
					return StringTable.GetString(@"SMBCINTERFACES_WARNING_96", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eIdle)
				{
					return StringTable.GetString(@"SMBCINTERFACES_IDLE_78", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eExecutionOn)
				{
					return StringTable.GetString(@"SMBCINTERFACES_EXECUTIONON_69", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eExecutionOnWithErr)
				{
					return StringTable.GetString(@"SMBCINTERFACES_EXECUTIONONWIT_70", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eExecutionDone)
				{
					return StringTable.GetString(@"SMBCINTERFACES_EXECUTIONDONE_66", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eExecutionDoneWithErr)
				{
					return StringTable.GetString(@"SMBCINTERFACES_EXECUTIONDONEW_67", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eExecutionError)
				{
					return StringTable.GetString(@"SMBCINTERFACES_EXECUTIONERROR_68", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eCancelOn)
				{
					return StringTable.GetString(@"SMBCINTERFACES_CANCELON_73", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eCancelErr)
				{
					return StringTable.GetString(@"SMBCINTERFACES_CANCELERROR_72", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eCancelled)
				{
					return StringTable.GetString(@"SMBCINTERFACES_CANCELDONE_71", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eNotInitialized)
				{
					return StringTable.GetString(@"SMBCINTERFACES_NOTINITIALIZED_89", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eInitialized)
				{
					return StringTable.GetString(@"SMBCINTERFACES_INITIALIZED_80", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eUnknown)
				{
					return StringTable.GetString(@"SMBCINTERFACES_UNKNOWN_47", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eInformation)
				{
					return StringTable.GetString(@"SMBCINTERFACES_INFORMATION_79", cultureDesc);
				}
				else if (status == SMBCOperationStatus.eNotApplicable)
				{
					return StringTable.GetString(@"SMBCINTERFACES_NOTAPPLICABLE_119", cultureDesc);
				}
				else
				{
					return StringTable.GetString(@"SMBCINTERFACES_UNKNOWNSTATUS_93", cultureDesc);
				}
			}
			catch (Exception)
			{
				return StringTable.GetString(@"SMBCINTERFACES_ERROROCCUREDWH_65", cultureDesc);
			}
		}
		#endregion

		/// <summary>
		/// True only when the db flag is set and none of log, exdata or snapinfo is. For example,
		/// db alone gives true, while db combined with log gives false. Flags other than these four
		/// are ignored.
		/// </summary>
		public static bool IsDataBaseOnlyVolume(SMExObjectType type)
		{
			bool isDbVol = false;
			if ((type & SMExObjectType.db) == SMExObjectType.db)
			{
				isDbVol = true;
			}
			if (((type & SMExObjectType.log) == SMExObjectType.log) ||
				((type & SMExObjectType.exdata) == SMExObjectType.exdata) ||
				((type & SMExObjectType.snapinfo) == SMExObjectType.snapinfo))
			{
				isDbVol = false;
			}
			return isDbVol;
		}

		/// <summary>
		/// Checks only that the db flag is absent. It returns true for exdata alone, for log plus
		/// snapinfo, or for any value lacking db, without confirming that log, snapinfo or exdata
		/// is actually present.
		/// </summary>
		public static bool IsLogSifExDataOnlyVolume(SMExObjectType type)
		{
			bool isDbVol = true;
			if ((type & SMExObjectType.db) == SMExObjectType.db)
			{
				isDbVol = false;
			}
			return isDbVol;
		}

		#region Task Descripton
		/// <summary>
		/// Fixed English task descriptions, not taken from StringTable, so they do not change with
		/// the culture.
		/// </summary>
		public static string _desc_val_site  = @"Business Continuance Server Validation";
		public static string _desc_cleanup_site = @"Cleanup of Business Continuance Destination";
		public static string _desc_offline_exchange = @"Offline Exchange & Update SnapMirror";
		public static string _desc_offline_exchange_standalone = @"Update SnapMirror";
		public static string _desc_val_connectparams = @"Validate LUN connection feasibility";
		public static string _desc_break_mirrors = @"Quisce and Break SnapMirrors";
		public static string _desc_connect_luns = @"ReConnect Exchange LUNs";
		public static string _desc_reinst_ex = @"Exchange Instance Recreation";
		public static string _desc_restore_bkup = @"Restore backups";
		public static string _desc_validate = @"Business Continuance Plan Validation";
		public static string _desc_failover = @"Business Continuance Plan Execution";

		/// <summary>
		/// Lowercases the input and compares it with each activity name in turn. Null or empty
		/// input, and names without a branch here, return an empty string. A new activity needs
		/// both a constant in SMEBcActivities and a branch here.
		/// </summary>
		public static string GetTaskDescription(string strAct)
		{
			if (String.IsNullOrEmpty(strAct))
			{
				return string.Empty;
			}

			if (strAct.ToLower() == SMEBcActivities._val_site)
			{
				return _desc_val_site;
			}
			else if (strAct.ToLower() == SMEBcActivities._cleanup_site)
			{
				return _desc_cleanup_site;
			}
			else if (strAct.ToLower() == SMEBcActivities._offline_exchange)
			{
				return _desc_offline_exchange;
			}
			else if (strAct.ToLower() == SMEBcActivities._val_connectparams)
			{
				return _desc_val_connectparams;
			}
			else if (strAct.ToLower() == SMEBcActivities._break_mirrors)
			{
				return _desc_break_mirrors;
			}
			else if (strAct.ToLower() == SMEBcActivities._connect_luns)
			{
				return _desc_connect_luns;
			}
			else if (strAct.ToLower() == SMEBcActivities._reinst_ex)
			{
				return _desc_reinst_ex;
			}
			else if (strAct.ToLower() == SMEBcActivities._restore_bkup)
			{
				return _desc_restore_bkup;
			}

			return string.Empty;
		}

		/// <summary>
		/// The enum and string overloads follow one pattern: the EnUs variant fixes en-US text, and
		/// the plain variant uses the table culture.
		/// </summary>
		public static string GetBcWkFlowDescriptionEnUs(SMWkFlowType wkType)
		{
			return SMBCHelper.GetBcWkFlowDescriptionEx(wkType, StringTable.GetEnUsCulture());
		}

		public static string GetBcWkFlowDescription(SMWkFlowType wkType)
		{
			return SMBCHelper.GetBcWkFlowDescriptionEx(wkType, StringTable.GetTableCulture());
		}

		/// <summary>
		/// Starts from the validation text and replaces it only for failover. Every other workflow
		/// type, including any value added later, is therefore described with the validation text,
		/// and the result is never empty.
		/// </summary>
		public static string GetBcWkFlowDescriptionEx(SMWkFlowType wkType, CultureInfo cultureDesc)
		{
			string strWkFlow = StringTable.GetString(@"SMBCINTERFACES_BUSINESSCONTINU_45", cultureDesc);
			if (wkType == SMWkFlowType.failover)
			{
				strWkFlow = StringTable.GetString(@"SMBCINTERFACES_BUSINESSCONTINU_46", cultureDesc);
			}

			return strWkFlow;
		}

		public static string GetBcWkFlowDescriptionEnUs(string strWkFlow)
		{
			return SMBCHelper.GetBcWkFlowDescriptionEx(strWkFlow, StringTable.GetEnUsCulture());
		}

		public static string GetBcWkFlowDescription(string strWkFlow)
		{
			return SMBCHelper.GetBcWkFlowDescriptionEx(strWkFlow, StringTable.GetTableCulture());
		}

		/// <summary>
		/// Unlike the enum overload, unrecognized names return an empty string. Matching is
		/// case-insensitive through ToLower, and both overloads use the same pair of string-table
		/// keys, so their text agrees.
		/// </summary>
		public static string GetBcWkFlowDescriptionEx(string strWkFlow, CultureInfo cultureDesc)
		{
			if (String.IsNullOrEmpty(strWkFlow))
			{
				return string.Empty;
			}

			if (strWkFlow.ToLower() == SMEBcWorkFlows._failover)
			{
				return StringTable.GetString(@"SMBCINTERFACES_BUSINESSCONTINU_46", cultureDesc);
			}
			else if (strWkFlow.ToLower() == SMEBcWorkFlows._validate)
			{
				return StringTable.GetString(@"SMBCINTERFACES_BUSINESSCONTINU_45", cultureDesc);
			}

			return string.Empty;
		}
		#endregion
	}
}
