/*
 * Opens the replication management console for one plan on a separate thread and shows a wait
 * dialog while the console loads. Start either activates a console that is still open or launches
 * ReplicationMgmtConsoleThread. That thread creates the console, runs it modally and then clears
 * the plans control's threadRepl reference. The smeReplicationMgmt and waitDialog fields are
 * shared between the calling thread and the console thread. Each is null whenever no console or no
 * dialog is live. SmExData is a serializable holder of three strings, and its ToString returns
 * only the server name.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using SMBCInterfaces;
using SMEUISnapin;


namespace PriveNex
{
    /// <summary>
    /// This class runs the replication management console on its own thread
    /// </summary>
    public class SMReplMgmtThread
    {
        #region class attributes
        public SMBCPlan plan = null;
        /// <summary>
        /// Set and cleared by the console thread and read by Start on the calling thread. Null
        /// means that no console is open.
        /// </summary>
        public SMEReplicationMgmt smeReplicationMgmt = null;
        public string strBcSvr = string.Empty;
        public SMBCPlansCtrl smBCPlansCtrl = null;        
        /// <summary>
        /// Created by StartProgressBar and set back to null by StopProgressBar or
        /// CleanUpProgressBar.
        /// </summary>
        public SMEWaitDlg waitDialog = null;
        #endregion

        #region constructor/destructor

        /// <summary>
        /// This method initializes a new instance of the SMReplMgmtThread class.
        /// </summary>
        /// <param name="strBcServer">String specifying the name of the BC server</param>
        /// <param name="drPlan">SMBCPlan instance for the plan to manage</param>
        /// <param name="ctrl">SMBCPlansCtrl view attached to this thread</param>
        public SMReplMgmtThread(string strBcServer, SMBCPlan drPlan, SMBCPlansCtrl ctrl)
        {
            plan = drPlan;
            strBcSvr = strBcServer;
            smBCPlansCtrl = ctrl;
        }

        /// <summary>
        /// Shows the dialog again if it still exists; any failure is ignored.
        /// </summary>
        public void ActivateWaitDialog()
        {
            try
            {
                if (waitDialog != null)
                    waitDialog.Show();
            }
            catch (System.Exception)
            {
            }
            catch
            {
            }
        }
        

        /// <summary>
        /// This method activates the open replication console or starts a thread that opens it.
        /// </summary>
        public void Start(SMBCPlan planNew)
        {
            try
            {
                // Only one console per instance: an undisposed console is brought to the front
                // instead of opening a second one.
                if (smeReplicationMgmt != null && !smeReplicationMgmt.IsDisposed)
                {
                    SMBCPlan planExisting = smeReplicationMgmt.plan;
                    if (planExisting != null)
                    {
                        // The application and plan names are compared case-insensitively. A
                        // mismatch only shows a warning, and the existing console keeps its plan.
                        // A null planNew or a null name throws here and is reported by the catch
                        // below.
                        if ((planExisting.strAppName.ToLower() != planNew.strAppName.ToLower())
                            || (planExisting.strPlan.ToLower() != planNew.strPlan.ToLower()))
                        {
                            MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANOTHERINSTANC_85")
                                + SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASECLOSEITT_84")
                                , SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }

                    smeReplicationMgmt.Activate();
                    return;
                }

                // The thread runs on the plan passed to the constructor, not on planNew, and no
                // reference to it is kept.
                System.Threading.ThreadStart ts = new ThreadStart(ReplicationMgmtConsoleThread);
                Thread t = new Thread(ts);
                t.Start();
            }
            catch (System.Exception ex)
            {
                SMEBCExceptionHandler.ProcessExceptionEx(ex, SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCUEDW_306"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This method displays a busy dialog while replication console is initializing.
        /// </summary>
        public void StartProgressBar()
        {
            try
            {
                waitDialog = new SMEUISnapin.SMEWaitDlg();

                waitDialog.CanCancel = false;
                waitDialog.Title = SMEStrings.StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_330");
                waitDialog.StatusText = SMEStrings.StringTable.GetString("SMBCSNAPIN_LOADINGBUSINES_351");


                // The dialog opens at 3 of 10 and is moved to 5 right after showing;
                // StopProgressBar sets it to 10.
                waitDialog.TotalWork = 10;
                waitDialog.WorkProcessed = 3;
                waitDialog.DisplayDelay = System.TimeSpan.FromMilliseconds(1);
                waitDialog.Show();

                waitDialog.UpdateProgress(5, 10, SMEStrings.StringTable.GetString("SMBCSNAPIN_LOADINGBUSINES_351"));
            }
            catch (System.Exception)
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method completes and closes the busy dialog once replication console is initialized.
        /// </summary>
        public void StopProgressBar()
        {
            try
            {
                // If StartProgressBar failed before assigning the dialog, the null access here is
                // caught and ignored.
                waitDialog.UpdateProgress(10, 10, SMEStrings.StringTable.GetString("SMBCSNAPIN_COMPLETEDLOADI_86"));
                waitDialog.StopDialog();
                waitDialog = null;
            }
            catch (System.Exception)
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method cleans up repl wait progressbar
        /// </summary>
        public void CleanUpProgressBar()
        {
            try
            {
                if (waitDialog != null)
                {
                    waitDialog.StopDialog();
                    waitDialog = null;
                }
            }
            catch (System.Exception )
            {
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// This method loads and displays the replication console
        /// </summary>
        public void ReplicationMgmtConsoleThread()
        {
            try
            {
                // Returns without any message when there is no plan or no server name.
                if (plan == null || String.IsNullOrEmpty(strBcSvr))
                    return;

                if (smeReplicationMgmt != null && !smeReplicationMgmt.IsDisposed)
                {
                    smeReplicationMgmt.Activate();
                    return;
                }

                smeReplicationMgmt = new SMEReplicationMgmt();

                StartProgressBar();

                smeReplicationMgmt.InitializeReplMgmtConsole(plan, strBcSvr);
                smeReplicationMgmt.LoadReplMgmtConsole();

                StopProgressBar();

                // ShowDialog blocks this thread until the user closes the console. The field is
                // cleared afterward so the next Start opens a new one.
                smeReplicationMgmt.ShowDialog();
                smeReplicationMgmt.Close();

                smeReplicationMgmt = null;

                // Clears the control's reference to this thread so the control can start a new
                // one.
                if (smBCPlansCtrl != null && !smBCPlansCtrl.IsDisposed)
                    smBCPlansCtrl.threadRepl = null;
            }
            catch (System.Exception ex)
            {
                // A console that already became visible is left for its own close path; only an
                // unshown one is released.
                DiscardUnshownConsole();

                // No error is shown while the snap-in is shutting down.
                if (!SMEBCUISnapin.bShutDownInProgress)
                {
                    SMEBCExceptionHandler
                    .ProcessExceptionEx(ex, SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCUEDW_306"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
                DiscardUnshownConsole();

                if (!SMEBCUISnapin.bShutDownInProgress)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCUEDW_306")
                        , SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Closes a wait dialog left open when an exception skipped StopProgressBar.
                CleanUpProgressBar();
            }
        }

        /// <summary>
        /// Releases a console window that was created but never shown, so the next Start opens a new one.
        /// </summary>
        private void DiscardUnshownConsole()
        {
            try
            {
                // Works on a local copy so that clearing the field and disposing act on the same
                // instance.
                SMEReplicationMgmt console = smeReplicationMgmt;
                if (console != null && !console.Visible)
                {
                    smeReplicationMgmt = null;
                    console.Dispose();
                }
            }
            catch
            {
            }
        }
    }

    [Serializable()]
    public class SmExData
    {
        public string strServer = String.Empty;
        public string strDistName = String.Empty;
        public string strVersion = String.Empty;

        /// <summary>
        /// Returns only strServer; the name and version fields are not included.
        /// </summary>
        public override string ToString()
        {
            return strServer;
        }
    }
}
