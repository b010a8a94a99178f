using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// A running action was cancelled before it finished.
    /// </summary>
    public class QuaneVelExceptionActionCancelled : QuaneVelException
    {
        public QuaneVelExceptionActionCancelled() : base("The action was cancelled.") { }
    }
}
