/*
 * Builds a fixed tree: a root of type lunroot with two lun children, each holding an empty child
 * list. Initialize always returns true, and metadata and the list view are null. The image lists
 * use the same embedded bitmaps and green transparent colour as the Exchange tree provider.
 */
using System.Collections.Generic;
using System.Management.Automation; 
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Drawing ;
using System.Windows.Forms;

using Microsoft.ManagementConsole;
using SMUIBaseLib;
using SMHelper ; 
using SMEStrings;

using SMEPSSnapin ;



namespace SMEUISnapin
{
    /// <summary>
    /// Class that feeds tree and list data
    /// </summary>
    /// 
    internal class SMEStorageTreeProvider : ISMTreeProvider
    {
        public SMEStorageTreeProvider()
        {
        }

        /// <summary>
        /// The argument is ignored, and initialization cannot fail.
        /// </summary>
        public bool Initialize(object objInit)
        { return true; }

        public SMTreeMetadata GetTreeMetadata()
        {
            return null;
        }

        /// <summary>
        /// Implements interface GetNodeData
        /// </summary>
        /// <returns>Root node:
        /// "Disks" [root node]->
        ///     "LUN K"
        ///     "LUN Z"
        /// </returns>
        public SMNode GetRootData()
        {
            // Node names are literal strings; none come from StringTable.
            SMNode rootNode = new SMNode() ;
            rootNode.m_strNodeName = "Disks" ;
            rootNode.m_strType = "lunroot" ;
            rootNode.m_lstChildren = new List<SMNode>() ;

            // Each lun node gets an empty, non-null child list, so its children can be enumerated
            // or added without a null check.
            SMNode snapNode1 = new SMNode() ;
            snapNode1.m_strNodeName = "LUN K" ;
            snapNode1.m_strType = "lun" ;
            snapNode1.m_lstChildren = new List<SMNode>() ;

            SMNode snapNode2 = new SMNode() ;
            snapNode2.m_strNodeName = "LUN Z" ;
            snapNode2.m_strType = "lun" ;
            snapNode2.m_lstChildren = new List<SMNode>() ;

            rootNode.m_lstChildren.Add(snapNode1) ;
            rootNode.m_lstChildren.Add(snapNode2) ;

            return rootNode ;
        }


        /// <summary>
        /// Returns null, so this tree supplies no list view.
        /// </summary>
        public SMUIBaseLib.ISMList GetListView()
        {
            return null;
        }

        /// <summary>
        /// Implements interface GetStateImageList
        /// </summary>
        /// <returns>ImageList object that holds different state images</returns>
        public ImageList GetStateImageList()
        {
            ImageList imlState = new ImageList();
            Color TransparentColor = Color.FromArgb(0, 255, 0);
            // A resource name missing from the assembly makes GetManifestResourceStream return
            // null, and the Bitmap constructor then throws.
            Bitmap bmTreeState = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMTreeState.bmp"));
            imlState.TransparentColor = TransparentColor;
            imlState.Images.AddStrip(bmTreeState);
            return imlState;
        }

        /// <summary>
        /// Implements interface GetImageList
        /// </summary>
        /// <returns>ImageList object that holds on image strip</returns>
        public ImageList GetImageList()
        {
            ImageList imlTree = new ImageList();
            Color TransparentColor = Color.FromArgb(0, 255, 0);
            Bitmap bmTree = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp"));
            imlTree.TransparentColor = TransparentColor;
            // AddStrip splits the strip into ImageSize-wide images, indexed from 0 at the left.
            imlTree.Images.AddStrip(bmTree);
            return imlTree;
        }
    }
}
