/*
 * Reads and writes an XML settings file. The file's PWDC root holds one PWDC_DESCRIPTION element,
 * which carries a Caption attribute, extra attributes added by derived classes, and child items.
 * Those child items are sorted into two dictionaries keyed by element name. LoadData either parses
 * a file or takes a description element that was already found, and FillScanDescription builds
 * each child through clsDataItemBase.FactoryGetDataItem using the supported type list given to the
 * constructor. Save writes the same shape back, so LoadData can read again what Save wrote;
 * derived classes override FillScanDescription and SaveData for their own attributes and define
 * Hashkey.
 */
namespace PWDCWPF.Classes.Data.DataFile;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Xml;

using PWBaseAddin.BaseClasses;

using PWDCWPF.Classes.Data.DataItem;

using IxmeLix5;

/// <summary>
/// classe for define pwdc settings
/// </summary>
public abstract class clsDataFileBase : clsPWBaseClass
{
    /// <summary>
    /// These element names and the XPath below must agree: Save writes PWDC and then
    /// PWDC_DESCRIPTION inside it, and LoadData finds that element again through CDESCRITIONPATH.
    /// </summary>
    internal const string CMAINELEMENT = "PWDC";
    internal const string CDESCELEMENT = "PWDC_DESCRIPTION";
    internal const string CPROJECTSETTINSGELEMENT = "PWDC_PROJECTSETTINGS";
    internal const string CSETTINSGELEMENT = "PWDC_SETTINGS";
    internal const string CDESCRITIONPATH = "//PWDC/PWDC_DESCRIPTION";
    internal const string CFILEEXTENSION = ".pwdc";
    /// <summary>
    /// Extension of the companion file kept next to a template; clsDataFileTemplate.TemplateFile
    /// builds that path from Filename by swapping in this extension.
    /// </summary>
    internal const string CTEMPLATEFILEEXTENSION = ".tp5";
    /// <summary>
    /// attribute caption
    /// </summary>
    private const string CCAPTION = "Caption";
    /// <summary>
    /// additional element list
    /// </summary>
    private Dictionary<string, clsDataItemBase> m_AdditionalElementList;
    /// <summary>
    /// Read from the description element's Caption attribute; the base IsValid is true only when it
    /// is non-empty.
    /// </summary>
    private string m_Caption = "";
    /// <summary>
    /// Set by both LoadData overloads and by a successful Save; Save falls back to it when it is
    /// called without a name.
    /// </summary>
    private string m_Filename = "";
    private Dictionary<string, clsDataItemBase> m_SettingElementList = null!;
    /// <summary>
    /// list of supported data types for save and save data
    /// </summary>
    private readonly Dictionary<string, System.Type> m_SupportedTypeList;

    /// <summary>Init the basic classes</summary>
    /// <param name="supportedtypelist">list of supported data types for save and save data</param>
    public clsDataFileBase(Dictionary<string, System.Type> supportedtypelist)
    {
        // May be null, as the catalogue item passes; FillScanDescription then builds no child
        // items at all and only reads attributes.
        m_SupportedTypeList = supportedtypelist;
        m_AdditionalElementList = [];
        m_SettingElementList = [];
    }

    /// <summary>
    /// Key used to find a file in a collection; for example the catalogue item returns
    /// ObjectId_DtmName and the template returns its Filename.
    /// </summary>
    public abstract string Hashkey { get; }

    /// <summary>get or set caption</summary>
    public string Caption { get => m_Caption; set => m_Caption = value; }

    /// <summary>get filename</summary>
    public string Filename => m_Filename;

    /// <summary>get information about isvalid</summary>
    public virtual bool IsValid => !string.IsNullOrEmpty(Caption);

    /// <summary>list of all element of pwsc settings file (only setting elements)</summary>
    public Dictionary<string, clsDataItemBase> SettingElementList => m_SettingElementList;

