using System.ComponentModel;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Kapselt die Daten für das Ereignis des Wechselns einer WizardPage durch eine Aktion des dazugehörigen <see cref="Wizard"/>.
	/// </summary>
	public class ActionPageSwitchEventArgs : PageSwitchEventArgs
	{
		/// <summary>
		/// May be null; then the command fields keep their defaults below.
		/// </summary>
		VirtualWizardAction executedAction;

		DataPath commandDataPath;
		string commandArgument	= "";
		CommandBehavior commandExecution = CommandBehavior.NoExecute;
		SessionAction sessionAction;
		bool clearActionAreaMessage = true;
		
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="ActionPageSwitchEventArgs"/> Klasse.
		/// </summary>
		/// <param name="oldIndex">Der Index der alten <see cref="WizardPage"/>.</param>
		/// <param name="newIndex">Der Index der neuen <see cref="WizardPage"/>.</param>
		internal ActionPageSwitchEventArgs( int oldIndex, int newIndex, VirtualWizardAction executedAction ) : base( oldIndex, newIndex )
		{
			// Command data is copied once here, so later changes to the action do not reach this
			// event.
			this.executedAction      = executedAction;

			// Without an action, the argument stays empty, execution stays NoExecute and the
			// action area message is still cleared.
			if ( this.executedAction != null)
			{
				this.commandDataPath     = this.executedAction.CommandDataPath;
				this.commandArgument     = this.executedAction.CommandArgument;
				this.commandExecution    = this.executedAction.CommandExecution;
				this.sessionAction       = this.executedAction.SessionAction;
				this.clearActionAreaMessage = this.executedAction.ClearActionAreaMessage;
			}
		}

		/// <summary>
		/// Der eindeutige Pfad des <see cref="DataCommand"/>.
		/// </summary>
		public DataPath CommandDataPath
		{
			get { return this.commandDataPath; }
		}

		/// <summary>
		/// Ein frei definierbares Zusatzargument zum Command.
		/// </summary>
		public string CommandArgument
		{
			get { return this.commandArgument; }
			set { this.commandArgument = value; }
		}

		/// <summary>
		/// Gibt an, ob das Command vor, nach oder gar nicht ausgeführt werden soll.
		/// </summary>
		public CommandBehavior CommandExecution
		{
			get { return this.commandExecution; }
			set { this.commandExecution = value; }
		}

		/// <summary>
		/// Gibt an, ob eine Session-Funktion ausgeführt werden soll.
		/// </summary>
		public SessionAction SessionAction
		{
			get { return this.sessionAction; }
			set { this.sessionAction = value; }
		}

		/// <summary>
		/// Gibt die Action zurück. Dies ist notwendig, um das Ereignis ggf. neu auslösen zu können.
		/// </summary>
		internal VirtualWizardAction ExecutedAction
		{
			get { return this.executedAction; }
		}

		/// <summary>
		/// Holt oder setzt einen Wert, der angibt, ob die Action-Area gelöscht werden soll.
		/// </summary>
		public bool ClearActionAreaMessage
		{
			get { return this.clearActionAreaMessage; }
			set { this.clearActionAreaMessage = value; }
		}

		/// <summary>
		/// Hidden from the designer and IntelliSense; used internally to redirect the switch
		/// without exposing a public setter on this type.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetNewIndex( int newIndex )
		{
			this.newIndex = newIndex;
		}
	}
}
