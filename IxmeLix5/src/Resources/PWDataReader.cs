/*
 * Loads an XML document from the stream once, in the constructor, and keeps the text of each item
 * element under the root, keyed by its name attribute. Every GetValue overload ends in the one
 * that takes a default. That overload looks the name up and converts the text with FromText.
 * FromText turns each conversion failure it handles into FormatException, so GetValue only has to
 * catch that one type and fall back to the default. Dispose closes the stream only when the
 * constructor was told to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace IxmeLix5.Resources
{
    /// <summary>
    /// Reads the named values that PWDataWriter wrote. A value that is missing, or that does not
    /// convert to the asked type, gives the default.
    /// </summary>
    public class PWDataReader : IDisposable
    {
        /// <summary>
        /// Maps each item name to its raw text. Conversion happens on every read, never at load
        /// time.
        /// </summary>
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();
        private Stream m_Stream;
        private readonly bool m_CloseStream;

        /// <param name="stream">Read to its end here.</param>
        /// <param name="closestream">True closes the stream on Dispose.</param>
        public PWDataReader(Stream stream, bool closestream)
        {
            m_Stream = stream;
            m_CloseStream = closestream;
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            // Only direct children of the root element are read. Nested elements, elements with
            // another name, and comments or text nodes (which fail the XmlElement cast) are
            // skipped.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == PWDataWriter.CITEM)
                {
                    // The indexer assigns rather than adds, so when two items share a name the
                    // later one wins and no exception is raised.
                    m_Values[element.GetAttribute(PWDataWriter.CNAME)] = element.InnerText;
                }
            }
        }

        /// <summary>
        /// True when the value was found and converted.
        /// </summary>
        public bool GetValue<T>(string name, out T value, T defval)
        {
            value = defval;
            string text;
            // A null name returns false here instead of reaching the dictionary, which would throw
            // on a null key.
            if (name == null || !m_Values.TryGetValue(name, out text))
            {
                return false;
            }
            // Only FormatException is caught, so FromText must map every failure meant to give the
            // default onto that type.
            try
            {
                // Example: the text "42" read as int goes through Convert.ChangeType, giving a
                // boxed 42 that the cast unboxes.
                value = (T)FromText(text, typeof(T));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses default(T) as the fallback, so a missing int reads as 0 and a missing string as
        /// null.
        /// </summary>
        public bool GetValue<T>(string name, out T value)
        {
            return GetValue(name, out value, default(T));
        }

        /// <summary>
        /// Discards the success flag, so a stored value equal to the default cannot be told apart
        /// from a missing one.
        /// </summary>
        public T GetValue<T>(string name, T defval)
        {
            T value;
            GetValue(name, out value, defval);
            return value;
        }

        private static object FromText(string text, Type type)
        {
            // Asking for object returns the raw text, unconverted.
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type == typeof(DateTime))
            {
                // RoundtripKind keeps the kind written in the text; for example, a trailing Z
                // yields a UTC DateTime.
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(byte[]))
            {
                // Byte arrays are held as Base64 text; bad Base64 raises FormatException, which
                // GetValue maps to the default.
                return Convert.FromBase64String(text);
            }
            if (type.IsEnum)
            {
                try
                {
                    // Enum.Parse is case-sensitive here and accepts a member name, a number, or
                    // comma-separated names for flag values.
                    return Enum.Parse(type, text);
                }
                catch (ArgumentException ex)
                {
                    throw new FormatException(ex.Message, ex);
                }
            }
            try
            {
                // The invariant culture makes "1.5" read as 1.5 whatever the user's culture is.
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException ex)
            {
                throw new FormatException(ex.Message, ex);
            }
            catch (OverflowException ex)
            {
                throw new FormatException(ex.Message, ex);
            }
        }

        public void Dispose()
        {
            if (m_CloseStream && m_Stream != null)
            {
                m_Stream.Close();
            }
            // Clearing the field makes a second Dispose call do nothing.
            m_Stream = null;
        }
    }
}
