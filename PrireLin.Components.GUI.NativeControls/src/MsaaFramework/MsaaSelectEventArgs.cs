/*
 * Selection event data: the AccessibleSelection flags of the request, fixed at construction, plus
 * the inherited Handled field that a handler sets.
 */
using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
    public class MsaaSelectEventArgs : EventHandledEventArgs
    {
        AccessibleSelection flags;

        public AccessibleSelection Flags
        {
            get
            {
                return flags;
            }
        }


        public MsaaSelectEventArgs(bool handled, AccessibleSelection flags)
            : base(handled)
        {
            this.flags = flags;
        }
    }
}
