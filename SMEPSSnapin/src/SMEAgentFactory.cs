/*
 * Keeps a process-wide map from server name to SMEAgent in static state; callers register with
 * InsertAgent and fetch by the same string with GetAgent.
 */
namespace SMEPSSnapin
{
    using SMEUICommon;
    using System.Collections.Generic;

    /// <summary>
    /// A singleton per Preference Server.
    /// </summary>
    public static class SMEAgentFactory
    {
        private static Dictionary<string, SMEAgent> m_Map = new Dictionary<string, SMEAgent>();
        public static void InsertAgent(string strServer, SMEAgent svrAgent)
        {
            // Removing first keeps Add from throwing on a duplicate key, so the latest insert
            // replaces the earlier agent.
            if (m_Map.ContainsKey(strServer))
            {
                m_Map.Remove(strServer);
            }

            m_Map.Add(strServer, svrAgent);
        }


        public static SMEAgent GetAgent(string strServer)
        {
            if (m_Map.ContainsKey(strServer))
            {
                return m_Map[strServer];
            }

            // An unregistered server yields null rather than an exception, so callers must check
            // the result.
            return null;
        }
    }
}
