using System;
using System.Collections;

namespace PrireLin.Services.Application.Communication.TransactionManagementService {

  /// <summary>
  /// Error transaction response.
  /// </summary>
  [Serializable]
  public class CommErrorTransactionResponse : TransactionResponseBase {

    /// <summary>
    /// Communication error. This property is null when the response contains <see cref="CommErrorTransactionResponse.ErrorCode"><c>ErrorCode</c></see>.
    /// </summary>
    public readonly string CommunicationError;

    /// <summary>
    /// Error description. The properety is the same as <see cref="CoDIA.Infrastructure.Exceptions.CoDIAException.Explanation"><c>CoDIAException.Explanation</c></see>.
    /// </summary>
    public readonly string ErrorDescription;

    /// <summary>
    /// The optional raw error code. This property is null when the response contains <see cref="CommErrorTransactionResponse.CommunicationError"><c>CommunicationError</c></see>.
    /// </summary>
    public readonly byte[] ErrorCode;

    /// <summary>
    /// A protocol dependand informational tag. The tag gives hints to the caller about the error occured.
    /// This string value is currently only used with OBTANOR:
    /// </summary>
    public readonly string Tag;

    /// <summary>
    /// Initialization of the class.
    /// </summary>
    /// <param name="errorDescription"><inheritdoc cref="CommErrorTransactionResponse.ErrorDescription" select="inheritdoc/summary/node()"/></param>
    /// <param name="communicationError"><inheritdoc cref="CommErrorTransactionResponse.CommunicationError" select="inheritdoc/summary/node()"/></param>
    /// <param name="errorCode"><inheritdoc cref="CommErrorTransactionResponse.ErrorCode" select="inheritdoc/summary/node()"/></param>
    /// <param name="tag"><inheritdoc cref="CommErrorTransactionResponse.Tag" select="inheritdoc/summary/node()"/></param>
    public CommErrorTransactionResponse(string errorDescription, string communicationError = null,
      byte[] errorCode = null, string tag = null) {

      // Values are stored as given; ErrorCode keeps the caller's array, so later changes to that
      // array show up in this response.
      ErrorDescription = errorDescription;
      CommunicationError = communicationError;
      ErrorCode = errorCode;
      Tag = tag;
    }

    /// <summary>
    /// Get object hash information.
    /// </summary>
    /// <param name="customHashFields">Fields which are added in addition to the default hash implementation.</param>
    protected override void OnGetHashData(ArrayList customHashFields) {

      // Base fields go first; any field added to this class must also be added here so that
      // responses differing only in it hash differently.
      base.OnGetHashData(customHashFields);
      customHashFields.Add(ErrorDescription);
      customHashFields.Add(CommunicationError);
      customHashFields.Add(ErrorCode);
      customHashFields.Add(Tag);
    }

    /// <summary>
    /// The string representation.
    /// </summary>
    public override string ToString() {

      // A null or empty ErrorCode prints as nothing after its label.
      string errorCode = "";
      if (ErrorCode != null && ErrorCode.Length > 0) {
        // Two lowercase hex digits per byte with no separators: { 0x1A, 0x05 } gives "1a05".
        for (int i = 0; i < ErrorCode.Length; i++)
          errorCode += ErrorCode[i].ToString("x2");
      }

      // Null strings concatenate as empty, so missing fields still print their labels.
      return base.ToString() + "; ErrorDescription: " + ErrorDescription + "; CommunicationError: " +
        CommunicationError + "; ErrorCode: " + errorCode + "; Tag: " + Tag;
    }
  }
}
