using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// An internal error of the environment; the message is meant for diagnosis, not for the
    /// user.
    /// </summary>
    public class QuaneVelExceptionInternalError : QuaneVelException
    {
        public QuaneVelExceptionInternalError(string message) : base(message) { }

        public QuaneVelExceptionInternalError(string message, Exception innerexception) : base(message, innerexception) { }
    }
}
