/*
 * Shows the Windows shell's folder browser to pick a computer and keeps the chosen display name.
 * It falls back to a small name-entry form when the platform is not NT-based, or when shell32 or
 * its entry point cannot be loaded. ShowDialog owns all the unmanaged memory it uses (the name
 * buffer, the Network root item list and the item list the browser returns) and frees each one
 * before it returns. Callers set Title and BrowseFlags first and read FolderDisplayName after a
 * true result.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PriveNex
{
    /// <summary>Options of the shell's browse dialog (BROWSEINFO.ulFlags).</summary>
    [Flags]
    public enum BrowseFlags : uint
    {
        /// <summary>
        /// These values match the shell's BIF_ constants, because ulFlags is passed to the shell
        /// unchanged.
        /// </summary>
        BIF_STATUSTEXT = 0x0004,
        BIF_NEWDIALOGSTYLE = 0x0040,
        BIF_NONEWFOLDERBUTTON = 0x0200,
        BIF_BROWSEFORCOMPUTER = 0x1000
    }

    /// <summary>
    /// The shell's browse-for-folder dialog, used to pick a computer. Where the shell is not
    /// available (no shell32), a small dialog asks for the computer's name instead.
    /// </summary>
    public class SMShellBrowser
    {
        /// <summary>
        /// This is copied into ulFlags as is, and with BIF_BROWSEFORCOMPUTER the browser is rooted
        /// at the Network folder.
        /// </summary>
        public BrowseFlags BrowseFlags;
        public string Title = string.Empty;
        public string FolderDisplayName = string.Empty;

        /// <summary>
        /// The field order and Unicode marshalling follow the shell's BROWSEINFOW layout, so
        /// reordering the fields would break the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct BROWSEINFO
        {
            public IntPtr hwndOwner;
            public IntPtr pidlRoot;
            /// <summary>
            /// This is the buffer the shell writes the selected item's display name into;
            /// ShowDialog allocates it.
            /// </summary>
            public IntPtr pszDisplayName;
            public string lpszTitle;
            public uint ulFlags;
            public IntPtr lpfn;
            public IntPtr lParam;
            public int iImage;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHBrowseForFolderW(ref BROWSEINFO bi);

        [DllImport("shell32.dll")]
        private static extern int SHGetSpecialFolderLocation(IntPtr hwnd, int csidl, out IntPtr ppidl);

        [DllImport("ole32.dll")]
        private static extern void CoTaskMemFree(IntPtr pv);

        /// <summary>
        /// This is the shell folder id of the Network folder, used as the root when browsing for
        /// computers.
        /// </summary>
        private const int CSIDL_NETWORK = 0x0012;

        /// <summary>True when the user picked a name, which is then in FolderDisplayName.</summary>
        public bool ShowDialog()
        {
            // The name is cleared first, so a cancelled or failed dialog never leaves an earlier
            // name behind.
            FolderDisplayName = string.Empty;
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return AskName();

            IntPtr pidlRoot = IntPtr.Zero;
            // The buffer holds 260 UTF-16 characters (520 bytes), the shell's MAX_PATH size for a
            // display name.
            IntPtr pszName = Marshal.AllocCoTaskMem(260 * 2);
            try
            {
                if ((BrowseFlags & BrowseFlags.BIF_BROWSEFORCOMPUTER) != 0)
                    SHGetSpecialFolderLocation(IntPtr.Zero, CSIDL_NETWORK, out pidlRoot);

                BROWSEINFO bi = new BROWSEINFO();
                bi.pidlRoot = pidlRoot;
                bi.pszDisplayName = pszName;
                bi.lpszTitle = Title;
                bi.ulFlags = (uint)BrowseFlags;
                IntPtr pidl = SHBrowseForFolderW(ref bi);
                // Zero means the user cancelled, and the finally block still frees the buffer and
                // the root.
                if (pidl == IntPtr.Zero)
                    return false;
                // Only the display name is kept, so the returned item list is freed at once.
                CoTaskMemFree(pidl);
                FolderDisplayName = Marshal.PtrToStringUni(pszName);
                return !string.IsNullOrEmpty(FolderDisplayName);
            }
            catch (Exception ex)
            {
                // Only a missing shell32 or a missing entry point falls back to the form; any
                // other exception propagates after the finally block has run.
                if (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                    return AskName();
                throw;
            }
            finally
            {
                if (pidlRoot != IntPtr.Zero)
                    CoTaskMemFree(pidlRoot);
                // The buffer is freed in finally, so every path releases it, including the
                // fallback and the rethrow.
                Marshal.FreeCoTaskMem(pszName);
            }
        }

        /// <summary>
        /// Builds a fixed-size modal form with a label showing Title, a text box, and OK and Cancel
        /// buttons. AcceptButton and CancelButton map Enter and Escape to those buttons.
        /// </summary>
        private bool AskName()
        {
            using (Form form = new Form())
            {
                Label label = new Label();
                label.Text = Title;
                label.SetBounds(12, 12, 330, 30);
                TextBox text = new TextBox();
                text.SetBounds(12, 46, 330, 20);
                Button buttonOK = new Button();
                buttonOK.Text = "OK";
                buttonOK.DialogResult = DialogResult.OK;
                buttonOK.SetBounds(186, 78, 75, 23);
                Button buttonCancel = new Button();
                buttonCancel.Text = "Cancel";
                buttonCancel.DialogResult = DialogResult.Cancel;
                buttonCancel.SetBounds(267, 78, 75, 23);
                form.Controls.AddRange(new Control[] { label, text, buttonOK, buttonCancel });
                form.AcceptButton = buttonOK;
                form.CancelButton = buttonCancel;
                form.ClientSize = new Size(354, 113);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.Text = SMEBCConstants._title;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                // The text is trimmed, so an entry of only spaces counts as no name and returns
                // false.
                FolderDisplayName = text.Text.Trim();
                return FolderDisplayName.Length > 0;
            }
        }
    }
}
