/*
 * Collects options for a storage-group backup or a verify-only run and turns them into a backup
 * request, which is either started at once through a modeless status dialog or handed to a job
 * initializer for scheduling. Load calls InitializeControl, which fills the count combos and reads
 * defaults from the server config. It then sets the operation radios, whose CheckedChanged
 * handlers cascade into InitializeSnapMirrorCtrls, ReLoadManagementGroups and
 * InitializeArchiveControls to enable or reset dependent controls. The advanced-options and UTM
 * dialogs write their results into public fields, which GetBackupInData later reads together with
 * the form controls. Both start buttons run the IS-running prompt and the NFS check before
 * GetBackupInData validates input, writes retention defaults back to the config, and fills the
 * request and m_pCheck for the next stage.
 */
using Microsoft.ManagementConsole;
using GaldaLor.SnapManager.SMEServices;
using SMEStrings;
using SMEUICommon;
using SMUIBaseLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
namespace SMEUISnapin
{
	/// <summary>
	/// The public fields hold choices made in child dialogs between clicks, so they persist for the
	/// life of one form instance. The constructor takes the selected groups, hosts and database
	/// names, and Load completes the setup.
	/// </summary>
	public class SMEBkupDlg : Form
	{
		/// <summary>
		/// Set by InitializeControl from the remote copy backup config and later by the advanced
		/// dialog. When true, GetBackupInData fills the secondary-copy retention and host fields of
		/// the request.
		/// </summary>
		public bool bDoCCRSecondary;

		/// <summary>
		/// InitializeControl turns this on whenever bDoCCRSecondary starts true. It is copied into
		/// the request unchanged.
		/// </summary>
		public bool bDoRemoteBkOnCCRSecondary;

		/// <summary>
		/// -1 means no amount is configured; GetBackupInData then keeps 255 in excess mode.
		/// </summary>
		public float m_fSecondaryCopyBkDelAmt = -1f;

		/// <summary>
		/// Paired with m_fSecondaryCopyBkDelAmt. It reaches the request only when that amount is
		/// not -1; otherwise excess mode is forced.
		/// </summary>
		public bool m_bSecondaryCopyBkDelExcess = true;

		/// <summary>
		/// Filled by SMEBkCopyRemote.IntializeCopyBkHosts and passed by ref to and from the
		/// advanced dialog. GetBackupInData converts it into the request's secondary node count and
		/// array only when bDoCCRSecondary is set.
		/// </summary>
		public Dictionary<string, bool> m_lstSecondaryCopyBkHosts = new Dictionary<string, bool>();

		/// <summary>
		/// Once set, the duplicate copy warning is not shown again for this dialog.
		/// </summary>
		public bool m_bSecondaryCopyBkExtraWarned;

		/// <summary>
		/// Changed only through the advanced dialog. The request receives it only on VSS servers.
		/// On a standalone server that is not doing a copy backup, it locks log verification on.
		/// </summary>
		public bool m_bNoBackTruncatedLog;

		public bool m_bDelNoLogWarning = true;

		/// <summary>
		/// Taken from the provider in the constructor. Every config read and write in this form
		/// uses its m_strServer as the server name.
		/// </summary>
		public SMEAgent m_Agent;

		/// <summary>
		/// One flag per storage group, sized from m_exInfo.cSG. It is passed to the status dialog
		/// or the job initializer.
		/// </summary>
		public bool[] m_pCheck;

		public SMEBackupCtrl m_ctrlBackup;

		/// <summary>
		/// Holds the parent scope node of the hosting view. It is null when that parent is not an
		/// SMEExchNode, because the cast uses "as".
		/// </summary>
		public SMEExchNode m_exNode;

		public SMEBkUpTreeProvider m_Provider;

		/// <summary>
		/// Shared provider info. Its cSG sizes m_pCheck, and its per-class retention durations feed
		/// labelRetentionValue.
		/// </summary>
		public SmeExchangeInfo m_exInfo;

		/// <summary>
		/// The group names chosen by the caller. They are passed to the agent checks and to the
		/// advanced and UTM dialogs, while QualifyforArchivalOperations reads the tree selection
		/// instead.
		/// </summary>
		public List<string> m_lstSelSGs;

		/// <summary>
		/// Host names that go with m_lstSelSGs in every agent call here.
		/// </summary>
		public List<string> m_lstSelExchHosts;

		/// <summary>
		/// Replaced on each successful backup click, so it refers only to the most recently started
		/// status dialog.
		/// </summary>
		public SMEStatusDlg m_pDlg;

		/// <summary>
		/// Changed only by the advanced dialog. The value CopyBackup releases the log verification
		/// lock in buttonAdOptions_Click.
		/// </summary>
		public EnumBackupType m_eBackupType;

		/// <summary>
		/// Passed to the advanced dialog and read back from it on OK, so a warning shown there is
		/// not repeated while this form is open.
		/// </summary>
		public bool m_bPrimaryCopyBackupWarned;

		/// <summary>
		/// -1 means the UTM dialog left it unset. At most one of m_fUtmDays and m_nUtmBkups may be
		/// set; having both set is rejected.
		/// </summary>
		public float m_fUtmDays = -1f;

		/// <summary>
		/// A value equal to FILER_MAX_SNAPSHOT stands for "all".
		/// </summary>
		public int m_nUtmBkups = -1;

		/// <summary>
		/// Written by QualifyforArchivalOperations. When true and no data set is present, the
		/// duration labels are hidden, and GetBackupInData skips the keep-all remote copy
		/// confirmation.
		/// </summary>
		public bool bSnapVaultEnabledOnAnyDb;

		/// <summary>
		/// Written by QualifyforArchivalOperations. Only when true does changing the remote
		/// retention combo update labelRetentionValue.
		/// </summary>
		public bool bDataSetEnabled;

		/// <summary>
		/// Indexed by comboMgmtGroup.SelectedIndex in GetBackupInData, so this order must match the
		/// order in which items are added to that combo.
		/// </summary>
		private EnumRetentionType[] m_retentionTypes = new EnumRetentionType[]
		{
			EnumRetentionType.RetentNormal,
			EnumRetentionType.RetentDaily,
			EnumRetentionType.RetentWeekly,
			EnumRetentionType.RetentAll
		};

		/// <summary>
		/// Fill loops stop at Length - 1, so the last entry is added or removed only by
		/// ReLoadManagementGroups.
		/// </summary>
		private string[] m_lstMgmtGroups = new string[]
		{
			SMEStrings.StringTable.GetString("SMEUISNAPIN_STANDARD_3056"),
			SMEStrings.StringTable.GetString("SMEUISNAPIN_DAILY_3035"),
			SMEStrings.StringTable.GetString("SMEUISNAPIN_WEEKLY_3079"),
			SMEStrings.StringTable.GetString("SMEUISNAPIN_ALL_3080")
		};

		private IContainer components;

		private Panel panel2;

		public Panel panelBottom;

		private Button buttonAdOptions;

		private Button buttonSchedule;

		private Button buttonBkup;

		private GroupBox groupOpOptions;

		private CheckBox checkVerMir;

		private CheckBox checkUpSnapMirror;

		private CheckBox checkRuncmd;

		private Label label6;

		/// <summary>
		/// Drop-down list, so only items added in code can be picked. GetBackupInData aborts with a
		/// message when SelectedIndex is -1.
		/// </summary>
		private ComboBox comboMgmtGroup;

		private GroupBox groupOperationSel;

		/// <summary>
		/// Verify count for verify-only runs. GetBackupInData requires it to be in
		/// 1..FILER_MAX_SNAPSHOT when verify mode is on.
		/// </summary>
		private ComboBox comboVer;

		private Label label5;

		private ComboBox comboBox3;

		private RadioButton radioVerifyDBLog;

		private GroupBox groupBackUpOptions;

		/// <summary>
		/// Editable count of backups to keep in excess mode. Its raw Text is parsed, so typed
		/// values are accepted if ValidateCombo passes.
		/// </summary>
		private ComboBox comboExcess;

		/// <summary>
		/// Editable day count for older-than mode. Its text is parsed as a double, so fractions
		/// such as 2.5 survive.
		/// </summary>
		private ComboBox comboOlder;

		private RadioButton radioExcessof;

		private RadioButton radioOlder;

		private CheckBox checkVerDBLogs;

		private CheckBox checkDelBkUps;

		private RadioButton radioCreateBackUp;

		private TableLayoutPanel tableLayoutPanel1;

		private Button buttonCancel;

		private Label label2;

		private Label labelExServer;

		private Label label3;

		/// <summary>
		/// Shows the database names given to the constructor, for display only.
		/// </summary>
		private ListBox listSGs;

		private PictureBox pictureBox1;

		private GroupBox groupArchival;

		private Label labelRetention;

		/// <summary>
		/// Lists the remote retention types. Its selected string is turned into remoteRetentType by
		/// SMESvrAgentBase.RemoteRetentionType only when an archive or remote verify is chosen.
		/// </summary>
		private ComboBox comboRemoteMgmtGroup;

		private GroupBox groupBox2;

		private RadioButton radioNoArchiveVerify;

		private RadioButton radioArchiveVerify;

		private RadioButton radioArchive;

		private RadioButton radioVerify;

		private Label labelRetentionDuration;

		private Label labelRetentionType;

		private Label label8;

		private Label labelRetentionValue;

		private GroupBox groupBox1;

		private Button buttonUtmRestore;

