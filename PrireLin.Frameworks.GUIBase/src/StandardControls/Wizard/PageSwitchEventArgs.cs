namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Kapselt die Daten für das Ereignis des Wechselns einer WizardPage durch das <see cref="Wizard"/>.
	/// </summary>
	public class PageSwitchEventArgs : System.EventArgs
	{
		/// <summary>
		/// Read-only for all subclasses, unlike newIndex, which derived event args may rewrite.
		/// </summary>
		private int oldIndex;
		/// <summary>
		/// Protected so the derived args can expose a setter for the target page index.
		/// </summary>
		protected int newIndex;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="PageSwitchEventArgs"/> Klasse
		/// </summary>
		/// <param name="oldIndex">Der Index der alten <see cref="WizardPage"/>.</param>
		/// <param name="newIndex">Der Index der neuen <see cref="WizardPage"/>.</param>
		public PageSwitchEventArgs(int oldIndex, int newIndex)
			: base()
		{
			this.oldIndex = oldIndex;
			this.newIndex = newIndex;
		}

		/// <summary>
		/// Holt den Index der alten <see cref="WizardPage"/>.
		/// </summary>
		public int OldIndex
		{
			get { return this.oldIndex; }
		}

		/// <summary>
		/// Holt den Index der neuen <see cref="WizardPage"/>.
		/// </summary>
		public int NewIndex
		{
			get { return this.newIndex; }
		}
	}
}
