/*
 * Runs a wizard that scans the network for devices, shows how they differ from the FDT project,
 * and writes back the changes the user picks. The welcome page's Next action starts the scan
 * command. On success, the merge view reads the merged device list (reference 817) and
 * BuildMergeView turns it into a checkbox tree of channels, state groups and devices. The merge
 * view's Next writes every device that is not unchecked to TopologyManagement.ConfiguredDtms
 * before the apply page runs. The finish page reports a cancel, a failure or success from the
 * canceled flag and the two progress pages' CommandResult values. The tree's group Names and
 * device Tags tie BuildMergeView to the button handlers and to wizardpageMergeView_Next.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.DataTypes;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using DataAccessService = BrinoLin.Services.Application.DataAccess.DataAccessService;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using PnpbDtm.Gui.Common;
using PnpbDtm.Shared;


namespace PnpbDtm.Gui.Topology
{
	/// <summary>
	/// Gui containing the topology scan wizard.
	/// </summary>
	public class TopologyGui
		: BaseForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Unlike the other pages, the merge view has no data path of its own; its tree is filled
		/// by BuildMergeView from an explicit read.
		/// </summary>
		private PnpbDtm.Gui.Common.IdentificationAreaOffline identificationArea;
		/// <summary>
		/// Pages run in the order welcome, scan, merge view, apply, finish, as added in
		/// InitializeComponent; wizardpageDeviceScan_Next jumps to the finish page's Index to skip
		/// the middle steps.
		/// </summary>
		private Wizard wizard;
		private DefaultWizardPage wizardpageWelcome;
		/// <summary>
		/// Its CommandResult decides both whether the merge view is reached and which failure
		/// heading ShowErrorMessages writes.
		/// </summary>
		private ProgressWizardPage wizardpageDeviceScan;
		private DefaultWizardPage wizardpageMergeView;
		/// <summary>
		/// The finish page treats only a FAILED CommandResult of this page as an apply failure.
		/// </summary>
		private ProgressWizardPage wizardpageApplyTopology;
		private DefaultWizardPage wizardpageFinish;
		/// <summary>
		/// Its check states are the user's selection; BuildMergeView fills it and
		/// wizardpageMergeView_Next reads it back.
		/// </summary>
		private TreeViewCB treeviewMergeView;
		private CollapsibleSplitter splitterMergeView;
		private AdvancedPanel panelMergeViewHints;
		private AdvancedButton buttonUnselectAllNewDevices;
		private AdvancedButton buttonSelectAllNewDevices;
		private AdvancedButton buttonUnselectAllMissingDevices;
		private AdvancedButton buttonSelectAllMissingDevices;
		private PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea messageareaMergeHints;
		/// <summary>
		/// Set on the finish page, either directly or later by ShowErrorMessages once the failure
		/// messages have been read.
		/// </summary>
		private AdvancedLabel labelResultMessage;
		private AdvancedPictureBox pictureboxResult;
		/// <summary>
		/// Empty after InitializeComponent; OnResourceManagerProviderInitialization adds the five
		/// icons whose indexes BuildMergeView passes.
		/// </summary>
		private ImageList imageListMergeTree;
		private AdvancedLabel labelWelcomeMessage;


		/// <summary>
		/// Set only by the merge view's Cancel handler and cleared on each entry to the scan page,
		/// so a restarted wizard does not report an earlier cancel.
		/// </summary>
		private bool canceled;
		/// <summary>
		/// Groups for the merge tree. Each value gets its own group node per channel in
		/// BuildMergeView.
		/// </summary>
		private enum GuiDtmState
		{
			/// <summary>
			/// Devices that are both on the network and in the project, from DtmState.NONE.
			/// </summary>
			None = 0,
			/// <summary>
			/// New devices that have a DTM in the catalogue; these start checked in the tree.
			/// </summary>
			Added = 1,
			/// <summary>
			/// New devices without a DTM; shown without a checkbox.
			/// </summary>
			AddedNoDtm = 2,
			/// <summary>
			/// Missing devices, from DtmState.DELETED; these start checked in the tree.
			/// </summary>
			Deleted = 3,
		}


		#region constructor

		/// <summary>
		/// Only builds the controls; images and localized texts are filled in
		/// OnResourceManagerProviderInitialization.
		/// </summary>
		public TopologyGui()
			: base()
		{
			InitializeComponent();
		}

		#endregion


		#region overidable methods


		protected override void OnResourceManagerProviderInitialization(
			object sender, EventArgs e)
		{
			base.OnResourceManagerProviderInitialization(sender, e);
			IResourceManager resourceManager = resourceManagerProvider.ResourceManager;

			// The order of these Add calls sets the image indexes used by the tree: 0 configured,
			// 1 new, 2 missing, 3 uncatalogued, 4 channel. BuildMergeView passes these indexes as
			// literals, so reordering here changes every icon in the tree.
			imageListMergeTree.Images.Add(
				(System.Drawing.Image)resourceManager.GetImage(
					"Gui.Topology.Images", "MergeTree.DeviceEqual",
					"ce807a3b-fff1-4439-abec-d9cf730b597f"));
			imageListMergeTree.Images.Add(
				(System.Drawing.Image)resourceManager.GetImage(
					"Gui.Topology.Images", "MergeTree.DeviceAdded",
					"47839c64-899e-40bb-a9cd-4cbac46522ec"));
			imageListMergeTree.Images.Add(
				(System.Drawing.Image)resourceManager.GetImage(
					"Gui.Topology.Images", "MergeTree.DeviceRemoved",
					"e43fbf86-54fd-4de1-bed2-1263418204d4"));
			imageListMergeTree.Images.Add(
				(System.Drawing.Image)resourceManager.GetImage(
					"Gui.Topology.Images", "MergeTree.DeviceAddedNoDtm",
					"ebbe6aaf-299e-4fa4-ac17-5cfac4f76ca9"));
			imageListMergeTree.Images.Add(
				(System.Drawing.Image)resourceManager.GetImage(
					"Gui.Topology.Images", "MergeTree.Channel",
					"0217b461-e54b-4a34-8e05-71f9cd03ebd0"));
			
			// apply step title to all step wizard pages
			wizardpageWelcome.StepTitle = resourceManager.GetString(
				"Gui.Topology.Strings", "wizard.StepTitles",
				"db17d863-67c9-4002-9d20-ab99009a2df0",
				"Topology Scan Wizard", "Step title of all wizard pages");
			// All pages share the welcome page's step title, so only one string has to be
			// localized.
			wizardpageDeviceScan.StepTitle = wizardpageWelcome.StepTitle;
			wizardpageMergeView.StepTitle = wizardpageWelcome.StepTitle;
			wizardpageApplyTopology.StepTitle = wizardpageWelcome.StepTitle;
			wizardpageFinish.StepTitle = wizardpageWelcome.StepTitle;

			// Only the three working steps get a description; the welcome and finish pages show
			// their text in their own labels.
			wizardpageDeviceScan.StepDescription = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageDeviceScan.StepDescription",
				"de8a4c6f-61c3-4fde-bada-5ea9ee227259",
				"Scanning for devices...", "na");
			// The Next and Cancel named in this text are handled by wizardpageMergeView_Next and
			// wizardpageMergeView_Cancel.
			wizardpageMergeView.StepDescription = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageMergeView.StepDescription",
				"0c510614-d3bb-4620-9646-7804a67b99de", 
				"If required, adjust your FDT project, by selecting or unselecting devices. Type “Next” to store the selected network topology in the FDT project or type “Cancel” to leave the FDT project unchanged.", "na");
			wizardpageApplyTopology.StepDescription = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageApplyTopology.StepDescription",
				"20b2a570-eada-46f6-8b58-5ce95a26db6d",
				"Applying topology changes...", "na");

			labelWelcomeMessage.Text = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageIntro.WelcomeText",
				"6dfb7925-0073-4407-a9be-8a58deebfc8b", 
				"The wizard captures the device topology of the scanned network. After the scan has been proceeded, the wizard shows the differences between the scanned network and the content of the FDT project.", "na");

			// The four button texts match the handlers that check or uncheck the new or missing
			// device groups.
			buttonSelectAllNewDevices.Text = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageMergeView.buttonSelectAllNewDevices.Text",
				"4b30b08f-ad51-45ca-9124-71d20355462f",
				"Select all new devices.", "na");
			buttonUnselectAllNewDevices.Text = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageMergeView.buttonUnselectAllNewDevices.Text",
				"f35c8d78-6f63-4d15-a66f-ec666f338350",
				"Unselect all new devices.", "na");
			buttonSelectAllMissingDevices.Text = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageMergeView.buttonSelectAllMissingDevices.Text",
				"0268d8f6-7611-4116-a005-ca8f97405d62",
				"Select all missing devices.", "na");
			buttonUnselectAllMissingDevices.Text = resourceManager.GetString(
				"Gui.Topology.Strings", "wizardpageMergeView.buttonUnselectAllMissingDevices.Text",
				"3e602f72-0e7f-4bb7-bf22-8492b1ea5a0c",
				"Unselect all missing devices.", "na");

			#region Merge Tree Legend
			
			// Legend entries are listed in the order missing, new, uncatalogued, configured. Each
			// one reuses the icon shown for that group in the tree.
			messageareaMergeHints.Messages.Add(
				new PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate(
					null,
					resourceManager.GetString(
						"Gui.Topology.Strings", "wizardpageMergeView.Legend.DeviceRemoved.Text",
						"93a7ae07-e7dc-44e0-aedb-973dcfec9758", 
						"Missing devices are part of the FDT project but not found on the network.", "na"),
					PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout.IconLeftMessageFull,
					resourceManager.GetImage(
						"Gui.Topology.Images", "MergeTree.DeviceRemoved",
						"c1c91daa-7fbb-4198-80fe-9a8d976ff43b")));

			messageareaMergeHints.Messages.Add(
				new PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate(
					null,
					resourceManager.GetString(
						"Gui.Topology.Strings", "wizardpageMergeView.Legend.DeviceAdded.Text",
						"273d7094-6ec6-42cf-a159-97f7ca2662b4", 
						"New devices are found on the network, are not part of the FDT project and DTMs are available in the device catalogue.", "na"),
					PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout.IconLeftMessageFull,
					resourceManager.GetImage(
						"Gui.Topology.Images", "MergeTree.DeviceAdded",
						"45db9c69-7ca9-4f7f-af91-0959fb927e2d")));

			messageareaMergeHints.Messages.Add(
				new PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate(
					null,
					resourceManager.GetString(
						"Gui.Topology.Strings", "wizardpageMergeView.Legend.DeviceAddedNoDtm.Text",
						"3050224a-32e7-4c54-b775-6f3317559c5e", 
						"Uncatalogued devices are found on the network, are not part of the FDT project and no DTMs are available in the device catalogue.", "na"),
					PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout.IconLeftMessageFull,
					resourceManager.GetImage(
						"Gui.Topology.Images", "MergeTree.DeviceAddedNoDtm",
						"3d9d7235-df7f-40e1-b9f3-adfa76a65322")));

			messageareaMergeHints.Messages.Add(
				new PrireLin.Components.GUI.NativeControls.MessageArea.MessageTemplate(
					null,
					resourceManager.GetString(
						"Gui.Topology.Strings", "wizardpageMergeView.Legend.DeviceEqual.Text",
						"972fd05a-f4d8-4e29-bdef-aa8291f26543", 
						"Configured Devices are found on the network and are part of the FDT project.", "na"),
					PrireLin.Components.GUI.NativeControls.MessageArea.MessageLayout.IconLeftMessageFull,
					resourceManager.GetImage(
						"Gui.Topology.Images", "MergeTree.DeviceEqual",
						"864c73ab-f7d1-477d-9a1f-5943a7454e13")));

			#endregion
		}

		#endregion


		#region wizardpageDeviceScan event handlers

		/// <summary>
		/// The scan itself is started through the page's StartCommandDataPath set in
		/// InitializeComponent, not by this handler.
		/// </summary>
		private void wizardpageDeviceScan_PageEnter(
			object sender, PageSwitchEventArgs e)
		{
			// Entering the scan page starts a new run, so an earlier cancel must not carry over to
			// the finish page.
			canceled = false;
			// The progress data path is valid only while this page is shown and is cleared again
			// in PageLeave.
			wizardpageDeviceScan.DataPathValid = true;
		}
		
		/// <summary>
		/// Setting e.NewIndex replaces the page the wizard would switch to; on success it is left
		/// unchanged.
		/// </summary>
		private void wizardpageDeviceScan_Next(
			object sender, ExtActionPageSwitchEventArgs e)
		{
			// Any result other than Success skips the merge view and the apply step. The finish
			// page then tells a failed scan apart from a cancel.
			if(wizardpageDeviceScan.CommandResult != ECommandState.Success)
			{
				// branch directly to finish page
				e.NewIndex = wizardpageFinish.Index;
			}

		}
		
		/// <summary>
		/// Counterpart of wizardpageDeviceScan_PageEnter.
		/// </summary>
		private void wizardpageDeviceScan_PageLeave(
			object sender, PageSwitchEventArgs e)
		{
			wizardpageDeviceScan.DataPathValid = false;
		}

		#endregion


		#region wizardpageMergeView event handlers

		/// <summary>
		/// Runs on every entry, so a restarted wizard rebuilds the tree from a fresh read. The tree
		/// is built in the BuildMergeView callback, which checks for reference 817.
		/// </summary>
		private void wizardpageMergeView_PageEnter(
			object sender, PageSwitchEventArgs e)
		{
			// the merged list is read explicitly here instead of binding it to the page's data path
			dataAccessManager.Read(
				817, 
				new DataPath("TopologyManagement.ScanMergedDtms"),
				new ReadCompleteNotificationDelegate(BuildMergeView));
		}
		
		/// <summary>
		/// Persists the session, then writes back every device node that is not UNCHECKED.
		/// Configured and uncatalogued devices are added as NOT_CHECKABLE, so they are always
		/// included. Only new and missing devices depend on the user's choice.
		/// </summary>
		private void wizardpageMergeView_Next(
			object sender, ExtActionPageSwitchEventArgs e)
		{
			guiManager.PerformSessionAction(SessionAction.Apply);

			// Filled in tree order: channel by channel, groups in the order missing, new,
			// uncatalogued, configured, and devices in the order they were read.
			List<ConfiguredDtm> cdtms = new List<ConfiguredDtm>();
			// The tree is walked three levels deep: channel, state group, device. Only device
			// nodes carry a ConfiguredDtm tag.
			foreach (TreeNode channelNode in treeviewMergeView.Nodes)
			{
				foreach (TreeNode deviceStateNode in channelNode.Nodes)
				{
					// Third-level nodes are always device nodes, because BuildMergeView adds
					// devices only under group nodes.
					foreach (TreeNode deviceNode in deviceStateNode.Nodes)
					{
						ConfiguredDtm configuredDtm = deviceNode.Tag as ConfiguredDtm; 
						DbC.Assert(this, configuredDtm != null, "treenode has no valid tag object assigned!");

						// Devices added with state Ignored pass this test as well. Example: one
						// segment with two new devices, one of them unchecked by the user, one
						// checked missing device and three configured devices writes five entries.
						if (treeviewMergeView.GetTreeNodeState(deviceNode) != TreeViewCheckBoxState.UNCHECKED)
						{
							cdtms.Add(configuredDtm);
						}
					}
				}
			}

			// No completion callback is passed, so nothing in this class reacts to the write's
			// outcome.
			dataAccessManager.Write(818,
				new DataPath("TopologyManagement.ConfiguredDtms"),
				new GenericListValue<ConfiguredDtm>(cdtms),
				null);
		}
		
		/// <summary>
		/// Only the merge view's Cancel sets the flag; the scan page's cancel action is configured
		/// through its CancelAction settings in InitializeComponent.
		/// </summary>
		private void wizardpageMergeView_Cancel(
			object sender, ExtActionPageSwitchEventArgs e)
		{
			// Only this flag makes the finish page show the cancel message. It takes priority over
			// any failed command result.
			canceled = true;
		}
		
		#endregion

		#region wizardpageApplyTopology event handlers
		
		/// <summary>
		/// The apply progress path follows the same pattern as the scan page: it is valid only
		/// between PageEnter and PageLeave.
		/// </summary>
		private void wizardpageApplyTopology_PageEnter(
			object sender, PageSwitchEventArgs e)
		{
			wizardpageApplyTopology.DataPathValid = true;
		}
		
		private void wizardpageApplyTopology_PageLeave(
			object sender, PageSwitchEventArgs e)
		{
			wizardpageApplyTopology.DataPathValid = false;
		}
		
		#endregion

		#region wizardpageFinish event handlers

		/// <summary>
		/// Three outcomes are checked in order: cancel, failure, success. Example: the scan
		/// succeeded, the apply page ended FAILED and canceled is false, so the error image is
		/// shown, the text is cleared and the failure messages are read.
		/// </summary>
		private void wizardpageFinish_PageEnter(
			object sender, PageSwitchEventArgs e)
		{
			IResourceManager resourceManager = this.resourceManagerProvider.ResourceManager;

			// canceled is tested before the command results, which may still hold the scan's
			// Success at this point.
			if (canceled)
			{
				pictureboxResult.Image =
					(System.Drawing.Image)resourceManager.GetImage(
					"Resources.PrireLin.CommonImages",
					"Wizard.Result.Error.64px.Shadow");
				labelResultMessage.Text = resourceManager.GetString(
					"Gui.Topology.Strings", "WizardResult.ErrorCanceled", 
					"75d48eac-59cc-43cf-9687-825593f4b5a7", 
					"Wizard was canceled by user.", "na");
			}
			else if (wizardpageDeviceScan.CommandResult != ECommandState.Success ||
				wizardpageApplyTopology.CommandResult == ECommandState.FAILED )
			{
				pictureboxResult.Image =
					(System.Drawing.Image)resourceManager.GetImage(
					"Resources.PrireLin.CommonImages",
					"Wizard.Result.Error.64px.Shadow");
				// Cleared so that text from a previous run is not shown while the failure messages
				// are being read.
				labelResultMessage.Text = "";

				// The client reference 818 must match the check at the top of ShowErrorMessages.
				dataAccessManager.Read(
					818,
					new DataPath("TopologyManagement.FailureMessages"),
					new ReadCompleteNotificationDelegate(ShowErrorMessages));
			}
			else
			{
				// Reached also when the apply page ended with a result other than Success or
				// FAILED.
				pictureboxResult.Image =
					(System.Drawing.Image)resourceManager.GetImage(
					"Resources.PrireLin.CommonImages",
					"Wizard.Result.Success.64px.Shadow",
					"66362878-b8fd-48d1-a3c0-6d560eae3268");
				labelResultMessage.Text = resourceManager.GetString(
					"Gui.Topology.Strings", "WizardResult.Success",
					"cff417c6-39b1-44e8-9ad4-12ee10613864", 
					"New topology was set successfully.", "na");
			}
		}
		
		#endregion

		/// <summary>
		/// The four select and unselect handlers find group nodes by Name. A channel whose group
		/// was removed because it was empty is skipped. The last argument to SetTreeNodeState is
		/// passed as false in every handler.
		/// </summary>
		private void buttonSelectAllNewDevices_Click(object sender, EventArgs e)
		{
			// Only the new-device groups are touched; checkboxes in the other groups keep their
			// state.
			foreach (TreeNode channelNode in treeviewMergeView.Nodes)
			{
				TreeNode newDevicesNode = channelNode.Nodes["newDevicesRoot"];
				if (newDevicesNode != null)
				{
					foreach (TreeNode newDeviceNode in newDevicesNode.Nodes)
					{
						// Each device node is set one at a time; the group node itself was added
						// with state Ignored.
						treeviewMergeView.SetTreeNodeState(
							newDeviceNode, TreeViewCheckBoxState.CHECKED, false);
					}
				}
			}
		}

		private void buttonUnselectAllNewDevices_Click(object sender, EventArgs e)
		{
			foreach (TreeNode channelNode in treeviewMergeView.Nodes)
			{
				TreeNode newDevicesNode = channelNode.Nodes["newDevicesRoot"];
				if (newDevicesNode != null)
				{
					foreach (TreeNode newDeviceNode in newDevicesNode.Nodes)
					{
						treeviewMergeView.SetTreeNodeState(
							newDeviceNode, TreeViewCheckBoxState.UNCHECKED, false);
					}
				}
			}
		}

		/// <summary>
		/// Only the missing-device groups are touched, and each device is checked one at a time.
		/// </summary>
		private void buttonSelectAllMissingDevices_Click(object sender, EventArgs e)
		{
			foreach (TreeNode channelNode in treeviewMergeView.Nodes)
			{
				TreeNode missingDevicesNode = channelNode.Nodes["missingDevicesRoot"];
				if (missingDevicesNode != null)
				{
					foreach (TreeNode missingDeviceNode in missingDevicesNode.Nodes)
					{
						treeviewMergeView.SetTreeNodeState(
							missingDeviceNode, TreeViewCheckBoxState.CHECKED, false);
					}
				}
			}
		}

		/// <summary>
		/// Unchecked missing devices are left out of the list written by wizardpageMergeView_Next.
		/// </summary>
		private void buttonUnselectAllMissingDevices_Click(object sender, EventArgs e)
		{
			foreach (TreeNode channelNode in treeviewMergeView.Nodes)
			{
				TreeNode missingDevicesNode = channelNode.Nodes["missingDevicesRoot"];
				if (missingDevicesNode != null)
				{
					foreach (TreeNode missingDeviceNode in missingDevicesNode.Nodes)
					{
						treeviewMergeView.SetTreeNodeState(
							missingDeviceNode, TreeViewCheckBoxState.UNCHECKED, false);
					}
				}
			}
		}


		#region private methods

		/// <summary>
		/// ADDED is split by catalogue availability: a device with no DTM goes to the uncatalogued
		/// group, which cannot be checked. Any state not handled here throws, so a new DtmState
		/// value needs a case.
		/// </summary>
		private GuiDtmState Dtm2GuiDtmState(ConfiguredDtm dtm)
		{
			// The result selects the group node, the icon and whether a checkbox is shown in
			// BuildMergeView.
			switch (dtm.State)
			{
				case ConfiguredDtm.DtmState.NONE:
					return GuiDtmState.None;
				case ConfiguredDtm.DtmState.ADDED:
					// Example: an ADDED device with DtmAvailable false lands in Uncatalogued
					// devices without a checkbox and is always written back.
					if (!dtm.DtmAvailable)
					{
						return GuiDtmState.AddedNoDtm;
					}
					else
					{
						return GuiDtmState.Added;
					}
				case ConfiguredDtm.DtmState.DELETED:
					return GuiDtmState.Deleted;
				default:
					throw new Exception("Unexpected dtm state received! " + dtm.State.ToString());
			}
		}

		/// <summary>
		/// Callback for read 817. It expects exactly one response holding a ConfiguredDtm list, and
		/// the DbC checks enforce this. The tree is rebuilt from scratch on every entry to the
		/// merge view.
		/// </summary>
		private void BuildMergeView(
			BrinoLin.Infrastructure.Exceptions.CoDIAException exception,
			DataAccessService.ReadResponseData[] dataObjects)
		{
			// The exception argument is not examined; only the shape of the response is checked.
			DbC.Require(this, dataObjects.Length == 1, "Invalid number of dataobjects");
			DbC.Require(this, dataObjects[0].ClientReference == 817, "Invalid ClientReference received.");
			DbC.Require(this, dataObjects[0].Value is GenericListValue<ConfiguredDtm>, "Invalid Value-type received");

			// Clearing first drops the nodes and tags of a previous run.
			treeviewMergeView.Nodes.Clear();

			IResourceManager resourceManager = resourceManagerProvider.ResourceManager;
			// Outer key is the channel identifier string; the inner dictionary maps each
			// GuiDtmState to that channel's group node.
			Dictionary<string, Dictionary<GuiDtmState, TreeNode>> treenodes = new Dictionary<string, Dictionary<GuiDtmState, TreeNode>>();

			// Channels 0 to 4 get nodes. 0 to 3 are segments shown 1-based (channel 2 appears as
			// "Segment 3"), and 4 is the ADM channel. This range must match the one in the cleanup
			// loop below.
			for (uint channel = 0;
				 channel <= 4;
				 ++channel)
			{
				TreeNode channelNode;
				// The ADM channel title uses the fixed frame name ADMPort, while segment titles
				// use the channel identifier and the 1-based number. Both use image index 4.
				if (channel == 4)
				{
					channelNode = this.treeviewMergeView.AddTreeNode(
						null,
						resourceManager.GetString(
							"PnpbDtm.Shared.Strings",
							"FdtChannel.Adm",
							"a8b816cb-bc77-462b-9961-ee165713f908",
							"ADM channel ({0})",
							"title for channel used in GUI's, {0} is replaced by frame channel name which is used in frame tree",
							new object[] { "ADMPort" }),
						4,
						TreeViewCheckBoxState.Ignored);
				}
				else
				{
					channelNode = this.treeviewMergeView.AddTreeNode(
						null,
						resourceManager.GetString(
							"PnpbDtm.Shared.Strings",
							"FdtChannel.PAChannel",
							"c49a3d90-9248-4e95-960b-5abba0161cba",
							"Segment {1} ({0})",
							"title for channel used in GUI's, {0} is replaced by frame channel name which is used in frame tree, {1} is the 1 based channel number",
							new object[] { PnpbConst.Fdt.ChannelNo2ChannelIdent(channel), channel + 1 }),
						4,
						TreeViewCheckBoxState.Ignored);
				}

				// Every channel gets all four group nodes up front, in the order missing, new,
				// uncatalogued, configured. Empty groups are removed after the devices have been
				// placed.
				Dictionary<GuiDtmState, TreeNode> dtmnodes = new Dictionary<GuiDtmState, TreeNode>();
				TreeNode missingDeviceNode = treeviewMergeView.AddTreeNode(
						channelNode,
						resourceManager.GetString(
							"Gui.Topology.Strings", 
							"wizardpageMergeView.TreeView.DeviceRemovedRootNode.Text",
							"3c5e15d8-301c-4eb7-a6b9-53796fb1cec7",
							"Missing devices", "na"),
						2,
						TreeViewCheckBoxState.Ignored);
				// These Names are the keys the select and unselect buttons look up. The other two
				// groups have no Name because no button targets them.
				missingDeviceNode.Name = "missingDevicesRoot";
				// This dictionary lets the result of Dtm2GuiDtmState pick the parent group in the
				// placement loop below.
				dtmnodes.Add(GuiDtmState.Deleted, missingDeviceNode);

				TreeNode newDeviceNode = treeviewMergeView.AddTreeNode(
						channelNode,
						resourceManager.GetString(
							"Gui.Topology.Strings", 
							"wizardpageMergeView.TreeView.DeviceAddedRootNode.Text",
							"359e3701-8101-4540-9f32-bd82a9eddd4b",
							"New devices", "na"),
						1,
						TreeViewCheckBoxState.Ignored);
				// The new-device buttons look up this Name.
				newDeviceNode.Name = "newDevicesRoot";
				dtmnodes.Add(GuiDtmState.Added, newDeviceNode);

				TreeNode unknownDeviceNode = treeviewMergeView.AddTreeNode(
						channelNode,
						resourceManager.GetString(
							"Gui.Topology.Strings", 
							"wizardpageMergeView.TreeView.DeviceAddedWithoutDtmRootNode.Text",
							"b774d4dd-bbd8-4dc7-9ef2-397b508ec16c",
							"Uncatalogued devices", "na"),
						3,
						TreeViewCheckBoxState.Ignored);
				// This group has no Name, so no button changes the devices placed under it.
				dtmnodes.Add(GuiDtmState.AddedNoDtm, unknownDeviceNode);

				TreeNode configuredDeviceNode = treeviewMergeView.AddTreeNode(
						channelNode,
						resourceManager.GetString(
							"Gui.Topology.Strings", 
							"wizardpageMergeView.TreeView.DeviceEqualRootNode.Text",
							"187c047c-9b2f-452c-bd41-9a8c80059b93",
							"Configured devices", "na"),
						0,
						TreeViewCheckBoxState.Ignored);
				dtmnodes.Add(GuiDtmState.None, configuredDeviceNode);
				// Keyed by the channel identifier from ChannelNo2ChannelIdent, which must equal
				// ConfiguredDtm.Channel for the lookup below. A device on any other channel throws
				// KeyNotFoundException.
				treenodes.Add(PnpbDtm.Shared.PnpbConst.Fdt.ChannelNo2ChannelIdent(channel), dtmnodes);
			}

			// The Require checks above ensure exactly one response, so this loop runs once.
			foreach (DataAccessService.ReadResponseData rsp in dataObjects)
			{
				GenericListValue<ConfiguredDtm> rspDataList = rsp.Value as GenericListValue<ConfiguredDtm>;

				foreach(ConfiguredDtm cdtm in rspDataList)
				{
					GuiDtmState guiState = Dtm2GuiDtmState(cdtm);
					// Two lookups: first the device's Channel, then its group. Example: a DELETED
					// device whose Channel equals ChannelNo2ChannelIdent(1) goes under the Missing
					// devices node of Segment 2.
					TreeNode channelNode = treenodes[cdtm.Channel][guiState];
					// Despite its name, channelNode here holds the group node, whose ImageIndex
					// the device node reuses.
					if (channelNode != null)
					{
						// A device node takes its group's icon. New and missing devices start
						// checked, so accepting the defaults applies every detected change.
						// Configured and uncatalogued devices cannot be checked.
						TreeNode deviceNode = this.treeviewMergeView.AddTreeNode(
							channelNode,
							string.Format("{0}  |  {1}  |  {2}, {3}",
									cdtm.Address, cdtm.Tag,
									cdtm.UltimateManufacturer, cdtm.UltimateDeviceType),
							channelNode.ImageIndex,
							guiState != GuiDtmState.None && guiState != GuiDtmState.AddedNoDtm ? TreeViewCheckBoxState.CHECKED : TreeViewCheckBoxState.Ignored);
						// wizardpageMergeView_Next relies on this tag and asserts that it is
						// present.
						deviceNode.Tag = cdtm;
					}
				}
			}
			
			// Empty groups can only be known once every device has been placed. Example: a segment
			// with only configured devices keeps just its Configured devices group, and the button
			// handlers then find no new or missing group there.
			for (uint channel = 0;
				channel <= 4;
				++channel)
			{
				// Group nodes are removed from the tree but stay in the dictionary, so enumerating
				// Values while removing is allowed.
				foreach (TreeNode stateNode in treenodes[PnpbConst.Fdt.ChannelNo2ChannelIdent(channel)].Values)
				{
					// A channel node itself is never removed, even when all four of its groups
					// were empty.
					if (stateNode.Nodes.Count == 0)
					{
						stateNode.Remove();
					}
				}
			}

			// Expanding everything shows each device and its checkbox without extra clicks.
			this.treeviewMergeView.ExpandAll();
		}

		/// <summary>
		/// Callback for read 818 that builds the failure text. The first line names the failed
		/// step: scan if the scan failed, otherwise the apply step. A blank line follows, then one
		/// localized line per returned message.
		/// </summary>
		private void ShowErrorMessages(
			BrinoLin.Infrastructure.Exceptions.CoDIAException exception,
			DataAccessService.ReadResponseData[] dataObjects)
		{
			DbC.Require(this, dataObjects.Length == 1, "Invalid number of dataobjects");
			DbC.Require(this, dataObjects[0].ClientReference == 818, "Invalid ClientReference received.");
			DbC.Require(this, dataObjects[0].Value is GenericListValue<LocalizedStringValue>, "Invalid Value-type received");
			
			IResourceManager resourceManager = resourceManagerProvider.ResourceManager;

			StringBuilder errorMessageBuilder = new StringBuilder();

			// Same scan test as in wizardpageFinish_PageEnter, so the heading matches the branch
			// that started this read.
			if (wizardpageDeviceScan.CommandResult != ECommandState.Success)
			{
				errorMessageBuilder.Append(resourceManager.GetString(
					"Gui.Topology.Strings", "WizardResult.ErrorDeviceScan",
					"285b849e-82d3-48f6-89b7-0317d805585b",
					"Scanning for devices failed!",
					"n.a."));
			}
			else
			{
				errorMessageBuilder.Append(resourceManager.GetString(
					"Gui.Topology.Strings", "WizardResult.ErrorSetTopology",
					"1b551696-35c9-49ed-80eb-adf640207f50",
					"Setting topology failed!",
					"n.a."));
			}

			// A single line break ends the heading; the break added before each message then
			// leaves one blank line after it.
			errorMessageBuilder.Append(Environment.NewLine);

			foreach (DataAccessService.ReadResponseData rsp in dataObjects)
			{
				GenericListValue<LocalizedStringValue> rspDataList = rsp.Value as GenericListValue<LocalizedStringValue>;
				foreach (LocalizedStringValue ls in rspDataList)
				{
					// Example: two messages give the heading, a blank line, message one and
					// message two, with each message preceded by its own line break.
					errorMessageBuilder.Append(Environment.NewLine);
					// Each returned value is a resource key, so it is looked up here and not shown
					// raw.
					errorMessageBuilder.Append(
						resourceManager.GetString(ls.Value));
				}
			}

			// Replaces the empty text set in wizardpageFinish_PageEnter.
			labelResultMessage.Text = errorMessageBuilder.ToString();
		}

		
		#endregion

		#region designer methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components owns the image list created with it in InitializeComponent, so
				// disposing it also releases the tree icons.
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.identificationArea = new PnpbDtm.Gui.Common.IdentificationAreaOffline();
			this.wizard = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.Wizard();
			this.wizardpageWelcome = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.labelWelcomeMessage = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
			this.wizardpageDeviceScan = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage();
			this.wizardpageMergeView = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.treeviewMergeView = new PrireLin.Components.GUI.NativeControls.TreeViewCB();
			this.imageListMergeTree = new System.Windows.Forms.ImageList(this.components);
			this.splitterMergeView = new PrireLin.Components.GUI.NativeControls.CollapsibleSplitter();
			this.panelMergeViewHints = new PrireLin.Components.GUI.NativeControls.AdvancedPanel();
			this.buttonUnselectAllNewDevices = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonSelectAllNewDevices = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonUnselectAllMissingDevices = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.buttonSelectAllMissingDevices = new PrireLin.Components.GUI.NativeControls.AdvancedButton();
			this.messageareaMergeHints = new PrireLin.Components.GUI.NativeControls.MessageArea.MessageArea();
			this.wizardpageApplyTopology = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ProgressWizardPage();
			this.wizardpageFinish = new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.DefaultWizardPage();
			this.labelResultMessage = new PrireLin.Components.GUI.NativeControls.AdvancedLabel();
			this.pictureboxResult = new PrireLin.Components.GUI.NativeControls.AdvancedPictureBox();
			this.panelIdentificationArea.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.wizard.SuspendLayout();
			this.wizardpageWelcome.PanelContent.SuspendLayout();
			this.wizardpageWelcome.SuspendLayout();
			this.wizardpageDeviceScan.SuspendLayout();
			this.wizardpageMergeView.PanelContent.SuspendLayout();
			this.wizardpageMergeView.SuspendLayout();
			this.panelMergeViewHints.SuspendLayout();
			this.wizardpageApplyTopology.SuspendLayout();
			this.wizardpageFinish.PanelContent.SuspendLayout();
			this.wizardpageFinish.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureboxResult)).BeginInit();
			this.SuspendLayout();
			// 
			// guiManager
			// 
			this.guiManager.ApplicationType_ = PrireLin.Frameworks.GUIBase.ApplicationType.OfflineApplication;
			// 
			// panelIdentificationArea
			// 
			this.panelIdentificationArea.AutoSize = true;
			this.panelIdentificationArea.Controls.Add(this.identificationArea);
			this.panelIdentificationArea.Size = new System.Drawing.Size(1024, 64);
			// 
			// panelUserToolbar
			// 
			this.panelUserToolbar.Size = new System.Drawing.Size(935, 25);
			// 
			// panelContent
			// 
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Controls.Add(this.wizard);
			this.panelContent.Location = new System.Drawing.Point(0, 99);
			this.panelContent.Size = new System.Drawing.Size(1024, 606);
			// 
			// panelActionArea
			// 
			this.panelActionArea.Visible = false;
			// 
			// identificationArea
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.identificationArea, true);
			this.identificationArea.AutoSize = true;
			this.identificationArea.Dock = System.Windows.Forms.DockStyle.Top;
			this.identificationArea.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.identificationArea, true);
			this.identificationArea.Name = "identificationArea";
			this.identificationArea.Size = new System.Drawing.Size(1024, 64);
			this.identificationArea.TabIndex = 0;
			// 
			// wizard
			// 
			this.wizard.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.wizard, true);
			this.wizard.Name = "wizard";
			this.wizard.Pages.AddRange(new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.WizardPage[] {
            this.wizardpageWelcome,
            this.wizardpageDeviceScan,
            this.wizardpageMergeView,
            this.wizardpageApplyTopology,
            this.wizardpageFinish});
			this.wizard.Size = new System.Drawing.Size(1022, 604);
			this.wizard.TabIndex = 0;
			// 
			// wizardpageWelcome
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageWelcome, true);
			this.wizardpageWelcome.CloseVisible = true;
			this.wizardpageWelcome.Location = new System.Drawing.Point(0, 0);
			this.wizardpageWelcome.Name = "wizardpageWelcome";
			this.wizardpageWelcome.NextAction.CommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.CreateScanMergeList");
			this.wizardpageWelcome.PanelContent.Controls.Add(this.labelWelcomeMessage);
			this.wizardpageWelcome.Size = new System.Drawing.Size(1022, 556);
			this.wizardpageWelcome.StartVisible = true;
			this.wizardpageWelcome.TabIndex = 0;
			// 
			// labelWelcomeMessage
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelWelcomeMessage, true);
			this.labelWelcomeMessage.AutoSize = true;
			this.labelWelcomeMessage.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.labelWelcomeMessage.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelWelcomeMessage.Location = new System.Drawing.Point(16, 16);
			this.labelWelcomeMessage.Margin = new System.Windows.Forms.Padding(16);
			this.labelWelcomeMessage.Name = "labelWelcomeMessage";
			this.labelWelcomeMessage.Size = new System.Drawing.Size(990, 3);
			this.labelWelcomeMessage.TabIndex = 0;
			// 
			// wizardpageDeviceScan
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageDeviceScan, true);
			this.wizardpageDeviceScan.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
			this.wizardpageDeviceScan.CancelAction.CommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.CancelCreateScanMergeList");
			this.wizardpageDeviceScan.CancelAction.CommandExecution = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.CommandBehavior.NoExecute;
			this.wizardpageDeviceScan.CancelAction.SessionAction = PrireLin.Frameworks.GUIBase.SessionAction.None;
			this.wizardpageDeviceScan.CancelAction.SwitchTo = PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSelection.None;
			this.wizardpageDeviceScan.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.CreateScanMergeListProgress");
			this.wizardpageDeviceScan.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.wizardpageDeviceScan, true);
			this.wizardpageDeviceScan.Name = "wizardpageDeviceScan";
			this.wizardpageDeviceScan.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
			this.wizardpageDeviceScan.Size = new System.Drawing.Size(1022, 556);
			this.wizardpageDeviceScan.StartCommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.CreateScanMergeList");
			this.wizardpageDeviceScan.TabIndex = 1;
			this.wizardpageDeviceScan.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageDeviceScan_PageEnter);
			this.wizardpageDeviceScan.PageLeave += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageDeviceScan_PageLeave);
			this.wizardpageDeviceScan.Next += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ExtActionPageSwitchEventHandler(this.wizardpageDeviceScan_Next);
			// 
			// wizardpageMergeView
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageMergeView, true);
			this.wizardpageMergeView.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
			this.wizardpageMergeView.Location = new System.Drawing.Point(0, 0);
			this.wizardpageMergeView.Name = "wizardpageMergeView";
			this.wizardpageMergeView.PanelContent.Controls.Add(this.treeviewMergeView);
			this.wizardpageMergeView.PanelContent.Controls.Add(this.splitterMergeView);
			this.wizardpageMergeView.PanelContent.Controls.Add(this.panelMergeViewHints);
			this.wizardpageMergeView.Size = new System.Drawing.Size(1022, 556);
			this.wizardpageMergeView.TabIndex = 2;
			this.wizardpageMergeView.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageMergeView_PageEnter);
			this.wizardpageMergeView.Next += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ExtActionPageSwitchEventHandler(this.wizardpageMergeView_Next);
			this.wizardpageMergeView.Cancel += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.ExtActionPageSwitchEventHandler(this.wizardpageMergeView_Cancel);
			// 
			// treeviewMergeView
			// 
			this.treeviewMergeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeviewMergeView.ImageIndex = 0;
			this.treeviewMergeView.ImageList = this.imageListMergeTree;
			this.treeviewMergeView.Location = new System.Drawing.Point(8, 8);
			this.treeviewMergeView.Margin = new System.Windows.Forms.Padding(8);
			this.treeviewMergeView.Name = "treeviewMergeView";
			this.treeviewMergeView.SelectedImageIndex = 0;
			this.treeviewMergeView.Size = new System.Drawing.Size(703, 484);
			this.treeviewMergeView.TabIndex = 0;
			// 
			// imageListMergeTree
			// 
			this.imageListMergeTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListMergeTree.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListMergeTree.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// splitterMergeView
			// 
			this.splitterMergeView.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.splitterMergeView.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterMergeView.Location = new System.Drawing.Point(719, 0);
			this.splitterMergeView.Name = "splitterMergeView";
			this.splitterMergeView.Size = new System.Drawing.Size(3, 500);
			this.splitterMergeView.TabIndex = 1;
			this.splitterMergeView.TabStop = false;
			// 
			// panelMergeViewHints
			// 
			this.panelMergeViewHints.Controls.Add(this.buttonUnselectAllNewDevices);
			this.panelMergeViewHints.Controls.Add(this.buttonSelectAllNewDevices);
			this.panelMergeViewHints.Controls.Add(this.buttonUnselectAllMissingDevices);
			this.panelMergeViewHints.Controls.Add(this.buttonSelectAllMissingDevices);
			this.panelMergeViewHints.Controls.Add(this.messageareaMergeHints);
			this.panelMergeViewHints.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelMergeViewHints.Location = new System.Drawing.Point(722, 0);
			this.panelMergeViewHints.Name = "panelMergeViewHints";
			this.panelMergeViewHints.Padding = new System.Windows.Forms.Padding(8);
			this.panelMergeViewHints.Size = new System.Drawing.Size(300, 500);
			this.panelMergeViewHints.TabIndex = 2;
			// 
			// buttonUnselectAllNewDevices
			// 
			this.buttonUnselectAllNewDevices.AutoSize = true;
			this.buttonUnselectAllNewDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.buttonUnselectAllNewDevices.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonUnselectAllNewDevices.Location = new System.Drawing.Point(8, 106);
			this.buttonUnselectAllNewDevices.Name = "buttonUnselectAllNewDevices";
			this.buttonUnselectAllNewDevices.Size = new System.Drawing.Size(284, 6);
			this.buttonUnselectAllNewDevices.TabIndex = 4;
			this.buttonUnselectAllNewDevices.UseVisualStyleBackColor = true;
			this.buttonUnselectAllNewDevices.Click += new System.EventHandler(this.buttonUnselectAllNewDevices_Click);
			// 
			// buttonSelectAllNewDevices
			// 
			this.buttonSelectAllNewDevices.AutoSize = true;
			this.buttonSelectAllNewDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.buttonSelectAllNewDevices.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonSelectAllNewDevices.Location = new System.Drawing.Point(8, 92);
			this.buttonSelectAllNewDevices.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.buttonSelectAllNewDevices.Name = "buttonSelectAllNewDevices";
			this.buttonSelectAllNewDevices.Size = new System.Drawing.Size(284, 6);
			this.buttonSelectAllNewDevices.TabIndex = 3;
			this.buttonSelectAllNewDevices.UseVisualStyleBackColor = true;
			this.buttonSelectAllNewDevices.Click += new System.EventHandler(this.buttonSelectAllNewDevices_Click);
			// 
			// buttonUnselectAllMissingDevices
			// 
			this.buttonUnselectAllMissingDevices.AutoSize = true;
			this.buttonUnselectAllMissingDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.buttonUnselectAllMissingDevices.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonUnselectAllMissingDevices.Location = new System.Drawing.Point(8, 54);
			this.buttonUnselectAllMissingDevices.Margin = new System.Windows.Forms.Padding(0, 0, 0, 32);
			this.buttonUnselectAllMissingDevices.Name = "buttonUnselectAllMissingDevices";
			this.buttonUnselectAllMissingDevices.Size = new System.Drawing.Size(284, 6);
			this.buttonUnselectAllMissingDevices.TabIndex = 2;
			this.buttonUnselectAllMissingDevices.UseVisualStyleBackColor = true;
			this.buttonUnselectAllMissingDevices.Click += new System.EventHandler(this.buttonUnselectAllMissingDevices_Click);
			// 
			// buttonSelectAllMissingDevices
			// 
			this.buttonSelectAllMissingDevices.AutoSize = true;
			this.buttonSelectAllMissingDevices.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.buttonSelectAllMissingDevices.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonSelectAllMissingDevices.Location = new System.Drawing.Point(8, 40);
			this.buttonSelectAllMissingDevices.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.buttonSelectAllMissingDevices.Name = "buttonSelectAllMissingDevices";
			this.buttonSelectAllMissingDevices.Size = new System.Drawing.Size(284, 6);
			this.buttonSelectAllMissingDevices.TabIndex = 1;
			this.buttonSelectAllMissingDevices.UseVisualStyleBackColor = true;
			this.buttonSelectAllMissingDevices.Click += new System.EventHandler(this.buttonSelectAllMissingDevices_Click);
			// 
			// messageareaMergeHints
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.messageareaMergeHints, true);
			this.messageareaMergeHints.AutoSize = true;
			this.messageareaMergeHints.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.messageareaMergeHints.Dock = System.Windows.Forms.DockStyle.Top;
			this.messageareaMergeHints.Location = new System.Drawing.Point(8, 8);
			this.messageareaMergeHints.Margin = new System.Windows.Forms.Padding(0, 0, 0, 32);
			this.messageareaMergeHints.MessageSpacing = 8;
			this.messageareaMergeHints.Name = "messageareaMergeHints";
			this.messageareaMergeHints.Size = new System.Drawing.Size(284, 0);
			this.messageareaMergeHints.TabIndex = 0;
			// 
			// wizardpageApplyTopology
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageApplyTopology, true);
			this.wizardpageApplyTopology.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
			this.wizardpageApplyTopology.CancelAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
			this.wizardpageApplyTopology.DataPath = new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.ApplyConfiguredDtmsProgress");
			this.wizardpageApplyTopology.Location = new System.Drawing.Point(0, 0);
			this.guiManager.SetManagedByGuiFramework(this.wizardpageApplyTopology, true);
			this.wizardpageApplyTopology.Name = "wizardpageApplyTopology";
			this.wizardpageApplyTopology.NextAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
			this.wizardpageApplyTopology.Size = new System.Drawing.Size(1022, 556);
			this.wizardpageApplyTopology.StartCommandDataPath = new PrireLin.Frameworks.GUIBase.DataPath("^.ApplyConfiguredDtms");
			this.wizardpageApplyTopology.TabIndex = 3;
			this.wizardpageApplyTopology.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageApplyTopology_PageEnter);
			this.wizardpageApplyTopology.PageLeave += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageApplyTopology_PageLeave);
			// 
			// wizardpageFinish
			// 
			this.codiaTooltip.SetAdvancedTooltipProxyDetected(this.wizardpageFinish, true);
			this.wizardpageFinish.BackAction.Enabled = PrireLin.Components.GUI.NativeControls.BooleanSetting.FALSE;
			this.wizardpageFinish.CloseVisible = true;
			this.wizardpageFinish.Location = new System.Drawing.Point(0, 0);
			this.wizardpageFinish.Name = "wizardpageFinish";
			this.wizardpageFinish.PanelContent.Controls.Add(this.labelResultMessage);
			this.wizardpageFinish.PanelContent.Controls.Add(this.pictureboxResult);
			this.wizardpageFinish.RestartVisible = true;
			this.wizardpageFinish.Size = new System.Drawing.Size(1022, 556);
			this.wizardpageFinish.TabIndex = 4;
			this.wizardpageFinish.PageEnter += new PrireLin.Frameworks.GUIBase.StandardControls.Wizard.PageSwitchEventHandler(this.wizardpageFinish_PageEnter);
			// 
			// labelResultMessage
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.labelResultMessage, true);
			this.labelResultMessage.AutoSize = true;
			this.labelResultMessage.AutoSizeDirection = PrireLin.Components.GUI.NativeControls.AutoSizeDirection.Vertical;
			this.labelResultMessage.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelResultMessage.Location = new System.Drawing.Point(96, 16);
			this.labelResultMessage.Margin = new System.Windows.Forms.Padding(96, 16, 16, 0);
			this.labelResultMessage.Name = "labelResultMessage";
			this.labelResultMessage.Size = new System.Drawing.Size(38, 3);
			this.labelResultMessage.TabIndex = 1;
			// 
			// pictureboxResult
			// 
			this.codiaTooltip.SetAdvancedTooltipClientDetected(this.pictureboxResult, true);
			this.pictureboxResult.Location = new System.Drawing.Point(16, 16);
			this.pictureboxResult.Name = "pictureboxResult";
			this.pictureboxResult.Size = new System.Drawing.Size(64, 64);
			this.pictureboxResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureboxResult.TabIndex = 0;
			this.pictureboxResult.TabStop = false;
			// 
			// TopologyGui
			// 
			this.Name = "TopologyGui";
			this.panelIdentificationArea.ResumeLayout(false);
			this.panelIdentificationArea.PerformLayout();
			this.panelContent.ResumeLayout(false);
			this.wizard.ResumeLayout(false);
			this.wizardpageWelcome.PanelContent.ResumeLayout(false);
			this.wizardpageWelcome.PanelContent.PerformLayout();
			this.wizardpageWelcome.ResumeLayout(false);
			this.wizardpageDeviceScan.ResumeLayout(false);
			this.wizardpageMergeView.PanelContent.ResumeLayout(false);
			this.wizardpageMergeView.ResumeLayout(false);
			this.panelMergeViewHints.ResumeLayout(false);
			this.panelMergeViewHints.PerformLayout();
			this.wizardpageApplyTopology.ResumeLayout(false);
			this.wizardpageFinish.PanelContent.ResumeLayout(false);
			this.wizardpageFinish.PanelContent.PerformLayout();
			this.wizardpageFinish.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureboxResult)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion

	}
}
