/*
 * An XmlDocument subclass that pairs the loaded document with an XmlNamespaceManager used by its
 * XPath lookups. Setting XmlStream parses the text, then registers the namespaces given to the
 * constructor and those declared on the root element. Until then the manager is null, and the
 * overridden SelectSingleNode works without one. Helpers build elements and attributes and read
 * attribute values or element text, falling back to a default when a node or attribute is missing.
 */
using System;
using System.Collections.Generic;

using System.Xml;

namespace IxmeLix5
{
    public class clsXml : XmlDocument
    {
        public clsXml()
        {
           m_NamespaceList = null;  
        }
        
        /// <summary>
        /// Keeps the caller's list itself, so later changes to that list affect which namespaces
        /// the next XmlStream set registers.
        /// </summary>
        public clsXml(List<clsXmlNamespaceDesc> namespacelist)
        {
            m_NamespaceList = null;  
            m_NamespaceList = namespacelist;
        }

        /// <summary>
        /// Shorthand for a list holding one prefix and URL pair.
        /// </summary>
        public clsXml(string prefix, string namespaceurl)
        {
           m_NamespaceList = null;  
           m_NamespaceList = new List<clsXmlNamespaceDesc>();
           m_NamespaceList.Add(new clsXmlNamespaceDesc(prefix, namespaceurl));
        }

        #region Instance Attributes

        /// <summary>
        /// Null until XmlStream is first set; a fresh manager replaces it on each set.
        /// </summary>
        private XmlNamespaceManager m_Namespace;
        private List<clsXmlNamespaceDesc> m_NamespaceList;

        public XmlNamespaceManager NamespaceManager
        {
            get
            {
                return m_Namespace;
            }
        }

