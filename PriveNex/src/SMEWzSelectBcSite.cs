/*
 * Lets the user name the business continuance server and pick the storage to recover to, and
 * requires a storage choice before moving to the activities page. Changing the storage refreshes
 * the wizard's heading, which the wizard computes, while the page is shown.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;

namespace PriveNex
{
    /// <summary>
    /// Run wizard page: the business continuance server and the storage set the plan recovers to.
    /// </summary>
    public class SMEWzSelectBcSite : SMEWzBcPage
    {
        public SMEBcWz m_Wizard;
        public TextBox textBcSvr;
        public ComboBox comboStorage;

        public SMEWzSelectBcSite()
        {
            textBcSvr = AddTextBox("Business continuance server:");
            AddLabel("Recover to storage:", 15);
            comboStorage = AddRow(new ComboBox(), 21);
            comboStorage.DropDownStyle = ComboBoxStyle.DropDownList;
            // The handler is attached in the constructor, before Initialize sets m_Wizard, which
            // is why the handler tests for null.
            comboStorage.SelectedIndexChanged += new EventHandler(comboStorage_SelectedIndexChanged);
        }

        public override string PageTitle
        {
            get { return m_Wizard == null ? string.Empty : m_Wizard._title(string.Empty); }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcWz;
        }

        // The wizard's heading summarizes the plan towards the selected storage.
        private void comboStorage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Because of the Visible test, a selection set while the page is hidden leaves the
            // heading alone.
            if (m_Wizard != null && Visible)
                m_Wizard.labelWzPage.Text = PageTitle;
        }

        protected override Control GetNextPage()
        {
            if (comboStorage.SelectedItem == null)
                return Stay("Please select the storage to recover to.");
            return m_Wizard.ctlBcActivities;
        }
    }
}
