namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// Resource class of the Obtanor texts (resource namespace
	/// "PrireLin.Services.ProtocolSpecific.Obtanor.Strings"); the attributes name it with
	/// typeof(Obtanor.Strings). The text resources themselves are not in the repository, so every
	/// text falls back to the default text given with its key.
	/// </summary>
	internal class Strings
	{
	}
}
