namespace SMEUISnapin
{
    using System.Collections.Generic;

    /// <summary>
    /// One agent per server, shared by the nodes, views and dialogs of the snap-in.
    /// </summary>
    public static class SMEAgentFactory
    {
        /// <summary>
        /// Read by SMESnapIn on shutdown to close every agent's connection.
        /// </summary>
        public static Dictionary<string, SMEAgent> m_Map = new Dictionary<string, SMEAgent>();

        public static void InsertAgent(string strServer, SMEAgent svrAgent)
        {
            lock (m_Map)
            {
                if (m_Map.ContainsKey(strServer))
                {
                    m_Map.Remove(strServer);
                }
                m_Map.Add(strServer, svrAgent);
            }
        }

        /// <summary>
        /// Null when no agent was stored for this server.
        /// </summary>
        public static SMEAgent GetAgent(string strServer)
        {
            lock (m_Map)
            {
                SMEAgent agent = null;
                m_Map.TryGetValue(strServer, out agent);
                return agent;
            }
        }
    }
}
