/*
 * Holds one resource manager for a component tree and raises Initialize when a new one is assigned
 * through SetResourceManager; until then Initialized is false and ResourceManager returns null.
 */
using System;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Components
{
	/// <summary>
	/// Provides methods to set the resource-pool to use. (Done automatically at program-initialization in most cases).
	/// </summary>
	public class ResourceManagerProvider : Component, IResourceManagerProvider
	{
		private System.ComponentModel.IContainer components;

		private IResourceManager resourceManager;

		/// <summary>
		/// Disposes only the inner container that InitializeComponent creates; the resource manager
		/// held here is not disposed.
		/// </summary>
		protected  override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#region Constructors

		/// <summary>
		/// Adding itself to the container means that disposing the container also disposes this
		/// component.
		/// </summary>
		public ResourceManagerProvider(System.ComponentModel.IContainer container)
		{
			///
			/// Erforderlich für die Unterstützung von Windows.Forms-Klassenkompositions-Designer
			///
			container.Add(this);
			InitializeComponent();
		}

		public ResourceManagerProvider()
		{
			///
			/// Erforderlich für die Unterstützung von Windows.Forms-Klassenkompositions-Designer
			///
			InitializeComponent();
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetResourceManager(IResourceManager resourceManager)
		{
            DbC.RequireParameterNotNull(this, resourceManager);
			// Assigning the same instance again does nothing, so Initialize fires once per
			// distinct manager, not once per call.
			if (resourceManager != this.resourceManager)
			{
				this.resourceManager = resourceManager;
				if (this.resourceManager != null && Initialize != null)
				{
					// Handlers run after the field is updated, so they can already read
					// ResourceManager and see Initialized as true.
					Initialize(this, EventArgs.Empty);
				}
			}
		}

        [Category("Codia Events")]
        public event EventHandler Initialize;

		[Browsable(false)]
		public bool Initialized
		{
			get { return resourceManager != null; }
		}

		[Browsable(false)]
		public IResourceManager ResourceManager
		{
			get { return resourceManager; }
		}
	}
}
