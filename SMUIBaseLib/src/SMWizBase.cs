/*
 * Hosts a multi-step wizard: a header band, a left navigation list of step names, a right pane
 * that holds every page control, and a bar of Back, Next, Cancel, Help and Finish buttons.
 * InitializeWizard fills the navigation list, InitializeControls docks each page hidden into the
 * right pane, and ShowWizardPage or AddtoWizard brings a page forward, highlights its step, sets
 * which buttons show and records it as the current page. Each button handler forwards to the
 * current page's ISMWizardPage action, so a page must have been shown before any button is
 * clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using System.Drawing;

namespace SMUIBaseLib
{
	/// <summary>
	/// Summary description for SMWizBase.
	/// </summary>
	public class SMWizBase : System.Windows.Forms.Form
	{
        //Dictionary to map wizard page names TO wizard pages (System.Windows.Forms.Control)
        public Dictionary<string, Control> m_mapControls;

        protected string m_strWzTitle;
        protected string m_strWzHeader;
        /// <summary>
        /// Holds the caller's list itself, not a copy, so later changes to that list are seen here.
        /// </summary>
        protected List<string> m_lstNavigation;
        /// <summary>
        /// Set in InitializeWizard from the MAX_WIZ_PAGES app setting; 0 when the key is absent,
        /// because Convert.ToInt32(null) returns 0.
        /// </summary>
        protected int m_nMaxPanels;
        // start is start page for this wizard,  cur is page wizard is currently displaying
        protected SMWzPageMetadata m_pageStartMetadata;
        /// <summary>
        /// The page most recently shown. Every button handler reads its m_panelCurrent to find the
        /// page to forward to.
        /// </summary>
        protected SMWzPageMetadata m_pageMetadata;

        /// <summary>
        /// Maps each navigation string to its list item. ShowWizardPage looks up a page's
        /// NavigationID here, so that ID must equal one of the strings passed to InitializeWizard.
        /// </summary>
        protected Dictionary<string, ListViewItem> m_mapNav;
        /// <summary>
        /// The highlighted step item. ShowWizardPage restores it to the plain style before
        /// highlighting the next one.
        /// </summary>
        protected ListViewItem m_CurrentStep;
        /// <summary>
        /// Read only inside InitializeWizard, so it must be set before that call to have any
        /// effect.
        /// </summary>
        protected bool bCompactNavigation = false;
        public bool CompactNavigation
        {
            get { return bCompactNavigation; }
            set { bCompactNavigation = value; }
        }

        /// <summary>
        /// Created empty in the constructor and exposed through Context. The setter can replace the
        /// whole dictionary, including with null.
        /// </summary>
        protected Dictionary<string,object> m_Context;



		// Variables

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.TableLayoutPanel tableSMWiz;
		public System.Windows.Forms.SplitContainer splitSMWiz;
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
		public System.Windows.Forms.ListView listSM;
        public System.Windows.Forms.ImageList imageSM;
#region constructor and dispose

		public SMWizBase()
		{
            //This has to be initialized prior to InitializeComponent becasue some of the controls are
            //dependent on it.  For example btnCancel defaults text to "Cancel"
            SMStrings.SMSharedStringTable.InitializeCulture(null);

            // Required designer variable.
            InitializeComponent();

            m_Context = new Dictionary<string, object>();
            m_mapNav = new Dictionary<string, ListViewItem>();

            // Added on top of the designer-wired handler, so the navigation list gets the
            // selection-clearing behaviour.
            this.listSM.SelectedIndexChanged += listSM_SelectedIndexChanged;

            
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

		#region Windows Form Designer generated code

        /// <summary>
        /// Lays out the form as a three-row table: panelTop in row 0, the split container in row 1
        /// and the button bar in row 2. Image 0 of imageSM marks the current step and image 1 marks
        /// the other steps.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMWizBase));
            this.splitSMWiz = new System.Windows.Forms.SplitContainer();
            this.listSM = new System.Windows.Forms.ListView();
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
            this.splitSMWiz.Panel1.SuspendLayout();
            this.splitSMWiz.SuspendLayout();
            this.tableSMWiz.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitSMWiz
            // 
            this.splitSMWiz.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitSMWiz, "splitSMWiz");
            this.splitSMWiz.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitSMWiz.Name = "splitSMWiz";
            // 
            // splitSMWiz.Panel1
            // 
            this.splitSMWiz.Panel1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.splitSMWiz.Panel1.Controls.Add(this.listSM);
            // 
            // splitSMWiz.Panel2
            // 
            this.splitSMWiz.Panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.splitSMWiz.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitSMWiz_SplitterMoved);
            // 
            // listSM
            // 
            this.listSM.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this.listSM.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.listSM, "listSM");
            this.listSM.MultiSelect = false;
            this.listSM.Name = "listSM";
            this.listSM.SmallImageList = this.imageSM;
            this.listSM.TabStop = false;
            this.listSM.UseCompatibleStateImageBehavior = false;
            this.listSM.View = System.Windows.Forms.View.List;
            this.listSM.SelectedIndexChanged += new System.EventHandler(this.listSM_SelectedIndexChanged_1);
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
            this.tableSMWiz.Controls.Add(this.splitSMWiz, 0, 1);
            this.tableSMWiz.Controls.Add(this.panelTop, 0, 0);
            this.tableSMWiz.Controls.Add(this.panelBottom, 0, 2);
            this.tableSMWiz.Name = "tableSMWiz";
            this.tableSMWiz.Paint += new System.Windows.Forms.PaintEventHandler(this.tableSMWiz_Paint);
            // 
            // panelTop
            // 
            this.panelTop.BackgroundImage = SMUIBaseLib.Properties.Resources.SMWzHeader;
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
            this.btnHelp.Tag = SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_HELP_23");
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // SMWizBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableSMWiz);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMWizBase";
            this.ShowIcon = false;
            this.splitSMWiz.Panel1.ResumeLayout(false);
            this.splitSMWiz.ResumeLayout(false);
            this.tableSMWiz.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelFinish.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Turns every selection off as soon as it happens, so the navigation list only shows
        /// progress and can't be used to jump between steps.
        /// </summary>
        private void listSM_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listSM.SelectedItems == null) return;
            try
            {
                // If deselecting raises this event again, Count is then 0 and the handler does
                // nothing. Any exception thrown here is swallowed.
                if (listSM.SelectedItems.Count == 1)
                    listSM.SelectedItems[0].Selected = false;
            }
            catch (Exception){ }
        }        

        /// <summary>
        /// Sets the form caption to strWzTitle and the header label to strWzHeader, then builds the
        /// navigation list. For example, ["A","B"] with compact navigation off gives four items:
        /// "", "A", "", "B". With it on, the list is just "A", "B". A second call would reuse the
        /// same keys in m_mapNav and throw.
        /// </summary>
        public virtual void InitializeWizard(string strWzTitle, string strWzHeader, List<string> lstNavigation)
        {
            this.Text = strWzTitle;
            this.labelWzTitle.Text = strWzHeader;
            m_lstNavigation = lstNavigation;                                    

            
            for (int i = 0; i < m_lstNavigation.Count; i++)
            {
                //Add a blank time to give the appearance of extra space
                if (!bCompactNavigation)
                {
                    // Spacer items are never put in m_mapNav, so they can never be highlighted.
                    ListViewItem lviNavItem = new ListViewItem();
                    lviNavItem.Text = "";
                    listSM.Items.Add(lviNavItem);
                }

                // Then add our new item
                string strNavItem = m_lstNavigation[i];
                ListViewItem lviNavItemReal = new ListViewItem();
                lviNavItemReal.Text = strNavItem;
                lviNavItemReal.ImageIndex = 1;
                lviNavItemReal.ForeColor = SystemColors.ControlText;
                listSM.Items.Add(lviNavItemReal);
                // Dictionary.Add throws ArgumentException on a repeated name, so navigation
                // strings must be unique.
                m_mapNav.Add(strNavItem, lviNavItemReal);
            }
            

            // A value that is present but not numeric makes Convert.ToInt32 throw FormatException.
            string strMaxPanels = ConfigurationSettings.AppSettings["MAX_WIZ_PAGES"];
            m_nMaxPanels = Convert.ToInt32(strMaxPanels);                      
        }

        /// <summary>
        /// The dictionary key becomes each control's Name. Every control starts hidden, filling the
        /// right pane, and only ShowWizardPage makes it visible. ISMWizardPage controls receive
        /// this form through Initialize before they are added to the pane.
        /// </summary>
        public virtual void InitializeControls(Dictionary<string,Control> mapControls)
        {
            m_mapControls = mapControls;

            foreach (string strControlName in m_mapControls.Keys)
            {
                Control ctrl = m_mapControls[strControlName];
                ctrl.Name = strControlName;
                ctrl.Dock = DockStyle.Fill;
                ctrl.BackColor = Color.WhiteSmoke;
                ctrl.Visible = false;

                // if this control implements the wizard control interface then initialize it properly
                ISMWizardPage smwizPage = ctrl as ISMWizardPage;
                if (smwizPage != null)
                {
                    smwizPage.Initialize(this);
                }

                //add this control to our panel
                this.splitSMWiz.Panel2.Controls.Add(ctrl);
            }
        }

        public SMWzPageMetadata StartPageMetadata
        {
            get { return m_pageStartMetadata; }
            set { m_pageStartMetadata = value; }
        }

        public Dictionary<string, object> Context
        {
            get
            {
                return m_Context;
            }
            set
            {
                m_Context = value;
            }
        }

        /// <summary>
        /// Both controls' Tag must hold an SMWzPageMetadata. This links the two pages as previous
        /// and next, clears the new page's forward link (dropping any pages that used to follow it
        /// from the chain), and then shows the new page with activation.
        /// </summary>
        public virtual void AddtoWizard(Control ctrlCurrent, Control ctrlNext)
        {
            // Take ctrlCurrent and update this off its metadata into ctrlNext associc.  then set this to current
            SMWzPageMetadata pageCurrent = ctrlCurrent.Tag as SMWzPageMetadata;
            SMWzPageMetadata pageNext = ctrlNext.Tag as SMWzPageMetadata;
            pageNext.m_wzNext = null;
            pageNext.m_wzPrev = pageCurrent;
            pageNext.m_panelCurrent = ctrlNext;
            ctrlNext.Tag = pageNext;
			pageCurrent.m_wzNext = pageNext; 
			
            ShowWizardPage(pageNext);
        }

		//Show wizard page actions
        public virtual void ShowWizardPage(SMWzPageMetadata pageMetadata)
        {
            /* Show the page and call its OnActivatePage() method which executes all the "on show work"
				keep track of the previous control and after the new one is pageMetadata the prev control's OnDeActivatePage gets called
  				This OnActivatePage/OnDeActivatePage is how we can run a thread once we've arrived at this page
				m_pageMetadata is the previous page metadata, pageMetadata parameter on "this call" is the new
				metadata we are activating for */
            ISMWizardPage pageToActivate = pageMetadata.m_panelCurrent as ISMWizardPage;
            // A control that does not implement ISMWizardPage is logged as critical. Nothing on
            // screen changes and m_pageMetadata keeps pointing at the earlier page.
            if (pageToActivate == null)
            {
                SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return;
            }
            labelWzPage.Text = pageToActivate.PageTitle;
            // Returns the old step to normal colour, regular font and the not-current icon before
            // the new step is styled.
            if (m_CurrentStep != null)
            {
                m_CurrentStep.ForeColor = SystemColors.ControlText;
                m_CurrentStep.ImageIndex = 1;
                m_CurrentStep.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular);
            }
            // Throws KeyNotFoundException if NavigationID isn't one of the navigation strings.
            // Several pages can share one ID and therefore one highlighted step.
            ListViewItem navItem = m_mapNav[pageToActivate.NavigationID];
            navItem.ForeColor = Color.Green;
            navItem.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold);
            navItem.ImageIndex = 0;
            m_CurrentStep = navItem;
            // Each page decides which buttons appear. Finish is shown or hidden through its whole
            // panel.
            btnBack.Visible = pageToActivate.ShowBack;      // show "<Back" button
            btnNext.Visible = pageToActivate.ShowNext;
            btnCancel.Visible = pageToActivate.ShowCancel;
            btnHelp.Visible = pageToActivate.ShowHelp;
            panelFinish.Visible = pageToActivate.ShowFinish;  // Show   "Finish" button
            pageMetadata.m_panelCurrent.Visible = true;         // let's make this page visible
            pageToActivate.OnActivatePage();                     // run OnActivatePage, intialize the users current page, we can also do data transfer, update, etc...
			
            // Set only after OnActivatePage returns, so while OnActivatePage runs, the button
            // handlers still act on the previous page.
            m_pageMetadata = pageMetadata;
        }

        /// <summary>
        /// Does the same as the one-argument overload, except that passing true for bNoActivate
        /// updates the header, step and buttons and shows the page without calling OnActivatePage.
        /// </summary>
        public virtual void ShowWizardPage(SMWzPageMetadata pageMetadata, bool bNoActivate)
        {
            /* Show the page and call its OnActivatePage() method which executes all the "on show work"
                keep track of the previous control and after the new one is pageMetadata the prev control's OnDeActivatePage gets called
                This OnActivatePage/OnDeActivatePage is how we can run a thread once we've arrived at this page
                m_pageMetadata is the previous page metadata, pageMetadata parameter on "this call" is the new
                metadata we are activating for */

            ISMWizardPage pageToActivate = pageMetadata.m_panelCurrent as ISMWizardPage;
            if (pageToActivate == null)
            {
                SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return;
            }
            labelWzPage.Text = pageToActivate.PageTitle;
            if (m_CurrentStep != null)
            {
                m_CurrentStep.ForeColor = SystemColors.ControlText;
                m_CurrentStep.ImageIndex = 1;
                m_CurrentStep.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular);
            }
            ListViewItem navItem = m_mapNav[pageToActivate.NavigationID];
            navItem.ForeColor = Color.Green;
            navItem.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold);
            navItem.ImageIndex = 0;
            m_CurrentStep = navItem;
            btnBack.Visible = pageToActivate.ShowBack;      // show "<Back" button
            btnNext.Visible = pageToActivate.ShowNext;
            btnCancel.Visible = pageToActivate.ShowCancel;
            btnHelp.Visible = pageToActivate.ShowHelp;
            panelFinish.Visible = pageToActivate.ShowFinish;  // Show   "Finish" button
            pageMetadata.m_panelCurrent.Visible = true;         // let's make this page visible

            if (!bNoActivate) pageToActivate.OnActivatePage();                     // run OnActivatePage, intialize the users current page, we can also do data transfer, update, etc...


            m_pageMetadata = pageMetadata;
        }

        /// <summary>
        /// Only detaches the control from the right pane. The metadata links, m_mapNav and
        /// m_pageMetadata are left as they were, and Controls.Remove does not dispose the control.
        /// </summary>
        public virtual void RemoveWizardPage(SMWzPageMetadata pageMetadata)
        {
            this.splitSMWiz.Panel2.Controls.Remove(pageMetadata.m_panelCurrent);
        }

       /// <summary>
       /// Puts a single-space entry before, between and after the IDs, and replaces the caller's
       /// list through ref. For example, ["A","B"] becomes [" ","A"," ","B"," "].
       /// </summary>
       private void SpaceoutNavList(ref List<string> lstNavIDs)
        {
            List<string> lstTmp = new List<string>();
            
            lstTmp.Add(" ");
            for (int i = 0; i < lstNavIDs.Count; i++)
            {
                lstTmp.Add(lstNavIDs[i]);
                lstTmp.Add(" ");
            }

            lstNavIDs = lstTmp;
        }

        #endregion

        #region Button Handlers
        /// <summary>
        /// All five button handlers follow one pattern: they take the current page, log a critical
        /// message and return if there is no control or it isn't an ISMWizardPage, and otherwise
        /// forward to the page. They assume ShowWizardPage has already set m_pageMetadata.
        /// </summary>
        private void btnHelp_Click(object sender, System.EventArgs e)
		{
            Control ctrl = m_pageMetadata.m_panelCurrent;
            if (ctrl == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            ISMWizardPage smPage = ctrl as ISMWizardPage;
            if (smPage == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            smPage.ActionHelp();
		}

        /// <summary>
        /// Moving back is left to the page's ActionBack. This form does not walk m_wzPrev itself.
        /// </summary>
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            Control ctrl = m_pageMetadata.m_panelCurrent;
            if (ctrl == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            ISMWizardPage smPage = ctrl as ISMWizardPage;
            if (smPage == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            smPage.ActionBack();
        }

        /// <summary>
        /// Finishing is left entirely to the page. This form does not close itself here.
        /// </summary>
        private void btnFinish_Click(object sender, System.EventArgs e)
        {
            Control ctrl = m_pageMetadata.m_panelCurrent;
            if (ctrl == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            ISMWizardPage smPage = ctrl as ISMWizardPage;
            if (smPage == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            smPage.ActionFinish();
        }

        /// <summary>
        /// The form closes only when the page's ActionCancel returns true. With false, the wizard
        /// stays open on the same page.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Control ctrl = m_pageMetadata.m_panelCurrent;
            if (ctrl == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            ISMWizardPage smPage = ctrl as ISMWizardPage;
            if (smPage == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            bool bClose = smPage.ActionCancel();
            if (bClose) this.Close();
        }

        /// <summary>
        /// The base form does not advance. The page's ActionNext chooses the next step, for example
        /// by calling AddtoWizard.
        /// </summary>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
            Control ctrl = m_pageMetadata.m_panelCurrent;
            if (ctrl == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            ISMWizardPage smPage = ctrl as ISMWizardPage;
            if (smPage == null) { SMUIBaseLib.Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24")); return; }
            smPage.ActionNext();
        }

		private void label5_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Wired by the designer and empty. The selection clearing is done by the handler
		/// subscribed in the constructor.
		/// </summary>
		private void listSM_SelectedIndexChanged_1(object sender, EventArgs e)
		{

		}

		private void tableSMWiz_Paint(object sender, PaintEventArgs e)
		{

		}

		private void panelTop_Paint(object sender, PaintEventArgs e)
		{

		}

		private void labelWzPage_Click(object sender, EventArgs e)
		{

		}

		private void labelWzTitle_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Panel1 is the fixed panel, so resizing the form changes only the page pane. Moving the
		/// splitter triggers nothing further.
		/// </summary>
		private void splitSMWiz_SplitterMoved(object sender, SplitterEventArgs e)
		{

		}

		private void panelFinish_Paint(object sender, PaintEventArgs e)
		{

		}

		/// <summary>
		/// Empty like the other paint handlers, so the button bar keeps its default painting with
		/// the ControlLight background.
		/// </summary>
		private void panelBottom_Paint(object sender, PaintEventArgs e)
		{

		}

		#endregion
        
	}
}
