namespace QuaneVel
{
	using System;

	/// <summary>
	/// Holds version and product constants for the assembly, kept in one place.
	/// </summary>
	static class PWVersion
	{
		public const string CVERSION = "6.3.0.29";
		public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
		public const string CCOMPANY = "QuaneVel Consortium e.V.";
		public const string CPRODUCT = "QuaneVel";
		public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
	}
}
