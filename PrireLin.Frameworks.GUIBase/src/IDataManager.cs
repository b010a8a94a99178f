/*
 * Declares how components read and write data and register observers. Every Read and Write returns
 * void and delivers its result through the read or write completion delegate passed in.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using BrinoLin.BasicDataTypes;
    using BrinoLin.Services.Application.DataAccess;
    using System.Collections.Generic;

    public interface IDataManager
    {
        void AddObserver(Observer observer);
        void AddObserver(ObserverCollection observerCollection);
        /// <summary>
        /// Read targets come as a DataPath, a DataObjectReferenceValue, a list of DataPaths, or one
        /// or more DataReferences; the first two forms pair with a clientReference.
        /// </summary>
        void Read(int clientReference, DataPath parameter, ReadCompleteNotificationDelegate readCompleteNotification);
        void Read(int clientReference, DataObjectReferenceValue dataObject, ReadCompleteNotificationDelegate readCompleteNotification);
        /// <summary>
        /// The list overload takes one clientReferenceOffset for all the paths instead of one
        /// reference per path.
        /// </summary>
        void Read(int clientReferenceOffset, IList<DataPath> parameters, ReadCompleteNotificationDelegate readCompleteNotification);
        void Read(DataReference[] readDataObjects, ReadCompleteNotificationDelegate readCompleteNotification);
        void Read(DataReference readDataObject, ReadCompleteNotificationDelegate readCompleteNotification);
        /// <summary>
        /// Server-name overloads exist for the DataObjectReferenceValue, DataReference and
        /// WriteRequestData forms, but not for any DataPath form of Read or Write.
        /// </summary>
        void Read(string server, int clientReference, DataObjectReferenceValue dataObject, ReadCompleteNotificationDelegate readCompleteNotification);
        void Read(string server, DataReference[] readDataObjects, ReadCompleteNotificationDelegate readCompleteNotification);
        void Read(string server, DataReference readDataObject, ReadCompleteNotificationDelegate readCompleteNotification);
        void Write(int clientReference, DataPath parameter, CoDIAValue value, WriteCompleteNotificationDelegate writeCompleteNotification);
        void Write(int clientReference, DataObjectReferenceValue dataObject, CoDIAValue value, WriteCompleteNotificationDelegate writeCompleteNotification);
        /// <summary>
        /// Write has no list-of-DataPath overload; batched writes go through a WriteRequestData
        /// array.
        /// </summary>
        void Write(DataAccessService.WriteRequestData[] writeDataObjects, WriteCompleteNotificationDelegate writeCompleteNotification);
        void Write(DataAccessService.WriteRequestData writeDataObject, WriteCompleteNotificationDelegate writeCompleteNotification);
        void Write(string server, int clientReference, DataObjectReferenceValue dataObject, CoDIAValue value, WriteCompleteNotificationDelegate writeCompleteNotification);
        void Write(string server, DataAccessService.WriteRequestData[] writeDataObjects, WriteCompleteNotificationDelegate writeCompleteNotification);
        void Write(string server, DataAccessService.WriteRequestData writeDataObject, WriteCompleteNotificationDelegate writeCompleteNotification);
    }
}
