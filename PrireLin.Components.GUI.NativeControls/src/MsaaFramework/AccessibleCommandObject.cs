namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	using System;
	using System.Drawing.Design;
	using System.Windows.Forms;

	/// <summary>
	/// A <see cref="AccessibleCommandObject"/> is a <see cref="CustomAccessibleObject"/> that represents
	/// UI elements that can execute commands but are not contained elsewhere, such as buttons
	/// or user action menu options.
	/// </summary>
	public class AccessibleCommandObject : CustomAccessibleObject
	{
		/// <summary>
		/// Protected constructor for internal logical instantiations.
		/// </summary>
		protected AccessibleCommandObject()
		{
		}

		//
		// Constructors
		//
		/// <summary>
		/// Constructor with initialization of all relevant accessibility objects for command objects.
		/// </summary>
		/// <param name="name">The accessibility name of this object.</param>
		/// <param name="defaultAction">The default action description.</param>
		public AccessibleCommandObject(string name, string defaultAction) : this(name)
		{
			this.defaultAction = defaultAction;
		}

		/// <summary>
		/// Simple constructor.
		/// </summary>
		/// <param name="name">The accessibility name of this object.</param>
		public AccessibleCommandObject(string name)
		{
			// No null check here, unlike the container constructors, so a null name is stored as
			// given.
			this.name = name;
			// Default action text used until the two-argument constructor or DefaultAction_
			// replaces it.
			defaultAction = "DoIt";
			role = AccessibleRole.PushButton;
			// Starts Invisible, so the object stays hidden from clients until a caller clears that
			// state.
			state = AccessibleStates.Default | AccessibleStates.Invisible;
		}

		//
		// Public accessibility properties
		//

		/// <summary>
		/// Event to handle the execution of the command by the user using MSAA programming.
		/// </summary>
		public event EventHandledEventHandler DoDefaultAction_
		{
			add
			{
				Events.AddHandler(EVENT_DoDefaultAction, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_DoDefaultAction, value);
			}
		}

		/// <summary>
		/// The textual description of the default action.
		/// </summary>
		/// <remarks>
		/// Setting this property will result in a "Default Action Changed" event to be fired, 
		/// so all active MSAA clients are update with the new values.
		/// </remarks>
		public string DefaultAction_
		{
			get
			{
				return defaultAction;
			}
			set
			{
				// Only a real change fires DefaultActionChange, so assigning the same string twice
				// raises no event.
				if (value != defaultAction)
				{
					defaultAction = value;
					NotifyClients(AccessibleEvents.DefaultActionChange);
				}
			}
		}
	}
}
