/*
 * Extends the site dialog with a check on the OK button: an empty server name raises a warning and
 * keeps the dialog open.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SMBCUILib;
using SMBCInterfaces;
using System.DirectoryServices;

namespace PriveNex
{
    class SMEManageBCSites : SMManageBCSites
    {
        public SMEManageBCSites()
        {
            buttonOK.Click += new EventHandler(buttonOK_Click);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string strSvrName = textServer.Text;

            if (String.IsNullOrEmpty(strSvrName))
            {
                MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASESPECIFYA_126"), SMEBCConstants._title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Resetting DialogResult to None cancels the close that this OK click would
                // otherwise cause, so the user can enter a name.
                this.DialogResult = DialogResult.None;
                return;
            }
        }
    }
}
