using System;
using System.Windows.Forms;
using System.Reflection;

namespace PrireLin.Components.GUI.Xceed
{
    /// <summary>
    /// Holds only static helpers; the private constructor keeps it from being instantiated.
    /// </summary>
    public class XceedHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XceedHelper"/> class.
        /// </summary>
        private XceedHelper()
        {
        }

        /// <summary>
        /// Deactivates the standard double click style of the control.
        /// </summary>
        /// <param name="targetControl">The target control.</param>
        public static void DeactivateDoubleClick(global::Xceed.SmartUI.SmartControl targetControl)
        {
            // SetStyle and UpdateStyles are protected members of Control, so they are reached
            // through reflection on the runtime type.
            System.Type controlType = targetControl.GetType();

            // Disable the double click control in the base smartcontrol style.
            controlType.InvokeMember("SetStyle", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null, targetControl, new object[] { ControlStyles.StandardDoubleClick, false });

            // Updated the control in accordance to our last changes.
            controlType.InvokeMember("UpdateStyles", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic, null, targetControl, null);
        }
    }
}
