using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
    /// <summary>
    /// Base of every element of an update file. The XmlSerializer reads and writes an item's own
    /// attributes and elements; its child items (the element names of its supported type list) and
    /// its raw properties (XML text kept as it is) are read in LoadData and written in SaveData.
    /// </summary>
    public abstract class clsDataItemBase
    {
        public const string CELEMENT_NAME = "ITEM";

        private readonly Dictionary<string, clsSupportedType> m_SupportedTypeList;
        private readonly List<clsDataItemBase> m_ItemList = new List<clsDataItemBase>();
        /// <summary>
        /// Raw properties: element name to property name; every alternative element name is read too.
        /// </summary>
        private readonly Dictionary<string, string> m_RawProperties = new Dictionary<string, string>();
        private readonly List<string> m_RawWriteElements = new List<string>();
        private readonly object m_LockObject = new object();

        protected clsDataItemBase() : this(null)
        {
        }

        protected clsDataItemBase(Dictionary<string, clsSupportedType> supportedtypelist)
        {
            m_SupportedTypeList = supportedtypelist ?? new Dictionary<string, clsSupportedType>();
        }

        [XmlAttribute(), System.ComponentModel.DefaultValue("")]
        public virtual string Id { get; set; }

        /// <summary>
        /// When the item was last changed on its server, as written there.
        /// </summary>
        [XmlAttribute("LastUpdate"), System.ComponentModel.DefaultValue("")]
        public string LastUpdateString { get; set; }

        /// <summary>
        /// LastUpdateString as a date; null when it is empty or no date.
        /// </summary>
        [XmlIgnore]
        public DateTime? LastUpdate
        {
            get
            {
                DateTime date;
                if (!string.IsNullOrEmpty(LastUpdateString) && DateTime.TryParse(LastUpdateString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out date))
                {
                    return date;
                }
                return null;
            }
        }

        /// <summary>
        /// The item (or file) this item is a child of; null for a file.
        /// </summary>
        [XmlIgnore]
        public clsDataItemBase Parent { get; private set; }

        [XmlIgnore]
        protected object LockObject { get { return m_LockObject; } }

        [XmlIgnore]
        public IList<clsDataItemBase> ItemList
        {
            get
            {
                lock (m_ItemList)
                {
                    return new List<clsDataItemBase>(m_ItemList);
                }
            }
        }

        /// <summary>
        /// Registers a property that holds XML text: it is written as the inner XML of the element
        /// elementname (default: the property name) and also read from the element altelementname.
        /// </summary>
        protected void AddRawProperty(string propertyname, string elementname, string altelementname)
        {
            string element = string.IsNullOrEmpty(elementname) ? propertyname : elementname;
            m_RawProperties[element] = propertyname;
            m_RawWriteElements.Add(element);
            if (!string.IsNullOrEmpty(altelementname) && altelementname != element)
            {
                m_RawProperties[altelementname] = propertyname;
            }
        }

        /// <summary>
        /// XML text from its first element on (without declaration or leading comments); text that
        /// holds no element comes back escaped, so it can be written as raw XML.
        /// </summary>
        protected static string GetXmlStartElement(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }
            int pos = 0;
            while ((pos = xml.IndexOf('<', pos)) >= 0)
            {
                if (pos + 1 < xml.Length && xml[pos + 1] != '?' && xml[pos + 1] != '!')
                {
                    return xml.Substring(pos);
                }
                pos++;
            }
            return System.Security.SecurityElement.Escape(xml);
        }

        public IList<T> GetItems<T>() where T : clsDataItemBase
        {
            List<T> list = new List<T>();
            lock (m_ItemList)
            {
                foreach (clsDataItemBase item in m_ItemList)
                {
                    if (item is T)
                    {
                        list.Add((T)item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The first child item of type T; with create a new one is added when there is none.
        /// </summary>
        public T GetItem<T>(bool create) where T : clsDataItemBase
        {
            lock (m_ItemList)
            {
                foreach (clsDataItemBase item in m_ItemList)
                {
                    if (item is T)
                    {
                        return (T)item;
                    }
                }
                if (!create)
                {
                    return null;
                }
                T newitem = (T)Activator.CreateInstance(typeof(T));
                newitem.Parent = this;
                m_ItemList.Add(newitem);
                return newitem;
            }
        }

        public void AddItem(clsDataItemBase item)
        {
            lock (m_ItemList)
            {
                item.Parent = this;
                m_ItemList.Add(item);
            }
        }

        public void DeleteItem(clsDataItemBase item)
        {
            bool removed;
            lock (m_ItemList)
            {
                removed = m_ItemList.Remove(item);
            }
            if (removed)
            {
                OnItemDeleted(item);
            }
        }

        /// <summary>
        /// Deletes the child items of the given type (all of them when type is null) except keep.
        /// </summary>
        public void DeleteItems(Type type, clsDataItemBase keep)
        {
            foreach (clsDataItemBase item in ItemList)
            {
                if ((type == null || type.IsInstanceOfType(item)) && item != keep)
                {
                    DeleteItem(item);
                }
            }
        }

        protected virtual void OnItemDeleted(clsDataItemBase item)
        {
        }

        /// <summary>
        /// Drops the child items before the item is loaded again.
        /// </summary>
        protected virtual void ResetData()
        {
            lock (m_ItemList)
            {
                m_ItemList.Clear();
            }
        }

        /// <summary>
        /// Reads one child element: a supported child item (with its own children), or a raw
        /// property; other elements are the XmlSerializer's.
        /// </summary>
        public void LoadData(XmlNode node, string defaultnamespace)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                return;
            }
            clsSupportedType supported;
            string propertyname;
            if (m_SupportedTypeList.TryGetValue(node.LocalName, out supported))
            {
                clsDataItemBase item;
                using (XmlNodeReader reader = new XmlNodeReader(node))
                {
                    XmlRootAttribute root = new XmlRootAttribute(node.LocalName) { Namespace = node.NamespaceURI };
                    item = (clsDataItemBase)new XmlSerializer(supported.Type, root).Deserialize(reader);
                }
                item.ResetData();
                foreach (XmlNode child in node.ChildNodes)
                {
                    item.LoadData(child, defaultnamespace);
                }
                AddItem(item);
            }
            else if (m_RawProperties.TryGetValue(node.LocalName, out propertyname))
            {
                PropertyInfo property = GetType().GetProperty(propertyname);
                property.SetValue(this, node.InnerXml, null);
            }
        }

        /// <summary>
        /// Writes the raw properties and the child items (each with its own children) into the
        /// element node of this item.
        /// </summary>
        public void SaveData(XmlNode node)
        {
            XmlDocument doc = node.OwnerDocument ?? (XmlDocument)node;
            foreach (string element in m_RawWriteElements)
            {
                object value = GetType().GetProperty(m_RawProperties[element]).GetValue(this, null);
                if (value != null)
                {
                    XmlElement rawelement = doc.CreateElement(element);
                    rawelement.InnerXml = Convert.ToString(value);
                    node.AppendChild(rawelement);
                }
            }
            foreach (clsDataItemBase item in ItemList)
            {
                // The serializer writes a whole document, so the item goes into one of its own first.
                XmlDocument itemdoc = new XmlDocument();
                using (XmlWriter writer = itemdoc.CreateNavigator().AppendChild())
                {
                    new XmlSerializer(item.GetType()).Serialize(writer, item, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName() }));
                }
                XmlNode child = node.AppendChild(doc.ImportNode(itemdoc.DocumentElement, true));
                item.SaveData(child);
            }
        }
    }
}
