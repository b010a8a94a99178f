/*
 * Carries an XML fragment through XmlSerializer unchanged: reading keeps the element's inner
 * markup as text, and writing emits it unescaped.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes
{
  public class clsRawString : IXmlSerializable
  {
    public string Value { get; set; }
    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) { this.Value = reader.ReadInnerXml(); }
    public void WriteXml(XmlWriter writer) { writer.WriteRaw(this.Value); }
  }
}
