using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.DataAccess;
using IBaseSubscriptionClient = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient;
using BaseSubscriptionClient = BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClient;
using SubscriptionData = BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.SubscriptionData;

namespace PrireLin.Frameworks.DataObjects.DataAccessServiceProvider
{
    /// <summary>
    /// Synchronizing data object model from/to a server using Data Access Service
    /// </summary>
    public sealed class DataObjectsMirror : IDisposable
    {
        /// <summary>
        /// Dictionary of IDataObjectBase instances that must be synchronized with the server.
        /// </summary>
        private readonly Dictionary<int, IDataObjectBase> _dataObjectReferenceList = new Dictionary<int, IDataObjectBase>();

        /// <summary>
        /// Identifier of this subscription client
        /// </summary>
        private int _subscriptionId = -1;

        /// <summary>
        /// Subscription server this data object mirror sends its subscribe and unsubscribe requests to.
        /// </summary>
        private IBaseSubscriptionServer _subscriptionServer;

        /// <summary>
        /// Gets the subscription client, useful for connecting to a BaseSubscription server.
        /// </summary>
        /// <returns>Base Subscription Client</returns>
        public IBaseSubscriptionClient GetSubscriptionClient()
        {
            // Each call creates a new client and attaches the publish handler, so every client
            // returned here feeds changes into this same mirror.
            var c = new BaseSubscriptionClient();
            c.Published += client_PublishNotification;
            return c;
        }

        /// <summary>
        /// Sets the subscription server used for subscribing and unsubscribing the data objects.
        /// </summary>
        /// <param name="server">Base subscription server</param>
        public void SetSubscriptionServer(IBaseSubscriptionServer server)
        {
            // No null check is made; the subscribe and disconnect sequences call this server
            // directly, so it must be set before any Sequence_Connect or Sequence_Disconnect runs.
            _subscriptionServer = server;
        }

        /// <summary>
        /// Notification method for data change. Called when something has changed in the IDataObjectBase instances.
        /// </summary>
        /// <param name="subscriptionData">Published subscription data notified by Data Access Client or Server</param>
        public void client_PublishNotification(PublishNotificationData[] subscriptionData)
        {
            // A notification can carry data for several subscriptions; only entries whose id
            // matches the one returned by the last successful subscribe are applied, and while not
            // connected (-1) nothing is expected to match.
            foreach (PublishNotificationData data in subscriptionData)
            {
                if (data.SubscriptionId == _subscriptionId)
                {
                    // Each ClientReference is the integer index this mirror assigned when it built
                    // the DataReference list, so it is the key into the reference dictionary.
                    foreach (SubscriptionData sd in data.Data)
                    {
                        IDataObjectBase o;
                        // An unknown reference is reported through DbC.Fail; the cast below still
                        // expects every subscribed object to implement IAttribute.
                        if (!_dataObjectReferenceList.TryGetValue(sd.ClientReference, out o))
                            DbC.Fail(this, "Unknown client reference: " + sd.ClientReference);

                        ((IAttribute) o).VariantValue = sd.Value;
                    }
                }
            }
        }

        #region "Sequence Connect"

        /// <summary>
        /// Starts the sequence that subscribes the given data objects on the server.
        /// </summary>
        /// <param name="context">This object contains all information about the execution of a Sequence</param>
        /// <param name="sourceDestinationDictionary">Server paths (keys) mapped to the data objects (values) to synchronize.</param>
        public void Sequence_Connect(SequenceContext context,
                                                                    IDictionary sourceDestinationDictionary)
        {
           // The public method only packs the arguments into the context and hands execution to
           // the coroutine runner, which calls the proxy and then the implementation.
           SequenceFunction sequenceFunction = Sequence_Connect_Proxy_98CB4F57;

           // A null context starts a fresh top-level sequence; a disposed context cannot be
           // reused, because its execution has already ended.
           if (context == null) context = new SequenceContext();
           if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

           context.ContextInformation.SequenceFunction = sequenceFunction;
           CoRoutine.ExecuteSequence(context,
                                      sourceDestinationDictionary);
        }

