/*
 * Turns the actions of GUI observers into asynchronous requests to one subscription server, sends
 * reads, writes and session commands to one data access server, and routes the server callbacks
 * back to the observer or completion delegate that asked. Each request is recorded in the
 * inherited RequestQueue, and each response marshals onto the parent form's thread, takes its
 * queued request back out and acts on it. Observers move through shared collections: known,
 * released, pending (subscribe in flight, follow-up actions buffered) and subscribed (keyed by
 * subscription id). While registration is suspended, default-server subscribe and unsubscribe
 * requests are held and later sent as one batch.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.ServiceSupport;
using PrireLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Services.Application.DataAccess.ExtendedBaseSubscriptionService;

#endregion

namespace PrireLin.Frameworks.GUIBase
{
	/// <summary>
	/// Designer-visible component that plays two roles. Servers call back into it through the
	/// Response and Notification methods, and forms call it as the IDataAccessManager to read,
	/// write, control sessions and register observers. The servers it uses must be registered under
	/// a null or empty symbolic name. InitializeService accepts one server of each kind, and
	/// OnActivateService requires both DefaultServer values, which are only set for that name.
	/// </summary>
	[ToolboxItem(true)]
	public class DataAccessManager : 
    	GuiServiceComponent, 
    	IGuiDataAccessClient,
    	IGuiBaseSubscriptionClient,
    	IDataAccessManager
	{
        #region Attributes

        #region Store Data/Subscription Servers

        // Note: Only one data access server supported at the moment....
        private DataAccessServerList dataAccessServers = 
            new DataAccessServerList();

        // Note: Only one subscription server supported at the moment....
        private BaseSubscriptionServerList subscriptionServers = 
            new BaseSubscriptionServerList();

        #endregion


        #region Storage for Observers

        // List of known observers (all observers which have been added
        // via AddObserver() and which have not been released so far
        private List<Observer> knownObservers =
           new List<Observer>(); 

        /// <summary>
        /// Observers whose Release ran while they were still subscribed or pending. They stay in
        /// knownObservers until their unsubscribe has been issued or their subscribe has failed.
        /// AddObserver takes them back out of here if they are registered again before that
        /// happens.
        /// </summary>
        private List<Observer> releasedObservers =
           new List<Observer>(); 

        // List of observers which are currently subscribed at the 
        // subscription server. Provide a dictionary to realize fast access
        // by the subscription ID returned by the server
        private Dictionary<int, Observer> subscribedObservers =
            new Dictionary<int, Observer>(); 

        /// <summary>
        /// Observers that are registered at DataAccessManager 
        /// but NOT subscribed at the subscription server. It's 
        /// necessary to store the desired actions to do 
        /// after the running action has finished.
        /// </summary>
        private ObserverActionList pendingObservers = 
            new ObserverActionList(); 

        #endregion

        #region Suspend/Resume

        /// <summary>
        /// Suspension reference counts per handler object. The manager itself is always a key: both
        /// constructors seed it with 0 and ForceResumeObserverRegistration restores it, so the
        /// parameterless Suspend and Resume can index it directly.
        /// </summary>
        private Dictionary<object, int> observerRegistrationSuspendedTable = 
            new Dictionary<object, int>();

        /// <summary>
        /// Default-server subscribe requests deferred while registration is suspended. Each keeps
        /// the request id already placed in RequestQueue, so the batched answer can still be
        /// matched request by request.
        /// </summary>
        private List<SubscribeRequestContainer> queuedSubscribeRequests = 
            new List<SubscribeRequestContainer>();

        /// <summary>
        /// Default-server unsubscribe requests deferred the same way, holding the request id and
        /// the subscription id to give up.
        /// </summary>
        private List<UnsubscribeRequestContainer> queuedUnsubscribeRequests = 
            new List<UnsubscribeRequestContainer>();

        #endregion

        #endregion

        #region Component Designer Support

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Set by every Suspend call and cleared only by ForceResumeObserverRegistration, which
        /// runs when the summed counts reach zero or the service deactivates.
        /// PerformSubscribeRequest and PerformUnsubscribeRequest decide on it whether to send or
        /// defer.
        /// </summary>
        private bool observerRegistrationSuspended;

        /// <summary>
        /// Kept null rather than empty when nothing is traced; every trace check in this class
        /// tests for null before calling Contains.
        /// </summary>
        private List<Observer> tracedObservers;

        /// <summary>
        /// Optional mapper that ResolveDataPath applies to each data path before it is turned into
        /// a data object reference; null leaves paths unchanged.
        /// </summary>
        private IDataPathIndirection dataPathResolver;

        // Initializes the component
        private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// With disposing set, also drops the references to both server lists and the observer
		/// collections before the base class disposes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

                this.dataAccessServers = null;
                this.subscriptionServers = null;
                this.knownObservers = null;
                this.releasedObservers = null;
                this.subscribedObservers = null;
                this.pendingObservers = null;
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Constructors

		/// <summary>
		/// Designer constructor: it adds the component to the given container, which therefore must
		/// not be null, then seeds the manager's own suspension count.
		/// </summary>
		public DataAccessManager(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			this.InitializeComponent();

            // This entry must exist before SuspendObserverRegistration() or
            // ResumeObserverRegistration() runs. Both read
            // observerRegistrationSuspendedTable[this] directly and would throw
            // KeyNotFoundException on a missing key.
            observerRegistrationSuspendedTable[this] = 0;
		}
		
		public DataAccessManager()
		{
			//
			// Required for Windows Forms Class Composition Designer support
			//
            this.InitializeComponent();

            observerRegistrationSuspendedTable[this] = 0;
		}

        #endregion

        #region Properties

        /// <summary>
        /// Optional. Changing it affects only paths resolved afterwards; requests already sent keep
        /// the references they were built with.
        /// </summary>
        [DefaultValue(null)]
        public IDataPathIndirection DataPathResolver
        {
            get { return this.dataPathResolver; }
            set { this.dataPathResolver = value; }
        }
		#endregion

		#region IGuiDataAccessServiceClient Members

        /// <summary>
        /// Registers the data access server and may be called from any thread. When the parent
        /// needs invoking, the call is re-posted through the parent form and returns at once, and
        /// the registration happens later on the UI thread. Parent must be set, and it must be a
        /// BaseForm for the re-post to work.
        /// </summary>
        public void InitializeService
            (string symbolicName, IDataAccessServer dataAccessServer)
        {
            LogTrace.Method.Enter(this, "InitializeService", symbolicName, dataAccessServer);

            DbC.RequireMemberNotNull(this, Parent);
            DbC.RequireParameterNotNull(this, dataAccessServer);

            if (Parent.InvokeRequired)
            {
                LogTrace.Method.Invoke(this, "InitializeService", symbolicName, dataAccessServer);

                ((BaseForm)Parent).CustomBeginInvoke
                    (new InitializeDataAccessServiceDelegate(InitializeService),
                     symbolicName,
                     dataAccessServer);
            }
            else
            {
                // Only one data access server can ever be registered. Registering it under a null
                // or empty name makes it the DefaultServer that the server-less Read, Write and
                // session overloads use.
                DbC.Assert(this, dataAccessServers.Count == 0,
                    "Only one DataAccessServer is supported!");

                dataAccessServers.Add(symbolicName, dataAccessServer);
            }
        }

        /// <summary>
        /// Same flow for the subscription server. Observers name their server through
        /// Observer.SubscriptionServer, and ExecuteObserverAction reports names that were not
        /// registered here to the observer.
        /// </summary>
        public void InitializeService
            (string symbolicName, IExtendedBaseSubscriptionServer baseSubscriptionServer)
        {
            LogTrace.Method.Enter(this, "InitializeService", symbolicName, baseSubscriptionServer);

            DbC.RequireMemberNotNull(this, Parent);
            DbC.RequireParameterNotNull(this, baseSubscriptionServer);

            if (Parent.InvokeRequired)
            {
                LogTrace.Method.Invoke(this, "InitializeService", symbolicName, baseSubscriptionServer);

                ((BaseForm)Parent).CustomBeginInvoke
                    (new InitializeBaseSubscriptionServiceDelegate(InitializeService),
                     symbolicName,
                     baseSubscriptionServer);
            }
            else
            {
                // Only one subscription server is allowed. To satisfy OnActivateService it must be
                // registered under a null or empty name, so that it becomes DefaultServer.
                DbC.Assert(this, subscriptionServers.Count == 0,
                    "Only one BaseSubscriptionServer is supported!");

                subscriptionServers.Add(symbolicName, baseSubscriptionServer);
            }
        }

        /// <summary>
        /// Called when activating service. 
        /// </summary>
        /// <remarks>The server must be initialized before activating the service.</remarks>
        protected override void OnActivateService()
        {
            // Each list's DefaultServer is only set for a null or empty symbolic name, so a server
            // registered under any other name fails this precondition.
            LogTrace.Method.Enter(this, "OnActivateService");

            // Default server must be initialized on activation of service
            DbC.Require(this, subscriptionServers.DefaultServer != null && 
                              dataAccessServers.DefaultServer != null,
                "Default server have to be initialized on activation of service!");

            base.OnActivateService();
        }

        /// <summary>
        /// Refuses deactivation while observers are still subscribed or not yet released, naming
        /// each of them in the failure message. It then force-lifts any outstanding registration
        /// suspension, so that deferred requests are sent, and reports whether deactivation is
        /// already complete.
        /// </summary>
        protected override void OnDeactivateService(ref bool deactivationFinished)
        {
            LogTrace.Method.Enter(this, "OnDeactivateService");

            #region Fail fast

            // If there are still subscribed observers fail fast ...
            if (subscribedObservers.Count > 0)
            {
                StringBuilder message = new StringBuilder(
                    "All observers have to be unregistered before deactivating " +
                    "this service, but the following observers are still registered!:");
                foreach (Observer observer in subscribedObservers.Values)
                {
                    message.Append(Environment.NewLine);
                    message.Append(observer.ToString());
                }

                Fail(message.ToString());
            }

            // Released observers remain in knownObservers until their unsubscribe goes out. Only
            // known observers that are missing from releasedObservers count as not yet released.
            if (knownObservers.Count > 0)
            {
                bool observersFound = false;
                StringBuilder message = new StringBuilder(
                    "All observers have to be released before deactivating this service, " +
                    "but the following observers are still registered!:");

                foreach (Observer observer in knownObservers)
                {
                    if (!releasedObservers.Contains(observer))
                    {
                        message.Append(Environment.NewLine);
                        message.Append(observer.ToString());
                        observersFound = true;
                    }
                }
                if (observersFound)
                {
                    Fail(message.ToString());
                }
            }

            // Clears all handler counts, even unbalanced ones, and flushes the deferred
            // default-server requests, so unsubscribes held back during suspension still reach the
            // server.
            if (ObserverRegistrationSuspendedCount > 0)
            {
                ForceResumeObserverRegistration();
            }

            // While any observer still awaits a subscribe response, deactivation stays open.
            // SubscribeResponse calls DeactivateServiceFinished once the last pending observer is
            // resolved.
            deactivationFinished = pendingObservers.Count() == 0;
            #endregion
        }
        #endregion

        #region Response Handling

        /// <summary>
        /// Shared by SubscribeResponse, PublishResponse and UnsubscribeResponse. It takes the
        /// queued request with this id back out as a QueuedObserverRequest and checks that it was
        /// queued for the action the response stands for. A failed Result is forwarded to the
        /// observer through ErrorNotification. It returns null when ExtractAndCheckRequest yields
        /// no request, so callers must test for null.
        /// </summary>
        private QueuedObserverRequest ExtractAndCheckObserverResponse(
            int requestId, ObserverAction expectedObserverAction, CoDIAException result)
        {
            QueuedObserverRequest 
                request = (QueuedObserverRequest) ExtractAndCheckRequest(
                                requestId, QueuedObserverRequest.Type);
            if (request != null)
            {
                // Example: a PublishResponse, checked against RefreshRequired, that arrives for an
                // id queued by an Unsubscribe trips this assertion.
                DbC.Assert(this, request.ObserverAction == expectedObserverAction,
                    "ObserverAction of Response is different to the one in request!");

                // Failures reach the observer only here; what happens on success is left to the
                // calling handler.
                if (!result.IsSuccess())
                {
                    request.Observer.ErrorNotification(
                        expectedObserverAction, result);
                }
            }

            return request;
        }

        /// <summary>
        /// Completes a subscribe started in ExecuteObserverAction. The observer leaves the pending
        /// list and, on success, enters subscribedObservers under the id the server assigned. The
        /// actions buffered while the request was in flight are then replayed in the order they
        /// were added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SubscribeResponse(
            int RequestId,
            CoDIAException Result,
            int[] ClientRefId,
            int NewSubscriptionId)
        {
            LogTrace.Method.Enter(this, "SubscribeDataObjectsResponse",
                RequestId, Result, ClientRefId, NewSubscriptionId);

            // IsInvokeRequired comes from the base component. When it is true, the same call is
            // re-posted to the parent form with identical arguments and this invocation ends, so
            // all bookkeeping below runs on the UI thread. Every response method in this class
            // follows the same pattern.
            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "SubscribeResponse",
                    RequestId, Result, ClientRefId, NewSubscriptionId);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new SubscribeResponseDelegate(this.SubscribeResponse),
                    RequestId, Result, ClientRefId, NewSubscriptionId);

            }
            else
            {
                QueuedObserverRequest
                    request = ExtractAndCheckObserverResponse(
                                    RequestId, ObserverAction.Subscribe, Result);
                if (request != null)
                {
                    if (tracedObservers != null && tracedObservers.Contains(request.Observer))
                    {
                        Trace.WriteLine ("Traced Observer: " + request.Observer.ToString());
                        Trace.WriteLine (" > DataAccessManager > SubscribeResponse > SubscriptionId " + 
                                          NewSubscriptionId.ToString());
                    }
                    // The enumerator is taken before Remove because it holds the observer's action
                    // list itself and can still walk that list after the dictionary has dropped
                    // it. GetActionEnumerator throws KeyNotFoundException for an observer that is
                    // not pending; the subscribe path adds every requesting observer to
                    // pendingObservers.
                    ObserverActionList.ObserverActionEnumerator action = pendingObservers.GetActionEnumerator(request.Observer);

                    pendingObservers.Remove(request.Observer);
                    if (Result.IsSuccess())
                    {
                        // The observer is added to subscribedObservers before the replay because
                        // ExecuteObserverAction decides by these collections, so a buffered
                        // Unsubscribe now takes the subscribed branch. Example: a buffer of
                        // [Unsubscribe, Subscribe] left by PropertiesChanged first sends an
                        // unsubscribe for NewSubscriptionId, then a fresh subscribe that puts the
                        // observer back into pendingObservers with a new, empty list.
                        subscribedObservers.Add(NewSubscriptionId, request.Observer);

                        // Call delayed actions
                        while (action.MoveNext())
                        {
                            // Replayed actions that send new requests leave this loop undisturbed,
                            // because re-adding the observer to pendingObservers creates a new
                            // list rather than reusing the one being walked.
                            ExecuteObserverAction(request.Observer, action.CurrentAction);
                        }
                    }
                    else if (releasedObservers.Contains(request.Observer))
                    {
                        // A failed subscribe is the last event for a released observer, so it is
                        // forgotten here. Its buffered Unsubscribe is dropped, since nothing was
                        // subscribed.
                        knownObservers.Remove(request.Observer); // memory management!!!
                        releasedObservers.Remove(request.Observer);
                    }

                    // When OnDeactivateService left deactivation open, the last resolved pending
                    // observer completes it.
                    if (pendingObservers.Count() == 0 && ServiceDeactivating)
                    {
                        DeactivateServiceFinished();
                    }
                }
            }
        }

        /// <summary>
        /// Delivers the data returned for a RefreshRequired request. The payload may hold entries
        /// for several subscriptions. Each entry goes to the observer currently registered under
        /// its SubscriptionId, and entries for ids no longer subscribed are skipped without notice.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PublishResponse(int RequestId, CoDIAException Result, 
            PublishNotificationData[] SubscriptionData)
        {
            LogTrace.Method.Enter(this, "PublishResponse", RequestId, Result, SubscriptionData);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "PublishResponse", RequestId, Result, SubscriptionData);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new PublishResponseDelegate(this.PublishResponse),
                    RequestId, Result, SubscriptionData);
            }
            else
            {
                QueuedObserverRequest
                    request = ExtractAndCheckObserverResponse(
                                    RequestId, ObserverAction.RefreshRequired, Result);
                if (request != null)
                {
                    foreach (PublishNotificationData subscriptionData in SubscriptionData)
                    {
                        Observer subscribedObserver;
                        // The lookup is by subscription id alone, so data in the same package for
                        // other subscriptions also reaches their observers, not just the observer
                        // that asked.
                        if (subscribedObservers.TryGetValue(
                                subscriptionData.SubscriptionId, out subscribedObserver))
                        {
                            if (tracedObservers != null && tracedObservers.Contains(subscribedObserver))
                            {
                                Trace.WriteLine("Traced Observer: " + subscribedObserver.ToString());
                                Trace.WriteLine(" > DataAccessManager > PublishResponse > SubscriptionId " +
                                   subscriptionData.SubscriptionId + 
                                   " > Aggregated Packages: " + SubscriptionData.Length.ToString());
                            }

                            subscribedObserver.PerformUpdate(subscriptionData.Data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for updates pushed by the subscription server. The not-terminated
        /// precondition is checked on the calling thread before marshalling.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PublishNotification(PublishNotificationData[] SubscriptionData)
        {
            LogTrace.Method.Enter(this, "PublishNotification", SubscriptionData);

            DbC.Require(this, ! ServiceTerminated, 
                "Updates are only allowed when service is not terminated!");

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "PublishNotification", SubscriptionData);

                ((BaseForm)Parent).CustomBeginInvoke( new
                    PublishNotificationDelegate(this.PublishNotification), new object[] { SubscriptionData });
            }
            else
            {
                // The activation check runs on the UI thread after marshalling; notifications that
                // arrive while the service is not activated are dropped.
                if (ServiceActivated)
                {
                    foreach (PublishNotificationData subscriptionData in SubscriptionData)
                    {
                        Observer subscribedObserver;
                        if (subscribedObservers.TryGetValue(
                                subscriptionData.SubscriptionId, out subscribedObserver))
                        {
                            if (tracedObservers != null && tracedObservers.Contains(subscribedObserver))
                            {
                                Trace.WriteLine("Traced Observer: " + subscribedObserver.ToString());
                                Trace.WriteLine(" > DataAccessManager > PublishNotification > SubscriptionId " +
                                   subscriptionData.SubscriptionId +
                                   " > Aggregated Packages: " + SubscriptionData.Length.ToString());
                            }
                            
                            subscribedObserver.PerformUpdate(subscriptionData.Data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The observer left subscribedObservers when the request was sent, so this response only
        /// consumes the queued request and reports a failure to the observer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UnsubscribeResponse(int RequestId, CoDIAException Result)
        {
            LogTrace.Method.Enter(this, "UnsubscribeResponse", RequestId, Result);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "UnsubscribeResponse", RequestId, Result);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new UnsubscribeResponseDelegate(this.UnsubscribeResponse),
                    RequestId, Result);
            }
            else
            {
                // Extract and check the queued request, no further actions to do...
                ExtractAndCheckObserverResponse(
                    RequestId, ObserverAction.Unsubscribe, Result);
            }
        }

        /// <summary>
        /// Answer to the batch sent by ForceResumeObserverRegistration. Each contained response
        /// carries, in ClientReference, the id of a deferred request. It is fed through
        /// UnsubscribeResponse or SubscribeResponse as if it had arrived alone, so each deferred
        /// request is matched against its own RequestQueue entry. All unsubscribe responses are
        /// handled before any subscribe response.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExecuteMultipleResponse(
            int RequestId, CoDIAException Result,
            SubscribeResponseContainer[] SubscribeResponses, 
            UnsubscribeResponseContainer[] UnsubscribeResponses)
        {
            LogTrace.Method.Enter(this, "ExecuteMultipleResponse",
                RequestId, Result, SubscribeResponses, UnsubscribeResponses);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "ExecuteMultipleResponse",
                    RequestId, Result, SubscribeResponses, UnsubscribeResponses);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new ExecuteMultipleResponseDelegate(this.ExecuteMultipleResponse),
                    RequestId, Result, SubscribeResponses, UnsubscribeResponses);
            }
            else
            {
                // These nested calls already run on the UI thread, so they go straight to their
                // non-marshalling branches.
                foreach (UnsubscribeResponseContainer response in UnsubscribeResponses)
                {
                    UnsubscribeResponse(response.ClientReference, response.Result);
                }

                foreach (SubscribeResponseContainer response in SubscribeResponses)
                {
                    SubscribeResponse(response.ClientReference,
                        response.Result,
                        response.ClientReferences,
                        response.SubscriptionId);
                }
            }
        }

        /// <summary>
        /// Hands the server's read result to the delegate given to Read, passing Result and the
        /// DataObject array unchanged. A read queued without a delegate only has its request
        /// removed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReadDataObjectsResponse(int RequestId, CoDIAException Result, 
        ReadResponseData[] DataObject)
        {
            LogTrace.Method.Enter(this, "ReadMultipleDataObjectsResponse",
                RequestId, Result, DataObject);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "ReadMultipleDataObjectResponse",
                                       RequestId, Result, DataObject);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new ReadDataObjectResponseDelegate(this.ReadDataObjectsResponse),
                    RequestId, Result, DataObject);
            }
            else
            {
                QueuedReadRequest 
                    request = (QueuedReadRequest) ExtractAndCheckRequest(
                        RequestId, QueuedReadRequest.Type, Result);
                if (request != null)
                {
                    if(request.ReadCompleteNotification != null)
                    {
                        request.ReadCompleteNotification(Result, DataObject);
                    }
                }
            }
        }

        /// <summary>
        /// Same for writes: the delegate given to Write receives Result and the client reference
        /// ids the server sent back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteDataObjectsResponse(int RequestId, CoDIAException Result, 
                                             int[] ClientRefId)
        {
            LogTrace.Method.Enter(this, "WriteMultipleDataObjectsResponse",
                                  RequestId, Result, ClientRefId);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "WriteMultipleDataObjectResponse",
                                       RequestId, Result, ClientRefId);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new WriteDataObjectResponseDelegate(this.WriteDataObjectsResponse),
                    RequestId, Result, ClientRefId);
            }
            else
            {
                QueuedWriteRequest 
                    request = (QueuedWriteRequest) ExtractAndCheckRequest(
                                RequestId, QueuedWriteRequest.Type, Result);
                if (request != null)
                {
                    if(request.WriteCompleteNotification != null)
                    {
                        request.WriteCompleteNotification(Result, ClientRefId);
                    }
                }
            }
        }


        #endregion

        #region Session Control

        /// <summary>
        /// All session commands share one queued request type, and the SessionAction stored at
        /// queue time tells them apart. SetAccessMode stores None, Freeze stores Freeze, Commit
        /// stores Apply and Rollback stores Revert, and each response handler asserts its matching
        /// value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetAccessModeResponse(int RequestId, CoDIAException Result)
        {
            LogTrace.Method.Enter(this, "SetAccessModeResponse", RequestId, Result);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "SetAccessModeResponse", RequestId, Result);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new SetAccessModeResponseDelegate(this.SetAccessModeResponse),
                    RequestId, Result);
            }
            else
            {
                QueuedSessionControlRequest 
                    request = (QueuedSessionControlRequest) ExtractAndCheckRequest(
                                RequestId, QueuedSessionControlRequest.Type, Result);
                if (request != null)
                {
                    DbC.Assert(this, request.SessionAction == SessionAction.None,
                               "Wrong action type in queued request!");

                    // The completion delegate is optional for every session command; the overloads
                    // without a delegate pass null.
                    if (request.ActionCompleteNotification != null)
                    {
                        request.ActionCompleteNotification(Result);
                    }
                }
            }
        }

        /// <summary>
        /// Completes Freeze; the queued action must be SessionAction.Freeze.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FreezeResponse(int RequestId, CoDIAException Result)
        {
            LogTrace.Method.Enter(this, "FreezeResponse", RequestId, Result);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "FreezeResponse", RequestId, Result);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new FreezeResponseDelegate(this.FreezeResponse),
                    RequestId, Result);
            }
            else
            {
                QueuedSessionControlRequest 
                    request = (QueuedSessionControlRequest) ExtractAndCheckRequest(
                                RequestId, QueuedSessionControlRequest.Type, Result);
                if (request != null)
                {
                    DbC.Assert(this, request.SessionAction == SessionAction.Freeze,
                               "Wrong action type in queued request!");

                    if (request.ActionCompleteNotification != null)
                    {
                        request.ActionCompleteNotification(Result);
                    }
                }
            }
        }

        /// <summary>
        /// Completes Commit, which queues SessionAction.Apply.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CommitResponse(int RequestId, CoDIAException Result)
        {
            LogTrace.Method.Enter(this, "CommitResponse", RequestId, Result);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "CommitResponse", RequestId, Result);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new CommitResponseDelegate(this.CommitResponse),
                    RequestId, Result);
            }
            else
            {
                QueuedSessionControlRequest 
                    request = (QueuedSessionControlRequest) ExtractAndCheckRequest(
                                RequestId, QueuedSessionControlRequest.Type, Result);
                if (request != null)
                {
                    DbC.Assert(this, request.SessionAction == SessionAction.Apply,
                               "Wrong action type in queued request!");

                    if (request.ActionCompleteNotification != null)
                    {
                        request.ActionCompleteNotification(Result);
                    }
                }
            }
        }

        /// <summary>
        /// Completes Rollback, which queues SessionAction.Revert.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RollbackResponse(int RequestId, CoDIAException Result)
        {
            LogTrace.Method.Enter(this, "RollbackResponse", RequestId, Result);

            if (IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "RollbackResponse", RequestId, Result);

                ((BaseForm)Parent).CustomBeginInvoke(
                    new RollbackResponseDelegate(this.RollbackResponse),
                    RequestId, Result);
            }
            else
            {
                QueuedSessionControlRequest 
                    request = (QueuedSessionControlRequest) ExtractAndCheckRequest(
                                RequestId, QueuedSessionControlRequest.Type, Result);
                if (request != null)
                {
                    DbC.Assert(this, request.SessionAction == SessionAction.Revert,
                               "Wrong action type in queued request!");

                    if (request.ActionCompleteNotification != null)
                    {
                        request.ActionCompleteNotification(Result);
                    }
                }
            }
        }
        #endregion

        #region Observer Handlings

        /// <summary>
        /// Registers each observer in order through the single-observer overload, so every rule of
        /// that overload applies to each item.
        /// </summary>
        public void AddObserver(ObserverCollection observerList)
        {
            LogTrace.Method.Enter(this, "AddObserverList", observerList);

            DbC.RequireParameterNotNull(this, observerList);

            foreach (Observer observer in observerList)
            {
                AddObserver(observer);                
            }
        }

		/// <summary>
		/// Registers an observer and hooks its ExecuteAction event, through which it later asks for
		/// Subscribe, Unsubscribe, RefreshRequired, PropertiesChanged or Release. Registered marks
		/// ownership: an observer that is still registered here or with another manager is
		/// rejected, and only Release clears the flag.
		/// </summary>
		public void AddObserver(Observer observer)
		{
            LogTrace.Method.Enter(this, "AddObserver", observer);

            DbC.RequireParameterNotNull (this, observer);
            DbC.Require(this, ! observer.Registered, 
                "Observer is already registered (maybe to another client)!");
			
            // A released observer whose subscribe was still in flight is still known, and removing
            // it from releasedObservers revives it. Example: released while pending, its buffer is
            // [Unsubscribe]. The Subscribe issued below then finds that Unsubscribe and appends
            // Subscribe, so [Unsubscribe, Subscribe] is replayed when the first subscribe returns.
            if (releasedObservers.Contains(observer))
            {
                releasedObservers.Remove(observer);
            }
            else
            {
                DbC.Require (this, ! knownObservers.Contains (observer),
                    "Can not add an observer 2 times!");

                knownObservers.Add (observer);
            }

            observer.Registered = true;

            // Release detaches this handler again, so an observer that is released and re-added
            // has one handler attached at a time.
            observer.ExecuteAction += 
                new ObserverActionEventHandler (this.ExecuteObserverActionEventHandler);

            // A disabled observer, or one without subscriptions, stays registered but unsubscribed
            // until a Subscribe action arrives through its event.
            if (observer.Enabled && observer.SubscriptionCount > 0)
            {
                ExecuteObserverAction(observer, ObserverAction.Subscribe);
            }
		}
				
        /// <summary>
        /// The sender must be the Observer itself: any other sender becomes null through the
        /// as-cast and fails the not-null precondition.
        /// </summary>
        private void ExecuteObserverActionEventHandler(
                object sender, ObserverActionEventArgs e)
        {
            ExecuteObserverAction(sender as Observer, e.Action);
        }

		/// <summary>
		/// State machine behind every observer action. It first classifies the observer as
		/// subscribed (finding its subscription id), pending, or neither. Per action it then sends
		/// a request now, buffers the action for SubscribeResponse to replay, or reports an invalid
		/// state through Fail. It calls itself for Release and PropertiesChanged.
		/// </summary>
		private void ExecuteObserverAction(Observer observer, 
                                           ObserverAction action)
		{
			
            LogTrace.Method.Enter(this, "ExecuteObserverAction", observer, action);

			// Because of this precondition, adding an enabled observer with subscriptions before
			// OnActivateService fails, since AddObserver subscribes it at once.
			DbC.Require (this, ServiceActivated,
				"Can execute function only while services are activated!");
			DbC.RequireParameterNotNull (this, observer);
			DbC.Require (this, knownObservers.Contains (observer),
				"Can not process observer request of unknown " +
                "(not registered) observers!");
			// A released observer has lost its event handler. It only reaches this method through
			// the Unsubscribe issued by its own Release, or through a replay after its subscribe
			// returns.
			if (releasedObservers.Contains (observer))
			{
				DbC.Require (this, action == ObserverAction.Unsubscribe,
                    "Released observers may only execute unsubscribe requests!");
			}
            if (tracedObservers != null && tracedObservers.Contains(observer))
            {
                Trace.WriteLine ("Traced Observer: " + observer.ToString());
                Trace.WriteLine (" > DataAccessManager > ExecuteObserverAction > Action " +  
                                  action.ToString());
            }
            #region Check observer state

            bool subscribedObserversContainsObserver = false;
            bool pendingObserversContainsObserver = false;
            int subscriptionId = 0;

            // Subscribed takes precedence, and pending is examined only when the observer is not
            // subscribed. The dictionary is keyed by subscription id, so the id is found by a
            // linear scan with a reference comparison. subscriptionId stays 0 otherwise and is
            // read only in the subscribed branches.
            if (subscribedObservers.ContainsValue(observer))
            {
                subscribedObserversContainsObserver = true;

                // Payload operation, read relevant data structure.
                foreach (KeyValuePair<int, Observer> entry in 
                        subscribedObservers)
                {
                    if ((object) entry.Value == (object) observer)
                    {
                        subscriptionId = entry.Key;
                        break;
                    }
                }
            }
            else if (pendingObservers.Contains(observer))
            {
                pendingObserversContainsObserver = true;
            }
            #endregion

            switch (action)
			{
			   	case ObserverAction.Subscribe: 
                    #region Subscribe
                    if (! subscribedObserversContainsObserver)
                    {
                        if (pendingObservers.Contains(observer))
                        {
                            // A pending observer gets no second subscribe, because its outstanding
                            // request will subscribe it. Subscribe is appended only when an
                            // Unsubscribe is already buffered, so the replay unsubscribes and then
                            // subscribes again; for example, [Unsubscribe] becomes [Unsubscribe,
                            // Subscribe].
                            if (pendingObservers.ContainsAction(observer,
                                        ObserverAction.Unsubscribe))
                            {
                                // It's no error to subscribe a pending observer.
                                // If unsubscribe is registered as follow-up, the
                                // observer should be subscribed before unsubscribe
                                // is performed, but don't subscribed anymore when 
                                // the observer state has changed to subscribe only 
                                // and no observer property has been changed...
                                pendingObservers.AddAction(observer, 
                                                           ObserverAction.Subscribe);
                            }
		                    // Nothing to do: Observer will be subscribed later     
                        }
                        else
                        {
                            #region Subscribe a new observer
                            
                            // Failures for an empty observer or an unknown server name go to the
                            // observer through ErrorNotification and leave it neither pending nor
                            // subscribed.
                            if (observer.SubscriptionCount == 0)
                            {
                                observer.ErrorNotification(ObserverAction.Subscribe,
                                    new CoDIAException(
                                    "Invalid Operation! Can't subscribe an empty observer!"));

                                break;
                            }
                            // Contains maps a null server name to the empty key, so an observer
                            // without a SubscriptionServer uses the default server.
                            if (! subscriptionServers.Contains(observer.SubscriptionServer))
                            {
                                observer.ErrorNotification(ObserverAction.Subscribe,
                                    new CoDIAException("Invalid Operation! Unknown SubscriptionServer: '" +
                                                       observer.SubscriptionServer + 
                                                       "'!"));
                                break;
                            }
                            // One DataReference per subscription, in enumeration order, each with
                            // the subscription's ClientReference; for example, three subscriptions
                            // fill indices 0, 1 and 2. The array is sized from SubscriptionCount,
                            // so the observer must enumerate exactly that many subscriptions.
                            int index = 0;
                            DataReference[] dataObjects = new DataReference[observer.SubscriptionCount];
                            foreach (Subscription subscription in observer)
                            {
                                dataObjects[index] = new
                                    DataReference(ResolveDataPath(subscription.DataPath).GetDataObjectReferenceValue(), 
                                    			  subscription.ClientReference);
                                index++;
                            }

                            // The QueuedObserverRequest is added to RequestQueue under
                            // NewRequestId before the server is called with CurrentRequestId, and
                            // SubscribeResponse later takes this entry back out by that id.
                            RequestQueue.Add(
                                new QueuedObserverRequest(this.NewRequestId, 
                                                          observer, ObserverAction.Subscribe));

                            this.PerformSubscribeRequest(observer.SubscriptionServer, 
                                                         this.CurrentRequestId, dataObjects);
                            
                            // From here until SubscribeResponse, further actions for this observer
                            // are buffered instead of sent. This holds even when the request
                            // itself was deferred by suspended registration.
                            pendingObservers.Add(observer);
                            #endregion
                        }
                    }
                    else
                    {
                        Fail("Invalid observer action for current observer state!");
                    }
                    #endregion
                    break;

                // Three cases: a subscribed observer is unsubscribed now, a pending one has the
                // action buffered, and one that is neither is left alone. For a pending observer
                // the buffer is replaced by a single Unsubscribe unless it already ends with one,
                // and the ActionCount test keeps LastAction from reading an empty list. Examples:
                // [] and [RefreshRequired] become [Unsubscribe], [Unsubscribe, Subscribe] becomes
                // [Unsubscribe], and [Unsubscribe] stays as it is.
                case ObserverAction.Unsubscribe:
                    #region Unsubscribe
                    // The observer leaves subscribedObservers as soon as the request is sent or
                    // deferred. Later publishes for the old id then find no receiver, and a
                    // following Subscribe starts a new request.
                    if (subscribedObserversContainsObserver)
                    {
                        #region Unsubscribe a subscribed observer

                        RequestQueue.Add(
                            new QueuedObserverRequest(this.NewRequestId, 
                            observer, ObserverAction.Unsubscribe));

                        this.PerformUnsubscribeRequest(observer.SubscriptionServer, 
                                                     this.CurrentRequestId, subscriptionId);

                        subscribedObservers.Remove(subscriptionId);

                        // A Release of a subscribed observer ends here: the observer is dropped
                        // from both lists, and the knownObservers precondition then rejects any
                        // further action for it.
                        if (releasedObservers.Contains(observer))
                        {
                            knownObservers.Remove(observer); // memory management!!!

                            // observer is realeased, no other operations may perform...
                            releasedObservers.Remove(observer);
                        }
                        #endregion
                    }
                    else if (pendingObserversContainsObserver)
                    {
                        // Observer is already pending, enqueue unsubscribe action only if
                        // there are not already pending unsubscribe actions.
                        if (pendingObservers.ActionCount(observer) == 0 ||
                            pendingObservers.LastAction(observer) != ObserverAction.Unsubscribe)
                        {
                            // There may be 0 or n Prop changed events, but the last
                            // not processed action may not be unsubscribe (that would
                            // not be very logical...)
                            
                            pendingObservers.RemoveAllActions(observer);

                            // Observer has not already been subscribed, enqueue for later execution
                            pendingObservers.AddAction(observer, 
                                                       ObserverAction.Unsubscribe);
                        }
                    }
                    #endregion
                    break;

                // Release ends the registration at once by detaching the event and clearing
                // Registered, but cleanup may finish later. A subscribed observer is unsubscribed
                // and forgotten inside the recursive call. A pending one waits in
                // releasedObservers with a buffered Unsubscribe until SubscribeResponse resolves
                // it. One that is neither is forgotten here.
                case ObserverAction.Release:
                    #region Release

                    observer.ExecuteAction -= 
                        this.ExecuteObserverActionEventHandler;
                    observer.Registered = false;

                    if (subscribedObserversContainsObserver || 
                        pendingObserversContainsObserver)
                    {
                        // Enqueue action for later execution
                        releasedObservers.Add(observer);
					
                        ExecuteObserverAction(observer, ObserverAction.Unsubscribe);
                    }
                    else
                    {
                        knownObservers.Remove(observer); // memory management!!!
                    }
                    #endregion
                    break;

				// For a subscribed observer, a publish request goes straight to its subscription
				// server and is not held back by suspended registration; the answer arrives in
				// PublishResponse. A pending observer gets RefreshRequired appended unless its
				// buffer ends with Unsubscribe. Any other state goes to Fail, including an
				// observer that is neither pending nor subscribed.
				case ObserverAction.RefreshRequired:
                    #region RefreshRequired
                    if (subscribedObserversContainsObserver)
                    {
                        #region Observer is already subscribed, no parallel or duplicated processing

                        RequestQueue.Add(
                            new QueuedObserverRequest(this.NewRequestId, 
                                                      observer, action));

                        this.subscriptionServers[observer.SubscriptionServer].
                            PublishRequest(this.CurrentRequestId, subscriptionId);
                        #endregion
                    }
                    else if (pendingObserversContainsObserver &&
                             (pendingObservers.ActionCount(observer) == 0 ||
                              pendingObservers.LastAction(observer) != ObserverAction.Unsubscribe))
                    {
                        #region A unsubsribe action should not be overwritten
                        
                        // Observer is already pending, no need to check if the action to add
                        // might be already enqueued...
                        pendingObservers.AddAction(observer, action);
                        #endregion
                    }
                    else
                    {
                        Fail("Invalid observer action for current observer state!");
                    }
				#endregion
                    break;

                // A subscribed observer is resubscribed with its new settings. Its Unsubscribe
                // removes it from subscribedObservers, so the following Subscribe finds it neither
                // subscribed nor pending and sends a fresh request. For a pending observer the
                // buffer becomes exactly [Unsubscribe, Subscribe], discarding stale actions. An
                // observer that is neither pending nor subscribed, or one whose buffer ends in
                // Unsubscribe, goes to Fail.
                case ObserverAction.PropertiesChanged:
                    if (subscribedObserversContainsObserver)
                    {
                        #region Observer is already subscribed

                        ExecuteObserverAction(observer, ObserverAction.Unsubscribe);
                        ExecuteObserverAction(observer, ObserverAction.Subscribe);
                        #endregion
                    }
                    else if (pendingObserversContainsObserver &&
                             (pendingObservers.ActionCount(observer) == 0 ||
                              pendingObservers.LastAction(observer) != ObserverAction.Unsubscribe))
                    {
                        #region A pending subscribe action can be overwritten
                        //  1. Called for the second time before the first action could
                        //     processed. In this case pendingObservers.ActionCount(observer) 
                        //     will be > 0 but the last action is subscribe (no 
                        //     unsubscribe action has been enqueued before) -> replace
                        //     all pending actions. We could add an Unsubscribe action
                        //     and overwrite all other actions, but because of old
                        //     other actions may be obsolete and be removed.
                        //  2. PropertiesChanged sent for a pending unsubscribed observer
                        //     no more actions have to be overwritten because subscribe
                        //     is an implicit action for unsubscribe...
                        //
                        // This more complicated logic is needed because between removal
                        // of unsubscribe and perform of subscribe request, new actions
                        // may have been added to pending list but are not able to perform
                        // because they are obsolete after new observer settings
                        // have been performed...

                        
                        pendingObservers.RemoveAllActions(observer);
                        
                        pendingObservers.AddAction(observer, ObserverAction.
                                                   Unsubscribe);
                        pendingObservers.AddAction(observer, ObserverAction.
                                                   Subscribe);
                        #endregion
                    }
                    else
                    {
                        Fail("Invalid observer action for current observer state!");
                    }
                    break;
			}
		}

        /// <summary>
        /// While registration is suspended, only requests for the default subscription server are
        /// held back; a request naming any other server is sent immediately.
        /// </summary>
        private void PerformSubscribeRequest(string subscriptionServer, int requestId,
            DataReference[] dataObjects)
        {
            // A null or empty name means the default server, the same rule the server list's
            // indexer applies.
            bool subscriptionServerIsDefault = subscriptionServer == null || 
                                               subscriptionServer.Length == 0;

            if (! observerRegistrationSuspended || ! subscriptionServerIsDefault)
            {
                this.subscriptionServers[subscriptionServer].
                    SubscribeRequest(requestId, dataObjects);
            }
            else
            {
                queuedSubscribeRequests.Add(new
                    SubscribeRequestContainer(requestId, dataObjects));
            }
        }
        /// <summary>
        /// Same rule for unsubscribes. A deferred unsubscribe has already removed the observer from
        /// subscribedObservers, so updates for it are ignored in the meantime.
        /// </summary>
        private void PerformUnsubscribeRequest(string subscriptionServer, int requestId,
                                                 int subscriptionId)
        {
            bool subscriptionServerIsDefault = subscriptionServer == null || 
                                               subscriptionServer.Length == 0;

            if (! observerRegistrationSuspended || ! subscriptionServerIsDefault)
            {
                this.subscriptionServers[subscriptionServer].
                    UnsubscribeRequest(requestId, subscriptionId);
            }
            else
            {
                queuedUnsubscribeRequests.Add(new
                    UnsubscribeRequestContainer(requestId, subscriptionId));
            }
        }

        /// <summary>
        /// Adds one suspension owned by the manager itself, to be paired with
        /// ResumeObserverRegistration(). The flag is set on every call, whatever counts other
        /// handlers hold.
        /// </summary>
        public void SuspendObserverRegistration()
        {
            // Increment table element
            observerRegistrationSuspendedTable[this] =
                observerRegistrationSuspendedTable[this] + 1;

            observerRegistrationSuspended = true;
        }

        /// <summary>
        /// Any object can hold its own count, created at 1 on first use, so independent callers
        /// cannot end each other's suspension.
        /// </summary>
        public void SuspendObserverRegistration(object handler)
        {
            if (! observerRegistrationSuspendedTable.ContainsKey(handler))
            {
                observerRegistrationSuspendedTable[handler] = 1;
            }
            else
            {
                observerRegistrationSuspendedTable[handler] =
                    observerRegistrationSuspendedTable[handler] + 1;
            }

            observerRegistrationSuspended = true;
        }

        /// <summary>
        /// Gives back one count owned by the manager itself, asserting that one was taken.
        /// </summary>
        public bool ResumeObserverRegistration()
        {
            DbC.Assert(this, observerRegistrationSuspendedTable[this] > 0,
                "ResumeObserverRegistration() called without prior call to " + 
                "SuspendObserverRegistration().");

            return ResumeObserverRegistration(this);
        }

        /// <summary>
        /// Drops one count for the handler, not below zero, and sends the deferred requests once
        /// the total over all handlers reaches zero. Returns true when registration is no longer
        /// suspended. Example: Suspend() and Suspend(h) give {this:1, h:1}. Resume(h) removes h,
        /// leaving a total of 1, and returns false. Resume() then sets this to 0, flushes and
        /// returns true. An unknown handler changes nothing and returns the current state.
        /// </summary>
        public bool ResumeObserverRegistration(object handler)
        {
            if (observerRegistrationSuspendedTable.ContainsKey(handler))
            {
                int refCount = observerRegistrationSuspendedTable[handler];

                refCount--;
                // Only the manager's own entry can sit at 0, because other handlers' entries are
                // removed when they reach zero. The clamp keeps an extra Resume() from driving
                // that entry negative.
                refCount = Math.Max(0, refCount);

                if (refCount > 0)
                {
                    observerRegistrationSuspendedTable[handler] = refCount;
                }
                else
                {
                    // Always keep entry for this if this is supported, there should never
                    // be a time when the default server has no begins nor ends...
                    if (handler == this)
                    {
                        observerRegistrationSuspendedTable[handler] = refCount;
                    }
                    else
                    {
                        observerRegistrationSuspendedTable.Remove(handler);
                    }
                
                    // Check if all suspend calls are closed
                    if (ObserverRegistrationSuspendedCount == 0)
                    {
                        // Reached only when this handler's count just hit zero; while other
                        // handlers still hold counts, suspension continues.
                        ForceResumeObserverRegistration();
                    }
                }
            }

            return ! observerRegistrationSuspended;
        }

        /// <summary>
        /// Ends every suspension at once and resets the table to the manager's own zero entry. All
        /// deferred subscribes and unsubscribes then go to the default subscription server in one
        /// ExecuteMultipleRequest, and ExecuteMultipleResponse splits the answer up again. The
        /// deferred items keep the request ids that were queued when they were created.
        /// </summary>
        private void ForceResumeObserverRegistration()
        {
            observerRegistrationSuspendedTable.Clear();
            observerRegistrationSuspendedTable[this] = 0;
				
            // No batch is sent when nothing was deferred. The arrays are copied by ToArray before
            // the lists are cleared.
            if (queuedSubscribeRequests.Count > 0 || queuedUnsubscribeRequests.Count > 0)
            {
                subscriptionServers.DefaultServer.ExecuteMultipleRequest(
                    815,
                    queuedSubscribeRequests.ToArray(), 
                    queuedUnsubscribeRequests.ToArray());

                queuedSubscribeRequests.Clear();
                queuedUnsubscribeRequests.Clear();
            }

            // Cleared after the batch went out, so requests issued from here on are sent directly.
            observerRegistrationSuspended = false;
        }


        /// <summary>
        /// Sum over all handlers, the manager's own count included; zero means no Suspend call is
        /// outstanding.
        /// </summary>
        [Browsable(false)]
        public int ObserverRegistrationSuspendedCount
        {
            get
            {
                int count = 0;
                foreach (int refCount in observerRegistrationSuspendedTable.Values)
                {
                    count += refCount;
                }

                return count;
            }
        }

        /// <summary>
        /// Count for one handler, or 0 if it holds none; passing the manager itself gives its own
        /// count.
        /// </summary>
        public int GetObserverRegistrationSuspendedCount(object handler)
        {
            int value;
            if (observerRegistrationSuspendedTable.TryGetValue(handler, out value))
            {
                return value;
            }

            return 0;
        }
        
        #endregion

        #region Data Access

        #region Read Single Data Object

        /// <summary>
        /// Resolves the path, wraps it with the caller's client reference and reads it from the
        /// server the path names; a null or empty name means the default server.
        /// </summary>
        public void Read(int clientReference, DataPath parameter,
                     ReadCompleteNotificationDelegate readCompleteNotification)
        {
            Read(parameter.Server, new DataReference(ResolveDataPath(parameter).GetDataObjectReferenceValue(), 
                                                     clientReference), 
                                                     readCompleteNotification);
        }


        /// <summary>
        /// Reads several paths in one request. All of them must name the same server, and client
        /// references count up from clientReferenceOffset; for example, offset 100 with three paths
        /// gives 100, 101 and 102. An empty list leaves server null and sends an empty request to
        /// the default server.
        /// </summary>
        public void Read(int clientReferenceOffset, IList<DataPath> parameters,
                         ReadCompleteNotificationDelegate readCompleteNotification)
        {
            DbC.RequireParameterNotNull(this, parameters);

            DataReference[] dataObjects = new DataReference[parameters.Count];
            string server = null;

            for (int i = 0; i < parameters.Count; i++)
            {
                // The first parameter fixes the server, and every later one is checked against it.
                if (server == null)
                {
                    server = parameters[i].Server;
                }
                else
                {
                    DbC.Require(this, parameters[i].Server == server,
                                "All parameters have to be located on same server!");
                }

                dataObjects[i] = new
                    DataReference(ResolveDataPath(parameters[i]).GetDataObjectReferenceValue(),
                                  clientReferenceOffset + i);
            }
			Read(server, dataObjects, readCompleteNotification);
        }

        /// <summary>
        /// Overloads without a server end in Read(DataReference[], ...), which uses the default
        /// data access server.
        /// </summary>
        public void Read(int clientReference, DataObjectReferenceValue dataObject,
                     ReadCompleteNotificationDelegate readCompleteNotification)
        {
            Read(new DataReference(dataObject, clientReference), readCompleteNotification);
        }

        public void Read(string server,
                         int clientReference, DataObjectReferenceValue dataObject,
                     ReadCompleteNotificationDelegate readCompleteNotification)
        {
            Read(server, new DataReference(dataObject, clientReference), readCompleteNotification);
        }

        /// <summary>
        /// Wraps the single reference in a one-element array, so the completion delegate receives a
        /// response for that array.
        /// </summary>
        public void Read(DataReference readDataObject,
                     ReadCompleteNotificationDelegate readCompleteNotification)
        {
            DataReference[] readDataObjects = { readDataObject };

            Read(readDataObjects, readCompleteNotification);
        }


        public void Read(string server,
                         DataReference readDataObject,
                     ReadCompleteNotificationDelegate readCompleteNotification)
        {
            DataReference[] readDataObjects = { readDataObject };

            Read(server, readDataObjects, readCompleteNotification);
        }

        #endregion Read Single Data Object

        #region Read Multiple Data Objects


        /// <summary>
        /// Queues a QueuedReadRequest with the references and the delegate, then asks the default
        /// data access server. ReadDataObjectsResponse later finds the entry by request id and
        /// calls the delegate.
        /// </summary>
        public void Read(DataReference[] readDataObjects,
                         ReadCompleteNotificationDelegate
                             readCompleteNotification)
        {
            LogTrace.Method.Enter(
                this, "Read", readDataObjects, readCompleteNotification);

            DbC.Require(
                this, ServiceActivated,
                "Can't execute function before services are activated!");

            RequestQueue.Add(
                new QueuedReadRequest(
                    this.NewRequestId, 
                    readDataObjects, readCompleteNotification));


            dataAccessServers.DefaultServer.ReadDataObjectsRequest(
                CurrentRequestId, readDataObjects);
        }

        /// <summary>
        /// Named-server variant. A null or empty name selects the default server, and a name that
        /// was never registered yields null from the server list.
        /// </summary>
        public void Read(string server, DataReference[] readDataObjects,
                         ReadCompleteNotificationDelegate
                             readCompleteNotification)
        {
            LogTrace.Method.Enter(
                this, "Read", server, readDataObjects, readCompleteNotification);

            DbC.Require(
                this, ServiceActivated,
                "Can't execute function before services are activated!");

            RequestQueue.Add(
                new QueuedReadRequest(
                    this.NewRequestId, 
                    readDataObjects, readCompleteNotification));


            dataAccessServers[server].ReadDataObjectsRequest(
                CurrentRequestId, readDataObjects);
        }
        #endregion

        #region Write Single Data Object

        /// <summary>
        /// Same routing as the path-based Read: the resolved path, the caller's client reference
        /// and the value go to the server named by the path.
        /// </summary>
        public void Write(int clientReference, 
                          DataPath parameter,
                          CoDIAValue value,
                          WriteCompleteNotificationDelegate writeCompleteNotification)
        {
            Write(parameter.Server, 
                  new WriteRequestData(
                            ResolveDataPath(parameter).GetDataObjectReferenceValue(), 
                            clientReference, value), 
                  writeCompleteNotification);
        }

        public void Write(int clientReference, DataObjectReferenceValue dataObject,
                     CoDIAValue value,
                     WriteCompleteNotificationDelegate writeCompleteNotification)
        {
            Write(new WriteRequestData(dataObject,
                                       clientReference, value),
                  writeCompleteNotification);
        }

        public void Write(string server,
                          int clientReference, DataObjectReferenceValue dataObject,
                     CoDIAValue value,
                     WriteCompleteNotificationDelegate writeCompleteNotification)
        {
            Write(server, 
                  new WriteRequestData(dataObject, clientReference, value), 
                  writeCompleteNotification);
        }

        public void Write(WriteRequestData writeDataObject,
                     WriteCompleteNotificationDelegate writeCompleteNotification)
        {
            WriteRequestData[] writeDataObjects = { writeDataObject };

            Write(writeDataObjects, writeCompleteNotification);
        }


        public void Write(string server,
                          WriteRequestData writeDataObject,
                          WriteCompleteNotificationDelegate writeCompleteNotification)
        {
            WriteRequestData[] writeDataObjects = { writeDataObject };

            Write(server, writeDataObjects, writeCompleteNotification);
        }

        #endregion Write Single Data Object

        #region Write Multiple Data Objects

        /// <summary>
        /// Queues a QueuedWriteRequest and sends the data to the default data access server;
        /// WriteDataObjectsResponse later passes the result to writeCompleteNotification.
        /// </summary>
        public void Write(
             WriteRequestData[] writeDataObjects, 
             WriteCompleteNotificationDelegate writeCompleteNotification)
        {
            LogTrace.Method.Enter(this, "Write",
                writeDataObjects, 
                writeCompleteNotification);

            DbC.Require(this, ServiceActivated,
                "Can't execute function before services are activated!");

            RequestQueue.Add(new QueuedWriteRequest(NewRequestId, 
                writeDataObjects, writeCompleteNotification));

            dataAccessServers.DefaultServer.WriteDataObjectsRequest(CurrentRequestId, 
                writeDataObjects);
        }

            
        /// <summary>
        /// Named-server variant; a null or empty name selects the default server.
        /// </summary>
        public void Write(string server, 
             WriteRequestData[] writeDataObjects, 
             WriteCompleteNotificationDelegate writeCompleteNotification)
        {
            LogTrace.Method.Enter(this, "Write", server,
                writeDataObjects, 
                writeCompleteNotification);

            DbC.Require(this, ServiceActivated,
                "Can't execute function before services are activated!");

            RequestQueue.Add(new QueuedWriteRequest(NewRequestId, 
                writeDataObjects, writeCompleteNotification));

            dataAccessServers[server].WriteDataObjectsRequest(CurrentRequestId, 
                writeDataObjects);
        }
        #endregion

        #region Session Control

        /// <summary>
        /// Overloads without a server pass null, which selects DefaultServer directly below.
        /// Overloads without a delegate pass null, so the response only consumes the queued
        /// request.
        /// </summary>
        public void SetAccessMode(DataAccessMode dataAccessMode)
        {
            SetAccessMode(dataAccessMode, null, null);
        }

        public void SetAccessMode(DataAccessMode dataAccessMode,
                                  SessionActionCompleteNotificationDelegate
                                                        actionCompleteNotification)
        {
            SetAccessMode(dataAccessMode, null, actionCompleteNotification);
        }

        public void SetAccessMode(DataAccessMode dataAccessMode, string server)
        {
            SetAccessMode(dataAccessMode, server, null);
        }

        /// <summary>
        /// Queued with SessionAction.None, the value SetAccessModeResponse asserts.
        /// </summary>
        public void SetAccessMode(DataAccessMode dataAccessMode, string server,
                                  SessionActionCompleteNotificationDelegate
                                                 actionCompleteNotification)
        {
            LogTrace.Method.Enter(this, "SetAccessMode", server, dataAccessMode.ToString());

            DbC.Require(this, ServiceActivated,
                        "Can't execute function before services are activated!");

            RequestQueue.Add(new QueuedSessionControlRequest(this.NewRequestId,
                                                    SessionAction.None, actionCompleteNotification));

            // An empty server name skips this branch but still reaches the default server through
            // the list's indexer.
            if (server == null)
            {
                dataAccessServers.DefaultServer.SetAccessModeRequest(CurrentRequestId, dataAccessMode);
            }
            else
            {
                dataAccessServers[server].SetAccessModeRequest(CurrentRequestId, dataAccessMode);
            }
        }
        public void Commit()
        {
            Commit(null, null);
        }

        public void Commit(SessionActionCompleteNotificationDelegate
                                                actionCompleteNotification)
        {
            Commit(null, actionCompleteNotification);
        }

        public void Commit(string server)
        {
            Commit(server, null);
        }

        /// <summary>
        /// Queued as SessionAction.Apply, the value CommitResponse asserts; a null server goes
        /// straight to DefaultServer.
        /// </summary>
        public void Commit(string server,
                      SessionActionCompleteNotificationDelegate
                                             actionCompleteNotification)
        {
            LogTrace.Method.Enter(this, "Commit", server);

            DbC.Require(this, ServiceActivated,
                        "Can't execute function before services are activated!");

            RequestQueue.Add(new QueuedSessionControlRequest(this.NewRequestId,
                                                    SessionAction.Apply, actionCompleteNotification));

            if (server == null)
            {
                dataAccessServers.DefaultServer.CommitRequest(CurrentRequestId);
            }
            else
            {
                dataAccessServers[server].CommitRequest(CurrentRequestId);
            }
        }
        public void Rollback()
        {
            Rollback(null, null);
        }

        public void Rollback(SessionActionCompleteNotificationDelegate
                                                actionCompleteNotification)
        {
            Rollback(null, actionCompleteNotification);
        }

        public void Rollback(string server)
        {
            Rollback(server, null);
        }

        /// <summary>
        /// Queued as SessionAction.Revert, the value RollbackResponse asserts.
        /// </summary>
        public void Rollback(string server,
                      SessionActionCompleteNotificationDelegate
                                             actionCompleteNotification)
        {
            LogTrace.Method.Enter(this, "Rollback", server, actionCompleteNotification);

            DbC.Require(this, ServiceActivated,
                        "Can't execute function before services are activated!");

            RequestQueue.Add(new QueuedSessionControlRequest(this.NewRequestId,
                                                    SessionAction.Revert, actionCompleteNotification));

            if (server == null)
            {
                dataAccessServers.DefaultServer.RollbackRequest(CurrentRequestId);
            }
            else
            {
                dataAccessServers[server].RollbackRequest(CurrentRequestId);
            }
        }
        public void Freeze()
        {
            Freeze(null, null);
        }

        public void Freeze(SessionActionCompleteNotificationDelegate
                                                actionCompleteNotification)
        {
            Freeze(null, actionCompleteNotification);
        }

        public void Freeze(string server)
        {
            Freeze(server, null);
        }

        /// <summary>
        /// Queued as SessionAction.Freeze, the value FreezeResponse asserts.
        /// </summary>
        public void Freeze(string server,
                      SessionActionCompleteNotificationDelegate
                                             actionCompleteNotification)
        {
            LogTrace.Method.Enter(this, "Freeze", server, actionCompleteNotification);

            DbC.Require(this, ServiceActivated,
                        "Can't execute function before services are activated!");

            RequestQueue.Add(new QueuedSessionControlRequest(this.NewRequestId,
                                                    SessionAction.Freeze, actionCompleteNotification));

            if (server == null)
            {
                dataAccessServers.DefaultServer.FreezeRequest(CurrentRequestId);
            }
            else
            {
                dataAccessServers[server].FreezeRequest(CurrentRequestId);
            }
        }
        #endregion

        #region public helper functions
        /// <summary>
        /// Turns on Trace output for one observer in ExecuteObserverAction, SubscribeResponse,
        /// PublishResponse and PublishNotification. Adding the same observer twice has no extra
        /// effect.
        /// </summary>
        public void TraceObserver(Observer observer)
        {
            if (tracedObservers == null)
            {
                tracedObservers = new List<Observer>();
            }
            if (!tracedObservers.Contains(observer))
            {
                tracedObservers.Add(observer);
            }
        }

        /// <summary>
        /// Stops tracing one observer. When the last one is removed, the list is dropped again so
        /// the trace checks stop at the null test.
        /// </summary>
        public void UntraceObserver(Observer observer)
        {
            if (tracedObservers == null)
            {
                return;
            }
            tracedObservers.Remove(observer);
            if (tracedObservers.Count == 0)
            {
                tracedObservers = null;
            }
        }
        #endregion

        #region private helper

        /// <summary>
        /// With a resolver set, the path's resolved string is passed to DetermineDataPath and its
        /// result is used; otherwise the path comes back unchanged. Callers take
        /// GetDataObjectReferenceValue from whichever path is returned.
        /// </summary>
        private DataPath ResolveDataPath(DataPath dataPath)
        {
            if (dataPathResolver != null)
            {
                return dataPathResolver.DetermineDataPath(dataPath.GetResolvedPath());
            }

            return dataPath;
        }
        

        #endregion

        #endregion

        #region Nested types

        /// <summary>
        /// Pending observers with their buffered follow-up actions, kept in arrival order. An
        /// observer that is a key has a subscribe in flight even when its list is empty, and
        /// Count() counts observers, not actions. ActionCount, LastAction, RemoveAction,
        /// RemoveActionsUntil, RemoveAllActions and GetActionEnumerator index the dictionary
        /// directly and throw KeyNotFoundException for an observer that is not pending.
        /// </summary>
        private class ObserverActionList
        {
            #region Attributes

            private Dictionary<Observer, List<ObserverAction>> observers;

            #endregion

            #region Constructor

            public ObserverActionList()
            {
                observers = new Dictionary<Observer, List<ObserverAction>>();
            }

            #endregion

            #region Indexer

            /// <summary>
            /// Returns the live action list, so changes made through it change the buffer; returns
            /// null for an observer that is not pending.
            /// </summary>
            public IList<ObserverAction> this[Observer observer]
            {
                get
                {
                    List<ObserverAction> actions;
                    if (observers.TryGetValue(observer, out actions))
                    {
                        return actions;
                    }

                    return null;
                }
            }

            #endregion

            #region Public

            public int Count()
            {
                return observers.Count;
            }

            public int ActionCount(Observer observer)
            {
                return observers[observer].Count;
            }

            /// <summary>
            /// Throws ArgumentOutOfRangeException on an empty list, which is why callers test
            /// ActionCount first.
            /// </summary>
            public ObserverAction LastAction(Observer observer)
            {
                List<ObserverAction> actions = observers[observer];

                return actions[actions.Count - 1];
            }

            /// <summary>
            /// Starts a pending entry with no actions; Dictionary.Add throws ArgumentException if
            /// the observer is already pending.
            /// </summary>
            public void Add(Observer observer)
            {
                observers.Add(observer, new List<ObserverAction>());
            }

            /// <summary>
            /// Appends the action and creates the entry when it is missing, so buffering an action
            /// also marks the observer as pending.
            /// </summary>
            public void AddAction(Observer observer, ObserverAction action)
            {
                List<ObserverAction> actions;
                if (!observers.TryGetValue(observer, out actions))
                {
                    actions = new List<ObserverAction>();
                    observers.Add(observer, actions);
                }

                actions.Add(action);
            }

            public bool Contains(Observer observer)
            {
                return observers.ContainsKey(observer);
            }

            public bool ContainsAction(Observer observer, ObserverAction action)
            {
                List<ObserverAction> actions;
                return observers.TryGetValue(observer, out actions) &&
                       actions.Contains(action);
            }

            public void Remove(Observer observer)
            {
                observers.Remove(observer);
            }

            public void RemoveAction(Observer observer, ObserverAction action)
            {
                observers[observer].Remove(action);
            }

            /// <summary>
            /// Removes actions from the front up to and including the first occurrence of the given
            /// action; for example, [RefreshRequired, Unsubscribe, Subscribe] until Unsubscribe
            /// leaves [Subscribe]. Without a match the list ends up empty, but the observer stays
            /// pending.
            /// </summary>
            public void RemoveActionsUntil(Observer observer, ObserverAction action)
            {
                List<ObserverAction> actions = observers[observer];
                while (actions.Count > 0)
                {
                    if (actions[0] == action)
                    {
                        actions.RemoveAt(0);
                        return;
                    }

                    actions.RemoveAt(0);
                }
            }

            /// <summary>
            /// Empties the buffer but keeps the observer pending.
            /// </summary>
            public void RemoveAllActions(Observer observer)
            {
                observers[observer].Clear();
            }

            /// <summary>
            /// The enumerator wraps the list object itself, not a copy, so it stays usable after
            /// the observer is removed from this collection.
            /// </summary>
            public ObserverActionEnumerator GetActionEnumerator(Observer observer)
            {
                return new ObserverActionEnumerator(observers[observer]);
            }
            #endregion

            #region Nested type ObserverActionEmumerator

            /// <summary>
            /// Walks an action list by index with no version check, so items appended during the
            /// walk are visited too. After passing the end, MoveNext returns to the start position,
            /// which allows another pass without Reset.
            /// </summary>
            public class ObserverActionEnumerator: System.Collections.IEnumerator
            {
                #region Attribute and Constructor

                private IList<ObserverAction> actionList;
                private int position = -1;

                public ObserverActionEnumerator(IList<ObserverAction> actionList)
                {
                    this.actionList = actionList;
                }

                #endregion Constructor

                #region IEnumerator Members

                public bool MoveNext()
                {
                    position++;
                    if (position < actionList.Count)
                    {
                        return true;
                    }

                    position = -1;
                    return false;
                }

                public void Reset()
                {
                    position = -1;
                }

                /// <summary>
                /// Current is null before the first MoveNext and after the end; CurrentAction has
                /// no such guard and throws ArgumentOutOfRangeException in those positions.
                /// </summary>
                public object Current
                {
                    get
                    {
                        if (position >= 0)
                        {
                            return actionList[position];
                        }

                        return null;
                    }
                }

                public ObserverAction CurrentAction
                {
                    get
                    {
                        return actionList[position];
                    }
                }
                #endregion
            }
            #endregion
        }

        #region Internal request types
        /// <summary>
        /// RequestQueue entry for SetAccessMode, Freeze, Commit and Rollback. As in the other
        /// queued request types, the static Type field is what the response handlers pass to
        /// ExtractAndCheckRequest to name the kind of entry they expect.
        /// </summary>
        private class QueuedSessionControlRequest: QueuedRequest
        {
            public static Type Type = typeof(QueuedSessionControlRequest);

            #region Attributes
            private SessionAction sessionAction;
            private SessionActionCompleteNotificationDelegate
                                        actionCompleteNotification;

            public SessionActionCompleteNotificationDelegate ActionCompleteNotification
            {
                get { return this.actionCompleteNotification; }
            }
            public SessionAction SessionAction
            {
                get { return this.sessionAction; }
            }
            #endregion

            public QueuedSessionControlRequest(int requestId,
                                               SessionAction sessionAction, 
                                               SessionActionCompleteNotificationDelegate
                                                actionCompleteNotification) : base(requestId)
            {
                this.sessionAction = sessionAction;
                this.actionCompleteNotification = actionCompleteNotification;
            }
        }

        /// <summary>
        /// Keeps the requested references and the completion delegate until ReadDataObjectsResponse
        /// consumes the entry.
        /// </summary>
        private class QueuedReadRequest : QueuedRequest
        {
            public static Type Type = typeof(QueuedReadRequest);

            #region Attributes

            private DataReference[] readDataObjects;
            private ReadCompleteNotificationDelegate readCompleteNotification;

            public DataReference[] ReadDataObjects
            {
                get { return this.readDataObjects; }
            }

            public ReadCompleteNotificationDelegate ReadCompleteNotification
            {
                get { return this.readCompleteNotification; }
            }
            #endregion

            public QueuedReadRequest(int requestId, 
                                     DataReference[] readDataObjects,
                                     ReadCompleteNotificationDelegate readCompleteNotification)
                : base(requestId)
            {

                this.readDataObjects = readDataObjects;
                this.readCompleteNotification = readCompleteNotification;
            }
        }

        /// <summary>
        /// Keeps the written data and the completion delegate until WriteDataObjectsResponse
        /// consumes the entry.
        /// </summary>
        private class QueuedWriteRequest : QueuedRequest
        {
            public static Type Type = typeof(QueuedWriteRequest);

            #region Attributes

            private WriteRequestData[] writeDataObjects;
            private WriteCompleteNotificationDelegate writeCompleteNotification;

            public WriteCompleteNotificationDelegate WriteCompleteNotification
            {
                get { return this.writeCompleteNotification; }
                set { this.writeCompleteNotification = value; }
            }

            public WriteRequestData[] WriteDataObjects
            {
                get { return this.writeDataObjects; }
                set { this.writeDataObjects = value; }
            }
            #endregion

            public QueuedWriteRequest(int requestId, 
                                      WriteRequestData[] writeDataObjects,
                                      WriteCompleteNotificationDelegate writeCompleteNotification)
             : base(requestId)
            {

                this.writeDataObjects = writeDataObjects;
                this.writeCompleteNotification = writeCompleteNotification;
            }
        }

        /// <summary>
        /// Ties a request id to the observer and the action that produced it;
        /// ExtractAndCheckObserverResponse compares that action with the kind of response received.
        /// </summary>
        private class QueuedObserverRequest : QueuedRequest
        {
            public static Type Type = typeof(QueuedObserverRequest);

            #region Attributes
            private Observer observer;
            private ObserverAction observerAction;

            public Observer Observer
            {
                get { return this.observer; } 
            }

            public ObserverAction ObserverAction
            {
                get { return this.observerAction; }
            }
        #endregion

            public QueuedObserverRequest(
                int requestId, Observer observer, ObserverAction observerAction) : base(requestId)
            {
                this.observer = observer;
                this.observerAction = observerAction;
            }
        }
        #endregion
        #region Class BaseSubscriptionServerList

        /// <summary>
        /// Subscription servers by symbolic name, held in a ListDictionary. A null name is stored
        /// as the empty string, and the server under that name becomes DefaultServer. The indexer
        /// returns DefaultServer for a null or empty name and null for a name never added.
        /// Duplicate names are asserted against.
        /// </summary>
        private class BaseSubscriptionServerList
        {
            private ListDictionary serverList =
                    new ListDictionary();

            private IExtendedBaseSubscriptionServer defaultServer;

            public int Count { get { return this.serverList.Count; }}

            public IExtendedBaseSubscriptionServer DefaultServer { get { return this.defaultServer; }}

            public IExtendedBaseSubscriptionServer this[string symbolicName]
            {
                get 
                { 
                    if (symbolicName == null || symbolicName.Length == 0)
                    {
                        return this.defaultServer;
                    }

                    return (IExtendedBaseSubscriptionServer)this.serverList[symbolicName];
                }
            }

            public void Add(string symbolicName,
                            IExtendedBaseSubscriptionServer baseSubscriptionServer)
            {
                if (symbolicName == null) { symbolicName = String.Empty; }
                DbC.RequireParameterNotNull(this, baseSubscriptionServer);
                
                DbC.Assert(this, !this.serverList.Contains(symbolicName), 
                    "A server of the same type and symbolic name is already present in list!");

                // Only the empty name sets DefaultServer; a server under any other name can be
                // reached only by that name.
                if (symbolicName.Length == 0) { this.defaultServer = baseSubscriptionServer; }
                this.serverList.Add(symbolicName, baseSubscriptionServer);
            }

            public bool Contains(string symbolicName)
            {
                if (symbolicName == null) { symbolicName = String.Empty; }
                
                return this.serverList.Contains(symbolicName);
            }
        }
        #endregion

        #region class DataAccessServerList

        /// <summary>
        /// Same naming and default-server scheme for data access servers.
        /// </summary>
        private class DataAccessServerList
        {
            private ListDictionary serverList =
                    new ListDictionary();

            private IDataAccessServer defaultServer;

            public int Count { get { return this.serverList.Count; }}

            public IDataAccessServer DefaultServer { get { return this.defaultServer; }}

            public IDataAccessServer this[string symbolicName]
            {
                get 
                { 
                    if (symbolicName == null || symbolicName.Length == 0)
                    {
                        return this.defaultServer;
                    }

                    return (IDataAccessServer)this.serverList[symbolicName];
                }
            }

            public void Add(string symbolicName,
                            IDataAccessServer dataAccessServer)
            {
                if (symbolicName == null) { symbolicName = String.Empty; }
                DbC.RequireParameterNotNull(this, dataAccessServer);
                
                DbC.Assert(this, !this.serverList.Contains(symbolicName), 
                    "A server of the same type and symbolic name is already present in list!");

                if (symbolicName.Length == 0) { this.defaultServer = dataAccessServer; }
                this.serverList.Add(symbolicName, dataAccessServer);
            }

            public bool Contains(string symbolicName)
            {
                if (symbolicName == null) { symbolicName = String.Empty; }
                
                return this.serverList.Contains(symbolicName);
            }
        }

        #endregion
        #endregion

        #region Helper delegates

        /// <summary>
        /// Signatures matching the public response and notification methods, used to re-post those
        /// methods to the parent form with CustomBeginInvoke when the caller is not on its thread.
        /// </summary>
        private delegate void CommitResponseDelegate(int RequestId, CoDIAException Result);
        private delegate void ExecuteMultipleResponseDelegate(
            int RequestId, CoDIAException Result,
            SubscribeResponseContainer[] SubscribeResponses, 
            UnsubscribeResponseContainer[] UnsubscribeResponses);

        private delegate void FreezeResponseDelegate(int RequestId, CoDIAException Result);

        private delegate void PublishNotificationDelegate(PublishNotificationData[] Data);

        private delegate void PublishResponseDelegate(int RequestId, CoDIAException Result,
                              PublishNotificationData[] Data);

        private delegate void ReadDataObjectResponseDelegate(
            int RequestId, CoDIAException Result, ReadResponseData[] DataObject);

        private delegate void RollbackResponseDelegate(int RequestId, CoDIAException Result);

        private delegate void SetAccessModeResponseDelegate(int RequestId, CoDIAException Result);

        private delegate void SubscribeResponseDelegate
            (int RequestId, CoDIAException Result, int[] ClientRefId, int NewSubscriptionId);

        private delegate void UnsubscribeResponseDelegate(int RequestId, CoDIAException Result);

        private delegate void WriteDataObjectResponseDelegate(
            int RequestId, CoDIAException Result, int[] ClientRefId);


        #endregion
	}
}
