using System;
using System.Windows.Forms;
using System.ComponentModel;

using BrinoLin.Infrastructure.Localization;

using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

using PrireLin.Frameworks.GUIBase.AggregationClasses;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
	/// <summary>
	/// Base class for a TextBox based CoDIA datatype control. Blocks all properties and events
	/// that do not make sense for the userinteraction-indicator like font change and allows only reduced
	/// datatype support.
	/// </summary>
    /// <exclude/>
	public abstract class TextBoxBase2 : TextBox, IManagedDataControl, ITooltipClient
	{
	#region Constructor
		/// <summary>
		/// Initializes a new instance of the TextBoxBase2 class.
		/// </summary>
		public TextBoxBase2()
		{
			// The virtual DataTypeAdapter getter runs here before the derived constructor body, so
			// derived classes must create the adapter lazily in the getter.
			if (!(this.DataTypeAdapter is ITextAdapter))
				throw new InvalidOperationException("TextBoxBase2 can only use DataTypeAdapters implementing ITextAdapter!");
			
			// Starts read-only and disabled until the adapter reports a state through
			// StateChanged.
			this.DataTypeAdapter.ControlType=ParameterControlType.ReadOnly;
			this.Enabled=false;

			// Register events
			this.DataTypeAdapter.ValueChanged+=new EventHandler(dataTypeAdapter_ValueChanged);
			this.DataTypeAdapter.StateChanged+=new ControlStateChangedEventHandler(dataTypeAdapter_StateChanged);
			this.DataTypeAdapter.ObtainEditTooltipLocation+=new TooltipLocationEventHandler(dataTypeAdapter_ObtainEditTooltipLocation);
			this.DataTypeAdapter.Reseted+=new EventHandler(dataTypeAdapter_Reseted);
		}
		#endregion

	#region DataTypeAdapter implementation
		/// <summary>
		/// Must return the control specific DataTypeAdapter instance.
		/// </summary>
		protected abstract DataTypeAdapterBase DataTypeAdapter {get;}
		#endregion

	#region Design time properties
		private ExtendedHorizontalAlignment textAlign;

		/// <summary>
		/// Gets/sets the text-aligment of the control.
		/// </summary>
		public ExtendedHorizontalAlignment TextAlign_
		{
			get { return this.textAlign; }
			set
			{
				if (value!=this.textAlign)
				{
					this.textAlign=value;
					base.TextAlign=ExtendedHorizontalAlignmentConverters.
						ConvertToHorizontalAlignment(value,
						                             ((ITextAdapter)this.DataTypeAdapter).DefaultStringAlignment);
				}
			}
		}

		/// <summary>
		/// Re-declares the TextAlign property but sets it to readonly as it is controlled by
		/// the datatype allowing extended alignment.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new HorizontalAlignment TextAlign
		{
			get { return base.TextAlign; }
			set	{ base.TextAlign=value; }
		}

		/// <summary>
		/// Re-declares the Enable property and hides it from the Properties explorer.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Enabled
		{
			get	{ return base.Enabled; }
			set	{ base.Enabled=value; }
		}

		/// <summary>
		/// Re-declares the ReadOnly property and hides it from the Properties explorer.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool ReadOnly
		{
			get	{ return base.ReadOnly; }
			set	{ base.ReadOnly=value; }
		}

		/// <summary>
		/// Re-declares the Visible property and hides it from the Properties explorer.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Visible
		{
			get { return base.Visible; }
			set { base.Visible=value; }
		}
		#endregion

	#region DataTypeAdapter event handling
		private void dataTypeAdapter_StateChanged(object sender, ControlStateChangedEventArgs e)
		{
			this.Visible=e.Visible;
			this.Enabled=e.Enabled;
			// A text adapter whose string value cannot be written forces the box read-only even
			// when the state allows editing.
			this.ReadOnly=e.ReadOnly || !((ITextAdapter)this.DataTypeAdapter).StringValueWritable;
			// The adapter control type follows the effective edit state, so a disabled or
			// read-only box is always reported as ReadOnly.
			if (!this.Enabled || this.ReadOnly)
				this.DataTypeAdapter.ControlType=ParameterControlType.ReadOnly;
			else
				this.DataTypeAdapter.ControlType=ParameterControlType.UserChangeable;
		}
		
		private void dataTypeAdapter_ValueChanged(object sender, EventArgs e)
		{
			// Setting Text raises OnTextChanged, which writes the same string back to the
			// adapter's StringValue.
			this.Text=((ITextAdapter)this.DataTypeAdapter).StringValue;
		}

		private void dataTypeAdapter_ObtainEditTooltipLocation(object sender, TooltipLocationEventArgs e)
		{
			e.Position=TooltipPosition.Right;
			e.PositioningControl=this;
		}
		
		private void dataTypeAdapter_Reseted(object sender, EventArgs e)
		{
			this.Text="";
		}
		#endregion

	#region Overrides
		/// <summary>
		/// Receives the focus and triggers the edit start so the capabilities are shown.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			// EditBegin is called before the base handler so the adapter is editing before
			// GotFocus subscribers run.
			this.DataTypeAdapter.EditBegin();
			base.OnGotFocus(e);
		}

		/// <summary>
		/// Evaluates the KeyDown event and triggers confirm or abort of the content if enter or esc key were
		/// pressed.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{	
			// The adapter sees Enter and Esc first and handles confirm or abort before the base
			// key handling.
			this.DataTypeAdapter.EditKeyDown(this, e);
			base.OnKeyDown(e);
		}
		
		/// <summary>
		/// Informs the text-adapter that the input string changed
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			((ITextAdapter)this.DataTypeAdapter).StringValue=this.Text;
			base.OnTextChanged (e);
		}
		
		/// <summary>
		/// Removes the control from the skin when it loses focus.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			// EditDone runs after the base handler, so LostFocus subscribers still see the control
			// in edit state.
			base.OnLostFocus (e);
			this.DataTypeAdapter.EditDone();
		}
		#endregion
		
	#region IManagedDataControl implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void Initialize(IDataManager dataManager, IInteractionManager interactionManager,
		                       IInformationManager informationManager, IResourceManager resourceManager)
		{
			this.DataTypeAdapter.Initialize(dataManager, interactionManager, informationManager, resourceManager);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Release(ReleaseReason reason)
		{
			this.DataTypeAdapter.Release(reason);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public event EditStartedEventHandler EditStarted
		{
			add {this.DataTypeAdapter.EditStarted+=value;}
			remove {this.DataTypeAdapter.EditStarted-=value;}
		}

		[Browsable(false)]
		public DataSource DataSource
		{
			get { return this.DataTypeAdapter.DataSource; }
		}

		/// <summary>
		/// Indicates that the controls DataSource was changed, so it should transfer it.
		/// </summary>
		[Browsable(false)]
		public event DataSourceChangedEventHandler DataSourceChanged
		{
			add {this.DataTypeAdapter.DataSourceChanged+=value;}
			remove {this.DataTypeAdapter.DataSourceChanged-=value;}
		}
		#endregion

	#region IDataPathProvider implementation
		/// <summary>
		/// Data path to the component instance to observe. May be composed of the local path
		/// relative to the controls root path plus the the controls root path by providing a complete
		/// DataAccess path or just a partial path relative to the controls root path. In Absolute mode the 
		/// DataPath property must be a complete DataPath for the component to observe (e.g. '=@[GATE]:axis[1]').
		/// In Relative mode it may be a partial data path that is appended to the root path, while
		/// in Inherited mode the Path to the component is just appended to the root path without 
		/// additional delimiters.
		/// </summary>
		[Category("Codia Data")]
		[RefreshProperties(RefreshProperties.All)]
		public DataPath DataPath
		{
			get { return this.DataTypeAdapter.DataPath; }
			set { this.DataTypeAdapter.DataPath=value; }
		}
		
		private void ResetDataPath()
		{
			this.DataPath=DataPath.Empty;
		}
		
		private bool ShouldSerializeDataPath() 
		{
			// An empty path is not serialized, matching ResetDataPath which restores
			// DataPath.Empty.
			return this.DataTypeAdapter.DataPath.Length>0;
		}

		/// <summary>
		/// Determines if the path is valid. Must be explicitly set as the property is not checked for changes.
		/// </summary>
		[Category("Codia Data")]
		[DefaultValue(false)]
		public bool DataPathValid
		{
			get { return this.DataTypeAdapter.DataPathValid; }
			set { this.DataTypeAdapter.DataPathValid=value; }
		}

		/// <summary>
		/// Contains the full data path to the component.
		/// </summary>
		[Browsable(false)]
		public DataPath FullDataPath
		{
			get { return this.DataTypeAdapter.FullDataPath; }
		}

		/// <summary>
		/// Determines if the path is valid.
		/// </summary>
		[Browsable(false)]
		public bool FullDataPathValid
		{
			get { return this.DataTypeAdapter.FullDataPathValid; }
		}

		/// <summary>
		/// Used to set an external path provider to prepend when using DataPath.RelativeMode or
		/// DataPath.InheritedMode for the DataPath property of this provider. In RelativeMode the
		/// path is prependend by the root path and the delimiter (e.g. FullDataPath=RootPathProvider.FullDataPath+"=@"+DataPath);
		/// in InheritedMode the DataPath is only appended to the root without any delimiters
		/// (e.g. FullDataPath=RootPathProvider.FullDataPath+DataPath).
		/// </summary>
		[Category("Codia Data")]
		[DefaultValue(null)]
		public IDataPathProvider RootPathProvider
		{
			get { return this.DataTypeAdapter.RootPathProvider; }
			set { this.DataTypeAdapter.RootPathProvider=value; }
		}

		/// <summary>
		/// Raised when the complete full data path changes (e.g. after change of the own data path or
		/// any provider in the root path.
		/// </summary>
		[Category("Codia Events")]
		public event DataPathChangedEventHandler FullDataPathChanged
		{
			add {this.DataTypeAdapter.FullDataPathChanged+=value;}
			remove {this.DataTypeAdapter.FullDataPathChanged-=value;}
		}
		#endregion

	#region IDataStateProvider implementation
		/// <summary>
		/// Raised when the state, of this provider was updated.
		/// </summary>
		[Category("Codia Events")]
		public event DataStateChangedEventHandler DataStateChanged
		{
			add {this.DataTypeAdapter.DataStateChanged+=value;}
			remove {this.DataTypeAdapter.DataStateChanged-=value;}
		}

		/// <summary>
		/// The current state of the element.
		/// </summary>
		[Browsable(false)]
		public DataState DataState
		{
			get { return this.DataTypeAdapter.DataState; }
		}
		
		/// <summary>
		/// Provides one or multiple other providers that summarize some or all of this providers
		/// children (e.g. a Measure or servo-group summarizer).
		/// </summary>
		[Category("Codia Data")]
		[DefaultValue(null)]
		public IDataStateProvider StateSummarizer
		{
			get {return this.DataTypeAdapter.StateSummarizer;}
			set {this.DataTypeAdapter.StateSummarizer=value;}
		}

		/// <summary>
		/// Registers a state provider that summarizes this classes state.
		/// </summary>
		public void RegisterStateProvider(IDataStateProvider stateProvider)
		{
			this.DataTypeAdapter.RegisterStateProvider(stateProvider);
		}

		/// <summary>
		/// Removes a state provider that summarizes this classes state.
		/// </summary>
		public void UnregisterStateProvider(IDataStateProvider stateProvider)
		{
			this.DataTypeAdapter.UnregisterStateProvider(stateProvider);
		}
		#endregion

	#region Tooltip client implementation
		private static readonly object Event_TooltipMouseEnter = new object();
		private static readonly object Event_TooltipMouseLeave = new object();
		private static readonly object Event_TooltipHelpRequested = new object();

		/// <summary>
		/// Overriden to invoke the TooltipMouseEnter event when the mouse enters the control.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Handlers are stored in the Events list under static keys; the pattern match skips
			// the call when no handler is registered.
			if (this.Events[Event_TooltipMouseEnter] is ObjectEventHandler hnd)
				hnd(this, ObjectEventArgs.Empty);
		}

		/// <summary>
		/// Overriden to invoke the TooltipMouseLeave event when the mouse leaves the control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			if (this.Events[Event_TooltipMouseLeave] is ObjectEventHandler hnd)
				hnd(this, ObjectEventArgs.Empty);
		}

		/// <summary>
		/// Overriden to invoke the TooltipHelpRequested event when help is requested over the button.
		/// </summary>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			// Tooltip help handlers run before the base handler raises HelpRequested.
			if (this.Events[Event_TooltipHelpRequested] is ObjectHelpEventHandler hnd)
				hnd(this, ObjectEventArgs.Empty, hevent);
			base.OnHelpRequested(hevent);
		}

		/// <summary>
		/// Event handler fires when the mouse enters the control. Required for the AdvancedTooltip.
		/// </summary>
		[Browsable(false)]
		public event ObjectEventHandler TooltipMouseEnter
		{
			add { this.Events.AddHandler(Event_TooltipMouseEnter, value); }
			remove { this.Events.RemoveHandler(Event_TooltipMouseEnter, value); }
		}

		/// <summary>
		/// Event handler fires when the mouse leaves the control. Required for the AdvancedTooltip.
		/// </summary>
		[Browsable(false)]
		public event ObjectEventHandler TooltipMouseLeave
		{
			add { this.Events.AddHandler(Event_TooltipMouseLeave, value); }
			remove { this.Events.RemoveHandler(Event_TooltipMouseLeave, value); }
		}

		/// <summary>
		/// Event handler fires when the help is requested over the control.
		/// </summary>
		[Browsable(false)]
		public event ObjectHelpEventHandler TooltipHelpRequested
		{
			add { this.Events.AddHandler(Event_TooltipHelpRequested, value); }
			remove { this.Events.RemoveHandler(Event_TooltipHelpRequested, value); }
		}

		/// <summary>
		/// Returns a tooltip template for this control created for the given tooltip event.
		/// </summary>
		/// <param name="destObject">The data providing this tooltip.</param>
		/// <param name="ttEvent">The event that triggered this tooltip.</param>
		/// <returns>A configured tooltip instance to show</returns>
		public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent)
		{
			// Caption comes from the adapter label and text from its help, both read on every
			// request.
			TooltipTemplate tooltip=TooltipTemplate.CreateByEvent(ttEvent,this);
			tooltip.Text=DataTypeAdapter.Help; // help provides the tooltips text content
			tooltip.Caption=DataTypeAdapter.Label; // label provides the tooltips caption content
			return tooltip;
		}
		#endregion
	}
}
