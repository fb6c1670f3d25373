namespace PriveNex
{
    // Using directives
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// this class create a singleton SMBCAgent instance
    /// </summary>
    internal static class SMEBCAgentFactory
    { 
        // this method will cache the SMBCAgent(s)
        // the map represents all the SMBCAgent agent
        // the key is the server name, the value is the SMBCAgent instance
        public static Dictionary<string, SMBCAgent> m_Map = null;

        public delegate void InitializeDelegate(string strServer);
        public static InitializeDelegate _init = null;

        // mutex to work in MT
        public static Mutex mutex = new Mutex(false);

        /// <summary>
        /// this interface return a singleton SMBCAgent instance.
        /// </summary>
        /// <param name="strServer">the server name</param>
        /// <returns>the SMBCAgent instance</returns>
        public static SMBCAgent GetAgent(string strServer)
        {
            // This overload always reports failures to the user.
            return GetAgent(strServer, true);
        }

        /// <summary>
        /// When bMsg is false, a failed creation returns null without any message; an empty name
        /// still shows a message.
        /// </summary>
        public static SMBCAgent GetAgent(string strServer, bool bMsg)
        {
            SMBCAgent agent = null;

            try
            {
                // chec if the server name is empty
                if (string.IsNullOrEmpty(strServer) == true)
                {
                    MessageBox.Show(SMEStrings.StringTable.GetString("SMBCSNAPIN_SMEBCAGENTFACT_323")); 
                    return null;
                }

                if(mutex == null)
                    mutex = new Mutex(false);

                // The mutex object is used here as a Monitor lock target, so the lookup and the
                // insert happen as one step and two threads never create an agent for the same
                // server.
                lock(mutex)
                {
                    // check if the map is null?
                    if (m_Map == null)
                        m_Map = new Dictionary<string, SMBCAgent>();

                    // A key present with a null value falls through to Add, which throws for the
                    // duplicate key, and the catch then returns null.
                    agent = null;
                    // check if the agent is in the map
                    if (m_Map.TryGetValue(strServer, out agent) && agent != null)
                    {
                        return agent;
                    }

                    // if not, we need to create an new one
                    agent = new SMBCAgent(strServer);
                
                    // add the agent to the map
                    m_Map.Add(strServer, agent);
                    
                    // return the result
                    return agent;
                }
            }
            catch (Exception e)
            {               
                // The server name is passed to both format slots, so the template may use either
                // one.
                if (bMsg)
                {
                    string tmpl = SMEStrings.StringTable.GetString("SMBCSNAPIN_ANERROROCCURED_335");
                    string strMessage = string.Format(tmpl, strServer, strServer);

                    SMEBCExceptionHandler.ProcessExceptionEx(e, strMessage, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            return null;
        }
    }
}
