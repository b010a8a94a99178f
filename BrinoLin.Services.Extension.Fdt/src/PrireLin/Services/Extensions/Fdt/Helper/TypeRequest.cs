using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using System.Xml.Serialization;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.DirectExecutionService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using System.Xml.XPath;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
	/// <summary>
	/// TypeRequest contains several helper functions which read device parameters and return a DtmType.
	/// </summary>
	public class TypeRequest
	{
		/// <summary>
		/// Read Device Parameters as DtmType from Device Parameters in Fdt XML document. The data returned in a DtmType
		/// typically includes the device model and possible model type derivations, to be used by PAC.
		/// </summary>
		/// <param name="fdtXmlDocumentString">XML document containing information in FDT xml standard with device parameters 
		/// (mananatory elements DeviceType, ProductTypes, VendorInformation).</param>
		/// <returns>DtmType with information about the device according to defintions in FDT DTM standard: 
		/// manufacturer, device and variant, or null if the document is not valid.</returns>
		public static DtmType ReadDeviceParamsFromFdtXml(string fdtXmlDocumentString)
		{
			// The document is checked against the TypeRequest schema, so only documents matching
			// it are read.
			FdtXmlDocument FdtDocument = new FdtXmlDocument(fdtXmlDocumentString, "x-schema:TypeRequestSchema.xml");

			// An invalid document yields null rather than an exception, so callers must check the
			// result.
			if(FdtDocument.Valid == true)
			{
				return (DtmParameters.ReadDeviceParamsFromFdtXml(FdtDocument));
			}
			else
			{
				return null;
			}
		}
	}
}
