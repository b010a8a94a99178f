using System;
namespace QuaneVel
{
	/// <summary>
	/// Assembly identity constants shared in one place for version and product attributes.
	/// </summary>
	static internal class PWVersion
	{
		public const string CVERSION = "6.3.0.29";
		public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
		public const string CCOMPANY = "QuaneVel Consortium e.V.";
		public const string CPRODUCT = "QuaneVel";
		public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
	}
}
