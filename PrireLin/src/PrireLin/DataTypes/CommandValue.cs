/*
 * Wraps a Command as a generic data value; state, arguments and readiness are read through from
 * the wrapped Command.
 */
using System;
using System.ComponentModel;

using BrinoLin.BasicDataTypes;
using PrireLin.Infrastructure.CoRoutineStatemachine;


namespace PrireLin.DataTypes {
	/// <summary>
	/// Represents a command (eg. File Fetch, File Store) as data value.
	/// </summary>
	[Serializable]
	public sealed class CommandValue : GenericValueBase<Command> {
		[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CommandValue()
			: this(DefaultValue, new String[0]) { }

		/// <summary>
		/// The Command is built here, so a null argument array becomes an empty one.
		/// </summary>
		public CommandValue(ECommandState state, params String[] arguments)
			: this(new Command(state, arguments)) { }

		public CommandValue(Command initial)
			: base(initial) { }

		public ECommandState State {
			get { return Value.State; }
		}

		public String Argument {
			get { return Value.Argument; }
		}

		public String[] Arguments {
			get { return Value.Arguments; }
		}

		public bool IsReady {
			get { return Value.IsReady; }
		}

		public override Object Clone() {
			return new CommandValue(CloneInternal());
		}

		/// <summary>
		/// The default instance holds an Inactive command with no arguments, so its IsReady is
		/// true. By contrast, new Command() starts in Start.
		/// </summary>
		private const ECommandState DefaultValue = ECommandState.Inactive;
		public static readonly CommandValue DefaultInstance = new CommandValue(DefaultValue, new String[0]);
	}
}
