namespace QuaneVel
{
    internal sealed class PWVersion
    {
        public const string CVERSION = "6.3.0.29";
        public const string CPRODUCT = "QuaneVel";
        public const string CCOMPANY = "QuaneVel Consortium e.V.";
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
    }

}
