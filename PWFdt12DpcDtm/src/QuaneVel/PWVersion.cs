using System;
using QuaneVel;

namespace QuaneVel
{
  internal static class PWVersion
  {
    /// <summary>
    /// Readonly rather than const, because a C# constant cannot be a DateTime.
    /// </summary>
    public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
    public const string CVERSION = "6.3.0.29";
    public const string CCOMPANY = "QuaneVel Consortium e.V.";
    public const string CPRODUCT = "QuaneVel";
    public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
  }
}
