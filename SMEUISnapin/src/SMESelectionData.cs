/*
 * Defines plain holders for selections: a record pairing one item with an integer-keyed item map,
 * a holder with two flags, one item and a list, and a holder with five flags and integer-keyed
 * maps per category.
 */
using System.Collections.Generic;

namespace SMEUISnapin
{
    public class SMESGData
    {
        public Dictionary<int, ItemData> m_dDBs = new Dictionary<int, ItemData>();
        public ItemData m_data;
    }

    public class SMESelectionData
    {
        public bool bSG = false;
        public bool bDB = false;
        public ItemData itemSel;
        public List<ItemData> lstDbs = new List<ItemData>();
    }

    public class SMExSelectionData
    {
        public bool bSG = false;
        public bool bLog = false;
        public bool bSIF = false;
        public bool bSMTP = false;
        public bool bMTA = false;
        public ItemData m_dSGRoot;
        /// <summary>
        /// Each value nests its own integer-keyed item map, unlike the flat maps that follow.
        /// </summary>
        public Dictionary<int, SMESGData> m_dSGs = new Dictionary<int, SMESGData>();
        public Dictionary<int, ItemData> m_dLogs = new Dictionary<int, ItemData>();
        public Dictionary<int, ItemData> m_dSIF = new Dictionary<int, ItemData>();
        public Dictionary<int, ItemData> m_dSMTP = new Dictionary<int, ItemData>();
        public ItemData m_dMTA;
    }
}
