/*
 * Shows a confirmation dialog for deleting one backup and sends the deletion to the service. The
 * host fills the public fields before showing the form: m_Agent, m_pDataInfo, m_ctrlRst,
 * m_wszServer, m_bRemoteBackup and SnapVaultSecondary. On load, the text boxes are made read-only
 * and LoadData copies the backup details and any co-backups from m_pDataInfo into the controls. On
 * OK, the user confirms, and the handler writes the log-retention choice and the SnapVault
 * filer/volume pairs into m_pDataInfo. It then calls DeleteSingleBackup, turns any exception into
 * a numeric result code and reports success or failure in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SMEUICommon;
using GaldaLor.SnapManager.SMEServices;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.ServiceModel;
using System.Resources;

namespace SMEUISnapin
{
    using SMEStrings = global::SMEStrings.StringTable;

    public partial class SMEDelBkup : Form
    {
        /// <summary>
        /// buttonOK_Click dereferences m_Agent without a null check, so it must be set before OK is
        /// clicked; the parameterless constructor leaves it null.
        /// </summary>
        public SMEAgent m_Agent = null;  //pointer to host
        public SMERestoreCtrl m_ctrlRst = null;  //pointer to host
        /// <summary>
        /// LoadData reads this object, and buttonOK_Click writes bDelLogFiles and the SnapVault
        /// pair fields into it before passing it to the service.
        /// </summary>
        public SmeBackupDataInfo m_pDataInfo = null; //pointer to host
        public bool m_bRemoteBackup = false; //true for remote dataset, false for local dataset
        public string m_wszServer = string.Empty;
        /// <summary>
        /// Element 0 holds a count as a decimal string and each later element is "filer:volume",
        /// for example {"2", "f1:v1", "f2:v2"}.
        /// </summary>
        public string[] SnapVaultSecondary = null;

        public SMEDelBkup(SMEAgent agent)
        {
            SMEStrings.InitializeCulture(null);
            InitializeComponent();
            m_Agent = agent;
        }

        public SMEDelBkup()
        {
            SMEStrings.InitializeCulture(null);
            InitializeComponent();
        }

        /// <summary>
        /// Because buttonOK has DialogResult.OK, the modal dialog closes once this handler returns,
        /// including when the user answers No.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                //ask the user if he is sure to proceed
                if (System.Windows.Forms.MessageBox.Show(SMEStrings.GetString("SMEUISNAPIN_AREYOUSUREYOUW_290"),
                                  SMEStrings.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                                  MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                //if retainSnapShot is true, do not delete the log snap info
                m_pDataInfo.bDelLogFiles = !checkRetain.Checked;

                // When the agent fails this check, no deletion runs and no message is shown.
                if (true == m_Agent.ValidateISnapMgr())
                {
                    // The code stays 0 when the call succeeds; each catch below replaces it with a
                    // code derived from the exception.
                    uint SMEHResult = 0;
                    string message = string.Empty;

                    try
                    {
                        // Populate snapVault secondary data
                        PopulateSnapvaultSecondariesInput();

                        m_Agent.ServiceProvider.deletion.DeleteSingleBackup(m_pDataInfo, m_wszServer, m_bRemoteBackup);
                    }
                    catch (ProtocolException ex)
                    {
                        SMEHResult = (uint)Marshal.GetHRForException(ex);
                    }
                    catch (FaultException<SmException> pSmException)
                    {
                        // The generic FaultException<SmException> must be caught before plain
                        // FaultException, which it derives from. Only this branch keeps the
                        // service's message text.
                        SMEHResult = (uint)pSmException.Detail.ErrorCode;
                        message = pSmException.Message;
                    }
                    catch (FaultException faultEx)
                    {
                        SMEHResult = (uint)Marshal.GetHRForException(faultEx);
                    }
                    catch (Exception ex)
                    {
                        SMEHResult = (uint)Marshal.GetHRForException(ex);
                    }

                    // The parent view is refreshed after both success and failure, so the list
                    // reflects whatever the service actually removed.
                    if (null != m_ctrlRst)
                        m_ctrlRst.m_parentView.Refresh();

                    if (SMEHResults.FAILED(SMEHResult))
                    {
                        string errMessage;
                        // message is only filled by the SmException branch. For these two codes
                        // the service text is shown; E_FAIL uses a different template; any other
                        // failure shows the error description looked up from the code.
                        if (SMEHResult == 0xC004030B && message != string.Empty)
                        {
                            errMessage = string.Format(SMEStrings.GetString("SMEUISNAPIN_FAILEDTODELETE_3125"), message.ToString());
                        }
                        else if (SMEHResult == SMEHResults.E_FAIL)
                        {
                            errMessage = string.Format(SMEStrings.GetString("SMEUISNAPIN_FAILEDTODELETE_38"),
                            SMEUICommon.SmeErrors.GetErrorDescription((int)SMEHResult));
                        }
                        else if (SMEHResult == 0xC00403C4)
                        {
                            errMessage = string.Format(SMEStrings.GetString("SMEUISNAPIN_FAILEDTODELETE_3125"), message.ToString());
                        }
                        else
                        {
                            errMessage = string.Format(SMEStrings.GetString("SMEUISNAPIN_FAILEDTODELETE_3125"), SMEUICommon.SmeErrors.GetErrorDescription((int)SMEHResult));
                        }

                        System.Windows.Forms.MessageBox.Show(errMessage,
                                  SMEStrings.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(SMEStrings.GetString("SMEUISNAPIN_THESPECIFIEDSN_291"),
                           SMEStrings.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                }
            }
            catch (Exception)
            {
                // This catches failures outside the inner try, such as a null m_pDataInfo or
                // m_Agent. It shows a generic failure and closes the dialog.
                System.Windows.Forms.MessageBox.Show(SMEStrings.GetString("SMEUISNAPIN_FAILEDTODELETE_38"),
                           SMEStrings.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }
            finally
            {
                // This also runs on the early return after the user answers No, so the wait cursor
                // is always reset.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Splits each entry after index 0 on ':' into parallel filer and volume lists; "f1:v1"
        /// adds f1 and v1. The count in element 0 is parsed but not compared with the entries. A
        /// non-numeric count or an entry that does not split into exactly two parts clears both
        /// lists and returns false.
        /// </summary>
        private bool GetRemoteVolumeFilerList(ref List<string> pVolList, ref List<string> pFilerList)
        {
            string tempstr;
            int iFilerCount = 0;
            string str;
            string[] wszFilerVolume;

            try
            {
                if ((SnapVaultSecondary != null) && (SnapVaultSecondary.Length > 0))
                {
                    tempstr = SnapVaultSecondary[0];
                    iFilerCount = int.Parse(tempstr);


                    for (int i = 1; i < SnapVaultSecondary.Length; i++)
                    {
                        str = SnapVaultSecondary[i];
                        wszFilerVolume = str.Split(':');

                        if (wszFilerVolume.Length == 2)
                        {
                            pFilerList.Add(wszFilerVolume[0]);
                            pVolList.Add(wszFilerVolume[1]);
                        }
                        else
                        {
                            throw new Exception("Please specify the snapVault secondary volume in the format <storage system name>:<volume name>.");
                        }
                    }
                }
            }
            catch (Exception)
            {
                pVolList.Clear();
                pFilerList.Clear();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Like GetRemoteVolumeFilerList, but it also requires the count to equal the number of
        /// entries. {"2", "a:b"} fails because 2 != 1. A null or empty array passes.
        /// </summary>
        private bool ValidateRemoteVolumesParam()
        {
            string tempstr;
            int iFilerCount = 0;

            try
            {
                if ((SnapVaultSecondary != null) && (SnapVaultSecondary.Length > 0))
                {
                    tempstr = SnapVaultSecondary[0];
                    iFilerCount = int.Parse(tempstr);

                    if (iFilerCount != (SnapVaultSecondary.Length - 1))
                    {
                        throw new Exception("Incorrect user input for snapvault secondary volumes");
                    }

                    for (int i = 1; i < SnapVaultSecondary.Length; i++)
                    {
                        string str = SnapVaultSecondary[i];
                        string[] wszFilerVolume = str.Split(':');

                        if (wszFilerVolume.Length != 2)
                        {
                            throw new Exception("Please specify the snapVault secondary volume in the format <storage system name>:<volume name>.");
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Leaves m_pDataInfo untouched when parsing yields no pairs. Otherwise it records the pair
        /// count and hands over the whole array, including the count in element 0.
        /// </summary>
        void PopulateSnapvaultSecondariesInput()
        {
            if (SnapVaultSecondary != null)
            {
                List<string> VolList = new List<string>();
                List<string> FilerList = new List<string>();

                GetRemoteVolumeFilerList(ref VolList, ref FilerList);

                if (FilerList.Count == 0 || VolList.Count == 0 || VolList.Count != FilerList.Count)
                {
                    return;
                }

                m_pDataInfo.nSecFilerVolumePair = FilerList.Count;
                m_pDataInfo.ppwszFilerVolumePair = SnapVaultSecondary;
            }
        }

        /// <summary>
        /// The detail boxes are disabled so the dialog only displays the backup being deleted.
        /// </summary>
        private void SMEDelBkup_Load(object sender, EventArgs e)
        {
            try
            {
                txtLogSnapInfoLUN.Enabled = false;
                txtLogSnapInfoSnapShot.Enabled = false;
                txtLUNs.Enabled = false;
                txtSGName.Enabled = false;
                txtSnapShotName.Enabled = false;

                Cursor.Current = Cursors.WaitCursor;
                // Any exception from LoadData is shown with its message, and the form stays open.
                LoadData();


            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(SMEStrings.GetString("SMEUISNAPIN_ANERROROCCURRED_1674") + SMEStrings.GetString("SMEUISNAPIN_DETAILS_293") + ex.Message,
                  SMEStrings.GetString("SMEUISNAPIN_MSG_TITLE_3041"),
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns without changes when no data info is set. Otherwise it fills the log and disk
        /// boxes and lists co-backups in the column order SG, LUN, SnapInfo path, log disk.
        /// </summary>
        public void LoadData()
        {
            if (null == m_pDataInfo)
                return;

            txtLogSnapInfoSnapShot.Text = m_pDataInfo.strLogSIFSnapShot;
            txtLogSnapInfoLUN.Text = m_pDataInfo.strLogSIFDisk;
            txtLUNs.Text = m_pDataInfo.strVDisks;

            // Retain starts checked, so unless the user clears it, bDelLogFiles is sent as false.
            checkRetain.Checked = true;

            // When there is no co-backup array, labelWarning keeps the visibility it was given in
            // the designer.
            if (null == m_pDataInfo.pCoBackInfo)
                return;

            if (m_pDataInfo.cCoBackups > 0)
            {
                labelWarning.Visible = true;
                // cCoBackups gives the loop count; null entries in the array are skipped rather
                // than shown as empty rows.
                for (uint i = 0; i < m_pDataInfo.cCoBackups; i++)
                {
                    if ((null != m_pDataInfo.pCoBackInfo) && (null != m_pDataInfo.pCoBackInfo[i]))
                    {
                        ListViewItem item = new ListViewItem("", 4);
                        item.Text = m_pDataInfo.pCoBackInfo[i].strSG.ToString();
                        item.SubItems.Add(m_pDataInfo.pCoBackInfo[i].strVDisks.ToString());
                        item.SubItems.Add(m_pDataInfo.pCoBackInfo[i].strSIFPath.ToString());
                        item.SubItems.Add(m_pDataInfo.pCoBackInfo[i].strLogDisk.ToString());
                        listBkups.Items.Add(item);
                    }

                }

            }
            else
            {
                labelWarning.Visible = false;

            }

        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the dialog's topic page relative to the online help location.
            Help.ShowHelp(this, SMEKeyStrings.SME_ONLINEHELP_URL, "GUID-2E680284-407D-48E5-97FE-428B01F014E3.html");
        }
    }
}
