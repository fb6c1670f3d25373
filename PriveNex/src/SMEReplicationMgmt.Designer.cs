using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SMBCUILib;
using SMBCInterfaces;

namespace PriveNex
{
    partial class SMEReplicationMgmt
    {
        /// <summary>
        /// private container
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// initial component
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "SMEReplicationMgmt";
        }
        #endregion
    }
}
