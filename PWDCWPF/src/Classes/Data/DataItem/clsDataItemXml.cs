namespace PWDCWPF.Classes.Data.DataItem;

using System.Diagnostics.CodeAnalysis;
using System.Xml;

/// <summary>
/// handling data item raw data xml dependend
/// </summary>
[SuppressMessage("Style", "IDE0057:Use range operator", Justification = "<Pending>")]
public class clsDataItemXml : clsDataItemBase
{
    private string m_Value = "";

    /// <summary>Init with name</summary>
    /// <param name="name">data item name</param>
    public clsDataItemXml(string name) : base(name) { }

    protected override void DoSaveData(XmlTextWriter wrt)
    {
        // Written raw without escaping. The value must be well-formed XML content, or the saved
        // file will not load again.
        wrt.WriteRaw(m_Value);
    }

    protected override void DoLoadData(XmlElement element)
    {
        // Keeps the element's child markup, which DoSaveData writes back unchanged.
        m_Value = element.InnerXml;
    }

    /// <summary>
    /// Initializes the data.
    /// </summary>
    /// <param name="data">The data.</param>
    public override void InitializeData(string data)
    {
        m_Value = data;
    }

    /// <summary> get data item value as string</summary>
    public override string Value => m_Value;
}
