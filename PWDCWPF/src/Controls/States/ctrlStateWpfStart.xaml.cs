using PWDCWPF.Classes.States;
using PWDCWPF.Classes.General;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Xaml;
using System.Windows.Markup;

namespace PWDCWPF.Controls.States
{
    /// <summary>
    /// Interaction logic for ctrlStateWpfStart.xaml
    /// </summary>
    public partial class ctrlStateWpfStart: ctrlStateWpf
    {
        #region Construction
        public ctrlStateWpfStart()
        {
            InitializeComponent();
            AddTranslateControl(lblSearchNewDevice);
        }
        #endregion

        #region Events
        /// <summary>
        /// Handles Start button click event
        /// Scan preparation is done
        /// Start state of the StateMachine is finished
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event information</param>
        private void btStart_Click(object sender, RoutedEventArgs e)
        {
            // Returns the state machine to this state first, so a restart from a later state
            // discards the states above it before a new scan is prepared.
            StateMachine.RemoveUntilDestState(State);
            // The state is finished only when the scan template is set; on false the start screen
            // stays visible.
            if (Model.MyScanSetTemplate(null))
                OnStateDone(e);
        }
        #endregion

    }
}
