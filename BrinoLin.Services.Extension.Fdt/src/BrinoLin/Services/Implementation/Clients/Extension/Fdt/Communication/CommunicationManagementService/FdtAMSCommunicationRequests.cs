/*
 * Defines two serializable request parameter classes that carry an already formatted XML string,
 * one for open requests and one for abort requests. The open variant also carries a protocol id
 * and hands the channel to its base; each adds its own strings to the list the base class hashes.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.CommunicationManagementService
{
  [Serializable()]
  public class FdtOpenRequestParameters : OpenRequestParameters
  {
    public readonly string FdtXmlDocument;
    public readonly string ProtocolId;

    public FdtOpenRequestParameters(string channel, string FdtXmlDocument, string ProtocolId)
      : base(channel)
    {
      this.FdtXmlDocument = FdtXmlDocument;
      this.ProtocolId = ProtocolId;
    }

    /// <summary>
    /// Adds the document before the protocol id; this override makes no call to the base override.
    /// </summary>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      customHashFields.Add(FdtXmlDocument);
      customHashFields.Add(ProtocolId);
    }
  }


  [Serializable()]
  public class FdtAbortRequestParameters : AbortRequestParameters
  {
    public readonly string FdtXmlDocument;

    public FdtAbortRequestParameters(string FdtXmlDocument)
    {
      this.FdtXmlDocument = FdtXmlDocument;
    }

    /// <summary>
    /// Calls the base override first, so the base's hash fields come before the document.
    /// </summary>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      base.OnGetHashData(customHashFields);
      customHashFields.Add(FdtXmlDocument);
    }
  }
}
