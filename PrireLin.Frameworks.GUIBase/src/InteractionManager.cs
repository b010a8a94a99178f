namespace PrireLin.Frameworks.GUIBase
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;

	using BrinoLin.Infrastructure;
	using BrinoLin.Infrastructure.DesignByContract;
	using BrinoLin.Infrastructure.Exceptions;
	using BrinoLin.Infrastructure.Localization;
	using BrinoLin.Infrastructure.Logging;
	using BrinoLin.BasicDataTypes;
	using BrinoLin.Services.AbstractService;
	using BrinoLin.Services.Application.UserInteraction.MessagingService;

	using PrireLin.Frameworks.GUIBase.ServiceSupport;
	using PrireLin.Frameworks.GUIBase.BaseControls;
	using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
	using PrireLin.Components.GUI.NativeControls;
	using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
	using PrireLin.Components.GUI.NativeControls.MessageArea;
	using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;


    /// <summary>
    /// Summary description for InteractionManager.
    /// </summary>
	[ToolboxItem(true)]
	public class InteractionManager : GuiServiceComponent, IInteractionManager, ITooltipProvider, IMessageAreaProvider, IProgressInformationProvider, IGuiMessagingClient, IMessagingClient, IAbstractClient, IManagedControlContainer, IManagedSessionController, IManageableControl
	{

		#region class QueuedMessagingRequest

		/// <summary>
		/// 
		/// </summary>
		private class QueuedMessagingRequest : QueuedRequest
		{

			/// <summary>
			/// 
			/// </summary>
			public static Type Type = typeof(QueuedMessagingRequest);


			#region Parameter/Attributes requestType, dialogClosedDelegate

			/// <summary>
			/// 
			/// </summary>
			private DialogClosedEventHandler dialogClosedDelegate;
			/// <summary>
			/// 
			/// </summary>
			public DialogClosedEventHandler DialogClosedDelegate
			{
				// Reads the callback that was stored when the request was queued. It may be null,
				// and the response handlers check for that before calling it.
				get { return this.dialogClosedDelegate; }
				set { this.dialogClosedDelegate = value; }
			}

			#endregion


			/// <summary>
			/// Initializes a new instance of the <see cref="QueuedMessagingRequest"/> class.
			/// </summary>
			/// <param name="requestId"></param>
			/// <param name="dialogClosedDelegate"></param>
			public QueuedMessagingRequest(int requestId, DialogClosedEventHandler dialogClosedDelegate) : base (requestId)
			{
				// A null callback is allowed. The response for this request is then matched and
				// consumed without notifying anyone.
				this.dialogClosedDelegate = dialogClosedDelegate;
			}

		} // QueuedMessagingRequest

		#endregion class QueuedMessagingRequest


		#region class CursorStack

		/// <summary>
		/// 
		/// </summary>
		private class CursorStack
		{

			#region Attributes clients, cursors

			/// <summary>
			/// 
			/// </summary>
			private ArrayList clients = new ArrayList();

			/// <summary>
			/// 
			/// </summary>
			private ArrayList cursors = new ArrayList();

			#endregion


			/// <summary>
			/// 
			/// </summary>
			/// <param name="client"></param>
			/// <param name="cursor"></param>
			public void Add(object client, Cursor cursor)
			{
				// The client is the key that ResetCursor later uses to find this entry, so it must
				// not be null. A null cursor is stored as given.
				DbC.RequireParameterNotNull(this, client);

				// The two lists are parallel and are always added to and removed from together.
				// Index i in clients belongs to index i in cursors.
				this.clients.Add(client);
				this.cursors.Add(cursor);
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="client"></param>
			/// <param name="cursor"></param>
			/// <returns></returns>
			public bool Remove(object client, Cursor cursor)
			{
				DbC.RequireParameterNotNull(this, client);

				// The search runs from the end, so the most recently pushed entry of this client
				// is removed first. A client that pushed twice needs two removals.
				int iMaxIndex = this.clients.Count;
				for (int i = (iMaxIndex - 1); i >= 0; i--)
				{
					// Clients are matched by reference equality. The cursor argument plays no part
					// in the match.
					if (this.clients[i] == client)
					{
						this.clients.RemoveAt(i);
						this.cursors.RemoveAt(i);
						return true;
					}
				}
				// Returns false when the client has no entry. The caller then leaves the visible
				// cursor unchanged.
				return false;
			}

			/// <summary>
			/// 
			/// </summary>
			public void Clear()
			{
				this.clients.Clear();
				this.cursors.Clear();
			}

			/// <summary>
			/// 
			/// </summary>
			/// <returns></returns>
			public Cursor Last()
			{
				// An empty stack yields Cursors.Default, so the last removal always restores the
				// normal cursor.
				if (this.cursors.Count > 0)
				{
					return (Cursor)this.cursors[this.cursors.Count - 1];
				}
				return Cursors.Default;
			}

		} // CursorStack

		#endregion class CursorStack

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;


		#region remote server

		/// <summary>
		/// 
		/// </summary>
		private IMessagingServer messagingServer;

		#endregion remote server


		#region tooltip handling

		/// <summary>
		/// 
		/// </summary>
		private ITooltipManager tooltipManager;

		#endregion tooltip handling


		#region message area handling

		/// <summary>
		/// 
		/// </summary>
		private IMessageAreaProvider messageAreaProvider;

		/// <summary>
		/// 
		/// </summary>
		[DefaultValue(null)]
		public IMessageAreaProvider MessageAreaProvider
		{
			get { return this.messageAreaProvider; }
			set { this.messageAreaProvider = value; }
		}

		#endregion message area handling


		#region progress information-related functionality

		/// <summary>
		/// 
		/// </summary>
		private IProgressInformationProvider progressInformationProvider;

		#endregion progress information


		#region dialog action handling

		/// <summary>
		/// 
		/// </summary>
		private SequenceResultDelegate unmodifySessionCompletedDelegate;

		#endregion dialog action handling

		#region ModalDialogsAllowed related functions

		/// <summary>
		/// 
		/// </summary>
		/// <remarks>
		/// Denotes, whether currently any (messaging-) modal dialogs are
		/// enabled (true) or are forcefully displayed in
		/// a non modal style (false).
		/// </remarks>
		private bool modalDialogsAllowed = true;

		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		public bool ModalDialogsAllowed
		{
			get { return this.modalDialogsAllowed; }
			set
			{
				// Assigning the current value again does nothing, and the change event is not
				// raised in that case.
				if (value != this.modalDialogsAllowed)
				{
					this.modalDialogsAllowed = value;
					// The dialog manager is created lazily. A manager created later takes the
					// current flag in its constructor, so it is only updated here if it already
					// exists.
					if (this.dialogManager != null)
					{
						this.dialogManager.ModalDialogsAllowed = value;
					}
					if (this.ModalDialogsAllowedChangedEvent != null)
					{
						this.ModalDialogsAllowedChangedEvent(this, EventArgs.Empty);
					}
				}
			}
		}

		#endregion 


		#region cached functions

		/// <summary>
		/// 
		/// </summary>
		private EventHandler ModalDialogsAllowedChangedEvent;
		/// <summary>
		/// 
		/// </summary>
		public event EventHandler ModalDialogsAllowedChanged
		{
			add	{ this.ModalDialogsAllowedChangedEvent += value; }
			remove { this.ModalDialogsAllowedChangedEvent -= value; }
		}

		#endregion 


		#region dialog handling

		/// <summary>
		/// 
		/// </summary>
		private ModalDialogManager dialogManager;
		/// <summary>
		/// 
		/// </summary>
		private bool dialogManagerLocalized;
		/// <summary>
		/// 
		/// </summary>
		private DialogClosedEventHandler messageBoxClosedDelegate;
		/// <summary>
		/// 
		/// </summary>
		private CommonDialogClosedEventHandler commonDialogClosedDelegate;
		/// <summary>
		/// 
		/// </summary>
		private CustomDialogClosedEventHandler customDialogClosedDelegate;

		#endregion dialog handling

		#region default/cancel control behaviour

		/// <summary>
		/// 
		/// </summary>
		private IDialogActionExecuter defaultControl;
		/// <summary>
		/// 
		/// </summary>
		private IDialogActionExecuter cancelControl;
		/// <summary>
		/// 
		/// </summary>
		private IDialogActionExecuter cachedDefaultControl;
		/// <summary>
		/// 
		/// </summary>
		private IDialogActionExecuter cachedCancelControl;

		/// <summary>
		/// 
		/// </summary>
		[DefaultValue(null)]
		public IDialogActionExecuter DefaultControl
		{
			get { return this.defaultControl; }
			set
			{
				// While a dialog is redirecting the actions, a new value is held back in the
				// cache. The dialog manager stays the live default control, and the new value
				// becomes active when the dialog closes.
				if (this.cachedDefaultControl != null || (this.dialogManager != null && this.defaultControl == this.dialogManager))
				{
					this.cachedDefaultControl = value;
					return;
				}
				// The previous control is told that it lost the default role before the new one is
				// told that it gained it. This way, at most one control shows itself as the
				// default.
				if (this.defaultControl != null)
				{
					this.defaultControl.NotifyDefault(false);
				}
				this.defaultControl = value;
				if (this.defaultControl != null)
				{
					this.defaultControl.NotifyDefault(true);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		[DefaultValue(null)]
		public IDialogActionExecuter CancelControl
		{
			get { return this.cancelControl; }
			set
			{
				// This works the same way as DefaultControl. While a dialog is shown, the new
				// value waits in the cache until the dialog closes.
				if (this.cachedCancelControl != null || (this.dialogManager != null && this.cancelControl == this.dialogManager))
				{
					this.cachedCancelControl = value;
					return;
				}
				this.cancelControl = value;
			}
		}

		#endregion 


		#region cursor handling

		/// <summary>
		/// 
		/// </summary>
		private CursorStack cursorStack = new CursorStack();

		#endregion cursor handling


		#region Contained components

		/// <summary>
		/// 
		/// </summary>
		private ISessionManager sessionManager;
		/// <summary>
		/// 
		/// </summary>
		private IInformationManager informationManager;
		/// <summary>
		/// 
		/// </summary>
		private IResourceManager resourceManager;
		/// <summary>
		/// 
		/// </summary>
		private IControlManager controlManager;
		/// <summary>
		/// 
		/// </summary>
		private CommandAdapter executeDtmFunctionCommand;

		#endregion

		/// <summary>
		/// 
		/// </summary>
		/// <param name="container"></param>
		public InteractionManager(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);

			// Creates only the designer container. All collaborators are assigned later, through
			// the providers, Initialize and InitializeService.
			InitializeComponent();
		}

		/// <summary>
		/// 
		/// </summary>
		public InteractionManager()
		{
			InitializeComponent();
		}


		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Only references are dropped here. The collaborators are not disposed, because they
			// are owned elsewhere.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				this.messagingServer = null;
				this.tooltipManager = null;
				this.messageAreaProvider = null;
				this.progressInformationProvider = null;
				this.dialogManager = null;
				this.sessionManager = null;
				this.informationManager = null;
				this.resourceManager = null;
				this.controlManager = null;
				this.executeDtmFunctionCommand = null;
				this.defaultControl = null;
				this.cancelControl = null;
				this.cachedDefaultControl = null;
				this.cachedCancelControl = null;
				this.unmodifySessionCompletedDelegate = null;
				this.messageBoxClosedDelegate = null;
				this.commonDialogClosedDelegate = null;
				this.customDialogClosedDelegate = null;
			}
			base.Dispose( disposing );
		}

		#endregion Component Designer generated code


		#region Messaging Server Functions

		#region ShowFdtMessageBox()

		/// <summary>
		/// Shows a standard error notification with the given title and description.
		/// Before displaying the notification, a request is placed and assigned an unique id for the server to set.
        /// <param name="title">LocalizedString object holding title text for the notification.</param>
        /// <param name="description">LocalizedString object holding text to be shown in the notification.</param> 
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the user has selected a button 
        ///                                    or the dialog is otherwise closed.</param> 
        /// </summary>
		public void ShowFdtErrorMessage(LocalizedString title, LocalizedString description, DialogClosedEventHandler dialogClosedDelegate = null)
		{
			// This is the server path. It is not affected by ModalDialogsAllowed, and no default
			// or cancel redirection takes place.
			LogTrace.Method.Enter(this, "ShowFdtErrorMessage", title, description, dialogClosedDelegate);

			// The messaging server is only guaranteed after activation, because OnActivateService
			// requires it.
			DbC.Require(this, ServiceActivated, "Can't execute function before services are activated!");

			// The request is queued before the server call, so a response that comes back quickly
			// can still be matched through its id.
			RequestQueue.Add(new QueuedMessagingRequest(NewRequestId, dialogClosedDelegate));

			// The server receives the id of the request that was just queued. Its response returns
			// this id to ShowErrorMessageResponse.
			this.messagingServer.ShowErrorMessageRequest(
				CurrentRequestId,
				new LocalizedStringValue(title),
				new LocalizedStringValue(description)
			);
		} // ShowFdtErrorMessage()

        /// <summary>
        /// Shows a standard information messagebox with the given title and text and default icon and buttons.
        /// This corresponds to the ShowFdtMessageBox(title, text, Asterisk, OK, Button1) call.
        /// <param name="title">LocalizedString object holding title text for the messagebox.</param>
        /// <param name="text">LocalizedString object holding text to be shown in the messagebox.</param> 
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the user has selected a button 
        ///                                    or the dialog is otherwise closed.</param> 
        /// </summary>
		public void ShowFdtMessageBox(LocalizedString title, LocalizedString text, DialogClosedEventHandler dialogClosedDelegate)
		{
			// Uses an information icon, a single OK button and Button1 as the default.
			this.ShowFdtMessageBox(title, text, MessageBoxIcon.Asterisk, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, dialogClosedDelegate);
		} // ShowFdtMessageBox()


        /// <summary>
        /// Shows a standard notification with the given title and text and the given icon and buttons.
        /// Before displaying the messagebox, a request is placed and assigned an unique id for the server to set.
        /// <param name="title">LocalizedString object holding title text for the messagebox.</param>
        /// <param name="text">LocalizedString object holding text to be shown into the messagebox.</param> 
        /// <param name="icon">One of the enumeration value specifying the icon to be shown in the messagebox.</param> 
        /// <param name="buttons">One of the enumeration value specifying the buttons to be shown in the messagebox.</param> 
        /// <param name="defaultButton">One of the enumeration value specifying the default button shown in the messagebox.</param> 
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the user has selected a button 
        ///                                    or the dialog is otherwise closed.</param> 
        /// </summary>
		public void ShowFdtMessageBox(LocalizedString title, LocalizedString text, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogClosedEventHandler dialogClosedDelegate)
		{
			// This path always goes through the messaging server. Use ShowFdtMessageBoxSure when
			// the modal state must be taken into account.
			LogTrace.Method.Enter(this, "ShowFdtMessageBox", title, text, icon, buttons, defaultButton, dialogClosedDelegate);

			DbC.Require(this, ServiceActivated, "Can't execute function before services are activated!");

			// The request is queued before the server call, so the response can be matched by its
			// id.
			RequestQueue.Add(new QueuedMessagingRequest(NewRequestId, dialogClosedDelegate));

			// The Windows Forms enums are translated into the server's input-dialog enums. The
			// default button depends on the button set, so both values are passed to that
			// conversion.
			this.messagingServer.ShowInputDialogRequest(
				CurrentRequestId,
				new LocalizedStringValue(title),
				new LocalizedStringValue(text),
				ConvertMessageBoxIconToInputDialogIcon(icon),
				ConvertMessageBoxButtonsToInputDialogButtons(buttons),
				ConvertMessageBoxDefaultButtonToInputDialogButton(defaultButton, buttons)
			);
		} // ShowFdtMessageBox()


        /// <summary>
        /// Shows a standard information messagebox with the given title and text and default icon and buttons.
        /// This corresponds to the ShowFdtMessageBoxSure(title, text, Asterisk, OK, Button1) call.
        /// <param name="title">LocalizedString object holding title text for the messagebox.</param>
        /// <param name="text">LocalizedString object holding text to be shown in the messagebox.</param> 
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the user has selected a button 
        ///                                    or the dialog is otherwise closed.</param> 
        /// </summary>
		public void ShowFdtMessageBoxSure(LocalizedString title, LocalizedString text, DialogClosedEventHandler dialogClosedDelegate)
		{
			// Uses the same defaults as the short ShowFdtMessageBox overload, but takes the modal
			// state into account.
			this.ShowFdtMessageBoxSure(title, text, MessageBoxIcon.Asterisk, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1, dialogClosedDelegate);
		} // ShowFdtMessageBoxSure()


        /// <summary>
        /// Shows a standard notification with the given title and text and the given icon and buttons.
        /// If modal dialogs are allowed, a request is placed and assigned an unique id for the server to set.
        /// Otherwise the messagebox is emulated by the dialog manager.
        /// <param name="title">LocalizedString object holding title text for the messagebox.</param>
        /// <param name="text">LocalizedString object holding text to be shown into the messagebox.</param> 
        /// <param name="icon">One of the enumeration value specifying the icon to be shown in the messagebox.</param> 
        /// <param name="buttons">One of the enumeration value specifying the buttons to be shown in the messagebox.</param> 
        /// <param name="defaultButton">One of the enumeration value specifying the default button shown in the messagebox.</param> 
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the user has selected a button 
        ///                                    or the dialog is otherwise closed.</param> 
        /// </summary>
        public void ShowFdtMessageBoxSure(LocalizedString title, LocalizedString text, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogClosedEventHandler dialogClosedDelegate)
        {
            // When modal dialogs are allowed, the server path is used. Otherwise the message box
            // is emulated locally, and its closing is reported through FdtMessageBoxClosed.
            LogTrace.Method.Enter(this, "ShowFdtMessageBoxSure", title, text, icon, buttons, defaultButton, dialogClosedDelegate);

            DbC.Require(this, ServiceActivated, "Can't execute function before services are activated!");

            // The caller's callback is then called by ShowInputDialogResponse, not by
            // FdtMessageBoxClosed.
            if (this.modalDialogsAllowed)
            {
                ShowFdtMessageBox(title, text, icon, buttons, defaultButton, dialogClosedDelegate);
            }
            else
            {
    			// This data must be cached in order to restore data after the dialog has been closed
	       		this.messageBoxClosedDelegate = dialogClosedDelegate;

                // Created on first use. The button texts and images are read from the resource
                // manager once one is assigned.
                InitializeDialogManager();

                // From here until the dialog closes, the default and cancel keys act on the dialog
                // manager instead of the view's own controls.
                RedirectDialogActions();

                // The default texts are used when no resource manager is assigned. If one is
                // assigned, its localized strings replace them.
                string messageBoxText = text.DefaultText;
                string messageBoxTitle = title.DefaultText;
                if (this.resourceManager != null)
                {
                    messageBoxText = this.resourceManager.GetString(text);
                    messageBoxTitle = this.resourceManager.GetString(title);
                }

                // The local handler wraps the caller's callback, so the actions are restored
                // before the caller is notified.
                this.dialogManager.ShowMessageBox(
                    messageBoxText,
                    messageBoxTitle,
                    buttons,
                    icon,
                    defaultButton,
                    new DialogClosedEventHandler(FdtMessageBoxClosed)
                );
            }
        } // ShowFdtMessageBoxSure()


        /// <summary>
        /// Restores the cached default and cancel controls, calls the client's closedDelegate
        /// and then empties its messageBoxClosedDelegate (which was set by the caller).
        /// </summary>
        /// <param name="sender">The object the closedDelegate was called by.</param>
        /// <param name="e">The messagebox-closed-related event arguments to be passed.</param>
        private void FdtMessageBoxClosed(object sender, DialogClosedEventArgs e)
        {
            // After Release the control manager is null. A dialog that closes later then restores
            // nothing and does not call back.
            if (this.controlManager != null)
            {
                // Each cache is cleared before it is moved back, because a non-null cache makes
                // the property setters write to the cache instead of the live control.
                IDialogActionExecuter newActionExecuter = this.cachedDefaultControl;
				this.cachedDefaultControl = null;
				this.defaultControl = newActionExecuter;

				newActionExecuter = this.cachedCancelControl;
				this.cachedCancelControl = null;
				this.cancelControl = newActionExecuter;

                // Only report synchronous respones
                if (this.messageBoxClosedDelegate != null)
                {
                    // The field is cleared before the callback is called, so the callback can open
                    // another message box without losing its own callback.
                    DialogClosedEventHandler dialogClosedDelegate = this.messageBoxClosedDelegate;
                    this.messageBoxClosedDelegate = null;
                    dialogClosedDelegate(this, e);
                }
            }
		} // FdtMessageBoxClosed()

        #endregion ShowFdtMessageBox()


        /// <summary>
        /// Initializes service information.
        /// </summary>
        /// <param name="messagingServer">IMessagingServer instance representing the service</param>
        public void InitializeService(IMessagingServer messagingServer)
		{
			LogTrace.Method.Enter(this, "InitializeService", messagingServer);
            // The parent form is needed both for the thread check and for marshalling the call.
            DbC.RequireMemberNotNull(this, Parent);
            // The server may call this from a worker thread. The call is then posted
            // asynchronously to the UI thread and runs this same method again there.
            if (this.Parent.InvokeRequired)
			{
				LogTrace.Method.Invoke(this, "InitializeService", messagingServer);

                // create delegate for call in appropriate thread
				BaseForm parentForm = (BaseForm)Parent;
				InitializeServiceDelegate initializeServiceDelegate = new InitializeServiceDelegate(InitializeService);

                // call delegate on the appropriate thread
				parentForm.CustomBeginInvoke(initializeServiceDelegate, new object[] {messagingServer} );
			}
            else
            {
	   			// The null check is done only on the UI thread, where the reference is stored.
	   			DbC.RequireParameterNotNull(this, messagingServer);

                this.messagingServer = messagingServer;
            }

        } // InitializeService()


		#region IGuiMessagingClient Functions

		/// <summary>
		/// Called by AbstractService base class when service is successfully activated;
		/// checks the object references set by InitializeService.
		/// </summary>
		protected override void OnActivateService()
		{
			LogTrace.Method.Enter(this, "OnActivateService");

			// Activation fails if InitializeService has not yet stored the server. The show
			// methods depend on this reference.
			DbC.RequireMemberNotNull(this, this.messagingServer);

			base.OnActivateService();
		}


        #region Call Back Functions

        /// <summary>
        /// Allows a call in the appropriate GUI thread
        /// </summary>
        /// <param name="RequestId">int</param>
        /// <param name="Result">CoDIA.Infrastructure.Exceptions.CoDIAException</param>
        /// <param name="MessageBoxButton">EnumeratedInputDialogButton</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowInputDialogResponse(int RequestId, CoDIAException Result, InputDialogButton MessageBoxButton)
		{
			LogTrace.Method.Enter(this, "ShowInputDialogResponse", RequestId, Result, MessageBoxButton);

			// Responses arrive on the server's thread. The callback must run on the UI thread, so
			// the call is posted there and runs this method again.
			if (this.IsInvokeRequired)
			{
				LogTrace.Method.Invoke(this, "ShowInputDialogResponse", RequestId, Result, MessageBoxButton);

				BaseForm parentForm = (BaseForm)Parent;
				ShowInputDialogResponseDelegate showInputDialogResponseDelegate = new ShowInputDialogResponseDelegate(ShowInputDialogResponse);

				parentForm.CustomBeginInvoke(showInputDialogResponseDelegate, new object[] {RequestId, Result, MessageBoxButton} );
			}
			else
			{

                // The request is taken out of the queue by its id, so every response is delivered
                // at most once. A null result means that the request is not delivered to the
                // callback.
                QueuedMessagingRequest request = (QueuedMessagingRequest)ExtractAndCheckRequest(RequestId, QueuedMessagingRequest.Type, Result);
				if ((request != null) && (request.DialogClosedDelegate != null))
				{
					// The server's button is translated into a DialogResult, so callers see the
					// same result as on the emulated path.
					request.DialogClosedDelegate(this, new DialogClosedEventArgs(ConvertInputDialogButtonToDialogResult(MessageBoxButton)));
				}
			}
		} // ShowInputDialogResponse()

        private delegate void ShowInputDialogResponseDelegate(int RequestId, CoDIAException Result, InputDialogButton MessageBoxButton);


        /// <summary>
        /// Allows a call in the appropriate GUI thread
        /// </summary>
        /// <param name="RequestId">int</param>
        /// <param name="Result">CoDIA.Infrastructure.Exceptions.CoDIAException</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowErrorMessageResponse(int RequestId, CoDIAException Result)
        {
            LogTrace.Method.Enter(this, "ShowErrorMessageResponse", RequestId, Result);

            if (this.IsInvokeRequired)
            {
                LogTrace.Method.Invoke(this, "ShowErrorMessageResponse", RequestId, Result);

                BaseForm parentForm = (BaseForm)Parent;
                ShowErrorMessageResponseDelegate showErrorMessageResponseDelegate = new ShowErrorMessageResponseDelegate(ShowErrorMessageResponse);

                parentForm.CustomBeginInvoke(showErrorMessageResponseDelegate, new object[] {RequestId, Result} );
            }
            else
            {

                // Matches the request in the same way as ShowInputDialogResponse.
                QueuedMessagingRequest request = (QueuedMessagingRequest)ExtractAndCheckRequest(RequestId, QueuedMessagingRequest.Type, Result);
                if ((request != null) && (request.DialogClosedDelegate != null))
                {
                    // An error notice has only an acknowledge action, so the result is always OK.
                    request.DialogClosedDelegate(this, new DialogClosedEventArgs(DialogResult.OK));
                }
            }
        } // ShowErrorMessageResponse()

        private delegate void ShowErrorMessageResponseDelegate(int RequestId, CoDIAException Result);

        #endregion Call Back Functions

		#endregion IGuiMessagingClient Functions

        #endregion  


        #region DialogClosedResult conversion functions

        /// <summary>
        /// Handles DialogClosedResult conversion.
        /// </summary>
        /// <param name="inputDialogButton">EnumeratedInputDialogButton</param>
        /// <returns>DialogResult</returns>
        public static DialogResult ConvertInputDialogButtonToDialogResult(InputDialogButton inputDialogButton)
        {

            // This is a one-to-one mapping. Any value that is not listed yields DialogResult.None,
            // which callers such as EnsureUnmodifiedSessionResponse treat as a cancel.
            switch (inputDialogButton)
            {
                #region switch-case implementation

                case InputDialogButton.Abort:
                    {
                        return DialogResult.Abort;
                    }
                case InputDialogButton.Cancel:
                    {
                        return DialogResult.Cancel;
                    }
                case InputDialogButton.Ignore:
                    {
                        return DialogResult.Ignore;
                    }
                case InputDialogButton.No:
                    {
                        return DialogResult.No;
                    }
                case InputDialogButton.None:
                    {
                        return DialogResult.None;
                    }
                case InputDialogButton.Ok:
                    {
                        return DialogResult.OK;
                    }
                case InputDialogButton.Retry:
                    {
                        return DialogResult.Retry;
                    }
                case InputDialogButton.Yes:
                    {
                        return DialogResult.Yes;
                    }
                default:
                    {
                        // never come here
					    return DialogResult.None;
                    }

                #endregion switch-case implementation
            }
        } // ConvertInputDialogButtonToDialogResult()


        /// <summary>
        /// Handles MessageBoxButtons conversion.
        /// </summary>
        /// <param name="messageBoxButtons">EnumeratedMessageBoxButtons</param>
        /// <returns>EnumeratedInputDialogButtons</returns>
        public static InputDialogButtons ConvertMessageBoxButtonsToInputDialogButtons(MessageBoxButtons messageBoxButtons)
        {

            // Any button set that is not listed falls back to a single OK button.
            switch (messageBoxButtons)
            {
                #region switch-case implementation

                case MessageBoxButtons.OK:
                    {
                        return InputDialogButtons.Ok;
                    }
                case MessageBoxButtons.OKCancel:
                    {
                        return InputDialogButtons.OkCancel;
                    }
                case MessageBoxButtons.YesNo:
                    {
                        return InputDialogButtons.YesNo;
                    }
                case MessageBoxButtons.YesNoCancel:
                    {
                        return InputDialogButtons.YesNoCancel;
                    }
                case MessageBoxButtons.RetryCancel:
                    {
                        return InputDialogButtons.RetryCancel;
                    }
                case MessageBoxButtons.AbortRetryIgnore:
                    {
                        return InputDialogButtons.AbortRetryIgnore;
                    }
                default:
                    {
                        return InputDialogButtons.Ok;
                    }

                #endregion switch-case implementation
            }
        } // ConvertMessageBoxButtonsToInputDialogButtons()


        /// <summary>
        /// Handles MessageBoxIcon conversion.
        /// </summary>
        /// <param name="messageBoxIcon">System.Windows.Forms.MessageBoxIcon</param>
        /// <returns>InputDialogIcon</returns>
        public static InputDialogIcon ConvertMessageBoxIconToInputDialogIcon(MessageBoxIcon messageBoxIcon)
        {
            // Several MessageBoxIcon names share underlying values: Stop, Error and Hand are one
            // group, Warning and Exclamation another, and Asterisk and Information a third. That
            // is why the tests are grouped this way.
            if (messageBoxIcon == MessageBoxIcon.Stop ||
                messageBoxIcon == MessageBoxIcon.Error ||
                messageBoxIcon == MessageBoxIcon.Hand)
            {
                return InputDialogIcon.Error;
            }
            if (messageBoxIcon == MessageBoxIcon.Warning ||
                messageBoxIcon == MessageBoxIcon.Exclamation)
            {
                return InputDialogIcon.Warning;
            }
            if (messageBoxIcon == MessageBoxIcon.Asterisk ||
                messageBoxIcon == MessageBoxIcon.Information)
            {
                return InputDialogIcon.Information;
            }
            if (messageBoxIcon == MessageBoxIcon.Question)
            {
                return InputDialogIcon.Question;
            }
            // MessageBoxIcon.None and any other value are shown with the information icon.
            return InputDialogIcon.Information;
        } // ConvertMessageBoxIconToInputDialogIcon()


        /// <summary>
        /// Handles MessageBoxDefaultButton conversion.
        /// </summary>
        /// <param name="messageBoxDefaultButton">System.Windows.Forms.MessageBoxDefaultButton</param>
        /// <param name="messageBoxButtons">EnumeratedMessageBoxButtons</param>
        /// <returns>InputDialogButton</returns>
        public static InputDialogButton ConvertMessageBoxDefaultButtonToInputDialogButton(MessageBoxDefaultButton messageBoxDefaultButton, MessageBoxButtons messageBoxButtons)
        {

            // The position of the default button is read relative to the button set. For example,
            // YesNoCancel with Button3 gives Cancel, and AbortRetryIgnore with Button2 gives
            // Retry.
            switch (messageBoxButtons)
            {
                #region switch-case implementation

                case MessageBoxButtons.OK:
                    {
                        // With a single button, the default is always OK, whatever position was
                        // requested.
                        return InputDialogButton.Ok;
                    }
                case MessageBoxButtons.OKCancel:
                    {
                        if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                        {
                            return InputDialogButton.Ok;
                        }
                        // Any position after Button1 selects the second button. For example,
                        // OKCancel with Button3 still gives Cancel.
                        return InputDialogButton.Cancel;
                    }
                case MessageBoxButtons.YesNo:
                    {
                        if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                        {
                            return InputDialogButton.Yes;
                        }
                        return InputDialogButton.No;
                    }
                case MessageBoxButtons.YesNoCancel:
                    {
                        if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                        {
                            return InputDialogButton.Yes;
                        }
                        else if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                        {
                            return InputDialogButton.No;
                        }
                        // Button3, or any later position, selects the last button.
                        return InputDialogButton.Cancel;
                    }
                case MessageBoxButtons.RetryCancel:
                    {
                        if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                        {
                            return InputDialogButton.Retry;
                        }
                        return InputDialogButton.Cancel;
                    }
                case MessageBoxButtons.AbortRetryIgnore:
                    {
                        if (messageBoxDefaultButton == MessageBoxDefaultButton.Button1)
                        {
                            return InputDialogButton.Abort;
                        }
                        else if (messageBoxDefaultButton == MessageBoxDefaultButton.Button2)
                        {
                            return InputDialogButton.Retry;
                        }
                        // Button3, or any later position, selects Ignore.
                        return InputDialogButton.Ignore;
                    }
                default:
                    {
                        return InputDialogButton.Ok;
                    }

                #endregion switch-case implementation
            }
        } // ConvertMessageBoxDefaultButtonToInputDialogButton()

        #endregion 


		#region Messagebox emulation functions

		/// <summary>
		/// 
		/// </summary>
		/// <param name="childControl"></param>
		/// <param name="childCoordinates"></param>
		/// <returns></returns>
		public Point PointToBaseDialog(Control childControl, Point childCoordinates)
		{
			// Converts a point from the child's client space to screen space, and then to the
			// parent's client space.
			DbC.RequireParameterNotNull(this, childControl);

			if (this.Parent == null)
			{
				// Without a parent there is no base dialog. The point (int.MinValue, int.MinValue)
				// marks the result as unusable, and callers must check for it.
				return new Point(int.MinValue, int.MinValue);
			}

			return this.Parent.PointToClient(childControl.PointToScreen(childCoordinates));
		} // PointToBaseDialog()


		/// <summary>
		/// 
		/// </summary>
		/// <param name="screenCoordinates"></param>
		/// <returns></returns>
		public Point PointToBaseDialog(Point screenCoordinates)
		{
			// The same rule applies: without a parent, the marker point is returned.
			if (this.Parent == null)
			{
				return new Point(int.MinValue, int.MinValue);
			}

			return this.Parent.PointToClient(screenCoordinates);
		} // PointToBaseDialog()

		#endregion 


		#region Dialog/control emulation functions

		/// <summary>
		/// 
		/// </summary>
		private void InitializeDialogManager()
		{
			// The manager is created once and reused for every later dialog. The localization
			// below is therefore read only once.
			if (this.dialogManager == null)
			{
				// It receives the current modal flag. Later changes reach it through the
				// ModalDialogsAllowed setter.
				this.dialogManager = new ModalDialogManager(Parent, modalDialogsAllowed, this.tooltipManager);
			}
			// The localization is read once a resource manager is available.
			if (!this.dialogManagerLocalized && this.resourceManager != null)
			{
				
				SimpleMessageBoxLocalization simpleMessageBoxLocalization = new SimpleMessageBoxLocalization();

				simpleMessageBoxLocalization.ButtonTextOk = this.resourceManager.GetString("PrireLin.CommonStrings", "MessageboxButton.Ok", "bb2d6449-2352-49df-8c93-7a66cadbb89f", "OK",   /* Remarks */ "Button text used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ButtonTextCancel = this.resourceManager.GetString("PrireLin.CommonStrings", "MessageboxButton.Cancel", "efbaa8b2-a9d6-442f-8deb-3f10221827ac", "Cancel",   /* Remarks */ "Button text used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ButtonTextYes = this.resourceManager.GetString("PrireLin.CommonStrings", "MessageboxButton.Yes", "ea42dc19-0220-41e4-8461-738e8ab97407", "Yes",   /* Remarks */ "Button text used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ButtonTextNo = this.resourceManager.GetString("PrireLin.CommonStrings", "MessageboxButton.No", "2bf6caae-d213-4049-bd45-8cb0c80961b4", "No",   /* Remarks */ "Button text used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ButtonTextIgnore = this.resourceManager.GetString("PrireLin.CommonStrings", "MessageboxButton.Ignore", "7362eb7e-e309-46a1-b0bf-f795d4dedc32", "Ignore",   /* Remarks */ "Button text used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ButtonTextRetry = this.resourceManager.GetString("PrireLin.CommonStrings", "MessageboxButton.Retry", "ecb52301-f3ad-49c7-b839-db332c07a6f7", "Retry",   /* Remarks */ "Button text used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ButtonTextAbort = this.resourceManager.GetString("PrireLin.CommonStrings", "MessageboxButton.Abort", "880005ec-b6a9-47ee-9f98-27386016aecc", "Abort",   /* Remarks */ "Button text used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ImageExclamation = this.resourceManager.GetImage("PrireLin.CommonImages", "Messagebox.Exclamation", "a32239f6-65c8-46f6-afe1-b5198bc85588", "Image used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ImageInformation = this.resourceManager.GetImage("PrireLin.CommonImages", "Messagebox.Information", "2bc189eb-abe4-4b38-a129-9af9a9ca62fb", "Image used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ImageQuestion = this.resourceManager.GetImage("PrireLin.CommonImages", "Messagebox.Question", "3d636f20-9317-4043-af62-9a042eb451f0", "Image used for MessageBox replacement when modal windows messagebox must not/shall not be shown");
				
				simpleMessageBoxLocalization.ImageError = this.resourceManager.GetImage("PrireLin.CommonImages", "Messagebox.Error", "9557c777-ad8a-4d1b-806b-85a1d2ac6649", "Image used for MessageBox replacement when modal windows messagebox must not/shall not be shown");

				// The texts and images collected above are handed over together as the manager's
				// default localization.
				this.dialogManager.DefaultMessageboxLocalization = simpleMessageBoxLocalization;
				this.dialogManagerLocalized = true;
			}
		} // InitializeDialogManager()


        /// <summary>
        /// 
        /// </summary>
		private void RedirectDialogActions()
		{
			// The live controls are moved into the caches, and the dialog manager becomes both
			// default and cancel control. The matching closed handler reverses this swap.
			// A dialog that is already redirecting keeps the view's controls in the caches.
			if (this.defaultControl == this.dialogManager)
			{
				return;
			}
			IDialogActionExecuter tempControl = this.defaultControl;
			// This assignment bypasses the property setter, so NotifyDefault is not called for
			// either control.
			this.defaultControl = this.dialogManager;
			this.cachedDefaultControl = tempControl;

			tempControl = this.cancelControl;
			this.cancelControl = this.dialogManager;
			this.cachedCancelControl = tempControl;
		} // RedirectDialogActions()

		#endregion 

		#region Dialog/control emulation implementation

        /// <summary>
        /// Shows a custom dialog that is derived from CustomDialogTemplate.
        /// <param name="dialogTemplate">An instance of a user defined custom dialog.</param>
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
        /// </summary>
        public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			// An empty point with useDialogLocation set to false lets the dialog manager choose
			// the position.
			this.ShowCustomDialog(dialogTemplate, dialogClosedDelegate, Point.Empty, false, false);
		} // ShowCustomDialog()


		/// <summary>
		/// Shows a custom dialog that is derived from CustomDialogTemplate at a given position.
		/// <param name="dialogTemplate">An instance of a user defined custom dialog.</param>
		/// <param name="dialogLocation">Point: The location, where the caller wants to display the dialog.</param>
		/// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
		/// </summary>
		public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, Point dialogLocation, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			// A location is given, so useDialogLocation is true. Modal emulation is not forced.
			this.ShowCustomDialog(dialogTemplate, dialogClosedDelegate, dialogLocation, true, false);
		} // ShowCustomDialog()


        /// <summary>
        /// Shows a custom dialog that is derived from CustomDialogTemplate.
        /// <param name="dialogTemplate">An instance of a user defined custom dialog.</param>
        /// <param name="forceFakeModal">bool: A flag, which forces the emulated modal display.</param>
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
        /// </summary>
        public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, bool forceFakeModal, CustomDialogClosedEventHandler dialogClosedDelegate)
        {
            // The caller decides whether modal emulation is forced. The dialog manager chooses the
            // position.
            this.ShowCustomDialog(dialogTemplate, dialogClosedDelegate, Point.Empty, false, forceFakeModal);
        } // ShowCustomDialog()


		/// <summary>
		/// Shows a custom dialog that is derived from CustomDialogTemplate at a given position.
		/// <param name="dialogTemplate">An instance of a user defined custom dialog.</param>
		/// <param name="dialogLocation">Point: The location, where the caller wants to display the dialog.</param>
		/// <param name="forceFakeModal">bool: A flag, which forces the emulated modal display.</param>
		/// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
		/// </summary>
		public void ShowCustomDialog(CustomDialogTemplate dialogTemplate, Point dialogLocation, bool forceFakeModal, CustomDialogClosedEventHandler dialogClosedDelegate)
		{
			// Both the given location and the caller's choice on forcing modal emulation are
			// passed on.
			this.ShowCustomDialog(dialogTemplate, dialogClosedDelegate, dialogLocation, true, forceFakeModal);
		} // ShowCustomDialog()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="dialogTemplate"></param>
        /// <param name="dialogClosedDelegate"></param>
        /// <param name="dialogLocation"></param>
        /// <param name="useDialogLocation"></param>
        /// <param name="forceFakeModal"></param>
		private void ShowCustomDialog(CustomDialogTemplate dialogTemplate, CustomDialogClosedEventHandler dialogClosedDelegate, Point dialogLocation, bool useDialogLocation, bool forceFakeModal)
		{
			// A dialog that takes part in control management is registered for as long as it is
			// open. CustomDialogClosed unregisters it.
			if (dialogTemplate is IManageableControl)
			{
				this.controlManager.RegisterManageableControl(dialogTemplate as IManageableControl);
			}

			// Only one callback is stored. Opening another custom dialog before the first one
			// closes replaces the earlier callback.
			this.customDialogClosedDelegate = dialogClosedDelegate;
			
			InitializeDialogManager();

			RedirectDialogActions();

			// The local handler wraps the caller's callback, so the actions are restored and the
			// dialog is unregistered before the caller is notified.
			this.dialogManager.ShowCustomDialog(dialogTemplate, new CustomDialogClosedEventHandler(CustomDialogClosed), dialogLocation, useDialogLocation, forceFakeModal);
		} // ShowCustomDialog()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomDialogClosed(object sender, CustomDialogClosedEventArgs e)
        {
            // After Release the control manager is null. Nothing is then restored or reported.
            if (this.controlManager != null)
            {
                IDialogActionExecuter newActionExecuter = this.cachedDefaultControl;
                this.cachedDefaultControl = null;
                this.defaultControl = newActionExecuter;

                newActionExecuter = this.cachedCancelControl;
                this.cachedCancelControl = null;
                this.cancelControl = newActionExecuter;

                // Unregisters the dialog that was registered in ShowCustomDialog.
                if (e.Dialog is IManageableControl)
                {
                    this.controlManager.UnregisterManageableControl(e.Dialog as IManageableControl);
                }

                // Only report synchronous respones
                if (this.customDialogClosedDelegate != null)
                {
                    // The field is cleared before the callback is called, so the callback can open
                    // a new dialog.
                    CustomDialogClosedEventHandler saveCustomDialogClosedDelegate = this.customDialogClosedDelegate;
                    this.customDialogClosedDelegate = null;
                    saveCustomDialogClosedDelegate(this, e);
                }
            }
        } // CustomDialogClosed()

        /// <summary>
        /// Shows a Windows common dialog through the dialog manager.
        /// </summary>
        /// <param name="fileDialog">The Windows form input dialog to be shown.</param>
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
        public void ShowCommonDialog(FileDialog fileDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			// All common-dialog overloads share this single callback field. The newest call
			// replaces any callback that is still pending.
			this.commonDialogClosedDelegate = dialogClosedDelegate;
			
			InitializeDialogManager();

			RedirectDialogActions();

			// The local handler restores the actions before the caller is notified.
			this.dialogManager.ShowCommonDialog(fileDialog, new CommonDialogClosedEventHandler(CommonDialogClosed));
		} // ShowCommonDialog()


        /// <summary>
        /// Shows a Windows common dialog through the dialog manager.
        /// </summary>
        /// <param name="folderBrowserDialog">The Windows form input dialog to be shown.</param>
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
        public void ShowCommonDialog(FolderBrowserDialog folderBrowserDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			this.commonDialogClosedDelegate = dialogClosedDelegate;
			
			InitializeDialogManager();

			RedirectDialogActions();

			this.dialogManager.ShowCommonDialog(folderBrowserDialog, new CommonDialogClosedEventHandler(CommonDialogClosed));
		} // ShowCommonDialog()


        /// <summary>
        /// Shows a Windows common dialog through the dialog manager.
        /// </summary>
        /// <param name="printDialog">The Windows form input dialog to be shown.</param>
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
        public void ShowCommonDialog(PrintDialog printDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			this.commonDialogClosedDelegate = dialogClosedDelegate;
			
			InitializeDialogManager();

			RedirectDialogActions();

			this.dialogManager.ShowCommonDialog(printDialog, new CommonDialogClosedEventHandler(CommonDialogClosed));
		} // ShowCommonDialog()


        /// <summary>
        /// Shows a Windows common dialog through the dialog manager.
        /// </summary>
        /// <param name="pageSetupDialog">The Windows form input dialog to be shown.</param>
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
        public void ShowCommonDialog(PageSetupDialog pageSetupDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			this.commonDialogClosedDelegate = dialogClosedDelegate;
			
			InitializeDialogManager();

			RedirectDialogActions();

			this.dialogManager.ShowCommonDialog(pageSetupDialog, new CommonDialogClosedEventHandler(CommonDialogClosed));
		} // ShowCommonDialog()


        /// <summary>
        /// Shows a Windows common dialog through the dialog manager.
        /// </summary>
        /// <param name="commonDialog">The Windows form input dialog to be shown.</param>
        /// <param name="dialogClosedDelegate">A delegate or null to be called when the dialog is closed.</param> 
        public void ShowCommonDialog(CommonDialog commonDialog, CommonDialogClosedEventHandler dialogClosedDelegate)
		{
			this.commonDialogClosedDelegate = dialogClosedDelegate;
			
			InitializeDialogManager();

			RedirectDialogActions();

			this.dialogManager.ShowCommonDialog(commonDialog, new CommonDialogClosedEventHandler(CommonDialogClosed));
		} // ShowCommonDialog()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void CommonDialogClosed(object sender, CommonDialogClosedEventArgs e)
        {
            // This follows the same restore-then-notify order as FdtMessageBoxClosed.
            if (this.controlManager != null)
            {
                IDialogActionExecuter newActionExecuter = this.cachedDefaultControl;
                this.cachedDefaultControl = null;
                this.defaultControl = newActionExecuter;

                newActionExecuter = this.cachedCancelControl;
                this.cachedCancelControl = null;
                this.cancelControl = newActionExecuter;

                // Only report synchronous respones
                if (this.commonDialogClosedDelegate != null)
                {
                    // The field is cleared before the callback is called, so the callback can open
                    // another dialog.
                    CommonDialogClosedEventHandler saveCommonDialogClosedDelegate = this.commonDialogClosedDelegate;
                    this.commonDialogClosedDelegate = null;
                    saveCommonDialogClosedDelegate(this, e);
                }
            }
        } // CommonDialogClosed()

		#endregion

		#region Tooltip functionality

		/// <summary>
		/// 
		/// </summary>
		[DefaultValue(null)]
		public ITooltipManager TooltipProvider
		{
			set { this.tooltipManager = value; }
			get { return this.tooltipManager; }
		} // TooltipProvider



        /// <summary>
        /// 
        /// </summary>
        /// <param name="tooltipTemplate">ITooltipTemplate</param>
        /// <returns>bool</returns>
        public bool ShowTooltip(ITooltipTemplate tooltipTemplate)
		{
			// Without a tooltip manager the tooltip is not shown, and the method returns false.
			if (this.tooltipManager != null)
			{
				// The manager is cast to ITooltipProvider. It must implement that interface, or
				// the cast throws.
				return ((ITooltipProvider)this.tooltipManager).ShowTooltip(tooltipTemplate);
			}
			return false;
		} // ShowTooltip()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="tooltipTemplate">ITooltipTemplate</param>
        public void HideTooltip(ITooltipTemplate tooltipTemplate)
		{
			if (this.tooltipManager != null)
			{
				((ITooltipProvider)this.tooltipManager).HideTooltip(tooltipTemplate);
			}
		} // HideTooltip()


        /// <summary>
        /// 
        /// </summary>
        public void HideTooltip()
		{
			if (this.tooltipManager != null)
			{
				((ITooltipProvider)this.tooltipManager).HideTooltip();
			}
		} // HideTooltip()

		#endregion 


		#region Message area functionality

		/// <summary>
		/// 
		/// </summary>
		public MessageTemplateCollection Messages
		{
			get
			{
				// Returns null when no message area provider is assigned. Callers must handle that
				// case.
				if (this.messageAreaProvider != null)
				{
					return this.messageAreaProvider.Messages;
				}
				return null;
			}
		} // Messages

		#endregion 


		#region Progress UI functionality

		/// <summary>
		/// 
		/// </summary>
		/// <param name="clientReference"></param>
		/// <param name="progressCaption"></param>
		/// <returns></returns>
		public bool CreateProgressInformation(object clientReference, string progressCaption)
		{
			// Without a provider nothing is created, and false is returned. The update and destroy
			// calls then do nothing.
			if (this.progressInformationProvider != null)
			{
				// The client reference identifies the progress entry in the later update and
				// destroy calls.
				return this.progressInformationProvider.CreateProgressInformation(clientReference, progressCaption);
			}
			return false;
		} // CreateProgressInformation()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="clientReference"></param>
        /// <param name="percentage"></param>
        public void UpdateProgressInformation(object clientReference, int percentage)
        {
            if (this.progressInformationProvider != null)
            {
                this.progressInformationProvider.UpdateProgressInformation(clientReference, percentage);
            }
        } // UpdateProgressInformation()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="clientReference"></param>
        /// <param name="caption"></param>
        public void UpdateProgressInformation(object clientReference, string caption)
        {
            if (this.progressInformationProvider != null)
            {
                this.progressInformationProvider.UpdateProgressInformation(clientReference, caption);
            }
        } // UpdateProgressInformation()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="clientReference"></param>
        public void DestroyProgressInformation(object clientReference)
        {
            if (this.progressInformationProvider != null)
            {
                this.progressInformationProvider.DestroyProgressInformation(clientReference);
            }
        } // DestroyProgressInformation()


		#region Properties ProgressInformationProvider

		/// <summary>
		/// 
		/// </summary>
		[DefaultValue(null)]
		public IProgressInformationProvider ProgressInformationProvider
		{
			set { this.progressInformationProvider = value; }
			get { return this.progressInformationProvider; }
		}

		#endregion 

		#endregion

		#region IControlContainer Functions

		/// <summary>
		/// Called after the object is completely initialized by Designer;
		/// allows controller to initialize and sanity check object references.
		/// </summary>
		public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
		{
            // The command is bound to its data path and then registered with the control manager,
            // so that InvokeDtmFunction can execute it.
            this.executeDtmFunctionCommand = new CommandAdapter(new DataPath("FunctionExecution.FunctionExecutionCommand"));

			this.resourceManager = resourceManager;
			this.informationManager = informationManager;

			this.controlManager = controlManager;
			// The control manager must not be null here. It is used at once to register the
			// command.
			this.controlManager.RegisterManageableControl(this.executeDtmFunctionCommand);
		} // Initialize()


		/// <summary>
		/// This function is called when the parent container is asked to release its
		/// resources.
		/// </summary>
		/// <param name="reason"></param>
		public void Release(ReleaseReason reason)
		{
			// Only the references are dropped. A dialog that closes after this no longer restores
			// the actions or calls back, because those handlers check controlManager.
			this.resourceManager = null;
			this.informationManager = null;

			this.controlManager = null;
		} // Release()
		
		#endregion 

		#region IControlSessionController Functions

		/// <summary>
		/// Called to initialize controller after it's been fully initialized itself.
		/// </summary>
		/// <param name="sessionManager">
		/// The object implementing the ISessionManager interface used to perform session actions.
		/// </param>
		/// <param name="interactionManager">
		/// The object implementing the IInteractionManager interface that provides
		/// access to the form's layout and live GUI handling.
		/// </param>
		/// <param name="informationManager">
		/// The object implementing the IInformationManager interface to use in
		/// accessing external information about the business data that is relevant
		/// to this form instance.
		/// </param>
		void IManagedSessionController.Initialize(ISessionManager sessionManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager)
		{
			// Only the session manager is taken from here. The other managers are assigned in the
			// control-container Initialize.
			this.sessionManager = sessionManager;
		} // Initialize()
		
		#endregion 

		#region Overridden public logic functions

		/// <summary>
		/// Handles push of cursor down stack top.
		/// </summary>
		/// <param name="client"></param>
		/// <param name="cursor"></param>
		public void SetCursor(object client, Cursor cursor)
		{
			// The new cursor is shown at once and pushed, so the later ResetCursor for this client
			// can fall back to whatever lies beneath it.
			this.Parent.Cursor = cursor;
			this.cursorStack.Add(client, cursor);
		} // SetCursor()


        /// <summary>
        /// Handles pull of cursor down stack top.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="cursor"></param>
        public void ResetCursor(object client, Cursor cursor)
		{
			// The visible cursor changes only if this client had an entry. It then becomes the top
			// of the remaining stack, or Default if the stack is empty.
			if (this.cursorStack.Remove(client, cursor))
			{
				this.Parent.Cursor = this.cursorStack.Last();
			}
		} // ResetCursor()


        /// <summary>
        /// Handles pull of all cursors off stack top (performs actual release).
        /// </summary>
        public void ResetCursor()
		{
			// Clears every client's entry at once. Later ResetCursor calls for those clients find
			// nothing and leave the cursor unchanged.
			this.Parent.Cursor = Cursors.Default;
			this.cursorStack.Clear();
		} // ResetCursor()


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool ExecuteDefaultAction()
		{
			// Returns false when no default control is set. While a dialog is open, this control
			// is the dialog manager.
			return (this.defaultControl != null
                && this.defaultControl.PerformAction(DialogAction.Default));
		} // ExecuteDefaultAction()


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
		public bool ExecuteCancelAction()
		{
			// Returns false when no cancel control is set. While a dialog is open, this control is
			// the dialog manager.
			return (this.cancelControl != null
                && this.cancelControl.PerformAction(DialogAction.Cancel));
		} // ExecuteCancelAction()

		#endregion 

		#region Business logic functions

		/// <summary>
		/// 
		/// </summary>
		/// <param name="unmodifySessionCompletedDelegate"></param>
		public void EnsureUnmodifiedSessionOnViewSwitch(SequenceResultDelegate unmodifySessionCompletedDelegate)
		{
			// The same text is passed for both the invalid and the insecure case.
			EnsureUnmodifiedSession(
				unmodifySessionCompletedDelegate,
				new LocalizedString("GUIBase.Strings", "ApplyDomainSwitching.Messagebox.Title", "1932c039-4819-47d2-9199-08a5bb4f55d1",
									"Switching view...",
									"Title for the messagebox that is shown, when the userr changes the view in block mode with page-by-page applying"
									),
				new LocalizedString("GUIBase.Strings", "ApplyDomainSwitching.Messagebox.ApplyValueQuestion", "391498ca-3bf0-420c-b9ee-c203f1b6a0f9",
									"The current view contains changed parameters. Do you want to apply the changes?",
									"Text for the messagebox that is shown, when the userr changes the view in block mode with page-by-page applying"
									),
				new LocalizedString("GUIBase.Strings", "ApplyDomainSwitching.Messagebox.SwitchingNotPossibleText", "94690d91-eb4f-450d-9713-6bbaab37ffd3",
									"Changing the view is currently not possible, because at least one parameter is invalid or insecure!",
									"Text for the messagebox that is shown, when the userr changes the view in block mode with page-by-page applying but the switching is currrently not possible"
									),
				new LocalizedString("GUIBase.Strings", "ApplyDomainSwitching.Messagebox.SwitchingNotPossibleText", "31025e82-70f8-4792-a674-329fa93d5b17",
									"Changing the view is currently not possible, because at least one parameter is invalid or insecure!",
									"Text for the messagebox that is shown, when the userr changes the view in block mode with page-by-page applying but the switching is currrently not possible"
									)
				);
		} // EnsureUnmodifiedSessionOnViewSwitch()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="unmodifySessionCompletedDelegate"></param>
        /// <param name="title"></param>
        /// <param name="textValidModified"></param>
        /// <param name="textInvalidModified"></param>
        /// <param name="textInsecure"></param>
		public void EnsureUnmodifiedSession(SequenceResultDelegate unmodifySessionCompletedDelegate, LocalizedString title, LocalizedString textValidModified, LocalizedString textInvalidModified, LocalizedString textInsecure)
		{
            // The callback is stored in a field because the answer may arrive later, in
            // EnsureUnmodifiedSessionResponse. A second call before that answer replaces the
            // earlier callback.
            this.unmodifySessionCompletedDelegate = unmodifySessionCompletedDelegate;

            // A question is asked only when the session is frozen and not in the middle of
            // unfreezing. In every other case the switch goes ahead at once.
            if (this.informationManager != null
				&& (this.informationManager.SessionState & SessionState.IsFrozen) != 0
				&& (this.informationManager.SessionState & SessionState.Unfreezing) == 0)
			{
				// When the data is valid but modified, the user chooses: Yes applies, No reverts
				// and Cancel stays. Button3 makes Cancel the default.
				if (this.informationManager.SummarizedDataState == DataState.ValidModified)
				{
					ShowFdtMessageBoxSure(
						title,
						textValidModified,
						MessageBoxIcon.Question,
						MessageBoxButtons.YesNoCancel,
						MessageBoxDefaultButton.Button3,
						new DialogClosedEventHandler(EnsureUnmodifiedSessionResponse)
						);
				}
				else if (this.informationManager.SummarizedDataState == DataState.InvalidModified)
				{
					// This uses the short overload, so the box has only OK. The resulting OK
					// reaches the final branch of the response handler and reports false, which
					// blocks the switch.
					ShowFdtMessageBoxSure(
						title,
						textInvalidModified,
						new DialogClosedEventHandler(EnsureUnmodifiedSessionResponse)
						);
				}
				else if (this.informationManager.SummarizedDataState == DataState.Insecure)
				{
					ShowFdtMessageBoxSure(
						title,
						textInsecure,
						new DialogClosedEventHandler(EnsureUnmodifiedSessionResponse)
						);
				}
				else
				{
					// When there are no pending changes worth asking about, the session is
					// reverted and the switch is allowed without a question.
					this.sessionManager.PerformSessionAction(SessionAction.Revert);
					this.unmodifySessionCompletedDelegate(true);
				}
			}
			else
			{
				this.unmodifySessionCompletedDelegate(true);
			}
		} // EnsureUnmodifiedSession()


		#region Additional Business logic implementation

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void EnsureUnmodifiedSessionResponse(object sender, DialogClosedEventArgs e)
		{
			// Yes and No both let the switch proceed, after applying or after reverting. Any other
			// result, including OK from the information boxes, reports false.
			if (e.DialogResult == DialogResult.Yes)
			{
				this.sessionManager.PerformSessionAction(SessionAction.Apply);
				this.unmodifySessionCompletedDelegate(true);
			}
			else if (e.DialogResult == DialogResult.No)
			{
				this.sessionManager.PerformSessionAction(SessionAction.Revert);
				this.unmodifySessionCompletedDelegate(true);
			}
			else
			{
				this.unmodifySessionCompletedDelegate(false);
			}
		} // EnsureUnmodifiedSessionResponse()

		#endregion 

		#endregion 


	#region Invocation and DTM Function Calls

		/// <summary>
        /// 
        /// </summary>
        /// <param name="dtmFunctionName"></param>
        /// <param name="functionParameters"></param>
		public void InvokeDtmFunction(string dtmFunctionName, params string[] functionParameters)
		{
			// A null params array is treated as no parameters.
			if (functionParameters == null)
			{
				functionParameters = new string[0];
			}
			// The function name is placed first, followed by the parameters. For example,
			// ("Reset", "a", "b") becomes ["Reset", "a", "b"].
			string[] commandParameters = new string[(functionParameters.Length + 1)];
			commandParameters[0] = dtmFunctionName;
			functionParameters.CopyTo(commandParameters, 1);

			this.executeDtmFunctionCommand.ExecuteCommand(commandParameters);
		} // InvokeDtmFunction()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="method"></param>
        public void Invoke(Delegate method)
		{
			// BeginInvoke posts the call to the UI thread and returns at once. The delegate has
			// not necessarily run when this method returns.
			Parent.BeginInvoke(method);
		} // Invoke()


        /// <summary>
        /// 
        /// </summary>
        /// <param name="method"></param>
        /// <param name="args"></param>
        public void Invoke(Delegate method, params object[] args)
		{
			// This is asynchronous in the same way, and the arguments are passed to the delegate
			// when it runs.
			Parent.BeginInvoke(method, args);
		} // Invoke()

		#endregion 

	} // InteractionManager

}
