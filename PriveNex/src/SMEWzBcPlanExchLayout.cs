/*
 * Shows the production Exchange storage layout that the server page read. On Next it lists the
 * volumes and LUNs the agent's checks flagged and lets the user go on or stay, then moves to the
 * failover-type page. The server page calls LoadLayout each time it reads a new layout, and the
 * list is rebuilt from scratch each time. GetNextPage looks only at the check results stored on
 * the wizard, never at the list contents.
 */
using System;
using System.Windows.Forms;
using SMUIBaseLib;
using SMBCInterfaces;
using SMEStrings;

namespace PriveNex
{
    /// <summary>
    /// Plan wizard page: the storage layout of the production Exchange server, one row per
    /// storage system volume. Next warns about volumes that break the business continuance rules.
    /// </summary>
    public class SMEWzBcPlanExchLayout : SMEWzBcPage
    {
        public SMEBcPlanWz m_Wizard;
        public Label labelInfo;
        public ListView listLayout;

        public SMEWzBcPlanExchLayout()
        {
            labelInfo = AddLabel("The Exchange data is stored on the following storage system volumes.", 30);
            listLayout = AddRow(new ListView(), 260);
            listLayout.Name = "listLayout";
            listLayout.View = View.Details;
            listLayout.FullRowSelect = true;
            listLayout.Anchor |= AnchorStyles.Bottom;
            listLayout.Columns.Add("Volume", 180);
            listLayout.Columns.Add("Data", 80);
            listLayout.Columns.Add("LUNs", 220);
        }

        public override string PageTitle
        {
            get { return "Exchange storage layout"; }
        }

        public override void Initialize(SMWizBaseEx smWz)
        {
            base.Initialize(smWz);
            m_Wizard = smWz as SMEBcPlanWz;
        }

        public void LoadLayout(SMExchangeStorageLayOut exLayout)
        {
            // Clearing first means a reload never mixes rows from two servers. A null layout or
            // volume list leaves the list empty.
            listLayout.Items.Clear();
            if (exLayout == null || exLayout.listWAFLVolumes == null)
                return;

            foreach (SMWAFLVolume wafl in exLayout.listWAFLVolumes)
            {
                string strLuns = string.Empty;
                if (wafl.luns != null)
                {
                    foreach (SmLun lun in wafl.luns)
                        strLuns += (strLuns.Length > 0 ? ", " : string.Empty) + lun.MountPoint;
                }
                ListViewItem item = new ListViewItem(wafl.VolumeId());
                // The Data column shows the enum name of eExObjectType.
                item.SubItems.Add(wafl.eExObjectType.ToString());
                item.SubItems.Add(strLuns);
                listLayout.Items.Add(item);
            }
        }

        protected override Control GetNextPage()
        {
            string strMsg = string.Empty;
            // Volumes are listed only when the VBSR check found VBSR not feasible and returned the
            // offending volumes, each shown as "[volume id]" on its own line.
            if (m_Wizard.resVbsr != null && !m_Wizard.resVbsr.bVBSRFeasible && m_Wizard.resVbsr.lstNonVBSRVols != null)
            {
                foreach (SMWAFLVolume wafl in m_Wizard.resVbsr.lstNonVBSRVols)
                    strMsg += "[" + wafl.VolumeId() + "]\n";
            }
            // LUNs are listed only when the Exchange data is not kept separate, each by its
            // description on its own line. Both lists go into one message.
            if (m_Wizard.resBcRules != null && !m_Wizard.resBcRules.bExDataSeparate && m_Wizard.resBcRules.lstExDataMixedLuns != null)
            {
                foreach (SmLun lun in m_Wizard.resBcRules.lstExDataMixedLuns)
                    strMsg += lun.LunDescription() + "\n";
            }
            if (strMsg.Length > 0)
            {
                DialogResult res = MessageBox.Show("The following storage does not follow the business continuance layout rules:\n" + strMsg +
                    StringTable.GetString("SMBCSNAPIN_DOYOUWISHTOPRO_20"), SMEBCConstants._title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                // Any answer but Yes returns null instead of the next page.
                if (res != DialogResult.Yes)
                    return null;
            }
            return m_Wizard.ctlFailoverType;
        }
    }
}
