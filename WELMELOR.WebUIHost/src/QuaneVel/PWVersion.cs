using System;

namespace QuaneVel
{
    internal static class PWVersion
    {
        public const string CVERSION       = "6.3.0.29";
        public const string CCOMPANY       = "QuaneVel Consortium e.V.";
        public const string CPRODUCT       = "QuaneVel";
        public const string CCOPYRIGHT     = "Copyright © QuaneVel Consortium e.V.";
        /// <summary>
        /// DateTime cannot be a const, so this value is static readonly.
        /// </summary>
        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
    }
}
