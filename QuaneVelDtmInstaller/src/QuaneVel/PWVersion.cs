using System;

namespace QuaneVel
{
    /// <summary>
    /// Build version constants; the banner in Program repeats these values as literal text.
    /// </summary>
    internal static class PWVersion
    {
        public const string CVERSION   = "6.3.0.29";
        public const string CCOMPANY   = "QuaneVel Consortium e.V.";
        public const string CPRODUCT   = "QuaneVel";
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
    }
}
