/*
 * Carries the ReleaseReason for a release event in a public field that handlers can overwrite.
 */
using System;

namespace PrireLin.Frameworks.GUIBase
{
    public class ReleaseEventArgs : EventArgs
    {
        public ReleaseReason ReleaseReason;
        
        public ReleaseEventArgs(ReleaseReason releaseReason)
        {
            this.ReleaseReason = releaseReason;
        }
    }
}