        /// <summary>
        /// Loading replaces the whole document; if LoadXml throws, the previous manager is kept.
        /// </summary>
        public string XmlStream
        {
            set
            {
                base.LoadXml(value);

                m_Namespace = new XmlNamespaceManager(this.NameTable);
                if (m_NamespaceList != null)
                {
                    foreach (clsXmlNamespaceDesc nm in m_NamespaceList)
                    {
                        m_Namespace.AddNamespace(nm.Prefix, nm.NamespaceUrl);
                    }
                }


                string name;
                // Get the root attributes.
                for (int i = 0; i < this.DocumentElement.Attributes.Count; i++)
                {
                    XmlAttribute attr = (XmlAttribute)this.DocumentElement.Attributes.Item(i);
                    name = attr.Name;
                    if (string.Compare(name, "xmlns", false) == 0)
                    {
                        name = "x";
                    }
                    else
                    {
                        string originalName = name;
                        // If removing "xmlns:" leaves the name unchanged, the attribute is not a
                        // namespace declaration and name is cleared.
                        name = name.Replace("xmlns:", "");


                        if (string.Compare(name, originalName, false) == 0)
                        {
                            name = "";
                        }
                    }

                    if ((string.Compare(name, "", false) != 0) && (m_NamespaceList != null))
                    {
                        foreach (clsXmlNamespaceDesc nm in m_NamespaceList)
                        {
                            if (string.Compare(nm.NamespaceUrl, attr.Value, false) == 0)
                            {
                                name = "";
                                break;
                            }
                        }
                    }

                    if (string.Compare(name, "", false) != 0)
                    {
                        m_Namespace.AddNamespace(name, attr.Value);
                    }
                }
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// parent may be an XmlElement, an XmlDocument or null; with null the element is created
        /// but left detached. Any other type makes the cast throw InvalidCastException.
        /// </summary>
        public XmlElement AddElement(object parent, string name)
        {
            // Create the element.
            XmlElement newnode = CreateElement(name);
            if (parent != null)
            {
                if (parent is XmlElement)
                {
                    ((XmlElement)parent).AppendChild(newnode);
                }
                else
                {
                    ((XmlDocument)parent).AppendChild(newnode);
                }
            }

            return newnode;
        }

        /// <summary>
        /// The attribute is created by this document and attached only when element is not null.
        /// </summary>
        public XmlAttribute AddAttribute(XmlElement element, string name, string data)
        {
            XmlAttribute a = CreateAttribute(name);
            a.Value = data;
            if (element != null)
            {
                element.Attributes.Append(a);
            }
            return a;
        }
        /// <summary>
        /// Hides the base method so that XPath with prefixes resolves through the stored manager
        /// once one exists.
        /// </summary>
        public XmlNode SelectSingleNode(string xpath)
        {
            XmlNode node;
             
            if (m_Namespace != null)
            {
                node = base.SelectSingleNode(xpath, m_Namespace);
            }
            else
            {
                node = base.SelectSingleNode(xpath);
            }
            return node;
        }
        /// <summary>
        /// An empty Path returns rootnode itself, and without rootnode the search starts at the
        /// document. Any exception, including a match that is not an element, gives null.
        /// </summary>
        public XmlElement GetFirstElement(string Path, XmlElement rootnode=null)
        {
            XmlElement element;
            try
            {
                if (string.Compare(Path, "", false) == 0)
                {
                    return rootnode;
                }
                if (rootnode == null)
                {
                    return (XmlElement)SelectSingleNode(Path);
                }              
                return (XmlElement)rootnode.SelectSingleNode(Path, m_Namespace);
            }
            catch (Exception)
            {
                element = null;  
            }
            return element;
        }

        /// <summary>
        /// Returns every descendant of the root element whose name is Item; "*" matches all of
        /// them.
        /// </summary>
        public XmlNodeList FindElements(string Item, string data)
        {
            return DocumentElement.GetElementsByTagName(Item);
        }

        /// <summary>
        /// Skips text, comment and other non-element siblings, and returns null when no later
        /// sibling is an element.
        /// </summary>
        public XmlElement GetNextElement(XmlElement element)
        {
            XmlNode nextSibling;
            for (nextSibling = element.NextSibling; nextSibling != null; nextSibling = nextSibling.NextSibling)
            {
                if (nextSibling.NodeType == XmlNodeType.Element)
                {
                    break;
                }
            }
            return (XmlElement)nextSibling;
        }

        /// <summary>
        /// Same walk over the children, starting at the first child.
        /// </summary>
        public XmlElement GetFirstChildElement(XmlElement element)
        {
            XmlNode firstChild;
            for (firstChild = element.FirstChild; firstChild != null; firstChild = firstChild.NextSibling)
            {
                if (firstChild.NodeType == XmlNodeType.Element)
                {
                    break;
                }
            }
            return (XmlElement)firstChild;
        }

        
        /// <summary>
        /// Item names an attribute behind an optional path, split by clsFile.GetPath and
        /// clsFile.StripPath; a trailing "/" is removed from the path before the XPath lookup. With
        /// an empty path the attribute is read from rootnode, or from the root element when
        /// rootnode is null. A missing element or attribute gives defval.
        /// </summary>
        public string GetInformation(string Item, XmlElement rootnode=null, string defval="")
        {
            string value = "";
            string path = clsFile.GetPath(Item);
            if (!string.IsNullOrEmpty(path) && string.Compare(path.Substring(path.Length-1,1), "/", false) == 0)
            {
                path = path.Substring(0,path.Length-1);
            }
            string Attribute = clsFile.StripPath(Item);
            XmlElement element = null;
            if (string.Compare(path, "", false) != 0)
            {
                if (rootnode != null)
                {
                    if (m_Namespace != null)
                    {
                        element = (XmlElement)rootnode.SelectSingleNode(path, m_Namespace);
                    }
                    else
                    {
                        element = (XmlElement)rootnode.SelectSingleNode(path);
                    }
                }
                else
                {
                    element = (XmlElement)SelectSingleNode(path);
                }
            }
            else if (rootnode == null)
            {
                element = DocumentElement;
            }
            else
            {
                element = rootnode;
            }

            if (element != null)
            {
                value = GetInformationByElement(element, Attribute, defval);
            }
            else
            {
                value = defval;
            }
            return value;
        }

        /// <summary>
        /// Returns defval when element is null or has no attribute named Item; the lookup matches
        /// the attribute's qualified name.
        /// </summary>
        public string GetInformationByElement(XmlElement element, string Item, string defval="")
        {
            string value = defval;
            if (element != null)
            {
                XmlAttribute attribute = (XmlAttribute)element.Attributes.GetNamedItem(Item);
                if (attribute != null)
                {
                    try
                    {
                        value = attribute.Value;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// The element is found as in GetFirstElement; its InnerText joins the text of all its
        /// descendants.
        /// </summary>
        public string GetElementValue(string Path, XmlElement rootnode=null, string defval="")
        {            
            string val = defval;
            XmlElement element = this.GetFirstElement(Path, rootnode);
            if (element != null)
            {
                try
                {
                    // The text content of the element is returned when the element exists.
                    val = element.InnerText;
                }
                catch (Exception)
                {
                }
            }


            return val;
        }

        /// <summary>
        /// An attribute that is present with an empty value returns "", not defvalue.
        /// </summary>
        public static string GetAttributeValue(XmlElement element, string name, string defvalue="")
        { 
            string val =defvalue;
            if ((element!=null) && element.HasAttribute(name)==true)
            {
                val = element.GetAttribute(name);
            }
 
            return val;
        }

        /// <summary>
        /// Falls back to defvalue when the attribute is missing, empty or not a valid Int32, such
        /// as "abc" or "3000000000".
        /// </summary>
        public static int GetAttributeValue(XmlElement element, string name, int defvalue)
        {
            // make sure that string are used in the binding object structures
            // e.g. not just this.Text = m_xml.GetAttributeValue(node, "text", -1);
            // -1 would be converted to "-1"
            int ivalue = defvalue;
            string attributeText = "";
            attributeText = GetAttributeValue(element, name, "");
            if (string.Compare(attributeText, "", false) != 0)
            {
                try
                {
                    ivalue = Convert.ToInt32(attributeText);
                }
                catch
                {
                }
            }
            return ivalue;
        }
        #endregion
    }
}
