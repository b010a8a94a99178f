/*
 * Maps a bound value to the Then of the first SwitchConverterCase in Cases whose When matches it,
 * scanning in list order; cases are written as XAML content since Cases is the content property,
 * and conversion runs one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace PWDCWPF.Classes.ValueConverter
{
    /// <summary>
    /// Converter switching values.
    /// </summary>
    [ContentProperty("Cases")]
    public class SwitchConverter : IValueConverter
    {
        private List<SwitchConverterCase> _cases;

        public List<SwitchConverterCase> Cases
        {
            get { return _cases; }
            set { _cases = value; }
        }

        public SwitchConverter()
        {
            this._cases = new List<SwitchConverterCase>();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object returnvalue = null;

            if (value == null)
                throw new ArgumentNullException("value");

            if (_cases != null && _cases.Count > 0)
            {
                for (int i = 0; i < _cases.Count; i++)
                {
                    SwitchConverterCase Case = _cases[i];
                    // Only the last case can act as a fallback: if its When prints as an empty
                    // string, its Then is returned before matching. With cases A→1, B→2 and an
                    // empty last When→0, "c" yields 0.
                    if (i == _cases.Count - 1 && (Case.When).ToString() == "")
                    {
                        returnvalue = Case.Then;
                        break;
                    }

                    // ToUpper on both sides makes matching ignore letter case, so "b" matches a
                    // When of "B".
                    if (value == Case || value.ToString().ToUpper() == Case.When.ToString().ToUpper())
                    {
                        returnvalue = Case.Then;
                        break;
                    }
                }
            }

            // Stays null when Cases is empty or nothing matches.
            return returnvalue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
