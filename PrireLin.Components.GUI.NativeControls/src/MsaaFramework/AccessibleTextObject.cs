namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// An accessible object that presents a named, read-only text (its value) to accessibility
	/// clients.
	/// </summary>
	public class AccessibleTextObject : CustomAccessibleObject
	{
		public AccessibleTextObject(string name, string value)
		{
			this.name = name;
			this.value = value;
			role = AccessibleRole.StaticText;
			state = AccessibleStates.ReadOnly;
		}
	}
}
