using System;
using System.ComponentModel;
using PrireLin.Frameworks.GUIBase.BaseControls;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using System.Windows.Forms;
using System.ComponentModel.Design;
using PrireLin.Services.Infrastructure;

namespace PrireLin.Frameworks.GUIBase.ServiceSupport
{
	/// <summary>
	/// A base class for components used in ServiceGUIs. Takes care about common aspects.
	/// </summary>
    [ToolboxItem(false)]
    public abstract class GuiServiceComponent : Component
    {
		// Design-time support
		//
		/// <summary>
        /// Gets or sets the Form which is the parent of the service support component.
        /// </summary>
        /// <value>The Form which is the parent of the service support component.</value>
		[DefaultValue(null)]
		public Control Parent
		{
			// At design time the parent is taken lazily from the designer's root component when
			// none is set.
			get 
			{
				if (parent == null && DesignMode)
				{
					// Try to get designer loaded root object
					IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (host != null)
						parent = host.RootComponent as Control;
				}
				return parent;
			}
			set
			{
				// At run time the parent may be set once; setting it to another control afterwards
				// is reported as a fatal error, and setting the same control again is allowed.
				if (!DesignMode)
				{
					if (parent != null && parent != value)
					{
						Fail("Setting 'Parent' property at runtime is not allowed.");
					}
					else
					{
						parent = value;
					}
				}
			}
		}

		/// <summary>
        /// Gets the request queue.
        /// </summary>
        /// <value>The request queue.</value>
		[Browsable(false)]
        protected RequestQueue RequestQueue
        {
            get { return requestQueue; }
        }

		/// <summary>
        /// Gets the current request id.
        /// </summary>
        /// <value>The current request id.</value>
		[Browsable(false)]
		protected int CurrentRequestId
		{
			get	{return requestIdCounter; }
		}

		/// <summary>
        /// Gets a new unique request id.
        /// </summary>
        /// <value>A new unique request id.</value>
		[Browsable(false)]
		protected int NewRequestId
		{
			// Pre-increment, so the first id handed out is 1 and CurrentRequestId returns the last
			// id handed out (0 before any).
			get { return ++requestIdCounter; }
		}

		/// <summary>
		/// Used to marshal the activation of the service to the GUI thread.
		/// </summary>
		public delegate void ActivateServiceDelegate(IModuleFailureClient systemFailureClient);

		/// <summary>
		/// Is TRUE, if Service was activated succesfully.
		/// </summary>
		[Browsable(false)]
		public bool ServiceActivated
		{
			get {return serviceActivated;}
		}

		/// <summary>
		/// Is TRUE, if Service was terminated succesfully.
		/// </summary>
		[Browsable(false)]
		public bool ServiceTerminated
		{
			get {return this.serviceTerminated;}
		}

		/// <summary>
		/// Is TRUE, if Service is currently shuting down
		/// </summary>
		[Browsable(false)]
		public bool ServiceDeactivating
		{
			// Deactivation is in progress from the moment DeactivateService stores the callback
			// until termination is flagged.
			get {return deactivationFinishedDelegate != null && !serviceTerminated;}
		}

		
		/// <summary>
		/// Activates the Service (and with it the component) and prepares all parameter and methods.
		/// </summary>
		/// <param name="systemFailureClient"></param>
		public void ActivateService(IModuleFailureClient systemFailureClient)
		{
			LogTrace.Method.Enter(this, "ActivateService");
			// Calls from other threads re-post themselves onto the GUI thread and return at once;
			// the work then runs asynchronously. Parent must be a BaseForm for this cast.
			if (Parent.InvokeRequired)
			{
				LogTrace.Method.Invoke(this, "ActivateService");
				((BaseForm)Parent).CustomBeginInvoke(new ActivateServiceDelegate(this.ActivateService),new object[]{systemFailureClient});
				// while exiting here, this method is finished correctly, but all further actions will be done within the other thread
				return;
			}

			this.sysFailureClient = systemFailureClient;

			OnActivateService();

			// Set only after OnActivateService returns, so an exception there leaves the service
			// marked as not activated.
			serviceActivated = true;

			LogTrace.Trace(this, "Service Activation completed...");
		}

		/// <summary>
		/// Called at the end of ActivateService() to verify or initialize the service specific variables.
		/// </summary>
		protected virtual void OnActivateService()
		{
		}

