using System.Collections.Generic;

namespace PriveNex
{
    /// <summary>
    /// What a reports node shows: the server, the node's name, the share holding the reports and
    /// the server's cluster nodes (filled when the reports view loads).
    /// </summary>
    public class SMReportsData
    {
        public string strServer = string.Empty;
        public string strDisplay = string.Empty;
        public string strReportFolder = string.Empty;
        public List<string> lstNodes = new List<string>();
    }

    /// <summary>
    /// Indexes of the snap-in's image strip (SMEUISnapin.SMEImageList.bmp) used by the
    /// business continuance nodes and actions.
    /// </summary>
    public enum SnapImages
    {
        SnapImgToolbarActions = 17,
        SnapImgSiteView = 5
    }
}
