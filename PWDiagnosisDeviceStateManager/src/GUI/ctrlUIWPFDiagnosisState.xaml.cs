using IxmeLix.WPF.Controls;
using PWID.EventArgs;
using PWDiagnosisDeviceStateManager.Classes.ViewModel;

namespace PWDiagnosisDeviceStateManager.GUI
{
    /// <summary>
    /// The diagnosis-state view: the device nodes of the project with their states, the cyclic and
    /// one-shot update and the history of a node, all bound to clsVMDiagnosisState, and the search
    /// box over its list.
    /// </summary>
    public partial class ctrlUIWPFDiagnosisState : ctrlPWBaseWPFControl
    {
        private clsVMDiagnosisState m_ViewModel;

        public ctrlUIWPFDiagnosisState()
        {
            InitializeComponent();
        }

        protected override bool OnControlInitialise()
        {
            AddinBase addin = (AddinBase)SourceObject;
            m_ViewModel = new clsVMDiagnosisState(addin);
            m_ViewModel.UI = this;
            m_ViewModel.SetDataGrid(gridNodes);
            DataContext = m_ViewModel;
            // The search box hands the view model its search helper, whose first search fills the
            // list of the project's devices.
            ctrlSearch.SetSearchInterface(m_ViewModel);
            Caption = addin.GetString("Caption", "Device State");
            return true;
        }

        /// <summary>
        /// Asks the frame to close this view (after a node was selected in the project view).
        /// </summary>
        internal void CloseUI()
        {
            OnRequestUnloadEvent(new QuaneVelEventCancelBaseArgs(IxmeLix5.clsGuid.GetGuid()));
        }

        protected override bool OnControlUnload()
        {
            if (m_ViewModel != null)
            {
                ctrlSearch.SetSearchInterface(null);
                DataContext = null;
                m_ViewModel.Dispose();
                m_ViewModel = null;
            }
            return true;
        }
    }
}
