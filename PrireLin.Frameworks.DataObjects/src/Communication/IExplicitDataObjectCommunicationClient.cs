/*
 * Callback contract that gives an explicit client the progress of multi-item reads and writes, as
 * total and finished transactions, keyed by the client reference.
 */
using BrinoLin.Services.AbstractService;

namespace PrireLin.Frameworks.DataObjects.Communication
{
    public interface IExplicitDataObjectCommunicationClient : IAbstractClient
    {
        void ReadMultipleProgressNotification(int clientRef, int totalTransactions, int finishedTransactions);
        void WriteMultipleProgressNotification(int clientRef, int totalTransactions, int finishedTransactions);
    }
}
