namespace QuaneVel {
    using System;

    /// <summary>
    /// Komplette Versionsinformation der QuaneVel
    /// </summary>
    internal static class PWVersion {
        /// <summary>
        /// Version string in four-part major.minor.build.revision form.
        /// </summary>
        public const string CVERSION = "6.3.0.29";
        public const string CCOMPANY = "QuaneVel Consortium e.V.";
        public const string CPRODUCT = "QuaneVel";
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
        /// <summary>
        /// Release date of this version, kept alongside CVERSION.
        /// </summary>
        public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
    }
}
