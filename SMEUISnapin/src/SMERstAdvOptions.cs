/*
 * Shows restore options taken from the owning restore dialog and lets the user change them. Load
 * copies that dialog's flags into the check boxes and radio buttons. The exhaustive check box is
 * enabled, and keeps a value, only while the log check box is checked. The OK button only closes
 * the form; nothing here writes values back, so the controls are public for the caller to read.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMEStrings;
using System.ServiceModel;
using SMEUICommon;

namespace SMEUISnapin
{
	public partial class SMERstAdvOptions : Form
	{
		/// <summary>
		/// Load reads every initial value from this field, so it must be set before the form is
		/// shown.
		/// </summary>
		private SMERstDlg m_rstDlg = null;

		public SMERstAdvOptions()
		{
			StringTable.InitializeCulture(null);
			InitializeComponent();
		}

		public SMERstAdvOptions(SMERstDlg rstDlg)
		{
			m_rstDlg = rstDlg;
			StringTable.InitializeCulture(null);
			InitializeComponent();
		}

		private void SMERstAdvOptions_Load(object sender, EventArgs e)
		{
			// The stored bExhVer is used only when bVerLog is true; otherwise it is shown
			// unchecked.
			this.checkVerLog.Checked = m_rstDlg.bVerLog;
			this.checkExhVer.Enabled = this.checkVerLog.Checked;
			if (this.checkVerLog.Checked == false)
			{
				this.checkExhVer.Checked = false;
			}
			else
			{
				this.checkExhVer.Checked = m_rstDlg.bExhVer;
			}

			// All three radio buttons share groupBox3, so checking one clears the others. If both
			// flags are true, the wait button ends up checked because it is assigned last.
			this.radioButtonCancelBackup.Checked = m_rstDlg.bCancelBackup;
			this.radioButtonWaitBackup.Checked = m_rstDlg.bWaitForBackup;
			// Neither flag set means the abort option is the one selected.
			if ((m_rstDlg.bCancelBackup == false) && (m_rstDlg.bWaitForBackup == false))
			{
				this.radioButtonAbortRestore.Checked = true;
			}

			checkBoxArchiveBkupAccess.Checked = m_rstDlg.bNoLocalAccessToRemoteBackup;

		}


		private void buttonOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-B49C2A7D-5412-4E8D-A0E3-F524ABCFD79E.html");
		}

		/// <summary>
		/// Applies the same rule as Load whenever the user toggles the log check box.
		/// </summary>
		private void checkVerLog_CheckedChanged(object sender, EventArgs e)
		{
			this.checkExhVer.Enabled = this.checkVerLog.Checked;

			if (this.checkVerLog.Checked == false)
			{
				this.checkExhVer.Checked = false;
			}
		}
	}
}
