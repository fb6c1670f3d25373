/*
 * Selection page of the reseed wizard, listing databases that can be reseeded. Initialize must run
 * first to set the wizard and agent. SetActive fetches the list once from the agent's reseed
 * service, stores each entry in three parallel lists and copies them into the grid. If no database
 * comes back, it closes the wizard. Selecting a row ticks only that row and copies its database,
 * server and SIF directory into strDB, strSrvr and strSIFDir, which the confirmation page reads
 * through ctrlRsdDbs. ActionNext links this page to the job page, ctrlRsdJb.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEStrings;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;
using System.Runtime.InteropServices;

namespace SMEUISnapin
{
	public partial class SMEWzReseedDBs : UserControl, ISMWizardPage
	{
		public SmeExchangeInfo m_exInfo;

		public string m_strServer = null;
		public int m_nBackUpGroups = 0;
		public List<List<int>> m_GrpBackup = new List<List<int>>();
		public SMEAgent m_svrSME;
		public SmeLunList m_listLUN;
		protected SMWizBase m_smWz;
		public SMEReseedWz m_Wizard;
		public SMEAgent m_Agent;
		/// <summary>
		/// These stay null until a row is selected, because only gridDatabase_RowSelected assigns
		/// them.
		/// </summary>
		public string strDB=null;
		public string strSrvr=null;
		public string strSIFDir=null;
		public SmeReseedDatabaseInfo rsdInfo;
		/// <summary>
		/// Index i in lDBs, lSvr and lSIF always refers to the same database, because all three are
		/// appended together.
		/// </summary>
		private List<string> lDBs = new List<string>();
		private List<string> lSvr = new List<string>();
		private List<string> lSIF = new List<string>();		
		protected ISMList m_listView = null;

		public SMEWzReseedDBs()
		{
			StringTable.InitializeCulture(null);
			InitializeComponent();
			SMWzPageMetadata pageMetadata = new SMWzPageMetadata(this);
			this.Tag = pageMetadata;
			gridDatabase.CurrentCellDirtyStateChanged += new EventHandler(gridDatabase_CurrentCellDirtyStateChanged);
			gridDatabase.CellValueChanged += new DataGridViewCellEventHandler(gridDatabase_CellValueChanged);
			gridDatabase.CellContentClick += new DataGridViewCellEventHandler(gridDatabase_CellContentClick);
			// RowStateChanged also fires for state changes other than selection, so the handler
			// acts only when a row is selected.
			gridDatabase.RowStateChanged += new DataGridViewRowStateChangedEventHandler(gridDatabase_RowSelected);
		}

		private void gridDatabase_RowSelected(object sender, DataGridViewRowStateChangedEventArgs e)
		{
			// The grid allows one full-row selection, so SelectedRows[0] is the selected row. The
			// loop makes the check column follow that selection: selecting row 1 of three sets
			// false, true, false.
			if (gridDatabase.SelectedRows.Count > 0)
			{
				for (int i = 0; i < gridDatabase.Rows.Count; i++)
				{
					if (i == gridDatabase.SelectedRows[0].Index)
					{
						gridDatabase.Rows[i].Cells["check"].Value = true;
					}
					else
					{
						gridDatabase.Rows[i].Cells["check"].Value = false;
					}
				}
				DataGridViewRow dtRow;
				dtRow = gridDatabase.SelectedRows[0];
				this.strSrvr = dtRow.Cells["SvrName"].Value.ToString();
				this.strSIFDir = dtRow.Cells["SIFDir"].Value.ToString();
				this.strDB = dtRow.Cells["DBName"].Value.ToString();
				// The text box shows the choice as "database\server".
				textDB.Text = dtRow.Cells["DBName"].Value.ToString() + "\\" + dtRow.Cells["SvrName"].Value.ToString();
			}
		}

		private void gridDatabase_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
		}

		public void gridDatabase_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
		}

		public void gridDatabase_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
		}

		public void SetActive()
		{
			// The grid, labels and navigation stay hidden and disabled while loading. They are
			// restored at the end, but the early returns leave them as they are.
			this.gridDatabase.Visible = false;
			this.labelDB.Visible = false;
			this.textDB.Visible = false;
			lblSelect.Visible = false;
			lblSpDB.Visible = false;
			m_Wizard.btnNext.Enabled = false;
			m_Wizard.btnBack.Enabled = false;

			// Without an agent, the method logs a critical entry with the server name and stops.
			if (m_svrSME == null)
			{
				Logger.Write(StringTable.GetString("SMEUISNAPIN_THESMESERVERAGE_1660") + m_strServer, StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
				return;
			}
			// The fetch runs only while the grid is empty, so returning to the page neither
			// refetches nor duplicates rows.
			if(gridDatabase.RowCount <= 0)	
			{
				try
				{
					this.m_svrSME.ValidateSmeProxy();
					m_svrSME.ServiceProvider.reseed.GetDBsforReseed(m_svrSME.m_strServer, out rsdInfo, m_svrSME.m_Data.m_bDAG);
					// nDBs sets the count, and the three arrays are read at each index below it.
					for (int i = 0; i < rsdInfo.nDBs; i++)
					{
						lDBs.Add(rsdInfo.strDBName[i]);
						lSvr.Add(rsdInfo.strServer[i]);
						lSIF.Add(rsdInfo.strSIFDir[i]);
					}
				}
				catch (ProtocolException eProto)
				{
					Marshal.GetHRForException(eProto);
				}
				catch (FaultException<SmException> eSME)
				{
					long hrResult = eSME.Detail.ErrorCode;
				}
				catch (FaultException eFault)
				{
					Marshal.GetHRForException(eFault);
				}
				catch (Exception eGeneric)
				{
					Marshal.GetHRForException(eGeneric);
				}

				if (lDBs.Count > 0)
				{
					for (int iIndex = 0; iIndex < lDBs.Count; iIndex++)
					{
						// Values follow the designer's column order: check, DBName, SvrName,
						// SIFDir. Each row starts unchecked.
						gridDatabase.Rows.Add(false, lDBs[iIndex], lSvr[iIndex], lSIF[iIndex]);
						gridDatabase.Rows[iIndex].Tag = lDBs[iIndex] + "\\" + lSvr[iIndex];
					}
				}
				else if(lDBs.Count <=0)
				{
					// The message is formatted with the agent's server name before the wizard is
					// closed.
					MessageBox.Show(string.Format(StringTable.GetString("SMEUISNAPIN_NOFAILDB_4162"), m_svrSME.m_strServer),
						StringTable.GetString("SMEUICOMMON_SNAPMANAGERFOR_38"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					this.m_Wizard.Close();
					return;
				}
			}
			this.gridDatabase.Visible = true;
			this.labelDB.Visible = true;
			this.textDB.Visible = true;
			lblSelect.Visible = true;
			lblSpDB.Visible = true;
			m_Wizard.btnNext.Enabled = true;
			m_Wizard.btnBack.Enabled = true;

		}
		public void Initialize( SMWizBase smWz )
		{
			m_smWz = smWz;
			m_Wizard = m_smWz as SMEReseedWz;
			m_Agent = m_Wizard.m_Agent;
			// m_Agent and m_svrSME hold the same agent object.
			m_svrSME = m_Wizard.m_Agent;
			m_strServer = m_Agent.m_strServer;
		}


		public SMWizBase WzBase
		{
			get { return m_smWz; }
			set { m_smWz = value; }
		}

		public string NavigationID
		{
			get { return StringTable.GetString("SMEUISNAPIN_STR_RT_SG_3075"); }
		}

		public string PageTitle
		{
			get { return StringTable.GetString("SMEUISNAPIN_STORAGEGROUPS_3173"); }
		}

		public bool ShowHelp
		{
			get { return true; }
		}

		public bool ShowBack
		{
			get { return true; }
		}

		public bool ShowNext
		{
			get { return true; }
		}

		public bool ShowFinish
		{
			get { return false; }
		}

		public bool ShowCancel
		{
			get { return true; }
		}

		public void ActionNext()
		{
			try
			{
				// The wait cursor covers the page switch and is reset in finally, even when an
				// error is shown.
				Cursor.Current = Cursors.WaitCursor; 
				SMWzPageMetadata pageCurrent = this.Tag as SMWzPageMetadata;
				SMWzPageMetadata pageNext = this.m_Wizard.ctrlRsdJb.Tag as SMWzPageMetadata;
				pageCurrent.m_panelCurrent.Visible = false;
				// AddtoWizard links this page to the reseed job page, which becomes the next page
				// shown.
				m_smWz.AddtoWizard(this, this.m_Wizard.ctrlRsdJb);
			}
			catch (Exception e)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1901") + StringTable.GetString("SMEUISNAPIN_DETAILS_603") + e.Message,
					StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally 
			{
				Cursor.Current = Cursors.Default; 
			}
		}

		public void ActionBack()
		{
			SMWzPageMetadata pageCurrent = this.Tag as SMWzPageMetadata;
			pageCurrent.m_panelCurrent.Visible = false;
			m_smWz.ShowWizardPage(pageCurrent.m_wzPrev, true);
		}

		public bool ActionCancel()
		{
			return true;
		}

		public bool ActionFinish()
		{
			return true;
		}

		public void ActionHelp()
		{
			Help.ShowHelp(this, SMEUICommon.SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-0D5CA001-6170-4060-806A-F2BF47218C17.html");
		}

		/// <summary>
		/// Rows are loaded only on the first activation. Later visits keep the earlier rows and the
		/// current selection.
		/// </summary>
		public void OnActivatePage()
		{
			this.m_Wizard.btnBack.Enabled = true;
			if (gridDatabase.Rows.Count <= 0)
			{
				SetActive();
			}
		}
	}
}
