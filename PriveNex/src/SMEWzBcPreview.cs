/*
 * Builds a read-only text preview of the run from the other run pages: the activities chosen on
 * the activities page, the wizard's plan and business continuance server, and the storage picked
 * on the site page. The text is rebuilt on each activation, so going back and changing a choice
 * updates it. This page offers only Finish.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// Run wizard page, the last: what the plan will do. Finish (the wizard's) starts it.
    /// </summary>
    public class SMEWzBcPreview : SMEWzBcPage
    {
        public SMEBcWz m_Wizard;
        public TextBox txtPreview;

        public SMEWzBcPreview()
        {
            txtPreview = AddRow(new TextBox(), 330);
            txtPreview.Anchor |= AnchorStyles.Bottom;
            txtPreview.Multiline = true;
            txtPreview.ReadOnly = true;
            txtPreview.ScrollBars = ScrollBars.Vertical;
        }

        public override string PageTitle
        {
            get { return m_Wizard == null ? string.Empty : m_Wizard._title(string.Empty); }
        }

        public override bool ShowNext { get { return false; } }
        public override bool ShowFinish { get { return true; } }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcWz;
        }

        public override void OnActivatePage()
        {
            try
            {
                SMBCPlanContextInfo ctxInfo = new SMBCPlanContextInfo();
                List<string> lstWarning;
                // This uses the same reader as the activities page's Next, so the preview lists
                // the activities in grid order; its warnings are not shown here.
                m_Wizard.ctlBcActivities.GetActivities(out ctxInfo.lstActivities, out lstWarning);
                string strStorage = m_Wizard.ctrlBcSite.comboStorage.SelectedItem as string;
                // Line endings are normalised in two steps: "\r\n" first becomes "\n", then every
                // "\n" becomes Environment.NewLine, so mixed endings show as line breaks in the
                // box. Without the first step, an existing "\r\n" would become "\r\r\n".
                txtPreview.Text = (StringTable.GetString("SMBCSNAPIN_PREVIEWOFBUSIN_125") + Environment.NewLine +
                    SMBCPlan.DRPlanSummary(m_Wizard.plan, m_Wizard.strBcSvr, strStorage) + Environment.NewLine + Environment.NewLine +
                    SMBCPlanContextInfo.GetTaskDescriptionForPlan(ctxInfo)).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
