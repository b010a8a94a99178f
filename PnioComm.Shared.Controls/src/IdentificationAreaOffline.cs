/*
 * Offline identification area that shows three labels, bound by data path to the device type,
 * description and tag, and sets device and company images. InitializeComponent stacks the labels
 * in the inherited content panel, and OnInitialize then loads both images from one shared image
 * set. Dispose frees the components container before the base teardown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Frameworks.GUIBase;
using PrireLin.Frameworks.GUIBase.BaseControls;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace PnioComm.Shared.Controls;

[ToolboxItem(true)]
public partial class IdentificationAreaOffline : IdentificationAreaBase
{
    #region Construction / Destruction

    /// <summary>
    /// Creates a new instance of the <see cref="IdentificationAreaOffline"/> class.
    /// </summary>
    public IdentificationAreaOffline()
    {
        // panelContent and tooltipProxy are not declared in this class, so they are inherited, and
        // the base constructor has already run by this line.
        this.InitializeComponent();
    }

    #endregion

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // Images are set only after the base initialization has run, and both come from the same
        // shared image set.
        this.DeviceImage = this.resourceManager.GetImage("PrireLin.CommonImages", "FieldConnex.IdentificationAreaImage");
        this.CompanyImage = this.resourceManager.GetImage("PrireLin.CommonImages", "DordevelAndFuchs.IdentificationAreaImage");
    }

    protected override void Dispose(bool disposing)
    {
        // The components container may be null, so it is disposed only when present and only on
        // explicit disposal.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        // Runs whether or not components was null, so the base teardown always happens.
        base.Dispose(disposing);
    }

    #region Windows.Forms Designer generated code

    /// <summary>
    /// Children are added in reverse because docked controls lay out from the last added, so adding
    /// Tag first stacks the labels as name, description, then tag from the top down.
    /// </summary>
    private void InitializeComponent()
    {
        this.labelDeviceName = new UniversalLabel();
        this.labelDeviceDescription = new UniversalLabel();
        this.labelDeviceTag = new UniversalLabel();
        this.panelContent.SuspendLayout();
        ((ISupportInitialize)(this.labelDeviceName)).BeginInit();
        ((ISupportInitialize)(this.labelDeviceDescription)).BeginInit();
        ((ISupportInitialize)(this.labelDeviceTag)).BeginInit();
        this.SuspendLayout();
        // 
        // panelContent
        // 
        this.panelContent.AutoSize = true;
        this.panelContent.Controls.Add(this.labelDeviceTag);
        this.panelContent.Controls.Add(this.labelDeviceDescription);
        this.panelContent.Controls.Add(this.labelDeviceName);
        this.panelContent.Location = new Point(108, 7);
        this.panelContent.MinimumSize = new Size(250, 0);
        this.panelContent.Size = new Size(520, 56);
        // 
        // labelDeviceName
        // 
        this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceName, true);
        this.labelDeviceName.AutoSize = true;
        this.labelDeviceName.DataPath = new DataPath("DeviceType");
        this.labelDeviceName.DataPathValid = true;
        this.labelDeviceName.Dock = DockStyle.Top;
        this.labelDeviceName.LabelOptions.Size = new Size(338, 13);
        this.labelDeviceName.Location = new Point(0, 0);
        this.labelDeviceName.Margin = new Padding(0, 0, 0, 4);
        this.labelDeviceName.Name = "labelDeviceName";
        this.labelDeviceName.Size = new Size(520, 16);
        this.labelDeviceName.TabIndex = 0;
        // 
        // labelDeviceDescription
        // 
        this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceDescription, true);
        this.labelDeviceDescription.AutoSize = true;
        this.labelDeviceDescription.DataPath = new DataPath("DeviceDescription");
        this.labelDeviceDescription.DataPathValid = true;
        this.labelDeviceDescription.Dock = DockStyle.Top;
        this.labelDeviceDescription.LabelOptions.Size = new Size(338, 13);
        this.labelDeviceDescription.Location = new Point(0, 20);
        this.labelDeviceDescription.Margin = new Padding(0, 0, 0, 4);
        this.labelDeviceDescription.Name = "labelDeviceDescription";
        this.labelDeviceDescription.Size = new Size(520, 16);
        this.labelDeviceDescription.TabIndex = 1;
        // 
        // labelDeviceTag
        // 
        this.tooltipProxy.SetAdvancedTooltipProxyDetected(this.labelDeviceTag, true);
        this.labelDeviceTag.AutoSize = true;
        this.labelDeviceTag.DataPath = new DataPath("Tag");
        this.labelDeviceTag.DataPathValid = true;
        this.labelDeviceTag.Dock = DockStyle.Top;
        this.labelDeviceTag.LabelOptions.Size = new Size(338, 13);
        this.labelDeviceTag.Location = new Point(0, 40);
        this.labelDeviceTag.Name = "labelDeviceTag";
        this.labelDeviceTag.Size = new Size(520, 16);
        this.labelDeviceTag.TabIndex = 2;
        // 
        // IdentificationAreaOffline
        // 
        this.Name = "IdentificationAreaOffline";
        this.Size = new Size(736, 71);
        this.panelContent.ResumeLayout(false);
        this.panelContent.PerformLayout();
        ((ISupportInitialize)(this.labelDeviceName)).EndInit();
        ((ISupportInitialize)(this.labelDeviceDescription)).EndInit();
        ((ISupportInitialize)(this.labelDeviceTag)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