    /// <summary>load scandescription from file</summary>
    /// <param name="filename"> Name of the file.</param>
    public void LoadData(string filename)
    {
        // The lists are reset before the file is checked, so a missing or unparsable file leaves
        // both lists empty while Caption keeps its earlier value.
        m_Filename = filename;
        m_AdditionalElementList = [];
        m_SettingElementList = [];
        if (File.Exists(filename))
        {
            XmlDocument xmldoc = new();
            try
            {
                // Any load or parse exception is caught and treated the same as a missing file.
                xmldoc.Load(filename);
            }
            catch (System.Exception)
            {
                xmldoc = null;
            }
            if (xmldoc != null)
            {
                // The path is absolute, so only a PWDC document element with a direct
                // PWDC_DESCRIPTION child is read; any other document fills nothing.
                if (xmldoc.DocumentElement!.SelectSingleNode(CDESCRITIONPATH) is XmlElement descriptionElement)
                {
                    FillScanDescription(descriptionElement);
                }
            }
        }
    }

    /// <summary>laod scandescription from root element</summary>
    /// <param name="root"> The root.</param>
    public void LoadData(string filename, XmlElement root)
    {
        // Here root is the description element itself, not the document element; the lists are
        // reset inside FillScanDescription.
        m_Filename = filename;
        FillScanDescription(root);
    }

