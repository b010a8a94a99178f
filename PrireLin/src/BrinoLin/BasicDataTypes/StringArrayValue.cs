/*
 * Holds an ordered list of strings and persists it as one "Entry" child element per string under
 * the given XML element. Deserialize reads the children back in document order into a new
 * instance. Clone copies through the base's CloneInternal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Localization;
namespace BrinoLin.BasicDataTypes
{
  [Serializable()]
  public class StringArrayValue: GenericListValueBase<String>, IPersistenceSerializer
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!")]
    public StringArrayValue() : base() {}

    public StringArrayValue(IList<String> values)
      :base(values)
    { }

    public String this[int index]
    {
      get 
      {
        // Valid indexes run from 0 to Length - 1. Anything outside that range is reported through
        // DbC.Fail before the array access.
        if ((0 > index) || (index >= Value.Length))
          DbC.Fail(this, String.Format("Index out of range. Array has length {0}, but index was {1}", Value.Length, index));
        
        return Value[index];
      }
    }

    public void Serialize(XmlElement e)
    {
      foreach(String value in Value)
      {
        XmlElement valueElement;
        // The element is created by the document that owns e, so it can be appended to e.
        valueElement = e.OwnerDocument.CreateElement("Entry");
        valueElement.InnerText = value;
        e.AppendChild(valueElement);
      }
    }

    public object Deserialize(XmlElement e)
    {
      XmlNodeList childNodes;
      childNodes = e.ChildNodes;
      int numEntries = childNodes.Count;
      String[] values = new String[numEntries];
      for(int i = 0; i < numEntries; i++)
      {
        // Every child node is counted and checked by name, whatever its node type, so text or
        // comment nodes between entries also reach this check.
        if(childNodes[i].Name != "Entry")
        {
          DbC.Fail(this, "Cannot deserialize entry");
        }
        values[i] = childNodes[i].InnerText;
      }
      return new StringArrayValue(values);
    }

    public override object Clone()
    {
      return new StringArrayValue(CloneInternal());
    }

    public static readonly StringArrayValue DefaultInstance = new StringArrayValue();
  }
}
