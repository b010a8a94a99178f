using System;

namespace InstallerTool.Core
{
    /// <summary>
    /// A known failure of the installation; Program turns its ErrorCode into the exit code.
    /// </summary>
    public class DtmInstallerException : Exception
    {
        public DtmInstallerException(string message, ErrorCode errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public DtmInstallerException(string message, ErrorCode errorCode, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; }
    }
}
