/*
 * Declares the internal contract of a device component that handles two node kinds: catalogue
 * nodes, and project nodes built from them. Project nodes are created from a catalogue node, a
 * persistent data item or a clipboard node, or are exchanged for another catalogue node; they can
 * also be deleted or moved under a new parent. Three events carry node arguments for creation,
 * deletion and moves. Every operation is an asynchronous Begin/End pair: the IAsyncResult from a
 * Begin call goes to the matching End call, which returns the result.
 */
namespace PWID.Intern.Interfaces {
    using PWID.EventArgs;
    using PWID.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;

    public interface IQuaneVelDeviceInt : IQuaneVelDescriptor {
        /// <summary>
        /// Unlike the other Begin methods, the bool success flag comes after callback and state, so
        /// positional calls must put it last.
        /// </summary>
        IAsyncResult BeginCatalogueScanFinished(AsyncCallback callback, object state, bool success);
        void EndCatalogueScanFinished(IAsyncResult asyncResult);
        /// <summary>
        /// Receives the loaded catalogue as a mutable List, whereas EndGetCatalogueNodes hands
        /// catalogue nodes out as a ReadOnlyCollection.
        /// </summary>
        IAsyncResult BeginCatalogueLoadFinished(AsyncCallback callback, object state, List<IQuaneVelCatalogueNode> catalogue);
        void EndCatalogueLoadFinished(IAsyncResult asyncResult);
        IAsyncResult BeginCreateCatalogueNodeFromBlob(string data, AsyncCallback callback, object state);
        IQuaneVelCatalogueNode EndCreateCatalogueNodeFromBlob(IAsyncResult asyncResult);
        IAsyncResult BeginCreateNode(IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode, bool triggersetdeviceaddress, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndCreateNode(IAsyncResult asyncResult);
        IAsyncResult BeginCreateNodeFromBlob(IQuaneVelProjectNode parentnode, IQuaneVelPersistentDataItem data, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndCreateNodeFromBlob(IAsyncResult asyncResult);
        IAsyncResult BeginCreateNodeFromClipboard(IQuaneVelProjectNode parentnode, IQuaneVelClipboardNode clipnode, bool rootnode, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndCreateNodeFromClipboard(IAsyncResult asyncResult);
        /// <summary>
        /// Fills dataitem from a node id, the parent's id, dtm id and channel name, the children's
        /// dtm ids and a raw data string; the matching End call reports success as a bool.
        /// </summary>
        IAsyncResult BeginCreatePersistentObjectFromPW4Data(IQuaneVelPersistentDataItem dataitem, string id, string parentid, string parentdtmid, string parentchannelname, ReadOnlyCollection<string> childrendtmids, string data, AsyncCallback callback, object state);
        bool EndCreatePersistentObjectFromPW4Data(IAsyncResult asyncResult);
        IAsyncResult BeginDeleteNode(IQuaneVelProjectNode node, bool deletepermanent, AsyncCallback callback, object state);
        bool EndDeleteNode(IAsyncResult asyncResult);
        IAsyncResult BeginDestroyProject(bool force, AsyncCallback callback, object state);
        bool EndDestroyProject(IAsyncResult asyncResult);
        IAsyncResult BeginExchangeProjectNode(IQuaneVelProjectNode prjnod, IQuaneVelCatalogueNode cataloguenod, AsyncCallback callback, object state);
        IQuaneVelProjectNode EndExchangeProjectNode(IAsyncResult asyncResult);
        /// <summary>
        /// The CancellationToken lets a caller ask for the catalogue query to stop; the nodes come
        /// back read-only from EndGetCatalogueNodes.
        /// </summary>
        IAsyncResult BeginGetCatalogueNodes(CancellationToken canceltoken, AsyncCallback callback, object state);
        ReadOnlyCollection<IQuaneVelCatalogueNode> EndGetCatalogueNodes(IAsyncResult asyncResult);
        IAsyncResult BeginInitialise(IQuaneVelKernel kernel, AsyncCallback callback, object state);
        bool EndInitialise(IAsyncResult asyncResult);
        IAsyncResult BeginMoveNode(IQuaneVelProjectNode node, IQuaneVelProjectNode newparentnode, AsyncCallback callback, object state);
        bool EndMoveNode(IAsyncResult asyncResult);
        IAsyncResult BeginRegisterType(Type type, AsyncCallback callback, object state);
        bool EndRegisterType(IAsyncResult asyncResult);
        IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state);
        bool EndSetLanguage(IAsyncResult asyncResult);
        IAsyncResult BeginTerminate(AsyncCallback callback, object state);
        void EndTerminate(IAsyncResult asyncResult);
        bool CatalogueUpdateRequired { get; }
        int Language { get; }

        event EventHandler<QuaneVelEventProjectNodeArgs> CreatedNodeEvent;
        event EventHandler<QuaneVelEventProjectNodeArgs> DeletedNodeEvent;
        event EventHandler<QuaneVelEventActionMoveProjectNodeArgs> MovedNodeEvent;
    }
}
