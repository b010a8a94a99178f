/*
 * Defines this library's exceptions: a base type, and a subclass that stores the current
 * enumFdtState and puts that state's name into its message.
 */
using PWFdt12BaseDtm.Classes.Fdt12;
using System;

namespace PWFdt12BaseDtm.Classes.Exceptions
{
	public class PWFdtException : Exception
	{
		public PWFdtException(string message) : base(message) { }
		public PWFdtException() { }
	}
	public class PWFdtExceptionInvalidFdtState : PWFdtException
	{
		public PWFdtExceptionInvalidFdtState(enumFdtState currentfdtstate) : base("Invalid FDT state: " + currentfdtstate.ToString())
		{
			CurrentFdtState = currentfdtstate;
		}
		public enumFdtState CurrentFdtState { get; private set; }
	}

}
