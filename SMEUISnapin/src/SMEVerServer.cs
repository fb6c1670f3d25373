/*
 * A settings tab with boxes for the verification server and the verification program path. Only
 * edits to the server box call the base tab's OnModified; edits to the path box do not.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SMEStrings;
using SMEUICommon;

namespace SMEUISnapin
{
    /// <summary>
    /// Verification settings tab: the server that verifies the backups.
    /// </summary>
    public class SMEVerServer : SMEVerSettingsTab
    {
        public Label labelVerSer;
        public TextBox textVerSer;
        public Label labelESEPath;
        public TextBox textESEPath;
        public Label labelESE;

        public SMEVerServer()
        {
            InitializeComponent();
            textVerSer.TextChanged += new EventHandler(OnModified);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.labelVerSer = new Label();
            this.labelVerSer.Location = new Point(16, 16);
            this.labelVerSer.Name = "labelVerSer";
            this.labelVerSer.Size = new Size(420, 24);
            this.labelVerSer.Text = "Verification server:";
            this.textVerSer = new TextBox();
            this.textVerSer.Location = new Point(16, 48);
            this.textVerSer.Name = "textVerSer";
            this.textVerSer.Size = new Size(300, 24);
            this.labelESEPath = new Label();
            this.labelESEPath.Location = new Point(16, 80);
            this.labelESEPath.Name = "labelESEPath";
            this.labelESEPath.Size = new Size(420, 24);
            this.labelESEPath.Text = "Path of the verification program:";
            this.textESEPath = new TextBox();
            this.textESEPath.Location = new Point(16, 112);
            this.textESEPath.Name = "textESEPath";
            this.textESEPath.Size = new Size(300, 24);
            this.labelESE = new Label();
            this.labelESE.Location = new Point(16, 144);
            this.labelESE.Name = "labelESE";
            this.labelESE.Size = new Size(420, 24);
            this.labelESE.Text = "";
            this.Controls.Add(this.labelVerSer);
            this.Controls.Add(this.textVerSer);
            this.Controls.Add(this.labelESEPath);
            this.Controls.Add(this.textESEPath);
            this.Controls.Add(this.labelESE);
            this.BackColor = SystemColors.ControlLightLight;
            this.Name = "SMEVerServer";
            this.Size = new Size(460, 300);
            this.ResumeLayout(false);
        }
    }
}
