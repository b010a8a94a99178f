using System.ComponentModel;
using System.Xml;
using BrinoLin.BasicDataTypes;

namespace PrireLin.DataTypes
{
/// <summary>
/// A CoDIA compliant complex datatype for exchanging the current device's capabilities between HOST and FDT
/// </summary>
[System.Serializable]
public class CapabilitiesValue : GenericNumericTypeBase<ulong>
{
	/// <summary>
	/// Unlike the array types, the obsolete attribute here is only a warning, which lets this
	/// static field be initialised with it.
	/// </summary>
	public static readonly CapabilitiesValue DefaultInstance = new CapabilitiesValue();

	#region public construction

	/// <summary>
	/// Initializes a new instance of the <see cref="CapabilitiesValue"/> class (using a default value!).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
	public CapabilitiesValue()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CapabilitiesValue"/> class with a defined value.
	/// </summary>
	public CapabilitiesValue(ulong value) : base(value)
	{
	}

	#endregion

	/// <summary>
	/// Returns a new instance and does not modify the current one.
	/// </summary>
	public override object Deserialize(XmlElement e)
	{
		return new CapabilitiesValue(DeserializeInternal(e));
	}
}
}
