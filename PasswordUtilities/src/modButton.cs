/*
 * Looks up a named, optionally indexed child control and returns it as a Button, or null.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;
using IxmeLix5;

namespace PasswordUtilities
{

	internal static class modButton
	{
		public static Button GetButtonObj(ref Control.ControlCollection ctrls, string name, long index = -1L)
		{
			Button ret;
			// Any exception, whether from the lookup or from the cast, is swallowed and yields
			// null.
			try
			{
				ret = (Button)clsControl.GetControl(ctrls, name, index);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ret = null;
				ProjectData.ClearProjectError();
			}
			return ret;
		}
	}
}
