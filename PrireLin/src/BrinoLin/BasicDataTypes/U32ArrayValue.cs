using System.ComponentModel;
using System.Xml;

namespace BrinoLin.BasicDataTypes
{
/// <summary>
/// Class for an array of unsigned 32bit values
/// </summary>
[System.Serializable]
public class U32ArrayValue : GenericPrimitiveArrayTypeBase<uint>, IPersistenceSerializer
{
	#region Properties

	/// <summary>
	/// Built from the shared empty array, so all default instances share storage.
	/// </summary>
	public static readonly U32ArrayValue DefaultInstance = new U32ArrayValue(DefaultValue);

	#endregion

	#region public construction

	/// <summary>
	/// Initializes a new instance of the <see cref="U32ArrayValue"/> class (using a default value!).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
	public U32ArrayValue()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="U32ArrayValue"/> class with defined values.
	/// </summary>
	public U32ArrayValue(uint[] values) : base(values, 0, values.Length)
	{
	}

	#endregion

	public void Serialize(XmlElement e)
	{
		SerializeInternal(e);
	}

	public object Deserialize(XmlElement e)
	{
		// Returns a new instance; this instance is left unchanged.
		return new U32ArrayValue(DeserializeInternal(e));
	}

	public override object Clone()
	{
		return new U32ArrayValue((uint[])Value.Clone());
	}
}
}
