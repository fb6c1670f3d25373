/*
 * Provides an MMC snap-in. The installer class registers it. The constructor stops outside normal
 * boot; otherwise it stores itself in a static bridge, loads a small-image strip from an embedded
 * bitmap and builds the root node. Shutdown sets a shared flag, clears cached service proxies and
 * may show a replication notice. The bridge gives other code the snap-in and shows message boxes
 * through the console, or through Windows Forms when no snap-in is registered.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using Microsoft.Win32;


namespace PriveNex
{
    [RunInstaller(true)]
    public class InstallUtilSupport : SnapInInstaller
    {
        public InstallUtilSupport()
        {
        }
    }

    public class SMEBCUISnapin : SnapIn
    {
        /// <summary>
        /// Set when shutdown starts and never cleared in this code.
        /// </summary>
        static public bool bShutDownInProgress = false;
        /// <summary>
        /// If true at shutdown, the replication notice is shown; shutdown then resets it.
        /// </summary>
        static public bool bReplicationMgmtUp = false;

        public SMEBCUISnapin()
            : base()
        {
            // In safe mode the constructor returns early, so the bridge keeps no reference and no
            // root node is built.
            if (SystemInformation.BootMode != BootMode.Normal)
            {
                MessageBox.Show("This application does not operate in safe mode.\nRestart Windows in normal mode and try again.", "SnapManager for Exchange");
                return;
            }
            // Registered before Initialize so code reached while building the root node can
            // already use the bridge.
            SMBCSnapInBridge._snapin = this;
            Initialize();
        }

        /// <summary>
        /// Virtual so a derived snap-in can supply its own root; Initialize calls it last.
        /// </summary>
        virtual public ScopeNode GetRootNode()
        {
            SMBCNode rootNode = new SMBCNode();
            return rootNode;
        }

        virtual public void Initialize()
        {
            SMBCUILib.SMBCConstants._title = SMEBCConstants._title;

            // Pure green pixels in the strip become transparent.
            Color color = Color.FromArgb(0, 255, 0);
            // Read from the assembly that holds SMESnapIn; a missing resource makes the Bitmap
            // constructor throw.
            System.IO.Stream stream = typeof(SMEUISnapin.SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp");
            Bitmap Img = new Bitmap(stream);
            this.SmallImages.TransparentColor = color;
            this.SmallImages.AddStrip(Img);
            this.RootNode = GetRootNode();
        }

        protected override void OnShutdown(AsyncStatus status)
        {
            try
            {
                bShutDownInProgress = true;
                SMBCServiceProxy.SMBCConfigProxyFactory.CleanupCachedProxiesInFactory();
                SMBCServiceProxy.SMBCMgmtProxyFactory.CleanupCachedProxiesInFactory();
                SMBCServiceProxy.SMBCRepProxyFactory.CleanupCachedProxiesInFactory();
                // The proxy caches are cleared before this dialog and before base shutdown runs.
                if (bReplicationMgmtUp)
                {
                    MessageBoxParameters mboxParam = new MessageBoxParameters();
                    mboxParam.Text = SMEStrings.StringTable.GetString("SMBCSNAPIN_PLEASENOTETHAT_361") + SMEStrings.StringTable.GetString("SMBCSNAPIN_ANYREPLICATION_362");
                    mboxParam.Caption = SMEStrings.StringTable.GetString("SMBCSNAPIN_SNAPMANAGERFOR_331");
                    mboxParam.Buttons = MessageBoxButtons.OK;
                    mboxParam.Icon = MessageBoxIcon.Information;
                    Console.ShowDialog(mboxParam);
                }
                bReplicationMgmtUp = false;
                // If any earlier step throws, both catches swallow the error and base shutdown is
                // skipped.
                base.OnShutdown(status);
            }
            catch (System.Exception)
            {
            }
            catch
            {
            }
        }
    }

    public class SMBCSnapInBridge
    {
        public static SMEBCUISnapin _snapin;

        static public SMEBCUISnapin SnapIn()
        {
            return _snapin;
        }

        static public DialogResult MessageBox(string strText, string strCaption,
                                     MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            try
            {
                // This branch runs when no snap-in was registered, for example in safe mode.
                if (_snapin == null)
                {
                    return System.Windows.Forms.MessageBox.Show(strText, strCaption, buttons, icon);
                }
                else
                {
                    MessageBoxParameters mboxParam = new MessageBoxParameters();
                    mboxParam.Text = strText;
                    mboxParam.Caption = strCaption;
                    mboxParam.Buttons = buttons;
                    mboxParam.Icon = icon;
                    return _snapin.Console.ShowDialog(mboxParam);
                }
            }
            catch (System.Exception ex)
            {
                // Errors from showing the dialog go to the exception handler, and its result is
                // returned as the dialog result.
                return SMEBCExceptionHandler.ProcessExceptionEx(ex,
                    SMEStrings.StringTable.GetString("SMBCSNAPIN_ANUNKNOWNEXCEP_103"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

    };
}
