using System.Windows.Forms;
using System.Collections.Generic;
using SMUIBaseLib;
using SMEUICommon;
using System;
using Microsoft.ManagementConsole;
using SMEStrings;
namespace SMEUISnapin
{
    public class SMEBkUpTree : SMTree
    {
        public bool m_bIsAlt = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public SMEBkUpTree()
        {
            //Initialize the localized strings table to the current culture
            //We dont know the culture to use to get the resource culture specific
            //the culture from the thread(since our strings are on different thread) is used
            //default culture is english
            //if u need a flavour of english say british then u need to pass the culture to the Intialize culture function

            StringTable.InitializeCulture(null);

            InitializeComponent();
        }

        /// <summary>
        /// Intialize the control
        /// Required for vs.net support
        /// </summary>
        private void InitializeComponent()
        {

        }

        /// <summary>
        /// Get selected storage Groups.
        /// </summary>
        /// <returns>List of treenodes contained in sg.</returns>
        public List<TreeNode> GetSelectedStorageGroups()
        {
            List<TreeNode> arrayofNodes = new List<TreeNode>();
            // Assumes at least one root node; only its direct children are scanned, never deeper
            // levels.
            TreeNodeCollection nodes = base.Nodes[0].Nodes;
            foreach (TreeNode nodeIn in nodes)
            {
                // A node counts as selected only when its state image is the checked image, so
                // partly checked nodes are left out.
                if (nodeIn.StateImageIndex == m_Metadata.ChIndex)
                {
                    arrayofNodes.Add(nodeIn);
                }
            }
            return arrayofNodes;
        }

        /// <summary>
        /// Update child nodes.
        /// </summary>
        /// <param name="nodeSM">Current node.</param>
        /// <param name="bCheck">Is it checked.</param>
        public override void UpdateSiblings(TreeNode nodeSM, bool bCheck)
        {
            try
            {
                // While m_bIsAlt is set, checking a store affects only that store and never its
                // backup group.
                if (m_bIsAlt) return;
                SMNode nodeData = nodeSM.Tag as SMNode;

                SMNodeType nodeType = m_mapTypes[nodeData.m_strType];
                //If no checkbox we shouldnt be here
                if (nodeType.CheckBox == false)
                {
                    return;
                }
                // Only SG and MULSG nodes take part in backup groups; other checkable types change
                // alone.
                if ((nodeType.TypeName != SMEKeyStrings.SG) && (nodeType.TypeName != SMEKeyStrings.MULSG)) return;

                List<int> lstBackUpGroups = null;
                // Every node passed in must carry a Dictionary with an int under "INDEX"; a
                // missing key or other type throws and ends in the error box below.
                int dwIndex = (int)nodeData.m_Data["INDEX"];
                SMEBkUpTreeProvider treeProvider = base.TreeProvider as SMEBkUpTreeProvider;
                lstBackUpGroups = treeProvider.m_svrSME.GetBackupGroup(dwIndex, treeProvider.m_GrpBackup);
                // A null group from the service means no grouping, so only the clicked node
                // changes.
                if (lstBackUpGroups == null) return;

                List<TreeNode> arrayBUGroupNodes = GetBkUpGroupNodes(nodeSM, lstBackUpGroups);
                if (arrayBUGroupNodes == null) return;
                // A lone store has no other group members to keep in step, so no prompt and no
                // cascade.
                if (arrayBUGroupNodes.Count <= 1) return;
                if (!bCheck)
                {
                    String strMsg = System.String.Format(StringTable.GetString("SMEUISNAPIN_ITISRECOMMENDE_3122"), nodeSM.Name);
                    DialogResult dlgResult = MessageBox.Show(strMsg, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Yes means keep the group intact: the whole uncheck cascade is skipped, and
                    // no other store in the group is unchecked here.
                    if (dlgResult == DialogResult.Yes)
                    {
                        return;
                    }
                }
                // The list includes the clicked node itself when its own index is among the group
                // indexes, so it is updated along with the others.
                foreach (TreeNode nodeTraverse in arrayBUGroupNodes)
                {
                    UpdateContainment(nodeTraverse, bCheck);
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1656") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + e.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Get Backup Group nodes.
        /// Only Mailbox stores which are part of the backup group.
        /// </summary>
        /// <param name="nodeSM">Selected treenode.</param>
        /// <param name="lstBackUpGroup">List of backup groups fetch from service.</param>
        /// <returns>List of tree nodes.</returns>
        protected List<TreeNode> GetBkUpGroupNodes(TreeNode nodeSM, List<int> lstBackUpGroup)
        {
            try
            {
                List<TreeNode> arrayOfNodes = new List<TreeNode>();
                TreeNode parentNode = nodeSM.Parent;
                // A root node has no siblings to group with, so an empty list is returned.
                if (parentNode == null) return arrayOfNodes;
                TreeNodeCollection nodeCollection = parentNode.Nodes;
                foreach (TreeNode nodeTmp in nodeCollection)
                {
                    SMNode nodeData = nodeTmp.Tag as SMNode;

                    // Every sibling, not only stores, must carry an int "INDEX", or the whole
                    // lookup fails and an empty list is returned.
                    int mbIndex = (int)nodeData.m_Data["INDEX"];
                    bool bInGroup = false;
                    foreach (int index in lstBackUpGroup)
                    {
                        if (index == mbIndex)
                        {
                            bInGroup = true;
                            break;
                        }
                    }
                    if (bInGroup)
                    {
                        arrayOfNodes.Add(nodeTmp);
                    }
                }
                return arrayOfNodes;
            }
            catch (System.Exception e)
            {
                MessageBox.Show(StringTable.GetString("SMEUISNAPIN_ANERROROCCURRED_1657") + StringTable.GetString("SMEUISNAPIN_DETAILS_28") + e.Message, StringTable.GetString("SMEUISNAPIN_MSG_TITLE_3041"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // An empty list makes the caller skip the cascade after the error is shown.
                return new List<TreeNode>();
            }
        }
    }
}
