namespace PrireLin.Services.FF
{
	/// <summary>
	/// Resource class of the FF texts (resource namespace "PrireLin.Services.FF.Strings"); the
	/// attributes name it with typeof(Strings). The text resources themselves are not in the
	/// repository, so every text falls back to the default text given with its key.
	/// </summary>
	internal class Strings
	{
	}
}
