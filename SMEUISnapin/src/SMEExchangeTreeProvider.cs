/*
 * Builds a fixed, hard-coded tree of named, typed SMNode objects and two image lists for drawing
 * it, and keeps no state between calls. Initialize always reports success, and the metadata and
 * list-view members return null. Each image-list call loads an embedded bitmap and slices it into
 * a fresh ImageList owned by the caller.
 */
using System.Collections.Generic ;
using System.Data ;
using System.Management.Automation; 
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Drawing ;
using System.Windows.Forms ;

using Microsoft.ManagementConsole;
using SMUIBaseLib ;
using SMHelper ;
using SMEStrings;

using SMEPSSnapin ;




namespace SMEUISnapin
{
    /// <summary>
    /// Class that exposes interface ISMTreeProvider
    ///     - Used to lay out the tree
    /// </summary>
    /// 
    public class SMEExchangeTreeProvider : ISMTreeProvider
    {
        public SMEExchangeTreeProvider()
	{
        }

        /// <summary>
        /// Implements interface Initialize
        /// </summary>
        /// <param name="objInit">Arbitary</param>
        /// <returns>Always true</returns>
        public bool Initialize(object objInit)
        { return true ; }


        /// <summary>
        /// Implements interface GetTreeMetadata
        /// </summary>
        /// <returns>null</returns>
        public SMTreeMetadata GetTreeMetadata()
        {
            // No metadata is provided, so callers receive null and must cope with its absence.
            return null ; 
        }


        /// <summary>
        /// Implements interface GetNodeData
        /// </summary>
        /// <returns>Root node:
        /// "SnapMgr-20" [root node]->
        ///     "sg1"
        ///         "db1"
        ///         "db2"
        ///         "logs"
        ///         SnapInfo node
        ///     "sg2"
        ///         "db1"
        ///         "db2"
        ///         "logs"
        ///         SnapInfo node
        ///     MTA system files node
        ///     SMTP system files node
        /// </returns>
        public SMNode GetRootData()
        {
             // Nodes are classified by their m_strType strings; names are literal except the three
             // read from StringTable.
             SMNode rootNode = new SMNode() ;
            rootNode.m_strNodeName = "SnapMgr-20" ;
            rootNode.m_strType = "root" ;
            rootNode.m_lstChildren = new List<SMNode>() ;

            SMNode storageGp1 = new SMNode() ;
            storageGp1.m_strNodeName = "sg1" ;
            storageGp1.m_strType = "storagegroup" ;
            storageGp1.m_lstChildren = new List<SMNode>() ;
            
            SMNode storageGp2 = new SMNode() ;
            storageGp2.m_strNodeName = "sg2" ;
            storageGp2.m_strType = "storagegroup" ;
            storageGp2.m_lstChildren = new List<SMNode>() ;

            // Leaf nodes get no m_lstChildren list assigned here, unlike the root and the storage
            // groups, which get empty lists before children are added.
            SMNode dbNode1 = new SMNode() ;
            dbNode1.m_strNodeName = "db1" ;
            dbNode1.m_strType = "dbstore" ;
            SMNode dbNode2 = new SMNode() ;
            dbNode2.m_strNodeName = "db2" ;
            dbNode2.m_strType = "dbstore" ;
            SMNode logNode = new SMNode() ;
            logNode.m_strNodeName = "logs" ;
            logNode.m_strType = "logs" ;
            SMNode snapinfoNode = new SMNode() ;
            snapinfoNode.m_strNodeName = StringTable.GetString("SMEUISNAPIN_SNAPINFO_407") ;
            snapinfoNode.m_strType = "snapinfo" ;
            SMNode smtpNode = new SMNode() ;
            smtpNode.m_strNodeName = StringTable.GetString("SMEUISNAPIN_SMTPSYSTEMFILE_408") ;
            smtpNode.m_strType = "smtp" ;
            SMNode mtaNode = new SMNode() ;
            mtaNode.m_strNodeName = StringTable.GetString("SMEUISNAPIN_MTASYSTEMFILES_409") ;
            mtaNode.m_strType = "mta" ;

            // The same four node objects are added under both storage groups, so sg1 and sg2 share
            // instances: changing a field on dbNode1 shows under both parents.
            storageGp1.m_lstChildren.Add(dbNode1) ;
            storageGp1.m_lstChildren.Add(dbNode2) ;
            storageGp1.m_lstChildren.Add(logNode) ;
            storageGp1.m_lstChildren.Add(snapinfoNode) ;
            storageGp2.m_lstChildren.Add(dbNode1) ;
            storageGp2.m_lstChildren.Add(dbNode2) ;
            storageGp2.m_lstChildren.Add(logNode) ;
            storageGp2.m_lstChildren.Add(snapinfoNode) ;

            // Add order sets child order: sg1, sg2, then the MTA node before the SMTP node.
            rootNode.m_lstChildren.Add(storageGp1) ;
            rootNode.m_lstChildren.Add(storageGp2) ;
            rootNode.m_lstChildren.Add(mtaNode) ;
            rootNode.m_lstChildren.Add(smtpNode) ;

            return rootNode ;
        }

        /// <summary>
        /// Implements interface GetListView
        /// </summary>
        /// <returns>null</returns>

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
            ImageList imlState = new ImageList() ;
            // Pixels of pure green (R 0, G 255, B 0) in the bitmap are drawn transparent.
            Color TransparentColor = Color.FromArgb(0, 255, 0) ;
            // The resource is looked up by full manifest name in the assembly holding SMESnapIn;
            // an unmatched name makes GetManifestResourceStream return null and the Bitmap
            // constructor throw.
            Bitmap bmTreeState = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMTreeState.bmp")) ;
            imlState.TransparentColor = TransparentColor ;
            // AddStrip cuts the bitmap into ImageSize-wide images, 16 by 16 by default, from left
            // to right, so a 48-pixel strip yields indexes 0, 1 and 2; a width not a multiple of
            // the image width throws.
            imlState.Images.AddStrip(bmTreeState) ;
            return imlState ;
        }

        /// <summary>
        /// Implements interface GetImageList
        /// </summary>
        /// <returns>ImageList object that holds on image strip</returns>
        public ImageList GetImageList()
        {
            ImageList imlTree = new ImageList() ;
            Color TransparentColor = Color.FromArgb(0, 255, 0) ;
            // Same loading and slicing as the state list, but from the node image strip.
            Bitmap bmTree = new Bitmap(typeof(SMESnapIn).Assembly.GetManifestResourceStream("SMEUISnapin.SMEImageList.bmp")) ;
            imlTree.TransparentColor = TransparentColor ;
            imlTree.Images.AddStrip(bmTree) ;
            return imlTree ;

        }
    }

}
