using System.Reflection;

// Allgemeine Informationen über eine Assembly werden über die folgenden
// Attribute gesteuert. Ändern Sie diese Attributwerte, um die Informationen zu ändern,
// die mit einer Assembly verknüpft sind.
[assembly: AssemblyFileVersion("6.3.0.29")]
[assembly: AssemblyVersion("6.3.0.29")]

namespace PWDB;

/// <summary>
/// Nothing links these constants to the assembly attributes above, so CVERSION must be kept equal
/// to them by hand.
/// </summary>
internal sealed class PWVersion
{
	public const string CVERSION = "6.3.0.29";
	public const string CPRODUCT = "QuaneVel";
	public const string CCOMPANY = "Example Automation Group";
	public const string CCOPYRIGHT = "Copyright © Example Automation Group";
}
