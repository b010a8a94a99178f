using System;
using System.IO;
using System.Text;
using System.Xml;

namespace IxmeLix5.Resources
{
    /// <summary>
    /// Writes named values as persistent data: an XML document
    /// &lt;PWData Type=".." Version=".."&gt; with one &lt;Data Name=".."&gt;value&lt;/Data&gt; per value,
    /// in UTF-8, which PWDataReader reads back. Dates are written in the round-trip format, byte
    /// arrays in Base64 and numbers in the invariant culture. The document is complete in the stream
    /// after Close or Dispose; the stream itself stays open.
    /// </summary>
    public class PWDataWriter : IDisposable
    {
        internal const string CROOT = "PWData";
        internal const string CITEM = "Data";
        internal const string CNAME = "Name";

        private XmlWriter m_Writer;

        public PWDataWriter(Stream stream, string type, string version)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            settings.CloseOutput = false;
            m_Writer = XmlWriter.Create(stream, settings);
            m_Writer.WriteStartElement(CROOT);
            m_Writer.WriteAttributeString("Type", type ?? "");
            m_Writer.WriteAttributeString("Version", version ?? "");
        }

        public void AddData(string name, object value)
        {
            m_Writer.WriteStartElement(CITEM);
            m_Writer.WriteAttributeString(CNAME, name);
            m_Writer.WriteString(ToText(value));
            m_Writer.WriteEndElement();
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", System.Globalization.CultureInfo.InvariantCulture);
            }
            if (value is byte[])
            {
                return Convert.ToBase64String((byte[])value);
            }
            IFormattable formattable = value as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        public void Close()
        {
            if (m_Writer != null)
            {
                m_Writer.WriteEndElement();
                m_Writer.Flush();
                m_Writer.Close();
                m_Writer = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
