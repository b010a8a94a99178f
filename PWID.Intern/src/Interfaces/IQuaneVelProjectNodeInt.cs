/*
 * Declares what can be asked of a single project node: child validity checks and child add/remove
 * notifications, connect and disconnect, download and upload, persistent data, window controls,
 * and starting or terminating an application. Each of these is an asynchronous Begin/End pair that
 * passes an IAsyncResult between the two calls. FunctionAvailable is the only synchronous check,
 * and DeviceObject exposes a device component as IQuaneVelDeviceInt.
 */
namespace PWID.Intern.Interfaces
{
    using PWID.Enumerations;
    using PWID.Interfaces;
    using PWID.Intern.Enumerations;
    using System;

    public interface IQuaneVelProjectNodeInt {
        IAsyncResult BeginAddChildValid(IQuaneVelCatalogueNode node, AsyncCallback callback, object state);
        bool EndAddChildValid(IAsyncResult asyncResult);
        IAsyncResult BeginConnect(string invokeid, bool verbose, AsyncCallback callback, object state);
        void EndConnect(IAsyncResult asyncResult);
        IAsyncResult BeginDisconnect(string invokeid, bool force, bool verbose, AsyncCallback callback, object state);
        void EndDisconnect(IAsyncResult asyncResult);
        IAsyncResult BeginDownload(AsyncCallback callback, object state);
        bool EndDownload(IAsyncResult asyncResult);
        /// <summary>
        /// A download or upload is cancelled by handing back the IAsyncResult its Begin call
        /// returned; the cancel call returns a bool.
        /// </summary>
        bool CancelDownload(IAsyncResult asyncResult);
        /// <summary>
        /// Check this before offering an operation listed in QuaneVelEnumNodeFunction.
        /// </summary>
        bool FunctionAvailable(QuaneVelEnumNodeFunction typ);
        /// <summary>
        /// The data arrives as IQuaneVelPersistentDataItem, the same type the device interface
        /// takes to recreate project nodes from blobs.
        /// </summary>
        IAsyncResult BeginGetPersistentData(bool resetchangedflag, AsyncCallback callback, object state);
        IQuaneVelPersistentDataItem EndGetPersistentData(IAsyncResult asyncResult);
        IAsyncResult BeginGetWindowControl(QuaneVelEnumUserinterfaceType uityp, string typinfo, AsyncCallback callback, object state);
        IQuaneVelControl EndGetWindowControl(IAsyncResult asyncResult);
        IAsyncResult BeginOnAddChild(IQuaneVelProjectNode node, AsyncCallback callback, object state);
        void EndOnAddChild(IAsyncResult asyncResult);
        IAsyncResult BeginOnRemoveChild(IQuaneVelProjectNode node, AsyncCallback callback, object state);
        void EndOnRemoveChild(IAsyncResult asyncResult);
        IAsyncResult BeginRemoveChildValid(IQuaneVelProjectNode node, AsyncCallback callback, object state);
        bool EndRemoveChildValid(IAsyncResult asyncResult);
        /// <summary>
        /// callback and state default to null; EndStartApplication returns a string, and
        /// BeginTerminateApplication takes a string refid.
        /// </summary>
        IAsyncResult BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback = null, object state = null);
        string EndStartApplication(IAsyncResult asyncResult);
        IAsyncResult BeginTerminateApplication(string refid, AsyncCallback callback, object state);
        bool EndTerminateApplication(IAsyncResult asyncResult);
        IAsyncResult BeginUpload(AsyncCallback callback, object state);
        bool EndUpload(IAsyncResult asyncResult);
        bool CancelUpload(IAsyncResult asyncResult);

        IQuaneVelDeviceInt DeviceObject { get; }
    }
}
