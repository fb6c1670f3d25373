/*
 * SMEWzPaths pairs an old and a new path; the other class keys such pairs by string alongside a
 * destination server.
 */
using System.Collections.Generic;

namespace SMEUISnapin
{
    public class SMEWzPaths
    {
        public string m_strOldPath;
        public string m_strNewPath;
    }

    public class SMEWzRstNonExPathsData
    {
        public string m_strDestServer;
        public Dictionary<string, SMEWzPaths> m_mapPaths;
    }
}
