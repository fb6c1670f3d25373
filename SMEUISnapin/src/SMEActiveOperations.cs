using System;
using System.Collections.Generic;

namespace SMEUISnapin
{
    /// <summary>
    /// The servers on which this snap-in runs an operation now; a wizard refuses to start a second
    /// one on the same server. Names compare without case.
    /// </summary>
    public static class SMEActiveOperations
    {
        private static readonly HashSet<string> m_setActive = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static void SetActive(string strServer)
        {
            lock (m_setActive)
            {
                m_setActive.Add(strServer ?? string.Empty);
            }
        }

        public static void SetInActive(string strServer)
        {
            lock (m_setActive)
            {
                m_setActive.Remove(strServer ?? string.Empty);
            }
        }

        public static bool IsActive(string strServer)
        {
            lock (m_setActive)
            {
                return m_setActive.Contains(strServer ?? string.Empty);
            }
        }
    }
}
