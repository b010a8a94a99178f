using IxmeLix5;

namespace IxmeLix.WPF.Classes.Data
{
  /// ------------------------------------------------------------------------------
  /// <summary>
  /// NOT CATALOGUE specific
  /// </summary>
  /// ------------------------------------------------------------------------------

  public class clsColumnFilterItem
  {
    /// <summary>
    /// Diplay Text
    /// </summary>
    /// <param name="value">Display Text</param>
    /// <param name="comparevalue">is used to compare with filter item instead of Display Text</param>
    /// <param name="imagename">optional image</param>
    public clsColumnFilterItem(string value, object comparevalue = null, string imagename = "", object alternatecomparevalue = null)
    {
      // search for <empty>
      if (string.IsNullOrEmpty(value))
      {
        // A null or empty value is shown as "<Empty>", but CompareValue still gets the original
        // null or empty value when no compare value is passed.
        Value = "<Empty>";
      }
      else
      {
        Value = value;

      }
      // New items never filter; the caller has to turn UseAsFilter on before the item takes part
      // in a search.
      UseAsFilter = false;

      if (comparevalue == null)
      {
        // Without an explicit compare value the raw input is compared, not the display text.
        CompareValue = value;
      }
      else
      {
        CompareValue = comparevalue;
      }
      ImageName = imagename;

      AlternateCompareValue = alternatecomparevalue;
    }

    /// <summary>
    /// image name
    /// </summary>
    public string ImageName { get; private set; } 

    /// <summary>
    /// Value to display
    /// </summary>
    public string Value { get; private set;  }

    /// <summary>
    /// value to compare with data 
    /// </summary>
    public object CompareValue { get; private set; }

    /// <summary>
    /// for formatted text, e.g. time diff ago
    /// </summary>
    public object AlternateCompareValue { get; private set; }

    /// <summary>
    /// must be set true if intended to search
    /// </summary>
    public bool UseAsFilter { get; set;  }
  }



}
