/*
 * Modal progress dialog that downloads an update package through a view model and reports whether
 * it succeeded. The view model receives the window so it can call CloseWindow when the download
 * ends. The window starts the download one timer tick after its handle exists. m_Loaded limits
 * CloseWindow to the span between that point and the start of closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using PWID.Interfaces;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;

namespace IxmeLix.WPF.Windows
{
    /// <summary>
    /// Interaction logic for wpfDownloadComponent.xaml
    /// </summary>
    public partial class wpfDownloadComponent : wndBaseWpf
    {
        /// <summary>
        /// True from OnSourceInitialized until OnClosing; CloseWindow does nothing outside that
        /// span.
        /// </summary>
        private bool m_Loaded = false;
        private clsVMDownloadComponent m_Viewmodel;

        /// <summary>
        /// Returns a boxed bool that is true only if the dialog closed with DialogResult true; the
        /// view model is disposed after the dialog closes, whatever the result.
        /// </summary>
        public static object FactoryShowDialog(Window parent, IQuaneVelKernel solrirel, IQuaneVelUpdateManager2 updatemanager, IQuaneVelUpdatePackage infoitem)
        {
            bool retVal = false;
            wpfDownloadComponent wnd = new wpfDownloadComponent();
            wnd.m_Viewmodel = new clsVMDownloadComponent(wnd, solrirel, updatemanager, infoitem);
            wnd.Owner = parent;
            if (IxmeLix.WPF.Statics.Language != null)
            {
                wnd.SetLanguage(IxmeLix.WPF.Statics.Language);
            }

            if (wnd.ShowDialog().GetValueOrDefault() == true)
            {
                retVal = true;
            }
            wnd.m_Viewmodel.Dispose();

            return retVal;
        }

        private wpfDownloadComponent()
        {
            InitializeComponent();
            AddTranslateControl(this);
            AddTranslateControl(lblState1);
            AddTranslateControl(lblState2);
            AddTranslateControl(btCancel);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {

            this.DataContext = m_Viewmodel;
            clsWindowHelper.RemoveIcon(this);
            clsWindowHelper.RemoveCloseButton(this);
            // Starting the download from a timer tick lets OnSourceInitialized return and
            // ShowDialog's message loop run first; the 10 ms tick fires once, because the handler
            // stops the timer.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Tick += Timer_Tick;
            timer.Start();
            m_Loaded = true;

        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            m_Loaded = false;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            if (timer != null)
            {
                timer.Stop();
                m_Viewmodel.StartDownload();
            }
        }

        /// <summary>
        /// Cancel closes the dialog without success; the caller then does not install.
        /// </summary>
        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(false);
        }

        public void CloseWindow(bool success)
        {
            if (m_Loaded)
            {
                bool shouldclose = false;
                try
                {
                    // On a modal window, setting DialogResult also closes it, which runs OnClosing
                    // and clears m_Loaded so later calls are ignored; if the setter throws, as WPF
                    // does for a window not shown with ShowDialog, Close is used instead.
                    this.DialogResult = success;
                }
                catch
                {
                    shouldclose = true;
                }
                if (shouldclose)
                {
                    Close();
                }
            }
        }
    }
}
