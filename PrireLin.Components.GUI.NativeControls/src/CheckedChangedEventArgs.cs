/*
 * Event data that carries the index of an item whose checked state changed; the constructor stores
 * it in a public, writable field.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls
	{
	public class CheckedChangedEventArgs : EventArgs
		{
		#region Fields

		public int ChangedItemIndex;

		#endregion


		#region Constructors

		public CheckedChangedEventArgs(int changedItemIndex)
			{
			this.ChangedItemIndex=changedItemIndex;
			}

		#endregion
		}
	}
