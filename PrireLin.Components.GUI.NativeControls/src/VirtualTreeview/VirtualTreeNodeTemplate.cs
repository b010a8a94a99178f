/*
 * Holds a tree node's fixed settings plus a dictionary of extra properties and writes them as
 * attributes of an XML element. Serialize creates an element named by XmlTag in the parent's
 * document and passes it to SerializeInternal. SerializeInternal writes only values that differ
 * from their defaults, then every dictionary entry as an attribute. Derived templates can override
 * the properties and SerializeInternal, reusing SerializeSetAttribute.
 */
using System;
using System.Drawing;
using System.Xml;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview
{
    public class VirtualTreeNodeTemplate
    {
        public const string XmlTag = "NodeTemplate";
        public const string XmlIdAttribute = "id";
        public const string XmlNameAttribute = "name";
        public const string XmlTextAttribute = "text";
        public const string XmlTagAttribute = "tag";
        public const string XmlEnabledAttribute = "enabled";
        public const string XmlCollapsedAttribute = "collapsed";
        public const string XmlCanBeRootedAttribute = "canBeRooted";
        public const string XmlCheckedAttribute = "checked";
        public const string XmlCanBeCheckedAttribute = "canBeChecked";
        /// <summary>
        /// These defaults match the field initializers and the skip checks in SerializeInternal.
        /// </summary>
        protected const bool XmlEnabledAttributeDefault = true;
        protected const bool XmlCollapsedAttributeDefault = false;
        protected const bool XmlCanBeRootedAttributeDefault = false;
        protected const bool XmlCheckedAttributeDefault = false;
        protected const bool XmlCanBeCheckedAttributeDefault = false;

        private string id;
        private string name;
        private string text;
        private Image image;
        private object tag;
        private bool enabled = true;
        private bool collapsed;
        private bool canBeChecked;
        private bool isChecked;
        private bool canBeRooted;
        private PropertyDictionary properties;

        /// <summary>
        /// Leaves the id unset for derived types; the public constructor requires one.
        /// </summary>
        protected VirtualTreeNodeTemplate()
        {
            properties = new PropertyDictionary();
        }

        public VirtualTreeNodeTemplate(string templateId)
            : this()
        {
            // An empty id is rejected as well as null.
            if (templateId == null || templateId.Length == 0)
                throw new ArgumentException("templateId must not be null or empty!", "templateId");
            this.id = templateId;
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public virtual string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public virtual Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        public virtual object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        public virtual bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public virtual bool Collapsed
        {
            get
            {
                return collapsed;
            }
            set
            {
                collapsed = value;
            }
        }

        public virtual bool CanBeChecked
        {
            get
            {
                return canBeChecked;
            }
            set
            {
                canBeChecked = value;
            }
        }

        public virtual bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
            }
        }

        public virtual bool CanBeRooted
        {
            get
            {
                return canBeRooted;
            }
            set
            {
                canBeRooted = value;
            }
        }

        /// <summary>
        /// Returns the same dictionary instance each time; callers add entries to it in place, and
        /// they are serialized as attributes.
        /// </summary>
        public PropertyDictionary Properties
        {
            get
            {
                return properties;
            }
        }

        public virtual XmlNode Serialize(XmlNode parentNode)
        {
            // parentNode must belong to a document, because an XmlDocument itself has a null
            // OwnerDocument.
            XmlElement newNode = parentNode.OwnerDocument.CreateElement(XmlTag);
            return SerializeInternal(newNode);
        }

        protected virtual XmlNode SerializeInternal(XmlNode storageNode)
        {
            // Empty or null strings are skipped, so an empty name or text produces no attribute.
            if (id != null && id.Length > 0)
                SerializeSetAttribute(storageNode, XmlIdAttribute, id);
            if (name != null && name.Length > 0)
                SerializeSetAttribute(storageNode, XmlNameAttribute, name);
            if (text != null && text.Length > 0)
                SerializeSetAttribute(storageNode, XmlTextAttribute, text);
            // The tag is written as its ToString result.
            if (tag != null)
                SerializeSetAttribute(storageNode, XmlTagAttribute, tag.ToString());
            // Booleans are written with bool.ToString, giving "True" or "False". Example: a
            // disabled, collapsed node gets enabled="False" and collapsed="True", and no other
            // boolean attributes.
            if (enabled != true)
                SerializeSetAttribute(storageNode, XmlEnabledAttribute, enabled.ToString());
            if (collapsed != false)
                SerializeSetAttribute(storageNode, XmlCollapsedAttribute, collapsed.ToString());
            if (canBeChecked != false)
                SerializeSetAttribute(storageNode, XmlCanBeCheckedAttribute, canBeChecked.ToString());
            if (isChecked != false)
                SerializeSetAttribute(storageNode, XmlCheckedAttribute, isChecked.ToString());
            if (canBeRooted != false)
                SerializeSetAttribute(storageNode, XmlCanBeRootedAttribute, canBeRooted.ToString());
            // Dictionary entries are written after the fixed attributes, with each entry's name
            // used as the attribute name.
            foreach (PropertyDictionary.PropertyDictionaryEntry kvp in properties)
            {
                SerializeSetAttribute(storageNode, kvp.Name, kvp.Value);
            }
            return storageNode;
        }

        protected void SerializeSetAttribute(XmlNode targetNode, string attributeName, string attributeValue)
        {
            XmlAttribute newAttribute = targetNode.OwnerDocument.CreateAttribute(attributeName);
            newAttribute.Value = attributeValue;
            // The attribute is created in the target's document before it is appended, as XmlNode
            // requires.
            targetNode.Attributes.Append(newAttribute);
        }
    }
}
