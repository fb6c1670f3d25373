using System;
using System.Text;
using System.Windows.Forms;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;

namespace SMEUICommon
{
    /// <summary>
    /// Shows messages and exceptions in message boxes, passing calls made from worker threads to
    /// the owner's UI thread.
    /// </summary>
    public class SmeExceptionHandler : SmeMsgHandler
    {
        public delegate string FormatDelegate(SmException ex);
        public delegate DialogResult ProcessExceptionDelegate(IWin32Window owner, 
            Exception ex, string strMsg, MessageBoxButtons buttons, MessageBoxIcon icon);
        /// <summary>
        /// Read once when the type is first used, so the title follows the culture active at that
        /// moment.
        /// </summary>
        public static string strTitle = StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041");

        #region public calls wrapper
        public static DialogResult ShowError(IWin32Window owner, string strMsg)
        {
            return ProcessException(owner, null, strMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowWarning(IWin32Window owner, string strMsg, MessageBoxButtons buttons)
        {
            return ProcessException(owner, null, strMsg, buttons, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowWarning(IWin32Window owner, string strMsg)
        {
            return ProcessException(owner, null, strMsg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowMsg(IWin32Window owner, string strMsg, 
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ProcessException(owner, null, strMsg, buttons, icon);
        }

        public static DialogResult ShowMsgEx(IWin32Window owner, string strMsg, 
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ProcessExceptionEx(owner, null, strMsg, buttons, icon);
        }

        /// <summary>
        /// Uses a different caption string from the owner-based overloads.
        /// </summary>
        public static DialogResult ProcessException(Exception ex, string strMsg,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ProcessExceptionInternal(null, ex, strMsg, false, StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_328"), buttons, icon);
        }

        public static DialogResult ProcessExceptionEx(Exception ex, string strMsg,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ProcessExceptionInternal(null, ex, strMsg, true, strTitle, buttons, icon);
        }

        /// <summary>
        /// Utility to invoke the process exception on the View thread.
        /// If the owner is not a control, the message is shown without an owner
        /// </summary>
        public static DialogResult ProcessException(IWin32Window owner, 
            Exception ex, string strMsg, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Control c = owner as Control;
            if (c == null)
                return ProcessExceptionInternal(null, ex, strMsg, false, strTitle, buttons, icon);

            // A message box must be shown on the thread that owns the control, so this re-enters
            // the same method on that thread and blocks until the user closes it.
            if (c.InvokeRequired)
            {
                //If we are in a different thread, we want to let the UI thread handle with the error.
                //invoke the process exception on the UI thread handling the message
                return (DialogResult)c.Invoke(new ProcessExceptionDelegate(ProcessException),
                    new object[] { owner, ex, strMsg, buttons, icon });
            }
            else
                return ProcessExceptionInternal(owner, ex, strMsg, false, strTitle, buttons, icon);
        }

        public static DialogResult ProcessExceptionEx(IWin32Window owner, 
            Exception ex, string strMsg, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Control c = owner as Control;
            if (c == null)
                return ProcessExceptionInternal(null, ex, strMsg, true, strTitle, buttons, icon);

            if (c.InvokeRequired)
            {
                //If we are in a different thread, we want to let the UI thread handle with the error.
                //invoke the process exception on the UI thread handling the message
                return (DialogResult)c.Invoke(new ProcessExceptionDelegate(ProcessExceptionEx),
                    new object[] { owner, ex, strMsg, buttons, icon });
            }
            else
                return ProcessExceptionInternal(owner, ex, strMsg, true, strTitle, buttons, icon);
        }

        /// <summary>
        /// Prompts an error only if an exception has occurred.
        /// This function determines if an exception occurred
        /// test to see if it failed before displaying the error message
        /// If the check hresult shows failure best effort to display the exception
        /// </summary>
        public static DialogResult PromptOnError(IWin32Window owner, Exception ex, 
            string strMsg, MessageBoxButtons buttons, MessageBoxIcon icon,
            out UInt32 hr)
        {
            // hr is always set, even when nothing is shown; DialogResult.None means the code was
            // not a failure.
            hr = GetHResult(ex);
            if (SMEHResults.FAILED(hr) == false)
                return DialogResult.None; //not considered an error if the hresult didnt fail

            // display the exception if something failed.
            return ProcessExceptionInternal(owner, ex, strMsg, false, strTitle, buttons, icon);
        }

        #endregion

        /// <summary>
        /// Utility function for all exceptions
        /// If bExtended is set, the detailed exception format is used
        /// </summary>
        public static DialogResult ProcessExceptionInternal(IWin32Window owner, 
            Exception ex, string strMsg, bool bExtended, string strCaption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // With no exception the text alone is shown; an empty text is replaced by a generic
            // error with an OK button and error icon, and the caller's buttons and icon are
            // ignored.
            if (ex == null)
            {
                // no exception, just use the passed in message
                if (string.IsNullOrEmpty(strMsg))
                {
                    if (owner == null)
                        return MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANUNEXPECTEDER_314"),
                        strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        return MessageBox.Show(owner, StringTable.GetString("SMBCSNAPIN_ANUNEXPECTEDER_314"),
                        strCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else
                {
                    if (owner == null)
                        return MessageBox.Show(strMsg, strCaption, buttons, icon);
                    else
                        return MessageBox.Show(owner, strMsg, strCaption, buttons, icon);
                }
            }

            // A non-empty caller text goes above the formatted exception on a line of its own.
            if (string.IsNullOrEmpty(strMsg))
                strMsg = string.Empty;
            else
                strMsg += "\n";

            if (bExtended)
                strMsg += FormatEx(ex);               
            else
                strMsg += Format(ex);
            
            //about to display exception
           DialogResult result = DialogResult.OK;
            if (owner == null)
                result = MessageBox.Show(strMsg, strCaption, buttons, icon);
            else
                result = MessageBox.Show(owner, strMsg, strCaption, buttons, icon);
              
          return result; 
        }
    }
}
