namespace QuaneVel
{
    using System;


    /// <summary>
    /// Version and product constants of this assembly.
    /// </summary>
    static class PWVersion
    {
        public const string CVERSION = "6.3.0.29";
        public const string CCOMPANY = "QuaneVel Consortium e.V.";
        public const string CPRODUCT = "QuaneVel";
        public const string CCOPYRIGHT = "Copyright © " + CCOMPANY;
        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
    }
}
