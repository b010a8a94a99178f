/*
 * Immutable command record holding a state and an argument list. The constructors default the
 * state to Start and turn a null argument array into an empty one, so Arguments is never null.
 * IsReady is true in four end states, and the hash data hold the arguments in order followed by
 * the state.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Infrastructure.CoRoutineStatemachine;

namespace PrireLin.DataTypes {
	/// <summary>
	/// Represents a command (eg. File Fetch, File Store).
	/// </summary>
	[Serializable]
	public sealed class Command : CustomHashDataServiceParameterBase, ICloneable {
		private readonly ECommandState _state;
		private readonly String[] _arguments;

		public Command()
			: this(ECommandState.Start, null) { }

		public Command(params String[] arguments)
			: this(ECommandState.Start, arguments) { }

		public Command(ECommandState state, params String[] arguments) {
			if (arguments == null) 
				arguments = new string[0];

			_state = state;
			_arguments = arguments;
		}

		public ECommandState State {
			get { return _state; }
		}

		public String Argument {
			get {
				// Returns the first entry, or null when there are no arguments; for example, new
				// Command() gives null.
				if (this._arguments.Length > 0)
					return _arguments[0];
				else
					return null;
			}
		}

		public String[] Arguments {
			get { return _arguments; }
		}

		public bool IsReady {
			get {
				return (_state == ECommandState.Inactive)
					|| (_state == ECommandState.Error)
					|| (_state == ECommandState.Canceled)
					|| (_state == ECommandState.Success);
			}
		}

		protected override void OnGetHashData(ArrayList customHashFields) {
			customHashFields.AddRange(_arguments);
			customHashFields.Add(_state);
		}

		#region Override

		public override string ToString() {
			return
				"State: " + _state + "; " +
				"Arguments: " + String.Join(", ", _arguments);
		}

		#endregion

		#region Implementation of ICloneable

		public object Clone() {
			// The clone is shallow and shares the same arguments array.
			return MemberwiseClone();
		}

		#endregion
	}
}
