using System.Xml;

namespace PrireLin.Services.Extensions.Fdt.Helper
{

    public static class InvokeFunction
    {

        /// <summary>
        /// creates a document with an empty FDT - Tag. 
        /// The FDT-Tag can support functions or events defined in 
        /// the FDT-Xml-Schema
        /// </summary>
        /// <param name="id">the short function id to the
        /// subfunction to call</param>
        /// <returns>xmldocument with the FDT-tag</returns>
        public static XmlDocument CreateDocument(string id)
        {
            // The document is built as an FDT element holding one FDTFunctionCall element whose
            // functionId attribute carries the given id.
            XmlDocument doc = new XmlDocument();
            //insert header line
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "", ""));
            //insert FDT - Tag with namespace
            XmlElement fdtRoot = doc.CreateElement("FDT",
                                                   "x-schema:DTMFunctionCallSchema.xml");
            // The root has to be appended before any child, because the XmlDocument accepts only
            // one document element.
            doc.AppendChild(fdtRoot);
            //additional namespace to reference the function defined in the DtmFunctionsSchema
            //this definition would be redundant, but for backwards compatibility -> keep this definition
            XmlAttribute namespaceDef = doc.CreateAttribute("xmlns:func");
            namespaceDef.Value = "x-schema:DTMFunctionsSchema.xml";
            // Adding the func prefix declaration by hand makes the prefix visible on the root, so
            // consumers that expect it there can still resolve it.
            fdtRoot.Attributes.Append(namespaceDef);
            
            //FDTFunctionCall-Tag, to reference the function
            XmlElement fdtFunctionCall = doc.CreateElement("FDTFunctionCall",
                                                           "x-schema:DTMFunctionCallSchema.xml");
            fdtRoot.AppendChild(fdtFunctionCall);
            //insert function-attribute with correct namespace
            fdtFunctionCall.SetAttribute("functionId", "x-schema:DTMFunctionsSchema.xml", id);
            return doc;
        }

        /// <summary>
        /// gets the function id, if you have 
        /// an fdt document
        /// </summary>
        /// <param name="doc">the input document, must be
        /// supporting the FDT-Xml-Schema</param>
        /// <returns>the short integer id to call a function</returns>
        public static int GetFunctionId(FdtXmlDocument doc)
        {
            // The default prefix has to be bound by the FdtXmlDocument; if the node is missing,
            // element is null and the next line throws.
            XmlElement element =
            doc.SelectSingleNode("/default:FDT/default:FDTFunctionCall")
                            as XmlElement;

            // XmlConvert throws on an empty or non-numeric attribute, because GetAttribute returns
            // an empty string when the attribute is absent.
            int id = XmlConvert.ToInt32(
                element.GetAttribute("functionId",
                                     "x-schema:DTMFunctionsSchema.xml")
                );

            return id;
        }

        /// <summary>
        /// Returns the operationPhase attribute of the function call, or an empty string when it is
        /// absent.
        /// </summary>
        public static string GetOperationPhase(FdtXmlDocument doc)
        {
            XmlElement element =
                doc.SelectSingleNode("/default:FDT/default:FDTFunctionCall")
                            as XmlElement;

            // This lookup uses the operation phase schema namespace, not the functions namespace
            // used for functionId.
            string operationPhase = element.GetAttribute(
                                        "operationPhase",
                                        "x-schema:FDTOperationPhaseSchema.xml"
                                    );
            return operationPhase;
        }
    }
}
