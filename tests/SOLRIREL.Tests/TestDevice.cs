/*
 * Stands in for one device component. TestDevice sets up an IQuaneVelDevice mock whose Begin
 * methods complete at once through ProgramEnvironment.Done, and each TestNode wraps a project node
 * mock backed by plain fields. BeginCreateNode makes a TestNode, adds it to Nodes and raises
 * CreatedNodeEvent; BeginDeleteNode and BeginDestroyProject remove nodes again and raise
 * DeletedNodeEvent for each. Node operations append lines such as "Connect Node 1" to the device's
 * Calls, so a test can check the order in which the kernel acted. Nodes and Calls are plain lists
 * without locking.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Moq;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using static SOLRIREL.Tests.ProgramEnvironment;

namespace SOLRIREL.Tests
{
    /// <summary>
    /// One device object with one catalogue node. It creates project nodes (and reports them with
    /// CreatedNodeEvent), deletes them (DeletedNodeEvent), and its nodes record what is done with
    /// them (connect, disconnect, upload, download).
    /// </summary>
    public sealed class TestDevice
    {
        /// <summary>
        /// Configured both directly and, through As, as IQuaneVelDeviceInt. Callers use Object.
        /// </summary>
        public readonly Mock<IQuaneVelDevice> Mock = new Mock<IQuaneVelDevice>();
        public readonly Mock<IQuaneVelCatalogueNode> CatalogueNode = new Mock<IQuaneVelCatalogueNode>();
        /// <summary>
        /// Nodes currently in the project, in creation order. Captions are numbered from the list's
        /// count at creation.
        /// </summary>
        public readonly List<TestNode> Nodes = new List<TestNode>();
        /// <summary>
        /// Log of node operations, for example "Connect Node 1" or "Delete Node 2".
        /// BeginDestroyProject adds nothing to it.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public TestDevice()
        {
            Mock.SetupGet(d => d.Id).Returns(DeviceId);
            // As has to come before the first read of Mock.Object, so the internal interface is
            // taken here in the constructor.
            Mock<IQuaneVelDeviceInt> device = Mock.As<IQuaneVelDeviceInt>();
            // Set again on the internal interface, so Id reads DeviceId through either interface.
            device.SetupGet(d => d.Id).Returns(DeviceId);

            CatalogueNode.SetupGet(c => c.Id).Returns(CatalogueId);
            CatalogueNode.SetupGet(c => c.Name).Returns("Test device");
            CatalogueNode.SetupGet(c => c.Version).Returns("1.0");
            CatalogueNode.SetupGet(c => c.Visible).Returns(true);
            CatalogueNode.SetupGet(c => c.DeviceObject).Returns(Mock.Object);
            CatalogueNode.Setup(c => c.UseCaseSupported(It.IsAny<QuaneVelEnumDeviceUseCase>())).Returns(true);
            // The persistent data is the fixed string "catalogue-blob".
            // BeginCreateCatalogueNodeFromBlob ignores its input and always returns this same
            // node.
            CatalogueNode.As<IQuaneVelCatalogueNodeInt>().Setup(c => c.BeginGetPersistentData(It.IsAny<AsyncCallback>(), It.IsAny<object>())).Returns((AsyncCallback cb, object st) => Done("catalogue-blob", cb, st));
            CatalogueNode.As<IQuaneVelCatalogueNodeInt>().Setup(c => c.EndGetPersistentData(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<string>(ar));

            device.Setup(d => d.BeginInitialise(It.IsAny<IQuaneVelKernel>(), It.IsAny<AsyncCallback>(), It.IsAny<object>())).Returns((IQuaneVelKernel k, AsyncCallback cb, object st) => Done(true, cb, st));
            device.Setup(d => d.EndInitialise(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
            // Each call builds a new one-item list with the single catalogue node; the token is
            // ignored.
            device.Setup(d => d.BeginGetCatalogueNodes(It.IsAny<CancellationToken>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((CancellationToken t, AsyncCallback cb, object st) => Done(new List<IQuaneVelCatalogueNode> { CatalogueNode.Object }.AsReadOnly(), cb, st));
            device.Setup(d => d.EndGetCatalogueNodes(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<ReadOnlyCollection<IQuaneVelCatalogueNode>>(ar));
            device.Setup(d => d.BeginCreateCatalogueNodeFromBlob(It.IsAny<string>(), It.IsAny<AsyncCallback>(), It.IsAny<object>())).Returns((string data, AsyncCallback cb, object st) => Done(CatalogueNode.Object, cb, st));
            device.Setup(d => d.EndCreateCatalogueNodeFromBlob(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<IQuaneVelCatalogueNode>(ar));
            device.Setup(d => d.BeginCatalogueLoadFinished(It.IsAny<AsyncCallback>(), It.IsAny<object>(), It.IsAny<List<IQuaneVelCatalogueNode>>())).Returns((AsyncCallback cb, object st, List<IQuaneVelCatalogueNode> l) => Done(true, cb, st));
            device.Setup(d => d.BeginCatalogueScanFinished(It.IsAny<AsyncCallback>(), It.IsAny<object>(), It.IsAny<bool>())).Returns((AsyncCallback cb, object st, bool s) => Done(true, cb, st));
            device.Setup(d => d.BeginCreateNode(It.IsAny<IQuaneVelProjectNode>(), It.IsAny<IQuaneVelCatalogueNode>(), It.IsAny<bool>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cat, bool trigger, AsyncCallback cb, object st) =>
                  {
                      // The number comes from the current count. For example, with Node 1 and Node
                      // 2 present, deleting Node 1 leaves a count of 1, so the next node is again
                      // "Node 2". The TestNode constructor links the node to its parent before it
                      // is added to Nodes.
                      TestNode node = new TestNode(this, "Node " + (Nodes.Count + 1), parent);
                      // Added before the event is raised, so handlers already find the node in
                      // Nodes.
                      Nodes.Add(node);
                      // Raised on the internal interface view, where the kernel's handlers for
                      // CreatedNodeEvent are attached.
                      device.Raise(d => d.CreatedNodeEvent += null, new QuaneVelEventProjectNodeArgs(node.Object));
                      return Done(node.Object, cb, st);
                  });
            device.Setup(d => d.EndCreateNode(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<IQuaneVelProjectNode>(ar));
            device.Setup(d => d.BeginDeleteNode(It.IsAny<IQuaneVelProjectNode>(), It.IsAny<bool>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((IQuaneVelProjectNode node, bool permanent, AsyncCallback cb, object st) =>
                  {
                      // Matching is by mock object. A node that is not in Nodes removes nothing,
                      // but is still logged and still reported through DeletedNodeEvent.
                      Calls.Add("Delete " + node.Caption);
                      Nodes.RemoveAll(n => n.Object == node);
                      device.Raise(d => d.DeletedNodeEvent += null, new QuaneVelEventProjectNodeArgs(node));
                      return Done(true, cb, st);
                  });
            device.Setup(d => d.EndDeleteNode(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
            device.Setup(d => d.BeginDestroyProject(It.IsAny<bool>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                  .Returns((bool force, AsyncCallback cb, object st) =>
                  {
                      // ToList takes a copy, so Remove inside the loop does not change the list
                      // being enumerated. One DeletedNodeEvent is raised per node, in creation
                      // order.
                      foreach (TestNode node in Nodes.ToList())
                      {
                          Nodes.Remove(node);
                          device.Raise(d => d.DeletedNodeEvent += null, new QuaneVelEventProjectNodeArgs(node.Object));
                      }
                      return Done(true, cb, st);
                  });
            device.Setup(d => d.EndDestroyProject(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
        }

        public IQuaneVelDevice Object => Mock.Object;
    }

    /// <summary>
    /// A project node of the test device.
    /// </summary>
    public sealed class TestNode
    {
        public readonly Mock<IQuaneVelProjectNode> Mock = new Mock<IQuaneVelProjectNode>();
        /// <summary>
        /// Filled by the constructors of child nodes. The Children getter builds a new read-only
        /// list from it on each read.
        /// </summary>
        public readonly List<TestNode> Children = new List<TestNode>();
        /// <summary>
        /// Read live by the OnlineState getter. BeginConnect and BeginDisconnect switch it, and a
        /// test may also set it directly.
        /// </summary>
        public QuaneVelEnumNodeOnlineState OnlineState = QuaneVelEnumNodeOnlineState.Disconnected;
        public string SortKey = "";

        public readonly Mock<IQuaneVelProjectNodeDiagnosisInt> Diagnosis;
        /// <summary>
        /// Set when the kernel starts a diagnosis read, so a test can wait until the kernel is
        /// waiting on that read.
        /// </summary>
        public readonly ManualResetEventSlim DiagnosisStarted = new ManualResetEventSlim();
        /// <summary>
        /// Becomes true when CancelUpdateDiagnosisData is called; nothing here resets it.
        /// </summary>
        public bool DiagnosisCancelled;

        public TestNode(TestDevice device, string caption, IQuaneVelProjectNode parent)
        {
            // Braced GUID text, new for every node.
            string id = Guid.NewGuid().ToString("B");
            // Adds IQuaneVelProjectNode2 without setups, so a cast to it succeeds and its members
            // return Moq defaults.
            Mock.As<IQuaneVelProjectNode2>();
            // a diagnosis read that does not end by itself
            Diagnosis = Mock.As<IQuaneVelProjectNodeDiagnosisInt>();
            Diagnosis.Setup(d => d.BeginUpdateDiagnosisData(It.IsAny<bool>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                     .Returns((bool cyclic, AsyncCallback cb, object st) => { DiagnosisStarted.Set(); return new IxmeLix5.AsyncResult<PWID.Classes.QuaneVelDiagnosisDataItem>(cb, st); });
            // The assignment's value, true, is also what CancelUpdateDiagnosisData returns.
            Diagnosis.Setup(d => d.CancelUpdateDiagnosisData(It.IsAny<IAsyncResult>())).Returns(() => DiagnosisCancelled = true);
            Mock.SetupGet(n => n.Id).Returns(id);
            Mock.SetupGet(n => n.Caption).Returns(caption);
            Mock.SetupGet(n => n.CatalogueObject).Returns(device.CatalogueNode.Object);
            // The lambda overloads read the fields on every call, so later changes to Children,
            // OnlineState and SortKey show through.
            Mock.SetupGet(n => n.Children).Returns(() => Children.Select(c => c.Object).ToList().AsReadOnly());
            // Fixed at construction: empty for a root node, otherwise the one parent.
            Mock.SetupGet(n => n.Parents).Returns((parent == null ? new List<IQuaneVelProjectNode>() : new List<IQuaneVelProjectNode> { parent }).AsReadOnly());
            Mock.SetupGet(n => n.OnlineState).Returns(() => OnlineState);
            Mock.SetupGet(n => n.SortKey).Returns(() => SortKey);
            Mock.Setup(n => n.BeginSetSortKey(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                .Returns((string i, string key, AsyncCallback cb, object st) => { SortKey = key; return Done(true, cb, st); });
            Mock.Setup(n => n.EndSetSortKey(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
            if (parent != null)
            {
                // The parent must be a node of this same device. Single throws if the parent is
                // not in Nodes or appears there twice.
                device.Nodes.Single(n => n.Object == parent).Children.Add(this);
            }

            Mock<IQuaneVelProjectNodeInt> nodeint = Mock.As<IQuaneVelProjectNodeInt>();
            // Logs the call, goes Online and completes with true; the string and flag arguments
            // are ignored.
            nodeint.Setup(n => n.BeginConnect(It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                   .Returns((string i, bool v, AsyncCallback cb, object st) => { device.Calls.Add("Connect " + caption); OnlineState = QuaneVelEnumNodeOnlineState.Online; return Done(true, cb, st); });
            // EndConnect returns nothing, but the callback still casts the result through End, so
            // a result not made by Done throws here.
            nodeint.Setup(n => n.EndConnect(It.IsAny<IAsyncResult>())).Callback((IAsyncResult ar) => End<bool>(ar));
            nodeint.Setup(n => n.BeginDisconnect(It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<bool>(), It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                   .Returns((string i, bool force, bool v, AsyncCallback cb, object st) => { device.Calls.Add("Disconnect " + caption); OnlineState = QuaneVelEnumNodeOnlineState.Disconnected; return Done(true, cb, st); });
            nodeint.Setup(n => n.EndDisconnect(It.IsAny<IAsyncResult>())).Callback((IAsyncResult ar) => End<bool>(ar));
            // Upload and Download only log; they change no node state.
            nodeint.Setup(n => n.BeginUpload(It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                   .Returns((AsyncCallback cb, object st) => { device.Calls.Add("Upload " + caption); return Done(true, cb, st); });
            nodeint.Setup(n => n.EndUpload(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
            nodeint.Setup(n => n.BeginDownload(It.IsAny<AsyncCallback>(), It.IsAny<object>()))
                   .Returns((AsyncCallback cb, object st) => { device.Calls.Add("Download " + caption); return Done(true, cb, st); });
            nodeint.Setup(n => n.EndDownload(It.IsAny<IAsyncResult>())).Returns((IAsyncResult ar) => End<bool>(ar));
        }

        public IQuaneVelProjectNode Object => Mock.Object;
    }
}
