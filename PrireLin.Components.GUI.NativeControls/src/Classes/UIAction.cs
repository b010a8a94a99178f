namespace PrireLin.Components.GUI.NativeControls.Classes
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Collections.Generic;

	/// <summary>
	/// Represents an action of the user interface w/o menu item or button class dependency.
	/// </summary>
	public class UIAction
	{
		#region construction

		/// <summary>
		/// Initializes a new instance of UIAction.
		/// </summary>
		/// <param name="name">The unique action name.</param>
		/// <param name="image">The <see cref="Image"/> the UI element displays.</param>
		/// <param name="enabled">Indicates whether the action can be executed.</param>
		/// <param name="executionEventHandler">An event handler method called whenever the action is executed.</param>
		/// <param name="assignedUiElements">The UI elements this action is assigned to.</param>
		public UIAction(string name, Image image, bool enabled, EventHandler<ExecutionEventArgs> executionEventHandler,
			params IUIActionItem[] assignedUiElements) : this(name, image, enabled, executionEventHandler, assignedUiElements, true)
		{ }

		/// <summary>
		/// Creates a new instance of UIAction.
		/// </summary>
		/// <param name="name">The unique action name.</param>
		/// <param name="image">The <see cref="Image"/> the UI element displays.</param>
		/// <param name="enabled">Indicates whether the action can be executed.</param>
		/// <param name="executionEventHandler">An event handler method called whenever the action is executed.</param>
		/// <param name="assignedUiElements">The ToolStrip items that should be assigned to this instance.</param>
		public static UIAction Create(string name, Image image, bool enabled,
			EventHandler<ExecutionEventArgs> executionEventHandler, params ToolStripItem[] assignedUiElements)
		{
			// create a wrapper for each item, if possible
			IUIActionItem[] items = null;
			// A null or empty array leaves items null, giving an action with no UI elements.
			if (assignedUiElements != null && assignedUiElements.Length > 0)
			{
				items = new IUIActionItem[assignedUiElements.Length];
				for (int i = 0; i < assignedUiElements.Length; i++)
					items[i] = new UIActionToolStripItemItem(assignedUiElements[i]);
			}

			return new UIAction(name, image, enabled, executionEventHandler, items, true);
		}

		#endregion

        #region events

        /// <summary>
        /// Occurs if the action should be executed.
        /// </summary>
        public event EventHandler<ExecutionEventArgs> Execute;
        
        #endregion

        #region protected member

        /// <summary>
        /// Gets the list of assigned UI elements.
        /// </summary>
        protected List<IUIActionItem> AssignedUiElements
        {
            get { return assignedUiElements; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets or sets the string displayed on the UI elements.
        /// </summary>
        public string Text
		{
			get { return this.text; }
			set
			{
				// Only an actual change is pushed to the UI elements.
				if (value != this.text)
				{
					this.text = value;
					OnPropertiesChanged(new System.ComponentModel.PropertyChangedEventArgs("Text"));
				}
			}
        }

        /// <summary>
        /// Gets or sets the image displayed on the UI elements.
        /// </summary>
        public Image Image
		{
			get { return this.image; }
			set
			{
				if (value != this.image)
				{
					this.image = value;
					OnPropertiesChanged(new System.ComponentModel.PropertyChangedEventArgs("Image"));
				}
			}
        }

        /// <summary>
        /// Gets or sets a value indicating whether the action is performed.
        /// </summary>
        public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if (value != this.enabled)
				{
					this.enabled = value;
					OnPropertiesChanged(new System.ComponentModel.PropertyChangedEventArgs("Enabled"));
				}
			}
        }

        /// <summary>
        /// Gets or sets an arbitrary object associated with the action.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Performs the action. The <paramref name="sender"/> argument is the UI element the action has been picked up from.
        /// </summary>
        /// <param name="sender"></param>
		public void ExecuteAction(object sender)
		{
			// A disabled action ignores execution requests, including those made while it waits
			// for ExecutionFinished.
			if (this.Enabled)
				OnExecute(new ExecutionEventArgs(sender));
        }

        /// <summary>
        /// Indicates that the execution of an action, connected to a <see cref="UIAction"/> with a <see cref="ExecutionEventArgs.DisableActionUntilFinishedCall"/> set to <see langword="true"/>, is done.
        /// </summary>
        public void ExecutionFinished()
        {
            // Re-enabling also pushes Enabled back to all assigned UI elements.
            this.Enabled = true;
        }

        /// <summary>
        /// Executed the action handler when an assigned ui element has been executed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void assignedUiElement_Click(object sender, EventArgs e)
		{
			if (this.Enabled)
				OnExecute(new ExecutionEventArgs(sender));
		}
        #endregion

        #region protected methods

        /// <summary>
        /// Raises the <see cref="Execute"/> event.
        /// </summary>
        /// <param name="e">An instance of <see cref="UIAction.ExecutionEventArgs"/>.</param>
        protected virtual void OnExecute(ExecutionEventArgs e)
        {
            // With no handler attached, DisableActionUntilFinishedCall is never read and the
            // action stays enabled.
            if (this.Execute != null)
            {
                this.Execute(this, e);
                // Checked after the handlers have run, so a handler can ask for the action to stay
                // disabled until ExecutionFinished is called.
                if (e.DisableActionUntilFinishedCall)
                    this.Enabled = false;
            }
        }

        /// <summary>
        /// Passes a changed property on to the assigned UI elements.
        /// </summary>
        /// <param name="e">Names the changed property, or "All".</param>
        protected virtual void OnPropertiesChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Text":
                    foreach (IUIActionItem ui in this.assignedUiElements)
                        ui.Text = this.Text;
                    break;
                case "Image":
                    foreach (IUIActionItem ui in this.assignedUiElements)
                        ui.Image = this.Image;
                    break;
                case "Enabled":
                    foreach (IUIActionItem ui in this.assignedUiElements)
                        ui.Enabled = this.Enabled;
                    break;
                // "All" copies text, image and enabled state to each element; unknown names are
                // ignored.
                case "All":
                    foreach (IUIActionItem ui in this.assignedUiElements)
                    {
                        ui.Text = this.Text;
                        ui.Image = this.Image;
                        ui.Enabled = this.Enabled;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region private members

        List<IUIActionItem> assignedUiElements = new List<IUIActionItem>();
		private string text;
		private Image image;
		private bool enabled;

		#endregion

		#region protected construction

		/// <summary>
		/// Initializes a new instance of UIAction.
		/// </summary>
		/// <param name="name">The unique action name.</param>
		/// <param name="image">The <see cref="Image"/> the UI element displays.</param>
		/// <param name="enabled">Indicates whether the action can be executed.</param>
		/// <param name="executionEventHandler">An event handler method called whenever the action is executed.</param>
		/// <param name="assignedUiElements">An array of UI elements this UIAction object will be associated with for signal propagation.</param>
		/// <param name="initializeUiElements">Indicates whether to initialize the assigned UI elements with the action properties.</param>
		protected UIAction(string name, Image image, bool enabled, EventHandler<ExecutionEventArgs> executionEventHandler,
			IUIActionItem[] assignedUiElements, bool initializeUiElements)
		{
			// The name becomes the initial display text.
			text = name;
			this.image = image;
			this.enabled = enabled;
			// Click hooks are added before the initial push, and the push only happens when there
			// are elements.
			if (assignedUiElements != null && assignedUiElements.Length > 0)
			{
				this.assignedUiElements.AddRange(assignedUiElements);
				foreach (IUIActionItem assignedUiElement in this.assignedUiElements)
					assignedUiElement.Click += new EventHandler(assignedUiElement_Click);
				// Copies the action's text, image and enabled state onto the elements, overwriting
				// what they showed before.
				if (initializeUiElements)
					OnPropertiesChanged(new System.ComponentModel.PropertyChangedEventArgs("All"));
			}
			if (executionEventHandler != null)
				this.Execute += executionEventHandler;
		}

		#endregion

		#region public types

		/// <summary>
		/// Contains data for the <see cref="Execute"/> event.
		/// </summary>
		public class ExecutionEventArgs : EventArgs
		{
			/// <summary>
			/// Gets the object that has been initiated this event.
			/// </summary>
			public object Sender { get; private set; }

            /// <summary>
            /// Gets and sets whether to disable the action until the <see cref="ExecutionFinished"/> method has been called.
            /// </summary>
            /// <value>
            /// A <see langword="bool"/> that indicates whether action should been disabled until the execution has finsished.
            /// The default is <see langword="false"/>.
            /// </value>
            public bool DisableActionUntilFinishedCall { get; set; }

            /// <summary>
            /// Creates a new instance of ExecutionEventArgs.
            /// </summary>
            /// <param name="sender">The object that has been initiated the event.</param>
            public ExecutionEventArgs(object sender)
            {
                this.Sender = sender;
            }
        }

        #endregion
    }
}
