using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// A simple stack of strings (the framework core has a fuller one that this library does not
	/// reference): <see cref="ToArray"/> gives the strings bottom first, i.e. in the order they
	/// were pushed.
	/// </summary>
	internal class StringStack
	{
		private List<string> items = new List<string>();

		public int Count
		{
			get { return items.Count; }
		}

		public void Push(string stringItem)
		{
			items.Add(stringItem);
		}

		public string[] ToArray()
		{
			return items.ToArray();
		}
	}
}
