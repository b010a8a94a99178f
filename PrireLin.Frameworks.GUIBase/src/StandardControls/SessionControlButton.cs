using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Infrastructure.Helper;
using PrireLin.Components.GUI.NativeControls;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{ 
	/// <summary>
	/// Implementiert einen Button, der eine vom anzuhängenden <see cref="PrireLin.ISessionController"/> per definitionem zur Verfügung 
	/// gestellte Applikationsaktion auslöst.
	/// </summary>
	[ToolboxItem(true),
	ToolboxBitmap(typeof(Button))]
	public class SessionControlButton : PrireLin.Components.GUI.NativeControls.AdvancedButton, IManagedSessionControl
	{
		#region private Member
		private ISessionManager sessionManager;
		private IInformationManager informationManager;

		private BrinoLin.Infrastructure.Localization.IResourceManager resourceManager;
	
		private SessionAction actionType;
		private SessionAction actionToExecute;
		#endregion
		
		#region ctor, dtor
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="SessionControlButton"/> Klasse.
		/// </summary>
		public SessionControlButton()
		{
			// Stays disabled until Initialize wires up the managers and evaluates the session
			// state.
			this.Enabled = false;
		}
		#endregion

		#region Initialisierung & Freigabe
		/// <summary>
		/// Das Ereignis, welches zum Initialisieren der Member der <see cref="SessionControlButton"/> Klasse aufgerufen wird.
		/// </summary>
		/// <param name="sessionManager">Der sessionManager, an den sich die SessionControlButton anhängen soll.</param>
		/// <param name="interactionManager">Der interactionManager, an den sich die SessionControlButton anhängen soll.</param>
		/// <param name="informationManager">Der informationManager, an den sich die SessionControlButton anhängen soll.</param>
		/// <param name="resourceManager">Der resourceManager, mit dem die Beschriftung lokalisiert wird.</param>
		public void Initialize( ISessionManager sessionManager, IInteractionManager interactionManager, IInformationManager informationManager, IResourceManager resourceManager )
		{
			DbC.RequireParameterNotNull( this, sessionManager );
			DbC.RequireParameterNotNull( this, informationManager);

			this.sessionManager = sessionManager;

			this.informationManager = informationManager;
			this.informationManager.SessionStateChanged += new SessionStateChangedEventHandler( this.SessionStateChanged );
			this.informationManager.SummarizedDataStateChanged += new DataStateChangedEventHandler( this.SummarizedDataStateChanged );

			// Runs after both events are subscribed, so the state on entry sets Visible and
			// Enabled straight away.
			this.ControlStateChanged();

			// A text still empty, equal to the control name or equal to the unlocalized default
			// label counts as never customized and is replaced by the localized label; custom text
			// is kept.
			if ( this.Text.Length == 0 || this.Text == this.Name || this.Text == this.GetSessionControlName( this.SessionControlType ) )
			{
				// Must be set before GetSessionControlName runs, or the unlocalized default text
				// would be returned.
				this.resourceManager = resourceManager;
				this.Text = this.GetSessionControlName( this.SessionControlType );
			}
			else
			{
				this.resourceManager = resourceManager;
			}
		}

		/// <summary>
		/// Das Ereignis, welches aufgerufen wird, wenn der anderseitige Konstrukt den eigenen Verwendung freigibt.
		/// </summary>
		/// <param name="reason">Der Grund der Freigabe.</param>
		public void Release( ReleaseReason reason )
		{
			// Disables the button and detaches it from the information manager.
			if ( this.informationManager != null )
			{
				this.informationManager.SessionStateChanged -= new SessionStateChangedEventHandler( this.SessionStateChanged );
				this.informationManager.SummarizedDataStateChanged -= new DataStateChangedEventHandler( this.SummarizedDataStateChanged );
			}
			this.Enabled = false;
		}
		#endregion

		#region Öffentliche Eigenschaften
		/// <summary>
		/// Die Eigenschaft, die es erlaubt, die auszulösende Aktion zu bestimmen.
		/// </summary>
		[RefreshProperties( RefreshProperties.All),
		DefaultValue( SessionAction.None ),
		Category( "Brinolin Settings" )]
		public SessionAction SessionControlType
		{
			get { return this.actionType; }
			set
			{
				if ( value != this.actionType )
				{
					// Compares against the label of the old action type before it changes, so a
					// default label follows the new type and custom text is kept.
					if ( this.Text.Length == 0 || this.Text == this.Name || this.Text == this.GetSessionControlName( this.SessionControlType ) )
					{
						this.actionType = value;
						this.Text = this.GetSessionControlName( this.SessionControlType );
					}
					else
					{
						this.actionType = value;
					}

					// The enable rules depend on the action type, so they must be evaluated again.
					this.ControlStateChanged();
				}
			}
		}


		/// <summary>
		/// Eigenschaft, die die Aktion ausdrückt, die in dieser VirtuelleWizardAktion auszulösen beabsichtigt ist.
		/// Wird sie nicht gesetzt, wird die Aktion ausgelöst, die über die SessionControlType spezifiziert wird.
		/// </summary>
		[Browsable(false),
		EditorBrowsable( EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SessionAction ActionToExecute
		{
			get { return this.actionToExecute; }
			// SessionAction.None means OnClick falls back to SessionControlType.
			set {this.actionToExecute = value;}
		}

		/// <summary>
		/// Überschreitung der Eigenschaft Text, um bei leerem Text den lokalisierten Namen der Aktion als Default-Wert zu gewaehrleisten.
		/// </summary>
		public override string Text
		{
			get {return base.Text; }
			set 
			{  
				// An empty, null or name-equal text is replaced with the action label, so the
				// button never shows the designer default name.
				if ( value == null || value.Length == 0 || value == base.Name )
					base.Text = GetSessionControlName( this.SessionControlType );
				else
					base.Text = value; 
			}
		}
		#endregion

		#region IManagedSessionControl Members

		/// <summary>
		/// Mit dieser Methode, die von der SessionUI aufgerufen wird, wird der BaseControlButton über die Auslösung des Buttons 
		/// durch eine einenpsrechende Aktion auf Forms-Ebene informiert.
		/// </summary>
		/// <returns>true, wenn der Button ausgelöst wurde; false, wenn er deaktiviert ist.</returns>
		public bool PerformAction( DialogAction action )
		{
			// A disabled button reports false and executes nothing, so a form-level action cannot
			// bypass the session rules.
			if ( !this.Enabled )
				return false;

			this.PerformClick();
			return true;
		}
		#endregion

		/// <summary>
		/// Überschreiben der Methode, die das RaiseEvent-Ereigniss implementiert, das aufgrund der Benutzeraktion aufgetreten ist. 
		/// Hier wird die Aktion an den anhängenden SessionController weitergegeben.
		/// </summary>
		/// <param name="e">Parameter EventArgs, enthält keine zusätzlichen Informationen.</param>
		protected override void OnClick(System.EventArgs e)
		{
			// Clicking before Initialize fails this contract check, because sessionManager is only
			// set there.
			DbC.RequireMemberNotNull( this, sessionManager);

			// Base Click handlers run before the session action is performed.
			base.OnClick(e);
			
			if ( this.actionToExecute != SessionAction.None)
			{
				sessionManager.PerformSessionAction( this.actionToExecute );
			}
			else
			{
				sessionManager.PerformSessionAction( this.actionType );
			}
		}
		
		#region private Methoden
		private void SessionStateChanged( object sender, SessionStateChangedEventArgs e )
		{			
			this.ControlStateChanged();
		}

		private void SummarizedDataStateChanged( object sender, DataStateChangedEventArgs e )
		{
			this.ControlStateChanged();
		}

		private void ControlStateChanged()
		{
			if (this.informationManager != null)
			{
				// While any input mode is active only the Close button stays visible.
				this.Visible = this.informationManager.InputMode == InputMode.None || this.actionType == SessionAction.Close;
			}

			if (this.informationManager == null)
			{
				// In the designer the Enabled value is left as it is; at run time the button stays
				// disabled without an information manager.
				if(!this.DesignMode)
				{
					this.Enabled = false;
				}

				return;
			}
			
			// Uses the strict rule table, not IsSessionActionAllowed.
			this.Enabled = SessionStateHelper.IsSessionActionAllowedStrict( 
				this.informationManager.SessionState, 
				this.informationManager.SummarizedDataState,
				this.SessionControlType );
		}

		private string GetSessionControlName( SessionAction sessionAction )
		{
			// The label comes from the enum entry's attribute and is localized only when a
			// resource manager is present.
			BrinoLin.Infrastructure.Localization.LocalizedString resourceKeys = EnumAttributeExtractor.GetEnumEntryLabel( sessionAction );

			// Wenn kein Resourcemanager vorhanden ist, wird der Default-Text verwendet
			if ( this.resourceManager == null)
				return resourceKeys.DefaultText; //default text

			return resourceManager.GetString( resourceKeys );
		}
		#endregion
	}
}
