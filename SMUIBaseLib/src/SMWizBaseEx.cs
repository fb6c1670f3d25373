/*
 * A wizard host form. The caller registers page controls by key through InitializeControls, which
 * names each one, docks it to fill the central panel, hides it and calls Initialize(this) on pages
 * that implement ISMWizardPageEx. Pages are chained through SMWzPageMetadata objects kept in each
 * control's Tag, and AddtoWizard links a new page after the current one and shows it.
 * ShowWizardPage sets the header label and button visibility from the page, reveals it and records
 * it as current. The Back, Next, Finish, Cancel and Help buttons forward their clicks to that
 * current page, so a page must have been shown before any button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SMUIBaseLib
{
	/*
	 * This is a base form for creating a wizard.  It provides all the necessary user
	 * controls for emulating a smooth intre-operable wizard
	 * 
	 * Added ContextProperty to hold wizard data in it
	 */

	public partial class SMWizBaseEx : Form
	{

		/*
		 *  Every wizard dialog is responsible for filling the controls it needs, 
		 *  but the dialog has the option to see if any of the controls are already present.
		 */
		public Dictionary<string, Control> m_mapControls;

		protected string m_strWzTitle;
		protected string m_strWzHeader;
		/// <summary>
		/// Filled from the MAX_WIZ_PAGES app setting by InitializeWizard.
		/// </summary>
		protected int		m_nMaxPanels;
		protected SMWzPageMetadata m_pageStartMetadata;
		/// <summary>
		/// The page currently shown; ShowWizardPage sets it and every button handler reads it, so
		/// it must not be null when a button is clicked.
		/// </summary>
		protected SMWzPageMetadata m_pageMetadata;
		/// <summary>
		/// When non-null, ShowWizardPage resets its colour to ControlText and its image index to 1
		/// before showing a page.
		/// </summary>
		protected ListViewItem m_CurrentStep;
		/// <summary>
		/// Data shared across pages; it starts as an empty dictionary and can be replaced wholesale
		/// through Context.
		/// </summary>
		protected Dictionary<string,object> m_Context;

		public SMWizBaseEx()
		{
			// Culture setup runs before InitializeComponent, so the shared string table is ready
			// before the designer code builds the controls.
			SMStrings.SMSharedStringTable.InitializeCulture(null);
			InitializeComponent();

			m_Context = new Dictionary<string, object>();
			
		}

		/// <summary>
		/// The title becomes the window caption and the header becomes the large label in the top
		/// panel.
		/// </summary>
		public virtual void InitializeWizard(string strWzTitle, string strWzHeader)
		{
            this.Text = strWzTitle;
            labelWzTitle.Text = strWzHeader;

            string strMaxpages = ConfigurationSettings.AppSettings["MAX_WIZ_PAGES"];
            // Convert.ToInt32 returns 0 when the setting is missing (null) and throws
            // FormatException when it is not numeric.
            m_nMaxPanels = Convert.ToInt32(strMaxpages);

		}

		/// <summary>
		/// The dictionary itself is kept, not a copy, so later edits by the caller show through
		/// m_mapControls.
		/// </summary>
		public virtual void InitializeControls(Dictionary<string, Control> mapControls)
		{
			m_mapControls = mapControls;
			foreach (string strKey in m_mapControls.Keys)
			{
				Control ctrlCurrent = m_mapControls[strKey];
				// The key overwrites any Name the control already had.
				ctrlCurrent.Name = strKey;
				ctrlCurrent.Dock = DockStyle.Fill;
				ctrlCurrent.BackColor = Color.WhiteSmoke;
				// Pages start hidden; only ShowWizardPage makes one visible.
				ctrlCurrent.Visible = false;
				ISMWizardPageEx ctrlIntf = ctrlCurrent as ISMWizardPageEx;
				// Controls that do not implement ISMWizardPageEx are still added to the panel but
				// get no Initialize call.
				if (ctrlIntf != null)
					ctrlIntf.Initialize(this);
				panel.Controls.Add(ctrlCurrent);

			}
		}

		public SMWzPageMetadata StartPageMetadata 
		{ 
			get
			{ 
				return m_pageStartMetadata; 
			}
			set
			{
				m_pageStartMetadata = value;
			}
		}

		/// <summary>
		/// Reports the current size of the central panel that hosts the pages.
		/// </summary>
		public System.Drawing.Size CtrlSize
		{
			get
			{
				return this.panel.Size;
			}
		}

		public Dictionary<string, object> Context
		{
			get
			{
				return m_Context;
			}
			// A null assignment is stored as is, leaving Context null for later readers.
			set
			{
				m_Context = value;
			}
		}
		

		/// <summary>
		/// Both controls' Tags must already hold SMWzPageMetadata; otherwise the casts yield null
		/// and the link step throws. For pages A then B, the call leaves A.next = B, B.prev = A and
		/// B.next = null, then shows B.
		/// </summary>
		public virtual  void AddtoWizard(Control ctrlCurrent, Control ctrlNext)
		{
			SMWzPageMetadata pageCurrent = ctrlCurrent.Tag as SMWzPageMetadata;
			SMWzPageMetadata pageNext = ctrlNext.Tag as SMWzPageMetadata;

			// Clearing the forward link makes the new page the end of the chain, detaching
			// anything that followed it before.
			pageNext.m_wzNext = null;
			pageNext.m_wzPrev = pageCurrent;
			pageNext.m_panelCurrent = ctrlNext;
			ctrlNext.Tag = pageNext;				
			pageCurrent.m_wzNext = pageNext;

			this.ShowWizardPage(pageNext);
		}

		/// <summary>
		/// If the page does not implement the interface, the error is logged and nothing changes,
		/// so the previous page stays current.
		/// </summary>
		public virtual  void ShowWizardPage(SMWzPageMetadata pageMetadata)
		{
			ISMWizardPageEx intfWizPageBase = pageMetadata.m_panelCurrent as ISMWizardPageEx;
			if (intfWizPageBase == null)
			{
				// this should not happen, all controls must implement this interface
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			this.labelWzPage.Text = intfWizPageBase.PageTitle;

			if (m_CurrentStep != null)
			{
				m_CurrentStep.ForeColor = SystemColors.ControlText;
				m_CurrentStep.ImageIndex = 1;
			}


			// Each button's visibility comes from the page's flags; Finish is toggled through its
			// surrounding panel rather than the button.
			this.btnBack.Visible = intfWizPageBase.ShowBack;
			this.btnNext.Visible = intfWizPageBase.ShowNext;
			this.btnCancel.Visible = intfWizPageBase.ShowCancel;
			this.btnHelp.Visible = intfWizPageBase.ShowHelp;
			this.panelFinish.Visible = intfWizPageBase.ShowFinish;

			// The page is made visible before OnActivatePage, so activation code runs with the
			// page already shown.
			pageMetadata.m_panelCurrent.Visible = true;

			intfWizPageBase.OnActivatePage();

			// Recorded last, so during OnActivatePage m_pageMetadata still refers to the
			// previously shown page.
			m_pageMetadata = pageMetadata;
		}

		/// <summary>
		/// Identical to the overload above, except that OnActivatePage is skipped when bNoActivate
		/// is true.
		/// </summary>
		public virtual void ShowWizardPage(SMWzPageMetadata pageMetadata, bool bNoActivate)
		{
			ISMWizardPageEx intfWizPageBase = pageMetadata.m_panelCurrent as ISMWizardPageEx;
			if (intfWizPageBase == null)
			{
				// this should not happen, all controls must implement this interface
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			this.labelWzPage.Text = intfWizPageBase.PageTitle;

			if (m_CurrentStep != null)
			{
				m_CurrentStep.ForeColor = SystemColors.ControlText;
				m_CurrentStep.ImageIndex = 1;
			}


			this.btnBack.Visible = intfWizPageBase.ShowBack;
			this.btnNext.Visible = intfWizPageBase.ShowNext;
			this.btnCancel.Visible = intfWizPageBase.ShowCancel;
			this.btnHelp.Visible = intfWizPageBase.ShowHelp;
			this.panelFinish.Visible = intfWizPageBase.ShowFinish;

			pageMetadata.m_panelCurrent.Visible = true;

			if (!bNoActivate)
				intfWizPageBase.OnActivatePage();

			m_pageMetadata = pageMetadata;
		
		}

		/// <summary>
		/// Only removes the control from the panel; the metadata links and m_pageMetadata are left
		/// as they are.
		/// </summary>
		public virtual void RemoveWizardPage(SMWzPageMetadata pageMetadata)
		{
			this.panel.Controls.Remove(pageMetadata.m_panelCurrent);
		}

		/// <summary>
		/// All five button handlers follow one pattern: take the current page's control, log and
		/// return if it is null or lacks ISMWizardPageEx, and otherwise hand the click to the
		/// matching action on the page.
		/// </summary>
		private void btnHelp_Click(object sender, EventArgs e)
		{
			Control  ctrlCurrent = m_pageMetadata.m_panelCurrent;

			if (ctrlCurrent == null)
			{
				// this should not happen
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			ISMWizardPageEx intfWizPageBase = ctrlCurrent as ISMWizardPageEx;
			if (intfWizPageBase == null)
			{
				// this should not happen, all controls must implement this interface
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			intfWizPageBase.ActionHelp();
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			Control ctrlCurrent = m_pageMetadata.m_panelCurrent;

			if (ctrlCurrent == null)
			{
				// this should not happen
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			ISMWizardPageEx intfWizPageBase = ctrlCurrent as ISMWizardPageEx;
			if (intfWizPageBase == null)
			{
				// this should not happen, all controls must implement this interface
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			// The form does not move between pages itself; the page's ActionBack decides what
			// happens.
			intfWizPageBase.ActionBack();
			
		}

		private void btnFinish_Click(object sender, EventArgs e)
		{
			Control ctrlCurrent = m_pageMetadata.m_panelCurrent;

			if (ctrlCurrent == null)
			{
				// this should not happen
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			ISMWizardPageEx intfWizPageBase = ctrlCurrent as ISMWizardPageEx;
			if (intfWizPageBase == null)
			{
				// this should not happen, all controls must implement this interface
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			intfWizPageBase.ActionFinish();
			
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Control ctrlCurrent = m_pageMetadata.m_panelCurrent;

			if (ctrlCurrent == null)
			{
				// this should not happen
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			ISMWizardPageEx intfWizPageBase = ctrlCurrent as ISMWizardPageEx;
			if (intfWizPageBase == null)
			{
				// this should not happen, all controls must implement this interface
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			// The page decides: true closes the form, false keeps the wizard open.
			bool bCancel = intfWizPageBase.ActionCancel();
			if (bCancel)
				this.Close();
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			Control ctrlCurrent = m_pageMetadata.m_panelCurrent;

			if (ctrlCurrent == null)
			{
				// this should not happen
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THEREISNOCONTR_8"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}

			ISMWizardPageEx intfWizPageBase = ctrlCurrent as ISMWizardPageEx;
			if (intfWizPageBase == null)
			{
				// this should not happen, all controls must implement this interface
				Logger.Write(SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_THECONTROLHASN_7"), SMStrings.SMSharedStringTable.GetString("SMUIBASELIB_CRITICAL_24"));
				return;
			}


			// As with Back, moving forward is left entirely to the page.
			intfWizPageBase.ActionNext();
		}

		private void label5_Click(object sender, EventArgs e)
		{

		}

		private void listSM_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// tableSMWiz_Paint, panelTop_Paint, both label Click handlers, panelFinish_Paint and
		/// panelBottom_Paint are subscribed in InitializeComponent and have empty bodies.
		/// </summary>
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

		private void splitSMWiz_SplitterMoved(object sender, SplitterEventArgs e)
		{

		}

		private void panelFinish_Paint(object sender, PaintEventArgs e)
		{

		}

		private void panelBottom_Paint(object sender, PaintEventArgs e)
		{

		}
	}
}
