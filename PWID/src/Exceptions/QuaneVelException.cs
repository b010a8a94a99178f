using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// Root of the exceptions that the QuaneVel environment and its parts raise.
    /// </summary>
    public class QuaneVelException : Exception
    {
        public QuaneVelException(string message) : base(message) { }

        public QuaneVelException(string message, Exception innerexception) : base(message, innerexception) { }
    }
}
