using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;
using PrireLin.Frameworks.GUIBase.Design;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.NativeControls.Classes;
using PrireLin.DataTypes;
using PrireLin.Frameworks.GUIBase.DataTypeAdapters;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Frameworks.GUIBase.StandardControls.Wizard
{
	/// <summary>
	/// Provides a standard Wizard to guide the user through a defined order of pages.
	/// </summary>
	/// <remarks>
	/// The Wizard is essentially a rich user control that automatically arranges
	/// it's contained WizardPages and manages the interaction of the implemented
	/// action buttons with the control flow (<see cref="Back"/>, <see cref="Next"/>, <see cref="Cancel"/>,
	/// <see cref="Restart"/>, <see cref="Close"/>).
	/// </remarks>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(GuiManager), "StandardControls.Wizard.Wizard.bmp")]
	[Designer(typeof(WizardDesigner))]
	public class Wizard : UserControl, IManagedControlContainer, IManagedSessionController, IManageableControl
	{
		/// <summary>
		/// The default value for the <see cref="DefaultInfoAreaWidth"/> property.
		/// </summary>
		internal const int DefaultInfoAreaWidthDefault = 144;

		/// <summary>
		/// The default height of the button area.
		/// </summary>
		private const int ButtonAreaHeightDefault = 48;


		/// <summary>
		/// Provides the control that displays the cancel button.
		/// </summary>
		private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonCancel;
		
		/// <summary>
		/// Provides the control that displays the next button.
		/// </summary>
		internal PrireLin.Components.GUI.NativeControls.AdvancedButton buttonNext;
		
		/// <summary>
		/// Provides the control that displays the back button.
		/// </summary>
		internal PrireLin.Components.GUI.NativeControls.AdvancedButton buttonBack;
		
		/// <summary>
		/// Provides the control that displays the restart button.
		/// </summary>
		private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonRestart;
		
		/// <summary>
		/// Provides the control that displays the close button.
		/// </summary>
		private PrireLin.Components.GUI.NativeControls.AdvancedButton buttonClose;

		/// <summary>
		/// Provides the control that displays the help button.
		/// </summary>
		internal PrireLin.Components.GUI.NativeControls.AdvancedButton buttonHelp;

		/// <summary>
		/// The seperator control that contains the action bar area.
		/// </summary>
		internal Seperator seperatorActionArea;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Initializes the controls with the needed designer interface functions.
		/// </summary>
		private void InitializeComponent() {
			this.buttonCancel = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonNext = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonBack = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonHelp = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonRestart = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonClose = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.seperatorActionArea = new PrireLin.Components.GUI.NativeControls.Seperator();
			this.seperatorActionArea.SuspendLayout();
			this.SuspendLayout();

			this.buttonCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonCancel.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.Enabled = false;
			this.buttonCancel.Location = new System.Drawing.Point(464, 12);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(100, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.buttonCancel.SizeChanged += new EventHandler(Button_SizeChanged);

			this.buttonNext.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonNext.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
			this.buttonNext.AutoSize = true;
			this.buttonNext.Enabled = false;
			this.buttonNext.Location = new System.Drawing.Point(344, 12);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new Size(100, 23);
			this.buttonNext.TabIndex = 3;
			this.buttonNext.Text = "Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			this.buttonNext.SizeChanged += new EventHandler(Button_SizeChanged);

			this.buttonBack.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonBack.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
			this.buttonBack.AutoSize = true;
			this.buttonBack.Enabled = false;
			this.buttonBack.Location = new System.Drawing.Point(240, 12);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new Size(100, 23);
			this.buttonBack.TabIndex = 2;
			this.buttonBack.Text = "< Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			this.buttonBack.SizeChanged += new EventHandler(Button_SizeChanged);

			this.buttonHelp.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.buttonHelp.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
			this.buttonHelp.AutoSize = true;
			this.buttonHelp.Location = new System.Drawing.Point(8, 12);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new Size(100, 23);
			this.buttonHelp.TabIndex = 0;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.Visible = false;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			this.buttonHelp.SizeChanged += new EventHandler(Button_SizeChanged);

			this.buttonRestart.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonRestart.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
			this.buttonRestart.AutoSize = true;
			this.buttonRestart.Enabled = false;
			this.buttonRestart.Location = new System.Drawing.Point(120, 12);
			this.buttonRestart.Name = "buttonRestart";
			this.buttonRestart.Size = new Size(100, 23);
			this.buttonRestart.TabIndex = 1;
			this.buttonRestart.Text = "<< Restart";
			this.buttonRestart.Click += new System.EventHandler(this.buttonRestart_Click);
			this.buttonRestart.SizeChanged += new EventHandler(Button_SizeChanged);

			this.buttonClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonClose.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Width;
			this.buttonClose.AutoSize = true;
			this.buttonClose.Location = new System.Drawing.Point(464, 12);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(100, 23);
			this.buttonClose.TabIndex = 6;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			this.buttonClose.SizeChanged += new EventHandler(Button_SizeChanged);


			this.seperatorActionArea.Controls.AddRange(new System.Windows.Forms.Control[]
				{
					this.buttonRestart,
					this.buttonNext,
					this.buttonBack,
					this.buttonHelp,
					this.buttonCancel,
					this.buttonClose
				});
			this.seperatorActionArea.Location = new System.Drawing.Point(0, 208);
			this.seperatorActionArea.Name = "seperatorActionArea";
			this.seperatorActionArea.Size = new System.Drawing.Size(576, Wizard.ButtonAreaHeightDefault);
			this.seperatorActionArea.TabIndex = 0;
			this.seperatorActionArea.LayoutCompleted += new LayoutEventHandler(seperatorActionArea_LayoutCompleted);

			this.Controls.Add(this.seperatorActionArea);

			this.Name = "Wizard";
			this.Size = new System.Drawing.Size(576, 256);

			this.seperatorActionArea.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}





		#region member variables

		/// <summary>
		/// An optional page to be used as the first page on initialisation.
		/// </summary>
		private int startPageOverride = -1;

		/// <summary>
		/// Backing field of the DefaultInfoAreaWidth property.
		/// </summary>
		private int defaultInfoAreaWidth = Wizard.DefaultInfoAreaWidthDefault;
		
		/// <summary>
		/// The resource manager passed on initialization.
		/// </summary>
		private BrinoLin.Infrastructure.Localization.IResourceManager resourceManager;
		
		/// <summary>
		/// Backing field of the ConnectionBreakAction property.
		/// </summary>
		private VirtualWizardAction actionConnnectionBreak = new VirtualWizardAction(SessionAction.None, PageSelection.None, true);
		
		/// <summary>
		/// Backing field of the ConnectionEstablishedAction property.
		/// </summary>
		private VirtualWizardAction actionConnnectionEstablish = new VirtualWizardAction(SessionAction.None, PageSelection.None, true);
		
		/// <summary>
		/// Backing field of the ExternalCloseAction property.
		/// </summary>
		private VirtualWizardAction actionExternalClose = new VirtualWizardAction(SessionAction.Revert, PageSelection.None, false);

		#endregion
		#region ' EVENT_... ' variables

		private static readonly object EVENT_PAGEADDED = new object();
		private static readonly object EVENT_PAGEREMOVED = new object();
		private static readonly object EVENT_PAGEENTER = new object();
		private static readonly object EVENT_PAGELEAVE = new object();
		private static readonly object EVENT_BACK = new object();
		private static readonly object EVENT_NEXT = new object();
		private static readonly object EVENT_CANCEL = new object();
		private static readonly object EVENT_RESTART = new object();
		private static readonly object EVENT_CLOSE = new object();
		private static readonly object EVENT_HELP = new object();
		private static readonly object EVENT_CONNECTION_BREAK = new object();
		private static readonly object EVENT_CONNECTION_ESTABLISH = new object();
		private static readonly object EVENT_EXTERNAL_CLOSE = new object();

		#endregion

		/// <summary>
		/// Instantiates a new intance of the Wizard class.
		/// </summary>
		public Wizard() {
			this.InitializeComponent();
			this.Dock = DockStyle.Fill;

			// create WizardPageCollection instance
			this.pages = new WizardPageCollection(this);

			// set default height of the action area
			this.seperatorActionArea.Height = ButtonAreaHeightDefault;
			
			// create the header controller instance
			this.defaultWizardPageHeaderController = new DefaultWizardPageHeaderController(this);
			// Header layout stays suspended until OnLoad resumes it.
			this.defaultWizardPageHeaderController.SuspendLayout();
		}
		


		#region control properties

		/// <summary>
		/// Overrides the <see cref="Control.DefaultMargin"/> property.
		/// </summary>
		/// <remarks>As this control overrides the control flow, this property is useless in this context.\n
		/// (This is no error!) Therefore set to <see cref="Padding.Empty"/>.</remarks>
		protected override Padding DefaultMargin {
			get {	
				return Padding.Empty;
			}
		}
		
		/// <summary>
		/// Gets or sets which edge of the parent container a control is docked to.
		/// </summary>
		/// <remarks>This property overrides the original <see cref="Control.Dock"/> property
		/// to manage some restrictions imposed on the Wizard control.\n
		/// They are necessary as the control needs to fill the whole parent container
		/// of the GUI (that is the form of the application).</remarks>
		/// <value>Always <see cref="DockStyle.Fill"/></value>
		[
		DefaultValue(DockStyle.Fill),
		Category( "Layout"),
		Description( "Gets or sets which edge of the parent container a control is docked to.")
		]
		public new DockStyle Dock {
			get {	
				return base.Dock;
			}
			set {	
				base.Dock = value;
			}
		}


		/// <summary>
		/// Gets the collection of controls contained within the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ControlCollection Controls {
			get {	
				return base.Controls;
			}
		}


		/// <summary>
		/// Gets the collection of wizard pages in this tab control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[
		Editor(typeof(WizardPageCollectionEditor), typeof(UITypeEditor)),
		Description("Gets the collection of wizard pages in this tab control.")
		]
		public WizardPageCollection Pages {
			get {	
				return this.pages;
			}
		}

		/// <summary>
		/// Backing store of the <see cref="Pages" /> property.
		/// </summary>
		private WizardPageCollection pages;


		/// <summary>
		/// Gets or sets the index of the WizardPage that is initially displayed.
		/// </summary>
		/// <remarks>This index is used as entry point whenever the sessions
		/// needs an initial activation or reinitialization.</remarks>
		[
		DefaultValue(default(int)),
		Category("Wizard")
		]
		public int StartPageIndex {
			get {
				return this.startPageIndex;
			}
			set {
				this.startPageIndex = value;
			}
		}

		/// <summary>
		/// Backing field of the <see cref="StartPageIndex" /> property.
		/// </summary>
		private int startPageIndex = 0;


		/// <summary>
		/// Gets or sets the currently visible page of the Wizard.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WizardPage SelectedPage {
			get {	
				return this.selectedPage;
			}
			set {
				if (value != this.selectedPage) {
					int newIndex = this.pages.IndexOf(value);
					// A page that is not in Pages is rejected here instead of being passed on as
					// index -1.
					if (newIndex < 0) { throw new ArgumentException("The passed wizard page is not part of the wizard!", "SelectedPage"); }
					this.SelectedIndex = newIndex;
				}
			}
		}

		/// <summary>
		/// Gets or sets index of the currently visible page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int SelectedIndex {
			get {	
				return this.pages.IndexOf(this.selectedPage);
			}
			set {	
				if (value < 0 || value >= this.pages.Count) {
					throw new ArgumentOutOfRangeException("SelectedIndex", value, "The desired page index does not exist!");
				}

				// if the primary page has not been selected yet, start with selected page
				if (this.selectedPage == null) {
					// Before the first activation the index is only remembered. InitializeWizard
					// then uses it instead of StartPageIndex.
					this.startPageOverride = value;
				}
				// otherwise start the switch procedure
				else if (value != this.SelectedIndex) {	
					// notify of an internal page switch request
					ActionPageSwitchEventArgs switchEventArgs = new ActionPageSwitchEventArgs(this.SelectedIndex, value, null);
					// A direct selection goes through SwitchToPage with no performing action, so
					// no session action or command is run.
					this.SwitchToPage(switchEventArgs);
				}
			}
		}


		/// <summary>
		/// Provides access to the DefaultWizardPageHeaderController instance.
		/// </summary>
		/// <remarks>The <see cref="DefaultWizardPageHeaderController" /> permits to access all time standard
		/// properties of a wizard. These properties are the identical in any session
		/// and do not change an any model. Therefore these properties can (and should!)
		/// be configured at design time.</remarks>
		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DefaultWizardPageHeaderController DefaultWizardPageHeaderController {
			get {	
				return this.defaultWizardPageHeaderController;
			}
		}

		/// <summary>
		/// Holds the backing store of the <see cref="DefaultWizardPageHeaderController" /> property.
		/// </summary>	
		private DefaultWizardPageHeaderController defaultWizardPageHeaderController;



		// --------------------
		// virtual low-level actions
		// --------------------

		/// <summary>
		/// Performed action if the application is closed externally.
		/// </summary>
		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VirtualWizardAction ExternalCloseAction {
			get {	
				return this.actionExternalClose;
			}
		}
		
		/// <summary>
		/// Performed action if the connection broke.
		/// </summary>
		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VirtualWizardAction ConnectionBreakAction {
			get {	
				return this.actionConnnectionBreak;
			}
		}
		
		/// <summary>
		/// Performed action if the connection is established.
		/// </summary>
		[Category("Wizard")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public VirtualWizardAction ConnectionEstablishedAction {
			get {	
				return this.actionConnnectionEstablish;
			}
		}

		#endregion
		#region local properties

		/// <summary>
		/// Gets or sets whether the help button should be visible.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(false),
		Category("Wizard")
		]
		public bool HelpButtonVisible {
			get {	
				return this.buttonHelp.Visible;
			}
			set {	
				this.buttonHelp.Visible = value;
			}
		}


		/// <summary>
		/// Gets or sets an optional message that is displayed in the action area.
		/// </summary>
		/// <value>If the callback delegates of the message template are null, nothing will be displayed.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IMessageTemplate ActionAreaMessage {
			get {	
				return this.actionAreaMessageTemplate;
			}
			set {
				// avoid performing actions on unchanged values
				if (value != this.actionAreaMessageTemplate) {
					this.actionAreaMessageTemplate = value;

					// remove message control if existant
					if (this.actionAreaMessage != null) {
						this.seperatorActionArea.Controls.Remove(this.actionAreaMessage);
						(this.seperatorActionArea.LayoutEngine as AdvancedLayoutEngine).StaticControls.Clear();
						this.actionAreaMessage = null;
					}
					// and add Message control if needed
					if (this.actionAreaMessageTemplate != null) {
						this.actionAreaMessage = new MessageAreaEntry(this.actionAreaMessageTemplate, MessageLayout.InlineLeft, 5, 1, null);
						(this.seperatorActionArea.LayoutEngine as AdvancedLayoutEngine).StaticControls.Add(this.actionAreaMessage);
						
						// decorate message control as tooltip style
						if (this.actionAreaMessageTooltipStyle) {
							this.actionAreaMessage.Padding = new Padding(3);
							this.actionAreaMessage.BackColor = SystemColors.Info;
							this.actionAreaMessage.PaintBackground += new PaintEventHandler(actionAreaMessage_Paint);
						}
						
						// and finally add to actionbar seperator
						this.seperatorActionArea.Controls.Add(this.actionAreaMessage);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the <see cref="ActionAreaMessage"/> shuld be rendered in tooltip style.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool ActionAreaMessageTooltipStyle {
			get {	
				return this.actionAreaMessageTooltipStyle;
			}
			set {
				// avoid performing actions on unchanged values
				if (value != this.actionAreaMessageTooltipStyle) {	
					// reset attributes if message is present
					if (this.actionAreaMessageTooltipStyle && this.actionAreaMessage != null) {	
						// The old tooltip decoration is removed before the flag changes, so the
						// handler is never attached twice.
						this.actionAreaMessage.PaintBackground -= new PaintEventHandler(actionAreaMessage_Paint);
						this.actionAreaMessage.BackColor = Color.Empty;
						this.actionAreaMessage.Padding = Padding.Empty;
					}

					this.actionAreaMessageTooltipStyle = value;

					// decorate message control as tooltip style
					if (this.actionAreaMessageTooltipStyle && this.actionAreaMessage != null) {	
						this.actionAreaMessage.PaintBackground += new PaintEventHandler(actionAreaMessage_Paint);
						this.actionAreaMessage.BackColor = SystemColors.Info;
						this.actionAreaMessage.Padding = new Padding(3);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the height of the action button area.
		/// </summary>
		/// <value>Has to be 0 or greater.\n
		/// The height is set in pixels.</value>
		[
		Category("Codia Appearance"),
		DefaultValue(ButtonAreaHeightDefault),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public int ButtonAreaHeight {
			get {
				return this.seperatorActionArea.Height;
			}
			set {
				if (value != this.seperatorActionArea.Height) {
					this.seperatorActionArea.Height = value;
					// OnResize is called so that the action area and the current page are laid out
					// again for the new height.
					this.OnResize(EventArgs.Empty);
				}
			}
		}


		/// <summary>
		/// Gets or sets the default wifth of a <see cref="SelectionListBox"/> InfoArea.
		/// </summary>
		/// <remarks>The <see cref="DefaultInfoAreaWidth"/> is used if the <see cref="NativeControls.Classes.AdvancedLayoutEngine.PreferredSelectionListInfoAreaWidth"/>
		/// property is set to a value less than or equals 0.
		/// <note type="note">If the property is set, every currently existing <strong>and</strong> every newly
		/// created <see cref="SelectionListBox"/> instance will change its local <see cref="SelectionListBox.PreferredColumn1Width"/>
		/// value to this new value, as in any change of this property the local values are no longer dependant
		/// on the <see cref="NativeControls.Classes.AdvancedLayoutEngine.PreferredSelectionListInfoAreaWidth"/> property</note>.\n
		/// See the descriptions of the properties.</remarks>
		[
		DefaultValue(DefaultInfoAreaWidthDefault),
		Category("Codia Appearance")
		]
		public int DefaultInfoAreaWidth {
			get {	
				return this.defaultInfoAreaWidth;
			}
			set {	
				if (value != this.defaultInfoAreaWidth) {
					this.defaultInfoAreaWidth = value;
					if (this.DefaultInfoAreaWidthChanged != null) { this.DefaultInfoAreaWidthChanged(this, EventArgs.Empty); }
				}
			}
		}


		/// <summary>
		/// Signalized that the value of the <see cref="DefaultInfoAreaWidth"/> property changed.
		/// </summary>
		internal event EventHandler DefaultInfoAreaWidthChanged;

		#endregion

		#region events

		/// <summary>
		/// Occur when a WiaardPage got added to the wizard.
		/// </summary>
		[Category("Wizard")]
		public event WizardPageEventHandler PageAdded {
			add {	
				this.Events.AddHandler(EVENT_PAGEADDED, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_PAGEADDED, value);
			}
		}
		
		/// <summary>
		/// Occur when a WiaardPage got removed to the wizard.
		/// </summary>
		[Category("Wizard")]
		public event WizardPageEventHandler PageRemoved {
			add {	
				this.Events.AddHandler(EVENT_PAGEREMOVED, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_PAGEREMOVED, value);
			}
		}


		/// <summary>
		/// Occurs whenver a page is displayed.
		/// </summary>
		[Category("Wizard")]
		public event PageSwitchEventHandler PageEnter {
			add {	
				this.Events.AddHandler(EVENT_PAGEENTER, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_PAGEENTER, value);
			}
		}
		
		/// <summary>
		/// Occurs whenver a page gets deactivated as the next wizard page will be displayed.
		/// </summary>
		[Category("Wizard")]
		public event PageSwitchEventHandler PageLeave {
			add {	
				this.Events.AddHandler(EVENT_PAGELEAVE, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_PAGELEAVE, value);
			}
		}


		/// <summary>
		/// Occurs after activation of the back button.
		/// </summary>
		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Back {
			add {	
				this.Events.AddHandler(EVENT_BACK, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_BACK, value);
			}
		}
		
		/// <summary>
		/// Occurs after activation of the next button.
		/// </summary>
		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Next {
			add {	
				this.Events.AddHandler(EVENT_NEXT, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_NEXT, value);
			}
		}
		
		/// <summary>
		/// Occurs after activation of the cancel button.
		/// </summary>
		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Cancel {
			add {	
				this.Events.AddHandler(EVENT_CANCEL, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_CANCEL, value);
			}
		}

		/// <summary>
		/// Occurs after activation of the restart button.
		/// </summary>
		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Restart {
			add {	
				this.Events.AddHandler(EVENT_RESTART, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_RESTART, value);
			}
		}
		
		/// <summary>
		/// Occurs after activation of the close button.
		/// </summary>
		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler Close {
			add {	
				this.Events.AddHandler(EVENT_CLOSE, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_CLOSE, value);
			}
		}
		
		/// <summary>
		/// Occurs after the control was closed by an external source.
		/// </summary>
		[Category("Wizard")]
		public event ActionPageSwitchEventHandler ExternalClose {
			add {	
				this.Events.AddHandler(EVENT_EXTERNAL_CLOSE, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_EXTERNAL_CLOSE, value);
			}
		}
		
		/// <summary>
		/// Occurs after the established connection breaks.
		/// </summary>
		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler ConnectionBreak {
			add {	
				this.Events.AddHandler(EVENT_CONNECTION_BREAK, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_CONNECTION_BREAK, value);
			}
		}
		
		/// <summary>
		/// Occurs after a connection is reestablished.
		/// </summary>
		[Category("Wizard")]
		public event ExtActionPageSwitchEventHandler ConnectionEstablished {
			add {	
				this.Events.AddHandler(EVENT_CONNECTION_ESTABLISH, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_CONNECTION_ESTABLISH, value);
			}
		}

		/// <summary>
		/// Occurs after activation of the help button.
		/// </summary>
		[Category("Wizard")]
		public event WizardPageEventHandler Help {
			add {	
				this.Events.AddHandler(EVENT_HELP, value);
			}
			remove {	
				this.Events.RemoveHandler(EVENT_HELP, value);
			}
		}


		/// <summary>
		/// Raises the <see cref="PageAdded"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		/// <remarks>This method is called whenever an page is added to the page collection.
		/// Like all the other Raise... methods, this method only exists to support feasibility.\n
		/// Since the logic of wizard pages is not dependant on a certain method of adding the page,
		/// the Wizard class provides the <see cref="Pages" /> property which is used to add the page.
		/// These pages will be located by the appropriate messages and the trapping of the Control.ControlAdded
		/// event.\n
		/// There is no need to call the Raise... methods, but the mechanism offers it in case another assembly
		/// doesn't wish to make use of the original one.</remarks>
		protected virtual void OnPageAdded(WizardPageEventArgs e) {
			WizardPageEventHandler eventHandler = this.Events[EVENT_PAGEADDED] as WizardPageEventHandler;
			if (eventHandler != null) eventHandler(this, e);
		}

		/// <summary>
		/// Raises the <see cref="PageRemoved"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		/// <remarks>This method is called whenever an page is removed to the page collection.
		/// Like all the other Raise... methods, this method only exists to support feasibility.\n
		/// Since the logic of wizard pages is not dependant on a certain method of removing the page,
		/// the Wizard class provides the <see cref="Pages" /> property which is used to remove the page.
		/// These pages will be located by the appropriate messages and the trapping of the Control.ControlAdded
		/// event.\n
		/// There is no need to call the Raise... methods, but the mechanism offers it in case another assembly
		/// doesn't wish to make use of the original one.</remarks>
		protected virtual void OnPageRemoved(WizardPageEventArgs e) {
			WizardPageEventHandler eventHandler = this.Events[EVENT_PAGEREMOVED] as WizardPageEventHandler;
			if (eventHandler != null) eventHandler(this, e);
		}


		/// <summary>
		/// Raises the <see cref="PageEnter"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnPageEnter(PageSwitchEventArgs e) {
			PageSwitchEventHandler eventHandler = this.Events[EVENT_PAGEENTER] as PageSwitchEventHandler;
			if (eventHandler != null) eventHandler(this, e);

			// raising events of selected page
			if (this.selectedPage != null) {
				// The wizard-level handlers run before the page's own Enter handlers.
				this.selectedPage.RaiseEnterEvent(e); 
			}
		}

		/// <summary>
		/// Raises the <see cref="PageLeave"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnPageLeave(PageSwitchEventArgs e) {
			PageSwitchEventHandler eventHandler = this.Events[EVENT_PAGELEAVE] as PageSwitchEventHandler;
			if (eventHandler != null) eventHandler(this, e);

			// raising events of selected page
			if (this.selectedPage != null) {
				this.selectedPage.RaiseLeaveEvent(e); 
			}
		}


		/// <summary>
		/// Raises the <see cref="Help"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnHelp(WizardPageEventArgs e) {
			WizardPageEventHandler eventHandler = this.Events[EVENT_HELP] as WizardPageEventHandler;
			if (eventHandler != null) eventHandler(this, e);
		}

		/// <summary>
		/// Raises the <see cref="Back"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnBack(ExtActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseBackEvent(e);

			// continue if allowed
			if (!e.Cancel) {
				// raising event of wizard
				ExtActionPageSwitchEventHandler eventHandler = this.Events[EVENT_BACK] as ExtActionPageSwitchEventHandler;
				if (eventHandler != null) eventHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Next"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnNext(ExtActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseNextEvent(e);
			
			// continue if allowed
			if (!e.Cancel) {
				// raising event of wizard
				ExtActionPageSwitchEventHandler eventHandler = this.Events[EVENT_NEXT] as ExtActionPageSwitchEventHandler;
				if (eventHandler != null) eventHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Cancel"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnCancel(ExtActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseCancelEvent(e);

			// continue if allowed
			if (!e.Cancel) {
				// raising event of wizard
				ExtActionPageSwitchEventHandler eventHandler = this.Events[EVENT_CANCEL] as ExtActionPageSwitchEventHandler;
				if (eventHandler != null) eventHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Restart"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnRestart(ExtActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseRestartEvent(e);

			// continue if allowed
			if (!e.Cancel) {
				// raising event of wizard
				ExtActionPageSwitchEventHandler eventHandler = this.Events[EVENT_RESTART] as ExtActionPageSwitchEventHandler;
				if (eventHandler != null) eventHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Close"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnClose(ExtActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseCloseEvent(e);

			// continue if allowed
			if (!e.Cancel) {
				// raising event of wizard
				ExtActionPageSwitchEventHandler eventHandler = this.Events[EVENT_CLOSE] as ExtActionPageSwitchEventHandler;
				if (eventHandler != null) eventHandler(this, e);
			}
		}


		/// <summary>
		/// Raises the <see cref="ConnectionBreak"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnConnectionBreak(ExtActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseConnectionBreakEvent(e);

			// continue if allowed
			if (!e.Cancel) {
				// raising event of wizard
				ExtActionPageSwitchEventHandler eventHandler = this.Events[EVENT_CONNECTION_BREAK] as ExtActionPageSwitchEventHandler;
				if (eventHandler != null) eventHandler(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ConnectionEstablished"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnConnectionEstablished(ExtActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseConnectionEstablishedEvent(e);

			// continue if allowed
			if (!e.Cancel) {
				// raising event of wizard
				ExtActionPageSwitchEventHandler eventHandler = this.Events[EVENT_CONNECTION_ESTABLISH] as ExtActionPageSwitchEventHandler;
				if (eventHandler != null) eventHandler(this, e);
			}
		}


		/// <summary>
		/// Raises the <see cref="ExternalClose"/> event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected virtual void OnExternalClose(ActionPageSwitchEventArgs e) {
			// raising events of selected page
			this.selectedPage.RaiseExternalCloseEvent(e);

			// raising event of wizard
			ActionPageSwitchEventHandler eventHandler = this.Events[EVENT_EXTERNAL_CLOSE] as ActionPageSwitchEventHandler;
			if (eventHandler != null) eventHandler(this, e);
		}

		#endregion
		#region overrides

		/// <summary>
		/// Raises the ControlAdded event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected override void OnControlAdded(ControlEventArgs e) {
			// allow only WizardPage and Seperator instances as added controls
			// otherwise undo action and generate exception
			if (!(e.Control is WizardPage) && !(e.Control is Seperator)) {
				// The foreign control is removed before the throw, so the collection is not left
				// holding it.
				this.Controls.Remove(e.Control);
				throw new InvalidCastException("Only WizardPages can be added to the Wizard!");
			}
			// make added routed wizard pages invisible
			if (e.Control is WizardPage) { e.Control.Visible = false; }

			base.OnControlAdded(e);

			// activate event trapping of wizard page collection instance if the control has not been added by wizard page collection functions
			if (e.Control is WizardPage && !this.pages.Contains(e.Control as WizardPage))
				this.pages.Add(e.Control as WizardPage);
		}
		
		/// <summary>
		/// Raises the ControlRemoved event.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected override void OnControlRemoved(ControlEventArgs e) {
			base.OnControlRemoved(e);

			// activate event trapping of wizard page collection instance if the control has not been added by wizard page collection functions
			if (e.Control is WizardPage && this.pages.Contains(e.Control as WizardPage))
				this.pages.Remove(e.Control as WizardPage);
		}

		#endregion
		#region local functions

		/// <summary>
		/// Executes actions performed after a page has been added.
		/// </summary>
		/// <param name="e">Provides information about the added page and the index.</param>
		/// <remarks>
		/// <para>This function is called from <see cref="Pages"/> within its <see cref="WizardPageCollection.Insert"/>
		/// method, as it is used to add pages, no matter how the collection functions were accessed.</para>
		/// <para>The method adds a new added page to the wizard control (if it hasn't been added
		/// by calling the <see cref="Control.Controls"/> collection) and automatically synchronizes
		/// the <see cref="Control.TabIndex"/> properties of all contained wizard pages and the
		/// <see cref="Seperator" /> container control for action buttons.
		/// The whole wizard is initialized if it's the first page.</para>
		/// <para>If more than one page exists, the method integrates with the <see cref="NativeControls.Classes.AdvancedLayoutEngine.PreferredSelectionListInfoAreaWidth"/>
		/// property feature so the newly added page is able to locally synchronize the <see cref="SelectionListBox.PreferredColumn1Width"/>
		/// property of all it's embedded SelectionListBox controls.</para></remarks>
		internal virtual void OnWizardPageAdded(WizardPageEventArgs e) {
			// add page if necessary
			if (!this.Controls.Contains(e.WizardPage))
				this.Controls.Add(e.WizardPage);

			// initialize the wizard if necessary
			if (this.pages.Count == 1) {
				// The first page added triggers initialization. InitializeWizard still waits until
				// the managers are set and the handle exists.
				this.InitializeWizard();
			}

			// add new tab index to control flow
			e.WizardPage.TabIndexChanged += new EventHandler(WizardPage_TabIndexChanged);
			// The action area's tab index is recomputed at once, so it stays after the new page.
			this.WizardPage_TabIndexChanged(this, EventArgs.Empty);

			// execute normal post processing functions
			this.OnPageAdded(e);
		}

		/// <summary>
		/// Adjusts the <see cref="Control.TabIndex"/> property of the seperator control.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void WizardPage_TabIndexChanged(object sender, EventArgs e) {
			// determine highest tab index of all pages
			int maximumIndex = -1;
			foreach (WizardPage page in this.pages) {
				maximumIndex = Math.Max(maximumIndex, page.TabIndex);
			}
			// adjust the seperator index to the highest index of the pages plus one
			this.seperatorActionArea.TabIndex = maximumIndex + 1;
		}

		/// <summary>
		/// Executes actions performed after a page has been removed.
		/// </summary>
		/// <param name="e">Provides information about the removed page and the index.</param>
		/// <remarks>
		/// <para>This function is called from <see cref="Pages"/> within its <see cref="WizardPageCollection.RemoveAt"/>
		/// method ensure this method is called no matter how the collection functions were accessed.</para>
		/// <para>The method removes the page to the wizard control and changes the displayed page
		/// if the active page was removed.</para></remarks>
		internal virtual void OnWizardPageRemoved(WizardPageEventArgs e) {
			// remove tab index changed function
			e.WizardPage.TabIndexChanged -= new EventHandler(WizardPage_TabIndexChanged);

			// re-adjust the selected page if the current page gets removed
			if (this.selectedPage == e.WizardPage) {
				// When the shown page is removed, the first remaining page is selected. This still
				// goes through SwitchToPage.
				if (this.pages.Count > 0) {
					// select new first page
					this.SelectedIndex = 0;
				} else {
					e.WizardPage.Visible = false;
					this.selectedPage = null;
				}
			}
			
			// remove page if necessary
			if (this.Controls.Contains(e.WizardPage))
				this.Controls.Remove(e.WizardPage);

			// execute normal post processing functions
			this.OnPageRemoved(e);
		}




		// --------------------
		// navigation
		// --------------------

		/// <summary>
		/// Performs the wizard with the '<see cref="Next"/>' action.
		/// </summary>
		public void PerformNext() {
			if (this.selectedPage != null) {	
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(this.selectedPage.NextAction);

				if (switchTarget >= -1) {	
					// launch event (events are explizitly enabled even on start, stop events)
					// if switch should not occur, abort action
					ExtActionPageSwitchEventArgs switchEventArgs = new ExtActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, this.selectedPage.NextAction);
					// Handlers may set Cancel. The SwitchToPage overload for extended args checks
					// Cancel after raising BeforeSwitch, so a cancelled action does not switch.
					this.OnNext(switchEventArgs);
					this.SwitchToPage(switchEventArgs);
				}
			}
		}

		/// <summary>
		/// Performs the wizard with the '<see cref="Back"/>' action.
		/// </summary>
		public void PerformBack() {
			if (this.selectedPage != null) {	
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(this.selectedPage.BackAction);

				if (switchTarget >= -1) {	
					// fire event (events are explizitly enabled even on start, stop events)
					// if switch should not occur, abort action
					ExtActionPageSwitchEventArgs switchEventArgs = new ExtActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, this.selectedPage.BackAction);
					this.OnBack(switchEventArgs);
					this.SwitchToPage(switchEventArgs);
				}
			}
		}

		/// <summary>
		/// Performs the wizard with the '<see cref="Cancel"/>' action.
		/// </summary>
		public void PerformCancel() {
			if (this.selectedPage != null) {	
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(this.selectedPage.CancelAction);
				
				if (switchTarget >= -1) {	
					// fire event (events are explizitly enabled even on start, stop events)
					// if switch should not occur, abort action
					ExtActionPageSwitchEventArgs switchEventArgs = new ExtActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, this.selectedPage.CancelAction);
					this.OnCancel(switchEventArgs);
					this.SwitchToPage(switchEventArgs);
				}
			}
		}

		/// <summary>
		/// Performs the wizard with the '<see cref="Restart"/>' action.
		/// </summary>
		public void PerformRestart() {
			if (this.selectedPage != null) {	
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(this.selectedPage.RestartAction);
				
				if (switchTarget >= -1) {	
					// fire event (events are explizitly enabled even on start, stop events)
					// if switch should not occur, abort action
					ExtActionPageSwitchEventArgs switchEventArgs = new ExtActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, this.selectedPage.RestartAction);
					this.OnRestart(switchEventArgs);
					this.SwitchToPage(switchEventArgs);
				}
			}
		}

		/// <summary>
		/// Performs the wizard with the '<see cref="Close"/>' action.
		/// </summary>
		public void PerformClose() {
			if (this.selectedPage != null) {	
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(this.selectedPage.CloseAction);
				
				if (switchTarget >= -1) {	
					// fire event (events are explizitly enabled even on start, stop events)
					// if switch should not occur, abort action
					ExtActionPageSwitchEventArgs switchEventArgs = new ExtActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, this.selectedPage.CloseAction);
					this.OnClose(switchEventArgs);
					this.SwitchToPage(switchEventArgs);
				}
			}
		}


		/// <summary>
		/// Performs the wizard with the '<see cref="ConnectionBreak"/>' action.
		/// </summary>
		private void PerformConnectionBreak() {
			if (this.selectedPage != null) {	
				// get page targeting settings
				VirtualWizardAction action = GetCombindedAction(this.actionConnnectionBreak, this.selectedPage.ConnectionBreakAction);
				
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(action);

				if (switchTarget >= -1) {	
					// fire event (events are explizitly enabled even on start, stop events)
					// if switch should not occur, abort action
					ExtActionPageSwitchEventArgs switchEventArgs = new ExtActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, action);
					// The wizard-wide default and the page's own action are combined, with the
					// page values taking precedence where they differ from the defaults.
					this.OnConnectionBreak(switchEventArgs);
					this.SwitchToPage(switchEventArgs);
				}
			}
		}

		/// <summary>
		/// Performs the wizard with the '<see cref="ConnectionEstablished"/>' action.
		/// </summary>
		private void PerformConnectionEstablished() {
			if (this.selectedPage != null) {	
				// get page targeting settings
				VirtualWizardAction action = GetCombindedAction(this.actionConnnectionEstablish, this.selectedPage.ConnectionEstablishedAction);
				
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(action);

				if (switchTarget >= -1) {	
					// fire event (events are explizitly enabled even on start, stop events)
					// if switch should not occur, abort action
					ExtActionPageSwitchEventArgs switchEventArgs = new ExtActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, action);
					this.OnConnectionEstablished(switchEventArgs);
					this.SwitchToPage(switchEventArgs);
				}
			}
		}


		/// <summary>
		/// Performs the wizard with the '<see cref="ExternalClose"/>' action.
		/// </summary>
		private void PerformExternalClose() {
			if (this.selectedPage != null) {	
				// get page targeting settings
				VirtualWizardAction action = GetCombindedAction(this.actionExternalClose, this.selectedPage.ExternalCloseAction);
				
				// determine whether switch starts new sequence
				int switchTarget = GetSwitchTargetPage(action);

				if (switchTarget >= -1) {	
					// fire event (events are explizitly enabled even on start, stop events)
					ActionPageSwitchEventArgs switchEventArgs = new ActionPageSwitchEventArgs(this.SelectedIndex, switchTarget, action);
					this.OnExternalClose(switchEventArgs);

					// change session action
					switch (switchEventArgs.SessionAction) {
						// For an external close the session action is mapped to a non-closing
						// variant: Ok becomes Apply, Cancel becomes Revert, and Close and Freeze
						// become None. Because of this, SwitchToPage never takes its close path
						// here.
						case SessionAction.Ok: switchEventArgs.SessionAction = SessionAction.Apply; break;
						case SessionAction.Cancel: switchEventArgs.SessionAction = SessionAction.Revert; break;
						case SessionAction.Close: switchEventArgs.SessionAction = SessionAction.None; break;
						case SessionAction.Freeze: switchEventArgs.SessionAction = SessionAction.None; break;
					}

					// ignore switch targeting settings and perform switch
					this.SwitchToPage(switchEventArgs);
				}
			}
		}

		#endregion
		#region internal helper functions

		/// <summary>
		/// Determines the target page index derived from the specified action.
		/// </summary>
		/// <param name="action">The involved action.</param>
		/// <returns></returns>
		private int GetSwitchTargetPage(VirtualWizardAction action) {
			// determine pure switch
			int switchSuggestion = 0;
			// Example with 5 pages and SelectedIndex 4: NextPage gives 5, which is out of range,
			// so the result is -2 and the action is neither performed nor shown as available.
			switch (action.SwitchTo) {
				case PageSelection.None: switchSuggestion = this.SelectedIndex; break;
				case PageSelection.NextPage: switchSuggestion = this.SelectedIndex + 1; break;
				case PageSelection.PreviousPage: switchSuggestion = this.SelectedIndex - 1; break;
				case PageSelection.FirstPage: switchSuggestion = 0; break;
				case PageSelection.LastPage: switchSuggestion = this.pages.Count - 1; break;
				case PageSelection.SpecifiedPage: switchSuggestion = action.SpecifiedPage; break;
			}

			// check whether switch target is out of range
			if (switchSuggestion < 0 || switchSuggestion >= this.pages.Count) 
			{
				// -2 means the target does not exist. Callers skip the action when the value is
				// below -1, and ActivateAction passes false for availability.
				return -2;
			} 
			// check whether page remains unchanged
			else if (switchSuggestion == this.SelectedIndex)
			{
				// -1 means the current page stays. The action still runs its event, its session
				// action and its command.
				return -1;
			}
			// else return switch target
			else 
			{
				return switchSuggestion;
			}
		}

		/// <summary>
		/// Combindes two actions according to certain rules.
		/// </summary>
		/// <remarks>The special action overrides the base action for all values
		/// that are not equal to default values.</remarks>
		private VirtualWizardAction GetCombindedAction(VirtualWizardAction baseAction, VirtualWizardAction specialAction) {
			// The wizard-wide base action is cloned so that the overrides below never change the
			// shared default instance.
			VirtualWizardAction newAction = (VirtualWizardAction)baseAction.Clone();
			// Command settings are taken over as one group, and only when the page action names a
			// command object.
			if (specialAction.CommandObject != null)
			{
				newAction.CommandObject = specialAction.CommandObject;
				newAction.CommandExecution = specialAction.CommandExecution;
				newAction.CommandDataPath = specialAction.CommandDataPath;
				newAction.CommandArgument = specialAction.CommandArgument;
			}
			if (specialAction.SessionAction != SessionAction.None)
			{
				newAction.SessionAction = specialAction.SessionAction;
			}
			// SpecifiedPage is copied together with SwitchTo, so a page override of SpecifiedPage
			// also carries its own index.
			if (specialAction.SwitchTo != PageSelection.None)
			{
				newAction.SwitchTo = specialAction.SwitchTo;
				newAction.SpecifiedPage = specialAction.SpecifiedPage;
			}

			return newAction;
		}


		/// <summary>
		/// Determines whether to interrupt or continue the action workflow and prepares all
		/// internal conditions for a new wizard page.
		/// </summary>
		/// <param name="extSwitchEventArgs">An <see cref="ExtActionPageSwitchEventArgs" /> object supply information concerning the event.</param>
		/// <remarks>The actual switching process is only performed some additional tests:
		/// <list type="ordered">
		///		<listheader><description>performing action object is checked for execution of actions (additional logic)</description></listheader>
		///		<item><description>performing action object is checked for a reactivation request (reactivating best performing option)</description></item>
		/// </list></remarks>
		/// <remarks>The method allows each event handler that is attached to the event the chance to
		/// modify the action in its pre-switch state or prevent the wizard from switching at all.
		/// This is for instance a requirement, when the outcoming page is required to commit changes,
		/// that the user wants the wizard to store locally.\n
		/// Like in many other, the event argument's cancel attribute is read in such cases and,
		/// if it is set to <b>true</b>,
		/// the switching process is immediately aborted and will not take place. The event arguments
		/// object is passed and handled to all further event listeners.\n
		/// Additionally the evaluator controlling the switch description of the leaving page decides
		/// whether the switch event is handled or canceled. This process is atop of the event concept
		/// to give he given wizard page implementation a chance to control the user interaction motivated
		/// by the supplied settings.</remarks>
		private void SwitchToPage(ExtActionPageSwitchEventArgs extSwitchEventArgs) {
			// finalize command actions
			extSwitchEventArgs.RaiseBeforeSwitchEvent(this);

			// continue if allowed
			if (!extSwitchEventArgs.Cancel) {
				// The cast selects the base overload. Without it this call would recurse into the
				// same method.
				this.SwitchToPage((ActionPageSwitchEventArgs)extSwitchEventArgs);
			}
		}


		/// <summary>
		/// Performs the internal actions that are necessary to change the currently displayed
		/// wizard page.
		/// </summary>
		/// <param name="switchEventArgs">
		/// An <see cref="ActionPageSwitchEventArgs" /> object supply information concerning the event.\n
		/// The target index is specified in the argument's <see cref="ActionPageSwitchEventArgs.NewIndex" />
		/// attribute and the performed action can be derived by testing the <see cref="ActionPageSwitchEventArgs.PerformingAction" />
		/// property.</param>
		/// <remarks>The method assigns all action buttons from the current page to the new one depending on its
		/// prearranged settings (active, deactive with/without button replacement).</remarks>
		/// <remarks>The actions are additionally used (excepting user-driven ones) to perform actions
		/// that must be executed when a wizard page turns active, that is performing the command of its wizard action.</remarks>
		/// <remarks>The actions are not only performed on action buttons but also every command message
		/// resulting from a Enter, Help or Cancel event is temporarily captured to initiate a switch to the page
		/// that is determined by the performed action.\n
		/// The responsible method has private scope and is therefore not called from Wizard.</remarks>
		private void SwitchToPage(ActionPageSwitchEventArgs switchEventArgs) {
			// throw exception on invalid index targets
			if (switchEventArgs.NewIndex >= this.pages.Count) { throw new ArgumentException("The index of the new page is out of range!", "switchEventArgs"); }

			// abort a pending delayed switch
			if (this.delayedSwitchEventArgs != null)
            {
                this.Enabled = true;
                // A pending ExecuteAndSwitchWhenFinished switch is dropped here: the UI is
                // re-enabled, the command's completion handler is reset so DelayedSwitch is not
                // called for it later, and the stored args are cleared before the new switch runs.
                this.delayedSwitchEventArgs.ExecutedAction.CommandObject.ResetCommandCompleteHandler();
                this.delayedSwitchEventArgs = null;
            }

			// evaluate session action
			if (switchEventArgs.SessionAction != SessionAction.None) {
				// multiply close events by closing the gui before session finalization and deactivate buttons
				if (switchEventArgs.SessionAction == SessionAction.Close || switchEventArgs.SessionAction == SessionAction.Ok || switchEventArgs.SessionAction == SessionAction.Cancel) {
					// Close, Ok and Cancel never show a target page. The new index becomes -1, so
					// the page switch below is skipped and only the session action and the command
					// run.
					switchEventArgs.SetNewIndex(-1);
					// A wait-for-completion command is turned into an immediate one, because the
					// wizard closes and no delayed page switch may follow.
					if (switchEventArgs.CommandExecution == CommandBehavior.ExecuteAndSwitchWhenFinished) {
						switchEventArgs.CommandExecution = CommandBehavior.ExecuteAndSwitchImmediately;
					}
					// This flag tells Release that the wizard itself started the close, so the
					// ExternalClose action does not run a second time on GuiClosed.
					this.closeTriggered = true;
					this.Enabled = false;
				}
				// if not canceled already, close application -- check is performed implicitly in sessionManager
				this.sessionManager.PerformSessionAction(switchEventArgs.SessionAction);
			}

			// evaluate 'execute target command' flag
			if (switchEventArgs.CommandExecution != CommandBehavior.NoExecute && switchEventArgs.CommandDataPath != null) {
				// A delayed switch disables the wizard and returns early. Clearing the message and
				// activating the page happen later in DelayedSwitch, once the command reports
				// completion.
				if (switchEventArgs.CommandExecution == CommandBehavior.ExecuteAndSwitchWhenFinished) {
					this.Enabled = false;
					this.delayedSwitchEventArgs = switchEventArgs;
					switchEventArgs.ExecutedAction.CommandObject.ExecuteCommand(DelayedSwitch, switchEventArgs.CommandArgument);
					// While the command runs, delayedSwitchEventArgs is the only record of the
					// pending switch. Any later SwitchToPage cancels it through the block at the
					// top of this method.
					return;
				} else {
					switchEventArgs.ExecutedAction.CommandObject.ExecuteCommand(switchEventArgs.CommandArgument);
				}
			}

			// clear action area message on request
			if (switchEventArgs.ClearActionAreaMessage) {
				this.ActionAreaMessage = null;
			}
		
			// handle regular wizard switching
			if (switchEventArgs.NewIndex >= 0) {
				// deactivated the current page first
				this.DeactivatePage(this.selectedPage, switchEventArgs.NewIndex);

				// elsewise change to the new one
				this.ActivatePage(this.pages[switchEventArgs.NewIndex]);
			}
		}

		/// <summary>
		/// Provides an delegate function that is called when a delayed page switch action
		/// finished executing the action's command.
		/// </summary>
		/// <param name="executionResult">Indicates the result of the command execution.</param>
		/// <param name="executionResultMessages">Contains messages supplied by the command execution results.</param>
		/// <remarks>The method re-enables the disabled user interface and assigns
		/// startup actions if availale. Unsupported and raising actions will be ignored.\n
		/// If the targeted startup action is unsupported and the command resulted in
		/// an success, the command result is extracted from the internal state and a local
		/// startup action click is simulated.</remarks>
		private void DelayedSwitch(ECommandState executionResult, string[] executionResultMessages) {
			// This is null when the pending switch was reset by a newer SwitchToPage, so a late
			// completion callback does nothing.
			if (this.delayedSwitchEventArgs != null) {
				// back-enable the gui if closing request is recently issued
				this.Enabled = true;

				// raise execution finished event
				if (this.delayedSwitchEventArgs is ExtActionPageSwitchEventArgs) {
					// The finished event is raised only for the extended args type. Args built
					// directly by PerformExternalClose are plain ActionPageSwitchEventArgs.
					this.delayedSwitchEventArgs.ExecutedAction.RaiseCommandExecutionFinishedEvent(this.delayedSwitchEventArgs as ExtActionPageSwitchEventArgs, executionResult, executionResultMessages);
				}
				// clear action area message on request
				if (this.delayedSwitchEventArgs.ClearActionAreaMessage) {
					this.ActionAreaMessage = null;
				}
							
				// handle switching
				if (this.delayedSwitchEventArgs.NewIndex >= 0) {
					// deactivated the current page first
					this.DeactivatePage(this.selectedPage, this.delayedSwitchEventArgs.NewIndex);
						
					// elsewise change to the new one
					this.ActivatePage(this.pages[this.delayedSwitchEventArgs.NewIndex]);
				}

				// clear last args data
				this.delayedSwitchEventArgs = null;
			}
		}


		/// <summary>
		/// Performs a wizard page deactivation.
		/// </summary>
		/// <param name="page">Page to be deactivated.</param>
		/// <param name="newPage">New page that will be displayed.</param>
		private void DeactivatePage(WizardPage page, int newPage) {
			// inform old page has been left
			if (newPage >= 0) {
				// With -1 (used by Release) no PageLeave is raised and the page stays visible, but
				// its actions are still deactivated.
				this.OnPageLeave(new PageSwitchEventArgs(this.SelectedIndex, newPage));
			}
			// deactivate active actions
			this.selectedPage.BackAction.Deactivate();
			this.selectedPage.NextAction.Deactivate();
			this.selectedPage.CancelAction.Deactivate();
			this.selectedPage.CloseAction.Deactivate();
			this.selectedPage.RestartAction.Deactivate();
			this.selectedPage.ConnectionBreakAction.Deactivate();
			this.selectedPage.ExternalCloseAction.Deactivate();
			
			// set old page invisible
			if (newPage >= 0) { this.selectedPage.Visible = false; }
		}

		/// <summary>
		/// Performs a wizard page activation.
		/// </summary>
		/// <param name="page">Page to be activated.</param>
		private void ActivatePage(WizardPage page) {
            this.Enabled = true;

			// change internal selected page member before buttons are created to ensure validity in wizard functions
			int oldIndex = this.SelectedIndex;
			// selectedPage is set before the actions are activated, so GetSwitchTargetPage and
			// SelectedIndex refer to the new page.
			this.selectedPage = page;

			// invert button visibility
			this.buttonRestart.Visible = this.selectedPage.RestartVisible;
			this.buttonClose.Visible = this.selectedPage.CloseVisible;
			// Close and Cancel share one position, so only one of them is visible.
			this.buttonCancel.Visible = !this.selectedPage.CloseVisible;
			
			// activate actions
			this.ActivateAction(this.selectedPage.NextAction, this.buttonNext);
			this.ActivateAction(this.selectedPage.BackAction, this.buttonBack);
			this.ActivateAction(this.selectedPage.CancelAction, this.buttonCancel);
			this.ActivateAction(this.selectedPage.RestartAction, this.buttonRestart);
			this.ActivateAction(this.selectedPage.CloseAction, this.buttonClose);
			this.ActivateAction(this.selectedPage.ConnectionBreakAction, null);
			this.ActivateAction(this.selectedPage.ExternalCloseAction, null);

			// change selected wizard page
			page.SetBounds(0, 0, this.Width, this.Height - this.seperatorActionArea.Height);
			page.Visible = true;
			page.BringToFront();
			
			// set first control active (explicitly ignore direction to get first/last accepting tabstop!)
			page.SelectNextControl(null, true, true, true, false);

			// inform new page has been entered
			this.OnPageEnter(new PageSwitchEventArgs(oldIndex, this.SelectedIndex));
		}
		
		/// <summary>
		/// Performs the action activation depending on its settings.
		/// </summary>
		/// <param name="action">The involved action.</param>
		/// <param name="assignedButton">The assigned action button.</param>
		private void ActivateAction(VirtualWizardAction action, Control assignedButton) {
			// determine visibility of assigned action buttons
			int switchTarget = GetSwitchTargetPage(action);

			// call wizard action activation or virtual wizard action variant
			if (action is WizardAction) {
				(action as WizardAction).Activate(assignedButton, this.informationManager, this.controlManager, this.resourceManager, switchTarget >= -1);
			} else {
				action.Activate(this.controlManager);
			}
		}
		

		/// <summary>
		/// Activate the wizard page necessary to present the design-time visualization.
		/// </summary>
		/// <param name="newIndex">Index of the new page.
		/// The value <see cref="int.MinValue"/> is interpreted as 'previous page' and the value <see cref="int.MaxValue"/> as 'next page'.</param>
		internal void ActivatePageDesignTime(int newIndex) {
			if (this.pages.Count > 0) {
				// deactivate current page
				if (this.selectedPage != null) {
					this.selectedPage.Visible = false;

					// int.MinValue and int.MaxValue stand for back and next steps at design time,
					// clamped to the first and last page.
					if (newIndex == int.MinValue)
						newIndex = Math.Max(0, this.SelectedIndex - 1);
					else if (newIndex == int.MaxValue)
						newIndex = Math.Min(this.pages.Count - 1, this.SelectedIndex + 1);
				}

				// activate new page
				this.selectedPage = this.pages[newIndex];
				// If no page was selected before, newIndex is used as it is, so a sentinel value
				// would be out of range.
				this.selectedPage.SetBounds(0, 0, this.Width, this.Height - this.seperatorActionArea.Height);
				this.selectedPage.Visible = true;
				this.selectedPage.BringToFront();

				// set first control active (explicitly ignore direction to get first/last accepting tabstop!)
				this.selectedPage.SelectNextControl(null, true, true, true, false);

				// decorate 'back' and 'next' accordingly
				this.buttonBack.Enabled = true;
				this.buttonNext.Enabled = true;
				if (this.SelectedIndex == 0)
					this.buttonBack.Enabled = false;
				if (this.SelectedIndex == this.pages.Count - 1)
					this.buttonNext.Enabled = false;
			}
		}

		#endregion
		#region button events

		// pass click performing methods to public entries
		private void buttonNext_Click(object sender, EventArgs e) { this.PerformNext(); }
		private void buttonBack_Click(object sender, EventArgs e) { this.PerformBack(); }
		private void buttonCancel_Click(object sender, EventArgs e) { this.PerformCancel(); }
		private void buttonRestart_Click(object sender, EventArgs e) { this.PerformRestart(); }
		private void buttonClose_Click(object sender, EventArgs e) { this.PerformClose(); }
		
		/// <summary>
		/// Pass help to event listeners.
		/// </summary>
		private void buttonHelp_Click(object sender, EventArgs e) {
			// fire help event
			this.OnHelp(new WizardPageEventArgs(this.selectedPage));
		}

		#endregion
		#region event handlers

		/// <summary>
		/// Actions that must be performed after the visual representation is loaded.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			// resume the layout
			this.defaultWizardPageHeaderController.ResumeLayout(true);

			// initialize if possible
			this.InitializeWizard();
		}

		/// <summary>
		/// Initializes the wizard.
		/// </summary>
		private void InitializeWizard() {
			// if it's the first page, activate it if necessary
			if (this.pages.Count > 0) {

				// initialize design time view
				if (this.DesignMode) { 
					this.ActivatePageDesignTime(0); 
				}
				// initialize run time view
				else if (this.controlManager != null && this.sessionManager != null && this.IsHandleCreated) {
					// determine and activate start page
					if (this.startPageOverride >= 0) this.ActivatePage(this.pages[this.startPageOverride]);
					else this.ActivatePage(this.pages[this.startPageIndex]);
				}
			}
		}


		/// <summary>
		/// OnResize event trapping.
		/// </summary>
		/// <seealso cref="Control.OnResize"/>
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			// adjust the seperator for information, status and action area
			this.seperatorActionArea.SetBounds(0, this.Height - this.seperatorActionArea.Height, this.Width, this.seperatorActionArea.Height);
			// enlarge the currently displayed child page
			if (this.selectedPage != null) {
				this.selectedPage.SetBounds(0, 0, this.Width, this.seperatorActionArea.Top);
			}
		}

		/// <summary>
		/// Update the action area message location.
		/// </summary>
		private void seperatorActionArea_LayoutCompleted(object sender, LayoutEventArgs e) {
			if (this.actionAreaMessage != null) {
				// determine maximum available width
				Rectangle availableBound = Rectangle.Empty;
				if (!this.buttonHelp.Visible)
					availableBound.X = this.buttonHelp.Left;
				else
					availableBound.X = this.buttonHelp.Right + this.buttonHelp.Left;
				if (this.buttonRestart.Visible)
					availableBound.Width = this.buttonRestart.Left - availableBound.X - (this.buttonBack.Left - this.buttonRestart.Right);
				else
					availableBound.Width = this.buttonBack.Left - availableBound.X - (this.buttonBack.Left - this.buttonRestart.Right);
				availableBound.Height = this.seperatorActionArea.Height - 2;

				// determine actual size of message
				Size preferredSize = this.actionAreaMessage.GetPreferredSize(availableBound.Size);
				availableBound.Size = SizeUtils.Intersect(preferredSize, availableBound.Size);
				// The message is centred vertically below a 2-pixel top edge. Example: height 48
				// and message height 20 give Y = 2 + 26/2 = 15.
				availableBound.Y = 2 + (this.seperatorActionArea.Height - 2 - availableBound.Height) / 2;

				// set actual bounds
				this.actionAreaMessage.Bounds = availableBound;
			}
		}

		/// <summary>
		/// Paints the border around the message control.
		/// </summary>
		private void actionAreaMessage_Paint(object sender, PaintEventArgs e) {
			// draw simple rectangle around message
			e.Graphics.DrawRectangle(
				new Pen(ImageProcessing.CreateBlendColor(this.actionAreaMessage.BackColor, SystemColors.InfoText, 0.5)),
				new Rectangle(0, 0, this.actionAreaMessage.Width-1, this.actionAreaMessage.Height-1));
		}


		/// <summary>
		/// Allows to use action if connection changed.
		/// </summary>
		private void InformationManager_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e) {
			// perform break action
			if (e.OldConnectionState == ConnectionState.Connected && e.ConnectionState != ConnectionState.Connected && this.informationManager.ApplicationType == ApplicationType.Client) {
				this.PerformConnectionBreak();
			}
			// perform reconnect action
			else if (e.OldConnectionState != ConnectionState.Connected && e.ConnectionState == ConnectionState.Connected && this.informationManager.ApplicationType == ApplicationType.Client) {
				this.PerformConnectionEstablished();
			}
		}


		/// <summary>
		/// Explicitly implement the interface method to provide an initializer.
		/// </summary>
		/// <param name="controlManager">An <see cref="IControlManager" /> instance.</param>
		/// <param name="interactionManager">An <see cref="IInteractionManager" /> instance.</param>
		/// <param name="informationManager">An <see cref="IInformationManager" /> instance.</param>
		/// <param name="resourceManager">An <see cref="CoDIA.Infrastructure.Localization.IResourceManager" /> instance.</param>
		/// <seealso cref="IManagedControlContainer.Initialize"/>
		public void Initialize(IControlManager controlManager, IInteractionManager interactionManager, IInformationManager informationManager, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager) {
			this.controlManager = controlManager;
			this.informationManager = informationManager;
			this.resourceManager = resourceManager;

			// prepare executive action for later demands
			this.informationManager.ConnectionStateChanged += new ConnectionStateChangedEventHandler(InformationManager_ConnectionStateChanged);
			this.actionConnnectionBreak.Activate(this.controlManager);
			this.actionConnnectionEstablish.Activate(this.controlManager);
			this.actionExternalClose.Activate(this.controlManager);
		

			// request registration of contained pages
			foreach (WizardPage page in this.pages) {
				if (page is IManageableControl) {
					this.controlManager.RegisterManageableControl(page as IManageableControl);
				}
			}
			// start initializing mechanism
			this.informationManager.InitializationCompleted += new EventHandler((sender, e) => this.InitializeWizard());
		}

		/// <summary>
		/// Explicitly implement the interface method to allow clean disposition.
		/// </summary>
		/// <param name="reason">This value specifies how the execution has been aborted.</param>
		/// <seealso cref="IManagedControlContainer.Release"/>
		public void Release(ReleaseReason reason) {
			if (this.controlManager != null) {
				// perform external close action
				if (reason == ReleaseReason.GuiClosed && !this.closeTriggered) {
					// An external GUI close runs the ExternalClose action, unless a session close
					// was already started by the wizard.
					this.PerformExternalClose();
				}

				// release command actions
				this.actionConnnectionBreak.Deactivate();
				this.actionConnnectionEstablish.Deactivate();
				this.actionExternalClose.Deactivate();
				
				// deactivate current page 
				if (this.selectedPage != null) {
					// -1 deactivates the actions without raising PageLeave or hiding the page.
					this.DeactivatePage(this.selectedPage, -1);
				}
		
				// deactivate connectivity events
				this.informationManager.ConnectionStateChanged -= new ConnectionStateChangedEventHandler(InformationManager_ConnectionStateChanged);

				// destroy instance variables
				this.controlManager = null;
				this.informationManager = null;
				this.resourceManager = null;
				this.sessionManager = null;
			}
		}

		/// <summary>
		/// Explicitly implement the interface method to provide an initializer.
		/// </summary>
		/// <param name="sessionManager">An <see cref="ISessionManager" /> instance.</param>
		/// <param name="interactionManager">An <see cref="IInteractionManager" /> instance.</param>
		/// <param name="informationManager">An <see cref="IInformationManager" /> instance.</param>
		/// <param name="resourceManager">An <see cref="CoDIA.Infrastructure.Localization.IResourceManager" /> instance.</param>
		/// <seealso cref="IManagedSessionController.Initialize"/>
		void IManagedSessionController.Initialize(ISessionManager sessionManager, IInteractionManager interactionManager, IInformationManager informationManager, BrinoLin.Infrastructure.Localization.IResourceManager resourceManager) {
			this.sessionManager = sessionManager;

			// activate in case controls are initialized
			this.InitializeWizard();
		}

		/// <summary>
		/// Prevents the button background filling from getting odd
		/// </summary>
		/// <seealso cref="Control.SizeChanged"/>
		private void Button_SizeChanged(object sender, EventArgs e) {
			// update button location
			(sender as AdvancedButton).Top = 2 + (this.seperatorActionArea.Height - 2 - (sender as AdvancedButton).Height) / 2;
		}

		private ActionPageSwitchEventArgs delayedSwitchEventArgs;
		private ISessionManager sessionManager;
		private IInformationManager informationManager;
		private IControlManager controlManager;
		
		#endregion
		#region private members
		private bool actionAreaMessageTooltipStyle;
		private IMessageTemplate actionAreaMessageTemplate;
		private MessageAreaEntry actionAreaMessage;
		private WizardPage selectedPage;

        /// <summary>
        /// Indicates whether the wizard itself has triggered closing the session.
        /// </summary>
        private bool closeTriggered;

        #endregion
	}
}
