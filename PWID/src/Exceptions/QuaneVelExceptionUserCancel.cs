using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// The user cancelled the action. Callers pass it on silently instead of reporting it as a
    /// failure.
    /// </summary>
    public class QuaneVelExceptionUserCancel : QuaneVelException
    {
        public QuaneVelExceptionUserCancel() : base("The action was cancelled by the user.") { }
    }
}
