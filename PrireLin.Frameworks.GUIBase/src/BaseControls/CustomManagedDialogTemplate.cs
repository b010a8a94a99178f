using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;

using PrireLin;
using PrireLin.Frameworks.GUIBase.AggregationClasses;

namespace PrireLin.Frameworks.GUIBase.BaseControls
{
	/// <summary>
	/// Defines a CustomManagedDialogTemplate.
	/// Use this dialog template instead of PrireLin's standard CustomDialogTemplate class
	/// to provide dialog layout support for CoDIA parameter controls. The base class itself
	/// simply provides a top panel, with a horizontal line, and a bottom panel with an
	/// "Ok" button. To obtain a fully usable dialog just populate the CustomContents
	/// panel and CustomButtons panel, and remove the ones you don't need anymore.
	/// </summary>
	[ToolboxItem(false)]
	public class CustomManagedDialogTemplate : CustomDialogTemplate, IManagedControlContainer
	{
		private System.ComponentModel.IContainer components;
		
		
		// This variable stores the current control manager,
		// which manages the parameter controls which are
		// placed on this dialog.
		IControlManager controlManager;
		
		// This variable stores the current interaction manager,
		// which can be used to receive messages about user
		// interactions.
		IInteractionManager interactionManager;
		
		// This variable stores the current information manager,
		// which can be used to generate informations for the user.
		IInformationManager informationManager;
		
		// This variable stores the current resource manager,
		// allowing to query resources used on this dialog.
		IResourceManager resourceManager;
		
		// This variable implements the functionality shared between
		// the ManagedDataControlBase class and its aggregational class.
		ManagedControlContainer managedDataControlContainerImpl;
		
		
		#region IContainer implementation
		
		#region IDisposable implementation
		
		/// <summary>
		/// This class overrides Dispose to clean up the component list.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#endregion
		
		/// <summary>
		/// Gets all the components in the container.
		/// </summary>
		[Browsable(false)]
		public System.ComponentModel.ComponentCollection Components
		{
			// Throws if the field is null; that would happen only if InitializeComponent did not
			// run.
			get { return this.components.Components; }
		}

		#endregion
		
		
		#region IContainerControl implementation
		
		/// <summary>
		/// Returns the control manager providing access to all managed
		/// controls on this dialog.
		/// </summary>
		protected IControlManager ControlManager
		{
			get { return this.controlManager; }
		}
		
		
		/// <summary>
		/// Returns the resource manager, which allows to retrieve
		/// all those resources from within CoDIA.
		/// </summary>
		protected IResourceManager ResourceManager
		{
			get { return this.resourceManager; }
		}
		
		
		/// <summary>
		/// Returns the information manager, which allows to display messages
		/// on the user's screen.
		/// </summary>
		protected IInformationManager InformationManager
		{
			get { return this.informationManager; }
		}
		
		
		/// <summary>
		/// Returns the interaction manager, which allows to communicate messages
		/// about user interactions on the dialog.
		/// </summary>
		protected IInteractionManager InteractionManager
		{
			get { return this.interactionManager; }
		}
		
		
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public CustomManagedDialogTemplate()
		{
			InitializeComponent();

			// Created after InitializeComponent so the container helper sees a fully built dialog.
			managedDataControlContainerImpl = new ManagedControlContainer(this);
		}
		
		
		/// <summary>
		/// This method should be called when initalizing the control. It provides all required helper
		/// instances. Within the OnInitialize call you might already set up necessary data container,
		/// by linking these data containers tho appropriate datatype adapters of managed CoDIA parameter
		/// controls.
		/// </summary>
		/// <param name="controlManager">
		/// The control manager, which keeps track of the managed controls on the dialog.
		/// </param>
		/// <param name="interactionManager">
		/// This interaction manager may be used to provide interactions on this dialog. As an example,
		/// it will be used to raise warning-, error- and notify messages. 
		/// </param>
		/// <param name="informationManager">
		/// This information manager may be used to prompt informations for the user. As an example,
		/// it will be used to raise information- and question messages.
		/// </param>
		/// <param name="resourceManager">
		/// This resource manager allows to retrieve all localized resources from within CoDIA.
		/// </param>
		public void Initialize(IControlManager controlManager, IInteractionManager interactionManager,
		                       IInformationManager informationManager, IResourceManager resourceManager)
		{
			// Stored before the helper is initialized, so overrides of OnInitialize can already
			// use the protected manager properties.
			this.controlManager = controlManager;
			this.interactionManager = interactionManager;
			this.informationManager = informationManager;
			this.resourceManager = resourceManager;

			// Child managed controls are initialized before OnInitialize runs on the dialog
			// itself.
			managedDataControlContainerImpl.Initialize(controlManager, interactionManager, informationManager, resourceManager);
			
			// Runs last, so subclasses see the managers and the already initialized helper.
			this.OnInitialize();
		}
		
		
		/// <summary>
		/// This method should be called before releasing the control, and before any parts
		/// get deleted, which are still referenced by the control. Also all data container, which were
		/// linked to datatype adapters get unlinked, maybe leading to a complete reset of the aggregated
		/// parameter controls. You may want to care about the release flag, to use a reasonable reset method
		/// after releasing the controls, since releasing leads to data loss. Cancel means that data has not
		/// been changed, so you only need to reset your data structure. Okay means, that data has been comitted
		/// and the next time the control gets initilized again, the previous data needs to be restored from
		/// the datatype adapters. Abort means, that the control has been reset to its default, which you may
		/// also use, to reinit controls with their default values here. Reset is basically the same as Abort,
		/// but without an underlying user interactions, which caused this servive to fail. Aggregated parameter
		/// controls, which are handled by their data containers, will automatically called to this service, when
		/// the data container gets released itsself. This service gets called automatically before a control
		/// gets destructed.
		/// </summary>
		/// <param name="reason">
		/// This parameter describes, why the control has been released.
		/// </param>
		public void Release(ReleaseReason reason)
		{
			// Reverse of Initialize: the subclass releases first while the managed children are
			// still linked, then the helper releases them.
			OnRelease(reason);

			managedDataControlContainerImpl.Release(reason);
		}
		
		#endregion


		
		#region Design
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		
		
		
		#region IManageableControl implementation
		
		/// <summary>
		/// Gets called, when a custom manageable control is initialized
		/// by the ManagedToolControlContainer. The contol may setup its
		/// components here, after the actual property values are known.<br />
		/// Is called before any event handler gets attached, before any data containers
		/// get added, and before any children control get initialized. This method is to be
		/// overwritten, when implementing a custom managed control.
		/// </summary>
		protected virtual void OnInitialize()
		{ }


		/// <summary>
		/// Gets called, when a custom manageable control gets released
		/// by the ManagedToolControlContainer. The contol may release any
		/// resources here, after the application finished using the control.<br />
		/// Is called before any event handler gets detached. This method is to be
		/// overwritten, when implementing a custom managed control.
		/// </summary>
		/// <param name="reason">
		/// This parameter describes, why the control has been released.
		/// </param>
		protected virtual void OnRelease(ReleaseReason reason)
		{ }
		
		#endregion
	}
}
