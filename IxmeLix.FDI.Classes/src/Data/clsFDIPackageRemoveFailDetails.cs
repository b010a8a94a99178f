namespace IxmeLix.FDI.Classes.Data
{
    /// <summary>
    /// One entry of the "failed" list of a -remove reply.
    /// </summary>
    public class clsFDIPackageRemoveFailDetails
    {
        //        - eddGuid		string	The unique GUID of the Electronic Device Description (EDD).
        //- failure	string	An error description.
        //- errorId		number	The internal error id.
        //- errorDetails		string	The detailed error description.

        public string EddGuid { get; set; }

        [Newtonsoft.Json.JsonProperty("failure")]
        public string Error { get; set; }

        [Newtonsoft.Json.JsonProperty("errorId")]
        public int ErrorId { get; set; }

        [Newtonsoft.Json.JsonProperty("errorDetails")]
        public string ErrorDetails { get; set; }

        /// <summary>
        /// Joins the non-empty parts with " - ", skipping an ErrorId of 0. Example: Error "busy",
        /// ErrorId 5, no details gives "busy - 5".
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