		/// <summary>
		/// The Click handlers on the archive radios are hooked here. Click fires only on user
		/// action, so programmatic resets in InitializeArchiveControls do not reach them.
		/// Construction errors are shown and swallowed, so the form can still open partly
		/// initialized.
		/// </summary>
		public SMEBkupDlg(SMEBackupCtrl ctrlBkup, List<string> lstSGs, List<string> lstExchHosts, List<string> lstDbNames)
		{
			try
			{
				StringTable.InitializeCulture(null);
				this.InitializeComponent();
				// The designer already wires CheckedChanged for this box. This adds the Click
				// handler, which reacts only to user clicks.
				this.checkVerMir.Click += new EventHandler(this.checkVerMir_Click);
				// A null ctrlBkup or provider throws here, and the catch below reports the error
				// and leaves the remaining fields unset.
				this.m_Agent = ctrlBkup.m_Provider.m_svrSME;
				this.m_Provider = ctrlBkup.m_Provider;
				// Mono's ListBox selects an item when given a DataSource even in SelectionMode.None (and throws there).
				this.listSGs.SelectionMode = SelectionMode.One;
				this.listSGs.DataSource = lstDbNames;
				this.listSGs.SelectionMode = SelectionMode.None;
				this.m_ctrlBackup = ctrlBkup;
				this.m_exNode = (((Microsoft.ManagementConsole.View)this.m_ctrlBackup.m_parentView).ScopeNode.Parent as SMEExchNode);
				this.m_exInfo = this.m_Provider.m_exInfo;
				this.m_lstSelSGs = lstSGs;
				this.m_lstSelExchHosts = lstExchHosts;
				// Sized now so the array exists before the first GetBackupInData, which allocates
				// a fresh one on every call.
				this.m_pCheck = new bool[this.m_exInfo.cSG];
				this.radioArchive.Click += new EventHandler(this.radioArchive_Click);
				this.radioVerify.Click += new EventHandler(this.radioVerify_Click);
				this.radioArchiveVerify.Click += new EventHandler(this.radioArchiveVerify_Click);
				this.radioNoArchiveVerify.Click += new EventHandler(this.radioNoArchiveVerify_Click);
			}
			catch (Exception e)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1641") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + e.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// The common enable runs first; the data-set and SnapVault branches then override the
		/// duration labels. With a data set they stay visible and enabled even when controlState is
		/// false.
		/// </summary>
		private void retentionDurationControls(bool controlState)
		{
			// comboRemoteMgmtGroup follows the same state, so it is usable only after an archive
			// or verify choice.
			this.labelRetention.Enabled = controlState;
			this.labelRetentionDuration.Enabled = controlState;
			this.labelRetentionType.Enabled = controlState;
			this.comboRemoteMgmtGroup.Enabled = controlState;
			this.labelRetentionValue.Enabled = controlState;
			if (this.bDataSetEnabled)
			{
				this.labelRetentionDuration.Visible = true;
				this.labelRetentionValue.Visible = true;
				this.labelRetentionDuration.Enabled = true;
				this.labelRetentionValue.Enabled = true;
				return;
			}
			if (this.bSnapVaultEnabledOnAnyDb)
			{
				this.labelRetentionDuration.Visible = false;
				this.labelRetentionValue.Visible = false;
				this.labelRetentionDuration.Enabled = false;
				this.labelRetentionValue.Enabled = false;
			}
		}

		private void radioNoArchiveVerify_Click(object sender, EventArgs e)
		{
			// With no remote operation chosen, the remote retention controls are greyed out.
			this.retentionDurationControls(false);
		}

		private void radioArchive_Click(object sender, EventArgs e)
		{
			this.retentionDurationControls(true);
		}

		private void radioArchiveVerify_Click(object sender, EventArgs e)
		{
			this.retentionDurationControls(true);
			// Clearing checkVerMir raises checkVerMir_CheckedChanged, which does nothing when the
			// box becomes unchecked, so no handler loop forms.
			if (this.radioArchiveVerify.Checked && this.checkVerMir.Checked)
			{
				this.checkVerMir.Checked = false;
			}
		}

		private void radioVerify_Click(object sender, EventArgs e)
		{
			this.retentionDurationControls(true);
			if (this.radioVerify.Checked && this.checkVerMir.Checked)
			{
				this.checkVerMir.Checked = false;
			}
		}

		/// <summary>
		/// Choosing mirror verification in backup mode forces the mirror update on and moves the
		/// remote choice back to none. radioVerify_Click and radioArchiveVerify_Click do the
		/// reverse, so the two are never both selected.
		/// </summary>
		private void checkVerMir_Click(object sender, EventArgs e)
		{
			// Acts only in backup mode. In verify mode, checking this box leaves the remote radios
			// to checkVerMir_CheckedChanged.
			if (this.checkVerMir.Enabled && this.checkVerMir.Checked && this.radioCreateBackUp.Checked)
			{
				this.checkUpSnapMirror.Enabled = true;
				this.checkUpSnapMirror.Checked = true;
				// Only a verify-type remote choice is reset. An archive-only choice stays as it
				// is.
				if (this.radioVerify.Checked || this.radioArchiveVerify.Checked)
				{
					this.radioVerify.Checked = false;
					this.radioArchiveVerify.Checked = false;
					this.radioNoArchiveVerify.Checked = true;
				}
			}
		}

		/// <summary>
		/// Runs from Load. Combo items are filled before any selection is set. Setting
		/// radioCreateBackUp, checkDelBkUps and the delete radios raises their CheckedChanged
		/// handlers, which enable the dependent combos.
		/// </summary>
		public void InitializeControl()
		{
			try
			{
				this.labelExServer.Text = this.m_Agent.m_strServer;
				// Items are added as ints, while GetBackupInData reads all three combos back
				// through their Text.
				for (int i = 1; i <= SMEKeyStrings.FILER_MAX_SNAPSHOT; i++)
				{
					this.comboExcess.Items.Add(i);
					this.comboOlder.Items.Add(i);
					this.comboVer.Items.Add(i);
				}
				int groupCount = this.m_lstMgmtGroups.Length;
				for (int i = 0; i < groupCount - 1; i++)
				{
					this.comboMgmtGroup.Items.Add(this.m_lstMgmtGroups[i]);
				}
				// A stored 0 counts as unset, so 8 is used.
				int keepCount = 8;
				// For example, a stored 12 selects 12, and a missing or zero value leaves 8.
				uint keepCountSetting = SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY);
				if (keepCountSetting != 0u)
				{
					keepCount = (int)keepCountSetting;
				}
				this.comboExcess.SelectedItem = Convert.ToString(keepCount);
				this.comboExcess.SelectedText = Convert.ToString(keepCount);
				this.comboExcess.Invalidate();
				// KEY1_1 takes precedence over KEY1, and "7" is used when both are absent.
				// Non-numeric text throws and skips the rest of this method through the catch
				// below.
				string olderDays = "7";
				string olderDaysSetting = SMConfig.GetCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1);
				if (olderDaysSetting != null)
				{
					olderDays = olderDaysSetting;
				}
				else
				{
					olderDaysSetting = SMConfig.GetCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1);
					if (olderDaysSetting != null)
					{
						olderDays = olderDaysSetting;
					}
				}
				double olderDaysValue = Convert.ToDouble(olderDays);
				// A stored value such as "0" or "-1" falls back to "7"; "2.5" is kept.
				if (olderDaysValue <= 0.0)
				{
					olderDays = "7";
				}
				this.comboOlder.SelectedItem = olderDays;
				this.comboOlder.SelectedText = olderDays;
				this.comboOlder.Invalidate();
				// A stored 0 counts as unset, so 5 is used.
				int verifyCount = 5;
				uint verifyCountSetting = SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY);
				if (verifyCountSetting != 0u)
				{
					verifyCount = (int)verifyCountSetting;
				}
				this.comboVer.SelectedItem = Convert.ToString(verifyCount);
				this.comboVer.SelectedText = Convert.ToString(verifyCount);
				this.comboVer.Invalidate();
				// This is set before the remote retention list is filled below. The handler's
				// InitializeArchiveControls call therefore runs first, and the explicit call at
				// the end of this block repeats it with the list in place.
				this.radioCreateBackUp.Checked = true;
				// Deletion starts on. The mode read next decides which of the two combos its
				// handler leaves enabled.
				this.checkDelBkUps.Checked = true;
				// Modes 0 and 2 select excess and 1 selects older-than; any other value leaves
				// both radios as they are.
				uint deleteMode = SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2);
				if (deleteMode != 0u)
				{
					if (deleteMode != 1u)
					{
						if (deleteMode == 2u)
						{
							this.radioExcessof.Checked = true;
						}
					}
					else
					{
						this.radioOlder.Checked = true;
					}
				}
				else
				{
					this.radioExcessof.Checked = true;
				}
				// DAG servers start with verification off.
				if (this.m_Agent.m_Data.m_bDAG)
				{
					this.checkVerDBLogs.Checked = false;
				}
				else
				{
					this.checkVerDBLogs.Checked = true;
				}
				this.comboVer.Enabled = false;
				// Matches the first m_lstMgmtGroups entry by string equality. That gives index 0,
				// which GetBackupInData maps to RetentNormal.
				this.comboMgmtGroup.SelectedItem = SMEStrings.StringTable.GetString("SMEUISNAPIN_STANDARD_3056");
				// Recomputes both mirror boxes from the selected groups, overwriting what the
				// checkVerDBLogs handler may have set above.
				this.InitializeSnapMirrorCtrls();
				this.comboRemoteMgmtGroup.Items.AddRange(SMESvrAgentBase.RemoteRetentionTypes().ToArray());
				this.comboRemoteMgmtGroup.SelectedItem = SMEStrings.StringTable.GetString("SMEUICOMMON_DAILY_30");
				// Shows the daily duration to match the daily default. For example, 172800 s gives
				// 2880 minutes, then 48 hours, then a days string of 2.
				this.labelRetentionValue.Text = this.convertRetentionDuration(this.m_exInfo.ulDailyRetentionDuration);
				this.InitializeArchiveControls();
				bool bRemoteCopyHostsFlag = false;
				bool bRemoteCopyConfigured = false;
				// Fills the host map and both flags by ref from the agent. bRemoteCopyHostsFlag is
				// not read afterwards in this method.
				SMEBkCopyRemote.IntializeCopyBkHosts(ref this.m_lstSecondaryCopyBkHosts, ref bRemoteCopyConfigured, ref bRemoteCopyHostsFlag, this.m_Agent);
				this.bDoCCRSecondary = SMEBkCopyRemote.GetCfgRemoteCopyBackup(bRemoteCopyConfigured, this.m_Agent.m_strServer);
				// The secondary-copy delete retention is read only when remote copy backup is
				// configured. Otherwise it stays at -1 and excess.
				if (this.bDoCCRSecondary)
				{
					this.bDoRemoteBkOnCCRSecondary = true;
					SMEBkCopyRemote.GetCfgDeleteRetention(ref this.m_fSecondaryCopyBkDelAmt, ref this.m_bSecondaryCopyBkDelExcess, this.m_Agent.m_strServer, true);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1641") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + e.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Disables the archival group unless a selected group qualifies. In backup mode only
		/// archive or none is offered; in verify mode only verify, archive and verify, or none.
		/// Each call re-checks "none" and disables the retention controls, so an earlier archive
		/// choice is lost on every operation switch.
		/// </summary>
		public void InitializeArchiveControls()
		{
			// On an error, QualifyforArchivalOperations shows its own message and returns false,
			// so the group is simply disabled.
			bool bQualifies = this.QualifyforArchivalOperations();
			if (!bQualifies)
			{
				this.groupArchival.Enabled = false;
				return;
			}
			this.groupArchival.Enabled = true;
			// Backup mode offers archiving; verify mode offers remote verification. The text of
			// the "none" radio is switched to match.
			if (this.radioCreateBackUp.Checked)
			{
				if (this.radioArchive.Enabled && this.radioArchive.Checked)
				{
					this.radioArchive.Checked = true;
				}
				else
				{
					this.radioArchive.Enabled = true;
				}
				this.radioVerify.Enabled = false;
				this.radioArchiveVerify.Enabled = false;
				this.radioNoArchiveVerify.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_DONOTARCHIVE_4024");
				this.radioNoArchiveVerify.Enabled = true;
				this.radioNoArchiveVerify.Checked = true;
			}
			else
			{
				this.comboRemoteMgmtGroup.Enabled = true;
				this.radioArchive.Enabled = false;
				this.radioArchiveVerify.Enabled = true;
				this.radioVerify.Enabled = true;
				this.radioNoArchiveVerify.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_DONOTVERIFY_4025");
				this.radioNoArchiveVerify.Enabled = true;
				this.radioNoArchiveVerify.Checked = true;
			}
			this.retentionDurationControls(false);
		}

		/// <summary>
		/// Returns true at the first selected storage group that has a data set or for which
		/// IsSnapvaultEnableOnAllVolumeofDB holds. As a side effect it sets bDataSetEnabled and
		/// bSnapVaultEnabledOnAnyDb from the last group examined. With nothing selected, both keep
		/// their earlier values. These flags drive retentionDurationControls and the RETENTION_ALL
		/// prompt.
		/// </summary>
		public bool QualifyforArchivalOperations()
		{
			try
			{
				// Reads the tree control's current selection, not m_lstSelSGs, so the answer
				// follows the tree at call time.
				List<TreeNode> selectedStorageGroups = this.m_ctrlBackup.treeBkUp.GetSelectedStorageGroups();
				if (selectedStorageGroups != null && selectedStorageGroups.Count > 0)
				{
					foreach (TreeNode current in selectedStorageGroups)
					{
						if (current != null && current.Tag != null)
						{
							// A Tag of another type throws InvalidCastException, which reaches the
							// catch below.
							SMNode node = (SMNode)current.Tag;
							if (node != null)
							{
								// Throws if m_Data is not a Dictionary<object, object> or has no
								// "DATA" key. The catch below then reports the error and the
								// method returns false.
								SmeStorageGroupInfo smeStorageGroupInfo = node.m_Data["DATA"] as SmeStorageGroupInfo;
								if (smeStorageGroupInfo != null)
								{
									this.bDataSetEnabled = smeStorageGroupInfo.bDataSetEnabled;
									this.bSnapVaultEnabledOnAnyDb = SMECommonHelper.IsSnapvaultEnableOnAllVolumeofDB(smeStorageGroupInfo);
									if (smeStorageGroupInfo.bDataSetEnabled || this.bSnapVaultEnabledOnAnyDb)
									{
										return true;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1554") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + e.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			return false;
		}

		private void smeBackupCtrl_Load(object sender, EventArgs e)
		{
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			// Opens a fixed topic page under the online help base address.
			Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-C4A5BEA2-7558-40F6-AB5C-8C59498DF906.html");
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
		}

		private void buttonApply_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Pre-fills the UTM dialog from the current choice. If both values are set it only warns,
		/// then opens the dialog empty. On OK exactly one value is kept and the other is reset to
		/// -1. A parse failure leaves m_fUtmDays unchanged.
		/// </summary>
		private void buttonUtmRestore_Click(object sender, EventArgs e)
		{
			try
			{
				// The UTM dialog receives the current excess and older texts and the delete mode,
				// so it can show them alongside its own choices.
				SMEBkUtmOptions utmOptions = new SMEBkUtmOptions(this.m_Agent, this.m_lstSelSGs, this.m_lstSelExchHosts, this.m_exInfo, this.comboExcess.Text, this.comboOlder.Text, this.radioExcessof.Checked);
				if (this.m_fUtmDays != -1f && this.m_nUtmBkups != -1)
				{
					MessageBox.Show(StringTable.GetString("SMEPSSNAPIN_UTMPLEASECHOOS_345"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else if (this.m_fUtmDays != -1f || this.m_nUtmBkups != -1)
				{
					// For example, m_fUtmDays 2.5 enables the days radio and puts "2.5" in its
					// combo. A count equal to FILER_MAX_SNAPSHOT enables "all" instead of a
					// number. Only Enabled is set here, not Checked.
					if (this.m_fUtmDays != -1f)
					{
						utmOptions.radioUtmDays.Enabled = true;
						utmOptions.comboUtmDays.Text = this.m_fUtmDays.ToString();
					}
					else if (this.m_nUtmBkups == SMEKeyStrings.FILER_MAX_SNAPSHOT)
					{
						utmOptions.radioUtmAll.Enabled = true;
					}
					else
					{
						utmOptions.radioUtmBkups.Enabled = true;
						utmOptions.comboUtmBkups.Text = this.m_nUtmBkups.ToString();
					}
				}
				if (utmOptions.ShowDialog() == DialogResult.OK)
				{
					if (utmOptions.radioUtmDays.Checked)
					{
						this.m_nUtmBkups = -1;
						// m_nUtmBkups is cleared before the parse, so a failed parse still drops
						// an earlier count choice.
						double utmDays = Convert.ToDouble(utmOptions.comboUtmDays.Text);
						this.m_fUtmDays = (float)utmDays;
					}
					else if (utmOptions.radioUtmBkups.Checked)
					{
						this.m_fUtmDays = -1f;
						// m_fUtmDays is cleared before the parse, so non-numeric text drops an
						// earlier day choice and keeps the old count.
						int nUtmBkups = Convert.ToInt32(utmOptions.comboUtmBkups.Text);
						this.m_nUtmBkups = nUtmBkups;
					}
					else if (utmOptions.radioUtmAll.Checked)
					{
						this.m_fUtmDays = -1f;
						this.m_nUtmBkups = SMEKeyStrings.FILER_MAX_SNAPSHOT;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOINIT_4262") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// State is read back only on OK. The lock check below runs even after Cancel. It forces
		/// verification on for a standalone server that is not doing a full copy when truncated-log
		/// backup is off.
		/// </summary>
		private void buttonAdOptions_Click(object sender, EventArgs e)
		{
			try
			{
				SMEBKAdvOptions advOptions = new SMEBKAdvOptions(this.m_Agent, this.m_lstSelSGs, this.m_lstSelExchHosts, this.m_exInfo);
				// All current values go in, so reopening the dialog shows the last accepted state.
				advOptions.SetInitialState(this.m_bNoBackTruncatedLog, this.bDoCCRSecondary, this.bDoRemoteBkOnCCRSecondary, this.m_bSecondaryCopyBkExtraWarned, this.m_fSecondaryCopyBkDelAmt, this.m_bSecondaryCopyBkDelExcess, this.m_lstSecondaryCopyBkHosts, this.m_eBackupType, this.m_bPrimaryCopyBackupWarned);
				if (advOptions.ShowDialog() == DialogResult.OK)
				{
					// Every field is overwritten by ref only on OK, and Cancel keeps the earlier
					// values.
					advOptions.GetResultState(ref this.m_bNoBackTruncatedLog, ref this.bDoCCRSecondary, ref this.bDoRemoteBkOnCCRSecondary, ref this.m_bSecondaryCopyBkExtraWarned, ref this.m_fSecondaryCopyBkDelAmt, ref this.m_bSecondaryCopyBkDelExcess, ref this.m_lstSecondaryCopyBkHosts, ref this.m_eBackupType, ref this.m_bPrimaryCopyBackupWarned);
				}
				// Example: a standalone server, neither DAG nor CCR, with truncated-log backup off
				// and a backup type other than CopyBackup ends up with log verification checked
				// and disabled. Any other combination re-enables the box without changing its
				// check.
				if (this.m_bNoBackTruncatedLog && !this.m_Agent.m_Data.m_bDAG && !this.m_Agent.m_Data.m_bIsCCR && this.m_eBackupType != EnumBackupType.CopyBackup)
				{
					this.checkVerDBLogs.Checked = true;
					this.checkVerDBLogs.Enabled = false;
				}
				else
				{
					this.checkVerDBLogs.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1645") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Each switch raises this handler and radioVerifyDBLog_CheckedChanged, so
		/// InitializeArchiveControls runs several times per switch.
		/// </summary>
		private void radioCreateBackUp_CheckedChanged(object sender, EventArgs e)
		{
			// comboVer is enabled only while verify mode is selected.
			this.comboVer.Enabled = !this.radioCreateBackUp.Checked;
			if (!this.radioCreateBackUp.Checked)
			{
				this.groupBackUpOptions.Enabled = false;
			}
			else
			{
				this.groupBackUpOptions.Enabled = true;
				// In backup mode with verification on, the mirror boxes are rebuilt from the
				// selected groups. Without verification, mirror verification is forced off.
				if (this.checkVerDBLogs.Checked)
				{
					this.InitializeSnapMirrorCtrls();
				}
				else
				{
					this.checkVerMir.Checked = false;
					this.checkVerMir.Enabled = false;
				}
			}
			this.InitializeArchiveControls();
		}

		/// <summary>
		/// The "all" entry is present only while verify mode is selected. Remove does nothing if
		/// the item is absent. When added, it becomes the fourth item and maps through
		/// m_retentionTypes by that index.
		/// </summary>
		private void ReLoadManagementGroups()
		{
			try
			{
				if (this.radioCreateBackUp.Checked)
				{
					this.comboMgmtGroup.Items.Remove(SMEStrings.StringTable.GetString("SMEUISNAPIN_ALL_3080"));
				}
				else
				{
					// Added once per switch into verify mode. It lands at index 3, which
					// GetBackupInData maps to RetentAll.
					this.comboMgmtGroup.Items.Add(SMEStrings.StringTable.GetString("SMEUISNAPIN_ALL_3080"));
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The management group list is rebuilt only when an "unlimited" item is present.
		/// </summary>
		private void radioVerifyDBLog_CheckedChanged(object sender, EventArgs e)
		{
			this.comboVer.Enabled = this.radioVerifyDBLog.Checked;
			if (!this.radioVerifyDBLog.Checked)
			{
				this.comboVer.Enabled = false;
				this.buttonAdOptions.Enabled = true;
				this.buttonBkup.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_BACKUPNOW_1929");
				this.comboVer.Enabled = true;
				this.checkVerMir.Enabled = false;
				this.checkVerMir.Checked = false;
				// After the list is rebuilt, the standard class is reselected, so a previous
				// choice is lost.
				bool bRemoteTypesLoaded = this.IsRemoteRetentionTypesLoaded();
				if (bRemoteTypesLoaded)
				{
					this.comboMgmtGroup.Items.Clear();
					int groupCount = this.m_lstMgmtGroups.Length;
					for (int i = 0; i < groupCount - 1; i++)
					{
						this.comboMgmtGroup.Items.Add(this.m_lstMgmtGroups[i]);
					}
					this.comboMgmtGroup.SelectedItem = SMEStrings.StringTable.GetString("SMEUISNAPIN_STANDARD_3056");
				}
				this.InitializeArchiveControls();
			}
			else
			{
				// In verify mode, the mirror boxes are rebuilt from the selected groups. That can
				// raise checkVerMir_CheckedChanged and reset a remote verify choice.
				this.InitializeSnapMirrorCtrls();
				// Advanced options are greyed out in verify mode, and the start button shows the
				// verify label instead of the backup label.
				this.buttonAdOptions.Enabled = false;
				this.buttonBkup.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_VERIFYNOW_1930");
				this.comboVer.Enabled = true;
			}
			this.ReLoadManagementGroups();
			this.InitializeArchiveControls();
		}

		/// <summary>
		/// Sets both mirror checkboxes from whether any selected group has a mirror volume,
		/// overwriting whatever the user had chosen.
		/// </summary>
		public void InitializeSnapMirrorCtrls()
		{
			bool bHasSnapMirror = false;
			// Asks the agent about m_lstSelSGs and m_lstSelExchHosts, not the tree's current
			// selection.
			if (this.m_Agent.DoSelectedStorageGroupsHaveSnapMirrorVolume(this.m_lstSelSGs, this.m_exInfo, this.m_lstSelExchHosts))
			{
				bHasSnapMirror = true;
			}
			if (bHasSnapMirror)
			{
				this.checkUpSnapMirror.Enabled = true;
				this.checkUpSnapMirror.Checked = true;
				this.checkVerMir.Enabled = true;
				// Setting this to true raises checkVerMir_CheckedChanged, which clears a checked
				// remote verify radio in favour of "none".
				this.checkVerMir.Checked = true;
				return;
			}
			this.checkUpSnapMirror.Enabled = false;
			this.checkUpSnapMirror.Checked = false;
			this.checkVerMir.Enabled = false;
			this.checkVerMir.Checked = false;
		}

		private void checkDelBkUps_CheckedChanged(object sender, EventArgs e)
		{
			// The two mode radios follow the checkbox, and each combo is enabled only while
			// deletion is on and its own radio is checked.
			bool enabled = this.checkDelBkUps.Checked;
			this.radioOlder.Enabled = enabled;
			this.radioExcessof.Enabled = enabled;
			if (this.checkDelBkUps.Checked)
			{
				this.comboOlder.Enabled = this.radioOlder.Checked;
				this.comboExcess.Enabled = this.radioExcessof.Checked;
				return;
			}
			this.comboOlder.Enabled = false;
			this.comboExcess.Enabled = false;
		}

		private void checkVerDBLogs_CheckedChanged(object sender, EventArgs e)
		{
			// Turning verification on rebuilds the mirror boxes from the selected groups. Turning
			// it off clears and disables mirror verification.
			if (this.checkVerDBLogs.Checked)
			{
				this.InitializeSnapMirrorCtrls();
				return;
			}
			this.checkVerMir.Enabled = false;
			this.checkVerMir.Checked = false;
		}

		private void radioOlder_CheckedChanged(object sender, EventArgs e)
		{
			this.comboOlder.Enabled = this.radioOlder.Checked;
		}

		private void radioExcessof_CheckedChanged(object sender, EventArgs e)
		{
			this.comboExcess.Enabled = this.radioExcessof.Checked;
		}

		private void panelBottom_Paint(object sender, PaintEventArgs e)
		{
		}

		private void SMEBkupDlg_Load(object sender, EventArgs e)
		{
			// If the constructor failed before m_Agent was set, InitializeControl's own catch
			// reports the resulting exception.
			this.InitializeControl();
		}

		/// <summary>
		/// Checks run in order: another active operation, the IS-not-running prompt, NFS drives,
		/// then request building. The status dialog is modeless and this form stays open.
		/// </summary>
		private void buttonBkup_Click(object sender, EventArgs e)
		{
			try
			{
				ScopeNode parentNode = ((Microsoft.ManagementConsole.View)this.m_ctrlBackup.m_parentView).ScopeNode.Parent;

				// Blocks starting a second operation against the same server while one is active.
				// The scheduling path has no such check.
				if (SMEActiveOperations.IsActive(this.m_Agent.m_strServer))
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASECOMPLETE_255"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					// When the IS service is not running, any answer except Yes returns quietly
					// without building a request.
					if (!this.m_exInfo.bRunningIS)
					{
						string message = SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERDET_3121");
						DialogResult dialogResult = MessageBox.Show(message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (dialogResult != DialogResult.Yes)
						{
							return;
						}
					}
					string nfsMessage;
					// A true result means NFS-hosted data was found. Its message is shown and
					// nothing is started.
					bool bResult = this.m_Agent.IsNFSDriveInBackupConfig(this.m_exInfo, out nfsMessage, this.m_lstSelSGs);
					if (bResult)
					{
						MessageBox.Show(nfsMessage, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						GaldaLor.SnapManager.SMEServices.SmeBackupInfo backupInfo;
						string strRunCmdHost;
						string strRunCmdPath;
						string strRunCmdArgs;
						// Passes false, so tree filter settings are never copied for an immediate
						// run.
						bResult = this.GetBackupInData(false, out backupInfo, out strRunCmdHost, out strRunCmdPath, out strRunCmdArgs);
						if (!bResult)
						{
							// A false result is logged as critical even when the user only
							// cancelled one of the prompts inside GetBackupInData.
							SMEUICommon.Logger.Write(StringTable.GetString("SMEUISNAPIN_GETBACKUPINDATA_1655"), StringTable.GetString("SMEUISNAPIN_CRITICAL_256"));
						}
						else
						{
							this.m_pDlg = new SMEStatusDlg(this.m_Agent);
							this.m_pDlg.SetType(SMEKeyStrings.TASK_TYPE_BACKUP);
							// m_pCheck was filled by GetBackupInData just before, so the status
							// dialog sees the current selection.
							this.m_pDlg.SetDataStructure(this.m_exInfo, this.m_pCheck, backupInfo, this.radioVerifyDBLog.Checked, strRunCmdHost, strRunCmdPath, strRunCmdArgs);
							// Gives the status dialog a reference back to this form.
							this.m_pDlg.m_Launch = this;
							this.m_pDlg.Show();
							this.m_pDlg.Activate();
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1646") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + ex.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// A disabled combo passes whatever its text is. Only digits and '.' are accepted, so "-1"
		/// and "1,5" fail. "2.5" passes here, but Convert.ToInt32 in GetBackupInData throws on it
		/// and the catch there reports it.
		/// </summary>
		public bool ValidateCombo(ComboBox combo)
		{
			string validChars = "0123456789.";
			if (!combo.Enabled)
			{
				return true;
			}
			string comboText = combo.Text;
			// Text rejected by SMSTR.Valid fails before the character scan.
			if (!SMSTR.Valid(comboText))
			{
				return false;
			}
			// For example, "12" passes, while "1 2" fails on the space and "1e3" fails on the 'e'.
			foreach (char c in comboText)
			{
				if (validChars.IndexOf(c) == -1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Validates the dialog and builds the backup request. It returns false after showing a
		/// message, or when the user cancels a prompt. pBkInfo may already be assigned when it
		/// returns false, so callers use it only on true. Retention settings are written to the
		/// server config partway through, so a later cancel still leaves them changed. The
		/// use-recent prompt can also uncheck the archive radios on the form.
		/// </summary>
		public bool GetBackupInData(bool bScheduledJob, out GaldaLor.SnapManager.SMEServices.SmeBackupInfo pBkInfo, out string strRunCmdHost, out string strRunCmdPath, out string strRunCmdArgs)
		{
			// Outputs are preset so every early return leaves defined values.
			pBkInfo = null;
			strRunCmdHost = null;
			strRunCmdPath = null;
			strRunCmdArgs = null;
			try
			{
				if (!this.ValidateCombo(this.comboExcess))
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDINPUTFOR_1647"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				if (!this.ValidateCombo(this.comboOlder))
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDINPUTFOR_1648"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				if (!this.ValidateCombo(this.comboVer))
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDINPUTFOR_1649"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				// All three combos are parsed whatever the mode, so non-numeric text in a disabled
				// combo still ends in the catch below.
				int excessCount = Convert.ToInt32(this.comboExcess.Text);
				float olderDays = (float)Convert.ToDouble(this.comboOlder.Text);
				int verifyCount = Convert.ToInt32(this.comboVer.Text);
				if (this.radioCreateBackUp.Checked && this.checkDelBkUps.Checked)
				{
					// For example, 0 or FILER_MAX_SNAPSHOT + 1 is rejected in excess mode. The
					// bounds are checked only when backing up with deletion on.
					if (this.radioExcessof.Checked && (excessCount > SMEKeyStrings.FILER_MAX_SNAPSHOT || excessCount < 1))
					{
						MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDNUMBERO_869"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}
					// Only exactly zero is rejected. "0.5" passes, and a negative value never gets
					// here because ValidateCombo rejects '-'.
					if (this.radioOlder.Checked && olderDays == 0f)
					{
						MessageBox.Show(StringTable.GetString("SMEUISNAPIN_YOUCANNOTDELET_870"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}
				}
				if (this.radioVerifyDBLog.Checked && (verifyCount > SMEKeyStrings.FILER_MAX_SNAPSHOT || verifyCount < 1))
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_INVALIDNUMBERO_799"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				if (this.comboMgmtGroup.SelectedIndex < 0)
				{
					MessageBox.Show(StringTable.GetString("SMEUISNAPIN_PLEASESELECTAVA_1650"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				// For example, index 2 gives RetentWeekly. Index 3 exists only in verify mode and
				// gives RetentAll.
				EnumRetentionType retentionType = this.m_retentionTypes[this.comboMgmtGroup.SelectedIndex];
				// The keep amount is the verify count in verify mode, days or count when deleting,
				// and 8 otherwise.
				float keepAmount = 8f;
				if (this.radioVerifyDBLog.Checked)
				{
					keepAmount = (float)verifyCount;
				}
				else if (this.radioCreateBackUp.Checked && this.checkDelBkUps.Checked)
				{
					// For example, older mode with "2.5" keeps 2.5, and excess mode with "10"
					// keeps 10.
					keepAmount = this.radioOlder.Checked ? olderDays : (float)excessCount;
				}
				// Rebuilt on every call so selections from an earlier call do not carry over.
				this.m_pCheck = new bool[this.m_exInfo.cSG];
				// The agent marks one flag per storage group from the selected names and hosts.
				// Later checks and the status dialog use this array.
				this.m_Agent.GetSelectedStorageGroups(ref this.m_pCheck, this.m_lstSelSGs, this.m_lstSelExchHosts, this.m_exInfo);
				if (this.checkUpSnapMirror.Checked)
				{
					string mirrorMessage;
					// The mirror check runs only when the mirror update is requested. It uses the
					// freshly built m_pCheck.
					bool bMirrorOk = this.m_Agent.CheckSnapMirror(this.m_pCheck, this.m_exInfo, out mirrorMessage);
					if (!bMirrorOk)
					{
						SMEMsgDlg msgDlg = new SMEMsgDlg();
						msgDlg.label1.Text = mirrorMessage;
						DialogResult mirrorResult = msgDlg.ShowDialog();
						// "Do not warn again" is stored on a best-effort basis. Only No aborts;
						// any other result continues.
						try
						{
							if (msgDlg.checkAgain.Checked)
							{
								uint nValue = 1u;
								SMConfig.SetCfgSetting(this.m_Agent.m_strServer, SMRegHelper.CLIENT_NOWARN_PARTIAL_MIRROR, nValue);
							}
						}
						catch (Exception)
						{
						}
						if (mirrorResult == DialogResult.No)
						{
							return false;
						}
					}
				}
				if (this.checkRuncmd.Checked)
				{
					// Cancelling this dialog aborts the request before anything is written to the
					// config.
					SMERunCommandDlg runCommandDlg = new SMERunCommandDlg(this.m_Agent);
					runCommandDlg.m_bShowMsg = false;
					if (runCommandDlg.ShowDialog() != DialogResult.OK)
					{
						return false;
					}
					// The three run-command outputs stay null unless this dialog returns OK.
					strRunCmdHost = runCommandDlg.textMachine.Text;
					strRunCmdPath = runCommandDlg.textPath.Text;
					strRunCmdArgs = runCommandDlg.richTextArguments.Text;
				}
				// Free space is checked only when creating a backup, not for verify-only runs.
				ulong requiredSpace = 0uL;
				if (this.radioCreateBackUp.Checked && !this.m_Agent.CheckFreeDiskSpaceForBackup(this.m_pCheck, ref requiredSpace, this.m_exInfo))
				{
					return false;
				}
				// Truncates the amount for the DWORD settings. Older mode with "2.5" keeps 2.5 in
				// fKeep but would be 2 here, which is why older mode stores the combo text
				// instead.
				long keepValue = (long)keepAmount;
				if (this.radioVerifyDBLog.Checked)
				{
					// InitializeControl reads this same key on the next open to preselect
					// comboVer.
					SMConfig.SetCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_ESEONLY_NUM_KEY, (uint)keepValue);
				}
				else
				{
					// Writes the delete mode that InitializeControl reads back: 1 means
					// older-than, 0 means excess. This happens even when deletion is unchecked.
					string deleteModeKey = SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY2;
					if (this.radioOlder.Checked)
					{
						// The text is stored as typed, so "2.5" is read back unchanged by
						// InitializeControl, which checks this key first.
						SMConfig.SetCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY1_1, this.comboOlder.Text);
						SMConfig.SetCfgSetting(this.m_Agent.m_strServer, deleteModeKey, 1u);
					}
					else
					{
						// The truncated count is stored under the key that InitializeControl uses
						// to preselect comboExcess.
						SMConfig.SetCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_KEY, (uint)keepValue);
						SMConfig.SetCfgSetting(this.m_Agent.m_strServer, deleteModeKey, 0u);
					}
				}
				pBkInfo = new GaldaLor.SnapManager.SMEServices.SmeBackupInfo();
				pBkInfo.strServer = this.m_exInfo.strServer;
				pBkInfo.strEseComputer = this.m_Agent.m_VerData.m_strEseComputer;
				pBkInfo.strMountPointDir = this.m_Agent.m_MPData.m_strMountPointDir;
				pBkInfo.bUseDrvLetterIfAvail = this.m_Agent.m_MPData.m_bUseDrvIfAvail;
				// 0 when ESE utility throttling is off.
				pBkInfo.IOPause = this.m_Agent.m_VerData.m_bEseUtilThrottlingEnabled ? (uint)this.m_Agent.m_VerData.m_nEseUtilThrottling : 0u;
				// Taken from the radio even when deletion is off. bDel below tells whether
				// deletion happens at all.
				pBkInfo.bDelExcess = this.radioExcessof.Checked;
				pBkInfo.bNoBackTruncateLog = this.m_Agent.m_Data.m_bVSS && this.m_bNoBackTruncatedLog;
				pBkInfo.fKeep = keepAmount;
				pBkInfo.bRunEse = this.checkVerDBLogs.Checked;
				// For example, verify mode with checkVerDBLogs unchecked gives bRunEse false and
				// bRunLogEse true.
				pBkInfo.bRunLogEse = (this.radioVerifyDBLog.Checked || this.checkVerDBLogs.Checked);
				pBkInfo.bDel = this.checkDelBkUps.Checked;
				pBkInfo.retentType = retentionType;
				pBkInfo.bUpdateMirror = this.checkUpSnapMirror.Checked;
				pBkInfo.bRunVerifOnDest = this.checkVerMir.Checked;
				if (this.m_fUtmDays != -1f && this.m_nUtmBkups != -1)
				{
					MessageBox.Show(StringTable.GetString("SMEPSSNAPIN_UTMPLEASECHOOS_345"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				pBkInfo.bNewUtm = true;
				// Without a dialog choice, the config decides: option 0 keeps a count (20 if
				// unset), 1 keeps days (3 if unset or not positive), 2 keeps FILER_MAX_SNAPSHOT,
				// and any other value aborts.
				if (this.m_fUtmDays != -1f || this.m_nUtmBkups != -1)
				{
					if (this.m_fUtmDays != -1f)
					{
						// For example, m_fUtmDays 2.5 gives bUtmDays true and fUtmKeep 2.5, and
						// m_nUtmBkups 10 gives bUtmDays false and fUtmKeep 10.
						pBkInfo.bUtmDays = true;
						pBkInfo.fUtmKeep = this.m_fUtmDays;
					}
					else
					{
						pBkInfo.bUtmDays = false;
						pBkInfo.fUtmKeep = (float)this.m_nUtmBkups;
					}
				}
				else
				{
					uint utmOption = SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_OPT_KEY);
					if (utmOption == 0u)
					{
						int utmCount = 20;
						uint utmCountSetting = SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_KEY);
						if (utmCountSetting != 0u)
						{
							utmCount = (int)utmCountSetting;
						}
						pBkInfo.bUtmDays = false;
						pBkInfo.fUtmKeep = (float)utmCount;
					}
					else if (utmOption == 1u)
					{
						string utmDaysText = "3";
						string utmDaysSetting = SMConfig.GetCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_DELSNAP_KEEPNUM_UTM_DAY_KEY);
						if (utmDaysSetting != null)
						{
							utmDaysText = utmDaysSetting;
						}
						// Non-numeric config text throws here and ends in the catch, which returns
						// false.
						double utmDays = Convert.ToDouble(utmDaysText);
						if (utmDays <= 0.0)
						{
							utmDays = 3.0;
						}
						pBkInfo.bUtmDays = true;
						pBkInfo.fUtmKeep = (float)utmDays;
					}
					else if (utmOption == 2u)
					{
						pBkInfo.bUtmDays = false;
						pBkInfo.fUtmKeep = (float)SMEKeyStrings.FILER_MAX_SNAPSHOT;
					}
					else
					{
						MessageBox.Show(StringTable.GetString("SMEPSSNAPIN_UTMPLEASECHOOS_345"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}
				}
				pBkInfo.eBackupType = this.m_eBackupType;
				pBkInfo.bDoCCRSecondary = this.bDoCCRSecondary;
				pBkInfo.bDoRemoteBkOnCCRSecondary = this.bDoRemoteBkOnCCRSecondary;
				// Secondary-copy fields are reset so they are filled only when bDoCCRSecondary is
				// set.
				pBkInfo.fDAGSecondaryKeep = -1f;
				pBkInfo.cDAGSecondary = 0u;
				pBkInfo.rgDAGSecondaryNode = null;
				if (pBkInfo.bDoCCRSecondary)
				{
					if (this.m_fSecondaryCopyBkDelAmt != -1f)
					{
						pBkInfo.bDAGSecondaryDelExcess = this.m_bSecondaryCopyBkDelExcess;
						pBkInfo.fDAGSecondaryKeep = this.m_fSecondaryCopyBkDelAmt;
					}
					else
					{
						pBkInfo.bDAGSecondaryDelExcess = true;
						// With no configured amount, 255 copies are kept in excess mode.
						pBkInfo.fDAGSecondaryKeep = 255f;
					}
					// Converts the host map into the request's node count and array by ref.
					SMEBkCopyRemote.ConvertCopyBkHostsToBkInfo(ref pBkInfo.cDAGSecondary, ref pBkInfo.rgDAGSecondaryNode, this.m_lstSecondaryCopyBkHosts);
				}
				// The short-circuit order means IsContinueOnDuplicateCopyBackups is called only
				// once per dialog. It sets m_bSecondaryCopyBkExtraWarned, and only DAG
				// secondary-copy runs reach it.
				if (!this.m_bSecondaryCopyBkExtraWarned && pBkInfo.bDoCCRSecondary && this.m_Agent.m_Data.m_bDAG && !SMEBkCopyRemote.IsContinueOnDuplicateCopyBackups(ref this.m_bSecondaryCopyBkExtraWarned, this.m_lstSelSGs, this.m_lstSelExchHosts, this))
				{
					return false;
				}
				// The DWORD is cast to int, so a value above int.MaxValue becomes negative and
				// counts as off.
				int useRecent = (int)SMConfig.GetDWORDCfgSetting(this.m_Agent.m_strServer, SMEKeyStrings.CLIENT_USERECENT_KEY);
				pBkInfo.bUseRecent = (useRecent > 0);
				pBkInfo.bFRPBackup = false;
				// Only the archive radios count here. A verify-only remote choice sets
				// bVerifyOnRemoteBackup further down instead.
				bool bArchive = this.radioArchive.Checked || this.radioArchiveVerify.Checked;
				pBkInfo.bRemoteBackup = bArchive;
				// bRemoteBackup is set before this prompt, so the No branch must clear it again.
				// Yes turns off use-recent, and Cancel aborts the whole request.
				if (this.radioCreateBackUp.Checked && bArchive && pBkInfo.bUseRecent)
				{
					DialogResult recentResult = MessageBox.Show(StringTable.GetString("SMEUISNAPIN_YOUARESELECTING_1651"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Hand);
					if (recentResult == DialogResult.No)
					{
						this.radioArchiveVerify.Checked = false;
						this.radioArchive.Checked = false;
						this.radioNoArchiveVerify.Checked = true;
						pBkInfo.bRemoteBackup = false;
					}
					else if (recentResult == DialogResult.Yes)
					{
						pBkInfo.bUseRecent = false;
					}
					else
					{
						return false;
					}
				}
				// Read after the prompt above, which may have unchecked radioArchiveVerify.
				pBkInfo.bVerifyOnRemoteBackup = this.radioArchiveVerify.Checked || this.radioVerify.Checked;
				if (pBkInfo.bVerifyOnRemoteBackup || pBkInfo.bRemoteBackup)
				{
					// The remote retention class is set only when some remote operation is
					// requested. Otherwise the request keeps its default.
					pBkInfo.remoteRetentType = SMESvrAgentBase.RemoteRetentionType(this.comboRemoteMgmtGroup.SelectedItem as string);
					// Keeping every remote copy without SnapVault needs explicit confirmation.
					if ((this.radioCreateBackUp.Checked || bArchive) && !this.bSnapVaultEnabledOnAnyDb && pBkInfo.remoteRetentType == EnumRemoteRetentionType.RemoteRetentAll)
					{
						DialogResult retentionResult = MessageBox.Show(StringTable.GetString("SMEUISNAPIN_YOUARESELECTING_1652"), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
						if (retentionResult != DialogResult.Yes)
						{
							return false;
						}
					}
				}
				// Tree filter settings are copied only for scheduled jobs on DAG servers.
				if (bScheduledJob && this.m_Agent.m_Data.m_bDAG && this.m_Provider.m_treeFilter != null)
				{
					// The active, passive, target server and activation preference filters come
					// from the provider's current tree filter.
					SMEBackupTreeFilter treeFilter = this.m_Provider.m_treeFilter;
					pBkInfo.bActiveDBOnly = treeFilter.bActiveDBOnly;
					pBkInfo.bPassiveDBOnly = treeFilter.bPassiveDBOnly;
					pBkInfo.strBackupTargetServer = treeFilter.strBackupTargetServer;
					pBkInfo.nBackOnActivationPreference = treeFilter.nBackOnActivationPreference;
				}
				return true;
			}
			catch (Exception e)
			{
				// This message also carries the stack trace, unlike the other error messages in
				// this form.
				MessageBox.Show(StringTable.GetString("SMEUISNAPIN_FAILEDTOINITIAL_1653") + StringTable.GetString("SMEUISNAPIN_DETAILS_544") + e.Message + StringTable.GetString("SMEUISNAPIN_STACKTRACE_439") + e.StackTrace, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}

		private void buttonCancel_Click_1(object sender, EventArgs e)
		{
			// Also wired as the form's CancelButton, so Escape runs this handler too.
			this.Close();
		}

		private void comboOlder_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void comboExcess_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void comboVer_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Unlike checkVerMir_Click, this also runs when code sets Checked, for example from
		/// InitializeSnapMirrorCtrls.
		/// </summary>
		private void checkVerMir_CheckedChanged(object sender, EventArgs e)
		{
			// For example, in verify mode with radioVerify checked, InitializeSnapMirrorCtrls
			// checking this box moves the choice to "none". A disabled radio is left alone.
			if (this.checkVerMir.Checked)
			{
				if (this.radioVerify.Enabled && this.radioVerify.Checked)
				{
					this.radioVerify.Checked = false;
					this.radioNoArchiveVerify.Checked = true;
				}
				if (this.radioArchiveVerify.Enabled && this.radioArchiveVerify.Checked)
				{
					this.radioArchiveVerify.Checked = false;
					this.radioNoArchiveVerify.Checked = true;
				}
			}
		}

		private void label5_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Turning the mirror update off in backup mode also clears mirror verification.
		/// </summary>
		private void checkUpSnapMirror_CheckedChanged(object sender, EventArgs e)
		{
			// In verify mode, clearing the update leaves mirror verification as it is.
			if (!this.checkUpSnapMirror.Checked && this.radioCreateBackUp.Checked)
			{
				this.checkVerMir.Checked = false;
			}
		}

		/// <summary>
		/// Same checks as backing up now, without the active-operation test. The job starts at
		/// DateTime.Now, and the dialog closes only when scheduling returns OK.
		/// </summary>
		private void buttonSchedule_Click(object sender, EventArgs e)
		{
			try
			{
				ScopeNode parentNode = ((Microsoft.ManagementConsole.View)this.m_ctrlBackup.m_parentView).ScopeNode.Parent;
				// Uses its own prompt text, and as in the backup path, any answer except Yes
				// returns without scheduling.
				if (!this.m_exInfo.bRunningIS)
				{
					string message = SMEStrings.StringTable.GetString("SMEUISNAPIN_SNAPMANAGERDET_3119");
					DialogResult dialogResult = MessageBox.Show(message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dialogResult != DialogResult.Yes)
					{
						return;
					}
				}
				string nfsMessage;
				bool bResult = this.m_Agent.IsNFSDriveInBackupConfig(this.m_exInfo, out nfsMessage, this.m_lstSelSGs);
				if (bResult)
				{
					MessageBox.Show(nfsMessage, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					GaldaLor.SnapManager.SMEServices.SmeBackupInfo backupInfo;
					string strRunCmdHost;
					string strRunCmdPath;
					string strRunCmdArgs;
					// Passes true, so on DAG servers the tree filter settings are copied into the
					// request.
					bResult = this.GetBackupInData(true, out backupInfo, out strRunCmdHost, out strRunCmdPath, out strRunCmdArgs);
					if (bResult)
					{
						SMEJobInitializer jobInitializer = new SMEJobInitializer(this.m_Agent);
						// The selection flags, request, verify mode and run-command values go to
						// the initializer together with the current time.
						jobInitializer.SetDataStructure(this.m_exInfo, this.m_pCheck, backupInfo, this.radioVerifyDBLog.Checked, strRunCmdHost, strRunCmdPath, strRunCmdArgs, DateTime.Now, 0);
						// The provider's included tree groups are passed separately from m_pCheck.
						jobInitializer.SetIncludedTreeSG(this.m_Provider.m_includedTreeSG);
						DialogResult scheduleResult = jobInitializer.ScheduleJob();
						if (scheduleResult == DialogResult.OK)
						{
							this.Close();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Nested so that a failure while building the message does not escape the handler.
				try
				{
					string innerMessage = string.Empty;
					// The inner exception text is appended only when SMSTR.Valid accepts it.
					// Otherwise an empty string follows the newline.
					if (ex.InnerException != null && SMSTR.Valid(ex.InnerException.Message))
					{
						innerMessage = ex.InnerException.Message;
					}
					MessageBox.Show(string.Concat(new string[]
					{
						StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1654"),
						StringTable.GetString("SMEUISNAPIN_DETAILS_28"),
						ex.Message,
						"\n",
						innerMessage
					}), StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				catch (Exception)
				{
				}
			}
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{
		}

		private void radioArchive_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void radioVerify_CheckedChanged(object sender, EventArgs e)
		{
			// The list rebuild runs when radioVerify is cleared or when backup mode is active, but
			// only if an "unlimited" item is present.
			if (!this.radioVerify.Checked || this.radioCreateBackUp.Checked)
			{
				bool bRemoteTypesLoaded = this.IsRemoteRetentionTypesLoaded();
				if (bRemoteTypesLoaded)
				{
					this.comboMgmtGroup.Items.Clear();
					int groupCount = this.m_lstMgmtGroups.Length;
					for (int i = 0; i < groupCount - 1; i++)
					{
						this.comboMgmtGroup.Items.Add(this.m_lstMgmtGroups[i]);
					}
					this.comboMgmtGroup.SelectedItem = SMEStrings.StringTable.GetString("SMEUISNAPIN_STANDARD_3056");
				}
			}
			// A remote verify choice and mirror verification are not kept together. A checked,
			// enabled checkVerMir is cleared.
			if (this.radioVerify.Checked || this.radioArchiveVerify.Checked)
			{
				if (this.checkVerMir.Enabled && this.checkVerMir.Checked)
				{
					this.checkVerMir.Checked = false;
				}
			}
		}

		/// <summary>
		/// Case-insensitive match of combo items against the literal "unlimited".
		/// </summary>
		public bool IsRemoteRetentionTypesLoaded()
		{
			// Scans comboMgmtGroup, not the remote combo, and returns at the first match.
			foreach (object item in this.comboMgmtGroup.Items)
			{
				string itemText = item as string;
				// Both sides are lowered with the current culture before the ordinal string
				// comparison.
				if (!string.IsNullOrEmpty(itemText) && itemText.ToLower() == "unlimited".ToLower())
				{
					return true;
				}
			}
			return false;
		}

		private void label2_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Acts only for data sets. An item matching none of the strings leaves the label
		/// unchanged.
		/// </summary>
		private void comboRemoteMgmtGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.bDataSetEnabled)
			{
				return;
			}
			// Each branch compares the selected item with a localized string. For example, the
			// weekly entry with 604800 s shows a days string of 7.
			if (this.comboRemoteMgmtGroup.SelectedItem.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_DAILY_3035")))
			{
				this.labelRetentionValue.Text = this.convertRetentionDuration(this.m_exInfo.ulDailyRetentionDuration);
				return;
			}
			if (this.comboRemoteMgmtGroup.SelectedItem.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_HOURLY_3082")))
			{
				this.labelRetentionValue.Text = this.convertRetentionDuration(this.m_exInfo.ulHourlyRetentionDuration);
				return;
			}
			if (this.comboRemoteMgmtGroup.SelectedItem.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_MONTHLY_3038")))
			{
				this.labelRetentionValue.Text = this.convertRetentionDuration(this.m_exInfo.ulMonthlyRetentionDuration);
				return;
			}
			if (this.comboRemoteMgmtGroup.SelectedItem.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_UNLIMITED_3081")))
			{
				this.labelRetentionValue.Text = SMEStrings.StringTable.GetString("SMEUISNAPIN_UNLIMITED_3081");
				return;
			}
			if (this.comboRemoteMgmtGroup.SelectedItem.Equals(SMEStrings.StringTable.GetString("SMEUISNAPIN_WEEKLY_3079")))
			{
				this.labelRetentionValue.Text = this.convertRetentionDuration(this.m_exInfo.ulWeeklyRetentionDuration);
			}
		}

		/// <summary>
		/// Converts a duration in seconds to a localized minutes, hours, days or weeks string.
		/// Integer division drops leftover seconds first: 3599 s gives 59 minutes. The boundaries
		/// are strict: 3600 s is 60, which still reads as minutes; 7200 s gives 2 hours; 90000 s is
		/// 25 hours, so about 1.04 days; 604800 s is exactly 7 days and stays in days; 1209600 s
		/// gives 2 weeks.
		/// </summary>
		public string convertRetentionDuration(ulong retentionDuration)
		{
			// Integer division runs before the float conversion. For example, 119 s becomes 1
			// minute, not 1.98.
			float minutes = (float)(retentionDuration / 60uL);
			string result;
			if (minutes > 60f)
			{
				float hours = minutes / 60f;
				if (hours <= 24f)
				{
					result = string.Format(StringTable.GetString("SMEUISNAPIN_RETENTIONHOURS_4018"), hours);
					return result;
				}
				// Reached only above 24 hours, so days is always greater than 1 here.
				float days = hours / 24f;
				if (days > 7f)
				{
					float weeks = days / 7f;
					result = string.Format(StringTable.GetString("SMEUISNAPIN_RETENTIONWEEKS_4019"), weeks);
					return result;
				}
				result = string.Format(StringTable.GetString("SMEUISNAPIN_RETENTIONDAYS_4017"), days);
			}
			else
			{
				result = string.Format(StringTable.GetString("SMEUISNAPIN_RETENTIONMINUTE_4016"), minutes);
			}
			return result;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout builds the controls, applies localized resources and wires most
		/// CheckedChanged and Click handlers. The archive radio Click handlers and the checkVerMir
		/// Click handler are added in the constructor instead. buttonBkup is the AcceptButton, so
		/// Enter starts a backup at once, and buttonCancel is the CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SMEBkupDlg));
			this.panel2 = new Panel();
			this.panelBottom = new Panel();
			this.groupBox2 = new GroupBox();
			this.checkVerMir = new CheckBox();
			this.checkUpSnapMirror = new CheckBox();
			this.groupArchival = new GroupBox();
			this.labelRetentionValue = new Label();
			this.label8 = new Label();
			this.labelRetentionDuration = new Label();
			this.labelRetentionType = new Label();
			this.radioArchive = new RadioButton();
			this.radioVerify = new RadioButton();
			this.radioNoArchiveVerify = new RadioButton();
			this.radioArchiveVerify = new RadioButton();
			this.labelRetention = new Label();
			this.comboRemoteMgmtGroup = new ComboBox();
			this.pictureBox1 = new PictureBox();
			this.labelExServer = new Label();
			this.label3 = new Label();
			this.listSGs = new ListBox();
			this.label2 = new Label();
			this.buttonCancel = new Button();
			this.buttonAdOptions = new Button();
			this.buttonSchedule = new Button();
			this.buttonBkup = new Button();
			this.groupOpOptions = new GroupBox();
			this.checkRuncmd = new CheckBox();
			this.label6 = new Label();
			this.comboMgmtGroup = new ComboBox();
			this.groupOperationSel = new GroupBox();
			this.comboVer = new ComboBox();
			this.label5 = new Label();
			this.comboBox3 = new ComboBox();
			this.radioVerifyDBLog = new RadioButton();
			this.radioCreateBackUp = new RadioButton();
			this.groupBackUpOptions = new GroupBox();
			this.checkVerDBLogs = new CheckBox();
			this.checkDelBkUps = new CheckBox();
			this.groupBox1 = new GroupBox();
			this.buttonUtmRestore = new Button();
			this.comboExcess = new ComboBox();
			this.comboOlder = new ComboBox();
			this.radioExcessof = new RadioButton();
			this.radioOlder = new RadioButton();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.panel2.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupArchival.SuspendLayout();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			this.groupOpOptions.SuspendLayout();
			this.groupOperationSel.SuspendLayout();
			this.groupBackUpOptions.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			base.SuspendLayout();
			this.panel2.Controls.Add(this.panelBottom);
			componentResourceManager.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			this.panelBottom.Controls.Add(this.groupBox2);
			this.panelBottom.Controls.Add(this.groupArchival);
			this.panelBottom.Controls.Add(this.pictureBox1);
			this.panelBottom.Controls.Add(this.labelExServer);
			this.panelBottom.Controls.Add(this.label3);
			this.panelBottom.Controls.Add(this.listSGs);
			this.panelBottom.Controls.Add(this.label2);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Controls.Add(this.buttonAdOptions);
			this.panelBottom.Controls.Add(this.buttonSchedule);
			this.panelBottom.Controls.Add(this.buttonBkup);
			this.panelBottom.Controls.Add(this.groupOpOptions);
			this.panelBottom.Controls.Add(this.groupOperationSel);
			componentResourceManager.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Paint += new PaintEventHandler(this.panelBottom_Paint);
			this.groupBox2.Controls.Add(this.checkVerMir);
			this.groupBox2.Controls.Add(this.checkUpSnapMirror);
			componentResourceManager.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			componentResourceManager.ApplyResources(this.checkVerMir, "checkVerMir");
			this.checkVerMir.Name = "checkVerMir";
			this.checkVerMir.UseVisualStyleBackColor = true;
			this.checkVerMir.CheckedChanged += new EventHandler(this.checkVerMir_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkUpSnapMirror, "checkUpSnapMirror");
			this.checkUpSnapMirror.Name = "checkUpSnapMirror";
			this.checkUpSnapMirror.UseVisualStyleBackColor = true;
			this.checkUpSnapMirror.CheckedChanged += new EventHandler(this.checkUpSnapMirror_CheckedChanged);
			this.groupArchival.Controls.Add(this.labelRetentionValue);
			this.groupArchival.Controls.Add(this.label8);
			this.groupArchival.Controls.Add(this.labelRetentionDuration);
			this.groupArchival.Controls.Add(this.labelRetentionType);
			this.groupArchival.Controls.Add(this.radioArchive);
			this.groupArchival.Controls.Add(this.radioVerify);
			this.groupArchival.Controls.Add(this.radioNoArchiveVerify);
			this.groupArchival.Controls.Add(this.radioArchiveVerify);
			this.groupArchival.Controls.Add(this.labelRetention);
			this.groupArchival.Controls.Add(this.comboRemoteMgmtGroup);
			componentResourceManager.ApplyResources(this.groupArchival, "groupArchival");
			this.groupArchival.Name = "groupArchival";
			this.groupArchival.TabStop = false;
			componentResourceManager.ApplyResources(this.labelRetentionValue, "labelRetentionValue");
			this.labelRetentionValue.Name = "labelRetentionValue";
			componentResourceManager.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			componentResourceManager.ApplyResources(this.labelRetentionDuration, "labelRetentionDuration");
			this.labelRetentionDuration.Name = "labelRetentionDuration";
			componentResourceManager.ApplyResources(this.labelRetentionType, "labelRetentionType");
			this.labelRetentionType.Name = "labelRetentionType";
			componentResourceManager.ApplyResources(this.radioArchive, "radioArchive");
			this.radioArchive.Name = "radioArchive";
			this.radioArchive.TabStop = true;
			this.radioArchive.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.radioVerify, "radioVerify");
			this.radioVerify.Name = "radioVerify";
			this.radioVerify.TabStop = true;
			this.radioVerify.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.radioNoArchiveVerify, "radioNoArchiveVerify");
			this.radioNoArchiveVerify.Name = "radioNoArchiveVerify";
			this.radioNoArchiveVerify.TabStop = true;
			this.radioNoArchiveVerify.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.radioArchiveVerify, "radioArchiveVerify");
			this.radioArchiveVerify.Name = "radioArchiveVerify";
			this.radioArchiveVerify.TabStop = true;
			this.radioArchiveVerify.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.labelRetention, "labelRetention");
			this.labelRetention.Name = "labelRetention";
			this.comboRemoteMgmtGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboRemoteMgmtGroup.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.comboRemoteMgmtGroup, "comboRemoteMgmtGroup");
			this.comboRemoteMgmtGroup.Name = "comboRemoteMgmtGroup";
			this.comboRemoteMgmtGroup.SelectedIndexChanged += new EventHandler(this.comboRemoteMgmtGroup_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.labelExServer, "labelExServer");
			this.labelExServer.Name = "labelExServer";
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.listSGs.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.listSGs, "listSGs");
			this.listSGs.Name = "listSGs";
			this.listSGs.SelectionMode = SelectionMode.None;
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.Click += new EventHandler(this.label2_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			componentResourceManager.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click_1);
			componentResourceManager.ApplyResources(this.buttonAdOptions, "buttonAdOptions");
			this.buttonAdOptions.Name = "buttonAdOptions";
			this.buttonAdOptions.UseVisualStyleBackColor = true;
			this.buttonAdOptions.Click += new EventHandler(this.buttonAdOptions_Click);
			componentResourceManager.ApplyResources(this.buttonSchedule, "buttonSchedule");
			this.buttonSchedule.Name = "buttonSchedule";
			this.buttonSchedule.UseVisualStyleBackColor = true;
			this.buttonSchedule.Click += new EventHandler(this.buttonSchedule_Click);
			componentResourceManager.ApplyResources(this.buttonBkup, "buttonBkup");
			this.buttonBkup.Name = "buttonBkup";
			this.buttonBkup.UseVisualStyleBackColor = true;
			this.buttonBkup.Click += new EventHandler(this.buttonBkup_Click);
			this.groupOpOptions.Controls.Add(this.checkRuncmd);
			this.groupOpOptions.Controls.Add(this.label6);
			this.groupOpOptions.Controls.Add(this.comboMgmtGroup);
			componentResourceManager.ApplyResources(this.groupOpOptions, "groupOpOptions");
			this.groupOpOptions.Name = "groupOpOptions";
			this.groupOpOptions.TabStop = false;
			componentResourceManager.ApplyResources(this.checkRuncmd, "checkRuncmd");
			this.checkRuncmd.Name = "checkRuncmd";
			this.checkRuncmd.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			this.comboMgmtGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboMgmtGroup.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.comboMgmtGroup, "comboMgmtGroup");
			this.comboMgmtGroup.Name = "comboMgmtGroup";
			this.groupOperationSel.Controls.Add(this.comboVer);
			this.groupOperationSel.Controls.Add(this.label5);
			this.groupOperationSel.Controls.Add(this.comboBox3);
			this.groupOperationSel.Controls.Add(this.radioVerifyDBLog);
			this.groupOperationSel.Controls.Add(this.radioCreateBackUp);
			this.groupOperationSel.Controls.Add(this.groupBackUpOptions);
			componentResourceManager.ApplyResources(this.groupOperationSel, "groupOperationSel");
			this.groupOperationSel.Name = "groupOperationSel";
			this.groupOperationSel.TabStop = false;
			this.comboVer.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.comboVer, "comboVer");
			this.comboVer.Name = "comboVer";
			this.comboVer.SelectedIndexChanged += new EventHandler(this.comboVer_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.label5.Click += new EventHandler(this.label5_Click);
			this.comboBox3.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.comboBox3, "comboBox3");
			this.comboBox3.Name = "comboBox3";
			componentResourceManager.ApplyResources(this.radioVerifyDBLog, "radioVerifyDBLog");
			this.radioVerifyDBLog.Name = "radioVerifyDBLog";
			this.radioVerifyDBLog.TabStop = true;
			this.radioVerifyDBLog.UseVisualStyleBackColor = true;
			this.radioVerifyDBLog.CheckedChanged += new EventHandler(this.radioVerifyDBLog_CheckedChanged);
			componentResourceManager.ApplyResources(this.radioCreateBackUp, "radioCreateBackUp");
			this.radioCreateBackUp.Name = "radioCreateBackUp";
			this.radioCreateBackUp.TabStop = true;
			this.radioCreateBackUp.UseVisualStyleBackColor = true;
			this.radioCreateBackUp.CheckedChanged += new EventHandler(this.radioCreateBackUp_CheckedChanged);
			this.groupBackUpOptions.Controls.Add(this.checkVerDBLogs);
			this.groupBackUpOptions.Controls.Add(this.checkDelBkUps);
			this.groupBackUpOptions.Controls.Add(this.groupBox1);
			componentResourceManager.ApplyResources(this.groupBackUpOptions, "groupBackUpOptions");
			this.groupBackUpOptions.Name = "groupBackUpOptions";
			this.groupBackUpOptions.TabStop = false;
			componentResourceManager.ApplyResources(this.checkVerDBLogs, "checkVerDBLogs");
			this.checkVerDBLogs.Name = "checkVerDBLogs";
			this.checkVerDBLogs.UseVisualStyleBackColor = true;
			this.checkVerDBLogs.CheckedChanged += new EventHandler(this.checkVerDBLogs_CheckedChanged);
			componentResourceManager.ApplyResources(this.checkDelBkUps, "checkDelBkUps");
			this.checkDelBkUps.Name = "checkDelBkUps";
			this.checkDelBkUps.UseVisualStyleBackColor = true;
			this.checkDelBkUps.CheckedChanged += new EventHandler(this.checkDelBkUps_CheckedChanged);
			this.groupBox1.Controls.Add(this.buttonUtmRestore);
			this.groupBox1.Controls.Add(this.comboExcess);
			this.groupBox1.Controls.Add(this.comboOlder);
			this.groupBox1.Controls.Add(this.radioExcessof);
			this.groupBox1.Controls.Add(this.radioOlder);
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.buttonUtmRestore, "buttonUtmRestore");
			this.buttonUtmRestore.Name = "buttonUtmRestore";
			this.buttonUtmRestore.UseVisualStyleBackColor = true;
			this.buttonUtmRestore.Click += new EventHandler(this.buttonUtmRestore_Click);
			this.comboExcess.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.comboExcess, "comboExcess");
			this.comboExcess.Name = "comboExcess";
			this.comboExcess.SelectedIndexChanged += new EventHandler(this.comboExcess_SelectedIndexChanged);
			this.comboOlder.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.comboOlder, "comboOlder");
			this.comboOlder.Name = "comboOlder";
			this.comboOlder.SelectedIndexChanged += new EventHandler(this.comboOlder_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.radioExcessof, "radioExcessof");
			this.radioExcessof.Name = "radioExcessof";
			this.radioExcessof.TabStop = true;
			this.radioExcessof.UseVisualStyleBackColor = true;
			this.radioExcessof.CheckedChanged += new EventHandler(this.radioExcessof_CheckedChanged);
			componentResourceManager.ApplyResources(this.radioOlder, "radioOlder");
			this.radioOlder.Name = "radioOlder";
			this.radioOlder.TabStop = true;
			this.radioOlder.UseVisualStyleBackColor = true;
			this.radioOlder.CheckedChanged += new EventHandler(this.radioOlder_CheckedChanged);
			componentResourceManager.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			base.AcceptButton = this.buttonBkup;
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.buttonCancel;
			base.Controls.Add(this.tableLayoutPanel1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "SMEBkupDlg";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.Load += new EventHandler(this.SMEBkupDlg_Load);
			this.panel2.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupArchival.ResumeLayout(false);
			this.groupArchival.PerformLayout();
			((ISupportInitialize)this.pictureBox1).EndInit();
			this.groupOpOptions.ResumeLayout(false);
			this.groupOpOptions.PerformLayout();
			this.groupOperationSel.ResumeLayout(false);
			this.groupOperationSel.PerformLayout();
			this.groupBackUpOptions.ResumeLayout(false);
			this.groupBackUpOptions.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
