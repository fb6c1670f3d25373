/*
 * Holds a string-keyed map of old/new path pairs, null until assigned.
 */
using System.Collections.Generic;

namespace SMEUISnapin
{
    public class SMEWzRstPathsData
    {
        public Dictionary<string, SMEWzPaths> m_mapPaths;
    }
}
