using System.Collections;
using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{
/// <summary>
/// this is the base of a menu entry
/// </summary>
[System.Serializable]
public abstract class MenuEntry:CustomHashDataServiceParameterBase
{
	/// <summary>
	/// Subclasses supply the hash data that distinguishes the kinds of entries.
	/// </summary>
	protected MenuEntry(){}
}

/// <summary>
/// holds a reference to a device function
/// </summary>
[System.Serializable]
public class FunctionReferenceMenuEntry:MenuEntry
{
	public readonly string InternalFunctionName;
	public readonly EUserCapabilities MinimumVisibleUserCapabilities;

	/// <summary>
	/// Defaults to the Simple capability level, so the entry is visible at that level.
	/// </summary>
	public FunctionReferenceMenuEntry(FunctionDescriptor function) :this(function,EUserCapabilities.Simple){}

	public FunctionReferenceMenuEntry(FunctionDescriptor function, EUserCapabilities minimumVisibleUserCapabilities)
	{
		// Only the function's internal name is kept, not the descriptor itself.
		InternalFunctionName = function.InternalName;
		MinimumVisibleUserCapabilities = minimumVisibleUserCapabilities;
	}

	protected override void OnGetHashData(ArrayList customHashFields)
	{
		customHashFields.Add(InternalFunctionName);
		customHashFields.Add(MinimumVisibleUserCapabilities);
	}
}

/// <summary>
/// just shows a separator
/// </summary>
[System.Serializable]
public sealed class SeparatorMenuEntry:MenuEntry
{
	protected override void OnGetHashData(ArrayList customHashFields)
	{
		// The type alone is the hash data, so all separators hash alike.
		customHashFields.Add(typeof(SeparatorMenuEntry));
	}
}
}
