using System;

namespace QuaneVel
{
    internal static class PWVersion
    {
        /// <summary>
        /// Current QuaneVel version
        /// </summary>
        public const string CVERSION = "6.3.0.29";

        /// <summary>
        /// Company
        /// </summary>
        public const string CCOMPANY = "QuaneVel Consortium e.V.";

        /// <summary>
        /// Product
        /// </summary>
        public const string CPRODUCT = "QuaneVel";

        /// <summary>
        /// Copyright
        /// </summary>
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";

        /// <summary>
        /// Version date
        /// </summary>
        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
    }
}
