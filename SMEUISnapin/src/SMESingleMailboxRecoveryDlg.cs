/*
 * Lets the user pick one database of a storage group, mounts that database's snapshot (and, if
 * asked, a transaction log snapshot) through a restore service, launches SMBR.exe on the mounted
 * files, and can dismount everything afterwards. On load, LoadData fills the database list from
 * Exchange information that is cached or fetched through GetExchangeInfo. The start button checks
 * the selection, resolves an agent for the local host and finds the matching database info before
 * handing off to the background worker. The worker mounts snapshots, records each mount in
 * m_ctrlRst.m_SMBRMount, builds the paths and runs SMBR.exe; the completion handler then closes
 * the dialog. Callers must set txtSGName, m_ctrlRst, m_smbrWorkingDirectory, m_backupServer,
 * m_strSnapInfoPath and the snapshot name before the form loads.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Runtime;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Windows.Forms;
using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;
using SMEStrings;

namespace SMEUISnapin
{
	public partial class SMESingleMailboxRecoveryDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// When true, RunSMBRProcess waits for SMBR.exe to exit and DoWork then offers to dismount;
		/// when false, both steps are skipped. No shown code changes it from true.
		/// </summary>
		private bool m_bAutoCleanupEnabled = true;

		public SMEAgent m_Agent;
		public SMEAgent m_targetServerAgent;
		public SMERestoreCtrl m_ctrlRst;

		/// <summary>
		/// Must be non-empty and end with one extra character, because RunSMBRProcess drops the
		/// last character. For example, "C:\Prog\" gives "C:\Prog" and then the file name
		/// "C:\Prog\SMBR.exe".
		/// </summary>
		public string m_smbrWorkingDirectory;
		public string m_targetServer;
		public string m_backupServer;

		public bool m_bRemoteBackup;
		/// <summary>
		/// DoWork overwrites this for remote backups with the version read from m_lstDetails. A
		/// value of 0 leaves the version out of mount error messages.
		/// </summary>
		public int m_nBackupVersion;
		public string m_strLogPath;	//Path of Transaction Logs on source backup server
		public string m_strSnapInfoPath; //Location of Snapinfo on the source backup server
		public Dictionary<string, string> m_lstDetails = new Dictionary<string, string>();	//Attributes of backup/snapshot
		public bool m_bPITOnly;
		public SnapTag m_tagSnap;

		public SmeExchangeInfo m_pExInfo;
		public SmeStorageGroupInfo m_SgInfo;
		public SmeDatabaseInfo m_DbInfo;
		public SmeLunList m_pVldList;

		private bool m_bInitFailed;
		/// <summary>
		/// Mirrors the checkbox through its CheckedChanged handler and starts false, so logs are
		/// used only after the user ticks the box.
		/// </summary>
		private bool m_bUseTransactionLog;
		private string m_strDbSnapShot;
		private string m_strDbLun;
		private string m_strLogSnapShot;
		private string m_strLogLun;
		
		/// <summary>
		/// Set only after a log snapshot mounts successfully, so cleanup dismounts logs only in
		/// that case.
		/// </summary>
		private bool m_bMountLogs;
		private string m_strDbMount;
		private string m_strLogMount;
		private string m_strSelectedDbName;

		/// <summary>
		/// The progress bar stays hidden with its marquee stopped until a recovery starts. The
		/// parameterless constructor below leaves m_Agent unset, so a caller using it must assign
		/// m_Agent before the form loads.
		/// </summary>
		public SMESingleMailboxRecoveryDlg(SMEAgent agent)
		{
			InitializeComponent();
			m_Agent = agent;
			this.progressBar1.Visible = false;
			progressBar1.MarqueeAnimationSpeed = 0;
		}

		public SMESingleMailboxRecoveryDlg()
		{
			StringTable.InitializeCulture(null);
			InitializeComponent();
		}

		/// <summary>
		/// Clicks are ignored while the worker is running, so only one recovery runs per dialog.
		/// </summary>
		private void btnStartSMBR_Click(object sender, EventArgs e)
		{
			if (backgroundWorker1.IsBusy)
			{
				return;
			}
			if (this.cbxDatabase.SelectedItem == null)
			{
				string strNoDb = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_952"), m_Agent.m_strServer);
				MessageBox.Show(
					strNoDb,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return;
			}
			this.progressBar1.Visible = true;
			progressBar1.MarqueeAnimationSpeed = 30;

      // Verify that the target server is not remote
      // If it is, create a remote servier proxy service for calling SMBR
      // functions instead of local agent-based services.
			m_strDbSnapShot = this.txtSnapShotName.Text;
			// The combo holds display names, so the database is later found by matching
			// strDatabaseDisplayName.
			m_strSelectedDbName = this.cbxDatabase.SelectedItem.ToString();

      // Service calls go to the agent of the machine running this dialog. If its host name
      // differs, ignoring case, from the provider's server, an agent is taken from
      // SMEAgentFactory, or created, connected and registered there so later runs reuse it.
      m_targetServer = Dns.GetHostName();
      m_targetServerAgent = m_ctrlRst.m_Provider.m_svrSME;
      if( m_targetServer.ToLower() != m_ctrlRst.m_Provider.m_svrSME.m_strServer.ToLower() )
      {
        m_targetServerAgent = SMEAgentFactory.GetAgent(m_targetServer);
        if( m_targetServerAgent == null )
        {
          m_targetServerAgent = new SMEAgent(m_targetServer);
          if( m_targetServerAgent != null )
          {
            m_targetServerAgent.ConnecttoServerEx(m_targetServer);
            SMEAgentFactory.InsertAgent(m_targetServer, m_targetServerAgent);
          }
          else
          {
            m_targetServerAgent = m_ctrlRst.m_Provider.m_svrSME;
          }
        }
      }

			// m_SgInfo is set only when LoadData found a storage group named as in txtSGName. The
			// first database whose display name matches is used.
			if (m_SgInfo != null)
			{
				foreach (SmeDatabaseInfo dbInfo in m_SgInfo.rgDatabase)
				{
					if (dbInfo.strDatabaseDisplayName == m_strSelectedDbName)
					{
						m_DbInfo = dbInfo;
						break;
					}
				}
			}
			else
			{
				string str = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_952"), m_Agent.m_strServer);
				MessageBox.Show(
					str,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return;
			}

			if (m_DbInfo != null)
			{
				// The EDB disk is the LUN passed to MountSnapshot and the prefix stripped when the
				// EDB path is rebuilt.
				m_strDbLun = m_DbInfo.strEDBDisk;
			}
			else
			{
				string str = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_952"), m_Agent.m_strServer);
				MessageBox.Show(
					str,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return;
			}
			// Mounting and running SMBR.exe happen off the UI thread; RunWorkerCompleted closes
			// the dialog whatever path DoWork takes.
			backgroundWorker1.RunWorkerAsync();
		}	//btnStartSMBR_Click

		/// <summary>
		/// Strips the retention tag from the snapshot name and asks the target agent's restore
		/// service to mount it; strMounted receives the mount path. A fault that carries
		/// SmException gives its error code directly, and other exceptions are turned into an
		/// HRESULT. The generic fault must be caught before FaultException, which it derives from.
		/// On failure a message lists the snapshot, server and LUN.
		/// </summary>
		public uint MountSnapshot(
			string strServer,
			string strLun,
			string strSnapShot,
			bool bDataSetBackup,
			string strDataSet,
			int nBackupVersion,
			string strSnapInfoPath,
			out string strMounted)
		{
			uint hr = 0;
			strMounted = "";
			string strmSnapshotName = GetSnapshotName(strSnapShot);

			if (m_SgInfo == null)
			{
				string str = string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_952"), m_Agent.m_strServer);
				MessageBox.Show(
					str,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return hr; 
			}

			string strErrMsg = "";
			try
			{
        m_targetServerAgent.ServiceProvider.restore.MountSnapshot(strServer, strLun, strmSnapshotName, bDataSetBackup, strDataSet, nBackupVersion, strSnapInfoPath, out strMounted);
			}
			catch (System.ServiceModel.ProtocolException e)
			{
				hr = (uint)Marshal.GetHRForException(e);
				strErrMsg = e.Message;
			}
			catch (FaultException<SmException> nssEx)
			{
				hr = (uint)nssEx.Detail.ErrorCode;
				strErrMsg = nssEx.Message;
			}
			catch (FaultException fe)
			{
				hr = (uint)Marshal.GetHRForException(fe);
				strErrMsg = fe.Message;
			}
			catch (Exception e)
			{
				hr = (uint)Marshal.GetHRForException(e);
				strErrMsg = e.Message;
			}
			if (SMEHResults.FAILED(hr))
			{
				string strMessage = StringTable.GetString("SMEUISNAPIN_SMBR_FAILED_TO_MOUNT_SNAPSHOT_3042");
				// The backup version is shown only when nonzero; the HRESULT is shown in
				// hexadecimal.
				if (nBackupVersion != 0)
				{
					strMessage = strMessage + 
						"\n Snapshot: " + strmSnapshotName + 
						"\n Server: " + strServer + 
						"\n Lun: " + strLun + 
						"\n BackupVersion: " + nBackupVersion + 
						"\nhr=0x" + hr.ToString("X") +
						" " + strErrMsg;
				}
				else
				{
					strMessage = strMessage + 
						"\n Snapshot: " + strmSnapshotName + 
						"\n Server: " + strServer + 
						"\n Lun: " + strLun + 
						"\nhr=0x" + hr.ToString("X") +
						" " + strErrMsg;
				}
				MessageBox.Show(
					strMessage,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
          MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
			}

			return hr;
		}	//MountSnapshot

		/// <summary>
		/// Uses the same error mapping as MountSnapshot. When the exception gave no text, the
		/// description is looked up from the HRESULT, so the message always has a reason.
		/// </summary>
		public uint DismountSnapshot(string mountPath, string strSnapShot)
		{
			uint hr = 0;
			string strErrMsg = "";
			string strmSnapshotName = GetSnapshotName(strSnapShot);

			try
			{
				m_targetServerAgent.ServiceProvider.restore.DismountSnapshot(mountPath, strmSnapshotName);
			}
			catch (System.ServiceModel.ProtocolException e)
			{
				hr = (uint)Marshal.GetHRForException(e);
				strErrMsg = e.Message;
			}
			catch (FaultException<SmException> nssEx)
			{
				hr = (uint)nssEx.Detail.ErrorCode;
				strErrMsg = nssEx.Message;
			}
			catch (FaultException fe)
			{
				hr = (uint)Marshal.GetHRForException(fe);
				strErrMsg = fe.Message;
			}
			catch (Exception e)
			{
				hr = (uint)Marshal.GetHRForException(e);
				strErrMsg = e.Message;
			}
			if (SMEHResults.FAILED(hr))
			{
				// An SmException fault may carry only a code, and in that case strErrMsg stays
				// empty.
				if (strErrMsg == "")
				{
					strErrMsg = SmeErrors.GetErrorDescription((int)hr);
				}

				string strMsg =
					StringTable.GetString("SMEUISNAPIN_SMBR_FAILED_TO_DISMOUNT_SNAPSHOT_3043") +
					"Mount: " + mountPath +
					"\nSnapshot: " + strmSnapshotName +
					"\n\n\nhr=0x" + hr.ToString("X") +
					" " + strErrMsg;

				MessageBox.Show(
					strMsg,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
			}

			return hr;
		}	//DismountSnapshot

		/// <summary>
		/// Arguments start empty and each part is added only if non-empty. For example, edbPath
		/// "F:\DB\a.edb" with logPath "G:\Logs" gives ` "F:\DB\a.edb"  -l "G:\Logs" `, and an empty
		/// logPath drops the -l part.
		/// </summary>
		private void RunSMBRProcess(string edbPath, string logPath)
		{
			try
			{
				System.Diagnostics.Process process = new System.Diagnostics.Process();
				string workingDirectory = m_smbrWorkingDirectory.Remove(m_smbrWorkingDirectory.Length - 1, 1);
				process.StartInfo.WorkingDirectory = workingDirectory;
				process.StartInfo.FileName = process.StartInfo.WorkingDirectory + @"\" + "SMBR.exe";

				if (edbPath.Length != 0)
				{
					process.StartInfo.Arguments = process.StartInfo.Arguments + " \"" + edbPath + "\" ";
				}
				if (logPath.Length != 0)
				{
					process.StartInfo.Arguments = process.StartInfo.Arguments + " -l " + '\"' + logPath + "\" ";
				}

				process.StartInfo.UseShellExecute = false;
				process.StartInfo.RedirectStandardOutput = false;
				process.StartInfo.RedirectStandardError = true;
				process.Start();

        // Waiting here holds the cleanup prompt in DoWork back until SMBR.exe has exited.
        if (m_bAutoCleanupEnabled)
        {
				  process.WaitForExit();
				  process.Close();
        }
			}
			catch (Exception se)
			{
				MessageBox.Show(
					StringTable.GetString("SMEUISNAPIN_SMBR_ERROR_INVOKE_3041") + se.Message,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				// After this return, DoWork still carries on to the cleanup prompt.
				Invoke((MethodInvoker)Close); // on the dialog's own thread: this runs on the worker
				return;
			}
		}	//RunSMBRProcess

		/// <summary>
		/// Errors from LoadData are reported, but the dialog stays open.
		/// </summary>
		private void SMESingleMailboxRecoveryDlg_Load(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				LoadData();
			}
			catch (Exception se)
			{
				MessageBox.Show(
					StringTable.GetString("SMEUISNAPIN_SMBR_ERROR_INVOKE_3041") + se.Message,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				return;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}	//SMESingleMailboxRecoveryDlg_Load

		/// <summary>
		/// Uses the cached m_pExInfo, then the agent's copy, and only then queries the server. The
		/// storage group is found by exact name from txtSGName, and its databases fill the combo in
		/// order. If no group matched or it has no databases, the list is empty and setting
		/// SelectedIndex to 0 throws ArgumentOutOfRangeException, which the Load handler reports.
		/// </summary>
		public void LoadData()
		{
			if (m_pExInfo == null)
			{
				m_pExInfo = m_Agent.m_pExInfo;
				if (m_pExInfo == null)
				{
					GetExchangeInfo();
				}
			}

			if (m_pExInfo != null)
			{
				string strSGName = txtSGName.Text;
				for (int i = 0; i < m_pExInfo.cSG; i++)
				{
					SmeStorageGroupInfo sgInfo = m_pExInfo.rgSG[i];
					if (sgInfo.strSGName == strSGName)
					{
						m_SgInfo = sgInfo;
						foreach (SmeDatabaseInfo dbInfo in sgInfo.rgDatabase)
						{
							cbxDatabase.Items.Add(dbInfo.strDatabaseDisplayName);
						}
						break;
					}
				}
				cbxDatabase.SelectedIndex = 0;
			}
		}	//LoadData

		/// <summary>
		/// Cuts the name at each retention tag found, then trims it. Every search runs on the
		/// original string, so the last tag checked wins. For example, "snapA (Daily)" becomes
		/// "snapA", and "snapA (Daily) (Hourly)" is cut at "(Daily)", giving "snapA".
		/// </summary>
		private string GetSnapshotName(string snapDisplayName)
		{
			string snapName = snapDisplayName;

			int nHourly = snapDisplayName.IndexOf("(Hourly)");
			if (nHourly >= 0)
			{
				snapName = snapDisplayName.Remove(nHourly);
			}
			int nDaily = snapDisplayName.IndexOf("(Daily)");
			if (nDaily >= 0)
			{
				snapName = snapDisplayName.Remove(nDaily);
			}
			int nWeekly = snapDisplayName.IndexOf("(Weekly)");
			if (nWeekly >= 0)
			{
				snapName = snapDisplayName.Remove(nWeekly);
			}
			int nMonthly = snapDisplayName.IndexOf("(Monthly)");
			if (nMonthly >= 0)
			{
				snapName = snapDisplayName.Remove(nMonthly);
			}
			int nUnlimited = snapDisplayName.IndexOf("(Unlimited)");
			if (nUnlimited >= 0)
			{
				snapName = snapDisplayName.Remove(nUnlimited);
			}
			return snapName.Trim();
		}	//GetSnapshotName

		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			uint hr = 0;
			try
			{
				//Get attributes of remote snapshot
        if (m_bRemoteBackup)
				{
					// For remote backups, the snapshot attributes are read into m_lstDetails and
					// the backup version is taken from the entry under a localized key. A missing
					// key or a value that is not a number throws and becomes a failure HRESULT
					// here.
					try
					{
						m_ctrlRst.m_Provider.GetSnapInfo(m_strSnapInfoPath, m_bPITOnly, m_backupServer, m_tagSnap, m_lstDetails);
						string strVersion = m_lstDetails[StringTable.GetString("SMEUISNAPIN_DATASETBACKUPV_3088")];
						m_nBackupVersion = Convert.ToInt32(strVersion);
					}
					catch(System.ServiceModel.ProtocolException protoEx)
					{
						hr = (uint)Marshal.GetHRForException(protoEx);
					}
					catch (FaultException<SmException> nssEx)
					{
						hr = (uint)nssEx.Detail.ErrorCode;
					}
					catch (FaultException fe)
					{
						hr = (uint)Marshal.GetHRForException(fe);
					}
					catch (Exception ex)
					{
						hr = (uint)Marshal.GetHRForException(ex);
					}
					if (SMEHResults.FAILED(hr))
					{
						MessageBox.Show(
							string.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_952"), m_backupServer) + SmeErrors.GetErrorDescription((int)hr),
							StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Hand);
						// Returning here still triggers RunWorkerCompleted, which closes the
						// dialog.
						return;
					}
				}
				hr = 0;
				//Mounting database snapshot
				hr = MountSnapshot(m_backupServer, m_strDbLun, m_strDbSnapShot, m_bRemoteBackup, m_SgInfo.strDataSet, m_nBackupVersion, m_strSnapInfoPath, out m_strDbMount);
				
				if (SMEHResults.FAILED(hr))
				{
					// MountSnapshot has already shown the error.
					return;
				}
        // The mount is recorded and saved at once, before SMBR.exe runs, so it stays on record
        // even if later steps fail.
        m_ctrlRst.m_SMBRMount.Add(m_strDbMount, m_strDbSnapShot);
				m_ctrlRst.m_SMBRMount.Serialize();

				//Formulate the edb file path
				string edbPath = m_DbInfo.strEDB;
				// Replaces the original disk prefix with the mount path. A one-letter disk "E"
				// with "E:\DB\a.edb" loses one character, giving ":\DB\a.edb"; mount "F" then
				// gives "F:\DB\a.edb", while a longer mount such as "C:\Mnt" also drops the colon
				// and gives "C:\Mnt\DB\a.edb". A mount-point disk "C:\Mp\" keeps its last
				// backslash, giving "\DB\a.edb", and with mount "F" a colon is put back, giving
				// "F:\DB\a.edb".
				if (m_DbInfo.strEDBDisk.Length == 1)
				{
					if (m_strDbMount.Length == 1)
					{
						edbPath = edbPath.Remove(0, m_DbInfo.strEDBDisk.Length);
					}
					else
					{
						edbPath = edbPath.Remove(0, m_DbInfo.strEDBDisk.Length + 1);
					}
				}
				else
				{
					if (m_strDbMount.Length == 1)
					{
						edbPath = ":" + edbPath.Remove(0, m_DbInfo.strEDBDisk.Length - 1);
					}
					else
					{
						edbPath = edbPath.Remove(0, m_DbInfo.strEDBDisk.Length - 1);
					}
				}

				edbPath = m_strDbMount + edbPath;
				
				string logPath = "";
				if (m_bUseTransactionLog)
				{	//Check for local availablity of transaction logs
					// Looks for a "Logs" folder beside the SnapInfo path: "S:\SnapInfo\SG1" gives
					// "S:\SnapInfo\Logs". A path with no backslash is checked unchanged.
					logPath = m_strSnapInfoPath;

			   		int	index = logPath.LastIndexOf('\\');
					if (index != -1)
					{
			      		logPath = logPath.Remove(index+1);
			      		logPath += "Logs";
					}
					if (!System.IO.Directory.Exists(logPath))
					{	//No local logs - mount logs
						hr = 0;
						m_strLogLun = m_SgInfo.strLOGDisk;
						// The log LUN is mounted from the same snapshot as the database.
						m_strLogSnapShot = m_strDbSnapShot;

						hr = MountSnapshot(m_backupServer, m_strLogLun, m_strLogSnapShot, m_bRemoteBackup, m_SgInfo.strDataSet, m_nBackupVersion, m_strSnapInfoPath, out m_strLogMount);

						if (!SMEHResults.FAILED(hr))
						{
							m_ctrlRst.m_SMBRMount.Add(m_strLogMount, m_strLogSnapShot);
							m_ctrlRst.m_SMBRMount.Serialize();
							m_bMountLogs = true;

							//Formulate the transaction log path
							logPath = m_SgInfo.strLOG;
							// Uses the same prefix rule as the EDB path, applied to the log disk
							// and the log mount.
							if (m_SgInfo.strLOGDisk.Length == 1)
							{
								if (m_strLogMount.Length == 1)
								{
									logPath = logPath.Remove(0, m_SgInfo.strLOGDisk.Length);
								}
								else
								{
									logPath = logPath.Remove(0, m_SgInfo.strLOGDisk.Length + 1);
								}
							}
							else
							{
								if (m_strLogMount.Length == 1)
								{
									logPath = ":" + logPath.Remove(0, m_SgInfo.strLOGDisk.Length - 1);
								}
								else
								{
									logPath = logPath.Remove(0, m_SgInfo.strLOGDisk.Length - 1);
								}
							}
							logPath = m_strLogMount + logPath;
						}
					}
					// Records whichever log path was chosen, local or mounted.
					m_strLogPath = logPath;
				}

        //Invoke SMBR process
				RunSMBRProcess(edbPath, logPath);

				//Auto cleanup: unmount DB and logs
				if (m_bAutoCleanupEnabled && MessageBox.Show(
					StringTable.GetString("SMEUISNAPIN_DOYOUWANTTO_4173"),
					StringTable.GetString("SMEUISNAPIN_SMBRCLEANUP_4174"),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					  // Each mount is removed from the record only if its dismount succeeded, so a
					  // failed dismount stays recorded. The log dismount is tried whatever the
					  // database dismount returned.
					  hr = 0;
					  //Dismount database
					  hr = DismountSnapshot(m_strDbMount, m_strDbSnapShot);
					  if (!SMEHResults.FAILED(hr))
					  {
						  m_ctrlRst.m_SMBRMount.Remove(m_strDbMount);
						  m_ctrlRst.m_SMBRMount.Serialize();
					  }
					  //Dismount logs
					  if (m_bMountLogs)
					  {
						  hr = DismountSnapshot(m_strLogMount, m_strLogSnapShot);
						  if (!SMEHResults.FAILED(hr))
						  {
							  m_ctrlRst.m_SMBRMount.Remove(m_strLogMount);
							  m_ctrlRst.m_SMBRMount.Serialize();
						  }
					  }
				  }
			}
			catch (Exception ex)
			{
				MessageBox.Show(
					StringTable.GetString("SMEUISNAPIN_SMBR_ERROR_INVOKE_3041") + ex.Message,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
				Invoke((MethodInvoker)Close); // on the dialog's own thread: this runs on the worker
				return;
			}		
			finally
			{
				// Resets any wait cursor left by the Load handler.
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Runs after DoWork returns by any path; it stops the marquee and closes the dialog.
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.progressBar1.Visible = false;
			progressBar1.MarqueeAnimationSpeed = 0;
			Close(); //Close the SMBR Dialog
		}

		/// <summary>
		/// Checks the agent's connection, then clears the cached Exchange and LUN info and queries
		/// the server again. A failure HRESULT or null info counts as failure: the message adds the
		/// server's error text, or else the HRESULT description, and m_bInitFailed is set. LoadData
		/// ignores the return value and checks m_pExInfo instead.
		/// </summary>
		public bool GetExchangeInfo()
		{
			if (m_Agent.ValidateISnapMgr())
			{
				m_pExInfo = null;
				m_pVldList = null;

				uint hr = 0;
				string strErrMsg = "";

				try
				{
					hr = m_Agent.ServiceProvider.exchangeAdmin.GetExchangeInfo(m_Agent.m_strServer, out m_pExInfo, true, out m_pVldList, false, out strErrMsg);
				}
				catch (System.ServiceModel.ProtocolException e)
				{
					hr = (uint)Marshal.GetHRForException(e);
				}
				catch (FaultException<SmException> nssEx)
				{
					hr = (uint)nssEx.Detail.ErrorCode;
				}
				catch (FaultException fe)
				{
					hr = (uint)Marshal.GetHRForException(fe);
				}
				catch (Exception e)
				{
					hr = (uint)Marshal.GetHRForException(e);
				}
				if (SMEHResults.FAILED(hr) || m_pExInfo == null)
				{
					m_bInitFailed = true;
					string strMessage = String.Format(StringTable.GetString("SMEUISNAPIN_FAILEDTOGETTHE_952"), m_Agent.m_strServer);
					if (strErrMsg != "")
					{
						strMessage += strErrMsg;					
					}
					else
					{
						strMessage += SmeErrors.GetErrorDescription((int)hr);
					}

					MessageBox.Show(
						strMessage,
						StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand);
					return false;
				}
				m_bInitFailed = false;
				return true;
			}

			MessageBox.Show(
				StringTable.GetString("SMEUISNAPIN_SNAPMANAGERSER_1442"),
				StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand);
			m_bInitFailed = true;

			return false;
		}

		/// <summary>
		/// Kept in a field so DoWork reads the choice without touching the control from the worker
		/// thread.
		/// </summary>
		private void cbUseTransationLog_CheckedChanged(object sender, EventArgs e)
		{
			m_bUseTransactionLog = this.cbUseTransationLog.Checked;
		}

    /// <summary>
    /// Opens a fixed topic of the online help for this dialog.
    /// </summary>
    private void btnHelp_Click(object sender, EventArgs e)
    {
      System.Windows.Forms.Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-935B6EC2-2C8D-4584-88CB-6B6214B109DC.html");
    }
	}
}
