/*
 * Builds the XML skeletons for PROFINET IO FDT communication documents and loads the two embedded
 * schemas used to check them. GetSchemas fills one shared static schema collection on first use,
 * and the static field initializer calls it once when the type loads. CreateBaseDocument creates
 * an FDT root in the PNIO namespace. CreateBaseXmlElement creates child elements in that same
 * namespace, which the document manager's "default:" XPath lookups depend on.
 */
using System.Xml;
using System.Xml.Schema;
using System.Reflection;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Infrastructure.Helper;
using PrireLin.Services.ProtocolSpecific.Profinet;
using BrinoLin.Infrastructure.Localization;

namespace PrireLin.Components.FdtProfinetAdapter
{
    public class FdtProfinetSupport
    {
        #region Constants

        public const string PNIO_NAMESPACE = "x-schema:FDTProfinetIOCommunicationSchema.xml";

        #endregion

        // **********************************************************************
        #region Private Attributes

        private static XmlSchemaCollection _schemas = GetSchemas();

        #endregion

        // **********************************************************************
        #region Static Methods

        public static XmlSchemaCollection GetSchemas()
        {
            // Locking on the type makes concurrent first calls build the collection only once;
            // every later call returns the cached instance.
            lock (typeof(FdtProfinetSupport))
            {
                if (_schemas == null)
                {
                    EmbeddedResourceXmlResolver CoDIAResolver = new EmbeddedResourceXmlResolver();
                    CoDIAResolver.AddSource(Assembly.GetAssembly(typeof(FdtProfinetCommDocumentManager)),
                        "PrireLin.Components.FdtProfinetAdapter.Resources");

                    _schemas = new XmlSchemaCollection();

                    // Each schema is read from a resource embedded in this assembly, so no schema
                    // file is needed on disk.
                    XmlTextReader schemaReader = new XmlTextReader(ResourceManager.GetEmbeddedResourceFromAssembly(
                            typeof(FdtProfinetCommDocumentManager), "PrireLin.Components.FdtProfinetAdapter.Resources.FDTDataTypesSchema.xml"));
                    schemaReader.ProhibitDtd = true;
                    _schemas.Add("x-schema:FDTDataTypesSchema.xml", schemaReader);

                    schemaReader = new XmlTextReader(ResourceManager.GetEmbeddedResourceFromAssembly(
                            typeof(FdtProfinetCommDocumentManager), "PrireLin.Components.FdtProfinetAdapter.Resources.FDTProfinetIOCommunicationSchema.xml"));
                    schemaReader.ProhibitDtd = true;
                    // The communication schema is added with the resolver, so any schema it
                    // references is looked up among this assembly's embedded Resources.
                    _schemas.Add(PNIO_NAMESPACE, schemaReader, CoDIAResolver);
                }

                return _schemas;
            }
        }
        
        /// <summary>
        /// This method returns a document fullfilling the basic requirements of the FDT
        /// specification without any ContainerID or FunctionID.
        /// </summary>
        /// <returns>the created base document.</returns>
        public static XmlDocument CreateBaseDocument()
        {
            XmlDocument profinetXml = new XmlDocument();
            profinetXml.AppendChild(profinetXml.CreateXmlDeclaration("1.0", "", ""));

            // The root has no prefix, so PNIO_NAMESPACE becomes the default namespace and child
            // elements made by CreateBaseXmlElement serialize without a prefix.
            XmlElement fdtRoot = profinetXml.CreateNode(XmlNodeType.Element, "FDT", PNIO_NAMESPACE) as XmlElement;
            profinetXml.AppendChild(fdtRoot);

            // Binding "fdt" to the data-types namespace lets attributes such as manufacturerId,
            // set in that namespace by callers, appear with the fdt prefix.
            XmlAttribute addNamespaceXmlns = profinetXml.CreateAttribute("xmlns:fdt");
            addNamespaceXmlns.Value = "x-schema:FDTDataTypesSchema.xml";
            fdtRoot.Attributes.Append(addNamespaceXmlns);

            return profinetXml;
        }

        public static XmlElement CreateBaseXmlElement(XmlDocument doc, string name)
        {
            return doc.CreateElement(name, PNIO_NAMESPACE);
        }

        #endregion
    }
}
