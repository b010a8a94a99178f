using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// The action was refused because the same or a locking function is still running.
    /// </summary>
    public class QuaneVelExceptionFunctionAlreadyRunning : QuaneVelException
    {
        public QuaneVelExceptionFunctionAlreadyRunning() : base("The function is already running.") { }

        public QuaneVelExceptionFunctionAlreadyRunning(string message) : base(message) { }
    }
}
