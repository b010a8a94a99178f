/*
 * A DateTimeValue variant that writes its timestamp to XML without a zone offset, as a
 * 27-character pattern with seven fractional digits, and reads it back with the same pattern.
 * Reading first tries InvariantCulture and logs a warning on failure. It then retries with
 * CurrentCulture, and if that fails it reports through DbC.Fail and rethrows.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
namespace BrinoLin.BasicDataTypes
{
  [Serializable()]
  public class DateTimeUtcValue: DateTimeValue
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
    public DateTimeUtcValue() : base(DefaultValue) {}
    
    public DateTimeUtcValue(DateTime value)
      :base(value)
    {}
    
    public DateTimeUtcValue(string value, IFormatProvider formatProvider)
      :base(value, formatProvider)
    {}
    
    public DateTimeUtcValue(string value, IFormatProvider formatProvider, DateTimeStyles styles)
      :base(value, formatProvider, styles)
    {}
    public override void Serialize(XmlElement e)
    {
      e.InnerText = Value.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
    }

    public override object Deserialize(XmlElement e)
    {
      string value = e.InnerText;

      // The text is cut to the 27 characters the pattern covers, so a trailing offset such as
      // "+01:00", as DateTimeValue.Serialize writes, is dropped before ParseExact.
      if (value.Length > 27)
        value = value.Substring(0, 27);

      try
      {
        return new DateTimeUtcValue(DateTime.ParseExact(value, "yyyy-MM-ddTHH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture));
      }
      catch (Exception ex)
      {
        BrinoLin.Infrastructure.Logging.Log.Warn(this, "Exception during deserialize of DateTimeUtcValue with InvariantCulture. Try next format to save the day. Seapine 5803", ex);
      }

      try
      {
        return new DateTimeUtcValue(DateTime.ParseExact(value, "yyyy-MM-ddTHH:mm:ss.fffffff", System.Globalization.CultureInfo.CurrentCulture));
      }
      catch (Exception ex)
      {
        BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this, "Exception during deserialize of DateTimeUtcValue with CurrentCulture. I give up.", ex);
        // A bare throw rethrows the CurrentCulture parse exception after DbC.Fail has reported it.
        throw;
      }
    }

    public override object Clone()
    {
      return new DateTimeUtcValue(Value);
    }

    public static readonly DateTimeUtcValue DefaultInstance = new DateTimeUtcValue(DefaultValue);
  }
}
