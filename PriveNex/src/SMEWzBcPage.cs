using System;
using System.Drawing;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// Shared behaviour of the business continuance wizard pages written without a designer:
    /// the page's metadata in Tag, Back to the previous page, Next to the page GetNextPage
    /// names (null stays on this page), and small helpers that lay the controls out in code.
    /// </summary>
    public abstract class SMEWzBcPage : UserControl, ISMWizardPageEx
    {
        protected SMWizBaseEx m_smWz;
        protected int m_nTop = 12;

        protected SMEWzBcPage()
        {
            StringTable.InitializeCulture(null);
            BackColor = SystemColors.ControlLightLight;
            Size = new Size(520, 360);
            Tag = new SMWzPageMetadata(this);
        }

        public SMWizBaseEx WzBase
        {
            get { return m_smWz; }
            set { m_smWz = value; }
        }

        public virtual string PageTitle
        {
            get { return string.Empty; }
        }

        public virtual void OnActivatePage()
        {
        }

        public virtual bool ShowHelp { get { return true; } }
        public virtual bool ShowBack { get { return true; } }
        public virtual bool ShowNext { get { return true; } }
        public virtual bool ShowFinish { get { return false; } }
        public virtual bool ShowCancel { get { return true; } }

        public virtual void Initialize(SMWizBaseEx smWz)
        {
            m_smWz = smWz;
        }

        /// <summary>
        /// Checks the page and returns the page that follows it, or null to stay on this page.
        /// </summary>
        protected virtual Control GetNextPage()
        {
            return null;
        }

        public virtual void ActionNext()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Control ctlNext = GetNextPage();
                if (ctlNext == null)
                    return;

                SMWzPageMetadata meta = Tag as SMWzPageMetadata;
                meta.m_panelCurrent.Visible = false;
                // The page already linked is shown again so its choices are kept; a different
                // page (another branch of the wizard) is linked in its place.
                if (meta.m_wzNext != null && meta.m_wzNext.m_panelCurrent == ctlNext)
                    m_smWz.ShowWizardPage(meta.m_wzNext);
                else
                    m_smWz.AddtoWizard(this, ctlNext);
            }
            catch (Exception ex)
            {
                MessageBox.Show(StringTable.GetString("SMBCSNAPIN_ANERROROCCURRE_179") + StringTable.GetString("SMBCSNAPIN_DETAILS_137") +
                    SMBCMsgHandler.FormatEx(ex), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public virtual void ActionBack()
        {
            SMWzPageMetadata meta = Tag as SMWzPageMetadata;
            meta.m_panelCurrent.Visible = false;
            m_smWz.ShowWizardPage(meta.m_wzPrev, true);
        }

        public virtual bool ActionCancel()
        {
            return true;
        }

        public virtual bool ActionFinish()
        {
            return true;
        }

        public void ActionHelp()
        {
            Help.ShowHelp(this, "SnapManager.chm", "GUID-141E8E86-AB9F-4585-87C2-69D1AC4EA0FE.html");
        }

        /// <summary>Tells the user why the page cannot go on; returns null so Next stays here.</summary>
        protected Control Stay(string strMessage)
        {
            MessageBox.Show(strMessage, SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }

        #region layout helpers
        /// <summary>Adds a control below the previous one, nHeight high and the page's width.</summary>
        protected T AddRow<T>(T ctl, int nHeight) where T : Control
        {
            return AddRow(ctl, 12, 490, nHeight);
        }

        protected T AddRow<T>(T ctl, int nLeft, int nWidth, int nHeight) where T : Control
        {
            ctl.Location = new Point(nLeft, m_nTop);
            ctl.Size = new Size(nWidth, nHeight);
            ctl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(ctl);
            m_nTop += nHeight + 6;
            return ctl;
        }

        protected Label AddLabel(string strText, int nHeight)
        {
            Label label = new Label();
            label.Text = strText;
            return AddRow(label, nHeight);
        }

        protected TextBox AddTextBox(string strLabel)
        {
            AddLabel(strLabel, 15);
            return AddRow(new TextBox(), 20);
        }

        protected CheckBox AddCheckBox(string strText)
        {
            CheckBox check = new CheckBox();
            check.Text = strText;
            return AddRow(check, 22);
        }

        protected RadioButton AddRadio(string strText)
        {
            RadioButton radio = new RadioButton();
            radio.Text = strText;
            return AddRow(radio, 22);
        }
        #endregion
    }
}
