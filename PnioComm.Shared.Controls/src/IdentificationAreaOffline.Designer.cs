using System.ComponentModel;
using PrireLin.Frameworks.GUIBase.StandardControls;

namespace PnioComm.Shared.Controls;

public partial class IdentificationAreaOffline
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    private UniversalLabel labelDeviceName;
    private UniversalLabel labelDeviceDescription;
    private UniversalLabel labelDeviceTag;
}
