/*
 * Restore wizard page that asks for a server and a folder of snapshot information before handing
 * over to the backup selection page. Initialize must run before the page is used, because LoadData
 * and FillPathCombox read the agent taken from the owning SMERestoreWz. Each activation reloads
 * the server list and asks the agent's service for snapshot paths, turning the first snapshot path
 * of each entry into a folder. ProcessPage checks both combo texts, and ActionNext then hides this
 * page's panel and hands the wizard its ctlRstBackup page, while the navigation links live in the
 * SMWzPageMetadata kept in Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SMUIBaseLib;
using GaldaLor.SnapManager.SMEServices;
using SMEUICommon;


namespace SMEUISnapin
{
    public class SMEWzRstArchive : System.Windows.Forms.UserControl, SMUIBaseLib.ISMWizardPage
    {
        /// <summary>
        /// Owning wizard, used for every navigation call; set by Initialize or WzBase.
        /// </summary>
        protected SMUIBaseLib.SMWizBase m_smWz = null;
        public SMERestoreWz m_Wizard = null;
        public SMEAgent m_Agent = null;
        public UInt32 m_nTargetVersion = 0;

        private IContainer components;
        public Button buttonBrowse;
        public ComboBox comboSIFPath;
        public Label label4;
        public Label label3;
        public ComboBox comboServer;
        public Label label2;
        public Label label1;

        protected SMEWzRstRecSGData m_pageData = new SMEWzRstRecSGData();

        public SMEWzRstRecSGData WzPageData
        {
            get { return m_pageData; }
            set { m_pageData = value; }
        }

        public void Initialize(SMWizBase smWz)
        {
            m_smWz = smWz;
            // The wizard must be an SMERestoreWz: otherwise the cast yields null and reading
            // m_Agent on the next line throws.
            m_Wizard = m_smWz as SMERestoreWz;
            m_Agent = m_Wizard.m_Agent;

        }

        /// <summary>
        /// Setting the wizard here leaves m_Wizard and m_Agent unchanged, and LoadData and
        /// ActionNext depend on both, so Initialize is still required.
        /// </summary>
        public SMUIBaseLib.SMWizBase WzBase
        {
            get
            {
                return m_smWz;
            }
            set
            {
                m_smWz = value;
            }
        }


        //--- creator
        public SMEWzRstArchive()
        {
            SMEStrings.StringTable.InitializeCulture(null);
            InitializeComponent();

            // ActionNext and ActionBack cast Tag back to SMWzPageMetadata, so Tag must hold this
            // object and nothing else.
            SMWzPageMetadata p = new SMWzPageMetadata(this);
            this.Tag = p;


        }


        /// <summary>
        /// Loading runs on every activation, so coming back to this page rebuilds both lists, and
        /// any earlier server choice is replaced by the agent's server when it is listed.
        /// </summary>
        public void OnActivatePage()
        {
            LoadData();

            return;
        }

        public string NavigationID
        {
            get
            {
                return (SMEStrings.StringTable.GetString("SMEUISNAPIN_START_194"));
            }
        }

        public string PageTitle
        {
            get
            {
                return (SMEStrings.StringTable.GetString("SMEUISNAPIN_RESTOREFROMUNM_1382"));
            }
        }

        public bool ShowHelp
        {
            get
            {
                return (true);
            }
        }
        public bool ShowBack
        {
            get
            {
                return (true);
            }
        }
        public bool ShowNext
        {
            get
            {
                return (true);
            }
        }


        public bool ShowFinish
        {
            get
            {
                return (false);
            }
        }
        public bool ShowCancel
        {
            get
            {
                return (true);
            }
        }


        /// <summary>
        /// The server is checked before the folder, and the first empty entry shows one warning and
        /// stops; the folder combo is editable, so a typed path also passes.
        /// </summary>
        public bool ProcessPage()
        {
            //  Check if the inputs are valid
            if (!SMSTR.Valid(comboServer.Text))
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESPECIFYA_986"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (!SMSTR.Valid(comboSIFPath.Text))
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESPECIFYA_1452"), SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }


        public void ActionNext()
        {
            // Validation is repeated here so the page never advances with an empty entry; on
            // failure it simply stays shown.
            if (!ProcessPage())
            {
                return;
            }
            SMWzPageMetadata p = (SMWzPageMetadata)(this.Tag);
            p.m_panelCurrent.Visible = false;

            SMEWzRstBackup pg = m_Wizard.ctlRstBackup;
            m_smWz.AddtoWizard(this, pg);
        }

        public void ActionBack()
        {
            SMWzPageMetadata p = (SMWzPageMetadata)(this.Tag);
            p.m_panelCurrent.Visible = false;
            // Going back needs no validation: the panel is hidden and the page stored as m_wzPrev
            // is shown.
            m_smWz.ShowWizardPage(p.m_wzPrev, true);
        }

        /// <summary>
        /// Cancel is always allowed from this page; finish is accepted too, though ShowFinish keeps
        /// the Finish button hidden.
        /// </summary>
        public bool ActionCancel()
        {
            return (true);
        }

        public bool ActionFinish()
        {
            return (true);
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-5ACFF9BF-E044-4103-A3C3-4CB3132D3E5A.html");
        }

        private void txtExSG_TextChanged(object sender, EventArgs e)
        {

        }

        private void SMEWzRstRecSG_Load(object sender, EventArgs e)
        {



        }

        public bool LoadData()
        {
            bool flg;
            try
            {
                // fill the first combo with server name
                List<SmeExchangeData> lstserver = new List<SmeExchangeData>();
                // The out parameter replaces the empty list created above with the helper's own
                // list.
                SMEExHelper.GetExchangeDataForAll(out lstserver);
                comboServer.Items.Clear();
                foreach (SmeExchangeData server in lstserver)
                {
                    comboServer.Items.Add(server.strServerName);
                    // Names are compared after ToLower, so the agent's server is matched
                    // regardless of case; if several entries match, the last one stays selected.
                    if (server.strServerName.ToLower() == m_Agent.m_strServer.ToLower())
                    {
                        comboServer.Text = server.strServerName;
                    }
                }
                // The path lookup runs inside the try, so an exception there also ends in the
                // error box and a false result.
                FillPathCombox();
                flg = true;
            }
            catch (Exception excp)
            {
                // The message joins localized headings with the exception message and its stack
                // trace.
                MessageBox.Show(SMEStrings.StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1902")
                                + SMEStrings.StringTable.GetString("SMEUISNAPIN_DETAILS_609")
                                + excp.Message + "\n"
                                + SMEStrings.StringTable.GetString("SMEUISNAPIN_STACKTRACE_439")
                                + excp.StackTrace, SMEStrings.StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                flg = false;
            }
            return flg;
        }

        public void FillPathCombox()
        {
            // Without a service provider the path list is left as it was.
            if (m_Agent.ServiceProvider != null)
            {
                SmeBackupSnapshotDirInfo snapshotdir = null;
                String strServer = m_Agent.m_strServer;
                UInt32 hr = 0;
                UInt32 hrError;
                try
                {
                    // Every failure, whether a protocol error, a typed fault carrying SmException,
                    // another fault or any other exception, is reduced to an HRESULT in hr; the
                    // typed fault must come before the plain FaultException, because C# rejects a
                    // catch that follows a more general one.
                    try
                    {
                        // Paths are requested for the agent's own server, m_strServer, not for the
                        // name chosen in comboServer.
                        m_Agent.ServiceProvider.restore.GetSnapInfoPathsForRestore(strServer, ref snapshotdir, null, true, true, null);
                    }
                    catch (System.ServiceModel.ProtocolException Exception)
                    {
                        hr = (UInt32)Marshal.GetHRForException(Exception);
                    }
                    catch (System.ServiceModel.FaultException<SmException> ex)
                    {
                        hr = (UInt32)ex.Detail.ErrorCode;
                    }
                    catch (System.ServiceModel.FaultException Exception)
                    {
                        hr = (UInt32)Marshal.GetHRForException(Exception);
                    }
                    catch (Exception Exception)
                    {
                        hr = (UInt32)Marshal.GetHRForException(Exception);
                    }

                }
                finally
                {
                    // hr stays 0 when the call succeeds; on a failed result the method returns
                    // before the combo is cleared, so the old entries remain.
                    hrError = hr;
                }
                if (SMEHResults.FAILED(hrError))
                {
                    return;
                }
                comboSIFPath.Items.Clear();
                String snapinfoPath = String.Empty;
                // Each entry of rgSGDir adds at most one folder: only its first snapshot's path is
                // used, entries without snapshots or with an invalid path are skipped, and an
                // entry is listed only when PathRemoveFileSpec returns true, using the shortened
                // buffer text.
                for (UInt32 iSG = 0; iSG < snapshotdir.cwSGs; iSG++)
                {
                    if (snapshotdir.rgSGDir[iSG].rgSnapShot != null &&
                        snapshotdir.rgSGDir[iSG].rgSnapShot.Length > 0 &&
                        SMSTR.Valid(snapshotdir.rgSGDir[iSG].rgSnapShot[0].strSnapInfoPath))
                    {
                        snapinfoPath = snapshotdir.rgSGDir[iSG].rgSnapShot[0].strSnapInfoPath;
                        StringBuilder buffer = new StringBuilder(snapinfoPath);
                        if (SMESvrAgentBase.PathRemoveFileSpec(ref buffer))
                        {
                            snapinfoPath = buffer.ToString();
                            comboSIFPath.Items.Add(snapinfoPath);
                            // Index 0 is preselected only when entry 0 itself yields a folder; if
                            // entry 0 is skipped, later folders are still listed but none is
                            // selected.
                            if (iSG == 0)
                            {
                                comboSIFPath.SelectedIndex = 0;
                            }
                        }
                    }
                }
            }
        }

        private void labelRSG_Click(object sender, EventArgs e)
        {

        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.Description = SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTAS_1456");
            folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
            folderDialog.ShowNewFolderButton = false;
            folderDialog.SelectedPath = comboServer.Text;
            DialogResult result = folderDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                comboServer.Text = folderDialog.SelectedPath;
            }
        }

        private void buttonBrowse_Click_1(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            folderDialog.Description = SMEStrings.StringTable.GetString("SMEUISNAPIN_PLEASESELECTAS_1456");
            folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
            folderDialog.ShowNewFolderButton = false;
            // The dialog opens at the path already in the folder combo, and the choice replaces
            // that text only when the user confirms with OK.
            folderDialog.SelectedPath = comboSIFPath.Text;
            DialogResult result = folderDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                comboSIFPath.Text = folderDialog.SelectedPath;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// comboServer is a DropDownList, so its text can only be one of the loaded server names,
        /// while comboSIFPath keeps the default style and accepts typed paths.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SMEWzRstArchive));
            this.buttonBrowse = new Button();
            this.comboSIFPath = new ComboBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.comboServer = new ComboBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click_1);
            // 
            // comboSIFPath
            // 
            this.comboSIFPath.FormattingEnabled = true;
            resources.ApplyResources(this.comboSIFPath, "comboSIFPath");
            this.comboSIFPath.Name = "comboSIFPath";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboServer
            // 
            this.comboServer.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboServer.FormattingEnabled = true;
            resources.ApplyResources(this.comboServer, "comboServer");
            this.comboServer.Name = "comboServer";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SMEWzRstArchive
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.comboSIFPath);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboServer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "SMEWzRstArchive";
            this.Load += new EventHandler(this.SMEWzRstRecSG_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
