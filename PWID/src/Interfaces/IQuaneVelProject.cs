/*
 * Declares a project that holds project nodes, finds them by id or tag, and runs asynchronous
 * Begin/End operations on nodes addressed by string ids. These operations add, exchange, move,
 * sort, remove, connect, disconnect, download and upload nodes. Several of them pair a Valid
 * event, typed with a cancel-style argument, with an action event that carries project node
 * arguments. Connect, disconnect, download and upload also have a Cancel method that takes the
 * IAsyncResult of a running call. The second interface adds list forms that take an array of ids
 * in one call.
 */
using PWID.EventArgs;
using System;
using System.Collections.ObjectModel;
namespace PWID.Interfaces
{
    public interface IQuaneVelProject : IQuaneVelDescriptor
    {
        /// <summary>
        /// Three overloads add a node below parentid from catalogueid, each adding one more flag
        /// (first triggersetdeviceaddress, then verbose). All three are finished by the same
        /// EndAddProjectNodeFromCatalogue, which returns a string.
        /// </summary>
        IAsyncResult BeginAddProjectNodeFromCatalogue(String invokeid, String parentid, String catalogueid, AsyncCallback callback, object state);

        IAsyncResult BeginAddProjectNodeFromCatalogue(String invokeid, String parentid, String catalogueid, bool triggersetdeviceaddress, AsyncCallback callback, object state);

        IAsyncResult BeginAddProjectNodeFromCatalogue(String invokeid, String parentid, String catalogueid, bool triggersetdeviceaddress, bool verbose, AsyncCallback callback, object state);

        String EndAddProjectNodeFromCatalogue(IAsyncResult asyncResult);

        IAsyncResult BeginAddProjectNodeFromClipboard(String invokeid, String parentid, String clipboardnodeid, AsyncCallback callback, object state);

