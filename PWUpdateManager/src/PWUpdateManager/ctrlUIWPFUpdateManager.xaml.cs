/*
 * WPF tab control for the update manager's main window. Initialisation casts the source object to
 * the add-in, builds the view model around it, hands the view model the data grid, restores the
 * grid layout from the kernel's settings key, then binds the data context and the search control.
 * Unloading saves the layout under the same key and detaches the search control, relying on
 * m_Source from initialisation.
 */
using System;
using PWUpdateManager.Classes.Viewmodel;
using IxmeLix.WPF.Controls;
using IxmeLix.WPF.Interfaces;
using IxmeLix5;

namespace PWUpdateManager
{
    /// <summary>
    /// Interaction logic for ctrlUIWPFUpdateManager.xaml
    /// </summary>
    public partial class ctrlUIWPFUpdateManager
    {
        private clsPWAddin m_Source;

        private clsVMUpdateManager m_ViewModel;

        public ctrlUIWPFUpdateManager()
        {
            InitializeComponent();
            gridData.RestoreSort = false;
        }

        /// <inheritdoc />
        protected override bool OnControlInitialise()
        {
            bool bRet = false;
            try
            {
                PWDebug.TraceIn();
                // A source that is not clsPWAddin throws here; the catch below reports it and the
                // method returns false.
                m_Source = (clsPWAddin) SourceObject;

                m_ViewModel = new clsVMUpdateManager(m_Source);

                m_ViewModel.SetDataGrid(gridData);

                // This key matches the one SaveToRegistry uses in OnControlUnload, so the grid
                // layout is restored as it was saved.
                gridData.RestoreFromRegistry(m_Source.UIKernel.SystemInformation.KeySettings,
                    nameof(clsVMUpdateManager));

                DataContext = m_ViewModel;

                ctrlSearch.SetSearchInterface(m_ViewModel);

                OnLanguage();

                bRet = true;

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }

            return bRet;
        }

        /// <inheritdoc />
        protected override bool OnControlUnload()
        {
            bool bRet = base.OnControlUnload();

            gridData.SaveToRegistry(m_Source.UIKernel.SystemInformation.KeySettings, nameof(clsVMUpdateManager));

            // Clearing the search interface drops the search control's link to this view model.
            ctrlSearch.SetSearchInterface(null);

            return bRet;
        }

        /// <inheritdoc />
        protected override void OnLoaded()
        {
            base.OnLoaded();
            gridData.Focus();
            // After the grid takes focus, this asks WPF to move focus on to the next element in
            // tab order.
            gridData.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
        }

        protected override void OnLanguage()
        {
            base.OnLanguage();
            Caption = "Update Service State";
        }
    }
}
