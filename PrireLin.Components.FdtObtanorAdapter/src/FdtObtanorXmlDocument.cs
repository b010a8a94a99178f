using System.Collections.Generic;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace PrireLin.Components.FdtObtanorAdapter
{
  /// <summary>
  /// This is the wrapper for the FDT xml document
  /// </summary>
  public class FdtObtanorXmlDocument : FdtXmlDocument
  {

    /// <summary>
    /// The Obtanor DPV1 communication schema is the default namespace; the referenced data type
    /// schemas are bound to prefixes.
    /// </summary>
    public FdtObtanorXmlDocument(string doc) : base(doc, "x-schema:FDTObtanorDPV1CommunicationSchema.xml", FdtDpv1Support.GetSchemas(), GetPrefixes())
    {
    }

    /// <summary>
    /// Prefixes used for the FDT data type and DTM parameter schemas inside communication
    /// documents.
    /// </summary>
    static IDictionary<string,string> GetPrefixes()
    {
      var prefixes = new Dictionary<string, string>();
      prefixes.Add("fdt", "x-schema:FDTDataTypesSchema.xml");
      prefixes.Add("fdtparams", "x-schema:DTMParameterSchema.xml");
      return prefixes;

    }
  }
}
