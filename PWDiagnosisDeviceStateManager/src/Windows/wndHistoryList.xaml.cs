using System.Windows;
using PWDiagnosisDeviceStateManager.Classes.ViewModel;

namespace PWDiagnosisDeviceStateManager.Windows
{
    /// <summary>
    /// The diagnosis history of one device node, bound to clsVMHistoryList.
    /// </summary>
    public partial class wndHistoryList : Window
    {
        private wndHistoryList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the history of the node modal over the parent window.
        /// </summary>
        internal static bool? FactoryShowDialog(Window parent, AddinBase addin, clsVMNodeItem nodeitem)
        {
            clsVMHistoryList viewmodel = new clsVMHistoryList(addin, nodeitem);
            try
            {
                wndHistoryList wnd = new wndHistoryList();
                wnd.Owner = parent;
                wnd.DataContext = viewmodel;
                return wnd.ShowDialog();
            }
            finally
            {
                viewmodel.Dispose();
            }
        }

        private void btClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
