using System;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Localization;
using PnpbDtm.Shared;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBaseModule;

namespace PnpbDtm.Gui.Online
{
    /// <summary>
    /// Online screen of the gateway (the function manager's "OnlineGui"): the identification area, the
    /// gateway page (locate, network data, LLDP neighbours) and one page per PA segment with its live
    /// list; selecting a device in a live list shows its details and diagnosis below the list
    /// ("Fap[n].Slaves[address]" of the online device model).
    /// </summary>
    public partial class OnlineGui : BaseForm
    {
        private readonly LiveListTable[] liveListTables = new LiveListTable[PnpbConst.NumOfChannels];
        private readonly SlaveDiagnosisContainer[] slaveDiagnosisContainers = new SlaveDiagnosisContainer[PnpbConst.NumOfChannels];

        public OnlineGui()
        {
            this.InitializeComponent();
            GuiBaseControlPort.ForceRealReference();

            this.tabcontrolOnline.SuspendLayout();
            for (int segment = 0; segment < PnpbConst.NumOfChannels; segment++)
                this.AddSegmentPage(segment);
            this.tabcontrolOnline.ResumeLayout(false);
        }

        /// <summary>
        /// A page for PA segment n (zero based): its live list on top, the selected device's details
        /// and diagnosis below.
        /// </summary>
        private void AddSegmentPage(int segment)
        {
            TabPage page = new TabPage(PnpbConst.Fdt.ChannelNo2ChannelIdent((uint)segment));
            page.Name = "tabpageSegment" + (segment + 1);

            SlaveDiagnosisContainer details = new SlaveDiagnosisContainer();
            details.Name = "slaveDiagnosisSegment" + (segment + 1);
            details.Dock = DockStyle.Fill;
            details.DataPathValid = false;

            LiveListTable liveList = new LiveListTable();
            liveList.Name = "liveListSegment" + (segment + 1);
            liveList.Dock = DockStyle.Top;
            liveList.Height = 220;
            liveList.DataPath = new DataPath(string.Format("Fap[{0}].LiveList", segment));
            liveList.DataPathValid = true;
            liveList.SelectedDeviceChanged += this.liveList_SelectedDeviceChanged;

            page.Controls.Add(details);
            page.Controls.Add(liveList);
            this.tabcontrolOnline.TabPages.Add(page);

            this.guiManager.SetManagedByGuiFramework(liveList, true);
            this.guiManager.SetManagedByGuiFramework(details, true);
            this.liveListTables[segment] = liveList;
            this.slaveDiagnosisContainers[segment] = details;
        }

        /// <summary>
        /// Binds the segment's detail area to the selected device; no selection (a negative address)
        /// leaves it unbound.
        /// </summary>
        private void liveList_SelectedDeviceChanged(object sender, LiveListTable.SelectedDeviceChangedEventArgs e)
        {
            int segment = Array.IndexOf(this.liveListTables, sender as LiveListTable);
            if (segment < 0)
                return;
            SlaveDiagnosisContainer details = this.slaveDiagnosisContainers[segment];
            if (e.DeviceAddress < 0)
            {
                details.DataPathValid = false;
                return;
            }
            details.DataPath = new DataPath(string.Format("Fap[{0}].Slaves[{1}]", segment, e.DeviceAddress));
            details.DataPathValid = true;
        }

        protected override void OnResourceManagerProviderInitialization(object sender, EventArgs e)
        {
            base.OnResourceManagerProviderInitialization(sender, e);

            IResourceManager resourceManager = this.resourceManagerProvider.ResourceManager;
            this.tabpageGateway.Text = resourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Tab.Gateway.Caption", "5b0a3c61-0d7e-4c55-9a0e-2f0f6b1c3a01", "Gateway", "Caption of the gateway page");
            this.checkboxLocate.Text = resourceManager.GetString("PnpbDtm.Gui.Online.Strings", "Section.Gateway.Locate.Caption", "5b0a3c61-0d7e-4c55-9a0e-2f0f6b1c3a02", "Locate device (flash LEDs)", "Caption of the locate check box");
        }
    }
}
