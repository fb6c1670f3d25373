using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using GaldaLor.SnapManager.SMEServices;
using SMFW;
using Xunit;

namespace SME.Tests
{
    // The verification job queue, through 012's SmeJobClient as the snap-in's deferred verification uses it.
    [Collection("Server")]
    public class QueueTests
    {
        [Fact]
        public void QueuedVerificationIsListedMovedAndCancelled()
        {
            string host = Dns.GetHostName();
            List<SmeJobClient> clients = new List<SmeJobClient>();
            try
            {
                // More jobs than the manager runs at once, so the last ones wait in the queue.
                for (int i = 0; i < 6; i++)
                {
                    SmeJobClient client = new SmeJobClient();
                    client.Connect(host);
                    clients.Add(client);
                    client.RunDeferredVerification(new SMEDeferredVerificationInput { deferVerifyIn = new SmeDeferVerifyIn { strServer = host, strSGNames = new[] { "SG" + i } } });
                }
                ISMEQueueService queue = clients[0].QueueService;
                SMEJob last = clients[5].Job;
                Assert.Contains(queue.GetAllJobsDetailedStatus(true), r => r.JobID == last.JobID && r.JobStatus == SMJobStatus.Queued && r.Priority == 1);

                Assert.Equal(0, queue.MoveQueuedParentJob(host, last.JobID, 0));
                Assert.Equal(0, queue.GetAllJobsDetailedStatus(true).Single(r => r.JobID == last.JobID).Priority);

                Assert.Equal(SMJobStatus.Cancelled, queue.CancelJob(host, last.JobID).JobStatus);
                Assert.True(clients[0].WaitToComplete(30000));
                Assert.Equal(SMJobStatus.Completed, clients[0].Job.JobStatus);
            }
            finally
            {
                // A duplex Close() waits out its whole CloseTimeout under Mono.
                foreach (SmeJobClient client in clients)
                    ((IClientChannel)client.QueueService).Abort();
            }
        }
    }
}
