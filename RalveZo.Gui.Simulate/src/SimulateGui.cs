/*
 * A channel-by-channel screen for simulation and output values: eight navigation items on the left
 * each select one AIFunctionBlock, and every bound control on the right reads and writes through
 * panelSimulation's data path. A click on an item is always cancelled first and passed through the
 * interaction manager's unmodified-session check; only when UnmodifySessionComplete gets true is
 * the path changed and the item selected. A tag observer subscribes each block's TaggedChannelName
 * under the key equal to its channel index, and the update handler in the other partial file turns
 * those names into item titles. The observer is built in the constructor, attached to the data
 * access manager on Initialized and released on Release. Changes of the actual mode label decide
 * which of the two hint areas is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.Components.GUI.NativeControls.XPExplorerBar;
using TaskItem = PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem;
using RalveZo.Gui.Online;

namespace RalveZo.Gui.Simulate
{
	public partial class SimulateGui : BaseForm
	{
		/// <summary>
		/// Its subscription keys 0 to 7 come back as ClientReference in tagObserver_Update, which
		/// checks them against the length of channelTaskItems before indexing.
		/// </summary>
		private Observer tagObserver;
		private TaskItem[] channelTaskItems;
		/// <summary>
		/// Carries the requested item from taskpaneNavigation_BeforeAssignedControlSwitch to
		/// UnmodifySessionComplete; a new switch request overwrites it.
		/// </summary>
		private TaskItem switchTargetItem;

		#region GUI_Content
		/// <summary>
		/// InitializeComponent never assigns this container, so Dispose has to allow for null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private PrireLin.Frameworks.GUIBase.StandardControls.ActionArea actionArea;
		/// <summary>
		/// Root path provider of every bound control; InitializeComponent starts it at
		/// "AIFunctionBlock[0]" and UnmodifySessionComplete replaces it on each confirmed switch.
		/// </summary>
		private PrireLin.Frameworks.GUIBase.DataPathPanel panelSimulation;
		private PrireLin.Components.GUI.NativeControls.AdvancedPanel panelSimulationContent;
		private PrireLin.Components.GUI.NativeControls.CollapsibleSplitter splitter;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane taskpaneNavigation;

		private PrireLin.Components.GUI.NativeControls.GroupingSection sectionOut;
		private PrireLin.Components.GUI.NativeControls.GroupingSection sectionProcessValue;
		private PrireLin.Components.GUI.NativeControls.GroupingSection sectionTargetMode;

		private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelActualMode;
		private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxTargetMode;
		private PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox checkboxSimulationEnabled;
		private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxSimulatedStatusLimits;
		private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxSimulatedQuality;
		private PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox textboxSimulatedValue;
		private PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox textboxOutValue;
		private PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel labelOutOverallStatus;
		private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxOutLimits;
		private PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox comboboxOutQuality;
		/// <summary>
		/// Both hint areas start invisible; LocalizeGui fills them and labelActualMode_ValueChanged
		/// shows or hides them.
		/// </summary>
		private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaSimulationActivationHint;
		private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaManualOutHint;

		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando expandoNavigation;

		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel1;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel2;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel3;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel4;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel5;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel6;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel7;
		private PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem taskitemChannel8;

		/// <summary>
		/// Also the BlendControl of the inherited message area.
		/// </summary>
		private RalveZo.Gui.Online.IdentificationAreaOnline identificationArea;
		#endregion

		public SimulateGui()
		{
			// Must run first: the array, the item Tags and the handlers below all use the
			// designer-created controls.
			InitializeComponent();

			// Order must match the channel numbering; the array index becomes each item's Tag and
			// block index.
			channelTaskItems = new TaskItem[8] {taskitemChannel1, taskitemChannel2, taskitemChannel3, taskitemChannel4, taskitemChannel5, taskitemChannel6, taskitemChannel7, taskitemChannel8 };

			// Subscriptions can be added now, but values only arrive after GuiManager_Initialized
			// attaches the observer.
			tagObserver = new Observer(this);

			for(int i = 0; i < channelTaskItems.Length; i++)
			{
				// The zero-based index serves both as the subscription key and as the block index
				// in the data path, so item i maps to "AIFunctionBlock[i]".
				channelTaskItems[i].Tag = i;
				tagObserver.AddSubscription(i, new DataPath("AIFunctionBlock[" + i.ToString() + "].TaggedChannelName"));
			}
			
			tagObserver.Update += new ObserverUpdateEventHandler(tagObserver_Update);
			tagObserver.Enabled = true;
			// Initialized and Release form a pair: one attaches the observer, the other releases
			// it.
			guiManager.Initialized += new EventHandler(GuiManager_Initialized);
			guiManager.Release += new EventHandler(GuiManager_Release);

			// Runs the switch handler once so channel 1's data path goes through the same
			// unmodified-session check as a user click, rather than being set directly.
			this.taskpaneNavigation_BeforeAssignedControlSwitch(this, new TaskItemSwitchEventArgs(null, taskitemChannel1));
			// Attached after the initial switch call; until the label's value first changes, both
			// hints keep their designer setting of hidden.
			labelActualMode.ValueChanged += new EventHandler(labelActualMode_ValueChanged);
		}

		private void GuiManager_Initialized(object sender, EventArgs e)
		{
			// The observer is registered with the data access manager only after the GUI manager
			// has initialized; the subscriptions themselves are added in the constructor.
			dataAccessManager.AddObserver(tagObserver);
			// Localization needs the resource manager provider, so it runs here and not in the
			// constructor.
			LocalizeGui();
		}

		/// <summary>
		/// Called only from GuiManager_Initialized; besides captions it adds the single message
		/// each hint area shows.
		/// </summary>
		private void LocalizeGui()
		{
			BrinoLin.Infrastructure.Localization.IResourceManager resourceManager = resourceManagerProvider.ResourceManager;

			// Hint messages are added on initialization, so the text follows the current resource
			// language; the last string argument is the fallback text.
			messageareaManualOutHint.Messages.Add(new MessageTemplate(null, resourceManager.GetString("RalveZo.Gui.Online.Strings", "Simulation.ManualOutHint.Text", "030c161d-e000-477c-ac9b-03bcd9484318", "Set Target Mode to 'Manual' to be able to directly set the OUT value and status.", "."), MessageLayout.Horizontal, resourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information")));
			messageareaSimulationActivationHint.Messages.Add(new MessageTemplate(null, resourceManager.GetString("RalveZo.Gui.Online.Strings", "Simulation.SimulateActivationHint.Text", "71fb5633-9bed-4f05-ba20-79280b012e19", "Set Target Mode to 'Auto' to be able to activate simulation of process value.", "."), MessageLayout.Horizontal, resourceManager.GetImage("Resources.PrireLin.CommonImages", "IconStyle.Information")));

			// The navigation title and the OUT caption are read from the Offline string table; the
			// hints and the other two captions use the Online table.
			expandoNavigation.Text = resourceManager.GetString("RalveZo.Gui.Offline.Strings", "NavigationArea.expandoNavigation.Text", "6c14ac94-0ccb-4ae3-aa46-7e043d18f475", "Navigation", ".");

			sectionTargetMode.HeaderCaption.Text = resourceManager.GetString("RalveZo.Gui.Online.Strings", "Channel.sectionChannelMode.Text", "d0969994-4f04-47fd-be48-7f93b6796b9f", "Mode", ".");
			sectionProcessValue.HeaderCaption.Text = resourceManager.GetString("RalveZo.Gui.Online.Strings", "Channel.sectionSimulatedPvValue.Text", "678e2fca-b5a5-498e-8486-55703fe85fe0", "Simulated Process Value", ".");
			sectionOut.HeaderCaption.Text = resourceManager.GetString("RalveZo.Gui.Offline.Strings", "Channel.sectionChannelOut.Text", "9e766ba5-ea31-46cc-a30e-7188aa2cb536", "OUT", ".");
		}

		/// <summary>
		/// Pairs with the AddObserver call in GuiManager_Initialized.
		/// </summary>
		private void GuiManager_Release(object sender, EventArgs e)
		{
            // Releases the tag observer when the GUI manager is released.
            tagObserver.Release();
		}

		/// <summary>
		/// Handles user clicks and the constructor's direct call, where the old item is null and
		/// the target is channel 1.
		/// </summary>
		private void taskpaneNavigation_BeforeAssignedControlSwitch(object sender, TaskItemSwitchEventArgs e)
		{
			switchTargetItem = e.NewSelectedTaskItem;
			// The switch is always cancelled here; the selection only changes later in
			// UnmodifySessionComplete, and only if the session check allows it.
			e.Cancel = true;
			// UnmodifySessionComplete is handed over as the callback, so the rest of the switch
			// happens there.
			interactionManager.EnsureUnmodifiedSessionOnViewSwitch(new SequenceResultDelegate(UnmodifySessionComplete));
		}
		/// <summary>
		/// Callback from the session check. When canContinue is false the old channel and data path
		/// stay as they were.
		/// </summary>
		private void UnmodifySessionComplete(bool canContinue)
		{
			// When canContinue is false nothing is undone, because the cancelled switch never
			// changed the selection.
			if(canContinue == true)
			{
				// Tag holds the zero-based channel index assigned in the constructor, so the third
				// item gives "AIFunctionBlock[2]".
				int index = (int)switchTargetItem.Tag;
				// All bound controls use panelSimulation as their root path provider, so changing
				// this one path rebinds every field on the page to the chosen channel.
				panelSimulation.DataPath = new DataPath("AIFunctionBlock[" + index.ToString() + "]");
				// The handler is detached while Selected is set so that the programmatic selection
				// does not re-enter this handler, which would cancel it and start the session
				// check again.
				taskpaneNavigation.BeforeAssignedControlSwitch -= new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
				switchTargetItem.Selected = true;
				// Reattached right away so the next user click again goes through the session
				// check.
				taskpaneNavigation.BeforeAssignedControlSwitch += new TaskItemSwitchEventHandler(taskpaneNavigation_BeforeAssignedControlSwitch);
			}
		}

		private void labelActualMode_ValueChanged(object sender, EventArgs e)
		{
			// Each hint is shown whenever the actual mode differs from the mode its action needs:
			// 16 for the manual OUT hint and 8 for the simulation hint. Both hints start hidden
			// until the first value arrives.
			this.messageareaManualOutHint.Visible = !((int)labelActualMode.Value == 16);
			// Example: an actual mode of 16 hides the manual OUT hint and shows the simulation
			// hint, 8 does the reverse, and any other value shows both.
			this.messageareaSimulationActivationHint.Visible = !((int)labelActualMode.Value == 8);
		}

		/// <summary>
		/// Releases the designer container when disposing is true, then always hands on to
		/// BaseForm.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
            base.Dispose(disposing);
		}

		/// <summary>
		/// Bound controls get data paths such as "SIMULATE.Value" or "OUT.Status" with
		/// panelSimulation as RootPathProvider, so one change of the panel's path rebinds all of
		/// them; the two hint areas and labelActualMode get their behaviour from the code above
		/// rather than from here.
		/// </summary>
		private void InitializeComponent()
		{
			this.actionArea = new PrireLin.Frameworks.GUIBase.StandardControls.ActionArea();
			this.taskpaneNavigation = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskPane();
			this.expandoNavigation = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando();
			this.taskitemChannel1 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.taskitemChannel2 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.taskitemChannel3 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.taskitemChannel4 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.taskitemChannel5 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.taskitemChannel6 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.taskitemChannel7 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.taskitemChannel8 = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.TaskItem();
			this.splitter = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
			this.panelSimulation = new PrireLin.Frameworks.GUIBase.DataPathPanel();
			this.panelSimulationContent = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.sectionProcessValue = new PrireLin.Components.GUI.NativeControls.GroupingSection();
			this.comboboxSimulatedStatusLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.comboboxSimulatedQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.textboxSimulatedValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.checkboxSimulationEnabled = new PrireLin.Frameworks.GUIBase.StandardControls.BooleanCheckbox();
			this.messageareaSimulationActivationHint = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
			this.sectionOut = new PrireLin.Components.GUI.NativeControls.GroupingSection();
			this.comboboxOutLimits = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.comboboxOutQuality = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.labelOutOverallStatus = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.textboxOutValue = new PrireLin.Frameworks.GUIBase.StandardControls.FloatTextbox();
			this.messageareaManualOutHint = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
			this.sectionTargetMode = new PrireLin.Components.GUI.NativeControls.GroupingSection();
			this.labelActualMode = new PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel();
			this.comboboxTargetMode = new PrireLin.Frameworks.GUIBase.StandardControls.EnumCombobox();
			this.identificationArea = new RalveZo.Gui.Online.IdentificationAreaOnline();
			
			this.panelIdentificationArea.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.panelActionArea.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).BeginInit();
			this.taskpaneNavigation.SuspendLayout();
			this.expandoNavigation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelSimulation)).BeginInit();
			this.panelSimulation.SuspendLayout();
			this.panelSimulationContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionProcessValue)).BeginInit();
			this.sectionProcessValue.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxSimulatedStatusLimits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxSimulatedQuality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSimulatedValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxSimulationEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionOut)).BeginInit();
			this.sectionOut.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxOutLimits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxOutQuality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelOutOverallStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxOutValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTargetMode)).BeginInit();
			this.sectionTargetMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelActualMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxTargetMode)).BeginInit();
			this.SuspendLayout();
			// 
			// guiManager
			// 
			this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OnlineApplication;
			// 
			// interactionManager
			// 
			this.interactionManager.CancelControl = this.actionArea;
			this.interactionManager.DefaultControl = this.actionArea;
			// 
			// messageArea
			// 
			this.messageArea.BlendControl = this.identificationArea;
			// 
			// panelIdentificationArea
			// 
			this.panelIdentificationArea.AutoSize = true;
			this.panelIdentificationArea.Controls.Add(this.identificationArea);
			this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 58);
			// 
			// panelUserToolbar
			// 
			this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
			// 
			// panelContent
			// 
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Controls.Add(this.panelSimulation);
			this.panelContent.Controls.Add(this.splitter);
			this.panelContent.Controls.Add(this.taskpaneNavigation);
			this.panelContent.Location = new System.Drawing.Point(0, 93);
			this.panelContent.Size = new System.Drawing.Size(1024, 607);
			// 
			// panelActionArea
			// 
			this.panelActionArea.AutoSize = true;
			this.panelActionArea.Controls.Add(this.actionArea);
			this.panelActionArea.Location = new System.Drawing.Point(0, 700);
			this.panelActionArea.Size = new System.Drawing.Size(1024, 45);
			// 
			// actionArea
			// 
			this.actionArea.ButtonSet = PrireLin.Frameworks.GUIBase.StandardControls.ButtonSet.OkCancelApply;
			this.actionArea.ButtonSize = new System.Drawing.Size(100, 23);
			this.actionArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.actionArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.actionArea, true);
			this.actionArea.Name = "actionArea";
			this.actionArea.Size = new System.Drawing.Size(1024, 45);
			this.actionArea.TabIndex = 0;
			// 
			// taskpaneNavigation
			// 
			this.taskpaneNavigation.AutoScrollMargin = new System.Drawing.Size(12, 12);
			this.taskpaneNavigation.Dock = System.Windows.Forms.DockStyle.Left;
			this.taskpaneNavigation.Expandos.AddRange(new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Expando[] {this.expandoNavigation});
			this.taskpaneNavigation.Location = new System.Drawing.Point(0, 0);
			this.taskpaneNavigation.Name = "taskpaneNavigation";
			this.taskpaneNavigation.Size = new System.Drawing.Size(193, 605);
			this.taskpaneNavigation.TabIndex = 0;
			this.taskpaneNavigation.Text = "taskPane1";
			// 
			// expandoNavigation
			// 
			this.expandoNavigation.AutoLayout = true;
			this.expandoNavigation.CanCollapse = false;
			this.expandoNavigation.Items.AddRange(new System.Windows.Forms.Control[] {this.taskitemChannel1,
																						 this.taskitemChannel2,
																						 this.taskitemChannel3,
																						 this.taskitemChannel4,
																						 this.taskitemChannel5,
																						 this.taskitemChannel6,
																						 this.taskitemChannel7,
																						 this.taskitemChannel8});
			this.expandoNavigation.Location = new System.Drawing.Point(12, 12);
			this.expandoNavigation.Name = "expandoNavigation";
			this.expandoNavigation.Size = new System.Drawing.Size(169, 581);
			this.expandoNavigation.SizeMode = PrireLin.Components.GUI.NativeControls.XPExplorerBar.ExpandoSizeMode.Fill;
			this.expandoNavigation.SpecialGroup = true;
			this.expandoNavigation.TabIndex = 0;
			// 
			// taskitemChannel1
			// 
			this.taskitemChannel1.CanBeSelected = true;
			this.taskitemChannel1.CustomSettings.Margin = new PrireLin.Components.GUI.NativeControls.XPExplorerBar.Margin(0, 16, 0, 0);
			this.taskitemChannel1.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel1.Location = new System.Drawing.Point(13, 33);
			this.taskitemChannel1.Name = "taskitemChannel1";
			this.taskitemChannel1.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel1.TabIndex = 0;
			// 
			// taskitemChannel2
			// 
			this.taskitemChannel2.CanBeSelected = true;
			this.taskitemChannel2.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel2.Location = new System.Drawing.Point(13, 53);
			this.taskitemChannel2.Name = "taskitemChannel2";
			this.taskitemChannel2.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel2.TabIndex = 1;
			// 
			// taskitemChannel3
			// 
			this.taskitemChannel3.CanBeSelected = true;
			this.taskitemChannel3.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel3.Location = new System.Drawing.Point(13, 73);
			this.taskitemChannel3.Name = "taskitemChannel3";
			this.taskitemChannel3.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel3.TabIndex = 2;
			// 
			// taskitemChannel4
			// 
			this.taskitemChannel4.CanBeSelected = true;
			this.taskitemChannel4.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel4.Location = new System.Drawing.Point(13, 93);
			this.taskitemChannel4.Name = "taskitemChannel4";
			this.taskitemChannel4.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel4.TabIndex = 3;
			// 
			// taskitemChannel5
			// 
			this.taskitemChannel5.CanBeSelected = true;
			this.taskitemChannel5.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel5.Location = new System.Drawing.Point(13, 113);
			this.taskitemChannel5.Name = "taskitemChannel5";
			this.taskitemChannel5.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel5.TabIndex = 4;
			// 
			// taskitemChannel6
			// 
			this.taskitemChannel6.CanBeSelected = true;
			this.taskitemChannel6.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel6.Location = new System.Drawing.Point(13, 133);
			this.taskitemChannel6.Name = "taskitemChannel6";
			this.taskitemChannel6.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel6.TabIndex = 5;
			// 
			// taskitemChannel7
			// 
			this.taskitemChannel7.CanBeSelected = true;
			this.taskitemChannel7.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel7.Location = new System.Drawing.Point(13, 153);
			this.taskitemChannel7.Name = "taskitemChannel7";
			this.taskitemChannel7.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel7.TabIndex = 6;
			// 
			// taskitemChannel8
			// 
			this.taskitemChannel8.CanBeSelected = true;
			this.taskitemChannel8.CustomSettings.SelectedFontDecoration = System.Drawing.FontStyle.Bold;
			this.taskitemChannel8.Location = new System.Drawing.Point(13, 173);
			this.taskitemChannel8.Name = "taskitemChannel8";
			this.taskitemChannel8.Size = new System.Drawing.Size(143, 16);
			this.taskitemChannel8.TabIndex = 7;
			// 
			// splitter
			// 
			this.splitter.BackgroundStyle = PrireLin.Components.GUI.NativeControls.CollapsibleSplitterBackground.Gradient;
			this.splitter.Location = new System.Drawing.Point(193, 0);
			this.splitter.Name = "splitter";
			this.splitter.ShowArrows = true;
			this.splitter.Size = new System.Drawing.Size(5, 605);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			// 
			// panelSimulation
			// 
			this.panelSimulation.AutoScroll = true;
			this.panelSimulation.Controls.Add(this.panelSimulationContent);
			this.panelSimulation.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("AIFunctionBlock[0]");
			this.panelSimulation.DataPathValid = true;
			this.panelSimulation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelSimulation.Location = new System.Drawing.Point(198, 0);
			this.panelSimulation.Name= "panelSimulation";
			this.panelSimulation.Size = new System.Drawing.Size(824, 605);
			this.panelSimulation.TabIndex = 2;
			// 
			// panelSimulationContent
			// 
			this.panelSimulationContent.AutoSize = true;
			this.panelSimulationContent.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
			this.panelSimulationContent.Controls.Add(this.sectionProcessValue);
			this.panelSimulationContent.Controls.Add(this.sectionOut);
			this.panelSimulationContent.Controls.Add(this.sectionTargetMode);
			this.panelSimulationContent.Location = new System.Drawing.Point(0, 0);
			this.panelSimulationContent.Name = "panelSimulationContent";
			this.panelSimulationContent.Padding = new System.Windows.Forms.Padding(8, 8, 8, 8);
			this.panelSimulationContent.Size = new System.Drawing.Size(600, 395);
			this.panelSimulationContent.TabIndex = 0;
			// 
			// sectionProcessValue
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionProcessValue, true);
			this.sectionProcessValue.AutoSize = true;
			this.sectionProcessValue.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
			this.sectionProcessValue.Controls.Add(this.comboboxSimulatedStatusLimits);
			this.sectionProcessValue.Controls.Add(this.comboboxSimulatedQuality);
			this.sectionProcessValue.Controls.Add(this.textboxSimulatedValue);
			this.sectionProcessValue.Controls.Add(this.checkboxSimulationEnabled);
			this.sectionProcessValue.Controls.Add(this.messageareaSimulationActivationHint);
			this.sectionProcessValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionProcessValue.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionProcessValue.Location = new System.Drawing.Point(8, 231);
			this.sectionProcessValue.Name = "sectionProcessValue";
			this.sectionProcessValue.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionProcessValue.Size = new System.Drawing.Size(584, 140);
			this.sectionProcessValue.TabIndex = 2;
			// 
			// comboboxSimulatedStatusLimits
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxSimulatedStatusLimits, true);
			this.comboboxSimulatedStatusLimits.AutoSize = true;
			this.comboboxSimulatedStatusLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE.Limits");
			this.comboboxSimulatedStatusLimits.DataPathValid = true;
			this.comboboxSimulatedStatusLimits.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxSimulatedStatusLimits.Location = new System.Drawing.Point(16, 99);
			this.guiManager.SetManagedByGuiFramework(this.comboboxSimulatedStatusLimits, true);
			this.comboboxSimulatedStatusLimits.Name = "comboboxSimulatedStatusLimits";
			this.comboboxSimulatedStatusLimits.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.comboboxSimulatedStatusLimits.RootPathProvider = this.panelSimulation;
			this.comboboxSimulatedStatusLimits.Size = new System.Drawing.Size(552, 25);
			this.comboboxSimulatedStatusLimits.TabIndex = 5;
			this.comboboxSimulatedStatusLimits.TreatReadonlyAsDisabled = true;
			// 
			// comboboxSimulatedQuality
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxSimulatedQuality, true);
			this.comboboxSimulatedQuality.AutoSize = true;
			this.comboboxSimulatedQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE.Quality");
			this.comboboxSimulatedQuality.DataPathValid = true;
			this.comboboxSimulatedQuality.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxSimulatedQuality.Location = new System.Drawing.Point(16, 74);
			this.guiManager.SetManagedByGuiFramework(this.comboboxSimulatedQuality, true);
			this.comboboxSimulatedQuality.Name = "comboboxSimulatedQuality";
			this.comboboxSimulatedQuality.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.comboboxSimulatedQuality.RootPathProvider = this.panelSimulation;
			this.comboboxSimulatedQuality.Size = new System.Drawing.Size(552, 25);
			this.comboboxSimulatedQuality.TabIndex = 4;
			this.comboboxSimulatedQuality.TreatReadonlyAsDisabled = true;
			// 
			// textboxSimulatedValue
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxSimulatedValue, true);
			this.textboxSimulatedValue.AutoSize = true;
			this.textboxSimulatedValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE.Value");
			this.textboxSimulatedValue.DataPathValid = true;
			this.textboxSimulatedValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxSimulatedValue.Location = new System.Drawing.Point(16, 50);
			this.guiManager.SetManagedByGuiFramework(this.textboxSimulatedValue, true);
			this.textboxSimulatedValue.Name = "textboxSimulatedValue";
			this.textboxSimulatedValue.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.textboxSimulatedValue.RootPathProvider = this.panelSimulation;
			this.textboxSimulatedValue.Size = new System.Drawing.Size(552, 24);
			this.textboxSimulatedValue.TabIndex = 3;
			this.textboxSimulatedValue.TextboxOptions.Size = new System.Drawing.Size(312, 20);
			this.textboxSimulatedValue.TreatReadonlyAsDisabled = true;
			this.textboxSimulatedValue.UnitSettings.Visible = true;
			// 
			// checkboxSimulationEnabled
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.checkboxSimulationEnabled, true);
			this.checkboxSimulationEnabled.AutoSize = true;
			this.checkboxSimulationEnabled.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("SIMULATE.Enabled");
			this.checkboxSimulationEnabled.DataPathValid = true;
			this.checkboxSimulationEnabled.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkboxSimulationEnabled.Location = new System.Drawing.Point(16, 26);
			this.guiManager.SetManagedByGuiFramework(this.checkboxSimulationEnabled, true);
			this.checkboxSimulationEnabled.Name = "checkboxSimulationEnabled";
			this.checkboxSimulationEnabled.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.checkboxSimulationEnabled.RootPathProvider = this.panelSimulation;
			this.checkboxSimulationEnabled.Size = new System.Drawing.Size(552, 24);
			this.checkboxSimulationEnabled.TabIndex = 2;
			// 
			// messageareaSimulationActivationHint
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaSimulationActivationHint, true);
			this.messageareaSimulationActivationHint.AutoSize = true;
			this.messageareaSimulationActivationHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
			this.messageareaSimulationActivationHint.Dock = System.Windows.Forms.DockStyle.Top;
			this.messageareaSimulationActivationHint.Location = new System.Drawing.Point(16, 10);
			this.messageareaSimulationActivationHint.Name = "messageareaSimulationActivationHint";
			this.messageareaSimulationActivationHint.Padding = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.messageareaSimulationActivationHint.Size = new System.Drawing.Size(552, 16);
			this.messageareaSimulationActivationHint.TabIndex = 1;
			this.messageareaSimulationActivationHint.Visible = false;
			// 
			// sectionOut
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionOut, true);
			this.sectionOut.AutoSize = true;
			this.sectionOut.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
			this.sectionOut.Controls.Add(this.comboboxOutLimits);
			this.sectionOut.Controls.Add(this.comboboxOutQuality);
			this.sectionOut.Controls.Add(this.labelOutOverallStatus);
			this.sectionOut.Controls.Add(this.textboxOutValue);
			this.sectionOut.Controls.Add(this.messageareaManualOutHint);
			this.sectionOut.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionOut.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionOut.Location = new System.Drawing.Point(8, 87);
			this.sectionOut.Name = "sectionOut";
			this.sectionOut.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionOut.Size = new System.Drawing.Size(584, 144);
			this.sectionOut.TabIndex = 1;
			// 
			// comboboxOutLimits
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxOutLimits, true);
			this.comboboxOutLimits.AutoSize = true;
			this.comboboxOutLimits.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Limits");
			this.comboboxOutLimits.DataPathValid = true;
			this.comboboxOutLimits.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxOutLimits.Location = new System.Drawing.Point(16, 99);
			this.guiManager.SetManagedByGuiFramework(this.comboboxOutLimits, true);
			this.comboboxOutLimits.Name = "comboboxOutLimits";
			this.comboboxOutLimits.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxOutLimits.RootPathProvider = this.panelSimulation;
			this.comboboxOutLimits.Size = new System.Drawing.Size(552, 29);
			this.comboboxOutLimits.TabIndex = 5;
			// 
			// comboboxOutQuality
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxOutQuality, true);
			this.comboboxOutQuality.AutoSize = true;
			this.comboboxOutQuality.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Quality");
			this.comboboxOutQuality.DataPathValid = true;
			this.comboboxOutQuality.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxOutQuality.Location = new System.Drawing.Point(16, 74);
			this.guiManager.SetManagedByGuiFramework(this.comboboxOutQuality, true);
			this.comboboxOutQuality.Name = "comboboxOutQuality";
			this.comboboxOutQuality.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.comboboxOutQuality.RootPathProvider = this.panelSimulation;
			this.comboboxOutQuality.Size = new System.Drawing.Size(552, 25);
			this.comboboxOutQuality.TabIndex = 4;
			// 
			// labelOutOverallStatus
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelOutOverallStatus, true);
			this.labelOutOverallStatus.AutoSize = true;
			this.labelOutOverallStatus.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Status");
			this.labelOutOverallStatus.DataPathValid = true;
			this.labelOutOverallStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelOutOverallStatus.LabelOptions.Size = new System.Drawing.Size(370, 13);
			this.labelOutOverallStatus.Location = new System.Drawing.Point(16, 50);
			this.guiManager.SetManagedByGuiFramework(this.labelOutOverallStatus, true);
			this.labelOutOverallStatus.Name = "labelOutOverallStatus";
			this.labelOutOverallStatus.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.labelOutOverallStatus.RootPathProvider = this.panelSimulation;
			this.labelOutOverallStatus.Size = new System.Drawing.Size(552, 24);
			this.labelOutOverallStatus.TabIndex = 3;
			// 
			// textboxOutValue
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.textboxOutValue, true);
			this.textboxOutValue.AutoSize = true;
			this.textboxOutValue.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("OUT.Value");
			this.textboxOutValue.DataPathValid = true;
			this.textboxOutValue.Dock = System.Windows.Forms.DockStyle.Top;
			this.textboxOutValue.Location = new System.Drawing.Point(16, 26);
			this.guiManager.SetManagedByGuiFramework(this.textboxOutValue, true);
			this.textboxOutValue.Name = "textboxOutValue";
			this.textboxOutValue.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 4);
			this.textboxOutValue.RootPathProvider = this.panelSimulation;
			this.textboxOutValue.Size = new System.Drawing.Size(552, 24);
			this.textboxOutValue.TabIndex = 2;
			this.textboxOutValue.TextboxOptions.Size = new System.Drawing.Size(312, 20);
			this.textboxOutValue.UnitSettings.Visible = true;
			// 
			// messageareaManualOutHint
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaManualOutHint, true);
			this.messageareaManualOutHint.AutoSize = true;
			this.messageareaManualOutHint.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
			this.messageareaManualOutHint.Dock = System.Windows.Forms.DockStyle.Top;
			this.messageareaManualOutHint.Location = new System.Drawing.Point(16, 10);
			this.messageareaManualOutHint.Name = "messageareaManualOutHint";
			this.messageareaManualOutHint.Padding = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.messageareaManualOutHint.Size = new System.Drawing.Size(552, 16);
			this.messageareaManualOutHint.TabIndex = 1;
			this.messageareaManualOutHint.Visible = false;
			// 
			// sectionTargetMode
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.sectionTargetMode, true);
			this.sectionTargetMode.AutoSize = true;
			this.sectionTargetMode.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Horizontal;
			this.sectionTargetMode.Controls.Add(this.labelActualMode);
			this.sectionTargetMode.Controls.Add(this.comboboxTargetMode);
			this.sectionTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.sectionTargetMode.HeaderCaption.FontStyle = System.Drawing.FontStyle.Bold;
			this.sectionTargetMode.Location = new System.Drawing.Point(8, 8);
			this.sectionTargetMode.Name = "sectionTargetMode";
			this.sectionTargetMode.PaddingInner = new System.Windows.Forms.Padding(16, 8, 16, 16);
			this.sectionTargetMode.Size = new System.Drawing.Size(584, 79);
			this.sectionTargetMode.TabIndex = 0;
			// 
			// labelActualMode
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.labelActualMode, true);
			this.labelActualMode.AutoSize = true;
			this.labelActualMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.MODE_BLK.Actual");
			this.labelActualMode.DataPathValid = true;
			this.labelActualMode.DataType = PrireLin.Frameworks.GUIBase.StandardControls.UniversalLabel.DataObjectType.Enumeration;
			this.labelActualMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelActualMode.LabelOptions.Size = new System.Drawing.Size(370, 13);
			this.labelActualMode.Location = new System.Drawing.Point(16, 39);
			this.guiManager.SetManagedByGuiFramework(this.labelActualMode, true);
			this.labelActualMode.Name = "labelActualMode";
			this.labelActualMode.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.labelActualMode.RootPathProvider = this.panelSimulation;
			this.labelActualMode.Size = new System.Drawing.Size(552, 24);
			this.labelActualMode.TabIndex = 2;
			// 
			// comboboxTargetMode
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.comboboxTargetMode, true);
			this.comboboxTargetMode.AutoSize = true;
			this.comboboxTargetMode.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("StdBlockParameters.TARGET_MODE");
			this.comboboxTargetMode.DataPathValid = true;
			this.comboboxTargetMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.comboboxTargetMode.Location = new System.Drawing.Point(16, 10);
			this.guiManager.SetManagedByGuiFramework(this.comboboxTargetMode, true);
			this.comboboxTargetMode.Name = "comboboxTargetMode";
			this.comboboxTargetMode.Padding = new PrireLin.Components.GUI.NativeControls.Boundary(0, 0, 0, 8);
			this.comboboxTargetMode.RootPathProvider = this.panelSimulation;
			this.comboboxTargetMode.Size = new System.Drawing.Size(552, 29);
			this.comboboxTargetMode.TabIndex = 1;
			// 
			// identificationArea
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationArea, true);
			this.identificationArea.AutoSize = true;
			this.identificationArea.BackColor = System.Drawing.Color.White;
			this.identificationArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.identificationArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.identificationArea, true);
			this.identificationArea.Name = "identificationArea";
			this.identificationArea.Size = new System.Drawing.Size(1024, 58);
			this.identificationArea.TabIndex = 0;
			// 
			// SimulateGui
			//
			this.Name = "SimulateGui";
			this.panelIdentificationArea.ResumeLayout(false);
			this.panelIdentificationArea.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.panelActionArea.ResumeLayout(false);
			this.panelActionArea.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.taskpaneNavigation)).EndInit();
			this.taskpaneNavigation.ResumeLayout(false);
			this.expandoNavigation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelSimulation)).EndInit();
			this.panelSimulation.ResumeLayout(false);
			this.panelSimulation.PerformLayout();
			this.panelSimulationContent.ResumeLayout(false);
			this.panelSimulationContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sectionProcessValue)).EndInit();
			this.sectionProcessValue.ResumeLayout(false);
			this.sectionProcessValue.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxSimulatedStatusLimits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxSimulatedQuality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxSimulatedValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkboxSimulationEnabled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionOut)).EndInit();
			this.sectionOut.ResumeLayout(false);
			this.sectionOut.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboboxOutLimits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxOutQuality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelOutOverallStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textboxOutValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTargetMode)).EndInit();
			this.sectionTargetMode.ResumeLayout(false);
			this.sectionTargetMode.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.labelActualMode)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboboxTargetMode)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			
		}
	}
}
