using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
namespace PWFdt12BaseDtm.Classes.General
{
    /// <summary>
    /// Represents a namespace to remove namespace problems around xml path selection with namespaces.
    /// </summary>
    public class XmlNamespaceDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PWFdt12BaseDtm.Classes.General.XmlNamespaceDescription"/> class.
        /// </summary>
        public XmlNamespaceDescription(string prefix,string namespaceUrl)
        {
            this.Prefix = prefix;
            this.NamespaceUrl = namespaceUrl;
        }

        public string Prefix { get; private set; }
        public string NamespaceUrl { get; private set; }
    }

    /// <summary>
    /// XmlDocument whose unqualified selection methods apply the namespace manager built when
    /// XmlStream is set.
    /// </summary>
    public class XmlHelper:XmlDocument
    {
        /// <summary>
        /// Stays null until XmlStream is set; until then, selection runs without namespaces.
        /// </summary>
        private XmlNamespaceManager m_Namespace;
        private List<XmlNamespaceDescription> m_NamespaceList;
        /// <summary>
        /// Overrides standard constructor.
        /// </summary>
        public XmlHelper()
        {

        }
        /// <summary>
        /// Constructor with namespace list input
        /// </summary>
        /// <param name="namespacelist">List of <see cref="XmlNamespaceDescription"/></param>
        public XmlHelper(List<XmlNamespaceDescription> namespacelist)
        {
            // The given list is copied, so later changes to the caller's list have no effect. A
            // null list throws.
            this.m_NamespaceList = new List<XmlNamespaceDescription>(namespacelist);
        }
        /// <summary>
        /// Constructor with one namespace key, url
        /// </summary>
        /// <param name="prefix">Key</param>
        /// <param name="namespaceurl">Namespace URL</param>
        public XmlHelper(string prefix,string namespaceurl)
        {
            this.m_NamespaceList = new List<XmlNamespaceDescription>();
            m_NamespaceList.Add(new XmlNamespaceDescription(prefix, namespaceurl));
        }
        /// <summary>
        /// GEts the namespace manager.
        /// </summary>
        public XmlNamespaceManager NamespaceManager { get => m_Namespace;}
        /// <summary>
        /// Loads an xml string stream and creates a namespace manager. The namespace manager is used in XPath navigations.
        /// </summary>
        public string XmlStream
        {
            // Write-only. It replaces the document and rebuilds the manager from scratch, so
            // namespaces added with AddNameSpace only count from the next assignment.
            set
            {
                LoadXml(value);
                m_Namespace = new XmlNamespaceManager(NameTable);
                XmlAttribute atr;
                
                int i;
                string pref, originalName;
                //first add default name spaces   
                if ((this.m_NamespaceList != null))
                {
                   foreach (XmlNamespaceDescription item in this.m_NamespaceList)
                   {
                       // Preset prefixes go in first, so a root attribute with the same prefix
                       // replaces that mapping.
                       m_Namespace.AddNamespace(item.Prefix,item.NamespaceUrl);
                    }
                }
                //now read in the namespaces from the xmlstream
                for (i = 0; i < DocumentElement.Attributes.Count; i++)
                {
                    atr = DocumentElement.Attributes[i];
                    pref = atr.Name;

                    // If a fragment is added to an existing xml stream (returned by tycom server), then
                    // the attributes will be definded for the fragment node. So the attribute name
                    // is validated against the xmlns prefix (see the If block below).
                    if (pref == "xmlns")
                        // we handle this assuming that we have an element containing the 
                        // attributes (the first attribute is called xmlns)
                        pref = "x";

                    else
                    {
                        originalName = pref;
                        // First, strip namespace prefix from name. 
                        pref = pref.Replace("xmlns:", "");
                        // In case if no modifications then this attribute is not a namespace.
                        if (pref == originalName)
                            // Set back to empty string, so that this attribute will can be filtered later.
                            pref = "";
                    }

                    // Check if the namespace has already been added with a given prefix in the DocumentElement. 
                    // This could happen if the XML has been returned by tycom contained the namespaces again in the 
                    // XML fragment node (like e.g. ns2 with HCF datatypes in the DeviceData element of the MFDC_SVC message).
                    if ((!string.IsNullOrEmpty(pref)) && (m_NamespaceList != null))
                    {
                        foreach (XmlNamespaceDescription item in m_NamespaceList)
                        {
                            // A root namespace whose URL already has a preset prefix is skipped,
                            // so queries keep using the preset prefix rather than the document's
                            // own prefix.
                            if (item.NamespaceUrl == atr.Value)
                            {
                                pref = ""; // the namespace was already loaded.
                                break;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(pref))
                        m_Namespace.AddNamespace(pref, atr.Value);
                }
                
            }
        }
        /// <summary>
        /// add the name space to the saved list (key and url); the saved namespaces
        /// are added to the name space manager when XmlStream is set.
        /// </summary>
        /// <param name="prefix">Prefix</param>
        /// <param name="namespaceurl">Namespace URL</param>
        public void AddNameSpace(string prefix,string namespaceurl)
        {
            // Entries added here are only used by the manager the next time XmlStream is set.
            if (this.m_NamespaceList == null)
                this.m_NamespaceList = new List<XmlNamespaceDescription>();

            foreach (XmlNamespaceDescription item in this.m_NamespaceList)
            {
                // Removing inside foreach is only safe because of the break that follows; a second
                // match is never looked for.
                if (item.Prefix == prefix)
                {
                    this.m_NamespaceList.Remove(item);
                    break;
                }
            }
            m_NamespaceList.Add(new XmlNamespaceDescription(prefix, namespaceurl));
        }


        /// <summary>
        /// Adds a new child element to the specified parent node.
        /// </summary>
        /// <param name="parent">The parent node to which a child node is added.</param>
        /// <param name="name">The name of the new element.</param>
        /// <returns>The new element.</returns>
        /// <remarks>
        /// The function does not add the element to the document object model if the parent is <c>null</c>.
        /// </remarks>
        public XmlElement AddElement(object parent, string name)
        {
            // The element is always created; a parent of any other type, or null, leaves it
            // detached but still returned.
            XmlElement elem;
            elem = CreateElement(name);
            if (parent!=null)
            {
                if (parent  is XmlElement)
                {
                    ((XmlElement)parent).AppendChild( elem);
                }
                else if (parent is XmlDocument)
                {
                    ((XmlDocument)parent).AppendChild(elem);
                }
            }
            return elem;
        }

        /// <summary>
        /// Adds a new attribute to the element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <returns>XmlAttribute  </returns>
        public XmlAttribute AddAttribute(XmlElement element, string name, string data)
        {

            XmlAttribute att;

            // The value is set even when element is null, so the caller gets a detached attribute.
            att = this.CreateAttribute(name);
            att.Value = data;
            if (element!=null)
            {
                element.Attributes.Append(att);
            }
         
            return att;
        }
        /// <summary>
        /// Extends this document with the <c>SelectSingleNode(string)</c> function which uses namespaces.
        /// Selects the first <c>XmlNode</c> that matches the XPath expression.
        /// </summary>
        /// <param name="xpath">The XPath expression. </param>
        /// <returns> The first <c>XmlNode</c> that matches the <c>xpath</c> expression. If no matching node is found, <c>SelectSingleNode</c>returns null.</returns>
        public XmlNode SelectSingleNode(string xpath)
        {
            // These methods hide, not override, the base ones, so a call through an XmlDocument
            // reference skips the namespace manager.
            if (this.m_Namespace != null)
            {
                return this.SelectSingleNode(xpath, this.m_Namespace);
            }
            return base.SelectSingleNode(xpath);
        }

        /// <summary>
        /// Selects all the nodes that are descendants of the current node and that match the XPathe expression.
        /// </summary>
        /// <param name="xpath">The namespace manager Xpath expression</param>
        /// <returns></returns>
        public XmlNodeList SelectNodes(string xpath)
        {
            if (this.m_Namespace != null)
            {
                return this.SelectNodes(xpath, this.m_Namespace);
            }
            return base.SelectNodes(xpath);
        }

        /// <summary>
        /// Gets first <see cref="XmlElement"/> refers to specific path from document or node
        /// if these path element is not exist, function returns NULL
        /// </summary>
        /// <param name="Path">Path</param>
        /// <param name="rootnode">Default = <c>NULL</c> , Node of the path use start from there. if <c>NULL</c> use full document rootnode as path start point</param>
        /// <returns></returns>
        public XmlElement GetFirstElement(string Path,XmlElement rootnode = null)
        {
            try
            {
                // NULL path will return the input node
                if (Path == "")
                    return rootnode;

                // from document root node
                if (rootnode == null )
                    return SelectSingleNode(Path) as XmlElement;
                else  // From input item
                {
                    if (this.m_Namespace != null)
                        return rootnode.SelectSingleNode(Path, m_Namespace) as XmlElement;
                    else
                        return  rootnode.SelectSingleNode(Path)as XmlElement ;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns all the childNodes having the tagName equal to the <c>Item</c>.
        /// </summary>
        /// <param name="Item"> tagname.</param>
        /// <param name="data">Not used.</param>
        /// <returns>A collection of <c>XmlNode</c>s that matches the criteria.</returns>
        /// <remarks>
        /// Used to filter the XML document e.g. when retrieving ResponseMessages from TyCOM server.
        /// </remarks>
        public XmlNodeList FindElements(string Item,string data)
        {
            // The data argument is ignored. Matching is by qualified name over all descendants of
            // the root, not just direct children, and a document that has not been loaded throws.
            return DocumentElement.GetElementsByTagName(Item);
        }

        /// <summary>
        /// Gets the next element node.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        /// <remarks>
        ///		Release	History
        ///		4.1.7	added.
        /// </remarks>
        public XmlElement GetNextElement(XmlElement element)
        {
            // Text, comment and whitespace siblings are skipped; a null element throws.
            for (XmlNode node = element.NextSibling; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element)
                    return (XmlElement)node;
            }
            return null;
        }

        /// <summary>
        /// Gets the first child element of the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        /// <remarks>
        ///		Release	History
        ///		4.1.7	added.
        /// </remarks>
        public XmlElement GetFirstChildElement(XmlElement element)
        {
            for (XmlNode node = element.FirstChild; node != null; node = node.NextSibling)
            {
                if (node.NodeType == XmlNodeType.Element)
                    return (XmlElement)node;
            }
            return null;
        }
        /// <summary>
        /// Get inner text of specific path XmlElement
        /// if Element is not available, return default empty string
        /// </summary>
        /// <param name="Path">path</param>
        /// <param name="rootnode">Default = <c>NULL</c> , Node of the path use start from there. if <c>NULL</c> use full document rootnode as path start point</param>
        /// <param name="defval">if not specify , this value will be return when there are some problems happedn like wrong path</param>
        /// <returns></returns>
        public string GetElementValue(string Path, XmlElement rootnode = null, string defval = "")
        {
            string ret = defval;
            XmlElement targetElemt = GetFirstElement(Path, rootnode);
            if (targetElemt != null)
                ret = targetElemt.InnerText;

            return ret;

        }

        /// <summary>
        ///		Gets the value of an element attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The attribute name.</param>
        /// <param name="defvalue">The default value, if the attribute is not available.</param>
        /// <returns></returns>
        public static string GetAttributeValue(XmlElement element, string name, string defvalue = "")
        {

            string sRet = defvalue;
            if ((element != null) 
                && (element.HasAttribute(name)))
            {
                sRet = element.GetAttribute(name);
            }
            return sRet;
        }
        /// <summary>
        /// Convert an attrubute to integer
        /// </summary>
        /// <param name="element"><see cref="XmlElement"/> node</param>
        /// <param name="name">Attribute</param>
        /// <param name="defvalue">Default value if convert failed</param>
        /// <returns>integer</returns>
        public static int GetAttributeValue(XmlElement element,string name,int defvalue)
        {
            int val = defvalue;
            string sVal = GetAttributeValue(element, name);
            if(!string.IsNullOrEmpty(sVal))
            {
                try
                {
                    // Any parse failure or overflow keeps defvalue, so "12a" or "99999999999"
                    // returns the default; leading and trailing spaces are accepted.
                    val = Convert.ToInt32(sVal);
                }
                catch
                {

                }
            }
            return val;
        }
    }
}
