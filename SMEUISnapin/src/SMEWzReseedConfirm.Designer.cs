namespace SMEUISnapin
{
	partial class SMEWzReseedConfirm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMEWzReseedConfirm));
			this.txtConfirm = new System.Windows.Forms.RichTextBox();
			this.lblVrfy = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtConfirm
			// 
			this.txtConfirm.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.txtConfirm, "txtConfirm");
			this.txtConfirm.Name = "txtConfirm";
			this.txtConfirm.ReadOnly = true;
			// 
			// lblVrfy
			// 
			resources.ApplyResources(this.lblVrfy, "lblVrfy");
			this.lblVrfy.Name = "lblVrfy";
			// 
			// SMEWzReseedConfirm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.txtConfirm);
			this.Controls.Add(this.lblVrfy);
			this.Name = "SMEWzReseedConfirm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.RichTextBox txtConfirm;
		private System.Windows.Forms.Label lblVrfy;
	}
}
