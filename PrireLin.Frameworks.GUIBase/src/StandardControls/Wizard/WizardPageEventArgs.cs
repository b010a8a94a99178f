namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Kapselt Daten für WizardPage-Events.
	/// </summary>
	public class WizardPageEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set only by the constructor and exposed read-only, so handlers cannot swap the page that
		/// raised the event.
		/// </summary>
		private WizardPage wizardPage;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="WizardPageEventArgs"/> Klasse.
		/// </summary>
		/// <param name="wizardPage">Die <see cref="WizardPage"/>, die das Event ausgelöst hat.</param>
		public WizardPageEventArgs(WizardPage wizardPage)
			: base()
		{
			this.wizardPage = wizardPage;
		}

		/// <summary>
		/// Ruft die WizardPage ab, die das Event ausgelöst hat.
		/// </summary>
		public WizardPage WizardPage
		{
			get { return this.wizardPage; }
		}
	}
}
