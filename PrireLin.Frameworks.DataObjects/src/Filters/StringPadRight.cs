using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Filters
{

  /// <summary>
  /// Ragefull padding on the right of a string - 
  /// enlarges too small strings and throws exception for too big ones in all 
  /// directions.
  /// </summary>
  public sealed class StringPadRight : StringPaddingFilterBase
  {

    /// <summary>
    /// <seealso cref="StringPaddingFilterBase(object)"/>
    /// </summary>
    public StringPadRight (object paddedSize)
      : base (paddedSize)
    {
    }

    /// <summary>
    /// <seealso cref="StringPaddingFilterBase(object,object)"/>
    /// </summary>
    public StringPadRight (object paddedSize, object paddingChar)
      : base (paddedSize, paddingChar)
    {
    }

    /// <summary>
    /// <seealso cref="DataValueTransformationFilter.Forward"/>
    /// </summary>
    public override CoDIAValue Forward (CoDIAValue value)
    {
      // Forward strips the padding that Reverse adds. Any other trailing padding characters are
      // removed along with it, so "AB" with pad char '0' comes back as "AB", but "A00" read from
      // the device also becomes "A".
      StringValue stringValue = value as StringValue;
      DbC.Require (this, stringValue != null, "Forward: Input object type incorrect");
      String trimmed = stringValue.Value.TrimEnd (_paddingChar);
      // Unlike StringPadAndTrimRight, a value that is still longer than the fixed size after
      // trimming is not cut. It fails the contract instead.
      DbC.Ensure (this, trimmed.Length <= _paddedSize, "String too long after trimming");
      return new StringValue (trimmed);
    }

    /// <summary>
    /// <seealso cref="DataValueTransformationFilter.Reverse"/>
    /// </summary>
    public override CoDIAValue Reverse (CoDIAValue value)
    {
      // Reverse pads to exactly _paddedSize. For example, "AB" with size 5 and pad char ' '
      // becomes "AB   ".
      StringValue stringvalue = value as StringValue;
      DbC.Require (this, stringvalue != null, "Forward: Input object type incorrect");
      // An input longer than the fixed size is rejected rather than truncated, so a stored value
      // never exceeds _paddedSize.
      DbC.Require (this, stringvalue.Value.Length <= _paddedSize, "String too long");
      return new StringValue (stringvalue.Value.PadRight (_paddedSize, _paddingChar));
    }

  } // End StringPadRight

} // end namespace PrireLin.Frameworks.DataObjects.Filters
