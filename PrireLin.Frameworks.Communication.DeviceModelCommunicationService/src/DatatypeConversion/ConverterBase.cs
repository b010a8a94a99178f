/*
 * Provides the input checks the converters share. Failures are reported through DbC.Fail with a
 * message naming the actual and expected type, or the remaining and required length plus the whole
 * array's contents.
 */
using System;
using System.Text;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion
{
	/// <summary>
	/// Base class for the converters (contains some helper functions).
	/// </summary>
	public abstract class ConverterBase
	{
		/// <summary>
		/// The caller evaluates the type test itself (for example "val is I8Value"). A null val
		/// therefore makes it false, and the message shows "&lt;null&gt;".
		/// </summary>
		protected void CheckType(bool expression, CoDIAValue val, Type expectedType)
		{
			if (!expression)
			{
				DbC.Fail(this, "wrong input type: " + ((val != null) ? val.GetType().ToString() : "<null>") + ", expected " + expectedType);
			}
		}

		protected void CheckArrayLength(Array val, int startIndex, int requiredElements, string msg)
		{
			// The remaining count is Length minus startIndex. For example, length 5, start 3 and
			// required 4 gives 2 < 4, and the message reads "(2, expected 4)".
			if (val.Length - startIndex < requiredElements)
			{
				DbC.Fail(this, msg + " (" + (val.Length - startIndex) + ", expected " + requiredElements + "); array contents: " + Array2String(val));
			}
		}

		/// <summary>
		/// Joins every element with commas and no trailing comma, for example {1,2,3} becomes
		/// "1,2,3". The capacity is only an initial guess.
		/// </summary>
		private string Array2String(Array arr)
		{
			StringBuilder s = new StringBuilder(arr.Length * 2);
			for (int i = 0; i < arr.Length; i++)
			{
				s.Append(arr.GetValue(i).ToString());
				if (i + 1 < arr.Length)
				{
					s.Append(",");
				}
			}
			return s.ToString();
		}
	}
}
