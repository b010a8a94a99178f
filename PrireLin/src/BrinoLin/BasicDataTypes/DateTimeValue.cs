/*
 * Wraps a DateTime and writes it to XML as a fixed pattern with seven fractional digits followed
 * by the zone offset. Deserialize tries three readings in turn: the pattern with InvariantCulture,
 * the same pattern with CurrentCulture, then XmlConvert.ToDateTime in local mode. The first two
 * failures are logged as warnings. The last failure is reported through DbC.Fail and rethrown.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
namespace BrinoLin.BasicDataTypes
{
  [Serializable()]
  public class DateTimeValue: GenericNumericTypeBase<DateTime>
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
    public DateTimeValue() : base() {}
    
    public DateTimeValue(DateTime value)
      :base(value)
    {}
    
    public DateTimeValue(string value)
      :base(DateTime.Parse(value))
    {}
    
    public DateTimeValue(string value, IFormatProvider formatProvider)
      :base(DateTime.Parse(value, formatProvider))
    {}
    
    public DateTimeValue(string value, IFormatProvider formatProvider, DateTimeStyles styles)
      :base(DateTime.Parse(value, formatProvider, styles))
    {}
    
    public override void Serialize(XmlElement e)
    {
      e.InnerText = Value.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzzzzz", System.Globalization.CultureInfo.InvariantCulture);
    }

    public override object Deserialize(XmlElement e)
    {
      string text = e.InnerText;
      DateTime date;
      DateTime time;
      object result;
      try
      {
        // The first 27 characters hold the date and time without the offset. Parsing them alone
        // lets MinValue and MaxValue be returned exactly, rather than shifted by the offset-aware
        // parse. Text shorter than 27 characters makes Substring throw, and the catch moves on to
        // the next attempt.
        date = DateTime.ParseExact(text.Substring(0, 27), "yyyy-MM-ddTHH:mm:ss.fffffff", System.Globalization.CultureInfo.InvariantCulture);
        if (date == DateTime.MinValue)
        {
          result = new DateTimeValue(DateTime.MinValue);
        }
        else if (date == DateTime.MaxValue)
        {
          result = new DateTimeValue(DateTime.MaxValue);
        }
        else
          result = new DateTimeValue(DateTime.ParseExact(text, "yyyy-MM-ddTHH:mm:ss.fffffffzzzzzz", System.Globalization.CultureInfo.InvariantCulture));
        return result;
      }
      catch (Exception ex)
      {
        BrinoLin.Infrastructure.Logging.Log.Warn(this, "Exception during deserialize of DateTimeValue with InvariantCulture. Try next format to save the day. Seapine 5803", ex);
      }

      try
      {
        // This repeats the first attempt with CurrentCulture, including the MinValue and MaxValue
        // handling.
        time = DateTime.ParseExact(text.Substring(0, 27), "yyyy-MM-ddTHH:mm:ss.fffffff", System.Globalization.CultureInfo.CurrentCulture);
        if (time == DateTime.MinValue)
        {
          result = new DateTimeValue(DateTime.MinValue);
        }
        else if (time == DateTime.MaxValue)
        {
          result = new DateTimeValue(DateTime.MaxValue);
        }
        else
          result = new DateTimeValue(DateTime.ParseExact(text, "yyyy-MM-ddTHH:mm:ss.fffffffzzzzzz", System.Globalization.CultureInfo.CurrentCulture));
        return result;
      }
      catch (Exception ex)
      {
        BrinoLin.Infrastructure.Logging.Log.Warn(this, "Exception during deserialize of DateTimeValue with CurrentCulture. Try next format to save the day.", ex);
      }

      try
      {
        // This fallback reads the whole text as an XML Schema dateTime and converts it to local
        // time.
        result =  new DateTimeValue(XmlConvert.ToDateTime(e.InnerText, XmlDateTimeSerializationMode.Local));
      }
      catch (Exception ex)
      {
        BrinoLin.Infrastructure.DesignByContract.DbC.Fail(this, "Exception during default deserialize of DateTimeValue with XmlConvert.ToDateTime. I give up.", ex);
        throw;
      }

      return result;
    }

    public override object Clone()
    {
      return new DateTimeValue(Value);
    }
    
    /// <summary>
    /// Zero ticks equals DateTime.MinValue, so the default instance takes the MinValue branch when
    /// read back.
    /// </summary>
    protected static readonly DateTime DefaultValue = new DateTime(0); // create as long from .NET 1.1 compatibility
    public static readonly DateTimeValue DefaultInstance = new DateTimeValue(DefaultValue);
  }
}
