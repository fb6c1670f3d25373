/*
 * Static helpers that show a message, optionally with exception details, in a Windows Forms
 * message box. The public overloads only fix the owner, the extended flag and the caption, then
 * forward to ProcessExceptionInternal. That method builds the final text and shows the box. Owner
 * overloads first cast the owner to Control; off the UI thread they re-enter themselves through
 * Control.Invoke. Without an exception object, the caller's buttons are replaced by OK. The
 * extended flag selects SMBCMsgHandler.FormatEx over Format for the detail text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SMBCInterfaces;
using SMEStrings;
using SMEClientStrings = SMEStrings.StringTable;

namespace PriveNex
{
    /// <summary>
    /// static helper for handling exceptions
    /// </summary>
    public class SMEBCExceptionHandler : SMBCMsgHandler
    {
        /// <summary>
        /// Signature for a function that turns an SMException into display text.
        /// </summary>
        public delegate string FormatDelegate(SMException ex);

        static public DialogResult ShowMsg(
            IWin32Window    owner,
            string          strMsg,
            MessageBoxButtons buttons,
            MessageBoxIcon  icon)
        {
            // Passes a null exception, so the text is shown as is, with OK as the only button
            // whatever buttons is.
            return SMEBCExceptionHandler.ProcessException(owner, null, strMsg, buttons, icon);
        }


        static public DialogResult ShowMsgEx(
           IWin32Window owner,
           string strMsg,
           MessageBoxButtons buttons,
           MessageBoxIcon icon)
        {
            // The exception is null here, so the extended flag has no effect and the result
            // matches ShowMsg.
            return SMEBCExceptionHandler.ProcessExceptionEx(owner, null, strMsg, buttons, icon);
        }

        static public DialogResult ProcessException(
            Exception       ex,
            string          strMsg,
            MessageBoxButtons buttons,
            MessageBoxIcon  icon)
        {
            // Unlike every other path, this one takes its caption from the string table entry
            // rather than SMEBCConstants._title.
            return SMEBCExceptionHandler.ProcessExceptionInternal(
                null,                       // owner
                ex,
                strMsg,
                false,                      // not extended
                SMEClientStrings.GetString("SMBCSNAPIN_SNAPMANAGERFOR_328"),
                buttons,
                icon
                );
        }

        static public DialogResult ProcessExceptionEx(
            Exception       ex,
            string          strMsg,
            MessageBoxButtons buttons,
            MessageBoxIcon  icon)
        {
            return SMEBCExceptionHandler.ProcessExceptionInternal(
                null,                       // owner
                ex,
                strMsg,
                true,                       // IS extended
                SMEBCConstants._title,
                buttons,
                icon
                );
        }


        #region Over-loads that take an owner
        /// <summary>
        /// display exception in message box.  Can be
        /// called with or without msg passed.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="ex"></param>
        /// <param name="strMsg"></param>
        /// <param name="buttons"></param>
        /// <param name="icon"></param>
        static public DialogResult ProcessException(
            IWin32Window    owner,
            Exception       ex,
            string          strMsg,
            MessageBoxButtons buttons,
            MessageBoxIcon  icon)
        {
            // An owner that is null or not a Control is handled like a missing owner: the box is
            // shown with no parent window.
            Control control = owner as Control;
            if (null == control)
            {
                // no owner, just issue modal, same as other function
                return SMEBCExceptionHandler.ProcessExceptionInternal(
                    null,                       // owner
                    ex,
                    strMsg,
                    false,                      // not extended
                    SMEBCConstants._title,
                    buttons,
                    icon
                    );
            }
            // Off the UI thread, Invoke runs this same overload on the control's thread and blocks
            // until the user closes the box. There InvokeRequired is false, so the call ends in
            // the direct branch. The boxed result is cast back.
            if (control.InvokeRequired)
            {
                return (DialogResult)control.Invoke(
                    new ProcessExceptionDelegate(ProcessException),
                    new object[] { owner, ex, strMsg, buttons, icon });
            }

            return SMEBCExceptionHandler.ProcessExceptionInternal(
                owner,                       // owner
                ex,
                strMsg,
                false,                       // not extended
                SMEBCConstants._title,
                buttons,
                icon
                );
        }

        /// <summary>
        /// Matches both owner overloads so either can be passed to Control.Invoke with the five
        /// arguments packed in an object array.
        /// </summary>
        public delegate DialogResult ProcessExceptionDelegate(
            IWin32Window    owner,
            Exception       ex,
            string          strMsg,
            MessageBoxButtons buttons,
            MessageBoxIcon  icon);

        static public DialogResult ProcessExceptionEx(
            IWin32Window    owner,
            Exception       ex,
            string          strMsg,
            MessageBoxButtons buttons,
            MessageBoxIcon  icon)
        {
            Control control = owner as Control;
            if (null == control)
            {
                // no owner, just issue modal, same as other function
                return SMEBCExceptionHandler.ProcessExceptionInternal(
                    null,                       // owner
                    ex,
                    strMsg,
                    true,                       // IS extended
                    SMEBCConstants._title,
                    buttons,
                    icon
                    );
            }
            if (control.InvokeRequired)
            {
                // Same marshalling as the non-extended overload, re-entering ProcessExceptionEx so
                // the extended flag is kept.
                return (DialogResult)control.Invoke(
                    new ProcessExceptionDelegate(ProcessExceptionEx),
                    new object[] { owner, ex, strMsg, buttons, icon });
            }

            return SMEBCExceptionHandler.ProcessExceptionInternal(
                owner,                       // owner
                ex,
                strMsg,
                true,                        // IS extended
                SMEBCConstants._title,
                buttons,
                icon
                );
        }
        #endregion

        #region Core Private

        /// <summary>
        /// This is the only method that shows the box; it is public, so callers can also pick
        /// caption and extended mode directly.
        /// </summary>
        static public DialogResult ProcessExceptionInternal(
            IWin32Window    owner,
            Exception       ex,
            string          strMsg,
            bool            bExtended,
            string          strCaption,
            MessageBoxButtons buttons,
            MessageBoxIcon  icon)
        {
            // With no exception, buttons is ignored and OK is always used; an empty or null
            // message is replaced by a generic unexpected-error text.
            if (null == ex)
            {
                if (string.IsNullOrEmpty(strMsg))
                {
                    if (owner == null)
                    {
                        // The generic error box also ignores icon and always shows Hand.
                        return MessageBox.Show(
                            SMEClientStrings.GetString("SMBCSNAPIN_ANUNEXPECTEDER_314"),
                            strCaption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }
                    else
                    {
                        return MessageBox.Show(
                           owner,
                           SMEClientStrings.GetString("SMBCSNAPIN_ANUNEXPECTEDER_314"),
                           strCaption,
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    if (owner == null)
                    {
                        return MessageBox.Show(
                            strMsg,
                            strCaption,
                            MessageBoxButtons.OK,
                            icon);
                    }
                    else
                    {
                        return MessageBox.Show(
                          owner,
                          strMsg,
                          strCaption,
                          MessageBoxButtons.OK,
                          icon);
                    }
                }
            }

            // we have an exception object, add exception output
            if (string.IsNullOrEmpty(strMsg))
            {
                // A null message becomes empty so the appends below do not start from null.
                strMsg = string.Empty;
            }
            else
            {
                // A newline puts the details on their own line: "Save failed" with an exception
                // gives "Save failed\n" followed by the formatted exception.
                strMsg += "\n";
            }
            if (bExtended)
            {
                strMsg += SMBCMsgHandler.FormatEx(ex);
            }
            else
            {
                strMsg += SMBCMsgHandler.Format(ex);
            }
            
            // The initial OK is only a placeholder; both branches below overwrite it with the
            // user's choice.
            DialogResult res = DialogResult.OK;
            if (owner == null)
            {
                res = MessageBox.Show(
                        strMsg,
                        strCaption,
                        buttons,
                        icon);
            }
            else
            {
                res = MessageBox.Show(
                      owner,
                      strMsg,
                      strCaption,
                      buttons,
                      icon);
            }

            return res;
        }
        #endregion        
    } // class SMEBCExceptionHandler
} // namespace sme
