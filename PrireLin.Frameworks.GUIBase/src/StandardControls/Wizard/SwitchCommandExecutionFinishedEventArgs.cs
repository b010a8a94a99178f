namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Kapselt die Daten für das Ereignis, das zum Ende der Ausführung der Seitenwechselaktion durch das <see cref="Wizard"/> ausgelöst wird.
	/// </summary>
	public class SwitchCommandExecutionFinishedEventArgs : PageSwitchEventArgs
	{
		#region private Member
		private PrireLin.DataTypes.ECommandState	commandExecutionResult;
		/// <summary>
		/// Can be empty when the params list is left out, or null if null is passed explicitly.
		/// </summary>
		private string[]						commandExecutionResultMessages;
		#endregion

		#region .ctor
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="SwitchCommandExecutionFinishedEventArgs"/> Klasse. Dieser Konstruktor
		/// ist ausschließlich dem Aufruf intern vorbehalten.
		/// </summary>
		/// <param name="oldIndex">Der Index der bisher angezeigten <see cref="WizardPage"/>.</param>
		/// <param name="newIndex">Der Index der gewünschten <see cref="WizardPage"/>.</param>
		/// <param name="commandExecutionResult">Das Ergebnis der virtuellen Wizardaktion.</param>
		/// <param name="commandExecutionResultMessages">Null oder mehrere Nachrichten zum Ergebnis der virtuellen Wizardaktion.</param>
		internal SwitchCommandExecutionFinishedEventArgs(
			int oldIndex,
			int newIndex,
			PrireLin.DataTypes.ECommandState commandExecutionResult,
			params string[] commandExecutionResultMessages )
			: base( oldIndex, newIndex )
		{
			this.commandExecutionResult				=  commandExecutionResult;
			this.commandExecutionResultMessages		=  commandExecutionResultMessages;
		}
		#endregion

		#region public Properties
		/// <summary>
		/// Der Index der anzuzeigenden <see cref="PrireLin.Frameworks.GUIBase.StandardControls.Wizard.WizardPage"/>.
		/// </summary>
		public new int NewIndex
		{
			// Writable here, unlike in PageSwitchEventArgs, so a handler of the finished event can
			// change the page shown next.
			get { return this.newIndex; }
			set { this.newIndex = value; }
		}

		/// <summary>
		/// Das Ergebnis der im newIndex spezifizierten <see cref="PrireLin.Frameworks.GUIBase.StandardControls.Wizard.VirtualWizardAction"/>.
		/// </summary>
		public PrireLin.DataTypes.ECommandState CommandExecutionResult
		{
			get { return this.commandExecutionResult; }
		}

		/// <summary>
		/// 0 oder mehr Nachrichten aus der Ausführung des durch newIndex spezifizierten <see cref="PrireLin.Frameworks.GUIBase.StandardControls.Wizard.VirtualWizardAction"/>.
		/// </summary>
		public string[] CommandExecutionResultMessages
		{
			get { return this.commandExecutionResultMessages; }
		}
		#endregion
	}
}
