using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions
{
    /// <summary>
    /// A device transaction of a record protocol (Profinet, Obtanor) as
    /// <see cref="ServerImplementation.ProtocolDMCommMasterServer{TTransaction, TResponse, TErrorResponse}"/>
    /// handles it: it carries the id of the request it was made for and reads its values from the
    /// protocol's response.
    /// </summary>
    /// <typeparam name="TResponse">the protocol's transaction response</typeparam>
    public interface IProtocolTransaction<TResponse>
    {
        int RequestId { get; set; }

        CoDIAValue[] GetResponseValues(TResponse response);
    }
}
