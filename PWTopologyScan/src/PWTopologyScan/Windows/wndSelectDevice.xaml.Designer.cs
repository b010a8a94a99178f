namespace PWTopologyScan.Windows
{
    /// <summary>
    /// Interaction logic for wndSelectDevice.xaml
    /// </summary>
    public partial class wndSelectDevice : IxmeLix.WPF.Windows.wndBaseWpf, System.Windows.Markup.IComponentConnector {
	}
}
