using System.ComponentModel;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Kapselt die Daten für das Ereignis des Wechselns einer WizardPage durch eine Aktion des dazugehörigen <see cref="Wizard"/>. 
	/// Erlaubt das Ändern des Index der neuen <see cref="WizardPage"/>. Kann das Ereignis abbrechen.
	/// </summary>
	public class ExtActionPageSwitchEventArgs : ActionPageSwitchEventArgs
	{
		/// <summary>
		/// Starts false, so a switch proceeds unless a handler sets it.
		/// </summary>
		bool cancel = false;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="ExtActionPageSwitchEventArgs"/> Klasse.
		/// </summary>
		/// <param name="oldIndex">Der Index der alten <see cref="WizardPage"/>.</param>
		/// <param name="newIndex">Der Index der neuen <see cref="WizardPage"/>.</param>
		internal ExtActionPageSwitchEventArgs( int oldIndex, int newIndex, VirtualWizardAction executedAction ) : base( oldIndex, newIndex, executedAction )
		{ }

		#region Ereignisse
		/// <summary>
		/// Ein Ereignis, das ausgelöst wird, bevor das <see cref="Wizard"/> zur gewünschten <see cref="WizardPage"/> wechselt.
		/// </summary>
		public event ExtActionPageSwitchEventHandler BeforeSwitch;
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Holt oder setzt den Index der Seite, zu der das <c>Wizard</c> wechselt. 
		/// Ergibt diese Eigenschaft <c>-1</c> oder einen Wert, der größer ist als die Anzahl vorhandener Seiten, wird das <c>Wizard</c> geschlossen.
		/// </summary>
		public new int NewIndex
		{
			// Hides the read-only base property so handlers can redirect the wizard; -1 closes it
			// according to the summary above.
			get { return this.newIndex; }
			set { this.newIndex = value; }
		}

		/// <summary>
		/// Holt oder setzt einen Wert, der angibt, ob das Weiterschalten des Wizards zur selektierten Seite abgebrochen werden soll.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Handlers receive this same instance, so their changes to Cancel or NewIndex are seen by
		/// the caller afterwards.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		internal void RaiseBeforeSwitchEvent( object sender )
		{
			// No subscriber is a valid case; nothing is raised then.
			if ( this.BeforeSwitch != null )
				this.BeforeSwitch( sender, this );
		}
		#endregion

	}
}
