using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.BasicDataTypes
{
/// <summary>
/// Base class for all numeric primitive data type value classes.
/// This is mainly used to automatically implement clone() and comparing.
/// </summary>
[Serializable]
public abstract class GenericPrimitiveArrayTypeBase<T> : GenericArrayTypeBase<T> where T: struct
{
	#region public construction
	
	/// <summary>
	/// Initializes a new instance of the <see cref="GenericPrimitiveArrayTypeBase{T}"/> class (using a default value!)
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!",
		true)]
	protected GenericPrimitiveArrayTypeBase() : base(DefaultValue)
	{
		// use static non-public value and do not create a new array
	}

	/// <summary>
	/// The range is copied, so later changes to the caller's array do not affect this value.
	/// </summary>
	protected GenericPrimitiveArrayTypeBase(T[] value, int offset, int length) : 
		base(GetRange(value, offset, length))
	{
	}

	// The subclasses wrap a whole array, either the caller's own or a copy of it.
	protected GenericPrimitiveArrayTypeBase(T[] value, bool cloneValue) :
		base(cloneValue ? GetRange(value, 0, value.Length) : value)
	{
	}
	#endregion

	#region Indexers
	public T this[int index]
	{
		get { return Value[index]; }
	}
	#endregion

	#region public methods

	/// <summary>
	/// Both indices are inclusive, so for example (2, 4) returns three elements.
	/// </summary>
	public T[] GetRange(int minIndex, int maxIndex)
	{
		DbC.Require(this, maxIndex >= minIndex, "MaxIndex must be greater or equal MinIndex");

		T[] result = new T[maxIndex - minIndex + 1];

		Array.Copy(Value, minIndex, result, 0, result.Length);

		return result;
	}

	/// <summary>
	/// Unlike GetRange, this checks nothing itself; a negative length or an out-of-range index
	/// makes the array allocation or Array.Copy throw.
	/// </summary>
	public T[] GetRangeL(int minIndex, int length)
	{
		T[] result = new T[length];

		
		Array.Copy(Value, minIndex, result, 0, result.Length);
		return result;
	}


	#endregion

	#region protected methods

	/// <summary>
	/// Writes one "Entry" child per element, using the invariant culture.
	/// </summary>
	protected void SerializeInternal(XmlElement e)
	{
		foreach (T value in Value)
		{
			XmlElement childElement = e.OwnerDocument.CreateElement("Entry");
			childElement.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
			e.AppendChild(childElement);
		}
	}

	protected T[] DeserializeInternal(XmlElement e)
	{
		
		// This matches "Entry" elements at any depth below e, not only direct children.
		XmlNodeList childElements = e.GetElementsByTagName("Entry");
		
		int size = childElements.Count;

		T[] values = new T[size];

		for (int i = 0; i < size; i++)
		{
			// Convert to defined basic datatype
			values[i] = (T)Convert.ChangeType(childElements[i].InnerText, typeof(T), CultureInfo.InvariantCulture);
		}
		
		return values;
	}


	#endregion
	//--- static  ------------------ ------------------ ------------------

	/// <summary>
	/// gets a copy of a given value
	/// </summary>
	public static T[] GetRange(T[] array, int offset, int length)
	{
		DbC.RequireParameterNotNull(typeof (GenericPrimitiveArrayTypeBase<T>), array);
		DbC.Require(typeof (GenericPrimitiveArrayTypeBase<T>), offset >= 0, "'offset' must not be negative");
		DbC.Require(typeof (GenericPrimitiveArrayTypeBase<T>), length >= 0, "'length' must not be negative");
		// For example, offset 2 and length 3 need an array length of at least 5.
		DbC.Require(typeof (GenericPrimitiveArrayTypeBase<T>), offset + length <= array.Length,
		            "Requested range is located outside passed array bounds!");
		T[] result = new T[length];

		if (length > 0)
			Array.Copy(array, offset, result, 0, length);

		return result;
	}

	/// <summary>
	/// does a shallow clone of the given array
	/// </summary>
	public static T[] GetShallowCopy(T[] array)
	{
		// A null array throws here because no argument check is made.
		T[] res = new T[array.Length];

		array.CopyTo(res, 0);
		return res;
	}

	#region protected members

	/// <summary>
	/// One shared empty array, so every default instance references the same array.
	/// </summary>
	public readonly static T[] DefaultValue = new T[] { };
	
	public T[] ClonedValue
	{
		get { return GetShallowCopy(Value); }
	}
	#endregion
}
}
