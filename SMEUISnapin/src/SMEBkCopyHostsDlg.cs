/*
 * Shows a checked list of candidate secondary backup hosts, seeded from a host-to-checked map the
 * caller passes in. On OK it demands at least one checked host, rebuilds the map from the list's
 * current check states, writes it to the registry for the agent's server and closes with OK;
 * Cancel closes without rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SMEUICommon;
using SMEStrings;

namespace SMEUISnapin
{
    public partial class SMEBkCopyHostsDlg : Form
    {
        public SMEAgent m_Agent;
        public Dictionary<string,bool> m_lstCopyBkHosts = new Dictionary<string,bool>();

        #region Constructor
        /// <summary>
        /// Constructor to initialize the Secondary Backup Servers selection.
        /// </summary>
        /// <param name="lstCopyBkHosts"></param>
        /// <param name="agent"></param>
        public SMEBkCopyHostsDlg(Dictionary<string,bool> lstCopyBkHosts, SMEAgent agent)
        {
            InitializeComponent();
            m_Agent = agent;
            m_lstCopyBkHosts = lstCopyBkHosts;
            // Each host's stored flag becomes its initial check state, in the dictionary's
            // enumeration order.
            foreach(KeyValuePair<string,bool> kvpHost in m_lstCopyBkHosts)
                chklstboxRemoteCopyBkHosts.Items.Add(kvpHost.Key,kvpHost.Value);
        }
        #endregion

        #region
        /// <summary>
        /// Save the selected secondary backup servers and close the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (chklstboxRemoteCopyBkHosts.CheckedItems.Count == 0)
            {
                SmeExceptionHandler.ShowError(this, StringTable.GetString("SMEUISNAPIN_PLEASECHECKAT_4196"));
                // Resetting the result to None keeps the modal dialog open so the user can correct
                // the selection.
                DialogResult = DialogResult.None;
                return;
            }

            // The field is the caller's own dictionary, not a copy, so clearing and refilling it
            // changes the caller's map directly.
            m_lstCopyBkHosts.Clear();

            int checkedHostCount = 0;
            for (int i = 0; i < chklstboxRemoteCopyBkHosts.Items.Count; i++)
            {
                string host = chklstboxRemoteCopyBkHosts.Items[i].ToString();
                bool bHostChecked = chklstboxRemoteCopyBkHosts.GetItemChecked(i);
                // Item texts are the original keys, so Add meets no duplicate key.
                m_lstCopyBkHosts.Add(host, bHostChecked);
                if (bHostChecked) checkedHostCount++;
            }
            SMEBkCopyRemote.SetRegistrySecondaryCopyBkHosts(this, m_Agent.m_strServer, false, m_lstCopyBkHosts);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Close the dialog without saving.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

    }
}
