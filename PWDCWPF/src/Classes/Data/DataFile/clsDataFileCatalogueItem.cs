namespace PWDCWPF.Classes.Data.DataFile;

using System.Diagnostics.CodeAnalysis;
using System.Xml;

using PWBaseAddin;
using PWBaseAddin.BaseClasses;

using PWDCWPF.Classes.Data.DataItem;

using PWID.Interfaces;

using IxmeLix5;

/// <summary>
/// Data file for dtm catalogue item
/// </summary>
[SuppressMessage("Style", "IDE0021:Use block body for constructors", Justification = "<Pending>")]
public class clsDataFileCatalogueItem : clsDataFileBase
{

    /// <summary>Initializes a new instance of the <see cref="clsDataFileCatalogueItem"/> class.</summary>
    public clsDataFileCatalogueItem() : base(null!) { }

    private bool m_Bridge;
    private bool m_DisabledInDc;
    private bool m_Generic;
    private enumDialogOkButton m_NeedsDialogOkButton;
    private bool m_ReadyToUse;
    private bool m_Upload;
    private string m_DtmName = "";
    private string m_ObjectId = "";

    /// <summary>
    /// Like the parameterless constructor, no type list is passed, so loading reads only the
    /// attributes of the description element.
    /// </summary>
    public clsDataFileCatalogueItem(IQuaneVelCatalogueNode catnod) : base(null!)
    {
        m_ObjectId = catnod.DTMId;
        m_DtmName = catnod.Name;
    }

    /// <summary>
    /// Lookup order: first the specific entry keyed "DTMId_Name", then the generic entry keyed by
    /// DTMId alone, else a new item built from the node. The keys follow the format of Hashkey. The
    /// new item is not added to dict here.
    /// </summary>
    public static clsDataFileCatalogueItem GetCatalogueItem(clsDCInfoList<clsDataFileCatalogueItem> dict, IQuaneVelCatalogueNode catnod)
    {
        // get overload for dtm first
        var catalogueitem = dict.GetItemByHashkey(catnod.DTMId + "_" + catnod.Name) as clsDataFileCatalogueItem;
        // if not exist use main data (genereic)
        if (catalogueitem == null)
        {
            catalogueitem = dict.GetItemByHashkey(catnod.DTMId) as clsDataFileCatalogueItem;
        }
        // not found -> create new
        if (catalogueitem == null)
        {
            // A new item has ObjectId and DtmName from the node. The flags are false and
            // NeedsDialogOkButton is Unkown, the default value.
            catalogueitem = new clsDataFileCatalogueItem(catnod);
        }
        return catalogueitem;
    }

    /// <summary>
    /// Fill data for generic devices
    /// </summary>
    /// <param name="root">data xml element</param>
    protected override void FillScanDescription(XmlElement root)
    {
        base.FillScanDescription(root);
        // Present attributes override the fields and absent ones keep the current values.
        // NeedsDialogOkButton is the exception and resets to Unkown.
        if (root.HasAttribute("ObjectId"))
        { m_ObjectId = root.GetAttribute("ObjectId"); }
        if (root.HasAttribute("DtmName"))
        { m_DtmName = root.GetAttribute("DtmName"); }
        if (root.HasAttribute("ReadyToUse"))
        { m_ReadyToUse = root.GetAttribute("ReadyToUse").ToUpper() != "NO"; }
        if (root.HasAttribute("NeedsDialogOkButton"))
        {
            // Any value other than YES, including an empty one, means NotNeeded.
            if (root.GetAttribute("NeedsDialogOkButton").ToUpper() == "YES")
            { m_NeedsDialogOkButton = enumDialogOkButton.Needed; }
            else
            { m_NeedsDialogOkButton = enumDialogOkButton.NotNeeded; }
        }
        else
        {
            m_NeedsDialogOkButton = enumDialogOkButton.Unkown;
        }
        if (root.HasAttribute("Bridge"))
        { m_Bridge = root.GetAttribute("Bridge").ToUpper() == "YES"; }
        if (root.HasAttribute("Upload"))
        { m_Upload = root.GetAttribute("Upload").ToUpper() == "YES"; }
        if (root.HasAttribute("Generic"))
        { m_Generic = root.GetAttribute("Generic").ToUpper() == "YES"; }
        if (root.HasAttribute("DisabledInDc"))
        { m_DisabledInDc = root.GetAttribute("DisabledInDc").ToUpper() == "YES"; }
    }
    /// <summary> Gets the bridge.</summary>
    public bool Bridge => m_Bridge;

    /// <summary> Gets the disabled in dc.</summary>
    public bool DisabledInDc => m_DisabledInDc;

    /// <summary> Gets the name of the DTM. For Generic DTMs the name is included in the data</summary>
    public string DtmName => m_DtmName;

    /// <summary> Gets a value indicating whether the DTM is generic.</summary>
    public bool Generic => m_Generic;

    public override string Hashkey
    {
        get
        {
            // Example: ObjectId "X1" with DtmName "Dev" gives "X1_Dev". Without a name the key is
            // just "X1", which is the generic form GetCatalogueItem falls back to.
            string hashkey = m_ObjectId;
            if (!string.IsNullOrEmpty(m_DtmName))
            {
                hashkey = hashkey + "_" + m_DtmName;
            }
            return hashkey;
        }
    }

    /// <summary> Gets a value indicating whether this instance is valid.</summary>
    public override bool IsValid
    {
        get
        {
            bool isvalid = true;
            if (isvalid)
            {
                // Only ObjectId decides validity. The caption check of the base is not applied.
                isvalid = (m_ObjectId != "");
            }
            return isvalid;
        }
    }

    /// <summary> Gets the need ok button for dtm by default.</summary>
    public enumDialogOkButton NeedsDialogOkButton => m_NeedsDialogOkButton;

    /// <summary> Gets the object identifier of the CatalogueItem / DTM</summary>
    public string ObjectId => m_ObjectId;

    /// <summary> Gets a value indicating whether [ready to use].</summary>
    public bool ReadyToUse => m_ReadyToUse;

    /// <summary> Gets a value indicating whether upload is possible.</summary>
    public bool Upload => m_Upload;
}
