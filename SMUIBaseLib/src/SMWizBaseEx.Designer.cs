namespace SMUIBaseLib
{
	partial class SMWizBaseEx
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMWizBaseEx));
			this.imageSM = new System.Windows.Forms.ImageList(this.components);
			this.tableSMWiz = new System.Windows.Forms.TableLayoutPanel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelWzPage = new System.Windows.Forms.Label();
			this.labelWzTitle = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.panelFinish = new System.Windows.Forms.Panel();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.panel = new System.Windows.Forms.Panel();
			this.tableSMWiz.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.panelFinish.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageSM
			// 
			this.imageSM.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageSM.ImageStream")));
			this.imageSM.TransparentColor = System.Drawing.Color.Transparent;
			this.imageSM.Images.SetKeyName(0, "curr_ico.ico");
			this.imageSM.Images.SetKeyName(1, "curr_ico1.ico");
			// 
			// tableSMWiz
			// 
			resources.ApplyResources(this.tableSMWiz, "tableSMWiz");
			this.tableSMWiz.Controls.Add(this.panelTop, 0, 0);
			this.tableSMWiz.Controls.Add(this.panelBottom, 0, 2);
			this.tableSMWiz.Controls.Add(this.panel, 0, 1);
			this.tableSMWiz.Name = "tableSMWiz";
			this.tableSMWiz.Paint += new System.Windows.Forms.PaintEventHandler(this.tableSMWiz_Paint);
			// 
			// panelTop
			// 
			this.panelTop.BackgroundImage = global::SMUIBaseLib.Properties.Resources.SMWzHeader;
			this.panelTop.Controls.Add(this.labelWzPage);
			this.panelTop.Controls.Add(this.labelWzTitle);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			this.panelTop.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTop_Paint);
			// 
			// labelWzPage
			// 
			resources.ApplyResources(this.labelWzPage, "labelWzPage");
			this.labelWzPage.BackColor = System.Drawing.Color.Transparent;
			this.labelWzPage.Name = "labelWzPage";
			this.labelWzPage.Click += new System.EventHandler(this.labelWzPage_Click);
			// 
			// labelWzTitle
			// 
			resources.ApplyResources(this.labelWzTitle, "labelWzTitle");
			this.labelWzTitle.BackColor = System.Drawing.Color.Transparent;
			this.labelWzTitle.Name = "labelWzTitle";
			this.labelWzTitle.Click += new System.EventHandler(this.labelWzTitle_Click);
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panelBottom.Controls.Add(this.panelFinish);
			this.panelBottom.Controls.Add(this.btnCancel);
			this.panelBottom.Controls.Add(this.btnNext);
			this.panelBottom.Controls.Add(this.btnBack);
			this.panelBottom.Controls.Add(this.btnHelp);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBottom_Paint);
			// 
			// panelFinish
			// 
			this.panelFinish.BackColor = System.Drawing.SystemColors.Control;
			this.panelFinish.Controls.Add(this.btnFinish);
			resources.ApplyResources(this.panelFinish, "panelFinish");
			this.panelFinish.Name = "panelFinish";
			this.panelFinish.Paint += new System.Windows.Forms.PaintEventHandler(this.panelFinish_Paint);
			// 
			// btnFinish
			// 
			resources.ApplyResources(this.btnFinish, "btnFinish");
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.UseVisualStyleBackColor = true;
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnNext
			// 
			resources.ApplyResources(this.btnNext, "btnNext");
			this.btnNext.Name = "btnNext";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Name = "btnBack";
			this.btnBack.UseVisualStyleBackColor = true;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Tag = "&Help";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// panel
			// 
			resources.ApplyResources(this.panel, "panel");
			this.panel.Name = "panel";
			// 
			// SMWizBaseEx
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.tableSMWiz);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SMWizBaseEx";
			this.ShowIcon = false;
			this.tableSMWiz.ResumeLayout(false);
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelFinish.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		public System.Windows.Forms.TableLayoutPanel tableSMWiz;
		public System.Windows.Forms.Panel panelTop;
		public System.Windows.Forms.Label labelWzPage;
		public System.Windows.Forms.Label labelWzTitle;
		public System.Windows.Forms.Panel panelBottom;
		public System.Windows.Forms.Panel panelFinish;
		public System.Windows.Forms.Button btnFinish;
		public System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Button btnNext;
		public System.Windows.Forms.Button btnBack;
		public System.Windows.Forms.Button btnHelp;
		public System.Windows.Forms.ImageList imageSM;
		private System.Windows.Forms.Panel panel;
	}
}