    /// <summary>
    ///  Read all sub settings [name = value]
    /// </summary>
    /// <param name="root">The really root</param>
    protected virtual void FillScanDescription(XmlElement root)
    {
        m_AdditionalElementList = [];
        m_SettingElementList = [];

        // Without the attribute the previous caption stays as it was.
        if (root.HasAttribute(CCAPTION))
        {
            m_Caption = root.GetAttribute(CCAPTION);
        }
        // With no supported types no item could be created, so all child elements are ignored.
        if (m_SupportedTypeList != null && m_SupportedTypeList.Count > 0)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                string key = node.LocalName;
                // PWDC_SETTINGS children go to the setting list; PWDC_PROJECTSETTINGS children and
                // any other direct child element go to the additional list.
                if (key == CSETTINSGELEMENT)
                {
                    // settings elements
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        string subkey = childNode.LocalName;
                        // On duplicate names the first element wins and later ones are skipped;
                        // text and comment nodes fail the XmlElement test and are skipped as well.
                        if (!m_SettingElementList.ContainsKey(subkey))
                        {
                            if (childNode is XmlElement element)
                            {
                                // The factory takes the type whose key equals the name, or else
                                // the type stored under the empty key; an element for which
                                // neither exists is dropped.
                                clsDataItemBase? dataitembase = clsDataItemBase.FactoryGetDataItem(m_SupportedTypeList, subkey);
                                if (dataitembase != null)
                                {
                                    dataitembase.LoadData(element);
                                    m_SettingElementList.Add(subkey, dataitembase);
                                }
                            }
                        }
                    }
                }
                else if (key == CPROJECTSETTINSGELEMENT)
                {
                    // settings elements
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        string subkey = childNode.LocalName;
                        if (!m_AdditionalElementList.ContainsKey(subkey))
                        {
                            if (childNode is XmlElement element)
                            {
                                clsDataItemBase? dataitembase = clsDataItemBase.FactoryGetDataItem(m_SupportedTypeList, subkey);
                                if (dataitembase != null)
                                {
                                    dataitembase.LoadData(element);
                                    m_AdditionalElementList.Add(subkey, dataitembase);
                                }
                            }
                        }
                    }
                }
                else
                {   // other elements
                    // An element directly under the description, for example <Foo>, is stored as
                    // Foo in the same list as project settings, so on Save it is written inside
                    // PWDC_PROJECTSETTINGS.
                    if (!m_AdditionalElementList.ContainsKey(key))
                    {
                        if (node is XmlElement element)
                        {
                            clsDataItemBase? dataitembase = clsDataItemBase.FactoryGetDataItem(m_SupportedTypeList, key);
                            if (dataitembase != null)
                            {
                                dataitembase.LoadData(element);
                                m_AdditionalElementList.Add(key, dataitembase);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>Saves the data.</summary>
    /// <param name="wrt">The WRT.</param>
    protected virtual void SaveData(XmlTextWriter wrt)
    {
    }

    /// <summary>save pwsc settings file</summary>
    /// <param name="filename">may be filename is empty use new  filename</param>
    /// <returns>true if done</returns>
    public bool Save(string? filename = null)
    {
        bool done = false;
        // path and filename
        if (string.IsNullOrEmpty(filename))
        {
            // A null or empty argument falls back to the stored Filename; if that is empty too,
            // nothing is written and false is returned.
            filename = m_Filename;
        }

        if (!string.IsNullOrEmpty(filename))
        {
            // A null encoding makes XmlTextWriter write UTF-8.
            using (XmlTextWriter wrt = new XmlTextWriter(filename, null))
            {
                wrt.WriteStartElement(CMAINELEMENT);
                wrt.WriteStartElement(CDESCELEMENT);
                wrt.WriteAttributeString(CCAPTION, m_Caption);
                // Derived classes write their attributes here, while the description start tag is
                // still open; written after the child elements below, they would no longer be
                // attributes of this element.
                SaveData(wrt);
                // startdata elements
                if (m_AdditionalElementList != null && m_AdditionalElementList.Count > 0)
                {
                    // Additional items are written before setting items, and each item writes its
                    // own element named after its Name.
                    wrt.WriteStartElement(CPROJECTSETTINSGELEMENT);
                    foreach (KeyValuePair<string, clsDataItemBase> pair in m_AdditionalElementList)
                    {
                        pair.Value.SaveData(wrt);
                    }
                    wrt.WriteEndElement();
                }
                if (m_SettingElementList != null && m_SettingElementList.Count > 0)
                {
                    wrt.WriteStartElement(CSETTINSGELEMENT);
                    foreach (KeyValuePair<string, clsDataItemBase> pair in m_SettingElementList)
                    {
                        pair.Value.SaveData(wrt);
                    }
                    wrt.WriteEndElement();
                }
                // The first call closes PWDC_DESCRIPTION and the second closes PWDC.
                wrt.WriteEndElement();
                wrt.WriteEndElement();
            }
            clsFile.AllowAllAccess(filename);
            // Filename changes only after the writing has finished; an exception from the writer
            // propagates and leaves it unchanged.
            m_Filename = filename;
            done = true;
        }
        return done;
    }

    /// <summary>set additional element list (without data settings [name = value] and without additional settings)</summary>
    /// <param name="list"> List of elements to set as additional elements.</param>
    public void SetAdditionalElementList(Dictionary<string, clsDataItemBase> list)
    {
        // Entries are copied into this object's own dictionary, so later changes to the caller's
        // dictionary do not reach it.
        m_AdditionalElementList.Clear();
        foreach (KeyValuePair<string, clsDataItemBase> pair in list)
        {
            m_AdditionalElementList.Add(pair.Key, pair.Value);
        }
    }

    /// <summary>set settings element list for [name=value] settings</summary>
    /// <param name="list"> List of elements to set for settings.</param>
    public void SetSettingElementList(Dictionary<string, clsDataItemBase> list)
    {
        // The same copy rule as SetAdditionalElementList, for the items written under
        // PWDC_SETTINGS.
        m_SettingElementList.Clear();
        foreach (KeyValuePair<string, clsDataItemBase> pair in list)
        {
            m_SettingElementList.Add(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// Returns null when no additional item of that name was loaded or set.
    /// </summary>
    public clsDataItemBase? GetAdditionalElement(string name)
    {
        clsDataItemBase? settingelement = null;
        if (m_AdditionalElementList.ContainsKey(name))
        {
            settingelement = m_AdditionalElementList[name];
        }
        return settingelement;
    }

    /// <summary>
    /// Returns null when no setting item has that name; the dictionary's default string comparer
    /// matches names case-sensitively.
    /// </summary>
    public clsDataItemBase? GetSettingElement(string name)
    {
        clsDataItemBase? settingelement = null;
        if (m_SettingElementList.ContainsKey(name))
        {
            settingelement = m_SettingElementList[name];
        }
        return settingelement;
    }
}
