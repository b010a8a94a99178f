/*
 * Makes a tool strip split button show its button part to accessibility clients as a separate
 * child, ahead of the drop-down items. CreateAccessibilityInstance returns a private accessible
 * object that reports one extra child. Index 0 of that object is the lazily created
 * SplitButtonAccessibilityObject. Higher indexes are passed to the base drop-down item object,
 * shifted down by one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PrireLin.Components.GUI.NativeControls
{
    public class AccessibleToolStripSplitButton : ToolStripSplitButton
    {
        #region Constructors
        public AccessibleToolStripSplitButton()
            : base()
        {
        }

        public AccessibleToolStripSplitButton(Image image)
            : base(image)
        {
        }

        public AccessibleToolStripSplitButton(string text)
            : base(text)
        {
        }

        public AccessibleToolStripSplitButton(string text, Image image)
            : base(text, image)
        {
        }

        public AccessibleToolStripSplitButton(string text, Image image, EventHandler onClick)
            : base(text, image, onClick)
        {
        }

        public AccessibleToolStripSplitButton(string text, Image image, params ToolStripItem[] dropDownItems)
            : base(text, image, dropDownItems)
        {
        }

        public AccessibleToolStripSplitButton(string text, Image image, EventHandler onClick, string name)
            : base(text, image, onClick, name)
        {
        }
        #endregion

        #region Override
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ToolStripSplitButtonAccessibleObject(this);
        }

        #endregion

        #region Accessibility Stuff
        [ComVisible(true)]
        private class ToolStripSplitButtonAccessibleObject : ToolStripDropDownItemAccessibleObject
        {
            /// <summary>
            /// Typed reference to the owning button; the nested class can reach the protected
            /// SplitButtonAccessibilityObject through it.
            /// </summary>
            private AccessibleToolStripSplitButton owner;
            public ToolStripSplitButtonAccessibleObject(AccessibleToolStripSplitButton item)
                : base(item)
            {
                owner = item;
            }

            public override int GetChildCount()
            {
                // Adds one slot for the button part, so a button with three drop-down items
                // reports 4 children.
                return base.GetChildCount() + 1;
            }

            public override AccessibleObject GetChild(int index)
            {
                if (index == 0)
                    return owner.SplitButtonAccessibilityObject;
                // Shifts the remaining indexes down by one: index 1 returns base child 0 and index
                // 3 returns base child 2.
                return base.GetChild(index - 1);
            }
        }

        private AccessibleObject splitButtonAccessibilityObject;
        /// <summary>
        /// Obviously this should be only relevant for AccessibleToolStripSplitButton, but since the other
        /// objects are internal, I can't access some GetXXX methods that I'd need to make them work. Since it's 
        /// internal it perhaps could go wrong so for now it's only relevant here.
        /// </summary>
        protected AccessibleObject SplitButtonAccessibilityObject
        {
            get {
                // Created on first request and cached, so every call to GetChild(0) returns the
                // same instance.
                if (this.splitButtonAccessibilityObject == null)
                {
                    this.splitButtonAccessibilityObject = this.CreateSplitButtonAccessibilityInstance();
                }
                return this.splitButtonAccessibilityObject;
            }
        }

        /// <summary>
        /// Virtual hook for the button part's object. The default calls
        /// base.CreateAccessibilityInstance, which runs the ToolStripSplitButton implementation and
        /// not this class's override. It therefore yields the object a plain split button would
        /// have, instead of creating another wrapper.
        /// </summary>
        protected virtual AccessibleObject CreateSplitButtonAccessibilityInstance()
        {
            return base.CreateAccessibilityInstance();
        }
        #endregion
    }
}
