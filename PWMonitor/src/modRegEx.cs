/*
 * Both methods compile a new Regex on every call and turn any exception into false.
 */
using Microsoft.VisualBasic;
using System;

namespace PWMonitor
{
	internal static class modRegEx
	{

		public static bool IsValidRegExPattern(string pattern)
		{
			try
			{
				var tmpReg = new System.Text.RegularExpressions.Regex(pattern);
				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		public static bool IsRegExMatch(string pattern, string input)
		{
			try
			{
				var tmpReg = new System.Text.RegularExpressions.Regex(pattern);
				return tmpReg.IsMatch(input);
			}
			catch (Exception ex)
			{
				// An invalid pattern and a null input both end here, so false does not separate an
				// error from a non-match.
				return false;
			}
		}
	}
}
