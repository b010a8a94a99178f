using System.Windows.Forms;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.GUIBase.AggregationClasses
{
	/// <summary>
	/// Aggregationsklasse zur Realisierung Managed Control Container
	/// </summary>
	public class ManagedControlContainer : IManagedControlContainer
	{
		#region Aggregation private Attribute
		private Control parentObject;
		private IControlManager controlManager;
		#endregion

		public ManagedControlContainer ( Control parentObject )
		{
			// Subscribes at once; added or removed controls are handled only after Initialize has
			// set the control manager.
			DbC.RequireParameterNotNull( this, parentObject );
			this.parentObject = parentObject;

			parentObject.ControlAdded += new ControlEventHandler( this.ParentObject_ControlAdded );
			parentObject.ControlRemoved += new ControlEventHandler( this.ParentObject_ControlRemoved );
		}

		public bool Initialized
		{
			get {return this.controlManager != null;}
		}

		public IControlManager ControlManager
		{
			get {return this.controlManager;}
		}

		#region private Methoden
		private void ParentObject_ControlAdded( object sender, ControlEventArgs e )
		{
			// Controls added before initialization are picked up by RegisterSubControls in
			// Initialize.
			if ( this.Initialized )
				RegisterControl( e.Control );
		}

		private void ParentObject_ControlRemoved( object sender, ControlEventArgs e )
		{
			if ( this.Initialized )
				UnregisterControl( e.Control );
		}
		#endregion

		#region public Methoden
		public void RegisterSubControls( Control control )
		{
			// Needs an initialized controlManager, or registering an IManageableControl would fail
			// on null.
			foreach( Control control1 in control.Controls )
				RegisterControl( control1 );
		}

		private void RegisterControl( Control control )
		{
			if ( control is IManageableControl )
				controlManager.RegisterManageableControl( control as IManageableControl );

			// explicit unmanaged controls
			if ( ! ( control is IManagedControlContainer ) )
				RegisterSubControls( control );
		}

		private void UnregisterSubControls( Control control )
		{
			foreach( Control control1 in control.Controls )
				UnregisterControl( control1 );
		}

		private void UnregisterControl( Control control )
		{
			if ( control is IManageableControl )
				controlManager.UnregisterManageableControl( control as IManageableControl );

			// explicit unmanaged controls
			if ( ! ( control is IManagedControlContainer ) )
				UnregisterSubControls( control );
		}
		#endregion

		#region IManageableControl Members

		/// <summary>
		/// Das Ereignis, welches zum Initialisieren der Member der <see cref="ManagedControlContainer"/> Klasse aufgerufen wird.
		/// </summary>
		/// <param name="controlManager">Der controlManager, an den sich der ManagedControlContainer anhängen soll.</param>
		/// <param name="interactionManager">Der interactionManager, an den sich der ManagedControlContainer anhängen soll.</param>
		/// <param name="informationManager">Der informationManager, an den sich der ManagedControlContainer anhängen soll.</param>
		/// <param name="resourceManager">Der resourceManager, an den sich der ManagedControlContainer anhängen soll.</param>
		public void Initialize( IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager )
		{
			DbC.RequireParameterNotNull( this, controlManager );
			this.controlManager = controlManager;
			// Existing children are registered only after controlManager is assigned, because
			// RegisterControl uses it.
			RegisterSubControls( this.parentObject );

			// Components are not child controls, so managed components of an IComponentContainer
			// are registered separately; they are not unregistered on Release.
			if ( this.parentObject is IComponentContainer)
				foreach ( System.ComponentModel.Component component in (this.parentObject as IComponentContainer).Components )
					if ( component is IManageableControl)
						this.controlManager.RegisterManageableControl ( component as IManageableControl );
		}

		/// <summary>
		/// Das Ereignis, welches aufgerufen wird, wenn der anderseitige Konstrukt den eigenen Verwendung freigibt.
		/// </summary>
		/// <param name="reason">Der Grund der Freigabe.</param>
		public void Release( ReleaseReason reason )
		{
			// Only drops the manager, which makes the add and remove handlers inactive; the
			// controls already registered are not unregistered.
			this.controlManager = null;
		}

		#endregion
	}
}
