using System;

namespace BrinoLin.Services.Application.Communication.CommunicationManagementService {

    /// <summary>
    /// Open Response for errors.
    /// </summary>
    [Serializable]
    public class CommErrorOpenResponse : OpenResponseParameters {
        /// <summary>
        /// The communication error.
        /// </summary>
        public readonly String CommunicationError;
        /// <summary>
        /// The error description.
        /// </summary>
        public readonly String ErrorDescription;
        /// <summary>
        /// The error code.
        /// </summary>
        public readonly Byte[] ErrorCode;
        /// <summary>
        /// The tag.
        /// </summary>
        public readonly String Tag;

        /// <summary>
        /// Creates an error open response.
        /// </summary>
        /// <param name="errorDescription">the error description.</param>
        /// <param name="communicationError">the communication error.</param>
        /// <param name="errorCode">the error code.</param>
        /// <param name="tag">the tag.</param>
        public CommErrorOpenResponse(String errorDescription, String communicationError = null, Byte[] errorCode = null, String tag = null) {
            // Only the description is required. The other fields stay null when omitted, and
            // ToString prints nothing for them.
            this.ErrorDescription = errorDescription;
            this.CommunicationError = communicationError;
            this.ErrorCode = errorCode;
            this.Tag = tag;
        }

        /// <summary>
        /// Every field added here takes part in the hash data. A new field that should distinguish
        /// responses must be added here too.
        /// </summary>
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields) {
            base.OnGetHashData(customHashFields);
            customHashFields.Add(ErrorDescription);
            customHashFields.Add(CommunicationError);
            // The array itself is added, not its bytes. How it contributes depends on how the base
            // class hashes the list.
            customHashFields.Add(ErrorCode);
            customHashFields.Add(Tag);
        }

        /// <summary>
        /// Gets the string representation.
        /// </summary>
        /// <returns>the string representation.</returns>
        public override String ToString() {
            // Stays empty for a null or zero-length code, so the output then ends in "ErrorCode: ;
            // Tag: ...".
            var errorCode = "";
            if (ErrorCode != null && ErrorCode.Length > 0) {
                for (var index = 0; index < ErrorCode.Length; index++) {
                    // Each byte becomes two lowercase hex digits. For example, { 0x0A, 0xFF }
                    // gives "0aff", so the bytes can be read back unambiguously.
                    errorCode += ErrorCode[index].ToString("x2"); // pads with '0' if needed
                }
            }
            return base.ToString() + "; ErrorDescription: " + this.ErrorDescription +
                "; CommunicationError: " + this.CommunicationError + "; ErrorCode: " + errorCode +
                "; Tag: " + this.Tag;
        }
    }

}
