namespace PWDCWPF.Classes.Data.DataItem;

using System.Diagnostics.CodeAnalysis;
using System.Xml;

/// <summary>
/// handling data item string <Tag>String</Tag>
/// </summary>
[SuppressMessage("Style", "IDE0057:Use range operator", Justification = "<Pending>")]
public class clsDataItemString : clsDataItemBase
{
    private string m_Value = "";

    /// <summary>Init with name</summary>
    /// <param name="name">data item name</param>
    public clsDataItemString(string name) : base(name) { }

    protected override void DoSaveData(XmlTextWriter wrt)
    {
        // Written as text, so the writer escapes markup characters.
        wrt.WriteString(Value);
    }

    protected override void DoLoadData(XmlElement element)
    {
        // InnerText returns the decoded text, matching what the writer escaped on save.
        m_Value = element.InnerText;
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
