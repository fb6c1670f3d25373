using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    /// <summary>
    /// The whole SME service as one duplex contract: a client opens one channel and uses it as
    /// backup, restore, reseed, configure, verify, deletion, exchangeAdmin and notify; events come
    /// back through ISMENotifyCallback.
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices", CallbackContract = typeof(ISMENotifyCallback))]
    public interface ISMEService : ISMEBackup, ISMERestore, ISMEReseed, ISMEConfigure, ISMEVerify, ISMEDelete, ISMEExchangeAdmin, ISMENotify
    {
    }
}
