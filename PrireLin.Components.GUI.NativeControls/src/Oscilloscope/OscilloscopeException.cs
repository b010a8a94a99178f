/*
 * Defines the exception type for oscilloscope errors, with the three usual constructors passing
 * message and inner exception to ApplicationException.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope {

	public class OscilloscopeException : ApplicationException {
		public OscilloscopeException() {
		}

		public OscilloscopeException(string message) : base(message) {
		}

		public OscilloscopeException(string message, Exception inner) : base(message, inner) {
		}
	}
}
