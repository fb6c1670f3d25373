using System.ServiceModel;
using SMBCInterfaces;

namespace SMBCServiceProxy
{
    /// <summary>
    /// Typed client channel of the business continuance management (workflow) contract.
    /// </summary>
    public interface ISMBusinessContinuanceServiceChannel : ISMBusinessContinuanceService, IClientChannel
    {
    }

    /// <summary>
    /// Typed client channel of the business continuance replication contract.
    /// </summary>
    public interface ISMBCReplicationServiceChannel : ISMBCReplicationService, IClientChannel
    {
    }

    /// <summary>
    /// Typed client channel of the business continuance configuration contract.
    /// </summary>
    public interface ISMBCConfigurationServiceChannel : ISMBCConfigurationService, IClientChannel
    {
    }
}
