/*
 * Declares a duplex WCF contract in which clients subscribe and unsubscribe, and the service can
 * call NotifyClient back on them over the same channel.
 */
using System.ServiceModel;

namespace GaldaLor.SnapManager.SMEServices
{
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMEServices", CallbackContract=typeof(ISMENotifyCallback))]
    public interface ISMENotify
    {
        [OperationContract(IsOneWay = false)]
        void Subscribe();

        [OperationContract(IsOneWay = false)]

        void Unsubscribe();

        [OperationContract(IsOneWay = false)]
        void PublishNotifyClient(string msg, int hr, int type);
    }

    /// <summary>
    /// It needs no ServiceContract attribute because WCF reads it as the callback contract named on
    /// ISMENotify; its call is request-reply, so the service waits for the client.
    /// </summary>
    public interface ISMENotifyCallback 
    {
        [OperationContract(IsOneWay = false)]
        void NotifyClient(string msg, int hr, int type);
    }
}
