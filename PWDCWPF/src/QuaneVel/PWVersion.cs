namespace QuaneVel
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>define PW version, copyright header and date</summary>
    internal static class PWVersion
    {
        /// <summary> The QuaneVel version </summary>
        /// Format ShortHand.Major.Minor.Build
        public const string CVERSION = "6.3.0.29";

        /// <summary> The company </summary>
        public const string CCOMPANY = "QuaneVel Consortium e.V.";

        /// <summary> The product name </summary>
        public const string CPRODUCT = "QuaneVel";

        /// <summary> The copyright</summary>
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
         
        /// <summary> The version date (Build date is overwritten with SVN Date) </summary>
        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 07, 06);        
    }
}
