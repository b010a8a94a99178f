using Newtonsoft.Json;

namespace IxmeLix.FDI.Classes.Data
{
    /// <summary>
    /// One entry of the "failed" list of an -add reply; ErrorId is 0 when the reply omits it.
    /// </summary>
    public class clsFDIPackageAddFailDetails
    {
        //--package	string	The path to the failed FDI package.
        //--error	string	An error description.
        //--errorId		number	The internal error id.
        //--errorDetails		string	The detailed error description.

        [Newtonsoft.Json.JsonProperty("package")]
        public string Package { get; set; }

        [Newtonsoft.Json.JsonProperty("error")]
        public string Error { get; set; }

        [Newtonsoft.Json.JsonProperty("errorId")]
        public int ErrorId { get; set; }

        [Newtonsoft.Json.JsonProperty("errorDetails")]
        public string ErrorDetails { get; set; }

        /// <summary>
        /// Same joining as for remove failures. Example: no error text, ErrorId 0, details "bad
        /// zip" gives "bad zip".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ErrorDescription
        {
            get
            {
                string retval = Error ?? "";
                if (ErrorId != 0)
                {
                    retval += ((retval == "") ? "" : " - ") + ErrorId.ToString();
                }
                if (!string.IsNullOrEmpty(ErrorDetails))
                {
                    retval += ((retval == "") ? "" : " - ") + ErrorDetails;
                }
                return retval;
            }
        }
    }
}
