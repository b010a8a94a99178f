/*
 * Provides a view model for the about/catalogue view that has a single close command, which calls
 * the callback supplied by whoever created the view.
 */
using System;
using System.Windows.Input;

using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Classes.General;
using System.Windows.Threading;

using IxmeLix5;

namespace WELMELOR.Classes.ViewModel
{
    /// <summary>
    /// View model for about / catalogue.
    /// </summary>
    internal class clsVMAboutCatalogueNode : clsVMBase
    {
        /// <summary>
        /// Close UI function.
        /// </summary>
        private Action m_CloseUi = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public clsVMAboutCatalogueNode(Action closeui)
        {
            // The callback is invoked without a null check, so a null closeui fails only when the
            // command runs.
            m_CloseUi = closeui;

           
            this.CommandClose = new clsCommand(this.CommandClose_Action);
        }

        /// <summary>
        /// Close command.
        /// </summary>
        public ICommand CommandClose { get; private set; }

        /// <summary>
        /// CommandClose_Action.
        /// </summary>
        private void CommandClose_Action(object parameter)
        {
            try
            {
                PWDebug.TraceIn();

                // Any exception thrown by the close callback is caught below and shown, not passed
                // to the command's caller.
                this.m_CloseUi();

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }
    }
}
