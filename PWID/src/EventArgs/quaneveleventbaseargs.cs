/*
 * Empty common base for these event arguments, derived directly from System.EventArgs.
 */
using System;


namespace PWID.EventArgs
{
    public class QuaneVelEventBaseArgs : System.EventArgs
    {
        public QuaneVelEventBaseArgs() : base() { }
    }
}
