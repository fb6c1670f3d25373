/*
 * Plain record with four integer coordinates, a type string, a payload object and an index, set by
 * its constructors.
 */
using System;

namespace SMEUISnapin
{
    public class ItemData
    {
        public int nSg;
        public int nDb;
        public int nLg;
        public int nSys;
        /// <summary>
        /// Empty by default, so never null unless passed null.
        /// </summary>
        public string Type = String.Empty;
        public object Data;
        public int Index;

        public ItemData() { }
        public ItemData(string strType) { 
            Type = strType; 
        }

        public ItemData(int nSGIn, int nDBIn, int nLgIn, int nSysIn)
        {
            nSg = nSGIn;
            nDb = nDBIn;
            nLg = nLgIn;
            nSys = nSysIn;
        }
    }
}
