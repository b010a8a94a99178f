using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    /// <summary>
    /// Represents an <see cref="UIAction" /> that acts as on/off toggle.
    /// </summary>
    public partial class UICheckableAction : UIAction
    {
        #region Fields (1) 

        private bool isChecked;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UICheckableAction" /> class.
        /// </summary>
        /// <param name="name">The action's name.</param>
        /// <param name="image">The action's image.</param>
        /// <param name="enabled">The action's enabled-state.</param>
        /// <param name="isChecked">Checked or unchecked initial state.</param>
        /// <param name="executionEventHandler">The event handler registered for the Execute event.</param>
        /// <param name="assignedUiElements">UI elements to assign to this instance initially.</param>
        public UICheckableAction(string name, Image image, bool enabled, bool isChecked, EventHandler<UIAction.ExecutionEventArgs> executionEventHandler, params IUICheckableActionItem[] assignedUiElements)
            : this(name, image, enabled, isChecked, executionEventHandler, assignedUiElements, true)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="UICheckableAction" /> class.
        /// </summary>
        /// <param name="name">The action's name.</param>
        /// <param name="image">The action's image.</param>
        /// <param name="enabled">The action's enabled-state.</param>
        /// <param name="isChecked">Checked or unchecked initial state.</param>
        /// <param name="executionEventHandler">The event handler registered for the Execute event.</param>
        /// <param name="assignedUiElements">UI elements to assign to this instance initially.</param>
        public static UICheckableAction Create(string name, Image image, bool enabled, bool isChecked, EventHandler<UIAction.ExecutionEventArgs> executionEventHandler, params ToolStripItem[] assignedUiElements)
        {
            // Stays null when no items are passed, so the action starts with no assigned elements
            // rather than an empty array.
            IUICheckableActionItem[] checkableUiElements = null;

            if (assignedUiElements != null && assignedUiElements.Length > 0)
            {
                // Same length as the input, so any item that is neither a menu item nor a button
                // leaves a null slot in this array after the failed trace.
                checkableUiElements = new IUICheckableActionItem[assignedUiElements.Length];
                for (int i = 0; i < assignedUiElements.Length; i++)
                    if (assignedUiElements[i] is ToolStripMenuItem)
                        checkableUiElements[i] = new UIActionToolStripMenuItemItem(assignedUiElements[i] as ToolStripMenuItem);
                    else if (assignedUiElements[i] is ToolStripButton)
                        checkableUiElements[i] = new UIActionToolStripButtonItem(assignedUiElements[i] as ToolStripButton);
                    else
                        Trace.Fail("Passed ToolStripItem cannot act as CheckableActionItem!");
            }

            // Uses the same chained constructor as the public constructor, passing true as the
            // last argument.
            return new UICheckableAction(name, image, enabled, isChecked, executionEventHandler, checkableUiElements, true);
        }
        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets or sets whether the action is checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if checked; otherwise, <c>false</c>.
        /// </value>
        public bool Checked
        {
            get { return this.isChecked; }
            set
            {
                // Only a real change raises the notification, so setting the same value twice does
                // not push state to the items again.
                if (value != this.isChecked)
                {
                    this.isChecked = value;
                    this.OnPropertiesChanged(new PropertyChangedEventArgs("Checked"));
                }
            }
        }

        #endregion Properties 

        #region Methods (2) 

        // Protected Methods (2) 

        /// <summary>
        /// Raises the <see cref="UIAction.Execute" /> event.
        /// </summary>
        /// <param name="e">A <see cref="UIAction.ExecutionEventArgs">UIAction.ExecutionEventArgs</see> that contains the event data.</param>
        protected override void OnExecute(UIAction.ExecutionEventArgs e)
        {
            // The state flips before the base raises Execute, so handlers already see the new
            // Checked value.
            this.Checked = !this.Checked;
            base.OnExecute(e);
        }

        /// <summary>
        /// Raises the <see cref="PropertiesChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.PropertyChangedEventArgs" /> that contains the event data.</param>
        protected override void OnPropertiesChanged(PropertyChangedEventArgs e)
        {
            // "Checked" and "All" both push the current state to every assigned item; an "All"
            // change then goes on to the base, while a "Checked" change stops here.
            if (e.PropertyName == "Checked" || e.PropertyName == "All")
            {
                // Assumes every assigned element is an IUICheckableActionItem; a null slot left by
                // Create would fail here.
                foreach (IUICheckableActionItem item in this.AssignedUiElements)
                    item.Checked = this.isChecked;

                if (e.PropertyName == "All")
                    base.OnPropertiesChanged(e);
            }
            else
            {
                base.OnPropertiesChanged(e);
            }
        }

        #endregion Methods 
    }
}
