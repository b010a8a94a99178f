namespace PWDCWPF.Classes.Data.DataItem;

using System.Xml;

using PWID.Interfaces;

using IxmeLix5;

/// <summary>
/// data item about catalogue node
/// </summary>
internal class clsDataItemCatalogueNode : clsDataItemBase
{
    /// <summary>
    /// xml tag
    /// </summary>
    private const string CDTMID = "DtmId";
    /// <summary>
    /// xml tag
    /// </summary>
    private const string CDTMNAME = "DtmName";
    /// <summary>
    /// catalogue node  dtm id
    /// </summary>
    private string? m_DtmId = "";
    /// <summary>
    /// catalogue node dtm name
    /// </summary>
    private string? m_DtmName = "";

    /// <summary>Init with name</summary>
    /// <param name="name">data item name</param>
    public clsDataItemCatalogueNode(string name) : base(name) { }

    /// <summary>
    /// Initialize the settings
    /// </summary>
    /// <param name="name">name of the data item</param>
    /// <param name="node">cat node to save</param>
    public clsDataItemCatalogueNode(string name, IQuaneVelCatalogueNode node) : base(name)
    {
        // A null node gives empty id and name, and the item still saves both attributes.
        if (node == null)
        {
            m_DtmId = "";
            m_DtmName = "";
            return;
        }
        m_DtmId = node.Id;
        m_DtmName = node.Name;
    }

    /// <summary>
    /// save data to xml file
    /// </summary>
    /// <param name="wrt">save to item</param>
    protected override void DoSaveData(XmlTextWriter wrt)
    {
        // Null values become empty attributes, so loading always finds both.
        wrt.WriteAttributeString(CDTMID, m_DtmId ?? "");
        wrt.WriteAttributeString(CDTMNAME, m_DtmName ?? "");
    }

    /// <summary>
    /// load data from xml file
    /// </summary>
    /// <param name="element">save from item</param>
    protected override void DoLoadData(XmlElement element)
    {
        // Missing attributes load as empty strings.
        m_DtmId = clsXml.GetAttributeValue(element, CDTMID, "");
        m_DtmName = clsXml.GetAttributeValue(element, CDTMNAME, "");
    }

    /// <summary> get dtm id</summary>
    public string? DtmId => m_DtmId;

    /// <summary> get dtm name</summary>
    public string? DtmName => m_DtmName;
}
