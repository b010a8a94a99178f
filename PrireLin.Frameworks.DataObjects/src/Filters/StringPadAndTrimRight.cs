using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Filters
{

  /// <summary>
  /// Trims a too long string to the desired size and enlarges (pads) a too small 
  /// string.
  /// </summary>
  public sealed class StringPadAndTrimRight : StringPaddingFilterBase
  {

    /// <summary>
    /// <seealso cref="StringPaddingFilterBase(object)"/>
    /// </summary>
    public StringPadAndTrimRight (object fittedSize)
      : base (fittedSize)
    {
    }

    /// <summary>
    /// <seealso cref="StringPaddingFilterBase(object,object)"/>
    /// </summary>
    public StringPadAndTrimRight (object fittedSize, object paddingChar)
      : base (fittedSize, paddingChar)
    {
    }

    /// <summary>
    /// <seealso cref="DataValueTransformationFilter.Forward"/>
    /// </summary>
    public override CoDIAValue Forward (CoDIAValue value)
    {
      // Trailing pad characters are removed first, so a value of exactly the fixed size is only
      // cut if it still has real content past that size.
      StringValue stringValue = value as StringValue;
      DbC.Require (this, stringValue != null, "Forward: Input object type incorrect");
      String trimmed = stringValue.Value.TrimEnd (_paddingChar);
      // A value that is too long is cut silently. For example, "ABCDEFG" with size 4 becomes
      // "ABCD" and no error is raised.
      if (trimmed.Length > _paddedSize)
        trimmed = trimmed.Substring (0, _paddedSize);
      return new StringValue (trimmed);
    }

    /// <summary>
    /// <seealso cref="DataValueTransformationFilter.Reverse"/>
    /// </summary>
    public override CoDIAValue Reverse (CoDIAValue value)
    {
      // Reverse always yields exactly _paddedSize characters: longer input is truncated, shorter
      // input is padded, and equal input is copied unchanged.
      StringValue stringvalue = value as StringValue;
      DbC.Require (this, stringvalue != null, "Forward: Input object type incorrect");
      if (stringvalue.Value.Length > _paddedSize)
        return new StringValue (stringvalue.Value.Substring (0, _paddedSize));
      if (stringvalue.Value.Length < _paddedSize)
        return new StringValue (stringvalue.Value.PadRight (_paddedSize, _paddingChar));
      return new StringValue (stringvalue.Value);
    }

  } // end StringPadAndTrimRight

} // end namespace PrireLin.Frameworks.DataObjects.Filters
