/*
 * Checks XML, from a file or a string, against what a clsDataFileBase subtype expects: its root
 * element name, its default namespace and, unless only the namespace is requested, its XSD schema.
 * The static factories create an instance of the type to read those values and run CheckXsd for
 * setup problems. They then build a validator and stream the XML through Validate. Every problem,
 * including thrown exceptions, comes back as a message in the returned list, so an empty list
 * means the XML passed.
 */
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace SOLRIREL.UpdateManager.Serializer.Classes.General
{
	public class clsXsdValidate
	{
    /// <summary>
    /// Runs the full check, including the schema when the type names one.
    /// </summary>
    public static List<string> FactoryValidateXmlFile<T>(string filename) where T : clsDataFileBase { return clsXsdValidate.FactoryValidateXmlFile<T>(filename, false); }

    public static List<string> FactoryValidateXmlFile<T>(string filename, bool onlynamespace) where T : clsDataFileBase
    {
      List<string> items = new List<string>();
      try
      {
        // T needs a public parameterless constructor; without one the thrown exception becomes an
        // "Exception:" message.
        T target = Activator.CreateInstance<T>();
        string nsvalue;
        string xsdfile1 = null;
        List<string> strList = clsXsdValidate.CheckXsd<T>(target, onlynamespace, out xsdfile1, out nsvalue);
        // Setup problems such as a missing XSD stop the check here, before the XML is opened.
        if (strList != null && strList.Count > 0)
        {
          items.AddRange(strList);
        }
        else
        {
          string rootelementname = target.RootElementName;
          if (!File.Exists(filename))
          {
            items.Add("XML-File not found (" + filename + ").");
          }
          else
          {
            clsXsdValidate clsXsdValidate = new clsXsdValidate(xsdfile1, nsvalue, rootelementname);
            using (Stream rd = System.IO.File.OpenRead(filename))
            {
              List<string> collection = clsXsdValidate.Validate(rd);
              if (collection.Count > 0)
                items.AddRange(collection);
            }
          }
        }
      }
      catch (Exception ex)
      {
        items.Add("Exception: " + ex.Message);
      }
      return items;
    }

    public static List<string> FactoryValidateXml<T>(string xmlstring, bool onlynamespace) where T : clsDataFileBase
    {
      List<string> items = new List<string>();
      try
      {
        T target = Activator.CreateInstance<T>();
        string nsvalue;
        string xsdfile1 = null;
        List<string> strList = clsXsdValidate.CheckXsd<T>(target, onlynamespace, out xsdfile1, out nsvalue);
        if (strList != null && strList.Count > 0)
        {
          items.AddRange(strList);
        }
        else
        {
          string rootelementname = target.RootElementName;
          clsXsdValidate clsXsdValidate = new clsXsdValidate(xsdfile1, nsvalue, rootelementname);
          // The string is turned into bytes with the system default code page; a null string
          // throws and is reported as an exception message.
          using (Stream rd = new MemoryStream(Encoding.Default.GetBytes(xmlstring)))
          {
            List<string> collection = clsXsdValidate.Validate(rd);
            if (collection.Count > 0)
              items.AddRange(collection);
          }
        }
      }
      catch (Exception ex)
      {
        items.Add("Exception: " + ex.Message);
      }
      return items;
    }

    /// <summary>
    /// Returns setup problems as messages; xsdfile is the type's schema under Statics.XsdPath (null
    /// when only the namespace is checked or the type names no schema) and nsvalue is the type's
    /// default namespace.
    /// </summary>
    private static List<string> CheckXsd<T>(T dataitem, bool onlynamespace, out string xsdfile, out string nsvalue) where T : clsDataFileBase
    {
      List<string> strList = new List<string>();
      xsdfile = null;
      nsvalue = dataitem.DefaultNamespace;
      if (!onlynamespace && !string.IsNullOrEmpty(dataitem.XsdFile))
      {
        // A null XsdPath is treated as empty, so XsdFile then resolves against the current
        // directory.
        xsdfile = Path.Combine(Statics.XsdPath ?? "", dataitem.XsdFile);
        if (!File.Exists(xsdfile))
          strList.Add("XSD-File not found (" + xsdfile + ").");
      }
      return strList;
    }

    private string m_XsdFile = "";
    private string m_NamespaceName = "";
    private string m_MainElementName = "";
    private List<string> m_ErrorList;

    private clsXsdValidate(string xsdfile, string namespacename, string mainelementname)
    {
      this.m_XsdFile = xsdfile;
      this.m_NamespaceName = namespacename;
      this.m_MainElementName = mainelementname;
    }

    /// <summary>
    /// Checks the root element's name and namespace, and validates against the schema when there
    /// is one.
    /// </summary>
    private List<string> Validate(Stream rd)
    {
      // Created before the reader because the validation callback appends to it during reading.
      this.m_ErrorList = new List<string>();
      XmlReaderSettings settings = new XmlReaderSettings();
      if (!string.IsNullOrEmpty(this.m_XsdFile))
      {
        settings.Schemas.Add(this.m_NamespaceName, this.m_XsdFile);
        settings.ValidationType = ValidationType.Schema;
        // With a handler attached, schema errors are collected instead of thrown, and reading
        // continues past them.
        settings.ValidationEventHandler += new ValidationEventHandler(this.XsdValidationCallBack);
      }
      using (XmlReader reader = XmlReader.Create(rd, settings))
      {
        // A null expected namespace is compared as empty. On a mismatch the rest of the document
        // is not read, so no schema messages follow the root message. Otherwise, reading to the
        // end drives validation over the whole document. Malformed XML throws XmlException, which
        // the factories turn into a message.
        if (reader.MoveToContent() == XmlNodeType.Element && (reader.LocalName != this.m_MainElementName || reader.NamespaceURI != (this.m_NamespaceName ?? "")))
          this.m_ErrorList.Add("Root element <" + reader.LocalName + "> (namespace " + reader.NamespaceURI + ") is not <" + this.m_MainElementName + "> (namespace " + this.m_NamespaceName + ").");
        else
          while (reader.Read())
          {
          }
      }
      return this.m_ErrorList;
    }

    /// <summary>
    /// Warnings and errors go into the same list, so either kind makes the returned list non-empty.
    /// </summary>
    private void XsdValidationCallBack(object sender, ValidationEventArgs args)
    {
      if (args.Severity == XmlSeverityType.Warning)
        this.m_ErrorList.Add("XSD Validation Warning (Line: " + args.Exception.LineNumber.ToString() + " Col: " + args.Exception.LinePosition.ToString() + "): " + args.Message);
      else
        this.m_ErrorList.Add("XSD Validation Error (Line: " + args.Exception.LineNumber.ToString() + " Col: " + args.Exception.LinePosition.ToString() + "): " + args.Message);
    }
  }
}
