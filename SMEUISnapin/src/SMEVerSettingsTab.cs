using System;
using System.Windows.Forms;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// What the tabs of the verification settings dialog share: the settings they edit and the
    /// event that tells the dialog a value changed.
    /// </summary>
    public class SMEVerSettingsTab : UserControl
    {
        public delegate void SetModified();
        public event SetModified eventModified;

        public SMEAgent m_Agent;
        public bool m_bFirstTime;
        public SMEMountPointData m_MPData;
        public SMEVerificationData m_VerData;
        public SMEData m_Data;
        public string m_strESEMachine;

        /// <summary>
        /// Called when the tab is shown.
        /// </summary>
        public void SetActive()
        {
        }

        protected void OnModified(object sender, EventArgs e)
        {
            if (eventModified != null)
            {
                eventModified();
            }
        }
    }
}
