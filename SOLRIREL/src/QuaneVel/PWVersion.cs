namespace QuaneVel
{
    internal static class PWVersion
    {
        /// <summary>
        /// Constant values are compiled into referencing assemblies, so changes need those rebuilt
        /// too.
        /// </summary>
        public const string CVERSION = "6.3.0.29";
        public const string CCOMPANY = "QuaneVel Consortium e.V.";
        public const string CPRODUCT = "QuaneVel";
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";

        /// <summary>
        /// Readonly rather than const because DateTime cannot be a constant.
        /// </summary>
        public static readonly System.DateTime CVERSIONDATE = new System.DateTime(2026, 7, 6);
    }
}
