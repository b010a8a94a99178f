using System;


namespace PWID.Exceptions
{
    /// <summary>
    /// A handler of a Valid event vetoed the action (set Cancel).
    /// </summary>
    public class QuaneVelExceptionValidCancel : QuaneVelException
    {
        public QuaneVelExceptionValidCancel() : base("The action was cancelled by a validation handler.") { }
    }
}
