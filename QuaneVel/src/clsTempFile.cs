using System;

namespace QuaneVel
{
    /// <summary>
    /// The session's temporary files; created at start-up and disposed at shutdown. Nothing in the
    /// program hands out a temporary file through it yet, so disposing has nothing to delete.
    /// </summary>
    public class clsTempFile : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
