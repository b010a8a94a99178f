/*
 * Maps a bound value to a member of enum T, chosen by the first case in Cases whose When matches
 * and named by that case's Then text. Subclasses only fix T, and conversion runs one way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace PWDCWPF.Classes.ValueConverter
{
    /// <summary>
    /// A switch converter that creates enums out of strings
    /// </summary>
    /// <typeparam name="T">enum to convert to</typeparam>
    [ContentProperty("Cases")]
    public abstract class SwitchToEnumConverter<T> : IValueConverter where T : struct, IConvertible
    {
        private List<SwitchConverterCase> _cases;

        public List<SwitchConverterCase> Cases
        {
            get { return _cases; }
            set { _cases = value; }
        }

        public SwitchToEnumConverter()
        {
            // The struct, IConvertible constraint still admits types such as int, so non-enum
            // types are rejected here when the converter is built.
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T must be an enumerated type");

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

                    // Matching ignores letter case, and unlike SwitchConverter there is no
                    // empty-When fallback.
                    if (value == Case || value.ToString().ToUpper() == Case.When.ToString().ToUpper())
                    {
                        // Parsing also ignores case, so a Then of "red" gives T.Red when T has
                        // that member; a Then naming no member throws ArgumentException.
                        returnvalue = (T)Enum.Parse(typeof(T), Case.Then.ToString(), true);
                        break;
                    }
                }
            }

            // Null, not a default enum value, when nothing matches.
            return returnvalue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
