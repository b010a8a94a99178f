/*
 * Reversible value converters for the data object framework. Each sealed class derives from
 * FilterBase and pairs a Forward conversion with a Reverse one, and declares its source and target
 * types through InputType and OutputType. Forward and Reverse both first cast the incoming
 * CoDIAValue with as, then state through DbC.Require that the cast succeeded, so a wrong value
 * type is caught there rather than as a null dereference. The integer-to-double filters widen
 * exactly going forward and round back to the nearest integer going back. The two scalers multiply
 * forward and divide in reverse. The classes keep no state besides the readonly factors fixed at
 * construction.
 */
using System;
using System.Globalization;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.Filters
{
   /// <summary>
   /// Turns a one-byte ByteArrayValue into a signed 8-bit value and back; the byte's bits are
   /// reinterpreted, not range-checked.
   /// </summary>
   public sealed class ByteArrayToI8 : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         ByteArrayValue bb = value as ByteArrayValue;

         DbC.Require(this, bb != null, "Forward: Input object type incorrect");
         // Exactly one byte is accepted; an empty or longer array fails this precondition.
         DbC.Require(this, bb.Length==1, "Forward: Input bytearray size incorrect");

         // In an unchecked context the cast reinterprets the byte as two's complement, so 255
         // becomes -1 and 128 becomes -128.
         return new I8Value((sbyte)bb.Value[0]);
      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         I8Value b = value as I8Value;

         DbC.Require(this, b != null, "Reverse: Input object type incorrect");

         byte[] tmp = new byte[1];
         // Inverse of Forward: -1 is stored as 255, so a round trip gives back the original byte.
         tmp[0] = (byte)b.Value;
         return new ByteArrayValue(tmp, false);
      }

      public override Type InputType
      {
         get { return typeof(Byte[]); }
      }

      public override Type OutputType
      {
         get { return typeof(I8Value); }
      }
   }


   /// <summary>
   /// Multiplies by a fixed signed 8-bit factor going forward and divides by it going back.
   /// </summary>
   public sealed class I8Scaler : FilterBase
   {
      private readonly sbyte _scalingFactor;

      public I8Scaler(object scalingFactor)
      {
         // Only a boxed sbyte passes; a boxed int such as the literal 2 fails even though its
         // value fits.
         DbC.Require(this, scalingFactor is sbyte, "I8 Scaler argument is not byte");

         _scalingFactor = (sbyte)scalingFactor;
      }

      public override CoDIAValue Forward(CoDIAValue value)
      {
         I8Value b = value as I8Value;
         DbC.Require(this, b != null, "Forward: Input object type incorrect");
         // The product is computed as int and then narrowed; in an unchecked context 100 * 2 = 200
         // wraps to -56 instead of failing.
         return new I8Value((sbyte)(b.Value * _scalingFactor));
      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         I8Value b = value as I8Value;
         DbC.Require(this, b != null, "Reverse: Input object type incorrect");
         // Integer division truncates toward zero, so with factor 2 the value -7 becomes -3, and
         // Forward(Reverse(x)) equals x only when x is a multiple of the factor; a factor of 0
         // makes this line throw DivideByZeroException.
         return new I8Value((sbyte)(b.Value / _scalingFactor));
      }

      public override Type InputType
      {
         get { return typeof(I8Value); }
      }

      public override Type OutputType
      {
         get { return typeof(I8Value); }
      }
   }


   public sealed class FloatToDouble : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         FloatValue f = value as FloatValue;

         DbC.Require(this, f != null, "Forward: Input object type incorrect");
         Single t = f.Value;
         // NaN is the starting value, so a NaN input falls through every branch below and stays
         // NaN.
         Double d = Double.NaN;

         if (Single.IsPositiveInfinity(t))
            d = Double.PositiveInfinity;
         else if (Single.IsNegativeInfinity(t))
            d = Double.NegativeInfinity;
         else if (!Single.IsNaN(t))
            d = Double.Parse(t.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

         return new DoubleValue(d);
      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;

         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // Narrows to the nearest float; magnitudes beyond the Single range become infinity.
         Single s = System.Convert.ToSingle(d.Value);

         return new FloatValue(s);
      }

      public override Type InputType
      {
         get { return typeof(FloatValue); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }

   /// <summary>
   /// Forward widens exactly, since every UInt32 fits in a double; Reverse rounds and range-checks.
   /// </summary>
   public sealed class U32ToDouble : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         U32Value f = value as U32Value;

         DbC.Require(this, f != null, "Forward: Input object type incorrect");
         UInt32 t = f.Value;
         Double d = t;

         return new DoubleValue(d);

      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;

         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // Math.Round uses banker's rounding, so 2.5 gives 2 and 3.5 gives 4; a result below 0 or
         // above UInt32.MaxValue makes Convert throw OverflowException.
         UInt32 u = System.Convert.ToUInt32(Math.Round(d.Value));

         return new U32Value(u);
      }

      public override Type InputType
      {
         get { return typeof(U32Value); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }

   public sealed class I32ToDouble : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         I32Value f = value as I32Value;

         DbC.Require(this, f != null, "Forward: Input object type incorrect");
         Int32 t = f.Value;
         Double d = t;

         return new DoubleValue(d);

      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;

         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // Same pattern as U32ToDouble: -2.5 rounds to -2, and values outside the Int32 range
         // throw OverflowException.
         Int32 i = System.Convert.ToInt32(Math.Round(d.Value));

         return new I32Value(i);
      }

      public override Type InputType
      {
         get { return typeof(I32Value); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }

   public sealed class U16ToDouble : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         U16Value f = value as U16Value;

         DbC.Require(this, f != null, "Forward: Input object type incorrect");
         UInt16 t = f.Value;
         Double d = t;

         return new DoubleValue(d);

      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;

         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // Accepts 0 to 65535 after rounding, so 65535.4 gives 65535 while 65535.6 rounds to 65536
         // and overflows.
         UInt16 u = System.Convert.ToUInt16(Math.Round(d.Value));

         return new U16Value(u);
      }

      public override Type InputType
      {
         get { return typeof(U16Value); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }

   public sealed class I16ToDouble : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         I16Value f = value as I16Value;

         DbC.Require(this, f != null, "Forward: Input object type incorrect");
         Int16 t = f.Value;
         Double d = t;

         return new DoubleValue(d);

      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;

         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // The rounded result must lie within -32768 to 32767, or Convert throws
         // OverflowException.
         Int16 i = System.Convert.ToInt16(Math.Round(d.Value));

         return new I16Value(i);
      }

      public override Type InputType
      {
         get { return typeof(I16Value); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }
   public sealed class U8ToDouble : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         U8Value f = value as U8Value;

         DbC.Require(this, f != null, "Forward: Input object type incorrect");
         byte u8 = f.Value;
         Double d = u8;

         return new DoubleValue(d);

      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;

         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // Only 0 to 255 after rounding is accepted; -0.4 rounds to 0 and is kept, while 255.5
         // rounds to 256 and overflows.
         byte u = System.Convert.ToByte(Math.Round(d.Value));

         return new U8Value(u);
      }

      public override Type InputType
      {
         get { return typeof(U8Value); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }

   public sealed class I8ToDouble : FilterBase
   {
      public override CoDIAValue Forward(CoDIAValue value)
      {
         I8Value f = value as I8Value;

         DbC.Require(this, f != null, "Forward: Input object type incorrect");
         sbyte t = f.Value;
         Double d = t;

         return new DoubleValue(d);

      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;

         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // Unlike ByteArrayToI8, out-of-range values are not wrapped: 128 throws OverflowException
         // rather than becoming -128.
         sbyte i = System.Convert.ToSByte(Math.Round(d.Value));

         return new I8Value(i);
      }

      public override Type InputType
      {
         get { return typeof(I8Value); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }


   /// <summary>
   /// Scales a double by a fixed factor and rounds to a fixed number of decimal places in both
   /// directions, so a round trip can lose precision.
   /// </summary>
   public sealed class DoubleScaler : FilterBase
   {
      private readonly int _precision;
      private readonly double _scalingFactor;

      public DoubleScaler(object scalingFactor, object precision)
      {
         DbC.Require(this, scalingFactor is double, "Decimal Scaler argument is not double");
         // As in I8Scaler, the arguments must be boxed as exactly these types; a boxed int factor
         // or a long precision fails.
         DbC.Require(this, precision is int, "Precision argument is not int");

         _scalingFactor = (double)scalingFactor;
         _precision = (int)precision;
      }

      public override CoDIAValue Forward(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;
         DbC.Require(this, d != null, "Forward: Input object type incorrect");
         // Math.Round(double, int) accepts only 0 to 15 digits, so a precision outside that range
         // throws ArgumentOutOfRangeException on the first call rather than at construction; ties
         // go to the even digit.
         return new DoubleValue(Math.Round((d.Value * _scalingFactor), _precision));
      }

      public override CoDIAValue Reverse(CoDIAValue value)
      {
         DoubleValue d = value as DoubleValue;
         DbC.Require(this, d != null, "Reverse: Input object type incorrect");
         // With factor 3 and precision 0, Forward maps 1.4 to 4.2 and then 4, and Reverse maps 4
         // to 1.333 and then 1, so the original 1.4 is not recovered; a zero factor gives infinity
         // or NaN here, which rounding leaves unchanged.
         return new DoubleValue(Math.Round((d.Value / _scalingFactor), _precision));
      }

      public override Type InputType
      {
         get { return typeof(DoubleValue); }
      }

      public override Type OutputType
      {
         get { return typeof(DoubleValue); }
      }
   }
}
//= PrireLin.Frameworks.DataObjects.Filters ====================================
