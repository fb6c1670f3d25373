/*
 * Shows one backup, verification, restore, reseed or configuration job in a Windows Forms window
 * with a task list, a text report, a progress bar and an elapsed-time clock. The caller sets the
 * job kind with SetType and its parameters through the Set* methods before the form loads. Load
 * then writes the report header and fills the parallel m_sTaskList and m_ulTaskList, whose entries
 * become list rows tagged with step ids. Start launches the job through SMEAsyncAgent. The On*
 * callbacks may arrive on other threads, so they marshal to the UI thread before they append text,
 * move the bar or advance rows. buttonCancel's caption holds the running state, and closing reads
 * it.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using System.Threading;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using Microsoft.ManagementConsole.Internal;
using System.Runtime.InteropServices;
using SMUIBaseLib;
using SMHelper;
using GaldaLor.SnapManager.SMEServices;
using System.ServiceModel;
using System.Runtime;
namespace SMEUISnapin
{
    /// <summary>
    /// Operation Status dialog public class; realizing the progress indicates the operation.
    /// </summary>
    public class SMEStatusDlg : System.Windows.Forms.Form
	{
        // Delegates
        public delegate void OnTasksStepDelegate(int nTask);
        /// <summary>
        /// Delegate types that the On* callbacks and ActivateOperationsDlg use to run themselves
        /// again on the UI thread, with the same arguments, through BeginInvoke or Invoke.
        /// </summary>
        public delegate void OnTextDelegate(SmeNotifyMessage pMsg, int nType);
        public delegate void OnOperationEndDelegate(bool bFailed, bool bPost);
        public delegate void ActivateOperationsDlgDelegate();
        public delegate void OnLastTasksStepDelegate(bool bFailed);

        // Controls
        private System.Windows.Forms.Timer m_Clock = new System.Windows.Forms.Timer();

        // Constants
        private static String BUTTON_TEXT_STOP = SMEStrings.StringTable.GetString("SMEUISNAPIN_CANCEL_3167");        // "Cancel";
        /// <summary>
        /// Captions for buttonCancel. OnClosing and buttonCancel_Click compare the current caption
        /// with these two strings: Close means no job is running (before Start or after the end),
        /// and Cancel means one is running. Both strings are read from the string table once, when
        /// the class is first used.
        /// </summary>
        private static String BUTTON_TEXT_CLOSE = SMEStrings.StringTable.GetString("SMEUISNAPIN_CLOSE_3168");       // "Close";		

        /// <summary>
        /// Progress units per logical step. The bar runs from 0 to m_lProgRange * 100 and StepIt
        /// moves one unit, so OnText can creep forward inside a step. For example, 20 steps give a
        /// range of 0..2000, and step 7 starts at 700.
        /// </summary>
        private static int PROGRESS_BASE_STEP = 100;
        /// <summary>
        /// Number of rows treated as one visible page of listTasks. The step methods scroll to the
        /// current row plus half of this (8 rows), so upcoming steps stay in view.
        /// </summary>
        private static int COUNTER_PER_PAGE = 16;

        /// <summary>
        /// Form that launched this dialog. buttonStart_Click closes it at once when bIsInit is
        /// false. Otherwise it is closed when this dialog closes with the Close caption after a job
        /// was started.
        /// </summary>
        public Form m_Launch;
        public bool bIsInit;
        /// <summary>
        /// Set by OperationStart. The closing code closes m_Launch only when a job was really
        /// started, so closing before Start leaves the launching form open.
        /// </summary>
        public bool bOpInvoked;
        /// <summary>
        /// Directory text kept from OnRestoreFailRenameSnapDir. When SMSTR.Valid accepts it,
        /// closing through buttonCancel runs FailoverRenameSnapInfoDir on it; an empty value means
        /// there is nothing to correct.
        /// </summary>
        public string m_wszVLDRestoredDir = String.Empty;
        public bool m_bTaskShown = true;

        /// <summary>
        /// Set by OperationStart; Clock_Tick shows the current time minus this value.
        /// </summary>
        private DateTime m_timeStart;
        public SMEExchNode m_Node;
        /// <summary>
        /// Agent given to the constructor. It provides the server name, the version and topology
        /// flags in m_Data and m_VerData, and the ServiceProvider used for direct service calls.
        /// </summary>
        public SMEAgent m_Agent;

        // Filter related
        public bool m_bClusterFailover = false;
        /// <summary>
        /// Run timestamp made in Load from SMETime fields as month-day-year_hours.minutes.seconds.
        /// It is handed to SMEAsyncAgent and shown, localized, in the restore and reseed reports.
        /// </summary>
        public String m_wszTime;
        /// <summary>
        /// Job kind, one of the SMEKeyStrings TASK_TYPE_ values. Load, OnTasksStep,
        /// OnLastTasksStep, OnOperationEnd and SetOperationProgessRange all branch on it, so
        /// SetType must be called before the form is shown.
        /// </summary>
        public uint m_nType;

        // Error handling
        public SmeNotifyInfo m_pNotifyInfo;

        // Configurations
        public SmeExchangeInfo m_pExCInfo;
        /// <summary>
        /// Flags naming which saved sections to apply after a configuration job. CONTROL_FILE_NONE
        /// makes ApplySnapMirrorDestinationSettings return true at once; the destination-volume bit
        /// turns on the volume re-selection.
        /// </summary>
        public CONTROL_FILE_SECTION m_eSection;
        /// <summary>
        /// Saved common configuration. Its snapMirrorList.pSelectedSrcDestVols holds the source and
        /// destination pairs that ApplySnapMirrorDestinationSettings tries to restore.
        /// </summary>
        public SmwCommonConfigure m_commConfig;


        // Backup/Restore information
        public SmeExchangeInfo m_pExInfo;
        /// <summary>
        /// One flag per storage group in m_pExInfo.rgSG, at the same index. DisplayBackupParameter
        /// describes and counts only groups whose flag is true, and the array goes to StartBackup
        /// with the rest of the backup request.
        /// </summary>
        public bool[] m_pCheck;

        // Backup only   
        public SmeBackupInfo m_pBkInfo;
        /// <summary>
        /// True for a verification-only job. It changes the report, gives a short five-step task
        /// list repeated for each selected group, and sends every step report to
        /// SetEsefileOnlyTaskStep.
        /// </summary>
        public bool m_bEseOnly;
        /// <summary>
        /// Command to run after the backup. The report lists it only when host and path are both
        /// non-null and non-empty; all three values go to StartBackup unchanged.
        /// </summary>
        public String m_strRunCmdPath;
        public String m_strRunCmdArgs;
        public String m_strRunCmdHost;

        // Restore only
        public SmeStorageGroupInfo m_rgSGInfo;
        public SmeBackupLogInfo m_rgLogInfo;
        /// <summary>
        /// Truncated-log set from SetRestoreStructure. When it is not null and cwTruncateLogs is
        /// above 0, a restore that is not point-in-time gets an extra copy-truncated-logs step.
        /// </summary>
        public SmeTruncatedLogInfoSet m_rgTruncateLogInfo;
        /// <summary>
        /// Server name copied from the configuration info by SetConfigureStructure.
        /// </summary>
        public String m_strServer;
        /// <summary>
        /// Snapshot name written into the restore report by DisplayRestoreParameter.
        /// </summary>
        public String m_strSnapShotName;
        /// <summary>
        /// Restore request from SetRestoreInData, or the reseed request from SetReeedStructure. Its
        /// flags decide the restore task list, the restore progress range and the confirmation
        /// asked at Start. The same object is passed to StartRestore or StartReseed.
        /// </summary>
        public SmeRestoreStorageGroupInfo m_pRestoreIn; // may be used for reseed
        // for reseed
        public SmeReseedDatabaseInfo m_pRsdIn;

        // Param used to refresh main snap-in view
        public SMEExchNode m_pMainFrame = null;
        public long m_dwCookie;        // used to refresh the main view

        // Internal data
        public short m_iSecond = 0;
        public short m_iMinute = 0;
        public short m_iHour = 0;

        /// <summary>
        /// Created anew on each Start press with this dialog and m_wszTime. It runs the job and
        /// takes the user's cancel through SetUserCancel.
        /// </summary>
        public SMEAsyncAgent m_svrAsyncAgent;

        // Progress bar info
        public int m_lProgRange = 0;
        /// <summary>
        /// Logical steps already counted by OnText. It is reset to 0 when the range is set and
        /// never raised past m_lProgRange - 1, so only the end-of-job callbacks fill the bar
        /// completely. m_lProgRange, above, is the total step count.
        /// </summary>
        public int m_lCurrentStep = 0;

        // Number of backset subset
        public int m_nTotBkSet = 0;
        /// <summary>
        /// Number of storage groups with a true m_pCheck flag, set by DisplayBackupParameter. A
        /// verification-only list has one heading and one block of steps per such group.
        /// m_nTotBkSet, above, is the number of backup sets returned by GetBackupSetNumber.
        /// </summary>
        public int m_nSG = 0;

        // Scrolling group support
        public int m_nCurTaskIndex;
        // restore ese only related
        public int m_nCurEseOnlyIndex = 0;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableStatus;
        private System.Windows.Forms.TabControl tabStatus;
        private System.Windows.Forms.TabPage tabTasks;
        private System.Windows.Forms.TabPage tabReports;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.Label labelTimeTitle;
        /// <summary>
        /// Task rows. Each row's Tag holds the step id it stands for, or 0 for a backup set
        /// heading, and the step methods find rows by comparing Tag with reported ids. ImageIndex
        /// 0, 1 and 2 are the images keyed ok_icon.ico, curr_ico.ico and cancel_i.ico; new rows
        /// start at index 3.
        /// </summary>
        private System.Windows.Forms.ListView listTasks;
        private System.Windows.Forms.RichTextBox textReport;
        private System.Windows.Forms.ColumnHeader columnStatus;
        private System.Windows.Forms.ColumnHeader columnTasks;
        public System.Windows.Forms.ImageList imageStatus;
        /// <summary>
        /// Progress control driven through SetRange, SetPos, StepIt and Value, all in units of
        /// PROGRESS_BASE_STEP per logical step; its Step is 1.
        /// </summary>
        private SMEProgressCtrl progressStatus;

        // global var to estimate TASK by string name
        // it is used to be matched with TASKID
        public List<string> m_sTaskList = new List<string>();
        // to recgonize the task by its id
        public List<int> m_ulTaskList = new List<int>();
        // temporary output
        public WebBrowser webBrowser = new WebBrowser();

        /// <summary>
        /// Keeps the agent and refreshes the string table culture before the controls are built, so
        /// captions and messages follow the current language. Scrolling is forced on for the task
        /// list. The hidden WebBrowser is used only by Print.
        /// </summary>
        public SMEStatusDlg(SMEAgent svrAgent)
        {
            // Initialise the member data
            m_Agent = svrAgent;

            // Set the language in case it changed since the snapin started
            SMEStrings.StringTable.InitializeCulture(null);

            // Initialise the form
            InitializeComponent();

            // add event handler to array 
            this.tabStatus.Selected += new TabControlEventHandler(tabStatus_Selected);

            // set list tasks to be scrollable
            this.listTasks.Scrollable = true;

            // temporary object
            this.webBrowser.Visible = false;
        }
        /// <summary>
        /// Lets the window close only when no job is running, judged by buttonCancel's caption.
        /// With Close, it clears the server's active-operation mark and, if this dialog started a
        /// job while bIsInit is set, closes the launching form. With Cancel, it vetoes the close
        /// and tells the user to cancel first; any other caption is also vetoed. base.OnClosing
        /// runs in finally on every path.
        /// </summary>
        protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
        {
            try 
            {
                // Kill the dialog in down the bottom
                // Also clean un-needed operation lock
                // Allow the use to cancel
                String wszCanCel = this.buttonCancel.Text;
                if( wszCanCel == BUTTON_TEXT_CLOSE )
                {
                    try 
                    {
                        // Clears the active-operation mark for this server. A failure is swallowed
                        // so the form can still close and the launching form is still handled.
                        SMEActiveOperations.SetInActive( this.m_Agent.m_strServer );
                    }
                    catch (Exception ex)
                    {
                        if(ex!= null)
                            ex = null;
                    }
                    try 
                    {
                        // if our dialog is the topmost invoker one
                        if( m_Launch != null && bIsInit == true && bOpInvoked)        
                        {
                            // close our dialog
                            m_Launch.Close();
                            // Setting the field to null makes later checks skip it.
                            // buttonCancel_Click calls Close, which lands here, and then tests
                            // m_Launch again, so the launching form is closed only once.
                            m_Launch = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        if(ex!= null)
                            ex = null;
                    }
                }
                else if( wszCanCel == BUTTON_TEXT_STOP )
                {
                    // Keeps the window open while the job runs. The user has to use the Cancel
                    // button, which asks for confirmation and notifies the job.
                    e.Cancel = true;
                    MessageBox.Show(   SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASECANCELTH_809"),
                                       SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                       MessageBoxButtons.OK, 
                                       MessageBoxIcon.Asterisk );
                }
                else
                { 
                    // Neither caption matches, so closing is refused and the user is told the
                    // operation cannot be closed now.
                    e.Cancel = true;
                    MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_OPERATIONISNOT_810"),
                                     SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041") );
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1818") +
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_551") +
                                 ex.Message, 
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error );
                // The return still lets the finally block pass e to base.OnClosing with whatever
                // Cancel value was set before the error.
                return;
            }
            finally 
            {
                try
                {
                    base.OnClosing( e );
                }
                catch (Exception ex)
                {
                    if(ex != null)
                        ex = null;
                }
            }
		}

        /// <summary>
        /// Prepares the window for the job kind in m_nType: report heading, clock handler, run
        /// timestamp, job description, task rows and captions. In each branch, the description and
        /// Build* calls fill m_sTaskList and m_ulTaskList before the Show* call turns them into
        /// rows, so that order must be kept. An unknown job kind returns after the defaults are
        /// set. Errors are shown in a message box and leave the window partly filled.
        /// </summary>
        private void SMEStatusDlg_Load( object sender, System.EventArgs e )
		{
            try
            {
                // Report heading
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERFOR_1416"), 0 );

                // Set up the clock
                m_Clock.Tick += new EventHandler( Clock_Tick );
                // One tick per second. The timer starts only in OperationStart, so nothing counts
                // before the job runs; the handler is attached here, once per Load.
                m_Clock.Interval = 1000;	// milli-seconds

                // calculate current time
                DateTime timeNow = DateTime.Now;
                SMETime time = new SMETime(timeNow);
                // Month, day, year, then hours, minutes and seconds, in that order, from the
                // SMETime fields. The result is kept in m_wszTime for the agent and the reports.
                m_wszTime = String.Format("{0}-{1}-{2}_{3}.{4}.{5}", time.Month, time.Day, time.Year, time.Hours, time.Minutes, time.Seconds);

                // By default no time is displayed
                labelTimeTitle.Visible = false;
                labelTime.Visible = false;
                // Starts in the not-running state, so the window can be closed freely until
                // OperationStart switches the caption to Cancel.
                buttonCancel.Text = BUTTON_TEXT_CLOSE;

                // Update the form based on the operation being performed
                if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_BACKUP )
                {
                    // For backups this one call writes the description and also builds the task
                    // lists, m_nSG, m_nTotBkSet and m_lProgRange. ShowBackupTaskList below depends
                    // on all of them.
                    DisplayBackupParameter();
                    base.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPSTATUS_1140");     //"Backup Status";
                    tabTasks.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTASKLIST_1141");     // "Backup Task List";
                    tabReports.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPREPORT_1142");     // "Backup Report";
                    tabStatus.SelectedTab = tabTasks;
                    // Print stays hidden while the task tab is shown; tabStatus_Selected shows it
                    // when the report tab is picked.
                    buttonPrint.Visible = false;

                    ShowBackupTaskList();
                }
                else if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_RESTORE )
                {
                    DisplayRestoreParameter();
                    // The restore list is built from m_pRestoreIn and m_rgSGInfo, so
                    // SetRestoreInData and SetRestoreStructure must have been called before the
                    // form loads.
                    BuildRestoreTaskList();
                    base.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORESTATUS_1143");     // "Restore Status";
                    tabTasks.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORETASKLIS_1144");     // "Restore Task List";
                    tabReports.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREREPORT_1145");     // "Restore Report";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;

                    ShowRestoreTaskList();
                }
                // reseed support
                else if(m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_RESEED)
                {
                    DisplayReseedParameter();
                    // Reseed uses a fixed step list. Its description reads m_pRestoreIn, which
                    // SetReeedStructure sets.
                    BuildReseedTaskList();
                    base.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_RESEEDSTATUS_4171");     // "ReSeed Status";
                    tabTasks.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_RESEEDTASKLIS_4172");     // "Reseed Task List";
                    tabReports.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_RESEEDREPORT_4173");     // "Reseed Report";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;

                    ShowReseedTaskList();
                }
                else if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_CONFIG )
                {
                    // DisplayConfigParameter also registers the two migrate steps that
                    // ShowConfigTaskList repeats for each storage group. With a null m_pExCInfo it
                    // returns early and registers nothing.
                    DisplayConfigParameter( m_pExCInfo );
                    base.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGURATIONS_1146");     // "Configuration Status";
                    tabTasks.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGURATIONT_1147");    // "Configuration Task List";
                    tabReports.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGURATIONR_1148");    // "Configuration Report";
                    tabStatus.SelectedTab = tabTasks;
                    buttonPrint.Visible = false;

                    ShowConfigTaskList();
                }
                else
                    return;


            }
            catch ( Exception ex )
            {
                // Any failure while preparing is reported, but the form still opens.
                MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1819") +
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_552") +
                                 ex.Message, 
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Builds the configuration rows: a snapinfo setup row, then one row per registered migrate
        /// step for each of m_pExCInfo.cSG storage groups, then a done row. Rows are numbered from
        /// 1 in their text. Example: 3 groups and 2 migrate steps give 1 + 6 + 1 = 8 rows, the last
        /// tagged TASKID_CONFIG_DONE.
        /// </summary>
        public void ShowConfigTaskList()
        {
            int i = 0;
            //
            // Add the tasks
            //
            ListViewItem item = new ListViewItem( "", 3 );
            this.listTasks.Items.Insert( i, item );
            // SetCurrentTaskStep compares this Tag with reported step ids.
            item.Tag = SMEUICommon.SMEKeyStrings.TASKID_CONFIG_SETUP_SNAPINFO;

            string wszTask = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1149"), 
                                            i + 1,
                                            SMEUICommon.SMEKeyStrings.TASK_CONFIG_SETUP_SNAPINFO);
            item.SubItems.Add( wszTask );
            i++;

            // storage groups
            for (uint nSG = 0; nSG < m_pExCInfo.cSG; nSG++)
            {
                // The name and id lists are parallel, so index nOper gives a matching text and
                // Tag. The same ids repeat in every group, and the forward search in
                // SetCurrentTaskStep picks the nearest one.
                for (int nOper = 0; nOper < m_sTaskList.Count; nOper++)
                {
                    item = new ListViewItem("", 3);
                    this.listTasks.Items.Insert(i, item);
                    item.Tag = m_ulTaskList[nOper];
                    wszTask = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK0SG12_1977"),
                                                    i+1,
                                                    nSG+1,
                                                    m_sTaskList[nOper]);
                    item.SubItems.Add(wszTask);
                    i++;
                }
            }
            item = new ListViewItem("", 3);
            this.listTasks.Items.Insert( i, item );
            // The done id lets SetCurrentTaskStep jump here and mark every row in between when
            // done is reported before them.
            item.Tag = SMEUICommon.SMEKeyStrings.TASKID_CONFIG_DONE;
            wszTask = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1150"), 
                                     i + 1,
                                     SMEUICommon.SMEKeyStrings.TASK_CONFIG_DONE);
            item.SubItems.Add( wszTask );
        }
        /// <summary>
        /// Writes the configuration job description and registers the per-group migrate steps. It
        /// covers the server, the global snapinfo folder, every storage group not flagged bSnapSG
        /// with its databases, every SMTP virtual server and the MTA directories. For each path it
        /// prints the current value when SMSTR.Valid accepts it, then either the new value or a
        /// fixed line saying it will not change. iSCSI lines follow when bDependiSCSI is set. A
        /// null argument does nothing.
        /// </summary>
        public void DisplayConfigParameter( SmeExchangeInfo pExInfo )
        {
            if( pExInfo == null )
                return;
            String wszText;

            // Registered here, before anything is printed, because ShowConfigTaskList runs after
            // this method and needs both lists.
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_CONFIG_MIGRATE_DB);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_CONFIG_MIGRATE_LOG);

            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_CONFIG_MIGRATE_DB);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_CONFIG_MIGRATE_LOG);

            Text( "" );
            Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_CONFIGJOBDESC_3112") );	// "Configuration Job Description: " );
            if( SMEUICommon.SMSTR.Valid( pExInfo.strServer ) )
            {
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_EXCHANGESERVER_1151"), // "Exchange Server: [{0}]",
                                         pExInfo.strServer );
                Text( wszText );
            }
            
            Text( "" );

            if( SMEUICommon.SMSTR.Valid( pExInfo.strSnapInfoFolder ) )
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_CURRENTGLOBALS_1484") );
                Text( pExInfo.strSnapInfoFolder );
            }

            Text( "" );

            // Loop through each storage group
            uint nSG;
            // Numbers only the groups that are printed. With three groups where the second has
            // bSnapSG set, indexes 0 and 2 print as Storage Group 1 and 2.
            uint nCountSG = 0;
            for( nSG = 0; nSG < pExInfo.cSG; nSG++ )
            {
                if( pExInfo.rgSG[nSG].bSnapSG == true )
                    continue;
                nCountSG++;

                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].strSGName ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP0_1152"), // "Storage Group %d", 
                                              nCountSG );

                    Text( wszText );
                    Text( "" );

                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NAME0_1153"), 
                                              pExInfo.rgSG[nSG].strSGName);
                    Text( wszText );
                    Text( "" );
                }
                
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].strSGSnapInfo ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_CURRENTSNAPINF_1485"),
                                         pExInfo.rgSG[nSG].strSGSnapInfo );
                    Text( wszText );
                }
                // The pattern used for every path below: a valid new value is printed as the new
                // path, otherwise a fixed "no change" line.
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].strSGNewSnapInfo ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWSNAPINFODIR_1528"),
                                         pExInfo.rgSG[nSG].strSGNewSnapInfo );
                    Text( wszText );
                }
                else
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPINFODIRECT_1529") );
                }

                Text( "" );

                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].strSGSysPath ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_CURRENTSYSTEMP_1154"),
                                             pExInfo.rgSG[nSG].strSGSysPath );
                    Text( wszText );
                }
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].strSGNewSysPath ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWSYSTEMPATH0_1155"),
                                             pExInfo.rgSG[nSG].strSGNewSysPath );
                    Text( wszText );
                }
                else
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_SYSTEMPATHNOCH_811") );
                }

                Text( "" );

                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].strLOG ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_LOGPATH0_1156"),
                                             pExInfo.rgSG[nSG].strLOG );
                    Text( wszText );
                }
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].strNewLOG ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWLOGPATH0_1157"),
                                             pExInfo.rgSG[nSG].strNewLOG );
                    Text( wszText );
                }
                else
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_LOGPATHNOCHANG_812") );
                }

                Text( "" );

                // Loop through the databases
                uint nDB;
                // Database numbers in the text are 1-based and count every database of the group.
                for( nDB = 0; nDB < pExInfo.rgSG[nSG].cDatabase; nDB++ )
                {
                    if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].rgDatabase[nDB].strDatabaseDisplayName ) )
                    {
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_DATABASE01_1158"),
                                                 nDB + 1,
                                                 pExInfo.rgSG[nSG].rgDatabase[nDB].strDatabaseDisplayName );
                        Text( wszText );
                        Text( "" );
                    }

                    if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].rgDatabase[nDB].strEDB ) )
                    {
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_EDBFILEPATH0_1159"),
                                                 pExInfo.rgSG[nSG].rgDatabase[nDB].strEDB );
                        Text( wszText );
                    }

                    if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].rgDatabase[nDB].strNewEDB ) )
                    {
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWEDBFILEPATH_1160"),
                                                 pExInfo.rgSG[nSG].rgDatabase[nDB].strNewEDB );
                        Text( wszText );
                    }
                    else
                    {
                        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_EDBFILEPATHNOC_1068") );
                    }

                    Text( "" );

                    if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].rgDatabase[nDB].strSTM ) )
                    {
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_STMFILEPATH0_1161"),
                                                 pExInfo.rgSG[nSG].rgDatabase[nDB].strSTM );
                        Text( wszText );
                    }

                    if( SMEUICommon.SMSTR.Valid( pExInfo.rgSG[nSG].rgDatabase[nDB].strNewSTM ) )
                    {
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWSTMFILEPATH_1162"),
                                                 pExInfo.rgSG[nSG].rgDatabase[nDB].strNewSTM );
                        Text( wszText );
                        Text( "" );
                    }
                    else if( m_Agent.m_Data.m_bExchange55 == false )
                    {
                        // The no-change STM line is left out when m_Data.m_bExchange55 is set, and
                        // so are the SMTP no-change lines below.
                        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_STMFILEPATHNOC_1069") );
                        Text( "" );
                    }
                }
                Text( "" );
            }

            // More Global Stuff under here..
            for( nSG = 0; nSG < pExInfo.cSmtpVs; nSG++ )
            {
                // SMTP virtual servers are numbered from 1 and printed with their nSmtpVsi; nSG is
                // reused as their index. Each queue, bad mail, pickup and drop directory prints
                // its current path, then strNewSmtpDisk when SMSTR.Valid accepts it.
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NSMTPVIRTUALSE_1964"),
                                         nSG + 1, 
                                         pExInfo.rgSmtpVS[nSG].nSmtpVsi );
                Text( wszText );

                // Queue Directory
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strStmpQueueDir ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPQUEUEDIREC_1163"),
                                             pExInfo.rgSmtpVS[nSG].strStmpQueueDir );
                    Text( wszText );
                }
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strNewSmtpDisk ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWSMTPQUEUEDI_1164"),
                                             pExInfo.rgSmtpVS[nSG].strNewSmtpDisk );
                    Text( wszText );
                }
                else
                    if( m_Agent.m_Data.m_bExchange55 == false )
                    {
                        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPQUEUEDIREC_1070") );
                    }

                // Bad Mail
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strStmpBadMailDir ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPBADMAILDIR_1165"),
                                             pExInfo.rgSmtpVS[nSG].strStmpBadMailDir );
                    Text( wszText );
                }
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strNewSmtpDisk ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWSMTPBADMAIL_1166"),
                                             pExInfo.rgSmtpVS[nSG].strNewSmtpDisk );
                    Text( wszText );
                }
                else
                    if( m_Agent.m_Data.m_bExchange55 == false )
                    {
                        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPBADMAILDIR_1071") );
                    }

                // Pickup
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strStmpPickupDir ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPPICKUPDIRE_1167"),
                                             pExInfo.rgSmtpVS[nSG].strStmpPickupDir );
                    Text( wszText );
                }
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strNewSmtpDisk ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWSMTPPICKUPD_1168"),
                                             pExInfo.rgSmtpVS[nSG].strNewSmtpDisk );
                    Text( wszText );
                }
                else
                    if( m_Agent.m_Data.m_bExchange55 == false )
                    {
                        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPPICKUPDIRE_1072") );
                    }

                // Drop
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strStmpDropDir ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPDROPDIRECT_1169"),
                                             pExInfo.rgSmtpVS[nSG].strStmpDropDir );
                    Text( wszText );
                }
                if( SMEUICommon.SMSTR.Valid( pExInfo.rgSmtpVS[nSG].strNewSmtpDisk ) )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWSMTPDROPDIR_1170"),
                                             pExInfo.rgSmtpVS[nSG].strNewSmtpDisk );
                    Text( wszText );
                }
                else
                    if( m_Agent.m_Data.m_bExchange55 == false )
                    {
                        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_SMTPDROPDIRECT_1073") );
                    }
            }

            // MTA paths: a blank line comes before the database path only when that path is
            // printed.
            if( SMEUICommon.SMSTR.Valid( pExInfo.strMtaDbDir ) )
            {
                Text( "" );
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_MTADATABASEPAT_1171"),
                                         pExInfo.strMtaDbDir );
                Text( wszText );
            }
            if( SMEUICommon.SMSTR.Valid( pExInfo.strNewMtaDbDir ) )
            {
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWMTADATABASE_1172"),
                                         pExInfo.strNewMtaDbDir );
                Text( wszText );
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_MTADATABASEPAT_1074") );
            }
            if( SMEUICommon.SMSTR.Valid( pExInfo.strMtaRunDir ) )
            {
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_MTARUNDIRECTOR_1173"),
                                         pExInfo.strMtaRunDir );
                Text( wszText );
            }
            if( SMEUICommon.SMSTR.Valid( pExInfo.strNewMtaRunDir ) )
            {
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_NEWMTARUNDIREC_1174"),
                                         pExInfo.strNewMtaRunDir );
                Text( wszText );
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_MTARUNDIRECTOR_1075") );
            }
            Text( "" );

            // iSCSI related
            if( pExInfo.bDependiSCSI == true )
            {
                // bAddiSCSI chooses which of the two iSCSI messages is printed.
                if( pExInfo.bAddiSCSI == true )
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_MICROSOFTISCSI_1501") );
                }
                else
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_MICROSOFTISCSI_1502") );
                }
                Text( "" );
            }
        }

        /// <summary>
        /// Runs after a configuration job, from OnLastTasksStep. When m_eSection has the
        /// destination-volume bit and the saved configuration has selected pairs, it refreshes
        /// m_pExCInfo and reads the destination volume list with GetFlexCloneDestVolumes. For each
        /// source volume it chooses the destination matching a saved pair, or else the server's
        /// current choice, and sends the choices back. Problems are written to the report. Each
        /// call resets nStat first, so the result is true only when the last call made, or the
        /// outer handler, leaves 0.
        /// </summary>
        public bool ApplySnapMirrorDestinationSettings()
        {
            uint nStat = 0;
            String wszText;
            try
            {
                // no need to do anything if we don't need to save any configs
                if(m_eSection == CONTROL_FILE_SECTION.CONTROL_FILE_NONE)
                    return true;

                // print out the snap mirror list
                Text("");
                // Bit test on the flag enum: true only when all CONTROL_FILE_DEST_VOL bits are set
                // in m_eSection.
                if( ((uint)m_eSection & (uint)CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL) == (uint)CONTROL_FILE_SECTION.CONTROL_FILE_DEST_VOL && 
                    (this.m_commConfig != null) && (this.m_commConfig.snapMirrorList != null)  && 
                    (this.m_commConfig.snapMirrorList.pSelectedSrcDestVols != null) )
                {
                    SmeLunList pLunList = null;
                    nStat = 0; // reset the value
                    String strInfo = "";

                    

                    /// GET EXCHANGE SERVER INFORMATION
                    try
                    {
                        // Replaces m_pExCInfo, through the out parameter, with fresh info from the
                        // server.
                        nStat = this.m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(this.m_Agent.m_strServer, out m_pExCInfo, true, out pLunList,false, out strInfo); 
                    }
                    catch (System.ServiceModel.ProtocolException ex)
                    {
                        // Every service call here maps failures the same way. An SmException fault
                        // supplies its own ErrorCode, and any other exception becomes the HRESULT
                        // from Marshal.GetHRForException. The specific fault type must be caught
                        // before the general FaultException.
                        nStat  = (uint)Marshal.GetHRForException(ex);
                    }
                    catch (FaultException<SmException> ex)
                    {
                        nStat = (uint)ex.Detail.ErrorCode;
                    }
                                             
                    catch (FaultException ex)
                    {
                        nStat = (uint)Marshal.GetHRForException(ex);
                    }
                    catch (Exception ex)
                    {
                        //if you are here, then all other exceptions are handled above. This is a generic fatal error.
                        nStat = (uint) Marshal.GetHRForException(ex);
                    }
                    // A failure is printed together with strInfo but does not stop the volume
                    // steps.
                    if(nStat != 0)
                    {
                        wszText = SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOGETEXC_1472");
                        Text(wszText + "\n" + strInfo);
                    }



                    // GET SNAP MIRROR LIST
                    SmeSnapMirrorVolumeList snapMirrorVolList = null;
                    nStat = 0;
                    try
                    {
                       // Fills snapMirrorVolList through ref. It stays null when the call throws
                       // before assigning, which skips the matching below.
                       this.m_Agent.ServiceProvider.verify.GetFlexCloneDestVolumes(ref snapMirrorVolList, false); 
                    }
                    catch (System.ServiceModel.ProtocolException ex)
                    {
                        nStat  = (uint)Marshal.GetHRForException(ex);
                    }
                    catch(FaultException<SmException> ex)
                    {
                        nStat = (uint)ex.Detail.ErrorCode;
                    }
                    catch(FaultException ex)
                    {
                        nStat = (uint)Marshal.GetHRForException(ex);
                    }
                    catch(Exception ex)
                    {
                        //if you are here, then all other exceptions are handled above. This is a generic fatal error.
                        nStat = (uint) Marshal.GetHRForException(ex);
                    }
                    if(nStat != 0)
                    {
                        wszText = SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOGETSNA_1450");
                        Text(wszText);
                    }

                    
                    // COMPARE AND MOUNT CORRECT THE FLEXCLONE DEST VOLUMES
                    SmeSnapMirrorVolume snapMirrorVol = null;
                    // With no listed volumes nothing is sent back, and nStat keeps the status of
                    // the list call.
                    if(snapMirrorVolList != null && snapMirrorVolList.cSnapMirrorVolumeCount > 0)
                    {
                        List<SmeSrcDestVolume> selectedDestVols = new List<SmeSrcDestVolume>();
                        for(int i = 0; i < snapMirrorVolList.cSnapMirrorVolumeCount; i++)
                        {
                            snapMirrorVol = snapMirrorVolList.pListSnapMirrorVolume[i];

                            // Entries without a complete source filer and volume are left out of
                            // the list sent back.
                            if(snapMirrorVol == null ||  snapMirrorVol.pSrcVolume == null || snapMirrorVol.pSrcVolume.strFilerName == null || snapMirrorVol.pSrcVolume.strVolName == null)
                                continue;

                            // basically compare src filer/volume only, as it does not change
                            bool bSelectedOne = false;
                            // Sources are matched by filer and volume name, ignoring case. The
                            // first saved pair with the same source ends the search, whether or
                            // not one of its destinations matched.
                            foreach(SmwSrcDestVolume hasSelVol in this.m_commConfig.snapMirrorList.pSelectedSrcDestVols)
                            {
                                if(hasSelVol.strSrcFiler == null || hasSelVol.strSrcVolume == null)
                                    continue;

                                if( snapMirrorVol.pSrcVolume.strFilerName.ToLower() == hasSelVol.strSrcFiler.ToLower() && 
                                    snapMirrorVol.pSrcVolume.strVolName.ToLower() == hasSelVol.strSrcVolume.ToLower())
                                {
                                    // de filer/volume pair match, but check if the dest volume is in the state for other usage
                                    for(uint nDestCheck = 0; nDestCheck < snapMirrorVol.cDestFilerVolCount; nDestCheck++)
                                    {
                                        // Among that source's destinations, the one equal to the
                                        // saved destination filer and volume is chosen, and its
                                        // index is stored in nSelectedDestVolIndex.
                                        if(snapMirrorVol.pListDestVolumes[nDestCheck].strFilerName.ToLower() == hasSelVol.strDestFiler.ToLower() && 
                                            snapMirrorVol.pListDestVolumes[nDestCheck].strVolName.ToLower() == hasSelVol.strDestVolume.ToLower())
                                        {
                                            snapMirrorVol.nSelectedDestVolIndex = nDestCheck;
                                            SmeSrcDestVolume sel = new SmeSrcDestVolume();
                                            sel.strSrcFiler = snapMirrorVol.pSrcVolume.strFilerName;
                                            sel.strSrcVolume = snapMirrorVol.pSrcVolume.strVolName;
                                            sel.strDestFiler = snapMirrorVol.pListDestVolumes[nDestCheck].strFilerName;
                                            sel.strDestVolume = snapMirrorVol.pListDestVolumes[nDestCheck].strVolName;
                                            sel.eSnapMirrorState = snapMirrorVol.pListDestVolumes[nDestCheck].eSnapMirrorState;
                                            sel.eFlexCloneState = snapMirrorVol.pListDestVolumes[nDestCheck].eFlexCloneState;
                                            // Carries the number of destinations this source has.
                                            sel.cFlexCloneDestVolumeCount = snapMirrorVol.pListDestVolumes.Length;

                                            
                                            selectedDestVols.Add(sel);
                                            bSelectedOne = true;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                            // No saved pair matched, so the server's own nSelectedDestVolIndex is
                            // kept. Each listed source still contributes exactly one entry.
                            if(!bSelectedOne)
                            {
                                // could not find a pair match, choose the original selection
                                SmeSrcDestVolume oneSel = new SmeSrcDestVolume();
                                uint nSel = snapMirrorVol.nSelectedDestVolIndex;

                                oneSel.strSrcFiler = snapMirrorVol.pSrcVolume.strFilerName;
                                oneSel.strSrcVolume = snapMirrorVol.pSrcVolume.strVolName;
                                oneSel.strDestFiler = snapMirrorVol.pListDestVolumes[nSel].strFilerName;
                                oneSel.strDestVolume = snapMirrorVol.pListDestVolumes[nSel].strVolName;
                                oneSel.eSnapMirrorState = snapMirrorVol.pListDestVolumes[nSel].eSnapMirrorState;
                                oneSel.eFlexCloneState = snapMirrorVol.pListDestVolumes[nSel].eFlexCloneState;
                                oneSel.cFlexCloneDestVolumeCount = snapMirrorVol.pListDestVolumes.Length;
                                selectedDestVols.Add(oneSel);

                            }
                        }


                        // SET TO SERVER
                        SmeSrcDestVolumeList smeSrcDestList = new SmeSrcDestVolumeList();
                        // Count and array are both set from the collected choices, one per usable
                        // source volume.
                        smeSrcDestList.cCount = selectedDestVols.Count;
                        smeSrcDestList.pListSrcDestVolumes = selectedDestVols.ToArray();
                        nStat = 0;
                        try
                        {
                            this.m_Agent.ServiceProvider.verify.SetSelectedVerifiFlexCloneDestVolumes(smeSrcDestList);
                        }
                        catch (System.ServiceModel.ProtocolException ex)
                        {
                            nStat  = (uint)Marshal.GetHRForException(ex);
                        }
                        catch(FaultException<SmException> ex)
                        {
                            nStat = (uint)ex.Detail.ErrorCode;
                        }
                        catch(FaultException ex)
                        {
                            nStat = (uint)Marshal.GetHRForException(ex);
                        }
                        catch(Exception ex)
                        {
                            //if you are here, then all other exceptions are handled above. This is a generic fatal error.
                            nStat = (uint) Marshal.GetHRForException(ex);
                        }
                        // SMEHResults.FAILED marks a hard failure. A non-zero status that is not a
                        // failure is reported as a partial one, and 0 prints the success line.
                        if(SMEUICommon.SMEHResults.FAILED(nStat))
                        {
                            // ERROR: failed with error
                            wszText = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETSEL_813"), SMEUICommon.SMEErrorHandler.GetErrorCodeInHex(nStat));
                            Text(wszText);
                        }
                        else if(nStat != 0)
                        {
                            // ERROR: partially fail
                            wszText = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSETSEL_1445"), SMEUICommon.SMEErrorHandler.GetErrorCodeInHex(nStat));
                            Text(wszText);

                        }
                        else
                        {
                            wszText = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_IMPORTEDSELECT_814")); 
                            Text(wszText);
                        }
                    }
                } // end of check FlexClone changes

                
            }
            catch(Exception ex)
            {
                // S_FALSE is non-zero, so an unexpected error makes the method return false.
                nStat = SMEUICommon.SMEHResults.S_FALSE;
                wszText = SMEStrings.StringTable.GetString("SMEUISNAPIN_IMPORTSETTINGSERROR_3113") + ex.Message;
                Text(wszText);
            }

            // Only a status of 0 counts as success.
            if(nStat != 0)
                return false;
           
            return true;
        }

        // to set to corresponding dialog dlg
        public void SetType( uint nType )
        {
            // Must be called before the form loads; see m_nType.
            m_nType = nType;
        }

        // set the list tasks to the corresponding step
        // input param: step using TASKID_TYPE
        public void SetCurrentTaskStep(int ulTask)
        {
            // Moves the current row to the row tagged ulTask. If the next row already has that
            // tag, it moves one row; otherwise it searches forward from the current row and gives
            // up when no row matches. A jump to a done id gives every row from the current one to
            // the found one image 2. An ordinary move gives the old row image 0 and the new one
            // image 1. Any exception, such as an index past the end, is swallowed, and the rows
            // stay as they were from that point.
            try
            {
                // special handling for restore/backup ese file only 
                if(m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_BACKUP && m_bEseOnly == true)
                {
                    // Verification-only jobs repeat the same ids in one block per group, so they
                    // use the block-aware variant.
                    SetEsefileOnlyTaskStep(ulTask);
                    return;
                }
                bool bOperDone = false;
                // special case
                // To tell restore (or Backup) the job is done with snapinfo fail
                if(ulTask == SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DONE_FAILSNAPINFO)
                {
                    // The done-with-snapinfo-failure id is mapped to the plain backup done id.
                    // bOperDone remembers this so the done row is drawn with image 1 after the
                    // jump.
                    ulTask = SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DONE;
                    bOperDone = true; // this job is done (for snap restore job), but some operation done wrong - not fatal
                }

                // A current index beyond the list means the last row was already passed.
                if(m_nCurTaskIndex >= listTasks.Items.Count)
                    return;

                // for backup without FailOver case, it is no DONE for backup without failover
                if(ulTask == SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DONE && Convert.ToInt16(this.listTasks.Items[m_nCurTaskIndex + 1].Tag) == 0)
                {
                    // A backup done report is ignored while the row after the current one is a
                    // heading (Tag 0), that is, at the end of a backup set.
                    return; // work around, should be modified
                }

                int uListVal = Convert.ToInt32(this.listTasks.Items[m_nCurTaskIndex].Tag);
                // Repeated reports of the step that is already current change nothing.
                if(ulTask == uListVal)
                {
                    return;
                }

                // handling for restore ESE file only failure
                if( uListVal == SMEUICommon.SMEKeyStrings.TASKID_RESTORE_ESEFILE || 
                    uListVal == SMEUICommon.SMEKeyStrings.TASKID_BACKUP_ESEFILE || 
                    uListVal == SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_FAIL ) // reserved for future
                {
                    // On an ESE file row, a fail report gives the row image 2 and replaces its Tag
                    // with the fail id. The Tag checks before ImageIndex = 0 below then keep that
                    // image when the list moves on.
                    if(ulTask == SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_FAIL)
                    {
                        this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 2; // fail image icon index
                        this.listTasks.Items[m_nCurTaskIndex].Tag = ulTask; //mark the current task step to failure
                        return;
                    }
                }

                // do the following actions for other jobs
                int nCur = m_nCurTaskIndex + 1;
                bool bTaskChange = false;
                // bTaskChange means the next row is not the reported step, so a search is needed.
                // When the next row does match, nCur simply stays at the next row.
                if(nCur < listTasks.Items.Count && Convert.ToInt32(this.listTasks.Items[nCur].Tag) != ulTask)
                {
                    // if not change the ui, then compare whether the task step indeed changed 
                    // this is a special case, basically for backup
                    // latter on, maybe apply to others uniformly         
                    bTaskChange = true;
                }
                if(bTaskChange)
                {
                    nCur = -1; // reset to initial value
                    // The search starts at the current row and stops at the first match, so an id
                    // that repeats per set or per group resolves to the nearest upcoming row.
                    for(int i = m_nCurTaskIndex; i < this.listTasks.Items.Count; i++)
                    {
                        if(Convert.ToInt32(this.listTasks.Items[i].Tag) == ulTask)
                        {
                            nCur = i;
                            break;
                        }
                    }
                }
                if(nCur == -1)
                    return; // not found

                // Done was reported before the rows in between. For example, current row 3 and
                // done found at row 7 give rows 3 to 7 image 2, all selected, and the current
                // index becomes 7.
                if(bTaskChange &&
                    (ulTask == SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DONE ||
                     ulTask == SMEUICommon.SMEKeyStrings.TASKID_RESTORE_DONE ||
                     ulTask  == SMEUICommon.SMEKeyStrings.TASKID_CONFIG_DONE))
                {
                    // we skipped some task steps due to no failover case,
                    // so simply to make them finish status
                    for(int i = m_nCurTaskIndex; i <= nCur; i++)
                    {
                        this.listTasks.Items[i].ImageIndex = 2;
                        this.listTasks.Items[i].Selected = true;
                        this.listTasks.Items[i].Focused = true;
                    }
                    m_nCurTaskIndex = nCur;
                    if(bOperDone)
                    {
                        // In the snapinfo-failure case the done row is redrawn with image 1
                        // instead of 2.
                        this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 1; // at done finished with failure
                        this.listTasks.Items[m_nCurTaskIndex].Selected = true;
                        this.listTasks.Items[m_nCurTaskIndex].Focused = true;
                    }
                }
                else
                {
                    // The old row gets image 0 only if it is selected, that is, if it was actually
                    // shown as current.
                    if(this.listTasks.Items[m_nCurTaskIndex].Selected)
                    {                   
                        if(Convert.ToInt32(this.listTasks.Items[m_nCurTaskIndex].Tag) != SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_FAIL )
                            this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 0; // finish at image index
                        this.listTasks.Items[m_nCurTaskIndex].Selected = true;
                        this.listTasks.Items[m_nCurTaskIndex].Focused = true;
                    }                                  
                    m_nCurTaskIndex = nCur;
                    // The new current row gets image 1 and is selected and focused.
                    this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 1; // current image index
                    this.listTasks.Items[m_nCurTaskIndex].Selected = true;
                    this.listTasks.Items[m_nCurTaskIndex].Focused = true;
                }

                // if reach more than a half of the view of tasks steps, show those tasks we are doing
                int nToShow = m_nCurTaskIndex +
                    COUNTER_PER_PAGE / 2;
                // The scroll target is the current row plus 8, clamped to the last row: current 5
                // gives 13, which becomes 9 in a 10-row list.
                if(nToShow > listTasks.Items.Count - 1)
                {
                    nToShow = listTasks.Items.Count - 1;
                }
                this.listTasks.EnsureVisible(nToShow);

            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }

        }

        /// <summary>
        /// Step handling for verification-only jobs, whose list is a heading plus one block of
        /// m_ulTaskList per selected group. The forward search is limited to the block that
        /// m_nCurEseOnlyIndex points to, and a done report advances that index when another block
        /// fits. A mount report puts image 3 back on the rest of the block, and the very last row
        /// is marked finished at once. Errors are swallowed as in SetCurrentTaskStep.
        /// </summary>
        public void SetEsefileOnlyTaskStep(int ulTask)
        {
            try
            {
                int uCurTask = Convert.ToInt32(this.listTasks.Items[m_nCurTaskIndex].Tag);
                // While the run step is current, a fail report gives that row image 2 and replaces
                // its Tag with the fail id, so the later move does not overwrite the image.
                if(uCurTask == SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_RUN && ulTask == SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_FAIL)
                {
                    this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 2; // fail image icon index
                    this.listTasks.Items[m_nCurTaskIndex].Tag = ulTask; //mark the current task step to failure
                    return;
                }

                int nCur = m_nCurTaskIndex + 1;
                bool bTaskStepChange = false;
                if(nCur < listTasks.Items.Count && Convert.ToInt32(this.listTasks.Items[nCur].Tag) != ulTask)
                {
                    bTaskStepChange = true;  
                }
                if(bTaskStepChange)
                {
                    // Block k follows k headings and k earlier blocks. With 5 steps, block 0 is
                    // rows 1 to 5 and block 1 is rows 7 to 11, with row 6 as its heading.
                    int nStart = m_nCurEseOnlyIndex*(this.m_ulTaskList.Count + 1) + 1;
                    int nEnd = nStart + this.m_ulTaskList.Count - 1;
                    nCur = -1; // reset to initial value
                    for(int i = nStart ; i <= nEnd; i++)
                    {
                        if(Convert.ToInt32(this.listTasks.Items[i].Tag) == ulTask)
                        {
                            nCur = i;
                            break;
                        }
                    }
                }
                if(nCur == -1)
                    return; // not found

                bool bJumpedToDone = false;
                // Done was reported before the rows in between. Every row from the current one
                // through the done row gets image 2, and bJumpedToDone stops the last-row marking
                // below from replacing it.
                if(bTaskStepChange && ulTask == SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_DONE)
                {
                    for(int i = m_nCurTaskIndex; i <= nCur; i++)
                    {
                        this.listTasks.Items[i].ImageIndex = 2;
                        this.listTasks.Items[i].Selected = true;
                        this.listTasks.Items[i].Focused = true;
                    }
                    m_nCurTaskIndex = nCur;
                    bJumpedToDone = true;
                }
                else
                {
                    // The same ordinary move as in SetCurrentTaskStep: the old row gets image 0
                    // unless it carries the fail id, and the new row gets image 1.
                    if(this.listTasks.Items[m_nCurTaskIndex].Selected)
                    {                   
                        if(Convert.ToInt32(this.listTasks.Items[m_nCurTaskIndex].Tag) != SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_FAIL )
                            this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 0; // finish at image index
                        this.listTasks.Items[m_nCurTaskIndex].Selected = true;
                        this.listTasks.Items[m_nCurTaskIndex].Focused = true;
                    }                                  
                    m_nCurTaskIndex = nCur;
                    this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 1; // current image index
                    this.listTasks.Items[m_nCurTaskIndex].Selected = true;
                    this.listTasks.Items[m_nCurTaskIndex].Focused = true;
                }
                // specially handling for mounting databases
                if(ulTask == SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_MOUNT)
                {
                    // specially treatment for mount index
                    int startP = m_nCurTaskIndex + 1;
                    // Rows after the mount row, up to Count - 3 rows further on, return to image
                    // 3. With 5 steps and the mount at row 2, rows 3 to 5 are reset.
                    int end = startP + this.m_ulTaskList.Count - 3;
                    for(int i = startP; i <= end; i++)
                    {
                        this.listTasks.Items[i].ImageIndex = 3;
                    }
                }

                // if reach more than a half of the view of tasks steps, show those tasks we are doing
                int nToShow = m_nCurTaskIndex +
                    COUNTER_PER_PAGE / 2;
                if(nToShow > listTasks.Items.Count - 1)
                {
                    nToShow = listTasks.Items.Count - 1;
                }
                this.listTasks.EnsureVisible(nToShow);

                // this is the last step
                if(!bJumpedToDone)
                {
                    // When the current row is the very last one and was not reached by a done
                    // jump, it is shown as finished with image 0 at once.
                    if(m_nCurTaskIndex == this.listTasks.Items.Count - 1)
                    {
                        // set to done
                        this.listTasks.Items[m_nCurTaskIndex].ImageIndex = 0; // finish image index
                        this.listTasks.Items[m_nCurTaskIndex].Selected = true;
                        this.listTasks.Items[m_nCurTaskIndex].Focused = true;
                    }
                }
                // Moves to the next group's block only when another full block fits after the
                // current row. Done at row 5 with 5 steps in a 12-row list gives 5 + 5 <= 12, so
                // the index becomes 1. OnCurrentEseStepRange can also set this index.
                if(ulTask == SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_DONE && (m_nCurTaskIndex + this.m_ulTaskList.Count) <= this.listTasks.Items.Count)
                {
                    // increase the num of task to visit once reach done state
                    m_nCurEseOnlyIndex++;
                }
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
        }

        // delegate support for step completion
        // input param: <SMUIBaseLib.HelperClass.TASKID_TYPE>
        public void OnTasksStep( int nTask )
        {
            // Step callback. Off the UI thread it re-posts itself with BeginInvoke and returns at
            // once, so the caller does not wait for the list to update. Delete-snapshot jobs
            // ignore step reports; all other kinds go to SetCurrentTaskStep.
            try
            {
                if( this.InvokeRequired )
                {
                    BeginInvoke( new OnTasksStepDelegate( OnTasksStep ), nTask );
                    return;
                }
                
                if(m_nType != SMEUICommon.SMEKeyStrings.TASK_TYPE_DELSHOT)
                {
                    SetCurrentTaskStep( nTask );
                }
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
        }


        // delegate support for cluster failover
        // input param: <SMUIBaseLib.SMEServices.SmeNotifyMessage>
        public void OnClusterFailover( SmeNotifyMessage pMsg )
        {
            // Records that a cluster failover happened, so that closing with the Close caption
            // first offers to reconnect. It touches no control, so it runs on the calling thread.
            // A null message is only logged as critical.
            try
            {
                if( pMsg == null )
                {
                    SMEUICommon.Logger.Write( SMEStrings.StringTable.GetString("SMEUISNAPIN_CLUSTERFAILOVE_1076"),
                                              SMEStrings.StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }

                m_bClusterFailover = true;
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
        }


        /// <summary>
        /// Keeps the directory reported by a failed restore rename.
        /// </summary>
        /// <param name="pMsg">in:</param>
        public void OnRestoreFailRenameSnapDir(SmeNotifyMessage pMsg)
        {
            // Only a field is written, so no thread marshaling is done. A null message is logged
            // as critical and ignored.
            try
            {
                if(pMsg == null)
                {
                    SMEUICommon.Logger.Write( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREFAILEDRE_1829"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
                    return;
                }

                // Kept until the dialog is closed through buttonCancel, which hands it to
                // FailoverRenameSnapInfoDir.
                this.m_wszVLDRestoredDir = pMsg.strText;

            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
        }

        // delegate support for last completion
        // input param: <job is finished with fail or not>
        public void OnLastTasksStep( bool bFailed )
        {
            // End-of-last-step callback, marshaled to the UI thread without waiting. Configuration
            // jobs then apply the saved destination volumes, and restores to a recovery storage
            // group send a backup notification for the target server. For every kind except
            // delete-snapshot, it returns the caption to Close, fills the bar, and marks the last
            // row with image 2 on failure or 0 on success.
            try
            {
                if( this.InvokeRequired )
                {
                    BeginInvoke( new OnLastTasksStepDelegate( OnLastTasksStep ), bFailed );
                    return;
                }
                if(m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_CONFIG)
                {
                    // Its true or false result is not used here; problems show in the report.
                    ApplySnapMirrorDestinationSettings();
                }
                else if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_RESTORE && this.m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_RSG)
                {
                    // Restores to a recovery storage group notify the backup view for the target
                    // server. m_pRestoreIn is read for every restore, so it must be set.
                    SMENotificationHandler.Notify(SMENotificationType.BKUP, this.m_pRestoreIn.strTargetExchangeName);
                }
                

                if(m_nType != SMEUICommon.SMEKeyStrings.TASK_TYPE_DELSHOT)
                {
                    buttonCancel.Text =  BUTTON_TEXT_CLOSE;
                    // Fills the bar; the top of the range is m_lProgRange * 100.
                    progressStatus.SetPos(this.m_lProgRange * PROGRESS_BASE_STEP);

                    // Set the last item status
                    if( bFailed == true )
                    {
                        // The last row, the done row, gets image 2 on failure and 0 on success,
                        // whatever the step reports did before.
                        listTasks.Items[listTasks.Items.Count - 1].ImageIndex = 2;
                    }
                    else
                        listTasks.Items[listTasks.Items.Count - 1].ImageIndex = 0;

                    listTasks.Items[listTasks.Items.Count - 1].Selected = true;
                    listTasks.Items[listTasks.Items.Count - 1].Focused = true;
                }
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
        }

        // delegate support for notification of Ese file only restore 
        // input param: 
        //          <nIndex   : Ese file only restore start index: nIndex * (m_ulTaskList.Count + 1)>
        public void OnCurrentEseStepRange( int nIndex )
        {
            // Selects which block SetEsefileOnlyTaskStep searches; block k begins at row k *
            // (m_ulTaskList.Count + 1) + 1. Only a field is written, so no marshaling is done.
            this.m_nCurEseOnlyIndex = nIndex;
        }

        // delegate support for notifying progress
        // input param: 
        //          <pMsg     : Notify message>
        //          <nType    : notification type>
        public void OnText( SmeNotifyMessage pMsg, int nType )
        {
            // Progress callback: the message text goes into the report and the bar moves according
            // to nType. Types 1 and 3 set the bar to the start of the current step and count the
            // step. Type 2 steps the bar one unit and counts the step. Other types only step the
            // bar. None of them fills the bar or counts past m_lProgRange - 1, leaving the full
            // bar to the end callbacks.
            try
            {
                if( this.InvokeRequired )
                {
                    BeginInvoke( new OnTextDelegate( OnText ), pMsg, nType );
                    return;
                }

                // text info
                Text(pMsg.strText, nType);

                // value is used to avoid too fast progress
                double progVal = 0.98;

                switch( nType )
                {
                    case 1:
                    case 3:
                        {
                            // Example with 20 steps: counter 4 puts the bar at 400 and makes the
                            // counter 5. Once the counter is 19, these types stop moving the bar.
                            if(this.m_lCurrentStep < m_lProgRange - 1)
                            {
                                progressStatus.SetPos(this.m_lCurrentStep * PROGRESS_BASE_STEP);
                                this.m_lCurrentStep++;
                            }
                            break;
                        }
                    case 2:
                        {
                            // Moves one unit at a time while the bar is below 98% of the full
                            // range, for example below 1960 of 2000.
                            if(((double)this.progressStatus.Value) < (double)(this.m_lProgRange * PROGRESS_BASE_STEP) * progVal)
                                 progressStatus.StepIt();
                            if(this.m_lCurrentStep < m_lProgRange - 1)
                                this.m_lCurrentStep++;
                            break;
                        }
                    default:
                        {
                            // The cap is 98% of the current step's start, or of the whole range
                            // once the counter has reached m_lProgRange - 1. Counter 5 of 20 steps
                            // caps the bar at 490.
                            if(((double)this.progressStatus.Value) < (double)((this.m_lCurrentStep < m_lProgRange - 1?this.m_lCurrentStep:this.m_lProgRange)* PROGRESS_BASE_STEP) * progVal)
                                 progressStatus.StepIt();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                if(ex != null) ex = null;
            }
        }

        // delegate of job-end support
        // input param:
        //          <bFailed     : true: notification of fail; false: success>
        //          <bPost       : true: asynchrously call dlg; false: sycnrohously call disg>
        public void OnOperationEnd( bool bFailed, bool bPost )
        {
            // End-of-job callback. Off the UI thread, bPost picks BeginInvoke, which returns at
            // once, or Invoke, which blocks the caller until the UI has handled it. It always
            // stops the clock. For backup, restore and configuration, the last row and the Close
            // caption come from OnLastTasksStep, so only other job kinds are finished here.
            try
            {
                if( this.InvokeRequired )
                {
                    if( bPost == true )
                        BeginInvoke( new OnOperationEndDelegate( OnOperationEnd ), bFailed, bPost );
                    else
                        Invoke( new OnOperationEndDelegate( OnOperationEnd ), bFailed, bPost );
                   
                    return;
                }

                m_Clock.Stop();

                // Backup, restore and configuration are finished by OnLastTasksStep instead.
                if(m_nType != SMEUICommon.SMEKeyStrings.TASK_TYPE_BACKUP &&
                   m_nType != SMEUICommon.SMEKeyStrings.TASK_TYPE_RESTORE &&
                   m_nType != SMEUICommon.SMEKeyStrings.TASK_TYPE_CONFIG)
                {
                    // For other job types
                    this.buttonCancel.Text =  BUTTON_TEXT_CLOSE;
                    progressStatus.SetPos(this.m_lProgRange * PROGRESS_BASE_STEP);

                    // Set the last item status
                    if( bFailed == false )
                    {
                        listTasks.Items[listTasks.Items.Count - 1].ImageIndex = 0;
                    }
                    else
                        listTasks.Items[listTasks.Items.Count - 1].ImageIndex = 2;

                    listTasks.Items[listTasks.Items.Count - 1].Selected = true;
                }
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
        }

        // delegate of set refresh view
        public void OnSetRefreshView( int nViewType )
        {
        }

        /// <summary>
        /// Turns the registered steps into backup rows, one section per backup set for normal jobs.
        /// On a CCR system with a passive node name, a secondary heading and rename rows come
        /// first, plus, for a backup run on the secondary, the steps run there. Then comes a
        /// heading when sets must be told apart, and one row per step. Verification-only jobs get a
        /// heading and a full copy of the steps for each selected group, the layout
        /// SetEsefileOnlyTaskStep counts on.
        /// </summary>
        public void ShowBackupTaskList()
        {
            String wszText;
            int i;
            // Insert position. Each Insert uses it and then increments it, so rows come out in
            // order.
            int nStart = 0;
            String wszFormat;
            ListViewItem item = null;
            if(!m_bEseOnly)
            {
                for( int nSubSet = 0; nSubSet < m_nTotBkSet; nSubSet++ )
                {
                    int nCounter = 0;
                    // Secondary rows appear only on a CCR system whose passive node name is valid,
                    // and every set gets them.
                    if(m_Agent.m_Data.m_bIsCCR && SMEUICommon.SMSTR.Valid(m_Agent.m_Data.m_strCCRPassiveNode))
                    {
                        item = new ListViewItem( "", 3 ); // backup set heading
                        listTasks.Items.Insert( nStart, item );
                        // Tag 0 marks a heading, which SetCurrentTaskStep checks to detect the end
                        // of a set.
                        item.Tag = 0; // no instance id for heading;

                        // The heading text differs according to whether the set also runs on the
                        // secondary.
                        if(this.m_pBkInfo.bDoCCRSecondary)
                        {
                            wszFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPSET0SECO_1968"), nSubSet + 1 );
                        }
                        else
                        {
                            wszFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPSET0_1967"), nSubSet + 1 );
                        }
                        item.SubItems.Add( wszFormat );
                        nStart++;
                        nCounter++;

                        // renaming the most recent folder on target node
                        item = new ListViewItem( "", 3 );
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK10_1175"),
                                                SMEStrings.StringTable.GetString("SMEUISNAPIN_RENAMINGMOSTRE_815"));
                                
                        // Uses the id at index 1, which is the rename-old-folder step when the
                        // backup is not frequent (bFRPBackup false), so reports of that step land
                        // on this row.
                        item.Tag = m_ulTaskList[ 1 ];
                        listTasks.Items.Insert( nStart, item );
                        item.SubItems.Add( wszText );
                        nCounter++;
                        nStart++;

                        // Only a backup run on the secondary gets the second rename row and the
                        // secondary copies of the steps.
                        if(this.m_pBkInfo.bDoCCRSecondary)
                        {
                            item = new ListViewItem( "", 3 );
                            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK20_1176"),
                                SMEStrings.StringTable.GetString("SMEUISNAPIN_RENAMINGPREVIO_816"));
                            // Tagged with the same id as the row above, so the forward search
                            // reaches the upper one first.
                            item.Tag = m_ulTaskList[ 1 ];
                            listTasks.Items.Insert( nStart, item );
                            item.SubItems.Add( wszText );
                            nCounter++;
                            nStart++;
                            // prior to the primary node, we have to do some backup on secondary replica
                            for(i = 0; i < m_sTaskList.Count - 1; i++ )
                            {
                                // Secondary rows repeat every step except the last (done), leaving
                                // out the backup ESE file step.
                                if(!m_ulTaskList[i].Equals(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_ESEFILE))
                                {
                                    item = new ListViewItem( "", 3 );
                                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1177") , 
                                                              nCounter, m_sTaskList[i]);
                                    item.Tag = m_ulTaskList[i];
                                    listTasks.Items.Insert( nStart, item );
                                    item.SubItems.Add( wszText );
                                    nCounter++;
                                    nStart++;
                                }
                            }
                        }
                        // The last step (done) is shown with an "on secondary" suffix and its done
                        // id.
                        item = new ListViewItem( "", 3 );
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1177") , 
                                                    nCounter, m_sTaskList[m_sTaskList.Count-1] + 
                                                    SMEStrings.StringTable.GetString("SMEUISNAPIN_ONSECONDARY_4164"));
                        item.Tag = m_ulTaskList[m_sTaskList.Count - 1];
                        listTasks.Items.Insert( nStart, item );
                        item.SubItems.Add( wszText );
                        nCounter++;
                        nStart++;
                    }
                                            
                    // regular backup tasks
                    if(m_nTotBkSet != 1 || (m_Agent.m_Data.m_bIsCCR && m_pBkInfo.bDoCCRSecondary))
                    {
                        // A heading is added only when there is more than one set or a CCR
                        // secondary backup. nCounter then restarts at 1; otherwise numbering
                        // continues from the secondary rows.
                        item = new ListViewItem( "", 3 ); // backup set heading
                        listTasks.Items.Insert( nStart, item );
                        item.Tag = 0; // no instance id for heading;
                        if (m_Agent.m_Data.m_bIsCCR && m_pBkInfo.bDoCCRSecondary) {
                            wszFormat = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPSET0PRIM_1966"), 
                                                        nSubSet + 1);
                        } else {
                            wszFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPSET0_1967"), nSubSet + 1 );
                        }
                        item.SubItems.Add( wszFormat );
                        nStart++;
                        nCounter = 1;
                    }
                    // One row per registered step for this set. The ids repeat in every set, and
                    // the step search picks the nearest upcoming one.
                    for(i = 0; i < m_sTaskList.Count; i++ )
                    {
                        item = new ListViewItem( "", 3 );
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1178"), // "Task {0}/{1} : {2}" );
                                                    nCounter, 
                                                    m_sTaskList[i]);
                        item.Tag = m_ulTaskList[i];
                        listTasks.Items.Insert( nStart, item );
                        item.SubItems.Add( wszText );
                        nCounter++;
                        nStart++;
                    }
                }
            }
            else
            {
                // ese file only
                for(i = 0; i < m_nSG; i++)
                {
                    // The verification heading shows the group number and fKeep as a whole number.
                    item = new ListViewItem( "", 3 ); // backup set heading
                    wszText = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFYSTORAGEG_1978"),  // [Verify storage group {0} (Keep {1} snapshots)]
                                            i + 1, 
                                            (int)(this.m_pBkInfo.fKeep));
                    item.Tag = 0; // no instance id for heading;
                    listTasks.Items.Insert( nStart, item );
                    item.SubItems.Add( wszText );
                    nStart++;

                    // Numbering restarts at 1 in each group block.
                    int nCounter = 1;
                    for(int j = 0; j < m_sTaskList.Count; j++ )
                    {
                        item = new ListViewItem( "", 3 );
                        item.Tag = m_ulTaskList[j];
                        wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1179"), // "Task {0}/{1} : {2}" );
                                                nCounter, 
                                                m_sTaskList[j]);
                        listTasks.Items.Insert( nStart, item);
                        item.SubItems.Add( wszText );
                        nCounter++;
                        nStart++;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the time since OperationStart as hh:mm:ss, padding each part to two digits; 1 h 5
        /// min 9 s shows as 01:05:09. TimeSpan.Hours leaves out whole days, so the hours wrap after
        /// 24.
        /// </summary>
        public void Clock_Tick( Object sender, EventArgs e )
        {
            try
            {

                DateTime timeNow = DateTime.Now;
                TimeSpan timeDiff = timeNow - m_timeStart;

                // Update display
                String wszHours = timeDiff.Hours.ToString();
                if( wszHours.Length == 1) wszHours = "0" + wszHours;

                String wszMinutes = timeDiff.Minutes.ToString();
                if( wszMinutes.Length == 1) wszMinutes = "0" + wszMinutes;

                String wszSeconds = timeDiff.Seconds.ToString();
                if( wszSeconds.Length == 1) wszSeconds = "0" + wszSeconds;

                labelTime.Text = wszHours + ":" + wszMinutes + ":" + wszSeconds;
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
            
        }	// Clock_Tick

        /// <summary>
        /// Print prints the report, so it is offered only on the report tab.
        /// </summary>
        public void tabStatus_Selected(object sender, TabControlEventArgs e)
        {
            if (tabStatus.SelectedTab == tabTasks)
            {
                this.buttonPrint.Visible = false;
            }
            else if (tabStatus.SelectedTab == tabReports)
            {
                this.buttonPrint.Visible = true;
            }
        }
        /// <summary>
        /// Shows the wait cursor while Print runs and restores the default cursor in finally, even
        /// on error.
        /// </summary>
        private void buttonPrint_Click( object sender, EventArgs e )
		{
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                Print( );
            }
            catch (Exception ex) {
                if(ex != null)
                    ex = null;
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
		}	// buttonPrint_Click

		/// <summary>
		/// Joins the report lines with newlines, puts them into the hidden WebBrowser's
		/// DocumentText and opens its print dialog. Errors are shown together with the stack trace.
		/// </summary>
		public void Print( )
		{
			try 
            {
                webBrowser.DocumentText = String.Empty;

                String[] pInfo = this.textReport.Lines;

                // Nothing to print when the report has no lines.
                if(pInfo == null || pInfo.Length <= 0)
                    return;

                string fullText = String.Empty;
                for(int i = 0; i < pInfo.Length; i++ )
                {
                    fullText += pInfo[i] + "\n";
                }

                webBrowser.DocumentText += fullText;

                webBrowser.ShowPrintDialog();
			}
			catch(Exception ex) 
            {
				MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOINVOKET_1822") + 
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_553") + 
                                 ex.Message + "\n" +
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + 
                                 ex.StackTrace,
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error );
			}
        }	// Print

        // Set the progress range of each operation
		private void SetOperationProgessRange()
		{
			// Sets the bar's range. Backup and reseed use the m_lProgRange computed earlier (by
			// DisplayBackupParameter for backups); restore and configuration compute it here from
			// their options. m_lCurrentStep is reset first so OnText counts from the start.
			try 
            {
                m_lCurrentStep = 0;

			    if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_BACKUP )
			    {
                    progressStatus.SetRange( 0, this.m_lProgRange * PROGRESS_BASE_STEP);
			    }
			    else if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_RESTORE )
			    {
				    // Example with cDBs 0 and 2 databases in m_rgSGInfo: check backup (8), not
				    // point-in-time (+2), not arc mode and not single mailbox (+3), not a test
				    // (+8, +2 databases, +1 for not point-in-time), and run ESE without override
				    // (+3, +2 databases) give 29 steps, a range of 0..2900.
				    if( m_pRestoreIn.bCheckBackup == true) 
                        m_lProgRange = 8;
				    else 
                        m_lProgRange = 2;

				    if( m_pRestoreIn.bPointToTime == true) 
                        m_lProgRange += 1;
				    else 
                        m_lProgRange += (2);

				    // Outside arc mode, single-mailbox restores lower the count by 1 and others
				    // raise it by 3; arc mode adds nothing here.
				    if( m_pRestoreIn.bArcMode == false)
				    {
					    if( m_pRestoreIn.bSingleMailbox == true)
						    m_lProgRange -= 1;
					    else
						    m_lProgRange += 3;
				    }

				    // Test restores add one step when current logs are checked. Real restores add
				    // 8, plus one per database, plus one more when not point-in-time.
				    if( m_pRestoreIn.bVerify == true )
				    {
					    if( m_pRestoreIn.bCheckCurrLog == true ) 
                            m_lProgRange += 1;

				    }
				    if( m_pRestoreIn.bVerify == false )
				    {
						m_lProgRange += 8;
						// cDBs 0 means the whole group, so m_rgSGInfo.cDatabase is counted
						// instead, when it is available.
						if(m_pRestoreIn.cDBs == 0)
						{
							if(this.m_rgSGInfo != null)
								m_lProgRange += this.m_rgSGInfo.cDatabase;
						}
						else
						{
							m_lProgRange += (int)(m_pRestoreIn.cDBs);
						}

						if(!m_pRestoreIn.bPointToTime)
						{
							m_lProgRange += 1;
						}
						
				    }
                
				    // ESE checking adds 3 steps plus one per database in m_rgSGInfo.
				    if( m_pRestoreIn.bRunEse == true && m_pRestoreIn.bOverrideEse == false )
				    {
					    m_lProgRange += 3; // Log copying and two updates

					    // add number of ese checking sg, which should be invoked for every database
					    if(this.m_rgSGInfo != null)
						    m_lProgRange += this.m_rgSGInfo.cDatabase;
				    }
                    progressStatus.SetRange( 0, this.m_lProgRange*PROGRESS_BASE_STEP );
			    }
                else if(m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_RESEED)
                {
                    progressStatus.SetRange(0, this.m_lProgRange * PROGRESS_BASE_STEP);
                }
			    else if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_CONFIG )
			    {
				    m_lProgRange = 2;
				    if(this.m_pExCInfo != null)
				    {
					    // Example: 3 storage groups give 2 + 15 = 17 steps, a range of 0..1700.
					    m_lProgRange += (int)(this.m_pExCInfo.cSG) * 5; // Snapinfo & number of task steps < 5
				    }
                    progressStatus.SetRange( 0, this.m_lProgRange*PROGRESS_BASE_STEP );
			    }
            }
            catch (Exception ex) {
                if(ex != null)
                    ex = null;
            }
        }	// SetOperationProgessRange	

        // mark up mircrosoft itself that the job is started
        // perform some UI updates
        public void OperationStart()
        {
            // Switches the dialog to the running state: sets bOpInvoked, disables Start, changes
            // the caption to Cancel, starts the clock, resets the bar and sets its range.
            // buttonStart_Click calls it before the Start* request, so callbacks already find the
            // range and the Cancel caption. The dialog is brought to the front in finally.
            try
            {
                this.bOpInvoked = true;
                this.buttonStart.Enabled = false;
                this.buttonCancel.Text =  BUTTON_TEXT_STOP;

                // Start the clock
                m_timeStart = DateTime.Now;
                m_Clock.Interval = 1000;	// milli-seconds
                // The clock starts here, one tick per second, so the elapsed time counts from the
                // job start.
                m_Clock.Start();
                labelTime.Visible = true;
                labelTimeTitle.Visible = true;
                progressStatus.SetPos(0);

                // The range is set after SetPos(0), so the bar starts empty with the job's range.
                SetOperationProgessRange();

                // build: there is no way to add step delegate for below operation (should be solved)
                if( m_Agent.m_Data.m_bIsCCR && m_pBkInfo != null && m_pBkInfo.bDoCCRSecondary == true )
                {
                    // For a CCR secondary backup the first move is made by hand, from the heading
                    // row to the rename-old-folder row.
                    SetCurrentTaskStep(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_RENAME_OLDFOLDER);
                }
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
            finally
            {
                ActivateOperationsDlg();
            }
        }

        /// <summary>
        /// Starts the job. It closes the launching form when bIsInit is false, activates this
        /// dialog, checks the agent with ValidateISnapMgr and creates a new SMEAsyncAgent. Then, by
        /// m_nType, it calls OperationStart and the matching Start* method. A declined confirmation
        /// or a failed check returns before OperationStart, so the dialog stays in its not-running
        /// state. Any error is shown, and the dialog is activated again in finally.
        /// </summary>
        private void buttonStart_Click( object sender, EventArgs e )
        {
            try
            {
                try
                {
                    try
                    {
                        // With bIsInit false, the launching form is closed as soon as the job is
                        // started. With it true, the form stays open until this dialog closes.
                        if( m_Launch != null && bIsInit == false)        // if our dialog is the topmost invoker one
                        {
                            // close our dialog
                            m_Launch.Close();
                            m_Launch = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // do nothing
                        if(ex != null)
                            ex = null;
                    }
                }
                // invoke activation
                finally
                {
                    ActivateOperationsDlg();
                }

                // temporary handling for SnapManager
                if(!m_Agent.ValidateISnapMgr())
                {
                    SMEUICommon.Logger.Write(SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERISNO_1830"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));

                    MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERISN_1446"),
                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error );
                    return;
                }

                // A new agent for each press, given this dialog and the run timestamp.
                m_svrAsyncAgent = new SMEAsyncAgent( m_Agent, this, m_wszTime );

                // Linkage to the other two snapin dialog
                // originally start backup job in this span
                if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_BACKUP )
                {
                    OperationStart();  

                    // asynchrously start backup
                    m_svrAsyncAgent.StartBackup( m_pExInfo,m_pCheck, m_pBkInfo, m_bEseOnly, m_strRunCmdHost, m_strRunCmdPath, m_strRunCmdArgs, true);
                }
                else if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_RESTORE )
                {
			        // Nothing starts without a restore request from SetRestoreInData.
			        if(m_pRestoreIn == null)
                        return;

			        // A real point-in-time restore that is not to a recovery storage group needs a
			        // Yes; any other answer returns without starting.
			        if(       m_pRestoreIn.bPointToTime == true && 
                       m_pRestoreIn.bVerify == false && 
                       m_pRestoreIn.eRestoreType != EnumSMERestoreType.SME_RESTORE_TYPE_RSG &&
                       MessageBox.Show(
                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGAPOINTI_817") + 
                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_AREYOUSURETHAT_818"),
                                        SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                                        MessageBoxButtons.YesNo, 
                                        MessageBoxIcon.Warning) != DialogResult.Yes )
						        return;

                    // Forced off for restores started here, so the request is not treated as a
                    // DAG-internal call or a reseed.
                    m_pRestoreIn.bDAGInternalCall = false;
                    m_pRestoreIn.bReseed = false;

                    OperationStart();
			        // async invoke
                    m_svrAsyncAgent.StartRestore( m_pRestoreIn);
                }

                //REESEED SUPPORT
                else if(m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_RESEED)
                {
                    // Reseed starts without any confirmation.
                    OperationStart();
                    m_svrAsyncAgent.StartReseed(m_pRestoreIn);
                }
                else if( m_nType == SMEUICommon.SMEKeyStrings.TASK_TYPE_CONFIG )
                {
                    // Configuration needs the info from SetConfigureStructure. Without it, an
                    // error box is shown and nothing starts.
                    if(this.m_pExCInfo == null)
                    {
                        MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_INVALIDEXCHANG_1180"), 
                                         SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Error );
                        return;
                    }
                    // decide whether it is move to different location
                    bool bIsInPlace = true;

                    // database paths
                    for( uint i = 0; i < this.m_pExCInfo.cSG; i++ )
                    {
                        for( uint j = 0; j < this.m_pExCInfo.rgSG[i].cDatabase; j++ )
                        {
                            
                            // A database moves when both its current and new EDB paths, or both
                            // its STM paths, are valid and differ ignoring case; an invalid new
                            // path counts as no move. && binds tighter than ||, so each pair is
                            // tested on its own.
                            if(SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].rgDatabase[j].strEDB)  && 
                               SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].rgDatabase[j].strNewEDB)  && 
                               this.m_pExCInfo.rgSG[i].rgDatabase[j].strEDB.ToLower() != this.m_pExCInfo.rgSG[i].rgDatabase[j].strNewEDB.ToLower() ||
                               SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].rgDatabase[j].strSTM) && 
                               SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].rgDatabase[j].strNewSTM) && 
                               this.m_pExCInfo.rgSG[i].rgDatabase[j].strSTM.ToLower() != this.m_pExCInfo.rgSG[i].rgDatabase[j].strNewSTM.ToLower() )
                            {
                                bIsInPlace = false;
                                break;
                            }
                        }
                        // The log path and then the system path are checked next; each check is
                        // skipped once a move has been found.
                        if( bIsInPlace && 
                            SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].strLOG) && 
                            SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].strNewLOG) && 
                            this.m_pExCInfo.rgSG[i].strLOG.ToLower() != this.m_pExCInfo.rgSG[i].strNewLOG.ToLower() )
                            bIsInPlace = false;

                        if( bIsInPlace && 
                            SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].strSGSysPath) && 
                            SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSG[i].strSGNewSysPath) && 
                            this.m_pExCInfo.rgSG[i].strSGSysPath.ToLower() != this.m_pExCInfo.rgSG[i].strSGNewSysPath.ToLower() )
                            bIsInPlace = false;  
                    
                        if( bIsInPlace == true )
                        {
                            // The MTA database and run directories are compared the same way.
                            if( SMEUICommon.SMSTR.Valid(this.m_pExCInfo.strMtaDbDir) && 
                                SMEUICommon.SMSTR.Valid(this.m_pExCInfo.strNewMtaDbDir) && 
                                this.m_pExCInfo.strMtaDbDir.ToLower() != this.m_pExCInfo.strNewMtaDbDir.ToLower() ||  
                                SMEUICommon.SMSTR.Valid(this.m_pExCInfo.strMtaRunDir) && 
                                SMEUICommon.SMSTR.Valid(this.m_pExCInfo.strNewMtaRunDir) && 
                                this.m_pExCInfo.strMtaRunDir.ToLower() != this.m_pExCInfo.strNewMtaRunDir.ToLower() ) 
                                bIsInPlace = false;
                        }

                        if (bIsInPlace)
                        {
                            for (uint j = 0; j < this.m_pExCInfo.cSmtpVs; j++)
                            {
                                // Any valid new SMTP disk counts as a move.
                                if (SMEUICommon.SMSTR.Valid(this.m_pExCInfo.rgSmtpVS[j].strNewSmtpDisk))
                                {
                                    bIsInPlace = false;
                                    break;
                                }
                            }
                        }
                    }



                    if(!bIsInPlace)
                    {
                        // Moving anything needs a Yes; otherwise nothing starts.
                        if( MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGYOUARECH_1823"),  
                                             SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                             MessageBoxButtons.YesNo, 
                                             MessageBoxIcon.Question ) != DialogResult.Yes )
                            return;
                    }

                    OperationStart();

                    // m_pNotifyInfo comes from SetConfigureStructure.
                    m_svrAsyncAgent.StartConfig( m_pExCInfo,  m_pNotifyInfo );
                }

            }
            catch ( Exception ex )
            {
                MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOSTARTTH_1824") + 
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_554") +
                                 ex.Message, 
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error );
            }
            finally
            {
                ActivateOperationsDlg();
            }
        }

        /// <summary>
        /// Brings the dialog to the front. A disposed form is left alone, a call from another
        /// thread is re-posted with BeginInvoke, and any error, such as the form being disposed in
        /// between, is swallowed.
        /// </summary>
        public void ActivateOperationsDlg()
        {
            try
            {
                if( this.IsDisposed )
                {
                    return;
                }
                if (InvokeRequired)
                {
                    // work around for dialog diposing
                    this.BeginInvoke(new ActivateOperationsDlgDelegate(ActivateOperationsDlg));
                    return;
                }
                Activate();
            }
            catch (Exception ex)
            {
                if (ex != null)
                    ex = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Offers to reconnect to the host in m_Data.strExchHost after a failover. On Yes it asks
        /// m_Agent to connect again, clears m_bClusterFailover only on success and returns that
        /// result. On No it advises relaunching and returns false. Errors are shown and return
        /// false.
        /// </summary>
        public bool FailoverReInitSmeSrvr()
        {
            try
            {
                String strTitle = String.Empty;
                // The joined message is a format string with two placeholders, both filled with
                // the host name.
                strTitle = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1538") +
                    SMEStrings.StringTable.GetString("SMEUISNAPIN_DOYOUWANTTOREC_819"), 
                    m_Agent.m_Data.strExchHost, 
                    m_Agent.m_Data.strExchHost );

                if( MessageBox.Show( strTitle, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                    MessageBoxButtons.YesNo, 
                                    MessageBoxIcon.Question) == DialogResult.Yes )
                {
                    // Reconnects through the agent with all three options off and returns the
                    // result as it is.
                    bool bRemapSucc = m_Agent.ConnecttoExchangeServer(false, false, false);
                    if(bRemapSucc)
                        m_bClusterFailover = false;
                    return bRemapSucc;
                }
                else
                    MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_YOUSHOULDRELAU_1519"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"));
                return false;
            }
            catch ( Exception ex)
            {
                MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1825") +
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_555") + ex.Message, 
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                                 MessageBoxButtons.OK, 
                                 MessageBoxIcon.Error );
            }
            return false;
        }

        /// <summary>
        /// Uses the same caption test as OnClosing. With Close, it clears the active-operation
        /// mark, offers reconnection after a recorded failover, handles a recorded restore
        /// directory and closes. With Cancel, it asks for confirmation and then asks the running
        /// job to cancel. Other captions only show a message, and errors are shown in a box.
        /// </summary>
        private void buttonCancel_Click( object sender, EventArgs e )
        {
            try
            {
                String wszCanCel = this.buttonCancel.Text;

                if( wszCanCel == BUTTON_TEXT_CLOSE )
                {
                    // work around cursor properness
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    try 
                    {
                        // A failure to clear the mark is swallowed; the wait cursor is reset in
                        // finally.
                        SMEActiveOperations.SetInActive( this.m_Agent.m_strServer );
                    }
                    catch (Exception ex)
                    {
                        if(ex != null)
                            ex = null;
                    }
                    finally
                    {
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                    }
                    // check if we need reconnecting to failovered instance
                    if(this.m_bClusterFailover == true)
                    {
                        FailoverReInitSmeSrvr();
                    }

                    // Called on every close. It acts only when OnRestoreFailRenameSnapDir stored a
                    // valid directory, and it may also prompt for a reconnect.
                    FailoverRenameSnapInfoDir();

                    // Close runs OnClosing, which with the Close caption also closes m_Launch and
                    // sets it to null, so the check below normally finds nothing left to close.
                    Close();
                    try 
                    {
                        // if we are still the identifier of being the most high operation invocator
                        if( m_Launch != null && bIsInit == true && bOpInvoked)
                        {
                            // close it
                            m_Launch.Close();
                            m_Launch = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        if(ex != null)
                            ex = null;
                    }
                }
                else if( wszCanCel == BUTTON_TEXT_STOP )
                {
                    if( MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGITISNOT_820") +
                                         SMEStrings.StringTable.GetString("SMEUISNAPIN_AREYOUSURETHAT_821"),  
                                         SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), 
                                         MessageBoxButtons.YesNo, 
                                         MessageBoxIcon.Warning ) == DialogResult.Yes )
                    {
                        // The Cancel caption is set only after buttonStart_Click has created
                        // m_svrAsyncAgent, so the agent exists here. The request goes out only
                        // when it holds a server agent.
                        if(m_svrAsyncAgent.m_svrAgent != null)
                        {
                            // true when the job acknowledged the cancel request.
                            bool bCancelSucc = m_svrAsyncAgent.SetUserCancel();

                            // if the cancel was not acknowledged, simply close our dialog
                            if(!bCancelSucc)
                            {
                                Close();
                                
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_OPERATIONISNOT_822"), 
                                     SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041") );
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_THECANCELOPERAT_1826") +
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_556") + ex.Message,
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Corrects the snapinfo directory name recorded after a failed restore rename. It needs a
        /// valid m_wszVLDRestoredDir and a successful FailoverReInitSmeSrvr. It then splits the
        /// stored text into its first character and the rest, tells the user, and calls
        /// CorrectSnapInfoDirName on the server. Success shows a confirmation and returns; a failed
        /// call, or no ServiceProvider, shows fallback advice instead.
        /// </summary>
        public void FailoverRenameSnapInfoDir()
        {
            try
            {
                // Nothing happens unless a restore reported a directory.
                if(SMEUICommon.SMSTR.Valid(m_wszVLDRestoredDir))
                {
                    if(FailoverReInitSmeSrvr())
                    {
                        // focus on the drive portion
                        StringBuilder sb = new StringBuilder(2);
                        string wszNewDir = string.Empty;
                        // sb gets only the first character and wszNewDir the remaining text. For a
                        // stored value of "X1234", sb is "X" and wszNewDir is "1234".
                        sb.Append(m_wszVLDRestoredDir[0]);
                        string wszReverseName = m_wszVLDRestoredDir.Substring(1, m_wszVLDRestoredDir.Length - 1);
                        wszNewDir = wszReverseName;

                        // The message uses the first character twice and the rest once.
                        String wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERHAS_1537"), 
                            sb.ToString(), 
                            sb.ToString(),
                            wszNewDir );

                        MessageBox.Show( wszText, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041") );

                        // Without ServiceProvider the call is skipped and the fallback advice
                        // below is shown.
                        if(this.m_Agent.ServiceProvider != null)
                        {
                            string sMachine = m_Agent.m_strServer;
                            uint nStatus = 0;
                            try{
                                // Faults are mapped the same way as in the other service calls;
                                // only a status of 0 counts as success.
                                this.m_Agent.ServiceProvider.configure.CorrectSnapInfoDirName( sMachine, sb.ToString(), wszNewDir );
                            }
                            catch (System.ServiceModel.ProtocolException ex)
                            {
                                nStatus  = (uint)Marshal.GetHRForException(ex);
                            }
                            catch(FaultException<SmException> ex)
                            {
                                nStatus = (uint)ex.Detail.ErrorCode;
                            }
                            catch(FaultException ex)
                            {
                                nStatus = (uint)Marshal.GetHRForException(ex);
                            }
                            catch(Exception ex)
                            {
                                //if you are here, then all other exceptions are handled above. This is a generic fatal error.
                                nStatus = (uint) Marshal.GetHRForException(ex);
                            }

                            if(nStatus == 0)
                            {
                                MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_UPDATINGTHEFAI_1522"),
                                                SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Information);                       
                                return;
                            }
                        }

                        // default
                        MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOUPDATET_1827") +
                                         SMEStrings.StringTable.GetString("SMEUISNAPIN_THEMOSTRECENTB_823") + 
                                         SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASETRYTOUSE_824"), 
                                         SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                         MessageBoxButtons.OK,
                                         MessageBoxIcon.Information );
                    }
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( SMEStrings.StringTable.GetString("SMEUISNAPIN_FAILEDTOUPDATET_1828") +
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_557") + ex.Message,
                                 SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Error );
            }
            
        }	// FailoverRenameSnapInfoDir

        
        // store the backup job parameters
        public void SetDataStructure(   SmeExchangeInfo pExInfo,  bool[] pCheck, SmeBackupInfo  pBkInfo, 
                                        bool bEseOnly, String strRunCmdHost, String strRunCmdPath, String strRunCmdArgs)
        {
            // Stores the backup request. It must run before Load, because DisplayBackupParameter
            // reads m_pExInfo, m_pCheck and m_pBkInfo, and buttonStart_Click passes them all to
            // StartBackup.
            m_pExInfo = pExInfo;
            m_pCheck = pCheck;
            m_pBkInfo = pBkInfo;
            m_bEseOnly = bEseOnly;
            m_strRunCmdPath = strRunCmdPath;
            m_strRunCmdArgs = strRunCmdArgs;
            m_strRunCmdHost = strRunCmdHost;
        }


        // store the configuration job parameters
        public void SetConfigureStructure( SmeExchangeInfo pExInfo, SmeNotifyInfo pNotifyInfo, CONTROL_FILE_SECTION eSection, SmwCommonConfigure commConfig )
        {
            // Stores the configuration request. pExInfo must not be null, because its server name
            // is read at once.
            m_pExCInfo = pExInfo;
            m_strServer = m_pExCInfo.strServer;
            m_pNotifyInfo = pNotifyInfo;
            m_commConfig = commConfig;
            m_eSection = eSection;
        }

        /// <summary>
        /// Paint handler attached to panel1; it draws nothing.
        /// </summary>
        private void panel1_Paint( object sender, PaintEventArgs e )
        {

        }

        /// <summary>
        /// Asks the agent to split the selected groups into backup sub-jobs; m_pBkInfo goes by ref,
        /// so the agent may change it. Writes each set and its indented entries into the report,
        /// numbered from 1, and returns the number of sets. That count becomes m_nTotBkSet and
        /// sizes the task list and the progress range.
        /// </summary>
        public void GetBackupSetNumber( out int bkSubJobsCount )
        {
            List<List<string>> preview;

            // preview holds one list of entries per backup set.
            m_Agent.GetBackupSubJobs( out preview, ref m_pBkInfo, this.m_pCheck, this.m_pExInfo, true );
            int nBackupSet = 0;
            String strSubSet = String.Empty;
            foreach(List<string> subset in preview)
            {
                nBackupSet++;
                strSubSet = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPLIST0_1965"), nBackupSet);
                Text(strSubSet, 0);
                foreach(string one in subset) //sublist
                {
                    strSubSet = String.Format("    {0}", one);
                    Text(strSubSet, 0);
                }
                Text("", 0);
            }                      

            // One per list in preview, so 0 when the agent returns an empty preview.
            bkSubJobsCount = preview.Count;
        }

        //Reseed support
        public void ShowReseedTaskList()
        {
            {
                // One row per reseed step, numbered from 1, with the id at the same index as its
                // Tag.
                for(int i = 0; i < m_sTaskList.Count; i++)
                {
                    //
                    // Add the tasks
                    //
                    ListViewItem item = new ListViewItem( "", 3 );
                    listTasks.Items.Insert(i, item);
                    item.Tag = m_ulTaskList[i];
                    string wszTask = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1181"), i + 1, m_sTaskList[i]);
                    item.SubItems.Add(wszTask);
                }

            }
        }
        public void BuildReseedTaskList()
        {
            // A fixed sequence of fifteen names, followed below by fifteen ids in the same order,
            // so ShowReseedTaskList can pair them by index.
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_PREPARE);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_GET_SNAPINFO);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_RMV_ADD_DBCOPY);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_TEST_BKLOGS);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_TEST_AFTERWARD_NONPIT);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_TEST_LIVELOGS_NONPIT);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_SNAPSHOT_LOGS);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_VSS_START);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_VSS_GATHER);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_VSS_PRE);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_SNAPRESTORE);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_COPY_LOG_VSS);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_VSS_POST);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_COPY_XTRALOGS_REMOTE);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESEED_DONE);
                   
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_PREPARE);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_GET_SNAPINFO);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_RMV_ADD_DBCOPY);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_TEST_BKLOGS);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_TEST_AFTERWARD_NONPIT);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_TEST_LIVELOGS_NONPIT);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_SNAPSHOT_LOGS);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_VSS_START);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_VSS_GATHER);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_VSS_PRE);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_SNAPRESTORE);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_COPY_LOG_VSS);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_VSS_POST);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_COPY_XTRALOGS_REMOTE);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESEED_VSS_POST);
            
        }

        /// <summary>
        /// Writes the reseed description: server, the first entry of strDatabaseNameList, snapshot
        /// name, the localized run timestamp and fixed notes. m_pRestoreIn must have been set
        /// through SetReeedStructure.
        /// </summary>
        public void DisplayReseedParameter()
        {
            String wszText;
            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESEEDSERVER0_4208"), // "Server = [{0}]",
                    this.m_pRestoreIn.bstrServer );
            Text( wszText, 0 );

            // Only the first database name is shown, so the list must hold at least one entry.
            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESEEDDB_4209"), // "Database to be reseeded: [{0}]",
                                     this.m_pRestoreIn.strDatabaseNameList[0] );
            Text( wszText, 0 );

            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESEEDSNAPSHO_4210"), // "Snapshot copy name = [{0}]",
                                     this.m_pRestoreIn.strRstrSnapshotName );
            Text( wszText, 0 );
            Text( "", 0 );

            Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESEEDTIMEST_4211"), 0 ); // "Timestamp:"
            // The timestamp is localized from m_wszTime.
            Text(SMEStrings.StringTable.Localize_timestamp(m_wszTime), 0);
            Text( "", 0 );

            Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOG_4212"), 0 );
            Text( "", 0 );

            Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEPHYSICALINT_4213"), 0 ); //"The physical integrity of the data in the database will also be checked." );
        }


        public void ShowRestoreTaskList()
        {
            {
                int i = 0;
                // Rows follow the order BuildRestoreTaskList produced, numbered from 1, each
                // tagged with the id at the same index.
                for(i = 0; i < m_sTaskList.Count; i++)
                {
                    //
                    // Add the tasks
                    //
                    ListViewItem item = new ListViewItem( "", 3 );
                    this.listTasks.Items.Insert( i, item );
                    item.Tag = this.m_ulTaskList[ i ];
                    String wszTask = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_TASK01_1181"), 
                                                                i + 1, 
                                                            m_sTaskList[i]);
                    item.SubItems.Add(wszTask);
                }

            }
        }

        /// <summary>
        /// Builds the restore or test-restore steps from m_pRestoreIn, the agent's m_bVSS and
        /// m_bExchange55 flags, m_rgSGInfo and the truncated-log set. Names and ids are added in
        /// matching order, so each row pairs them by index. Some ids are shared by several names:
        /// the copy-log id serves the VSS and non-VSS copy steps, and the prepare and done ids
        /// serve both real and test restores.
        /// </summary>
        public void BuildRestoreTaskList()
        {
            
            if(m_pRestoreIn.bVerify == true)
                m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_TEST_RESTORE_PREPARE);
            else
                m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_PREPARE);

            // no matter test or restore, we always need input snapinfo, and dismount the store
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_GET_SNAPINFO);
            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_DISMOUNT_STORE);
            
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_PREPARE);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_GET_SNAPINFO);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_DISMOUNT_STORE);

            // For a real point-in-time VSS restore the log snapshot is taken early. The
            // normal-restore branch below skips it in that case, so the step appears only once.
            if(!m_pRestoreIn.bVerify && m_Agent.m_Data.m_bVSS && m_pRestoreIn.bPointToTime)
            {
                // doing snapshot has to before trying to mount database to test restore
                m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_SNAPSHOT_LOGS);
                m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_SNAPSHOT_LOGS);
            }

            // Backup checks add the log test. The later-log and live-log tests are added only when
            // the restore is not point-in-time, and database verification unless bFastCheck is
            // set.
            if(m_pRestoreIn.bCheckBackup == true)
            {
                m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_TEST_BKLOGS);
                m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_TEST_BKLOGS);

                if(!m_pRestoreIn.bPointToTime)
                {
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_TEST_AFTERWARD_NONPIT);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_TEST_AFTERWARD_NONPIT);

                    // The live-log test applies only to normal restores, not to recovery or
                    // alternate targets.
                    if(m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_NORMAL)
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_TEST_LIVELOGS_NONPIT);
                        m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_TEST_LIVELOGS_NONPIT);
                    }
                }

                // Exhaustive database verification is added unless the fast check is chosen.
                if(!m_pRestoreIn.bFastCheck)
                {
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_VERIFY_DB);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_VERIFY_DB);
                }
            }

            // The ESE check step is added only when it runs and is not overridden, matching the
            // progress range in SetOperationProgessRange.
            if(m_pRestoreIn.bRunEse && !m_pRestoreIn.bOverrideEse)
            {       
                m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_ESEFILE);
                m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_ESEFILE);        
            }

            // Everything below is left out of a test restore.
            if(!m_pRestoreIn.bVerify)
            {
                // we did this step before take the snapshot, because we need to test the restore on the original volume
                // for db level, it will be done by the service during do the snapshoting
                if(m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_NORMAL)
                {
                    // here is a special case for database level restore under VSS base,
                    // in this case, we do not to do snapshot, because snapshot do not get
                    // restored, in another case, we need to do the snapshot 
                    if(!(m_Agent.m_Data.m_bVSS && m_pRestoreIn.bPointToTime))
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_SNAPSHOT_LOGS);
                        m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_SNAPSHOT_LOGS);
                    }
                }

                // Non-VSS restores get prepare (named by version), an optional snap restore or
                // archive snapshot, copy and update, then the point-in-time or truncated-log step,
                // then the ESE start step.
                if(!m_Agent.m_Data.m_bVSS)
                {
                    if(m_Agent.m_Data.m_bExchange55 == false )
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_PREPARE_DB_98);
                    }
                    else
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_PREPARE_DB_97);
                    }

                    // The same prepare id whatever the version-specific name.
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_PREPARE_DB);

                    if(m_pRestoreIn.bArcMode == false && m_pRestoreIn.bSingleMailbox == false )
		            {
			            // A snap restore step only for a normal, non-MSCS restore of a whole group
			            // (not arc mode, not single mailbox); m_rgSGInfo must be set.
			            if(m_rgSGInfo.bMSCS == false && m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_NORMAL)
			            {
                            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_SNAPRESTORE);
                            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_SNAPRESTORE);
			            }
		            }
		            else
		            {
                        // Arc mode without single mailbox gets the archive snapshot step instead.
                        if(m_pRestoreIn.bSingleMailbox == false)
                        {
                            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_SNAPSHOT_ARCH);
                            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_SNAPSHOT_ARCH);
                        }
		            }

                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_COPY_LOG);
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_UPDATE_DB);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_COPY_LOG);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_UPDATE_DB);
                    // Point-in-time restores delete files; otherwise truncated logs are copied
                    // when there are any.
                    if(m_pRestoreIn.bPointToTime)
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_DELFILE_PIT);
                        m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_DELFILE_PIT);
                    }
                    else if(this.m_rgTruncateLogInfo != null && this.m_rgTruncateLogInfo.cwTruncateLogs > 0)
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_COPY_TRUNCATED_NONPIT);
                        m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_COPY_TRUNCATED_NONPIT);
                    }

                    if(m_Agent.m_Data.m_bExchange55 == false )
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_START_ESE98);
                    }
                    else
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_START_ESE97);
                    }
                    // One ESE start id for both version names.
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_START_ESE);
                }
                else   
                {
                    // VSS restores get start, gather and pre-restore, then the same snap restore
                    // choice, point-in-time cleanup, log copy, truncated logs, post-restore and an
                    // optional mount.
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_VSS_START);
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_VSS_GATHER);
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_VSS_PRE_RESTORE);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_VSS_START);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_VSS_GATHER);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_VSS_PRE_RESTORE);
                    
                    // across nodes cases have to be treated in a seperate call...
                    if(m_pRestoreIn.bArcMode == false && m_pRestoreIn.bSingleMailbox == false )
		            {
			            if(m_rgSGInfo.bMSCS == false && m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_NORMAL)
			            {
                            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_SNAPRESTORE);
                            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_SNAPRESTORE);
			            }
		            }
		            else
		            {
                        if(m_pRestoreIn.bSingleMailbox == false)
                        {
                            m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_SNAPSHOT_ARCH);
                            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_SNAPSHOT_ARCH);
                        }
		            }

                    if( m_pRestoreIn.bPointToTime == true )
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_DELFILE_PIT);
                        m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_DELFILE_PIT);
                    }

                    // log copy involks backup restore dlls, because copying log operation only modifies log files not database files
                    // basically, all vss require consistency includes database and log
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_COPY_LOG_VSS);
                    // Shares the non-VSS copy-log id, so the same step report lands on this row.
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_COPY_LOG);

                    if( m_pRestoreIn.bPointToTime == false && 
                        this.m_rgTruncateLogInfo != null &&
                        this.m_rgTruncateLogInfo.cwTruncateLogs > 0 )
                    {
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_COPY_TRUNCATED_NONPIT);
                        m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_COPY_TRUNCATED_NONPIT);
                    }

                    // Post-restore always follows the log steps in a VSS restore.
                    m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_VSS_POST_RESTORE);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_VSS_POST_RESTORE);

                    // do not mount for database level restore when not passing /mountdb switch
                    if(m_pRestoreIn.bMount)
                    {
                        // The mount step is added only when bMount is set.
                        m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_VSS_MOUNT);
                        m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_VSS_MOUNT);
                    }
                }
            }

            if(!m_pRestoreIn.bVerify)
            {
                m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_DONE);
            }
            else
            {
                m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_RESTORE_TEST_DONE);
            }
            // One done id for both real and test restores; only the shown name differs.
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_RESTORE_DONE);
        }

        /// <summary>
        /// Writes the restore description: test or not, special modes, destinations for recovery,
        /// alternate and non-Exchange-location targets, server, group, snapshot, database count and
        /// names, point-in-time, test, log check, verification and ESE options. Databases come from
        /// m_rgSGInfo when cDBs is 0 and from the request's name list otherwise, so
        /// SetRestoreStructure and SetRestoreInData must have run.
        /// </summary>
        public void DisplayRestoreParameter()
        {
            String wszText;

            // Adds a test marker to the heading only when bVerify is set.
            String wszTestorNot = this.m_pRestoreIn.bVerify == true ? SMEStrings.StringTable.GetString("SMEUISNAPIN_TEST_1927") : "";
            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_N0RESTOREJOBDE_1962"), 
                                     wszTestorNot);
            Text( wszText, 0 );

            if( m_pRestoreIn.bArcMode )
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREFROMUNM_1963"), 0 ); //"This is a restore from unmirrored backup taken on the Primary node");

            if(m_pRestoreIn.bSingleMailbox)
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREFORMAILBOX_3114"), 0 );
            }

            if( m_pRestoreIn.bUseRemoteBackup )
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREREMOTE_3115"), 0 );
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEARCHIVEDBAC_825"), 0 );
            }

            if( m_pRestoreIn.bReHomeMailBox ) 
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_USERACCOUNTSAS_826"), 0 );	//"This is part of an Exchange 5.5 to 2000 migration."

            try
            {
                // The destination lines sit in their own try, so an error there is swallowed and
                // the rest of the description is still written.
                if(this.m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_RSG)
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORETORECOVERY_3116") ); 
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RECOVERYSTORAG_1182") + this.m_pRestoreIn.strTargetSGName);					//"Destination Storage group:%s"
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_DESTINATIONEXC_1183") + this.m_pRestoreIn.strTargetExchangeName);			//"Destination Exchange server:%s"
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RECOVERYSTORAGEDELETED_3117") );
                }
                else if(this.m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_ALTERNATE_LOCATION)
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISARESTORE_827"));		 //"This is a restore to an Alternate Exchange Server:"
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1184") + this.m_pRestoreIn.strTargetSGName);					//"Destination Storage group:%s"
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_DESTINATIONEXC_1185") + this.m_pRestoreIn.strTargetExchangeName);			//"Destination Exchange server:%s"
                    Text("\n");
                }
                else if(this.m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_NON_EXCHANGE_LOCATION)
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISARESTORE_3118") ); 
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_DESTINATIONEXC_1186") + this.m_pRestoreIn.strTargetExchangeName);				//"Destination Exchange server:%s"
                    Text("\n");
                }
            }
            catch (Exception ex)
            {
                if(ex != null)
                    ex = null;
            }
            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORESERVER0_1187"), 
                                     m_pRestoreIn.bstrServer );
            Text( wszText, 0 );

            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORESTORAGE_1188"), 
                                     m_rgSGInfo.strSGName);
            Text( wszText, 0 );

            // Rehoming shows the destination group when one is given.
            if( m_pRestoreIn.bReHomeMailBox == true && !String.IsNullOrEmpty(this.m_pRestoreIn.strTargetSGName))
            {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_STORAGEGROUP_1184") + this.m_pRestoreIn.strTargetSGName);					//"Destination Storage group:%s"
            }

            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORESNAPSHO_828"), 
                                     m_strSnapShotName);
            Text( wszText, 0 );

            // cDBs 0 means the whole group; the count then comes from m_rgSGInfo.cDatabase.
            if( m_pRestoreIn.cDBs == 0 )
            {
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORETOTAL0D_1189"), 
                                         m_rgSGInfo.cDatabase);
            } 
            else 
            {
                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORETOTAL0D_1190"), 
                                         m_pRestoreIn.cDBs);
            }
            Text( wszText, 0 );

            wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREINAN0SY_829"), 
                                     (m_rgSGInfo.bMSCS == true) ? SMEStrings.StringTable.GetString("SMEUISNAPIN_MSCS_1191") : SMEStrings.StringTable.GetString("SMEUISNAPIN_NONMSCS_1192"));
            Text( wszText, 0 );
            Text( "", 0 );

            Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTORETIMESTA_1193"), 0 );
            Text(SMEStrings.StringTable.Localize_timestamp(m_wszTime), 0);
            Text( "", 0 );

            // Database list, numbered from 1; cDBs 0 lists every database of m_rgSGInfo.
            if( m_pRestoreIn.cDBs == 0 )
            {
                for( uint i = 0; i < m_rgSGInfo.cDatabase; i++ )
                {
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREDATABAS_1194"), 
                                             i + 1, 
                                             m_rgSGInfo.rgDatabase[i].strDatabaseDisplayName);
                    Text( wszText, 0 );
                }
            } 
            else 
            {
                for( uint i = 0; i < m_pRestoreIn.cDBs; i++ )
                {
                    wszText = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREDATABAS_1195"), 
				                            i + 1, 
				                            m_pRestoreIn.strDatabaseNameList[i]);
                    Text(wszText, 0);

                    // EDB paths are printed only when the list is non-empty, and the list is read
                    // at the same index as the name.
                    if (m_pRestoreIn.strEDBPathList != null && m_pRestoreIn.strEDBPathList.Length > 0)
                    {
		                wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_EDBFILEPATH_274") + ": " + 
				                         m_pRestoreIn.strEDBPathList[i] );

		                Text(wszText, 0);
                    }
                    
                }
                // for ese recovery
                if(m_pRestoreIn.strNewLogPath != null && m_pRestoreIn.strNewLogPath.Length > 0)
                {
					wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_LOGPATH_271") + ": " + 
						                     m_pRestoreIn.strNewLogPath );

		            Text(wszText, 0 );
                }
            }

            // Point-in-time, recovery-group and normal restores each get one explanatory line.
            if( m_pRestoreIn.bPointToTime )
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISAPOINTIN_3104") + 
                      SMEStrings.StringTable.GetString("SMEUISNAPIN_ALLDATAAFTERTH_830"), 0 );
            }
            else if(m_pRestoreIn.eRestoreType == EnumSMERestoreType.SME_RESTORE_TYPE_RSG)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISAPOINTIN_3105"), 0);
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISNOTAPOIN_879"), 0 );
            }

            // The recovery point line needs a point-in-time restore and both a log name and a
            // creation time that are non-empty.
            if( m_pRestoreIn.bPointToTime && 
                m_pRestoreIn.strRPLogName != null && m_pRestoreIn.strRPLogName != String.Empty && 
                m_pRestoreIn.strRPLogCreateTime != null && m_pRestoreIn.strRPLogCreateTime != String.Empty)
            {
                Text(string.Format("{0}{1} ({2})", SMEStrings.StringTable.GetString("SMEUISNAPIN_RECOVERYPOINT_1196"), 
                                                   m_pRestoreIn.strRPLogCreateTime, 
                                                   m_pRestoreIn.strRPLogName));
            }

            // The live-log line is added only for a test that also checks current logs.
            if( m_pRestoreIn.bVerify == true ) 
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISATESTLOG_3102"), 0 );
                if( m_pRestoreIn.bCheckCurrLog)
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_CURRENTLIVELOG_3103"), 0);
                }
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISNOTATEST_3108"), 0);
            }

            if (m_pRestoreIn.bCheckBackup == true) 
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOG_3106"), 0 );
            }
            else
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_TRANSACTIONLOGNOT_3107"), 0);
            }

            if( m_pRestoreIn.bFastCheck == false )
            {
                    
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_EXHAUSTIVEVERI_831"), 0 );

            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_EXHAUSTIVEVERI_832"), 0 );
            }

            // When the ESE check runs, the override flag prints a warning; otherwise the host and
            // destination-verification lines follow.
            if( m_pRestoreIn.bRunEse == true)
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_PHYSICALINTEGRITY_3109"), 0 );
                if( m_pRestoreIn.bOverrideEse == true)
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_WARNINGDATABAS_833"), 0 );
                }
                else
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THESNAPSHOTWIL_834"), 0 );
                    wszText = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEVERIFICATIO_835"), 
                                                m_pRestoreIn.bstrEsePC );
                    Text( wszText, 0 );

                    if(this.m_pRestoreIn.bRunVerifOnDest == true)
                    {
                        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_INTEGRITYVERIF_1494"), 0 );
                    }
                    
                }
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THESNAPSHOTHAS_836"), 0 );
            }

        }
        /// <summary>
        /// Adds the remote backup lines. Nothing is written without m_pBkInfo, the retention type
        /// appears only for remote backup or remote verification, and errors are swallowed.
        /// </summary>
        public void DisplayArchivalParameters()
        {
            try
            {
                if(this.m_pBkInfo == null)
                    return;

                if(m_pBkInfo.bRemoteBackup)
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEBACKUPSWILL_837") ); 
                }
                if(this.m_pBkInfo.bDoRemoteBkOnCCRSecondary == true)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_REMGAPARCHIVED_4147"));
                }
                if( m_pBkInfo.bVerifyOnRemoteBackup )
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEARCHIVEDBAC_838") ); 
                }
                // The retention type text comes from RemoteRetentionType and is closed with a
                // bracket.
                if(m_pBkInfo.bRemoteBackup || m_pBkInfo.bVerifyOnRemoteBackup)
                {
                    String wszText = SMEUICommon.SMESvrAgentBase.RemoteRetentionType(m_pBkInfo.remoteRetentType);
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_REMOTERETENTIO_1197") + wszText + "]" );
                }
            }
            catch (Exception ex)
            {
                if(ex != null)
                {
                    ex = null;
                }
            }
        }
        /// <summary>
        /// DAG lines: active-only or passive-only, the target server (the text differs when
        /// bDoCCRSecondary is set), and the activation preference when it is above 0. Errors,
        /// including a null target server name, are swallowed and end the list.
        /// </summary>
        public void DisplayDAGParameters()
        {
            try
            {
                if(this.m_pBkInfo.bActiveDBOnly)
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_ACTIVEDB_992"));

                if(this.m_pBkInfo.bPassiveDBOnly)
                    Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_PASSIVEDB_993"));

                if(m_pBkInfo.strBackupTargetServer.Length > 0)
                {
                    string strText;
                    if(!this.m_pBkInfo.bDoCCRSecondary)
                    {
                        strText = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_DBONTARGETSERVER_994"), m_pBkInfo.strBackupTargetServer);
                    }
                    else
                    {
                        strText = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_DBONTARGETSERVER_994_1"), m_pBkInfo.strBackupTargetServer);
                    }
                    Text(strText);
                }

                // A value of 0 or below prints no preference line.
                if(this.m_pBkInfo.nBackOnActivationPreference > 0)
                {
                    String strText = string.Format(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUP_DBONPREFERENCE_995"), this.m_pBkInfo.nBackOnActivationPreference);
                    Text(strText);
                }
            }
            catch(Exception ex)
            {
                if(ex != null)
                    ex = null;
            }

        }
        /// <summary>
        /// Copy-database retention: whether it counts in numbers or days, the keep value, and the
        /// nodes it applies to, joined with commas, so nodes A and B give "A,B". Two blank lines
        /// close the section.
        /// </summary>
        public void DisplayRemoteCopyBackupRetentionParameters()
        {
            string wszText = string.Empty;
            wszText = m_pBkInfo.bDAGSecondaryDelExcess == true ? SMEStrings.StringTable.GetString("SMEUISNAPIN_INNUMBERS_1320") : SMEStrings.StringTable.GetString("SMEUISNAPIN_INDAYS_1319");
            Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_REMCPBKDEL_4143") + wszText); 
            // delete old/excessive copy-database backups
            if(!m_pBkInfo.bDAGSecondaryDelExcess)
            {
                wszText = SMEStrings.StringTable.GetString("SMEUISNAPIN_REMCPBKDELDAYS_4144");        // "Keep copy-database oldest/newest backups in days:"       
            }
            else
            {
                wszText = SMEStrings.StringTable.GetString("SMEUISNAPIN_REMCPBKDELEXS_4145");         // "Keep copy-database latest backups in number:"
            }
            try
            {
                // A failure to format the keep value is swallowed and the line is left out.
                Text(wszText + m_pBkInfo.fDAGSecondaryKeep.ToString());
            }
            catch
            {
            }

            // remote hosts that applied to
            if(m_pBkInfo.cDAGSecondary > 0 && m_pBkInfo.rgDAGSecondaryNode != null)
            {
                wszText = string.Empty;
                foreach(string x in m_pBkInfo.rgDAGSecondaryNode)
                {
                    // A comma is added only once something is already in the text, so none leads
                    // the list.
                    if(!string.IsNullOrEmpty(wszText))
                    {
                        wszText += ",";
                    }
                    wszText += x;
                }
                if(!string.IsNullOrEmpty(wszText))
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_REMCPBKDELHOST_4146") + wszText);
                }
            }
            Text(""); Text("");
        }

        /// <summary>
        /// Writes the backup or verification description and, along the way, builds m_sTaskList and
        /// m_ulTaskList and sets m_nSG, m_nTotBkSet and m_lProgRange. Verification-only jobs return
        /// early with five steps that ShowBackupTaskList repeats per group. Normal backups register
        /// their steps in execution order, shaped by FRP, VSS, ESE checks and deletion, ending with
        /// the done step that the step search relies on.
        /// </summary>
        public void DisplayBackupParameter()
        {
            Text( "", 0 );

            String strFormat = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_0OVERALLJOBDES_1961"),  
                                             m_bEseOnly ? SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATION_1917") : SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUP_1918"));
            Text( strFormat ,0);

            strFormat = String.Format(  SMEStrings.StringTable.GetString("SMEUISNAPIN_0SERVER1_1198"),
                                        m_bEseOnly == true ? "" : SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUP_1199"), 
                                        m_pExInfo.strServer);
            Text( strFormat , 0);

            // j numbers the selected groups from 1; afterwards j - 1 is their count.
            int j = 1;
            int nDBTotal = 0;
            for( ulong i = 0; i < m_pExInfo.cSG; i++ )
            {
                if( m_pCheck[i] == true )
                {
                    strFormat = String.Format(  SMEStrings.StringTable.GetString("SMEUISNAPIN_0STORAGEGROUP1_1200"),  
                                                m_bEseOnly == true ? SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFY_1201") : SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUP_1202"),
                                                j, 
                                                m_pExInfo.rgSG[i].strSGName);
                    Text( strFormat , 0);

                    strFormat = String.Format(  SMEStrings.StringTable.GetString("SMEUISNAPIN_THEREARE0DATAB_1203"), 
                                                m_pExInfo.rgSG[i].cDatabase);
                    Text( strFormat , 0);

                    j++;
                    // nDBTotal sums the databases of selected groups only and weighs the progress
                    // range.
                    nDBTotal += m_pExInfo.rgSG[i].cDatabase;
                }
            }
            // Number of selected groups, used for the verification blocks and the range.
            m_nSG = j - 1;

            Text( "", 0 );

            if( m_pBkInfo.bFRPBackup )
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTYPEFREQ_1204"), 0 );	//"This is a backup of type Frequent");
            }

            {
                String[] typeArray = { SMEStrings.StringTable.GetString("SMEUISNAPIN_STANDARD_3056"),  // "Standard", 
                                       SMEStrings.StringTable.GetString("SMEUISNAPIN_DAILY_3035"),  // "Daily", 
                                       SMEStrings.StringTable.GetString("SMEUISNAPIN_WEEKLY_3079"),  // "Weekly", 
                                       SMEStrings.StringTable.GetString("SMEUISNAPIN_ALL_3080"), };// "All" };

                EnumRetentionType[] typeFlagArray = { EnumRetentionType.RetentNormal,
                                                      EnumRetentionType.RetentDaily,
                                                      EnumRetentionType.RetentWeekly,
                                                       EnumRetentionType.RetentAll};
                // Only an exact match writes the management type line; other retention types print
                // nothing here.
                for(int i = 0 ; i < 4 ; i++ )
                {
                    if( m_pBkInfo.retentType == typeFlagArray[i] )
                    {
                            strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPMANAGEME_1215"), // Backup Management Type = [{0}]
                                                   typeArray[i] );
                            Text( strFormat, 0 );
		                    break;
                    }
                }
            }

            if(m_pBkInfo.eBackupType == EnumBackupType.FullBackup)
            {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTYPEFULL_4135"), 0);
            }
            else if(m_pBkInfo.eBackupType == EnumBackupType.CopyBackup)
            {
                Text(SMEStrings.StringTable.GetString("SMEPSSNAPIN_BACKUPTYPECOPY_4136"), 0);
            }

            // Verification-only jobs describe the keep count, host, destination verification and
            // throttling, then build their own steps and range.
            if( m_bEseOnly == true ) 
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THISISANOPERAT_839"), 0 );  

                strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEMOST0RECENT_1079"),  
                                                m_pBkInfo.fKeep);
                Text( strFormat, 0 );
                strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEVERIFICATIO_840"), 
                                                m_pBkInfo.strEseComputer);

                Text( strFormat, 0 );

                if(this.m_pBkInfo.bRunVerifOnDest == true)
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_INTEGRITYVERIF_1494"), 0 );
                }

	            // The throttling lines depend on m_VerData; the pause value is shown only when
	            // throttling is enabled.
	            if( m_Agent.m_VerData.m_bEseUtilThrottlingEnabled ) 
	            {
                    strFormat = SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATIONTH_841");		// "Verification throttling enabled:"
                    Text( strFormat, 0 );
                    strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_PAUSETHROTTLE1_1216"),  
                                                m_Agent.m_VerData.m_nEseUtilThrottling);
                }
                else
                {
                    strFormat = SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATIONTH_842");		// "Verification throttling disabled"
                }
                Text( strFormat ,0);
 
                // After the DAG lines, the range is 3 steps per database plus 3 per group, times
                // fKeep. 4 databases, 2 groups and fKeep 3 give (12 + 6) * 3 = 54 steps.
                if( m_pExInfo.bDAG == true )
                {
                    this.DisplayDAGParameters();
                }

                // to demostrate verification progress
                m_lProgRange = (3 * nDBTotal); // (1 * nDBTotal) --db header validation (exchange 2007 & fellows); 
	                                           //(1 * nDBTotal) -- snapshot preparation
	                                           // (1 * nDBTotal) -- database verification
                m_lProgRange += (3 * m_nSG);   // temporary count:  (1 * m_nSG) -- snap info creation
	                                           //		 (1 * m_nSG) -- delete log snapinfo
	                                           //		 (1 * m_nSG) -- delete snap volumes
                m_lProgRange *= (int)m_pBkInfo.fKeep; // verification times needed for this verification job
                
                //ese file only
                this.m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_ESEFILE_QUERY_INFO);
                // The five verification steps, with mount at index 1 and done last.
                // SetEsefileOnlyTaskStep assumes this layout when it resets the rows after mount.
                this.m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_ESEFILE_MOUNT);
                this.m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_ESEFILE_RUN);
                this.m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_ESEFILE_DISMOUNT);
                this.m_sTaskList.Add(SMEUICommon.SMEKeyStrings.TASK_ESEFILE_DONE);

                this.m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_QUERY_INFO);
                this.m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_MOUNT);
                this.m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_RUN);
                this.m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_DISMOUNT);
                this.m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_ESEFILE_DONE);

                // Returning here skips the backup-only description and steps.
                return;
            }

            if(m_pBkInfo.bUseRecent)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPWILLUSE_3110"), 0);
            }
            else
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTIMESTAMP_3111"), 0);
            }

            // bNoBackTruncateLog or bFRPBackup selects one pair of full or copy messages,
            // otherwise the other pair. A backup type other than full or copy prints neither.
            if(m_pBkInfo.bNoBackTruncateLog || m_pBkInfo.bFRPBackup)
            {
                if(m_pBkInfo.eBackupType == EnumBackupType.FullBackup)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTRANSACT_843"), 0);
                }
                else if(m_pBkInfo.eBackupType == EnumBackupType.CopyBackup)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTRANSACTION_4162"), 0);
                }
            }
            else
            {
                if(this.m_pBkInfo.eBackupType == EnumBackupType.FullBackup)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTRANSACT_844"), 0);
                }
                else if(this.m_pBkInfo.eBackupType == EnumBackupType.CopyBackup)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPTRANSACTION_4163"), 0);
                }
            }
            // Printed as given; a null directory formats as an empty value.
            strFormat = String.Format(SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATIONMO_845"), m_pBkInfo.strMountPointDir);
            Text( strFormat, 0 );

            if(m_pBkInfo.bUpdateMirror)
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_UPDATESNAPMIRR_1513"), 0 ); 

            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_NOSNAPMIRRORUP_1533"), 0 ); 

            }

            // command to run after the operation
            if( m_strRunCmdHost != null && m_strRunCmdHost != String.Empty && 
                m_strRunCmdPath != null && m_strRunCmdPath != String.Empty )
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RUNCOMMANDAFTE_1217"), 0 );
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RUNCOMMANDHOST_1218"), 0 );
                Text( m_strRunCmdHost, 0 );
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_COMMANDPATH_1219"), 0 );
                Text( m_strRunCmdPath, 0 );
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_COMMANDARGUMEN_1220"), 0 );
                Text( m_strRunCmdArgs, 0 );
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RUNCOMMANDAFTE_1221"), 0 );
            }
            Text( "", 0 );

            DisplayArchivalParameters();

            if( m_pExInfo.bDAG == true )
            {
                this.DisplayDAGParameters();
            }

            // Copy-database lines appear only on CCR or DAG systems, for a non-verification backup
            // run on the secondary. The retention lines also need a keep value above 0.
            if( m_Agent.m_Data.m_bIsCCR || m_Agent.m_Data.m_bDAG )
            {
                if( !m_bEseOnly && m_pBkInfo.bDoCCRSecondary )
                {
                    Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_ACOPYDATABASEB_1078"), 0 );
                    if( m_pBkInfo.fDAGSecondaryKeep > 0 )
                    {
                        DisplayRemoteCopyBackupRetentionParameters();
                    }
                }
            }

            // Sets m_nTotBkSet, which the task list and the range below depend on.
            GetBackupSetNumber( out m_nTotBkSet );

            // add after check policy can work
            m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_CHECK_LICENSE);
            // The license check is always index 0.
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_CHECK_LICENSE);

            

            // Frequent (FRP) backups leave out the rename steps, which shifts every later index;
            // ShowBackupTaskList takes its secondary rename row from index 1.
            if(!this.m_pBkInfo.bFRPBackup)
            {
                m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_RENAME_OLDFOLDER);
                m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_RENAME_OLDSNAPSHOT);

                m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_RENAME_OLDFOLDER);
                m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_RENAME_OLDSNAPSHOT);
            }

            m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_CREATE_SNAPINFO);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_CREATE_SNAPINFO);


            // Non-VSS backups list ESE start, header, snapshot, truncate and log snapinfo steps.
            // VSS backups list start, gather, add volume and snapshot. FRP backups list a single
            // start step in both cases.
            if( m_Agent.m_Data.m_bVSS == false )
            {
                if(m_pBkInfo.bFRPBackup)
                {
                    m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_FRP_START);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_FRP_START);
                }
                else
                {
				    m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_START_ESE98 );
                    m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_DATABASE_HEADER);
				    m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_SNAPSHOT_DB);
                    m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_BKTRUNCATE_LOGS_98);

			        m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_START_ESE);
                    m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DATABASE_HEADER);
                    m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_SNAPSHOT_DB);
				    m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_BKTRUNCATE_LOGS);

                    m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_BK_LOGSNAPINFO); // need to double check the file existence depends on the invoke end
				    m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_BK_LOGSNAPINFO);
                }
            }
            else
            {
                if( m_pBkInfo.bFRPBackup )
                {
                    m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_FRP_START);

                    m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_FRP_START);
                }
                else
                {
					m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_VSS_START);
					m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_VSS_GATHER);
					m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_VSS_ADDVOLUME);
					m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_VSS_SNAPSHOT);

					m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_VSS_START);
					m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_VSS_GATHER);
					m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_VSS_ADDVOLUME);
					m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_VSS_SNAPSHOT);


                }

            }

            
            int nItemPerSG;
            int nItemPerDB;

            if( m_Agent.m_Data.m_bVSS == false )
            {
                // Weights for the progress range; ESE checking and deletion add to them below.
                nItemPerSG = 10; // Items per SG  = LOG TRUNCATE, SNAPSHOT TIMESTAMP, NOT DONE, DONE, MOUNTPOINTS, BACKUP SNAPINFO, DELETE LOG SNAPINFO, DELETE OLD BACKUP, DELETE OLD SNAP INFO, DELETE OLD SNAP VOL
                nItemPerDB = 3;  // Items per DB  = ESE start, DB HEADER, Snapshot of database
            }
            else
            {
                nItemPerSG = 6; // 6 = TIMESTAMP, NOT DONE, DONE, MOUNTPOINTS, DELETE OLD BACKUP, DELETE OLD SNAP VOL
                nItemPerDB = 0; // Nothing is done per database other than db header validation which is folded under tidrvm.dll
            }
            // ESE checking adds its step, the verification host and throttling lines, and raises
            // both weights.
            if( m_pBkInfo.bRunEse )
            {
				m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_ESEFILE);
				m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_ESEFILE);

                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THESNAPSHOTWIL_846"), 0 );
                strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEVERIFICATIO_847"),
                                                m_pBkInfo.strEseComputer);
                Text( strFormat, 0 );

                if(this.m_pBkInfo.bRunVerifOnDest)
                {
                    Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_INTEGRITYVERIF_1494"), 0);
                }

	            if(m_Agent.m_VerData.m_bEseUtilThrottlingEnabled) 
	            {
                    strFormat = SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATIONTH_848");		// "Verification throttling enabled:"
                    Text( strFormat, 0 );
                    strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_PAUSETHROTTLE1_1222"),  
                                                m_Agent.m_VerData.m_nEseUtilThrottling);
                }
                else
                {
                    strFormat = SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFICATIONTH_849");		// "Verification throttling disabled"
                }
                Text( strFormat ,0);

                // ESE checking adds one more unit per database and three per group.
                nItemPerDB += 1; // Items per DB: 1 more for psrvctl
                nItemPerSG += 3; // Items per SG: psrvctl, log validation, register 
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_THESNAPSHOTWIL_850"), 0 );
                            // "The snapshot will not be copied or checked for ESE consistency" );
            }
            // Log ESE checking changes only the report, not the steps or the range.
            if(m_pBkInfo.bRunLogEse)
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEBACKEDUPTRA_851"), 0 ); 
                                    //"The backed-up transaction log files will also be tested for ESE consistency");
            }
            else
            {
                Text(SMEStrings.StringTable.GetString("SMEUISNAPIN_THEBACKEDUPTRA_852"), 0);
                                    // "The backed-up transaction log files will not be tested for ESE consistency");
            }
			
            // addtional step to mark log snapinfo as committed if not done by db level 
		    if(m_Agent.m_Data.m_bVSS == true)
		    {
                // VSS backups add the log snapinfo step here, after the ESE step; non-VSS backups
                // added it earlier.
                m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_BK_LOGSNAPINFO);
			    m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_BK_LOGSNAPINFO);
		    }
            // Deletion adds two steps, a line about how much is kept, the LUN-level consistency or
            // log retention line, and two per-group weight units.
            if( m_pBkInfo.bDel == true )
            {
                m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_DELETE_LOGSNAPINFO);
                m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_DELETE_OLDBACKUP);

                m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DELETE_LOGSNAPINFO);
                m_ulTaskList.Add( SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DELETE_OLDBACKUP);

                // bDelExcess keeps a number of snapshots (fKeep as a whole number); otherwise
                // fKeep is a time span in days.
                if( m_pBkInfo.bDelExcess )
                {
                    strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEOLDESTSNAPS_853"), 
                                                 (int)m_pBkInfo.fKeep);
                    Text( strFormat, 0 );
                }
                else
                {
                    float f1 = 0;			// days
                    float f2 = 0;				// hours
                    float f3 = 0;				// minutes
                    float f4 = 0;				// seconds

                    // fKeep in days is split by repeated Mod calls, each remainder scaled to the
                    // next unit (×24, ×60, ×60). The shorter message is used when minutes and
                    // seconds are both 0.
                    float f = SMHelper.SMHelper.Mod( m_pBkInfo.fKeep, out f1 );
                    float ftemp2 = SMHelper.SMHelper.Mod( f * 24, out f2 );
                    float ftemp3 = SMHelper.SMHelper.Mod( ftemp2 * 60, out f3 );
                    float ftemp4 = SMHelper.SMHelper.Mod( ftemp3 * 60, out f4 );

                    if( f3 == 0 && f4 == 0 )
                    {
                        strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEOLDESTSNAPS_854"), 
                                                 f1, 
                                                 f2 );
                    }
                    else
                    {
                        strFormat = String.Format( SMEStrings.StringTable.GetString("SMEUISNAPIN_THEOLDESTSNAPS_855"),
                                                 f1, 
                                                 f2, 
                                                 f3, 
                                                 f4 );
                    }

                    Text( strFormat, 0 );
                }

               
		        // bNewUtm prints the LUN-level consistency window, as a count when bUtmDays is
		        // false or as days split like fKeep. Otherwise bDelLogFiles picks one of two log
		        // retention lines.
		        if( m_pBkInfo.bNewUtm )
		        {
			        if( !m_pBkInfo.bUtmDays )
                    {
                        strFormat = String.Format( SMEStrings.StringTable.GetString("SMEPSSNAPIN_THELATESTSNAPS_4124"), 
												(int)(m_pBkInfo.fUtmKeep) ); 
					        //"The latest # snapshots will have LUN-level consistency");
				        Text(strFormat, 0);
                    }
			        else
			        {
				        float f1 = 0;
				        float f2 = 0;
				        float f3 = 0;
				        float f4 = 0;
                        float f = SMHelper.SMHelper.Mod(m_pBkInfo.fUtmKeep, out f1);

					    float ftemp2 = SMHelper.SMHelper.Mod(f*24, out f2);
					    float ftemp3 = SMHelper.SMHelper.Mod(ftemp2*60, out f3);
					    float ftemp4 = SMHelper.SMHelper.Mod(ftemp3*60, out f4);

					    if( f3 == 0 && f4 == 0 )
					    {
						    strFormat = String.Format( SMEStrings.StringTable.GetString("SMEPSSNAPIN_THELATESTSNAPS_4125"),
										     f1, f2); 
						        // "The latest %d days %d hours worth of snapshots will have LUN-level consistency");
						    Text( strFormat, 0 );
					    }
					    else
					    {
						    strFormat = String.Format( SMEStrings.StringTable.GetString("SMEPSSNAPIN_THELATESTSNAPS_4126"),
												    f1, f2, f3, f4 ); 
						    Text(strFormat,0 );
					    }
				
				    }
			
		        } 
		        else if( m_pBkInfo.bDelLogFiles )
			        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RETAINUPTOMINU_1080") , 0);
		        else
			        Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_RETAINUPTOMINU_1081"), 0 );
			        // ("This backup will be retain upto %d minutes worth of transaction logs - during truncating logs" );

                nItemPerSG += 2; // Items per SG: delete log snapinfo, delete old backup
            }
            else
            {
                Text( SMEStrings.StringTable.GetString("SMEUISNAPIN_NOOLDERBACKUPS_856"), 0 );
            }

            // Done is always last, which lets SetCurrentTaskStep jump to it.
            m_sTaskList.Add( SMEUICommon.SMEKeyStrings.TASK_BACKUP_DONE);
            m_ulTaskList.Add(SMEUICommon.SMEKeyStrings.TASKID_BACKUP_DONE);

             
            // Example, non-VSS with ESE checks and deletion: nItemPerSG is 10 + 3 + 2 = 15 and
            // nItemPerDB is 3 + 1 = 4. With 2 groups, 5 databases and 1 set this gives 30 + 20,
            // then +2 for deletion, +11 for non-VSS and +2 at the end, 65 steps.
            this.m_lProgRange = (nItemPerSG * m_nSG) + ( nItemPerDB * nDBTotal);

            if(m_pBkInfo.bDel)
            {
                // Two more steps per backup set when old backups are deleted.
                this.m_lProgRange += 2 * this.m_nTotBkSet;
            }


            if( m_Agent.m_Data.m_bVSS == false )
            {
                // Each backup set adds 11 steps without VSS and 27 with VSS.
                this.m_lProgRange += (11 * this.m_nTotBkSet ); // Weigh ESE higher, since it does much more, as compared to Items per SG
            }
            else
            {
                this.m_lProgRange += (27 * this.m_nTotBkSet ); // a lot more computation
            }
            
            // because the job is done, add additional step count
            this.m_lProgRange += 2;
        }	// DisplayBackupParameter

        /// <summary>
        /// Appends one report line.
        /// </summary>
        public void Text( String strText )
        {
            Text( strText, 0 );
        }

        /// <summary>
        /// Appends text to the report and scrolls to it. Null text is ignored and errors are
        /// swallowed. Select is called on the form after each append.
        /// </summary>
        public void Text( String strText, int dwType )
        {
            try
            {
                if( strText == null )
                    return;

                // Append text to the text control
                textReport.AppendText( strText );
                // Type 100 is the only one that adds no newline, so the next text continues the
                // same line.
                if( dwType != 100 )
                    textReport.AppendText( "\n" );

                // Scroll to bottom of the screen
                textReport.ScrollToCaret();

                // Refresh the display
                Select();
            }
            catch (Exception ex)
            {
                if(ex != null) ex = null;
            }
        }

        public void SetRestoreInData( SmeRestoreStorageGroupInfo pRestoreIn, String strSnapShotName )
        {
            // Restore request and snapshot name, needed before Load by BuildRestoreTaskList and
            // DisplayRestoreParameter.
            m_pRestoreIn = pRestoreIn;
            m_strSnapShotName = strSnapShotName;
        }
        public void SetRestoreStructure( SmeStorageGroupInfo rgSGInfo, SmeBackupLogInfo rgLogInfo, SmeTruncatedLogInfoSet rgTruncateLogInfo)
        {
            // Group info, log info and truncated-log set, read while building the restore list and
            // the report.
            m_rgSGInfo = rgSGInfo;
            m_rgLogInfo = rgLogInfo;
            this.m_rgTruncateLogInfo = rgTruncateLogInfo;
        }

        //REESEED SUPPORT
        public void SetReeedStructure(SmeRestoreStorageGroupInfo pRestoreIn)
        {
            // Reseed reuses the restore request field; DisplayReseedParameter and StartReseed read
            // it.
            this.m_pRestoreIn = pRestoreIn;
        }
        protected override void Dispose( bool disposing )
        {
            // Releases the components container, which owns the image list, only on explicit
            // disposal, then lets the base form release its controls.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEStatusDlg));
            this.tableStatus = new System.Windows.Forms.TableLayoutPanel();
            this.tabStatus = new System.Windows.Forms.TabControl();
            this.tabTasks = new System.Windows.Forms.TabPage();
            this.listTasks = new System.Windows.Forms.ListView();
            this.columnStatus = new System.Windows.Forms.ColumnHeader();
            this.columnTasks = new System.Windows.Forms.ColumnHeader();
            this.imageStatus = new System.Windows.Forms.ImageList(this.components);
            this.tabReports = new System.Windows.Forms.TabPage();
            this.textReport = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelTime = new System.Windows.Forms.Label();
            this.labelTimeTitle = new System.Windows.Forms.Label();
            this.progressStatus = new SMEProgressCtrl();
            this.tableStatus.SuspendLayout();
            this.tabStatus.SuspendLayout();
            this.tabTasks.SuspendLayout();
            this.tabReports.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableStatus
            // 
            resources.ApplyResources(this.tableStatus, "tableStatus");
            this.tableStatus.Controls.Add(this.tabStatus, 0, 1);
            this.tableStatus.Controls.Add(this.panel1, 0, 3);
            this.tableStatus.Controls.Add(this.panel2, 0, 0);
            this.tableStatus.Controls.Add(this.progressStatus, 0, 2);
            this.tableStatus.Name = "tableStatus";
            // 
            // tabStatus
            // 
            this.tabStatus.Controls.Add(this.tabTasks);
            this.tabStatus.Controls.Add(this.tabReports);
            resources.ApplyResources(this.tabStatus, "tabStatus");
            this.tabStatus.MinimumSize = new System.Drawing.Size(598, 351);
            this.tabStatus.Name = "tabStatus";
            this.tabStatus.SelectedIndex = 0;
            this.tabStatus.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            // 
            // tabTasks
            // 
            this.tabTasks.Controls.Add(this.listTasks);
            resources.ApplyResources(this.tabTasks, "tabTasks");
            this.tabTasks.Name = "tabTasks";
            this.tabTasks.UseVisualStyleBackColor = true;
            // 
            // listTasks
            // 
            this.listTasks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnStatus,
            this.columnTasks});
            resources.ApplyResources(this.listTasks, "listTasks");
            this.listTasks.GridLines = true;
            this.listTasks.LargeImageList = this.imageStatus;
            this.listTasks.Name = "listTasks";
            this.listTasks.SmallImageList = this.imageStatus;
            this.listTasks.UseCompatibleStateImageBehavior = false;
            this.listTasks.View = System.Windows.Forms.View.Details;
            // 
            // columnStatus
            // 
            resources.ApplyResources(this.columnStatus, "columnStatus");
            // 
            // columnTasks
            // 
            resources.ApplyResources(this.columnTasks, "columnTasks");
            // 
            // imageStatus
            // 
            this.imageStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageStatus.ImageStream")));
            this.imageStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageStatus.Images.SetKeyName(0, "ok_icon.ico");
            this.imageStatus.Images.SetKeyName(1, "curr_ico.ico");
            this.imageStatus.Images.SetKeyName(2, "cancel_i.ico");
            // 
            // tabReports
            // 
            this.tabReports.Controls.Add(this.textReport);
            resources.ApplyResources(this.tabReports, "tabReports");
            this.tabReports.Name = "tabReports";
            this.tabReports.UseVisualStyleBackColor = true;
            // 
            // textReport
            // 
            this.textReport.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.textReport, "textReport");
            this.textReport.Name = "textReport";
            this.textReport.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonStart);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonPrint);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonPrint
            // 
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelTime);
            this.panel2.Controls.Add(this.labelTimeTitle);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // labelTime
            // 
            resources.ApplyResources(this.labelTime, "labelTime");
            this.labelTime.Name = "labelTime";
            // 
            // labelTimeTitle
            // 
            resources.ApplyResources(this.labelTimeTitle, "labelTimeTitle");
            this.labelTimeTitle.Name = "labelTimeTitle";
            // 
            // progressStatus
            // 
            this.progressStatus.ForeColor = System.Drawing.Color.Green;
            resources.ApplyResources(this.progressStatus, "progressStatus");
            this.progressStatus.Name = "progressStatus";
            this.progressStatus.Step = 1;
            // 
            // SMEStatusDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SMEStatusDlg";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.SMEStatusDlg_Load);
            this.tableStatus.ResumeLayout(false);
            this.tabStatus.ResumeLayout(false);
            this.tabTasks.ResumeLayout(false);
            this.tabReports.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
