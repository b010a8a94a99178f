namespace PWDCWPF.Classes.Data.DataFile;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;

using PWBaseAddin;
using PWBaseAddin.BaseClasses;

using PWDCWPF.Classes.Data.DataItem;

using IxmeLix5;

/// <summary>
/// define supported pwdc settings file
/// this is use for load template file and contains also infos for
/// create template
/// </summary>
public class clsDataFileTemplate : clsDataFileBase
{
    /// <summary>
    /// Attribute names on the description element. SaveData and FillScanDescription must use the
    /// same names.
    /// </summary>
    private const string CSAVEMODE = "SaveMode";
    private const string CCOMMDTMID = "CommunicationDtmId";
    private const string CCOMMDTMNAME = "CommunicationDtmName";

    /// <summary>list of supported data types for save and save data</summary>
    private static readonly Dictionary<string, System.Type> m_SupportedTypeList = [];
    private string m_CommunicationDtmId = "";
    private string m_CommunicationDtmName = "";
    /// <summary>
    /// type of save data in template file
    /// loaded devices will only save device data of communication device
    /// template settings can save only communication device data or communication
    /// and device data
    /// </summary>
    private enumTemplateSaveMode m_TemplateSaveMode;

    /// <summary>init class </summary>
    static clsDataFileTemplate()
    {
        // The single entry has an empty key, which is the factory's fallback. Every child element
        // name therefore loads as clsDataItemString.
        m_SupportedTypeList = [];
        m_SupportedTypeList.Add("", typeof(clsDataItemString));
    }

    /// <summary>
    /// All template instances share the one static type list.
    /// </summary>
    public clsDataFileTemplate() : base(m_SupportedTypeList)
    {
    }

    protected override void SaveData(XmlTextWriter wrt)
    {
        base.SaveData(wrt);
        // Null values are written as empty attributes, so a reload always finds both ids.
        wrt.WriteAttributeString(CCOMMDTMID, m_CommunicationDtmId?? "");
        wrt.WriteAttributeString(CCOMMDTMNAME, m_CommunicationDtmName ?? "");
        wrt.WriteAttributeString(CSAVEMODE, m_TemplateSaveMode.ToString());
    }

    protected override void FillScanDescription(XmlElement root)
    {
        // The base runs first, so the lists and caption are filled before the template attributes
        // are read.
        base.FillScanDescription(root);
        if (root.HasAttribute(CSAVEMODE))
        {
            try
            {
                // Enum.Parse accepts names and numbers. An unparsable value falls back to
                // Communication. A number such as "5" parses without error, so the IsDefined check
                // catches it. When the attribute is missing, the current mode is kept.
                m_TemplateSaveMode = (enumTemplateSaveMode)Enum.Parse(typeof(enumTemplateSaveMode), root.GetAttribute(CSAVEMODE));
            }
            catch
            {
                m_TemplateSaveMode = enumTemplateSaveMode.Communication;
            }
            if (!Enum.IsDefined(typeof(enumTemplateSaveMode), m_TemplateSaveMode))
            {
                m_TemplateSaveMode = enumTemplateSaveMode.Communication;
            }
        }
        // Missing attributes give empty strings, not null.
        m_CommunicationDtmId = clsXml.GetAttributeValue(root, CCOMMDTMID, "");
        m_CommunicationDtmName = clsXml.GetAttributeValue(root, CCOMMDTMNAME, "");
    }

    /// <summary> Gets the communication item.</summary>
    /// <param name="model"> The model.</param>
    public clsCatalogueItemCommunication? GetCommunicationItem(clsModel model)
    {
        return model.GetCommunicationItem(m_CommunicationDtmId?? "", m_CommunicationDtmName ?? "");
    }

    /// <summary> Gets the supported type list.</summary>
    public static Dictionary<string, Type> SupportedTypeList => m_SupportedTypeList;

    /// <summary> Gets or Sets the type of the template save.  template settings can save only communication device data or communication and device</summary>
    public enumTemplateSaveMode TemplateSaveMode { get => m_TemplateSaveMode; set => m_TemplateSaveMode = value; }

    /// <summary> Gets or Sets the communication dtm identifier.</summary>
    public string? CommunicationDtmId { get => m_CommunicationDtmId; set => m_CommunicationDtmId = value; }

    /// <summary> Gets or Sets the name of the communication dtm.</summary>
    public string? CommunicationDtmName { get => m_CommunicationDtmName; set => m_CommunicationDtmName = value; }

    /// <summary>get JSON filename here is extension for file with addition data in .tp5</summary>
    public string TemplateFile
    {
        get
        {
            if (!string.IsNullOrEmpty(Filename))
            {
                // Example: "C:\t\a.pwdc" gives "C:\t\a.tp5".
                return Path.Combine(Path.GetDirectoryName(Filename)!, Path.GetFileNameWithoutExtension(Filename) + CTEMPLATEFILEEXTENSION);
            }
            return "";
        }
    }

    /// <summary>
    /// The full path is the key, so two instances loaded from the same path count as one entry.
    /// </summary>
    public override string Hashkey => Filename;

    public override bool IsValid
    {
        get
        {
            bool isvalid = base.IsValid;
            if (isvalid)
            {
                // A template is valid only with a caption and an existing companion .tp5 file.
                isvalid = File.Exists(TemplateFile);
            }
            return isvalid;
        }
    }
}
