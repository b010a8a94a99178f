/*
 * Carries the index of the IP field that changed and its new value, both fixed by the constructor
 * and read-only afterwards.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls {
	public class IPFieldChangedEventArgs : EventArgs {
		int field;
		int value;

		public int Field 
		{
			get { return field; }
		}

		public int Value 
		{
			get { return value; }
		}

		public IPFieldChangedEventArgs(int field, int value) 
		{
			this.field = field;
			this.value = value;
		}
	}
}