        String EndAddProjectNodeFromClipboard(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventCancelBaseArgs> AddProjectNodeValidEvent;

        event EventHandler<QuaneVelEventActionProjectNodeArgs> AddProjectNodeEvent;

        bool Changed { get; }

        event EventHandler<QuaneVelEventBaseArgs> ChangedEvent;

        /// <summary>
        /// Collection and SortedCollection are read-only views, so nodes can't be added or removed
        /// through them. Within this interface, changes go only through the Begin calls.
        /// </summary>
        ReadOnlyCollection<IQuaneVelProjectNode> Collection { get; }

        /// <summary>
        /// Here and in the disconnect, download, upload and remove calls, callback and state
        /// default to null. A caller may then check IsCompleted or wait on AsyncWaitHandle of the
        /// returned IAsyncResult instead of passing a callback.
        /// </summary>
        IAsyncResult BeginConnectNode(String invokeid, String id, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null);

        Boolean EndConnectNode(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventCancelProjectNodeArgs> ConnectProjectNodeValidEvent;

        event EventHandler<QuaneVelEventActionProjectNodeArgs> ConnectNodeEvent;

        /// <summary>
        /// Takes an IAsyncResult, the handle type that BeginConnectNode returns, and reports the
        /// outcome of the cancel request as a Boolean. CancelDisconnect, CancelDownload and
        /// CancelUpload have the same shape.
        /// </summary>
        bool CancelConnect(IAsyncResult asyncResult);
        IAsyncResult BeginDisconnectNode(String invokeid, String id, bool verbose, AsyncCallback callback = null, object state = null);

        Boolean EndDisconnectNode(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventCancelProjectNodeArgs> DisconnectProjectNodeValidEvent;

        event EventHandler<QuaneVelEventActionProjectNodeArgs> DisconnectNodeEvent;

        bool CancelDisconnect(IAsyncResult asyncResult);

        IAsyncResult BeginDownloadNode(String invokeid, String id, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null);

        Boolean EndDownloadNode(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionProjectNodeArgs> DownloadNodeEvent;

        bool CancelDownload(IAsyncResult asyncResult);

        IAsyncResult BeginExchangeProjectNode(String invokeid, String id, String catalogueid, AsyncCallback callback, object state);

        String EndExchangeProjectNode(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventCancelProjectNodeArgs> ExchangeProjectNodeValidEvent;

        event EventHandler<QuaneVelEventActionProjectNodeArgs> ExchangeProjectNodeEvent;

        /// <summary>
        /// Returns a single node for an id. GetProjectNodeByTag returns a collection, because its
        /// return type allows several nodes per tag name.
        /// </summary>
        IQuaneVelProjectNode GetProjectNode(String id);

        ReadOnlyCollection<IQuaneVelProjectNode> GetProjectNodeByTag(string tagname);

        string Name { get; }
        event EventHandler<QuaneVelEventBaseArgs> NameChangeEvent;
        IAsyncResult BeginRemoveProjectNode(String invokeid, string id, AsyncCallback callback = null, object state = null);

        Boolean EndRemoveProjectNode(IAsyncResult asyncResult);

        event EventHandler<PWID.EventArgs.QuaneVelEventCancelProjectNodeArgs> RemoveProjectNodeValidEvent;

        event EventHandler<PWID.EventArgs.QuaneVelEventActionProjectNodeArgs> RemoveProjectNodeEvent;

        /// <summary>
        /// Takes no node id, so it acts on the project as a whole and completes with a Boolean.
        /// </summary>
        IAsyncResult BeginTriggerProjectChange(String invokeid, AsyncCallback callback, object state);

        Boolean EndTriggerProjectChange(IAsyncResult asyncResult);

        event EventHandler<PWID.EventArgs.QuaneVelEventActionBaseArgs> TriggerProjectChangeEvent;

        IAsyncResult BeginUploadNode(String invokeid, String id, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null);

        Boolean EndUploadNode(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionProjectNodeArgs> UploadNodeEvent;

        bool CancelUpload(IAsyncResult asyncResult);

        /// <summary>
        /// The move action event uses its own argument type,
        /// QuaneVelEventActionMoveProjectNodeArgs. The other node action events share
        /// QuaneVelEventActionProjectNodeArgs.
        /// </summary>
        IAsyncResult BeginMoveProjectNode(String invokeid, String id, String newparentid, AsyncCallback callback, object state);

        Boolean EndMoveProjectNode(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventCancelProjectNodeArgs> MoveProjectNodeValidEvent;

        event EventHandler<QuaneVelEventActionMoveProjectNodeArgs> MoveProjectNodeEvent;

        IAsyncResult BeginSortProjectNodes(String invokeid, String id, bool sortascending, AsyncCallback callback, object state);

        Boolean EndSortProjectNodes(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionProjectNodeArgs> SortProjectNodesEvent;

        ReadOnlyCollection<IQuaneVelProjectNode> SortedCollection { get; }
    }
    /// <summary>
    /// Listing IQuaneVelDescriptor again adds nothing, since IQuaneVelProject already inherits it.
    /// EndConnectNodeList and EndRemoveProjectNodeList return nothing, so the caller learns only
    /// that the call completed; the other End calls here return a Boolean.
    /// </summary>
    public interface IQuaneVelProject2 : IQuaneVelProject, IQuaneVelDescriptor
    {
        IAsyncResult BeginConnectNodeList(String invokeid, String[] idlist, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null);
        void EndConnectNodeList(IAsyncResult asyncResult);
        IAsyncResult BeginDisconnectNodeList(String invokeid, String[] idlist, bool verbose, AsyncCallback callback = null, object state = null);
        Boolean EndDisconnectNodeList(IAsyncResult asyncResult);
        IAsyncResult BeginDownloadNodeList(String invokeid, String[] idlist, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null);
        Boolean EndDownloadNodeList(IAsyncResult asyncResult);
        IAsyncResult BeginRemoveProjectNodeList(String invokeid, string[] idlist, bool verbose, AsyncCallback callback = null, object state = null);
        void EndRemoveProjectNodeList(IAsyncResult asyncResult);
        IAsyncResult BeginUploadNodeList(String invokeid, String[] idlist, bool childrenflag, bool verbose, AsyncCallback callback = null, object state = null);
        Boolean EndUploadNodeList(IAsyncResult asyncResult);
    }
}
