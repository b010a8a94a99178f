using System;
[assembly: global::System.Reflection.AssemblyFileVersionAttribute("6.3.0.29")]
[assembly: global::System.Reflection.AssemblyTitleAttribute("QuaneVel")]
[assembly: global::System.Reflection.AssemblyCompanyAttribute("QuaneVel")]
[assembly: global::System.Reflection.AssemblyProductAttribute("QuaneVel")]
[assembly: global::System.Reflection.AssemblyCopyrightAttribute("Copyright © QuaneVel Consortium e.V.")]
[assembly: global::System.Reflection.AssemblyVersionAttribute("6.3.0.29")]
namespace QuaneVel
{
	internal static class PWVersion
	{
		/// <summary>
		/// QuaneVel version 
		/// </summary>
		public const string CVERSION = "6.3.0.29";

		/// <summary>
		/// QuaneVel company
		/// </summary>
		public const string CCOMPANY = "QuaneVel Consortium e.V.";

		/// <summary>
		/// QuaneVel product
		/// </summary>
		public const string CPRODUCT = "QuaneVel";

		/// <summary>
		/// QuaneVel copyright
		/// </summary>
		public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";

		/// <summary>
		/// Version date
		/// </summary>
		public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
	}
}
