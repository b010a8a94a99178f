/*
 * Carries a parameter path, a protocol id and an XML document as read-only strings for a set
 * request, and feeds all three into the base class's hash.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService
{
  /// <summary>
  /// Service para
  /// </summary>
  [Serializable()]
  public class SetRequestParameter : CustomHashDataServiceParameterBase
  {
		public readonly string ParameterPath;
		public readonly string ProtocolId;
		public readonly string XmlDocument;

	  public SetRequestParameter(string parameterPath, string protocolId, string xmlDocument)
		{
			ParameterPath = parameterPath;
			ProtocolId = protocolId;
			XmlDocument = xmlDocument;
		}

	  /// <summary>
	  /// The constructor checks none of the values, so a null is added to the hash list as it is;
	  /// the order is path, protocol id, document.
	  /// </summary>
	  protected override void OnGetHashData(ArrayList customHashFields)
    {
      customHashFields.Add(ParameterPath);
      customHashFields.Add(ProtocolId);
			customHashFields.Add(XmlDocument);
    }
  }
}
