/*
 * Converts between byte-array values and string values for the filter framework using two sealed
 * filters, one decoding bytes as ASCII and the other as UTF-8. Forward decodes the bytes and
 * strips trailing NUL characters, so a fixed-size, zero-filled buffer yields just its text.
 * Reverse encodes the string again without adding a terminator or padding. Each instance override
 * first checks the runtime type of the incoming value with DbC.Require, then converts it; the
 * ASCII filter hands that work to its static typed overloads.
 */
using System;
using System.Text;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;


namespace PrireLin.Frameworks.DataObjects.Filters
{
    /// <summary>
    /// Interprets a byte array as a C compatible null-terminated ASCII String
    /// </summary>
    public sealed class ByteArrayToASCIIString : FilterBase
    {
        #region public

        override public CoDIAValue Forward(CoDIAValue value)
        {
            ByteArrayValue byteArrayValue = value as ByteArrayValue;
            // Any value that is not a ByteArrayValue, including null, fails here before
            // conversion.
            DbC.Require(this, byteArrayValue != null, "Forward: Input object type incorrect");

            return Forward(byteArrayValue);
        }

        override public CoDIAValue Reverse(CoDIAValue value)
        {
            StringValue stringValue = value as StringValue;
            DbC.Require(this, stringValue != null, "Reverse: Input object type incorrect");

            return Reverse(stringValue);
        }

        static public StringValue Forward(ByteArrayValue input)
        {
            // Only trailing NULs are removed: bytes 'A','B',0,0 give "AB", while a NUL between
            // characters stays in the string. ASCII decoding turns bytes above 0x7F into '?'.
            return new StringValue(Encoding.ASCII.GetString(input.Value).TrimEnd('\0'));
        }

        static public ByteArrayValue Reverse(StringValue input)
        {
            // The result holds one byte per character with no trailing NUL, so it is shorter than
            // the buffer it came from; characters outside ASCII become '?'.
            return new ByteArrayValue(Encoding.ASCII.GetBytes(input.Value), false);
        }

        override public Type InputType
        {
            get
            {
                return typeof(ByteArrayValue);
            }
        }

        override public Type OutputType
        {
            get
            {
                return typeof(StringValue);
            }
        }

        #endregion

    }    

    /// <summary>
    /// Interprets a byte array as a null-terminated UTF-8 String
    /// </summary>
    public sealed class ByteArrayToUnicodeString : FilterBase
    {
        #region public

        override public CoDIAValue Forward(CoDIAValue value)
        {
            ByteArrayValue byteArrayValue = value as ByteArrayValue;
            DbC.Require(this, byteArrayValue != null, "Forward: Input object type incorrect");

            // Same decoding and NUL trimming as the ASCII filter, but multi-byte UTF-8 sequences
            // become single characters.
            return new StringValue(Encoding.UTF8.GetString(byteArrayValue.Value).TrimEnd('\0'));
        }

        override public CoDIAValue Reverse(CoDIAValue value)
        {
            StringValue stringValue = value as StringValue;
            DbC.Require(this, stringValue != null, "Reverse: Input object type incorrect");

            // The byte count can exceed the character count; for example "é" encodes to two bytes.
            return new ByteArrayValue(Encoding.UTF8.GetBytes(stringValue.Value), false);
        }

        override public Type InputType
        {
            get
            {
                return typeof(ByteArrayValue);
            }
        }

        override public Type OutputType
        {
            get
            {
                return typeof(StringValue);
            }
        }

        #endregion

    }    
}
