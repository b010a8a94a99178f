/*
 * Helpers for reading a machine property through WMI and for turning bytes into hexadecimal text.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID;
using System;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace PasswordUtilities
{
	internal static class modEncryption
	{

		public const int CUSERID_ADMINISTRATOR = 4;

		/// <summary>
		/// Walks the instances of wmiClass and returns the first non-empty value of wmiProperty. If
		/// the class cannot be queried, or no instance has a usable value, the result is the empty
		/// string.
		/// </summary>
		private static string Identifier(string wmiClass, string wmiProperty)
		{
			string result = "";
			try
			{
				var mc = new System.Management.ManagementClass(wmiClass);
				var objCol = mc.GetInstances();
				foreach (System.Management.ManagementBaseObject objMO in objCol)
				{
					try
					{
						result = objMO[wmiProperty].ToString();
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						ProjectData.ClearProjectError();
					}
					if (Operators.CompareString(result, "", false) != 0)
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return result;
		}

		/// <summary>
		/// Each byte becomes two uppercase hex digits. For example, {0x0A, 0xFF} gives "0AFF", and
		/// an empty array gives "".
		/// </summary>
		private static string ByteArrayToString(byte[] inputArray)
		{
			var output = new StringBuilder("");
			for (int i = 0, loopTo = checked(inputArray.Length - 1); i <= loopTo; Interlocked.Increment(ref i))
				output.Append(inputArray[i].ToString("X2"));
			string result = output.ToString();
			return result;
		}

	}
}
