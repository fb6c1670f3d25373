/*
 * Builds the localized status messages for business continuance tasks and workflows by putting a
 * name into a template from the string table. Task messages first turn the action key into its
 * task description through SMBCHelper, while workflow messages insert the workflow name unchanged.
 * Every builder returns an empty string when its argument is null or empty, so callers can pass
 * unset names without a format call. WkStatusMsg picks one of the workflow builders from an
 * operation status.
 */
using System.Windows.Forms;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{ // SMEBcMsgFormatter
    public class SMEBcMsgFormatter
    {
        public static string CancelMsg(string strAct)
        {
            if (string.IsNullOrEmpty(strAct))
            {
                return string.Empty;
            }
            // The template gets the readable task description, not the raw action key.
            string strTmp = SMBCHelper.GetTaskDescription(strAct);
            return string.Format(StringTable.GetString("SMBCSNAPIN_TASK0WASCANCEL_87"), strTmp);
        }

        public static string SuccessMsg(string strAct)
        {
            if (string.IsNullOrEmpty(strAct))
            {
                return string.Empty;
            }
            string strTmp = SMBCHelper.GetTaskDescription(strAct);
            return string.Format(StringTable.GetString("SMBCSNAPIN_TASK0COMPLETED_88"), strTmp);
        }

        public static string WarningMsg(string strAct)
        {
            if (string.IsNullOrEmpty(strAct))
            {
                return string.Empty;
            }
            string strTmp = SMBCHelper.GetTaskDescription(strAct);
            // Uses a different template from SuccessMsg, so warning text for a task can differ
            // from the success text.
            return string.Format(StringTable.GetString("SMBCSNAPIN_TASK0COMPLETED_355"), strTmp);
        }

        public static string ErrorMsg(string strAct)
        {
            if (string.IsNullOrEmpty(strAct))
            {
                return string.Empty;
            }
            string strTmp = SMBCHelper.GetTaskDescription(strAct);
            return string.Format(StringTable.GetString("SMBCSNAPIN_TASK0COMPLETED_356"), strTmp);
        }

        public static string StartedMsg(string strAct)
        {
            if (string.IsNullOrEmpty(strAct))
            {
                return string.Empty;
            }
            string strTmp = SMBCHelper.GetTaskDescription(strAct);
            return string.Format(StringTable.GetString("SMBCSNAPIN_TASK0STARTEDN_357"), strTmp);
        }

        /// <summary>
        /// Workflow names go into the template directly, with no description lookup.
        /// </summary>
        public static string WkSuccessMsg(string strWk)
        {
            if (string.IsNullOrEmpty(strWk))
            {
                return string.Empty;
            }
            return string.Format(StringTable.GetString("SMBCSNAPIN_0COMPLETEDSUCC_89"), strWk);
        }

        public static string WkExecWitheErrorsMsg(string strWk)
        {
            if (string.IsNullOrEmpty(strWk))
            {
                return string.Empty;
            }
            return string.Format(StringTable.GetString("SMBCSNAPIN_0COMPLETEDWITH_358"), strWk);
        }

        public static string WkCancelMsg(string strWk)
        { // SMBCSNAPIN_0WASCANCELLEDB_90
            if (string.IsNullOrEmpty(strWk))
            {
                return string.Empty;
            }
            return string.Format(StringTable.GetString("SMBCSNAPIN_0WASCANCELLEDB_90"), strWk);
        }

        public static string WkErrorMsg(string strWk)
        {
            if (string.IsNullOrEmpty(strWk))
            {
                return string.Empty;
            }
            return string.Format(StringTable.GetString("SMBCSNAPIN_0COMPLETEDWITH_359"), strWk);
        }

        public static string WkStatusMsg(string strWk, SMBCOperationStatus status)
        {
            // Mapping: eExecutionDone gives the success text, eExecutionDoneWithErr the
            // with-errors text, eCancelled or eCancelOn the cancel text, and any other status
            // falls through to the error text.
            if(status ==  SMBCOperationStatus.eExecutionDone)
            {
                return WkSuccessMsg(strWk);
            }
            else if (status == SMBCOperationStatus.eExecutionDoneWithErr)
            {
                return WkExecWitheErrorsMsg(strWk);
            }
            else if (status == SMBCOperationStatus.eCancelled
                || status == SMBCOperationStatus.eCancelOn)
            {
                return WkCancelMsg(strWk);
            }
            // Any status not tested above, including ones added to the enum later, is reported as
            // an error.
            return WkErrorMsg(strWk);
        }
    } // SMEBcMsgFormatter
}
