/*
 * Declares delegate types whose signatures mirror the overridable members of the Windows Forms
 * AccessibleObject, such as bounds, children, name, value, role, state, hit testing, navigation
 * and selection, so each piece of accessibility behavior can be supplied as a separate method.
 * StringRef is a mutable holder that lets a delegate hand back a second string.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	internal class AccessibleDelegates
	{
		public AccessibleDelegates()
		{

		}

		public delegate void DoDefaultAction();
		public delegate Rectangle GetBounds();
		public delegate AccessibleObject GetChild(int index);
		public delegate int GetChildCount();
		public delegate string GetDefaultAction();
		public delegate string GetDescription();
		public delegate AccessibleObject GetFocused();
		public delegate string GetHelp();
		/// <summary>
		/// The topic number is the return value, so the callee writes the help file name into the
		/// passed StringRef instead.
		/// </summary>
		public delegate int GetHelpTopic(StringRef fileName);
		public delegate string GetKeyboardShortcut();
		public delegate string GetName();
		public delegate AccessibleRole GetRole();
		public delegate AccessibleObject GetSelected();
		public delegate AccessibleStates GetState();
		public delegate string GetValue();
		public delegate AccessibleObject HitTest(int x, int y);
		public delegate AccessibleObject Navigate(AccessibleNavigation navdir);
		public delegate void Select(AccessibleSelection flags);
		public delegate void SetName(string value);
		public delegate void SetValue(string value);
	}

	public class StringRef
	{
		public string StringValue = string.Empty;

		public StringRef()
		{

		}
	}
}
