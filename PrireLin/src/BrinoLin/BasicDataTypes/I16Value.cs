using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
/// <summary>
/// Class for a numeric 16bit signed value
/// </summary>
[System.Serializable]
public class I16Value : GenericNumericTypeBase<short>
{
	#region Properties

	/// <summary>
	/// The parameterless constructor is marked obsolete only as a warning, so this default instance
	/// can still be built with it.
	/// </summary>
	public static readonly I16Value DefaultInstance = new I16Value();

	#endregion

	#region public construction

	/// <summary>
	/// Initializes a new instance of the <see cref="I16Value"/> class (using a default value!).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
	public I16Value()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="I16Value"/> class with a defined value.
	/// </summary>
	public I16Value(short value) : base(value)
	{
	}

	#endregion

	/// <summary>
	/// Returns a new instance parsed from e; this instance is left unchanged.
	/// </summary>
	public override object Deserialize(XmlElement e)
	{
		return new I16Value(DeserializeInternal(e));
	}
}
}
