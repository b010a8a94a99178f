using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Schema;

using BrinoLin.Infrastructure.Logging;

using PrireLin.Infrastructure.Helper;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    /// <summary>
    /// XmlDocument that validates on load against the shared FDT schemas and carries a namespace
    /// manager with the common FDT prefixes for XPath queries.
    /// </summary>
    public class FdtXmlDocument : XmlDocument
    {
        private readonly XmlNamespaceManager _nsm;
        private bool _valid = true;

        /// <summary>
        /// Creates an empty document. The "default" prefix is bound only when a namespace is given.
        /// </summary>
        public FdtXmlDocument(string defaultNamespace)
        {
            _nsm = new XmlNamespaceManager(NameTable);
           
            AddCommonPrefixes();
            
            if (defaultNamespace != null)
                _nsm.AddNamespace("default", defaultNamespace);
        }

        public FdtXmlDocument(string doc, XmlSchemaCollection additionalSchemas, IDictionary<string, string> additionalPrefixes)
            : this(doc, null, additionalSchemas, additionalPrefixes)
        {            
        }

        public FdtXmlDocument(string doc, string defaultNamespace)
            : this(doc, defaultNamespace, null, null)
        {

        }

        /// <summary>
        /// Parses and validates doc. Valid is false if a validation event fires, loading throws, or
        /// the root namespace differs from defaultNamespace. The document is never left unloaded
        /// because of a validation error alone.
        /// </summary>
        public FdtXmlDocument(string doc, string defaultNamespace, XmlSchemaCollection additionalSchemas, IDictionary<string, string> additionalPrefixes = null)
        {
            // Disables entity resolution on the document itself.
            XmlResolver = null;

            XmlTextReader reader = new XmlTextReader(new StringReader(doc));
            reader.WhitespaceHandling = WhitespaceHandling.Significant;

            XmlValidatingReader reader2 = new XmlValidatingReader(reader);

            // Any external entity or schema reference during validation throws, because MyResolver
            // refuses every request.
            reader2.XmlResolver = new XmlSecureResolver(new MyResolver(), string.Empty);
            reader2.ValidationType = ValidationType.Schema;
            reader2.ValidationEventHandler += ValidationEventHandler;

            // The shared FDT schemas are always added; additional schemas only extend them.
            reader2.Schemas.Add(FdtSchemas.GetSchemas());

            if (additionalSchemas != null)
                reader2.Schemas.Add(additionalSchemas);
            
            try
            {
                Load(reader2);
            }
            catch (Exception ex)
            {
                Log.Warn(this, "Validation failed (exception): " + doc, ex);
                _valid = false;
                try
                {
                    // Falls back to a plain load without validation, leaving _valid false. If that
                    // also fails, the document stays empty and DocumentElement is null.
                    LoadXml(doc);

                }
                catch (Exception ex2)
                {
                    Log.Warn(this, "Loding document without validation also failed (exception): " + doc, ex2);
                }
            }

            reader2.Close();

            // The manager is rebuilt from NameTable after loading; prefixes added here are what
            // XPath queries resolve against.
            _nsm = new XmlNamespaceManager(NameTable);
            AddCommonPrefixes();

            if (additionalPrefixes != null)
            {
                foreach (KeyValuePair<string, string> entry in additionalPrefixes)
                {
                    // AddNamespace may override a common prefix of the same name.
                    _nsm.AddNamespace(entry.Key, entry.Value);                    
                }
            }            

            if (defaultNamespace != null)
            {
                _nsm.AddNamespace("default", defaultNamespace);
                if (DocumentElement != null && DocumentElement.NamespaceURI != defaultNamespace)
                {
                    Log.Warn(this, "Validation failed: Unexpected default namespace: " + DocumentElement.NamespaceURI + " instead of " + defaultNamespace, null);
                    _valid = false;
                }
            }
        }

        private void AddCommonPrefixes()
        {
            _nsm.AddNamespace(FdtSchemas.DATATYPES_PREFIX, FdtSchemas.FDTDATATYPES_NAMESPACE);
            _nsm.AddNamespace(FdtSchemas.DTMINFORMATION_PREFIX, FdtSchemas.DTMINFORMATION_NAMESPACE);
            _nsm.AddNamespace(FdtSchemas.DTMAPPLICATIONID_PREFIX, FdtSchemas.FDTAPPLICATIONID_NAMESPACE);
            _nsm.AddNamespace(FdtSchemas.DTMPARAMETERS_PREFIX, FdtSchemas.DTMPARAMETERS_NAMESPACE);

            _nsm.AddNamespace(FdtSchemas.FDTFFDATATYPES_PREFIX, FdtSchemas.FDTFFDATATYPES_NAMESPACE);
            _nsm.AddNamespace(FdtSchemas.FDTFFH1MANAGEMENT_PREFIX, FdtSchemas.FDTFFH1MANAGEMENTSCHEMA_NAMESPACE);
            _nsm.AddNamespace(FdtSchemas.FDTFFFMS_PREFIX, FdtSchemas.FDTFFFMS_NAMESPACE);

            _nsm.AddNamespace(FdtSchemas.DTMFUNCTIONS_PREFIX, FdtSchemas.DTMFUNCTIONCALL_NAMESPACE);
            _nsm.AddNamespace(FdtSchemas.DTMIDENT_PREFIX, FdtSchemas.DTMIDENT_NAMESPACE);

            _nsm.AddNamespace("pnio", "x-schema:FDTProfinetIOParameterSchema.xml");            
        }

        public XmlNode SelectSingleNode(string xpath)
        {
            return SelectSingleNode(xpath, _nsm);
        }

        public XmlNodeList SelectNodes(string xpath)
        {
            return SelectNodes(xpath, _nsm);
        }

        public bool Valid { get { return _valid; } }
        public XmlNamespaceManager NamespaceManager { get { return _nsm; } }

        public string FormattedOuterXml
        {
            get { return XmlDocumentFormatter.Format(this); }
        }

        private void ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            Log.Warn(this, "Validation failed: " + args.Message, args.Exception);
            _valid = false;
        }

        /// <summary>
        /// Refuses every entity request, so documents can only refer to schemas already loaded.
        /// </summary>
        private class MyResolver : XmlResolver
        {
            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                throw new NotSupportedException();
            }

            public override ICredentials Credentials
            {
                set { throw new NotSupportedException(); }
            }

            
        }
    }
}
