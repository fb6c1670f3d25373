/*
 * Callback contract through which the replication service pushes lists of SnapMirror status to its
 * client.
 */
using System.ServiceModel;
using System.Collections.Generic;

    namespace SMBCInterfaces
    {
        [ServiceContract]
        public interface ISMReplicationEvents
        {
            [OperationContract]
            [FaultContract(typeof(SMErrorDetails))]
            void ReplicationEvents(List<SMSnapMirror> lstMirrorStatus);
        
        }
    }
