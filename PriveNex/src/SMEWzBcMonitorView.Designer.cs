using System.Drawing;

namespace PriveNex
{
    partial class SMEWzBcMonitorView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzBcValPrereq));
            this.label2 = new System.Windows.Forms.Label();
            this.checkValBcSvr = new System.Windows.Forms.CheckBox();
            this.checkValCon = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelBcSvrVal = new System.Windows.Forms.Label();
            this.labelLunConnVal = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkValBcSvr
            // 
            resources.ApplyResources(this.checkValBcSvr, "checkValBcSvr");
            this.checkValBcSvr.Name = "checkValBcSvr";
            this.checkValBcSvr.UseVisualStyleBackColor = true;
            // 
            // checkValCon
            // 
            resources.ApplyResources(this.checkValCon, "checkValCon");
            this.checkValCon.Name = "checkValCon";
            this.checkValCon.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelBcSvrVal
            // 
            resources.ApplyResources(this.labelBcSvrVal, "labelBcSvrVal");
            this.labelBcSvrVal.Name = "labelBcSvrVal";
            // 
            // labelLunConnVal
            // 
            resources.ApplyResources(this.labelLunConnVal, "labelLunConnVal");
            this.labelLunConnVal.Name = "labelLunConnVal";
            // 
            // SMEWzBcMonitorView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelLunConnVal);
            this.Controls.Add(this.labelBcSvrVal);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkValCon);
            this.Controls.Add(this.checkValBcSvr);
            this.Controls.Add(this.label2);
            this.Name = "SMEWzBcValPrereq";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