        /// <summary>
        /// Resumable implementation: position 0 runs the enumeration and starts the subscribe
        /// child, then yields; on re-entry at position 1 the saved locals are popped and the method
        /// only finishes.
        /// </summary>
        private void Sequence_Connect_Impl_98CB4F57(SequenceContext context,
                                                                    IDictionary sourceDestinationDictionary)
        {
           // Local variables
           DictionaryEntry entry = default(DictionaryEntry);
           DataReference reference = default(DataReference);

           // Check if current context was never started, and mark it as started.
           if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
           // Marking the context as running happens on every entry, whether the sequence is
           // starting or resuming.
           context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

           // Load local variables from context
           ArrayList clientRefList = default(ArrayList);
           int index = default(int);
           SequenceContext innerContext = default(SequenceContext);
           IDictionaryEnumerator e = default(IDictionaryEnumerator);
           IDisposable disposable = default(IDisposable);

           // The locals are popped in the reverse order of the pushes further down; the two lists
           // must be changed together, or the casts will fail on resume.
           if (context.ExecutionPosition != 0)
           {
               disposable = (IDisposable)context.PopObject();
               e = (IDictionaryEnumerator)context.PopObject();
               innerContext = (SequenceContext)context.PopObject();
               reference = (DataReference)context.PopObject();
               entry = (DictionaryEntry)context.PopObject();
               index = (int)context.PopObject();
               clientRefList = (ArrayList)context.PopObject();
           }
           // Execute code segments
           if (context.ExecutionPosition != 1)
           {
              // Any position above 1 means this sequence has already passed its last yield point.
              if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
              if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
              // A second connect without a disconnect would reuse indices 0.. and collide in the
              // reference dictionary, so it is rejected while a subscription id is held.
              DbC.Require(this, _subscriptionId == -1, "Already connected");
              {
              clientRefList = new ArrayList();
              // Indices start at 0 here, unlike CollectSubscriptions, so this overload relies on
              // the dictionary being empty, which the connected check and Disconnect's Clear
              // ensure.
              index = 0;
              // The dictionary order sets the index given to each object; keys are server paths,
              // values are the local objects that receive the published values.
              e = sourceDestinationDictionary.GetEnumerator();
              try
              {
                 while (e.MoveNext())
                 {
                    entry = (DictionaryEntry)e.Current;
                    DbC.Assert(this, entry.Key is string, "Entry key has wrong type, expected string");
                    DbC.Assert(this, entry.Value is IDataObjectBase, "Entry value has wrong type, expected IDataObjectBase");
                    {
                       // Adding an index that is already present throws, so a partially filled
                       // dictionary from a failed earlier connect would break this call.
                       _dataObjectReferenceList.Add(index, (IDataObjectBase)entry.Value);
                       reference = new DataReference(new DataObjectReferenceValue((string)entry.Key), index++);
                       clientRefList.Add(reference);
                    }
                 }
              }
              finally
              {
                 // Non-generic enumerators are not IDisposable by contract, so disposal is
                 // conditional.
                 disposable = e as IDisposable;
                 if (disposable != null) disposable.Dispose();
              }

              // The child context links to this one, so this sequence is resumed once the
              // subscribe sequence finishes.
              innerContext = new SequenceContext(context); // Create new SequenceContext for called sequences
              Sequence_Subscribe(innerContext,
                                      clientRefList);
              context.Yield(); // Execution has to wait until innerContext is finished.
              // True means the response has not arrived yet: the locals and parameters are saved
              // so the runner can re-enter at position 1.
              if (context.WaitForResponse(1))
              {
                 // Store the local variables back to context
                 context.PushObject(clientRefList);
                 context.PushObject(index);
                 context.PushObject(entry);
                 context.PushObject(reference);
                 context.PushObject(innerContext);
                 context.PushObject(e);
                 context.PushObject(disposable);
                 // Store the parameters back to context
                 context.SequenceParameters[0] = sourceDestinationDictionary;
                 return;
              }
              // The child has already completed synchronously, so execution falls through without
              // a second entry.
              context.BreakAfterYield = true; // Response is already there, continue with the next position
              }
           }
           if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
           // Mark current context as terminated.
           context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        #region Sequence proxy methods

       [SequenceImplementationFound()]
        private void Sequence_Connect_Proxy_98CB4F57(SequenceContext context)
        {
           // Unpack incoming parameter list
           object[] sp = context.SequenceParameters;

           // Call implementation
           Sequence_Connect_Impl_98CB4F57(context, (System.Collections.IDictionary)sp[0]);
        }

        #endregion
        #endregion


        #region "Sequence Connect"

        /// <summary>
        /// Starts the sequence that subscribes data objects of the given tree on the server.
        /// </summary>
        /// <param name="context">This object contains all information about the execution of a Sequence</param>
        /// <param name="sourceDestinationDictionary">Server paths (keys) mapped to the paths of the data objects in the target tree (values).</param>
        /// <param name="targetTree">Tree holding the data objects to synchronize.</param>
        public void Sequence_Connect(SequenceContext context,
                                                                    IDictionary sourceDestinationDictionary,
                                                                    IDataObjectTreeNode targetTree)
        {
           SequenceFunction sequenceFunction = Sequence_Connect_Proxy_9D5CC5AF;

           if (context == null) context = new SequenceContext();
           if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

           context.ContextInformation.SequenceFunction = sequenceFunction;
           CoRoutine.ExecuteSequence(context,
                                      sourceDestinationDictionary,
                                      targetTree);
        }

        /// <summary>
        /// Same resumable layout as the first overload, except that the dictionary values are paths
        /// looked up in the target tree instead of objects.
        /// </summary>
        private void Sequence_Connect_Impl_9D5CC5AF(SequenceContext context,
                                                                    IDictionary sourceDestinationDictionary,
                                                                    IDataObjectTreeNode targetTree)
        {
           // Local variables
           DictionaryEntry kvp = default(DictionaryEntry);
           IDataObjectBase o = default(IDataObjectBase);
           DataReference reference = default(DataReference);

           // Check if current context was never started, and mark it as started.
           if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
           context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

           // Load local variables from context
           ArrayList clientRefList = default(ArrayList);
           int index = default(int);
           IDictionaryEnumerator e = default(IDictionaryEnumerator);
           IDisposable disposable = default(IDisposable);

           if (context.ExecutionPosition != 0)
           {
               disposable = (IDisposable)context.PopObject();
               e = (IDictionaryEnumerator)context.PopObject();
               reference = (DataReference)context.PopObject();
               o = (IDataObjectBase)context.PopObject();
               kvp = (DictionaryEntry)context.PopObject();
               index = (int)context.PopObject();
               clientRefList = (ArrayList)context.PopObject();
           }
           // Execute code segments
           if (context.ExecutionPosition != 1)
           {
              if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
              if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
              // Connecting twice would clash with the indices already held in the reference
              // dictionary.
              DbC.Require(this, _subscriptionId == -1, "Already connected");
              {
              clientRefList = new ArrayList();
              index = 0;
              e = sourceDestinationDictionary.GetEnumerator();
              try
              {
                 while (e.MoveNext())
                 {
                    kvp = (DictionaryEntry)e.Current;
                    DbC.Assert(this, kvp.Key is string, "Entry key has wrong type, expected string");
                    // The value is checked to be a string path; the object it names is then found
                    // in the target tree.
                    DbC.Assert(this, kvp.Value is string, "Entry value has wrong type, expected IDataObjectBase");
                    {
                       o = targetTree.FindDataObject(new DataObjectReferenceValue((string)kvp.Value)) as IDataObjectBase;
                       // A path that does not resolve is rejected here, before a null entry can
                       // reach the dictionary.
                       DbC.Assert(this, o != null, "Unable to find destination data object");
                       _dataObjectReferenceList.Add(index, o);
                       reference = new DataReference(new DataObjectReferenceValue((string)kvp.Key), index++);
                       clientRefList.Add(reference);
                    }
                 }
              }
              finally
              {
                 disposable = e as IDisposable;
                 if (disposable != null) disposable.Dispose();
              }
              // NewChild is used here where the other overloads construct a SequenceContext, and
              // no child reference is saved across the yield.
              Sequence_Subscribe(context.NewChild(),
                                      clientRefList);
              context.Yield(); // Execution has to wait until the child sequence is finished.
              if (context.WaitForResponse(1))
              {
                 // Store the local variables back to context
                 context.PushObject(clientRefList);
                 context.PushObject(index);
                 context.PushObject(kvp);
                 context.PushObject(o);
                 context.PushObject(reference);
                 context.PushObject(e);
                 context.PushObject(disposable);
                 // Store the parameters back to context
                 context.SequenceParameters[0] = sourceDestinationDictionary;
                 context.SequenceParameters[1] = targetTree;
                 return;
              }
              context.BreakAfterYield = true; // Response is already there, continue with the next position
              }
           }
           if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
           // Mark current context as terminated.
           context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        #region Sequence proxy methods

       [SequenceImplementationFound()]
        private void Sequence_Connect_Proxy_9D5CC5AF(SequenceContext context)
        {
           // Unpack incoming parameter list
           object[] sp = context.SequenceParameters;

           // Call implementation
           Sequence_Connect_Impl_9D5CC5AF(context, (System.Collections.IDictionary)sp[0], (PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode)sp[1]);
        }

        #endregion
        #endregion


        #region "Sequence Connect"

        /// <summary>
        /// Starts the sequence that subscribes all data objects of the given tree on the server.
        /// </summary>
        /// <param name="context">This object contains all information about the execution of a Sequence</param>
        /// <param name="targetTree">Tree holding the data objects to synchronize.</param>
        /// <param name="sourceBasePath">Server path the tree corresponds to.</param>
        public void Sequence_Connect(SequenceContext context,
                                                                    IDataObjectTreeNode targetTree,
                                                                    string sourceBasePath)
        {
           SequenceFunction sequenceFunction = Sequence_Connect_Proxy_74BA9D47;

           if (context == null) context = new SequenceContext();
           if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

           context.ContextInformation.SequenceFunction = sequenceFunction;
           CoRoutine.ExecuteSequence(context,
                                      targetTree,
                                      sourceBasePath);
        }

        /// <summary>
        /// Subscribes the whole tree below targetTree; server paths are built by appending node
        /// names and object tags to sourceBasePath.
        /// </summary>
        private void Sequence_Connect_Impl_74BA9D47(SequenceContext context,
                                                                    IDataObjectTreeNode targetTree,
                                                                    string sourceBasePath)
        {
           // Check if current context was never started, and mark it as started.
           if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
           context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

           // Load local variables from context
           ArrayList clientRefList = default(ArrayList);
           SequenceContext innerContext = default(SequenceContext);

           // Only two locals survive the yield; the pop order mirrors the push order below.
           if (context.ExecutionPosition != 0)
           {
               innerContext = (SequenceContext)context.PopObject();
               clientRefList = (ArrayList)context.PopObject();
           }
           // Execute code segments
           if (context.ExecutionPosition != 1)
           {
              if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
              if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
              // CollectSubscriptions numbers the objects from the current dictionary count, so
              // connecting again would mix in the old subscription's objects.
              DbC.Require(this, _subscriptionId == -1, "Already connected");
              {
              clientRefList = new ArrayList();
              CollectSubscriptions(targetTree, new DataObjectReferenceValue(sourceBasePath), clientRefList);
              innerContext = new SequenceContext(context); // Create new SequenceContext for called sequences
              Sequence_Subscribe(innerContext,
                                      clientRefList);
              context.Yield(); // Execution has to wait until innerContext is finished.
              if (context.WaitForResponse(1))
              {
                 // Store the local variables back to context
                 context.PushObject(clientRefList);
                 context.PushObject(innerContext);
                 // Store the parameters back to context
                 context.SequenceParameters[0] = targetTree;
                 context.SequenceParameters[1] = sourceBasePath;
                 return;
              }
              context.BreakAfterYield = true; // Response is already there, continue with the next position
              }
           }
           if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
           // Mark current context as terminated.
           context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        #region Sequence proxy methods

       [SequenceImplementationFound()]
        private void Sequence_Connect_Proxy_74BA9D47(SequenceContext context)
        {
           // Unpack incoming parameter list
           object[] sp = context.SequenceParameters;

           // Call implementation
           Sequence_Connect_Impl_74BA9D47(context, (PrireLin.Frameworks.DataObjects.Framework.IDataObjectTreeNode)sp[0], (string)sp[1]);
        }

        #endregion


        /// <summary>
        /// Gather recursively IDataObjectBase instances in a given tree.
        /// </summary>
        /// <param name="tree">Tree node of IDataObjectBase instances.</param>
        /// <param name="basePath">Path in the global tree.</param>
        /// <param name="clientRefList">Output list of client references created from the data object list.</param>
        private void CollectSubscriptions(IDataObjectTreeNode tree, DataObjectReferenceValue basePath,
                                          ArrayList clientRefList)
        {
            // Numbering continues from the current count, so recursive calls append after the
            // indices already assigned. Example: 3 objects in the root and 2 in one subnode get
            // indices 0-2 and then 3-4.
            int i = _dataObjectReferenceList.Count;
            foreach (IDataObjectBase o in tree.DataObjects)
            {
                // Server path of the object = base path + object tag; subnodes extend the base
                // path with their name.
                var p = new DataObjectReferenceValue(basePath, o.Tag);
                _dataObjectReferenceList.Add(i, o);
                var d = new DataReference(p, i);
                i++;
                clientRefList.Add(d);
            }

            foreach (IDataObjectTreeNode t in tree.Subnodes)
            {
                CollectSubscriptions(t, new DataObjectReferenceValue(basePath, t.Name), clientRefList);
            }
        }
        #endregion


        #region "Disconnect"

        /// <summary>
        /// Starts the sequence that unsubscribes the data objects on the server.
        /// </summary>
        /// <param name="context">This object contains all information about the execution of a Sequence</param>
        public void Sequence_Disconnect(SequenceContext context)
        {
           SequenceFunction sequenceFunction = Sequence_Disconnect_Proxy_8AAD5A86;

           if (context == null) context = new SequenceContext();
           if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

           context.ContextInformation.SequenceFunction = sequenceFunction;
           CoRoutine.ExecuteSequence(context);
        }

        private void Sequence_Disconnect_Impl_8AAD5A86(SequenceContext context)
        {
           // Check if current context was never started, and mark it as started.
           if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
           context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

           // Execute code segments
           if (context.ExecutionPosition != 1)
           {
              if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
              if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
              // Only a connected mirror holds a subscription id to unsubscribe.
              DbC.Require(this, _subscriptionId != -1, "Not connected");
              _subscriptionServer.UnsubscribeRequest(context.RequestIdentifier, _subscriptionId);
              context.Yield();
              if (context.WaitForResponse(1)) return; // Wait for the response
              context.BreakAfterYield = true; // Response is already there, continue with the next position
           }
           if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
           //############################
           //## RESPONSE EVALUATION    ##
           DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "UnsubscribeRequest failed");
           DbC.Assert(this, context.ExecutionResult.Result is BaseSubscriptionClientData.UnsubscribeResponse, "UnsubscribeRequest failed");
           //############################
           _subscriptionId = -1;
           _dataObjectReferenceList.Clear();
           context.SetSequenceResult(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success); // Return success value
           // Mark current context as terminated.
           context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;

        }

        #region Sequence proxy methods

       [SequenceImplementationFound()]
        private void Sequence_Disconnect_Proxy_8AAD5A86(SequenceContext context)
        {
           // Unpack incoming parameter list
           object[] sp = context.SequenceParameters;

           // Call implementation
           Sequence_Disconnect_Impl_8AAD5A86(context);
        }

        #endregion
        #endregion


        #region "Subscribe"

        /// <summary>
        /// Starts the sequence that sends the subscribe request for the given client references to the server.
        /// </summary>
        /// <param name="context">This object contains all information about the execution of a Sequence</param>
        /// <param name="clientRefList">List of DataReference instances to subscribe.</param>
        void Sequence_Subscribe(SequenceContext context,
                                                             ArrayList clientRefList)
        {
           SequenceFunction sequenceFunction = Sequence_Subscribe_Proxy_E244ABC4;

           if (context == null) context = new SequenceContext();
           if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");

           context.ContextInformation.SequenceFunction = sequenceFunction;
           CoRoutine.ExecuteSequence(context,
                                      clientRefList);
        }

        private void Sequence_Subscribe_Impl_E244ABC4(SequenceContext context,
                                                             ArrayList clientRefList)
        {
           // Check if current context was never started, and mark it as started.
           if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
           context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

           // Load local variables from context
           DataReference[] clientRefs = default(DataReference[]);

           if (context.ExecutionPosition != 0)
           {
               clientRefs = (DataReference[])context.PopObject();
           }
           // Execute code segments
           if (context.ExecutionPosition != 1)
           {
              if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
              if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
              // The server takes an array, so the ArrayList is copied; the array is kept across
              // the yield together with the list.
              clientRefs = new DataReference[clientRefList.Count];
              clientRefList.CopyTo(clientRefs);
              _subscriptionServer.SubscribeRequest(context.RequestIdentifier, clientRefs);
              context.Yield();
              if (context.WaitForResponse(1))
              {
                 // Store the local variables back to context
                 context.PushObject(clientRefs);
                 // Store the parameters back to context
                 context.SequenceParameters[0] = clientRefList;
                 return;
              }
              context.BreakAfterYield = true; // Response is already there, continue with the next position
           }
           if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break(); // Send move to next sequence point command
           //############################
           //## RESPONSE EVALUATION    ##
           DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "SubscribeDataObjectsRequest failed");
           DbC.Assert(this, context.ExecutionResult.Result is BaseSubscriptionClientData.SubscribeResponse, "SubscribeDataObjectsRequest failed");
           //############################
           _subscriptionId = (context.ExecutionResult.Result as BaseSubscriptionClientData.SubscribeResponse).SubscriptionId;
           context.SetSequenceResult(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success); // Return success value
           // Mark current context as terminated.
           context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        #region Sequence proxy methods

       [SequenceImplementationFound()]
        private void Sequence_Subscribe_Proxy_E244ABC4(SequenceContext context)
        {
           // Unpack incoming parameter list
           object[] sp = context.SequenceParameters;

           // Call implementation
           Sequence_Subscribe_Impl_E244ABC4(context, (System.Collections.ArrayList)sp[0]);
        }

        #endregion
        #endregion


        /// <summary>
        /// Releases the reference to the subscription server.
        /// </summary>
        public void Dispose()
        {
            // Clearing the reference leaves later sequence calls with no server; publish handlers
            // attached to clients already handed out stay attached.
            _subscriptionServer = null;
        }
    }
}
