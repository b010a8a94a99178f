using System;
using System.ComponentModel;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    public partial class UICheckableAction
    {
        /// <summary>
        /// Creates a new instance of UICheckableAction; the check state is set before the assigned
        /// elements are initialized, so they start with it.
        /// </summary>
        /// <param name="name">The unique action name.</param>
        /// <param name="image">The image assigned to this action.</param>
        /// <param name="enabled">Indicates whether the action can be executed.</param>
        /// <param name="isChecked">Checked or unchecked initial state.</param>
        /// <param name="executionEventHandler">The event handler registered for the Execute event.</param>
        /// <param name="assignedUiElements">UI elements to assign to this instance initially.</param>
        /// <param name="initializeUiElements">Indicates whether to initialize the assigned UI elements with the action properties.</param>
        protected UICheckableAction(string name, Image image, bool enabled, bool isChecked, EventHandler<UIAction.ExecutionEventArgs> executionEventHandler,
            IUICheckableActionItem[] assignedUiElements, bool initializeUiElements)
            : base(name, image, enabled, executionEventHandler, assignedUiElements, false)
        {
            this.isChecked = isChecked;
            if (initializeUiElements && assignedUiElements != null && assignedUiElements.Length > 0)
                OnPropertiesChanged(new PropertyChangedEventArgs("All"));
        }
    }
}
