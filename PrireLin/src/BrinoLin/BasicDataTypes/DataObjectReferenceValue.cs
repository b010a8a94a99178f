/*
 * Models a data-object name as a list of string segments on top of GenericListValueBase<string>. A
 * dotted string is split on '.' into segments, and an existing reference can be extended with
 * further segments through Merge. ToString joins the segments back with '.'. Append and Clone each
 * return a new instance and leave this one unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrinoLin.Infrastructure.DesignByContract;
namespace BrinoLin.BasicDataTypes
{
  /// <summary>
  /// Represents the name of a data object composed of several strings separated by '.'
  /// </summary>
  [Serializable()]
  public class DataObjectReferenceValue : GenericListValueBase<string>
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
    public DataObjectReferenceValue() : base() {}

    public DataObjectReferenceValue(string dataObjectName)
      :base(Split(dataObjectName))
    {
    }

    private static string[] Split(string dataObjectName)
    {
      DbC.RequireParameterNotNull(typeof(DataObjectReferenceValue), dataObjectName);

      // An empty name returns the base's DefaultValue, instead of the single empty segment that
      // String.Split would produce for "".
      if (dataObjectName.Length == 0)
        return DefaultValue;

      // For example, "Plant.Line.Motor" gives three segments, and "a..b" keeps an empty middle
      // segment.
      return dataObjectName.Split('.');
    }

    public DataObjectReferenceValue(IList<string> dataObjectName)
      :base(dataObjectName)
    {
    }

    public DataObjectReferenceValue(DataObjectReferenceValue value, IList<String> dataObjectName)
      :base(Merge(value, dataObjectName))
    {
    }

    public DataObjectReferenceValue(DataObjectReferenceValue value, string dataObjectName)
      : this(value, new string[]{ dataObjectName })
    {
    }

    /// <summary>
    /// The segments of value come first, then the new ones, so "A.B" merged with {"C"} gives A, B,
    /// C.
    /// </summary>
    private static IList<string> Merge(DataObjectReferenceValue value, IList<string> dataObjectName)
    {
      DbC.RequireParameterNotNull(typeof(DataObjectReferenceValue), value);
      DbC.RequireParameterNotNull(typeof(DataObjectReferenceValue), dataObjectName);
      List<string> result = new List<string>();
      result.AddRange(value.Value);
      result.AddRange(dataObjectName);
      return result.ToArray();
    }

    public override string ToString()
    {
      return String.Join(".", Value);
    }

    public String this[int position]
    {
      get { return Value[position]; }
    }

    public override object Clone()
    {
      return new DataObjectReferenceValue(CloneInternal());
    }
    
    /// <summary>
    /// For example, a reference reading "A.B" with Append("C", "D") yields a new reference that
    /// reads "A.B.C.D".
    /// </summary>
    public DataObjectReferenceValue Append(params string[] suffixes)
    {
      return new DataObjectReferenceValue(this, suffixes);
    }
    
    /// <summary>
    /// Built with the parameterless constructor, whose Obsolete attribute only warns here, so this
    /// use still compiles.
    /// </summary>
    public static readonly DataObjectReferenceValue DefaultInstance = new DataObjectReferenceValue();
  }
}
