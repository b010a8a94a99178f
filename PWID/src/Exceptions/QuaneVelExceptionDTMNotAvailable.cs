using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// The DTM of a node is not available (not installed or not loadable).
    /// </summary>
    public class QuaneVelExceptionDTMNotAvailable : QuaneVelException
    {
        public QuaneVelExceptionDTMNotAvailable(string message) : base(message) { }
    }
}
