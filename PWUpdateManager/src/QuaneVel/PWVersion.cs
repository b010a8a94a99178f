using System;

namespace QuaneVel
{
    static internal class PWVersion
    {
        public const string CVERSION = "6.3.0.29";

        public const string CCOMPANY = "QuaneVel Consortium e.V.";

        public const string CPRODUCT = "QuaneVel";

        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";

        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
    }
}
