/*
 * Holds the data type names as string constants. String equality with == is case-sensitive, so
 * values must match mixed-case spellings such as bitEnumerator exactly. Because the values are
 * const, they are compiled into callers, which must be rebuilt when one changes.
 */
using System;

namespace PrireLin.Services.Extensions.Fdt.Helper {
  public static class FdtDataTypes {
    public const String Byte = "byte";
    public const String Float = "float";
    public const String Double = "double";
    public const String Int = "int";
    public const String Unsigned = "unsigned";
    public const String Enumerator = "enumerator";
    public const String BitEnumerator = "bitEnumerator";
    public const String Index = "index";
    public const String Ascii = "ascii";
    public const String PackedAscii = "packedAscii";
    public const String Password = "password";
    public const String BitString = "bitString";
    public const String HexString = "hexString";
    public const String Date = "date";
    public const String DateAndTime = "dateAndTime";
    public const String Duration = "duration";
    public const String Binary = "binary";
    public const String Structured = "structured";
    public const String DtmSpecific = "dtmSpecific";
  }
}