		/// <summary>
		/// Starts the termination of the service. A ServiceTerminatedDelegate is given with the parameters "CoDIAException".
		/// Will determine if no active transactions running. Uses the OnDeactivateService to implement a customized termination.
		/// </summary>
		/// <param name="deactivationFinishedDelegate">The terminated delegate.</param>
		public void DeactivateService(DeactivateServiceFinishedDelegate deactivationFinishedDelegate)
		{
			LogTrace.Method.Enter(this, "DeactivateService", deactivationFinishedDelegate);
			if (Parent.InvokeRequired)
			{
				LogTrace.Method.Invoke(this, "DeactivateService", deactivationFinishedDelegate);
				((BaseForm)Parent).CustomBeginInvoke(
					new DeactivateServiceDelegate(this.DeactivateService),
					new object[]{deactivationFinishedDelegate});
				return;
			}
			
			// The callback is stored before OnDeactivateService so an override that finishes later
			// can complete through DeactivateServiceFinished.
			this.deactivationFinishedDelegate = deactivationFinishedDelegate;

			bool finished = true;

			this.OnDeactivateService(ref finished);

			if (finished)
			{
				DeactivateServiceFinished();
			}
			else
			{
				LogTrace.Trace(this, "Deactivating Service is delayed because final actions have to be performed");
			}
		}

		/// <summary>
		/// Called by DeactivateService the signal the service has finally finished and may be terminated.
		/// </summary>
		protected void DeactivateServiceFinished()
		{
			serviceActivated = false;
			
			// With open requests the final callback waits for the request queue's Empty event; the
			// success callback is invoked either now or then.
			if (requestQueue.Count == 0)
			{
                LogTrace.Trace(this, "Service Deactivation finished.");
				
				serviceTerminated = true;

				// The callback is cleared after the call so ServiceDeactivating becomes false.
				deactivationFinishedDelegate(CoDIAException.Success);
				deactivationFinishedDelegate = null;
			}
			else
			{
				LogTrace.Trace(this, "Deactivating Service waits on the last transactions to be finished");
				requestQueue.Empty += new EventHandler(requestQueue_Empty);
			}
		}

		private void requestQueue_Empty(object sender, EventArgs e)
		{
			LogTrace.Method.Enter(this, "requestQueue_QueueEmpty");
            
			serviceTerminated = true;

			deactivationFinishedDelegate(CoDIAException.Success);
			deactivationFinishedDelegate = null;
		}

		/// <summary>
		/// Called at the end of DeactivateService() to actually terminate the service. If 
		/// <paramref name="deactivationFinished"/> is set to FALSE, DeactivateServiceFinished() has to be
		/// called later to report the termination as finished. 
		/// </summary>
		/// <param name="deactivationFinished">If true, termination has finished immediately. If false, termination is delayed.</param>
		protected virtual void OnDeactivateService(ref bool deactivationFinished)
		{
		}


		/// <summary>
		/// Checks if the GUI-thread is correct. Used before any commands to the GUI-controls are performed.
		/// </summary>
		protected bool IsInvokeRequired
		{
			get
			{
				// Uses the parent's handle if created, otherwise a marshaling control that has
				// one; without either the thread cannot be checked, the error is logged, and false
				// is returned.
				if (parent != null)
				{
					if (parent.IsHandleCreated)
					{
						return parent.InvokeRequired;
					}
					else
					{
						Control marshalingControl = DotNetEnvironment.FindMarshalingControl(parent);

						if (marshalingControl != null && marshalingControl.IsHandleCreated)
						{
							return marshalingControl.InvokeRequired;
						}
					}
				}

				HandleParentHandleNotCreatedError();
				
				return false;
			}
		}

		/// <summary>
		/// Handles the error if the handle of the Forms containing the services component(s) is not created. 
		/// Provides TRACE-entries with more detailed information.
		/// </summary>
		protected void HandleParentHandleNotCreatedError()
		{
			string stackTrace = new System.Diagnostics.StackTrace(true).ToString();

			string msg = "Parent controls handle is not created! Can not synchronize from CoDIA thread to GUI-thread!" + Environment.NewLine + 
						" > Parent=" + (this.parent != null ? this.parent.ToString() : "null") + Environment.NewLine +
						" > ServiceActivated=" + this.serviceActivated.ToString() + Environment.NewLine +
						" > ServiceDeactivating=" + ServiceDeactivating.ToString() + Environment.NewLine +
						" > ServiceTerminated=" + this.serviceTerminated.ToString() + Environment.NewLine +
						" > RequestIdCounter=" + this.requestIdCounter.ToString() + Environment.NewLine +
						" > OpenRequests=" + this.requestQueue.Count.ToString() + Environment.NewLine +
						" > CallStack:" + stackTrace;

			Log.Error(this, msg, null);
		}

