// Stand-in for MMC 3.0 (Microsoft.ManagementConsole): the snap-in, its settings attribute, its installer,
// its image list and the console's message box.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInSettingsAttribute : Attribute
    {
        public SnapInSettingsAttribute(string snapInGuid)
        {
            SnapInGuid = snapInGuid;
        }

        public string SnapInGuid { get; private set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Vendor { get; set; }
        public string ConfigurationFile { get; set; }
        public string PrivateBinPath { get; set; }
        public string PrivateBinPathProbe { get; set; }
    }

    /// <summary>Registers a snap-in assembly; the stand-in host needs no registration.</summary>
    public class SnapInInstaller : System.Configuration.Install.Installer
    {
    }

    /// <summary>The snap-in's shared image strip; the host hands Images to its tree view.</summary>
    public class SnapInImageList
    {
        internal readonly ImageList Images = new ImageList();

        public Color TransparentColor
        {
            get { return Images.TransparentColor; }
            set { Images.TransparentColor = value; }
        }

        public void Add(Image image)
        {
            Images.Images.Add(image);
        }

        /// <summary>Cuts a strip into square images as tall as the strip.</summary>
        public void AddStrip(Image strip)
        {
            Images.ImageSize = new Size(strip.Height, strip.Height);
            Images.Images.AddStrip(strip);
        }
    }

    public class MessageBoxParameters
    {
        public string Text { get; set; }
        public string Caption { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public MessageBoxIcon Icon { get; set; }
        public MessageBoxDefaultButton DefaultButton { get; set; }
    }

    /// <summary>The console's dialog host: dialogs open modal to the host window.</summary>
    public class ConsoleDialogHost
    {
        internal IWin32Window Owner;

        public DialogResult ShowDialog(MessageBoxParameters parameters)
        {
            return MessageBox.Show(Owner, parameters.Text, parameters.Caption, parameters.Buttons, parameters.Icon, parameters.DefaultButton);
        }

        public DialogResult ShowDialog(Form form)
        {
            return form.ShowDialog(Owner);
        }
    }

    public abstract class SnapIn
    {
        private ScopeNode m_rootNode;
        private readonly SnapInImageList m_smallImages = new SnapInImageList();
        private readonly ConsoleDialogHost m_console = new ConsoleDialogHost();

        protected SnapIn()
        {
        }

        public ScopeNode RootNode
        {
            get { return m_rootNode; }
            set
            {
                m_rootNode = value;
                if (m_rootNode != null)
                    m_rootNode.Attach(this, null);
            }
        }

        public SnapInImageList SmallImages
        {
            get { return m_smallImages; }
        }

        public ConsoleDialogHost Console
        {
            get { return m_console; }
        }

        protected virtual void OnShutdown(AsyncStatus status)
        {
        }

        internal void HostShutdown(AsyncStatus status)
        {
            OnShutdown(status);
        }
    }
}
