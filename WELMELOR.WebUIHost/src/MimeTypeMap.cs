namespace WELMELOR.WebUIHost
{
    /// <summary>
    /// The MIME type of a file of a web UI package, by its extension, as the browser control serves it.
    /// </summary>
    internal static class MimeTypeMap
    {
        public static string GetMimeType(string path)
        {
            // The framework's own extension table (application/octet-stream for unknown extensions).
            return System.Web.MimeMapping.GetMimeMapping(path);
        }
    }
}