		/// <summary>
		/// Determines if the request contains the given request id.
		/// </summary>
		/// <param name="requestId">The request id.</param>
		/// <returns><c>true</c> if the request contains the given request id; otherwise, <c>false</c>.</returns>
		protected bool IsRequestIdInQueue(int requestId)
		{
			return requestQueue.Contains(requestId);
		}

		/// <summary>
		/// Extracts the request object identified by the given request id.
		/// </summary>
		/// <param name="requestId">The request id.</param>
		/// <param name="expectedQueueObjectType">The expected type of the request object.</param>
		/// <returns>The request object or <c>null</c> if the request object was not found.</returns>
		protected QueuedRequest ExtractAndCheckRequest(int requestId, Type expectedQueueObjectType)
		{
			// An unknown id is reported as a fatal error, but execution continues and Cut is still
			// attempted.
			if (!IsRequestIdInQueue(requestId))
			{
				Fail("Got a service response with unknown RequestId!");
			}

			QueuedRequest queuedRequest = requestQueue.Cut(requestId);

			return queuedRequest;
		}

		/// <summary>
		/// Extracts the request object identified by the given request id if the result was successfull <c>CoDIAException.Success</c>.
		/// Cuts the request object otherwise.
		/// </summary>
		/// <param name="requestId">The request id.</param>
		/// <param name="expectedQueueObjectType">The expected type of the request object.</param>
		/// <param name="result">The result.</param>
		/// <returns>The request object if the result was successfull; otherwise <c>null</c>.</returns>
		protected QueuedRequest ExtractAndCheckRequest(int requestId, Type expectedQueueObjectType, CoDIAException result)
		{
			QueuedRequest queuedRequest = ExtractAndCheckRequest(requestId, expectedQueueObjectType);
			
			if (queuedRequest != null)
			{
				// A failed result is reported as fatal and null is returned; the request is
				// removed from the queue either way.
				if (result.IsSuccess())
				{
					return queuedRequest;
				}
				else
				{
					Fail("Got a service response with exception!", result);
				}
			}
			
			return null;
		}

		/// <summary>
		/// Fails the Specified message.
		/// </summary>
		/// <param name="message">The message.</param>
		protected void Fail(string message, Exception inner)
		{
			// Once activated with a failure client, errors go to it; before that they go to the
			// design-by-contract failure handler.
			if (sysFailureClient != null)
			{
				CoDIAException e = new CoDIAException("Fatal error in GUI: \"" + message + "\"", inner);
				this.sysFailureClient.FatalErrorNotification(e);
			}
			else
			{
				DbC.Fail(this, message, inner);
			}
		}

		/// <summary>
		/// Fails the Specified message.
		/// </summary>
		/// <param name="message">The message.</param>
		protected void Fail(string message)
		{
			if (sysFailureClient != null)
			{
				CoDIAException e = new CoDIAException("Fatal error in GUI: \"" + message + "\"");
				this.sysFailureClient.FatalErrorNotification(e);
			}
			else
			{
				DbC.Fail(this, message, null);
			}
		}


		#region private data
        private Control parent;
        private RequestQueue requestQueue = new RequestQueue();
        private bool serviceActivated = false;
        private bool serviceTerminated = false;
        private DeactivateServiceFinishedDelegate deactivationFinishedDelegate = null;
		private int requestIdCounter = 0;
		private IModuleFailureClient sysFailureClient = null;
		#endregion

		#region Windows Form Designer support

        /// <summary>
        /// Initializes a new instance of the <see cref="GuiServiceComponent"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
		public GuiServiceComponent(System.ComponentModel.IContainer container)
        {
			container.Add(this);
			InitializeComponent();
		}
        
		/// <summary>
		/// Initializes a new instance of the <see cref="GuiServiceComponent"/> class.
		/// </summary>
		public GuiServiceComponent()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				components = null;
				
				parent = null;
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
