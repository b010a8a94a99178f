using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Services.Extensions.Fdt.Helper
{
    /// <summary>
    /// The FdtDocumentValidator validates a given document against the xml schema definitions
    /// provided by the FDT Specification V1.00
    /// </summary>
    public class FdtDocumentValidator
    {
        private readonly BrinoLinException _result;
        
        /// <summary>
        /// Validates the given document. The document can be checked afterwards using
        /// the ValidationResult().
        /// </summary>
        /// <param name="document">Input document to validate.</param>
        /// <param name="defaultNamespace"></param>
        public FdtDocumentValidator(string document, string defaultNamespace = null)
        {
            // Starts as Success so that only the two failure paths below change the outcome.
            _result = BrinoLinException.Success;
            try
            {
                var fdtXmlDoc = new FdtXmlDocument(document, defaultNamespace);
                if (!fdtXmlDoc.Valid)
                    _result = new BrinoLinException("Unable to validate document: " + document);
            }
            catch (Exception e)
            {
                // Parse errors are caught here rather than thrown, so the caller always gets a
                // result object and reads it through ValidationResult().
                _result = new BrinoLinException(
                    "Unable to validate document: " + document, e);
            }
            // Logs once for both failure paths; the message carries the whole input document.
            if (!_result.IsSuccess()) Log.Error(this, _result.Message);
        }

        /// <summary>
        /// Returns the validation result.
        /// </summary>
        /// <returns></returns>
        public BrinoLinException ValidationResult()
        {
            return _result;
        }
    }
}
