/*
 * Wraps one already formatted FDT XML transaction document and its transaction identifier as a
 * serializable transaction request.
 */
using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Communication.TransactionManagementService
{
  [Serializable()]
  public class FdtTransactionRequestParameters : PrireLin.Services.Application.Communication.TransactionManagementService.TransactionRequestBase
  {
    public readonly string FdtXmlDocument;

    public readonly string TransactionIdentifier;

    public FdtTransactionRequestParameters(string transactionIdentifier, string fdtXmlDocument)
    {
      TransactionIdentifier = transactionIdentifier;
      FdtXmlDocument = fdtXmlDocument;
    }
    /// <summary>
    /// The base's hash fields come first, then the document, then the identifier; the constructor
    /// accepts nulls, which are added to the list as they are.
    /// </summary>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      base.OnGetHashData(customHashFields);
      customHashFields.Add(FdtXmlDocument);
      customHashFields.Add(TransactionIdentifier);
    }
  }
}
