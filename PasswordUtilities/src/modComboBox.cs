/*
 * Combo box helpers that store clsComboItem entries, each pairing display data with a numeric Id,
 * and map between Ids and list positions.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PasswordUtilities
{

	internal static class modComboBox
	{

		public static void AddComboItem(ref ComboBox cmb, ref string data, ref long item)
		{
			cmb.Items.Add(new clsComboItem(data, item));
		}

		/// <summary>
		/// Every item must be a clsComboItem, or the cast throws. For example, with Ids 5, 7 and 9,
		/// a value of 7 returns 1. A value of 8 returns defindex, which is also selected when
		/// setflag is set and the list is not empty.
		/// </summary>
		public static long SetComboItemData(ref ComboBox cmb, ref long value, [Optional][DefaultParameterValue(0L)] ref long defindex, [Optional][DefaultParameterValue(true)] ref bool setflag)
		{
			long ret = defindex;
			{
				var withBlock = cmb;
				long loopTo = checked(withBlock.Items.Count - 1L);
				for (long i = 0L, loopTo1 = loopTo; i <= loopTo1; i++)
				{
					if (((clsComboItem)withBlock.Items[(int)i]).Id == value)
					{
						ret = i;
						break;
					}
				}
			}
			if (setflag)
			{
				if (cmb.Items.Count > 0)
				{
					cmb.SelectedIndex = (int)ret;
				}
			}
			return ret;
		}

		public static long GetComboItemData(ref ComboBox cmb)
		{
			long ret;
			// With nothing selected, the null cast makes .Id throw, so the result is -1.
			try
			{
				ret = ((clsComboItem)cmb.SelectedItem).Id;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ret = -1L;
				ProjectData.ClearProjectError();
			}
			return ret;
		}
	}
}
