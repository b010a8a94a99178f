using System;

namespace QuaneVel
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// PWVersion class for version and other copyright information.
  /// </summary>
  internal static class PWVersion
  {
    /// <summary>
    /// ! do not change
    /// </summary>
    public const string CVERSION = "6.3.0.29";
    /// <summary>
    /// ! do not change
    /// </summary>
    public const string CCOMPANY = "QuaneVel Consortium e.V.";
    /// <summary>
    /// ! do not change
    /// </summary>
    public const string CPRODUCT = "QuaneVel";
    /// <summary>
    /// ! do not change
    /// </summary>
    public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
    /// <summary>
    /// ! do not change
    /// </summary>
    public static readonly DateTime CVERSIONDATE = new DateTime(2026, 7, 6);
  }


}
