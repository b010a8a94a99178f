using System;
using System.ComponentModel;
using System.Xml;
using BrinoLin.Infrastructure.Localization;
using log4net;

namespace BrinoLin.BasicDataTypes
{
    /**Wrapper class for holding localized image 
      *@ingroup gBasicTypesInternal
      ***********/
    [Serializable]
    public class LocalizedImageValue : GenericValueBase<LocalizedImage>, IPersistenceSerializer
    {
        /**
        * @brief  Contructor for the LocalizedImageValue class. This sets
        * the namespace and id with which this instance of <code>LocalizedImage</code>
        * is identified.
        * @param resourceNamespace Namespace of the resource that contains the given Id.
        * @param id id of the image within the resource namespace
        */
        public LocalizedImageValue(string resourceNamespace, string id)
            : base(new LocalizedImage(resourceNamespace, id))
        {
        }                

        /**
        * @brief  Contructor for the LocalizedImageValue class. This sets
        * the namespace and id with which this instance of <code>LocalizedImage</code>
        * is identified.
        * @param resourceNamespace Namespace of the resource that contains the given Id.
        * @param uuid unique id to get image. This id is used when Id is null/empty
        */
        public LocalizedImageValue(string resourceNamespace, string id, string uuid)
            : base(new LocalizedImage(resourceNamespace, id, uuid))
        {
        }

        /**
        * @brief  Contructor for the LocalizedImageValue class. This sets
        * the namespace and id with which this instance of <code>LocalizedImage</code>
        * is identified.
        * @param resourceNamespace Namespace of the resource that contains the given Id.
        * @param uuid unique id to get image. This id is used when Id is null/empty
        * @param metaInfo AccessLevel and WriteProtection VSA deserialized information 
        */
        public LocalizedImageValue(string resourceNamespace, string id, string uuid, string metaInfo)
            : base(new LocalizedImage(resourceNamespace, id, uuid, metaInfo))
        {
        }
        
        /**
        * @brief  Constructor for the LocalizedImageValue class. This constructor is needed by the .NET Framework 
        * to implement its general XML serialization functionality. 
        **/
        [Obsolete("Use static DefaultInstance property to get an empty class instance insead of parameterless constructor!", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LocalizedImageValue()
            : base(DefaultValue)
        {
        }
        
        /**
        * @brief  Contructor for the LocalizedImageValue class.This sets
        * the given LocalizedImage instance with which this class instance
        * is identified.
        * @param data LocalizedImage instance that has to be identified by this instance of the class
        */
        public LocalizedImageValue(LocalizedImage data)
            : base(data)
        {
        }

        /**
        * @brief gets the namespace of the resource that has been wrapped by this instance
        * of this class.
        * @return  string value of the LocalizedImage namespace
        */
        public String ResourceNamespace
        {
            // Every property reads through Value, and the base constructor rejects a null image,
            // so these getters only fail if the image itself returns null.
            get { return Value.ResourceNamespace; }
        }

        /**
        * @brief gets the id of the LocalizedImage resource that has been wrapped by this instance
        * of this class.
        * @return  string value of the LocalizedImage id
        */
        public String Id
        {
            get { return Value.Id; }
        }

        /**
        * @brief gets the uuid of the LocalizedImage resource that has been wrapped by this instance
        * of this class. If id is null or empty(Used in the case of picture values) then this id is used to
        * fetch the localizedimage.
        * @return  string value of the localized image uuid
        */
        public String Uuid
        {
            get { return Value.Uuid; }
        }

        /**
         * @brief Serializes the localizedImageValue into XML element
         * 
         * @param e XMLElement where the localized image object xml
         * should be serialized to.
        **/
        public void Serialize(XmlElement e)
        {
            // writes the namespace into Namespace element
            XmlElement subelement = e.OwnerDocument.CreateElement("Namespace");
            // Only the namespace and the id are written; the uuid and the meta information are not
            // kept, so an image found by uuid alone comes back with an empty id after a round
            // trip.
            subelement.InnerText = ResourceNamespace;
            e.AppendChild(subelement);

            // writes the id into Id element
            subelement = e.OwnerDocument.CreateElement("Id");
            // A null id writes an empty element, so after reading it back Id is an empty string
            // rather than null.
            subelement.InnerText = Id;
            e.AppendChild(subelement);
        }

        /**
         * @brief Deserializes the localizedImageValue from XML element
         * 
         * @param e XMLElement where the localized image object xml
         * should be deserialized from.
        **/
        public Object Deserialize(XmlElement e)
        {
            // parses xml for element Namespace
            XmlElement subelement = e.GetElementsByTagName("Namespace")[0] as XmlElement;
            // If the Namespace element is missing, the indexer yields null and this line throws a
            // NullReferenceException; the element is not optional.
            String resourceNamespace = subelement.InnerText;

            // parses xml for element Id
            subelement = e.GetElementsByTagName("Id")[0] as XmlElement;
            String id = subelement.InnerText;

            // Only the two-argument constructor is used, which matches what Serialize writes.
            return new LocalizedImageValue(resourceNamespace, id);
        }

        /**
        * @brief Default value that need to be used to avoid crashes when class is used by an XML serilizer
        * 
        * The default value is the empty localized image.
        */

        private static readonly LocalizedImage DefaultValue = LocalizedImage.Empty;

        /**
         * Use this Empty localizedImageValue instance instead of creating an empty instance again and again in the
         * set lines. Use this Empty variable as the common default Empty localizedImage instance for the entire life time of the
         * application.
         */
        public static readonly LocalizedImageValue Empty = new LocalizedImageValue(DefaultValue);
    }
}
