/*
 * Event data with a public Handled field that handlers can set, seeded by the constructor.
 */
using System;

namespace PrireLin.Components.GUI.NativeControls
{
    public class EventHandledEventArgs : EventArgs
    {
        public bool Handled;


        public EventHandledEventArgs(bool handled)
        {
            Handled = handled;
        }
    }
}
