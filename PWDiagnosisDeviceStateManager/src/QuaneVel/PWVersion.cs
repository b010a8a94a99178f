using System;
namespace QuaneVel
{
	/// <summary>
	/// Product identity constants embedded in the assembly.
	/// </summary>
	internal static class PWVersion
	{
		public const string CVERSION = "6.3.0.29";
		public const string CCOMPANY = "QuaneVel Consortium e.V.";
		public const string CPRODUCT = "QuaneVel";
		public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
		public static readonly DateTime CVERSIONDATE = new DateTime(2026, 07, 06);
	}
}
