using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Resources;
using System.Drawing;
using System.Reflection;
using System.Drawing.Design;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls.Wizard;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.DataAccess;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.MessageArea;
using PrireLin.DataTypes;
using PnioComm.Shared;

namespace PnioComm.Gui.Topology
{
    /// <summary>
    /// The gui for topology scan wizard
    /// </summary>
    public partial class TopologyGui : BaseForm
    {
        #region Member variables

        /// <summary>
        /// Set by cancelling on the merge page and read on the result page. It is reset each time
        /// the scan page is entered, so a restart does not keep an earlier cancel.
        /// </summary>
        private bool canceled = false;

        #endregion


        /// <summary>
        /// constructor
        /// </summary>
        public TopologyGui()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Initializes the gui component before it will be created. Here you can access the resource manager
        /// which PrireLin will create hereafter.
        /// </summary>
        /// <param name="sender">the sender of this event</param>
        /// <param name="e">the arguments which will be passed with this event</param>
        protected override void OnResourceManagerProviderInitialization(object sender, EventArgs e)
        {
            // The base call runs first, and the resource manager is only read after it.
            base.OnResourceManagerProviderInitialization(sender, e);

            IResourceManager resourceManager = resourceManagerProvider.ResourceManager;

            // The order of these four adds fixes the image indices: 0 is configured (equal), 1 is
            // new, 2 is missing, and 3 is new without a DTM. BuildMergeView passes exactly these
            // indices to its root nodes, and each device node reuses its root's ImageIndex.
            // Reordering these lines swaps the icons in the tree unless those indices change too.
            this.imageListMergeTree.Images.Add(resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceEqual", "41d30aa2-9870-45ac-a026-7edc43457df0"));
            this.imageListMergeTree.Images.Add(resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceAdded", "6a68efeb-7aac-4977-ba31-f1537de2876e"));
            this.imageListMergeTree.Images.Add(resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceRemoved", "cb66d755-7b47-4598-a245-10732191a249"));
            this.imageListMergeTree.Images.Add(resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceAddedNoDtm", "e0ea2776-c119-4d57-acb2-bd22c9924909"));

            // initialize all wizard step titles
            wizardpageIntro.StepTitle = resourceManager.GetString("TopologyGui.Strings", "wizard.StepTitles", "5c4bf8ce-5e42-467e-9811-98423a72febc", "Topology Scan Wizard", "Step title of all wizard pages");
            // All pages share one step title.
            wizardpageDeviceScan.StepTitle = wizardpageIntro.StepTitle;
            wizardpageMergeView.StepTitle = wizardpageIntro.StepTitle;
            wizardpageApplyTopology.StepTitle = wizardpageIntro.StepTitle;
            wizardpageResult.StepTitle = wizardpageIntro.StepTitle;

            // initialize all wizard step descriptions
            wizardpageDeviceScan.StepDescription = resourceManager.GetString("TopologyGui.Strings", "wizardpageDeviceScan.StepDescription", "97ff9afb-2c65-4d27-9e1e-31077a9d34e6", "Scanning for devices...", "na");
            wizardpageMergeView.StepDescription = resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.StepDescription", "621e337a-d558-4db4-89ef-cc3192ee3ce0", "If required, adjust your FDT project, by selecting or unselecting devices. Type “Next” to store the selected network topology in the FDT project or type “Cancel” to leave the FDT project unchanged.", "na");
            wizardpageApplyTopology.StepDescription = resourceManager.GetString("TopologyGui.Strings", "wizardpageApplyTopology.StepDescription", "bf573a13-b3cb-412d-be07-2a169ecce024", "Applying topology changes...", "na");

            // init intro page
            labelIntroMessage.Text = resourceManager.GetString("TopologyGui.Strings", "wizardpageIntro.WelcomeText", "c6cbf512-7bd0-4ec2-8150-82583e102062", "The wizard captures the device topology of the scanned network. After the scan has been proceeded, the wizard shows the differences between the scanned network and the content of the FDT project.", "na");

            // init merge view page
            buttonSelectAllNewDevices.Text = resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.buttonSelectAllNewDevices.Text", "d8dcbc18-5e2c-4745-baff-ced5709c8d1e", "Select all new devices.", "na");
            buttonUnselectAllNewDevices.Text = resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.buttonUnselectAllNewDevices.Text", "e2db80b1-356a-4510-89d4-c1f37a15a213", "Unselect all new devices.", "na");
            buttonSelectAllMissingDevices.Text = resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.buttonSelectAllMissingDevices.Text", "7fb3964e-8a87-4fdc-ab34-340f1932fdfa", "Select all missing devices.", "na");
            buttonUnselectAllMissingDevices.Text = resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.buttonUnselectAllMissingDevices.Text", "32b7017a-1ef5-4758-9f8c-e6b1fc3af5ff", "Unselect all missing devices.", "na");

            // init merge view page hints
            messageareaMergeHints.Messages.Add(new MessageTemplate(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.Legend.DeviceRemoved.Text", "6903ce6b-0dbe-4cc3-b173-bc7598a3557e", "Missing devices are part of the FDT project but not found on the network.", "na"), MessageLayout.IconLeftMessageFull, resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceRemoved", "c8b9491b-e7a1-49d4-88fc-f6b8ac18f7b3")));
            messageareaMergeHints.Messages.Add(new MessageTemplate(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.Legend.DeviceAdded.Text", "60c36fba-20de-4f5b-946e-886928b8990d", "New devices are found on the network, are not part of the FDT project and DTMs are available in the device catalogue.", "na"), MessageLayout.IconLeftMessageFull, resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceAdded", "784c9f92-4b0c-47fa-83c4-7719e148d5da")));
            messageareaMergeHints.Messages.Add(new MessageTemplate(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.Legend.DeviceAddedNoDtm.Text", "2b4f06fc-b107-4dac-a950-a110993e5ed9", "Uncatalogued devices are found on the network, are not part of the FDT project and no DTMs are available in the device catalogue.", "na"), MessageLayout.IconLeftMessageFull, resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceAddedNoDtm", "41972067-f0d2-413f-a470-cc3f39d353f3")));
            messageareaMergeHints.Messages.Add(new MessageTemplate(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.Legend.DeviceEqual.Text", "6bc9c63f-8f8b-4a3a-8391-e45a01d95282", "Configured Devices are found on the network and are part of the FDT project.", "na"), MessageLayout.IconLeftMessageFull, resourceManager.GetImage("TopologyGui.Images", "MergeTree.DeviceEqual", "32ac0ce1-598d-48fa-8de4-2e3f5821afbf")));
        }


        /// <summary>
        /// Occurs when the user enters the device scan page.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageDeviceScan_PageEnter(object sender, PageSwitchEventArgs e)
        {
            // user did not cancel
            canceled = false;
            // auto start (next data flow is done by codia internally)
            wizardpageDeviceScan.DataPathValid = true;
        }


        /// <summary>
        /// Occurs when command in device scan page finished (set new data path valid signal)
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageDeviceScan_Next(object sender, ExtActionPageSwitchEventArgs e)
        {
            // scan not completed => choose result page
            if (wizardpageDeviceScan.CommandResult != ECommandState.Completed)
            {
                // If the scan did not complete, the merge and apply pages are skipped and the
                // result page is shown instead. That page reports a failure whenever the scan
                // state is not Completed.
                e.NewIndex = wizardpageResult.Index;

                // Returning leaves the default next page untouched when the scan completed.
                return;
            }
        }


        /// <summary>
        /// Occurs when user leaves the current wizard page
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageDeviceScan_PageLeave(object sender, PageSwitchEventArgs e)
        {
            // reset signal
            wizardpageDeviceScan.DataPathValid = false;
        }


        /// <summary>
        /// Occurs when the user enters the device merge page
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageMergeView_PageEnter(object sender, PageSwitchEventArgs e)
        {
            // get merge data and display them
            dataAccessManager.Read(817, new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.ScanMergedDtms"), BuildMergeView);
        }


        /// <summary>
        /// Occurs when the user finishes the device merge page successfully
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageMergeView_Next(object sender, ExtActionPageSwitchEventArgs e)
        {
            // write back pre-selection
            guiManager.PerformSessionAction(SessionAction.Freeze);

            // iterate through all tree nodes to extract current pre-selection
            List<ConfiguredDtm> configuredDtms = new List<ConfiguredDtm>();

            // extract pre-selection and write it back
            foreach (TreeNode rootNode in treeviewMergeView.Nodes)
            {
                // Only the second level is read. The root nodes carry no tag and only group
                // devices, so they must not reach the cast below.
                foreach (TreeNode node in rootNode.Nodes)
                {
                    ConfiguredDtm configuredDtm = node.Tag as ConfiguredDtm;
                    // Every device node gets its ConfiguredDtm as Tag when the tree is built. A
                    // node added without a tag would fail here on the next Next.
                    DbC.Assert(this, configuredDtm != null, "treenode has no valid tag object assigned!");

                    // Any state other than Unchecked keeps the device, so Ignored counts as
                    // selected. Configured devices and uncatalogued devices are created as
                    // Ignored, with no checkbox, so they are always written back. Only new devices
                    // with a DTM and missing devices can be dropped by the user.
                    if (treeviewMergeView.GetTreeNodeState(node) != TreeViewCheckBoxState.Unchecked)
                    {
                        // Only the ConfiguredDtm objects are collected. Their order follows the
                        // tree: missing, then new, then uncatalogued, then configured.
                        configuredDtms.Add(configuredDtm);
                    }
                }
            }

            // write the list of tags to use
            dataAccessManager.Write(818, new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.ConfiguredDtms"), new GenericListValue<ConfiguredDtm>(configuredDtms), null);
        }


        /// <summary>
        /// Occurs when the user cancels the merge page
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageMergeView_Cancel(object sender, ExtActionPageSwitchEventArgs e)
        {
            // user cancelled
            canceled = true;
        }


        /// <summary>
        /// Occurs when the user enters the apply topology page
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageApplyTopology_PageEnter(object sender, PageSwitchEventArgs e)
        {
            // auto start
            wizardpageApplyTopology.DataPathValid = true;
        }


        /// <summary>
        /// Occurs when user leaves the apply topology page
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageApplyTopology_PageLeave(object sender, PageSwitchEventArgs e)
        {
            // reset signal
            wizardpageApplyTopology.DataPathValid = false;
        }


        /// <summary>
        /// Occurs when the user enters the result page
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void wizardpageResult_PageEnter(object sender, PageSwitchEventArgs e)
        {
            IResourceManager resourceManager = resourceManagerProvider.ResourceManager;

            // A cancel is checked first, so it is reported even if a command state is also Failed.
            if (canceled)
            {
                // cancel => error is shown
                pictureboxResult.Image = resourceManager.GetImage("Resources.PrireLin.CommonImages", "Wizard.Result.Error.64px.Shadow");
                labelResultMessage.Text = resourceManager.GetString("TopologyGui.Strings", "WizardResult.ErrorCanceled", "83bbcc6b-e915-415a-bd5b-9ce8e2b39acd", "Wizard was canceled by user.", "na");
            }
            else if (wizardpageDeviceScan.CommandResult != ECommandState.Completed ||
                     wizardpageApplyTopology.CommandResult == ECommandState.Failed)
            {
                // failed
                pictureboxResult.Image = resourceManager.GetImage("Resources.PrireLin.CommonImages", "Wizard.Result.Error.64px.Shadow");
                // The text is cleared before the asynchronous read, so a message from an earlier
                // run is not shown while the failure messages load.
                labelResultMessage.Text = "";
                // Reference 818 must match the check in ShowErrorMessages.
                dataAccessManager.Read(818, new PrireLin.Frameworks.GUIBase.DataPath("TopologyManagement.FailureMessages"), ShowErrorMessages);
            }
            else
            {
                // success
                pictureboxResult.Image = resourceManager.GetImage("Resources.PrireLin.CommonImages", "Wizard.Result.Success.64px.Shadow", "58bbc3ae-a2ae-4d76-9d88-994766293d70");
                // This branch is reached whenever the scan completed, the apply command is not
                // Failed and the user did not cancel.
                labelResultMessage.Text = resourceManager.GetString("TopologyGui.Strings", "WizardResult.Success", "8c18b27c-8e66-4723-b0f1-28ec56a59e33", "New topology was set successfully.", "na");
            }
        }


        /// <summary>
        /// Occurs when user clicks on select all new devices button
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void buttonSelectAllNewDevices_Click(object sender, EventArgs e)
        {
            // Nothing happens when the root was removed because it had no devices.
            if (treeviewMergeView.Nodes["newDevicesRoot"] != null)
            {
                foreach (TreeNode node in treeviewMergeView.Nodes["newDevicesRoot"].Nodes)
                {
                    treeviewMergeView.SetTreeNodeState(node, TreeViewCheckBoxState.Checked, false);
                }
            }
        }


        /// <summary>
        /// Occurs when user clicks on unselect all new devices button
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void buttonUnselectAllNewDevices_Click(object sender, EventArgs e)
        {
            if (treeviewMergeView.Nodes["newDevicesRoot"] != null)
            {
                foreach (TreeNode node in treeviewMergeView.Nodes["newDevicesRoot"].Nodes)
                {
                    treeviewMergeView.SetTreeNodeState(node, TreeViewCheckBoxState.Unchecked, false);
                }
            }
        }


        /// <summary>
        /// Occurs when user clicks on select all missing devices button
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void buttonSelectAllMissingDevices_Click(object sender, EventArgs e)
        {
            // Nothing happens when there are no missing devices, because that root was removed.
            if (treeviewMergeView.Nodes["missingDevicesRoot"] != null)
            {
                foreach (TreeNode node in treeviewMergeView.Nodes["missingDevicesRoot"].Nodes)
                {
                    treeviewMergeView.SetTreeNodeState(node, TreeViewCheckBoxState.Checked, false);
                }
            }
        }


        /// <summary>
        /// Occurs when user clicks on unselect all mising devices button
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">the event arguments</param>
        private void buttonUnselectAllMissingDevices_Click(object sender, EventArgs e)
        {
            if (treeviewMergeView.Nodes["missingDevicesRoot"] != null)
            {
                foreach (TreeNode node in treeviewMergeView.Nodes["missingDevicesRoot"].Nodes)
                {
                    treeviewMergeView.SetTreeNodeState(node, TreeViewCheckBoxState.Unchecked, false);
                }
            }
        }


        /// <summary>
        /// Called internally by Read method to build device merge view tree 
        /// </summary>
        /// <param name="exception">null if successful</param>
        /// <param name="dataObjects">data array on success</param>
        private void BuildMergeView(CoDIAException exception, DataAccessService.ReadResponseData[] dataObjects)
        {
            // These three checks expect exactly one answer to read request 817 from
            // wizardpageMergeView_PageEnter, holding a ConfiguredDtm list.
            DbC.Require(this, dataObjects.Length == 1, "Invalid number of dataobjects");
            DbC.Require(this, dataObjects[0].ClientReference == 817, "Invalid ClientReference received.");
            DbC.Require(this, dataObjects[0].Value is GenericListValue<ConfiguredDtm>, "Invalid Value-type received");

            // The page can be entered again, for example after a restart, so old nodes are removed
            // first to avoid duplicate entries.
            treeviewMergeView.Nodes.Clear();

            IResourceManager resourceManager = resourceManagerProvider.ResourceManager;
            TreeNode deviceRemovedRoot = treeviewMergeView.AddTreeNode(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.TreeView.DeviceRemovedRootNode.Text", "1fe2cf09-e4a7-4f3c-a0b4-472f1b2cbf87", "Missing devices", "na"), 2, TreeViewCheckBoxState.Ignored);
            // The select and unselect buttons find this root by name. The uncatalogued and
            // configured roots get no name, so the buttons never reach them.
            deviceRemovedRoot.Name = "missingDevicesRoot";
            TreeNode deviceAddedRoot = treeviewMergeView.AddTreeNode(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.TreeView.DeviceAddedRootNode.Text", "8e0e7a46-4d8e-40ff-a415-c80e88425754", "New devices", "na"), 1, TreeViewCheckBoxState.Ignored);
            // This name must match the key used by the new-device buttons.
            deviceAddedRoot.Name = "newDevicesRoot";
            TreeNode deviceAddedWithoutDtmRoot = treeviewMergeView.AddTreeNode(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.TreeView.DeviceAddedWithoutDtmRootNode.Text", "7cd1d98a-a04a-4c60-95a8-f6112273a19e", "Uncatalogued devices", "na"), 3, TreeViewCheckBoxState.Ignored);
            TreeNode deviceEqualRoot = treeviewMergeView.AddTreeNode(null, resourceManager.GetString("TopologyGui.Strings", "wizardpageMergeView.TreeView.DeviceEqualRootNode.Text", "7a122315-9288-4ea7-b680-da70002db7e8", "Configured devices", "na"), 0, TreeViewCheckBoxState.Ignored);

            foreach (DataAccessService.ReadResponseData readResponseData in dataObjects)
            {
                GenericListValue<ConfiguredDtm> configuredDtms = readResponseData.Value as GenericListValue<ConfiguredDtm>;

                // The reference and type are checked again here, so an entry that does not match
                // is skipped instead of breaking the cast.
                if (readResponseData.ClientReference == 817 && configuredDtms != null)
                {
                    // foreach dtms
                    foreach (ConfiguredDtm configuredDtm in configuredDtms)
                    {
                        TreeNode parentNode = null;
                        // Only new devices that have a DTM and missing devices start checked.
                        // Every other device gets the Ignored state, which shows no checkbox, so
                        // the select and unselect buttons and the user cannot change it.
                        bool initiallyChecked = false;

                        switch (configuredDtm.State)
                        {
                            case ConfiguredDtm.DtmState.Added:
                                // distinguish if dtm is available or not
                                if (configuredDtm.DtmAvailable)
                                {
                                    parentNode = deviceAddedRoot;
                                    initiallyChecked = true;
                                }
                                else
                                {
                                    parentNode = deviceAddedWithoutDtmRoot;
                                }
                                break;
                            case ConfiguredDtm.DtmState.Removed:
                                parentNode = deviceRemovedRoot;
                                initiallyChecked = true;
                                break;
                            case ConfiguredDtm.DtmState.Equal:
                                parentNode = deviceEqualRoot;
                                break;
                            default:
                                DbC.Fail(this, "Unexpected DTM state received.");
                                break;
                        }

                        // The parent stays null only for an unknown state. Such a device gets no
                        // node, so it is never written back.
                        if (parentNode != null)
                        {
                            // add one node for each device configuration
                            string ipAddressString;

                            if (configuredDtm.Ip.Equals(IPAddress.Any) || configuredDtm.Ip.Equals(IPAddress.IPv6Any))
                            {
                                // if IP address is "Any", the DTM automatically resolves this on connect (using scan for tag). So, the string "{auto}"
                                // shown to the user indicates this automatic resolution process.
                                ipAddressString = resourceManagerProvider.ResourceManager.GetString(
                                    "TopologyGui.Strings",
                                    "wizardpageMergeView.TreeView.DeviceNodes.IPAddressString.Automatic",
                                    "ae1bf933-6069-4a0b-aeb6-daf795e4c3ca",
                                    "{auto}",
                                    "text shown as IP address if DTM is configured to automatically resolve IP address" +
                                    " by scanning for device tag when connection is established");
                            }
                            else
                            {
                                // Any other address is shown in its standard text form.
                                ipAddressString = configuredDtm.Ip.ToString();
                            }

                            TreeNode node = treeviewMergeView.AddTreeNode(parentNode, string.Format("{0} | {1} | {2}", ipAddressString, configuredDtm.NameOfStationUser, configuredDtm.FdtTag), parentNode.ImageIndex, initiallyChecked ? TreeViewCheckBoxState.Checked : TreeViewCheckBoxState.Ignored);
                            // wizardpageMergeView_Next reads this tag back to build the list of
                            // devices to apply.
                            node.Tag = configuredDtm;
                        }
                    }
                }
            }

            // after all remove empty roots
            for (int index = treeviewMergeView.Nodes.Count - 1; index >= 0; index--)
            {
                TreeNode node = treeviewMergeView.Nodes[index];
                // A category with no devices is dropped, so the user only sees the roots that have
                // entries. A scan with no devices at all leaves an empty tree.
                if (node.Nodes.Count == 0)
                {
                    node.Remove();
                }
            }

            // expand all nodes
            treeviewMergeView.ExpandAll();
        }


        /// <summary>
        /// show error messages
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="dataObjects"></param>
        private void ShowErrorMessages(CoDIAException exception, DataAccessService.ReadResponseData[] dataObjects)
        {
            // These checks expect exactly one answer to request 818, holding a list of localized
            // strings.
            DbC.Require(this, dataObjects.Length == 1, "Invalid number of dataobjects");
            DbC.Require(this, dataObjects[0].ClientReference == 818, "Invalid ClientReference received.");
            DbC.Require(this, dataObjects[0].Value is GenericListValue<LocalizedStringValue>, "Invalid Value-type received");

            IResourceManager resourceManager = resourceManagerProvider.ResourceManager;
            StringBuilder sb = new StringBuilder();

            // If the scan did not complete, the heading names the scan. Otherwise the failure is put down to
            // applying the topology.
            if (wizardpageDeviceScan.CommandResult != ECommandState.Completed)
            {
                sb.Append(resourceManager.GetString("TopologyGui.Strings", "WizardResult.ErrorDeviceScan", "6a115aec-b518-474a-99d2-582c3a452350",
                       "Scanning for devices failed!", "n.a."));
            }
            else
            {
                sb.Append(resourceManager.GetString("TopologyGui.Strings", "WizardResult.ErrorSetTopology", "0da8bce6-9a98-440c-976e-1aefe3ca6cb7",
                         "Setting topology failed!", "n.a."));
            }
            // Together with the line break added before each message, this leaves an empty line
            // between the heading and the first message.
            sb.Append(Environment.NewLine);

            // foreach error message
            foreach (DataAccessService.ReadResponseData readResponseData in dataObjects)
            {
                // The value type was already checked above for the single expected entry.
                GenericListValue<LocalizedStringValue> failureMessages = readResponseData.Value as GenericListValue<LocalizedStringValue>;

                // foreach message
                foreach (LocalizedStringValue message in failureMessages)
                {
                    sb.Append(Environment.NewLine);
                    // Each message value is used as a resource key and looked up again, so the
                    // text appears in the current language.
                    sb.Append(resourceManager.GetString(message.Value));
                }
            }
            // With an empty failure list, only the heading is shown.
            labelResultMessage.Text = sb.ToString();
        }
    }
}
