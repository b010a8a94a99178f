/*
 * Byte codes for service functions and their error replies; Idle and Abort share the value 0x48.
 */
namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
    #region Using Directives

    #endregion Using Directives

    public enum EC2FunctionNumber : byte
    {
        Idle = 0x48,
        ResourceManagerResponse = 0x56,
        Initiate = 0x57,
        Abort = 0x48, //Alias: Idle
        Read = 0x5E,
        Write = 0x5F,

        //Service ended with an error
        InitiateError = 0xD7,
        /// <summary>
        /// Each error code is its success code plus 0x80, e.g. Read 0x5E becomes ReadError 0xDE.
        /// </summary>
        ReadError = 0xDE,
        WriteError = 0xDF
    } // EC2FunctionNumber
} // PrireLin.Services.ProtocolSpecific.Obtanor
