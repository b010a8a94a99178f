/*
 * Adds screen-reader support to an Xceed WinCheckBox by supplying its own accessible object. The
 * constructors only forward to the base control, and Clone goes through the protected template
 * constructor. The nested accessible object reads the owner's settings and check state to report
 * its role, state and default-action text. Performing the default action calls back into the
 * owner, which sends the control a Space key press and release.
 */
using System.Windows.Forms;
using Xceed.Editors;

namespace PrireLin.Components.GUI.Xceed
{
    public class AccessibleWinCheckBox : WinCheckBox
    {
        public AccessibleWinCheckBox()
        {
        }

        public AccessibleWinCheckBox(string text)
            : base(text)
        {
        }

        public AccessibleWinCheckBox(System.Type callerType)
            : base(callerType)
        {
        }

        protected AccessibleWinCheckBox(WinCheckBox template)
            : base(template)
        {
        }

        public AccessibleWinCheckBox(string text, CheckState checkState)
            : base(text, checkState)
        {
        }

        /// <summary>
        /// WinForms asks for this object when accessibility clients query the control, so the
        /// overrides in the nested class replace the base reporting.
        /// </summary>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            return new WinCheckBoxAccessibleObject(this);
        }

        /// <summary>
        /// Toggles the box through the control's own keyboard handlers, so the change takes the
        /// same path as a user pressing Space.
        /// </summary>
        protected void DoDefaultAction()
        {
            // Down is sent before up so the pair looks like one whole keystroke to the handlers.
            this.OnKeyDown(new KeyEventArgs(Keys.Space));
            this.OnKeyUp(new KeyEventArgs(Keys.Space));
        }
    
        /// <summary>
        /// The copy is made by the protected template constructor, so the clone is again an
        /// AccessibleWinCheckBox with the same accessibility behaviour.
        /// </summary>
        public override object Clone()
        {
            return new AccessibleWinCheckBox(this);
        }        
                
        private class WinCheckBoxAccessibleObject : Control.ControlAccessibleObject
        {
            public WinCheckBoxAccessibleObject(Control ownerControl)
                : base(ownerControl)
            {
            }

            /// <summary>
            /// An explicit AccessibleDefaultActionDescription on the owner wins; otherwise the text
            /// names the opposite of the current Checked value.
            /// </summary>
            public override string DefaultAction
            {
                get 
                {  
                    string defaultAction = Owner.AccessibleDefaultActionDescription;

                    if (defaultAction != null)
                        return defaultAction;

                    // The cast holds because CreateAccessibilityInstance is the only place that
                    // builds this object, and it passes the control itself.
                    AccessibleWinCheckBox checkBox = (AccessibleWinCheckBox)Owner;
                    
                    if (checkBox.Checked)
                        return "Uncheck";
                    else
                        return "Check";
                }
            }

            public override AccessibleRole Role
            {
                get 
                {
                    AccessibleRole role = Owner.AccessibleRole;

                    // Any role set on the owner is kept; only Default falls through to
                    // CheckButton.
                    if (role != AccessibleRole.Default)
                        return role;                   

                    return AccessibleRole.CheckButton;
                }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleWinCheckBox checkBox = (AccessibleWinCheckBox)Owner;

                    // Checked adds the Checked flag and Indeterminate adds Mixed, on top of the
                    // base flags; Unchecked adds nothing.
                    switch (checkBox.CheckState)
                    {
                        case CheckState.Checked:
                            return AccessibleStates.Checked | base.State;
                        case CheckState.Indeterminate:
                            return AccessibleStates.Mixed | base.State;
                    }

                    return base.State;                   
                }
            }

            /// <summary>
            /// Routes the client's action to the owner's protected method, which a nested class may
            /// call.
            /// </summary>
            public override void DoDefaultAction()
            {
                ((AccessibleWinCheckBox)Owner).DoDefaultAction();
            }
        }
    }
}
