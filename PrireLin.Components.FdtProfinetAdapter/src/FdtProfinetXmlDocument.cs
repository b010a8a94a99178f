using System.Collections.Generic;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Components.FdtProfinetAdapter
{
    /// <summary>
    /// This is the wrapper for the FDT Profinet IO communication document: the Profinet
    /// communication schema is the default namespace, the FDT data types schema is bound to "fdt".
    /// </summary>
    public class FdtProfinetXmlDocument : FdtXmlDocument
    {
        public FdtProfinetXmlDocument(string doc)
            : base(doc, FdtProfinetSupport.PNIO_NAMESPACE, FdtProfinetSupport.GetSchemas(), GetPrefixes())
        {
        }

        /// <summary>
        /// Prefix of the FDT data types schema inside communication documents.
        /// </summary>
        static IDictionary<string, string> GetPrefixes()
        {
            var prefixes = new Dictionary<string, string>();
            prefixes.Add("fdt", "x-schema:FDTDataTypesSchema.xml");
            return prefixes;
        }
    }
}
