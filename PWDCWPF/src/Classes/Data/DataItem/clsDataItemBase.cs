namespace PWDCWPF.Classes.Data.DataItem;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// base class for all data item types
/// </summary>
public abstract class clsDataItemBase
{
    /// <summary>base data item name</summary>
    public readonly string Name = "";

    /// <summary>Init with name</summary>
    /// <param name="name">data item name</param>
    protected clsDataItemBase(string name)
    {
        // Name becomes the XML element name in SaveData, so it must be a valid element name. An
        // empty name makes Valid false.
        Name = name;
    }

    /// <summary>do the load routine</summary>
    /// <param name="element">read element</param>
    protected abstract void DoLoadData(XmlElement element);

    /// <summary>do the save routine</summary>
    /// <param name="wrt">write element</param>
    protected abstract void DoSaveData(XmlTextWriter wrt);

    /// <summary>factory function for get data item with type</summary>
    /// <param name="typelist">data types and data item types</param>
    /// <param name="name">item name</param>
    /// <returns>return data item</returns>
    public static clsDataItemBase FactoryGetDataItem(Dictionary<string, Type> typelist, string name)
    {
        // An exact key match wins and ends the search. An empty key is a fallback used only when
        // no exact match exists. Example: with {"": String, "X": Xml}, "X" gets Xml and any other
        // name gets String.
        clsDataItemBase? item = null;
        if (typelist != null)
        {
            // first use name for find supported type
            Type? type = null;
            foreach (KeyValuePair<string, Type> pair in typelist)
            {
                if (pair.Key == name)
                {
                    type = pair.Value;
                    break;
                }
                else if(pair.Key == "")
                {
                    type = pair.Value;
                }
            }
            if (type != null)
            {
                // The type needs a public constructor taking a single string name, otherwise
                // Activator throws.
                item = (clsDataItemBase)Activator.CreateInstance(type, name)!;
            }
        }
        // Despite the return type, this returns null when the list is null or has no match.
        return item!;
    }

    /// <summary>init data item with data</summary>
    /// <param name="data">data</param>
    public virtual void InitializeData(string data)
    {
        //nop
    }

    /// <summary>save data item to xml file</summary>
    /// <param name="wrt">write element</param>
    public void SaveData(XmlTextWriter wrt)
    {
        // The item's element wraps the subclass output, so DoSaveData writes only attributes or
        // content.
        wrt.WriteStartElement(Name);
        DoSaveData(wrt);
        wrt.WriteEndElement();
    }

    /// <summary>load data item from xml file</summary>
    /// <param name="element">read element</param>
    public void LoadData(XmlElement element)
    {
        DoLoadData(element);
    }

    /// <summary> get the value of the data item as string</summary>
    public virtual string Value => "";

    /// <summary> get information about if data item is valid</summary>
    public bool Valid => !String.IsNullOrEmpty(Name);
}
