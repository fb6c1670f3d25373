// Stand-in for SMBR.exe, the outside single mailbox recovery tool: 027's single mailbox recovery dialog
// (SMESingleMailboxRecoveryDlg.RunSMBRProcess) starts it as `SMBR.exe "<database path>" -l "<log path>"` on the
// mounted backup and waits for it. It shows the paths it was given and exits when its window is closed (Close).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SMBR
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string database = string.Empty, logs = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-l" && i + 1 < args.Length)
                    logs = args[++i];
                else
                    database = args[i];
            }
            Form form = new Form();
            form.Text = "Single Mailbox Recovery";
            form.ClientSize = new Size(600, 120);
            TextBox paths = new TextBox();
            paths.Multiline = true;
            paths.ReadOnly = true;
            paths.Dock = DockStyle.Fill;
            paths.Text = "Database: " + database + Environment.NewLine + "Logs: " + logs;
            Button close = new Button();
            close.Text = "Close";
            close.Dock = DockStyle.Bottom;
            close.Click += delegate { form.Close(); };
            form.Controls.Add(paths);
            form.Controls.Add(close);
            Application.Run(form);
            return 0;
        }
    }
}
