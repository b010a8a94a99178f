/*
 * Models an accessible check-button command whose boolean state flips each time its default action
 * runs. The default action names the command to perform next: the true command while the state is
 * false, and the false command while it is true. The constructors, the command setters and the
 * toggle handler keep this pairing and the Checked flag in step. CommandStateChanged is raised
 * after each toggle.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	/// <summary>
	/// A command object implementation of <see cref="AccessibleCommandObject"/> with a boolean value.
	/// </summary>
	public class AccessibleBoolCommandObject : AccessibleCommandObject
	{
		/// <summary>
		/// Starts false unless a constructor sets it, and afterwards only OnDoDefaultAction changes
		/// it.
		/// </summary>
		bool commandState;
		string trueCommand		= "Enable";
		string falseCommand		= "Disable";
		
		#region Constructors

		public AccessibleBoolCommandObject(string name) : base()
		{
			this.role			= AccessibleRole.CheckButton;
			this.name			= name;
			this.state			= AccessibleStates.Default | AccessibleStates.Invisible;
			this.defaultAction	= this.trueCommand;
		}

		public AccessibleBoolCommandObject(string name, bool initialValue) : this(name)
		{
			// When true, the default action becomes the false command and the state gains Checked;
			// otherwise the chained constructor's settings stand.
			this.commandState	= initialValue;
			if(commandState)
			{
				this.defaultAction	= falseCommand;
				this.state			= AccessibleStates.Checked | AccessibleStates.Invisible;
			}
		}

		public AccessibleBoolCommandObject(string name, string trueCommand, string falseCommand) : this(name)
		{
			this.trueCommand	= trueCommand;
			this.falseCommand	= falseCommand;
			// The chained constructor already set the default action from the field's initial
			// "Enable", so it is set again here.
			this.defaultAction	= this.trueCommand;
		}

		public AccessibleBoolCommandObject(string name, string trueCommand, string falseCommand, bool initialValue) : this(name, trueCommand, falseCommand)
		{
			this.commandState	= initialValue;
			if(commandState)
			{
				this.defaultAction	= this.falseCommand;
				this.state			= AccessibleStates.Checked | AccessibleStates.Invisible;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Static key under which the handlers for this event are stored in Events, shared by all
		/// instances.
		/// </summary>
		protected static readonly object EVENT_StateChanged = new object();

		public event EventHandler	CommandStateChanged
		{
			add		{ Events.AddHandler(EVENT_StateChanged, value);		}
			remove	{ Events.RemoveHandler(EVENT_StateChanged, value);	}
		}
		#endregion

		#region Properties

		public bool CommandState
		{
			get		{ return this.commandState;	}
		}

		public string TrueCommand
		{
			get		{ return this.trueCommand;			}
			set
			{
				// Null is stored as an empty string, and the default action is updated only if the
				// unchecked state is currently offering this command.
				if(value == null)
					value = "";

				if(value != trueCommand)
				{
					this.trueCommand = value;
					if(!commandState)
						this.DefaultAction_ = trueCommand;
				}
			}
		}
		public string FalseCommand
		{
			get		{ return this.falseCommand;			}
			set
			{
				if(value == null)
					value = "";

				if(value != falseCommand)
				{
					this.falseCommand = value;
					if(commandState)
						this.DefaultAction_ = falseCommand;
				}
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Picks the branch by comparing the default action with the true command, not by reading
		/// commandState; for example, with the action "Enable" the call sets the action to
		/// "Disable", adds Checked and sets the state to true.
		/// </summary>
		protected override void OnDoDefaultAction(EventHandledEventArgs e)
		{
			base.OnDoDefaultAction (e);

			// Toggle the accessible state
			if(this.defaultAction == this.trueCommand)
			{
				this.defaultAction	= this.falseCommand;
				this.state			= AccessibleStates.Checked | AccessibleStates.Invisible;
				this.commandState	= true;
			}
			else
			{
				this.defaultAction	= this.trueCommand;
				this.state			= AccessibleStates.Default | AccessibleStates.Invisible;
				this.commandState	= false;
			}

			// Raised after the fields change so handlers read the new CommandState.
			OnCommandStateChanged(EventArgs.Empty);
		}
		#endregion

		#region Event Firing Logic
		protected virtual void OnCommandStateChanged(EventArgs e)
		{
			EventHandler eh = Events[EVENT_StateChanged] as EventHandler;
			if(eh != null)
				eh(this, e);
		}
		#endregion
	}
}
