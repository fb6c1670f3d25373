using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SMUIBaseLib
{
    /// <summary>
    /// A tree control fed by an ISMTreeProvider.
    /// </summary>
    public interface ISMTree
    {
        ISMTreeProvider TreeProvider { get; set; }
        void InitializeCtrl();
    }

    /// <summary>
    /// Supplies a tree's layout, data, images and the list that shows a selected node's details.
    /// </summary>
    public interface ISMTreeProvider
    {
        SMTreeMetadata GetTreeMetadata();
        SMNode GetRootData();
        ImageList GetImageList();
        ImageList GetStateImageList();
        ISMList GetListView();
    }

    /// <summary>
    /// A list that shows the detail rows (label, value) of the selected tree node.
    /// </summary>
    public interface ISMList
    {
        void UpdateList(Dictionary<string, string> lstList, bool bAppend);
    }

    /// <summary>
    /// Details list: one row per entry, the label in the first column and the value in the second.
    /// </summary>
    public class SMList : ListView, ISMList
    {
        public void UpdateList(Dictionary<string, string> lstList, bool bAppend)
        {
            BeginUpdate();
            if (bAppend == false)
                Items.Clear();
            if (lstList != null)
            {
                foreach (KeyValuePair<string, string> pair in lstList)
                {
                    ListViewItem item = new ListViewItem(pair.Key);
                    item.SubItems.Add(pair.Value);
                    Items.Add(item);
                }
            }
            EndUpdate();
        }
    }

    /// <summary>
    /// The data of one tree node: its name, its type (a key into the tree's node types), the
    /// detail rows for the list, any attached data, and its children (null marks a leaf).
    /// </summary>
    public class SMNode
    {
        public string m_strNodeName;
        public string m_strType;
        public Dictionary<object, object> m_Data = new Dictionary<object, object>();
        public Dictionary<string, string> m_lstList;
        public List<SMNode> m_lstChildren = new List<SMNode>();
        public bool bRemoteBackup;
        public bool bLocalBackup;
    }

    /// <summary>
    /// How nodes of one type look and whether their check state follows their parent and children.
    /// </summary>
    public class SMNodeType
    {
        public string TypeName;
        public int Index;
        public int SelIndex;
        public bool CheckBox;
        public bool CheckBoxEnabled;
        public bool ParentDep;
        public bool ChildDep;
    }

    /// <summary>
    /// A tree layout: the node types and the state image indexes of the check states. Tree layouts
    /// kept as XML resources deserialize into it with XmlSerializer.
    /// </summary>
    public class SMTreeMetadata
    {
        public bool Check;
        public int ChIndex;
        public int UnChIndex;
        public int ChDisIndex;
        public int UnChDisIndex;
        public List<SMNodeType> NodeTypes = new List<SMNodeType>();
    }
}
