using System;


namespace PWID.Classes
{
    /// <summary>
    /// Info object about an error from UpdateManager.<br/>
    /// An return array contains these objects.
    /// </summary>
    public class QuaneVelUpdateManagerError
    {
        /// <summary>
        /// Initializes the update manager error object.
        /// </summary>
        public QuaneVelUpdateManagerError(DateTime date, string vendor, string source, string address, Exception exception)
        {
            // Properties have private setters, so the values are fixed after construction.
            this.Date = date;
            this.Source = source;
            this.Address = address;
            this.Exception = exception;
            this.Vendor = vendor;
        }


        /// <summary>
        /// Date of error.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Source of error.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// Address of source 
        /// </summary>
        public string Address { get; private set; }

        /// <summary>
        /// Exception of error.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Vendor name
        /// </summary>
        public string Vendor { get; private set; }
    }
}
