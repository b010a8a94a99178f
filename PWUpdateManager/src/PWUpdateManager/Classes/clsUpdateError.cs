namespace PWUpdateManager.Classes
{
    /// <summary>
    /// One line of the update error list: an error of the last refresh (an update server that could
    /// not be read), as the update manager reports it.
    /// </summary>
    public class clsUpdateError
    {
        public clsUpdateError(string vendor, string source, string address, string message)
        {
            Vendor = vendor;
            Source = source;
            Address = address;
            Message = message;
        }

        public string Vendor { get; private set; }

        public string Source { get; private set; }

        public string Address { get; private set; }

        public string Message { get; private set; }
    }
}
