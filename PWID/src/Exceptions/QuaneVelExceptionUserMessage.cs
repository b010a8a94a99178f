using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// A failure whose message is written for the user and is shown as it is.
    /// </summary>
    public class QuaneVelExceptionUserMessage : QuaneVelException
    {
        public QuaneVelExceptionUserMessage(string message) : base(message) { }
    }
}
