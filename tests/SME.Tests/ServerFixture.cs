using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using SnapManagerService;
using Xunit;

namespace SME.Tests
{
    /// <summary>
    /// Starts the server's plug-ins in this process the way its start program does (port: registry
    /// ServicePort, default 810), over fresh engine state, and the storage-agent stand-in the BC
    /// services call (port: appSetting sd_tcp_port) over its data file.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        readonly NetTcpRouter m_router;
        readonly List<SMFW.ISMService> m_started;
        readonly ServiceHost m_storageAgent;
        static readonly string StorageDataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StorageAgentData.xml");

        public ServerFixture()
        {
            foreach (string state in new[] { "SMEEngineState.xml", "VerificationResults.xml" })
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, state));
            m_storageAgent = StorageAgent.Program.Open(StorageDataFile);
            m_started = Program.Start(out m_router);
            Assert.Equal(4, m_started.Count);
        }

        /// <summary>The storage the stand-in keeps.</summary>
        public StorageAgent.StorageAgentData Storage
        {
            get { return ((StorageAgent.StorageAgentService)m_storageAgent.SingletonInstance).Data; }
        }

        /// <summary>Puts the stand-in's storage back to its data file's state.</summary>
        public void ResetStorage()
        {
            StorageAgent.StorageAgentData fresh = StorageAgent.StorageAgentData.Load(StorageDataFile);
            lock (Storage)
            {
                Storage.Volumes = fresh.Volumes;
                Storage.Mirrors = fresh.Mirrors;
                Storage.Luns = fresh.Luns;
            }
        }

        /// <summary>
        /// Runs the body with the engine's layout made a DAG member's (nodes this server and EXCHSRV2, each storage
        /// group listed as this server's copy: First Storage Group active, Mailbox Database 2 passive), then puts it back.
        /// </summary>
        public static void AsDagMember(System.Action body)
        {
            GaldaLor.SnapManager.SMEServices.SmeExchangeInfo ex = ((SMEEngineData)typeof(CElsatraSnapMgr).GetField("_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CElsatraSnapMgr.GetInstance())).Exchange;
            string[] nodes = ex.ppstrCNodeNames;
            ex.bDAG = true;
            ex.ppstrCNodeNames = new[] { ex.strServer, "EXCHSRV2" };
            Array.ForEach(ex.rgSG, sg => sg.strExchHost = ex.strServer);
            try { body(); }
            finally
            {
                ex.bDAG = false;
                ex.ppstrCNodeNames = nodes;
                Array.ForEach(ex.rgSG, sg => sg.strExchHost = null);
            }
        }

        public void Dispose()
        {
            Program.Stop(m_started, m_router);
            m_storageAgent.Abort();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
