using System;
using System.Collections.Generic;
using System.IO;
using SnapManagerService;
using Xunit;

namespace SME.Tests
{
    /// <summary>
    /// Starts the server's plug-ins in this process the way its start program does (port: registry
    /// ServicePort, default 810), over fresh engine state.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        readonly NetTcpRouter m_router;
        readonly List<SMFW.ISMService> m_started;

        public ServerFixture()
        {
            foreach (string state in new[] { "SMEEngineState.xml", "VerificationResults.xml" })
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, state));
            m_started = Program.Start(out m_router);
            Assert.Equal(4, m_started.Count);
        }

        public void Dispose()
        {
            Program.Stop(m_started, m_router);
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
