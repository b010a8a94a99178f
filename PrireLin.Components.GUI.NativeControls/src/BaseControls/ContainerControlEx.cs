namespace PrireLin.Components.GUI.NativeControls.BaseControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    [ToolboxItem(false)]
    public class ContainerControlEx : ContainerControl
    {
        private const int ControlStateNoZOrder = 0x00000100;

        private bool inSelect;

        protected override Padding DefaultMargin
        {
            get { return Padding.Empty; }
        }

        private bool HasFocusableChild()
        {
            Control c = null;
            do
            {
                c = GetNextControl(c, true);
            }
            while (c != null && !(c.CanSelect && c.TabStop));
            return c != null;
        }

        protected override void Select(bool directed, bool forward)
        {
            bool focusPassedOn = false;
            if (!inSelect)
            {
                // Only a directed (Tab) entry with no selectable tab stop inside passes focus on;
                // a direct Select call still selects this control.
                if (directed && !HasFocusableChild())
                {
                    // The flag stops re-entry: if moving to the next control calls back into
                    // Select here, that nested call falls through to base.Select.
                    inSelect = true;
                    focusPassedOn = DotNetEnvironment.SelectNextControl(this, forward);
                    inSelect = false;
                }
            }
            
            // When focus could not be passed on, this control selects itself as usual.
            if(!focusPassedOn)
            {
                base.Select(directed, forward);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Try to select an actual contained control
            bool found = SelectNextControl(null, true, true, true, false);

            if (!found)
            {
                base.OnGotFocus(e);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32API.WM_WINDOWPOSCHANGED)
            {
                WmWindowPosChanged(ref m);
                // Returning here keeps base.WndProc from handling the message a second time.
                return;
            }

            // Otherwise, let the original WndProc handle the message
            base.WndProc(ref m);
        }

        private unsafe void WmWindowPosChanged(ref Message m)
        {

            // This is important during LoadLayout because LoadLayout needs to
            // know where the control really is and we can't get that information
            // without asking the window manager after the fact... some controls
            // might actually resize themselves beyond the original request
            DefWndProc(ref m);
            UpdateBounds();

            // Let's update the z-order of controls when they have been moved in
            // the z-order.
            if (Parent != null)
            {
                IntPtr nativeParent = IntPtr.Zero;
                IntPtr nativeWindow = IntPtr.Zero;

                if (this.Parent.IsHandleCreated)
                    nativeParent = Parent.Handle;

                if (this.IsHandleCreated)
                    nativeWindow = this.Handle;

                // The child index is updated only when the native parent matches Parent and the
                // no-z-order control state is clear.
                if ((Win32API.GetParent(nativeWindow) == nativeParent) && (!DotNetEnvironment.GetControlState(this, ControlStateNoZOrder)) && m.LParam != IntPtr.Zero)
                {

                    Win32API.WINDOWPOS* wp = (Win32API.WINDOWPOS*)(long)m.LParam;
                    // SWP_NOZORDER set means the stacking order did not change.
                    if ((wp->flags & Win32API.SWP_NOZORDER) == 0)
                    {
                        DotNetEnvironment.UpdateChildControlIndex(this);
                    }
                }
            }
        }
    }
}
