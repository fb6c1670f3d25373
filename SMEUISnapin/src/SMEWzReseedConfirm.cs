/*
 * Final page of the reseed wizard. Initialize must run first, because it sets m_Wizard and
 * m_Agent. On each activation the page asks the agent's reseed service for the latest snapshot of
 * the database, server and SIF directory chosen on the selection page (ctrlRsdDbs). It then lists
 * that snapshot in the read-only text box and keeps it in lastSnapshot. If no snapshot exists, it
 * reports this and closes the wizard. The page offers Back and Finish but not Next.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEStrings;
using GaldaLor.SnapManager.SMEServices;

using System.Text;

namespace SMEUISnapin
{
	public partial class SMEWzReseedConfirm : UserControl, ISMWizardPage
	{
		protected SMWizBase m_smWz;
		public SMEReseedWz m_Wizard;
		public SMEAgent m_Agent;
		public SmeSnapshotDirInfo lastSnapshot;

		public SMEWzReseedConfirm()
		{
			StringTable.InitializeCulture(null);
			InitializeComponent();
			// The metadata in Tag gives ActionBack and OnActivatePage the current panel and the
			// previous page.
			SMWzPageMetadata pageMetadata = new SMWzPageMetadata(this);
			this.Tag = pageMetadata;
		}

		public void Initialize( SMWizBase smWz )
		{
			m_smWz = smWz;
			// smWz must be an SMEReseedWz; otherwise the cast yields null and the next line
			// throws.
			m_Wizard = m_smWz as SMEReseedWz;
			m_Agent = m_Wizard.m_Agent;
		}

		public SMWizBase WzBase
		{
			get { return m_smWz; }
			set { m_smWz = value; }
		}

		public string NavigationID
		{
			get { return StringTable.GetString("SMEUISNAPIN_STR_RT_NAV7_3068"); }
		}

		public string PageTitle
		{
			get { return StringTable.GetString("SMEUISNAPIN_STR_CONFIRM_3057"); }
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
			get { return false; }
		}

		public bool ShowFinish
		{
			get { return true; }
		}

		public bool ShowCancel
		{
			get { return true; }
		}


		public void ActionNext()
		{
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
		/// Every call adds the text followed by a newline, so text that already ends in "\n" leaves
		/// a blank line.
		/// </summary>
		public void Text(string strText)
		{
			txtConfirm.AppendText(strText);
			txtConfirm.AppendText("\n");
		}

		public void OnActivatePage()
		{
			// Clearing first stops repeated activations from stacking earlier summaries.
			txtConfirm.Clear();
			this.m_Wizard.btnBack.Enabled = true;
			SMWzPageMetadata pageCurrent = this.Tag as SMWzPageMetadata;
			// The panel stays hidden during the service call and is shown again at the end, even
			// after an exception. The no-snapshot path returns early and leaves it hidden.
			pageCurrent.m_panelCurrent.Visible = false;

			SmeSnapshotDirInfo snapshot = null;
			try
			{
				this.m_Agent.ServiceProvider.reseed.GetLatestSnapshot(this.m_Wizard.ctrlRsdDbs.strDB,
					this.m_Wizard.ctrlRsdDbs.strSrvr, this.m_Wizard.ctrlRsdDbs.strSIFDir, out snapshot);

				// An empty snapshot name counts the same as no snapshot.
				if ((snapshot == null) || (snapshot.strSnapShotName == ""))
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_NOSNAPSHOT_4159") +
						this.m_Wizard.ctrlRsdDbs.strDB + StringTable.GetString("SMEUISNAPIN_NOSNAPSHOT_4160") +
						this.m_Wizard.ctrlRsdDbs.strSrvr);
					this.m_Wizard.Close();
					return;
				}
				else
				{
					lastSnapshot = snapshot;
					String strOutput = "";
					// For snapshot "S1", server "X" and database "D", this builds "S1 " plus the
					// label and a newline, then the server label with "X", then the database label
					// with "D". Each part ends in "\n".
					strOutput += snapshot.strSnapShotName + " ";
					strOutput += StringTable.GetString("SMEUISNAPIN_RESEEDSNAP_4161") + "\n";
					strOutput += StringTable.GetString("SMEUICOMMON_RESEEDSERVER_4178") + this.m_Wizard.ctrlRsdDbs.strSrvr + "\n";
					strOutput += StringTable.GetString("SMEUICOMMON_RESEEDDBCOPY_4179") + this.m_Wizard.ctrlRsdDbs.strDB + "\n";
					Text(strOutput);
				}
			}
			catch (Exception x)
			{
				// Only the message is shown, and the page stays open with whatever text was added.
				MessageBox.Show(x.Message);
			}
			pageCurrent.m_panelCurrent.Visible = true;
		}

		public void DisplayConfirmation()
		{
			Text(" SME Reseed Wizard ");
		}
	}
}
