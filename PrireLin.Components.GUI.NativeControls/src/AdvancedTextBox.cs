using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls.MsaaFramework;

namespace PrireLin.Components.GUI.NativeControls
{
    /// <summary>
    /// Enhanced TextBox.
    /// </summary>
    [ToolboxBitmap(typeof(TextBox))]
    [ToolboxItem(true)]
    public class AdvancedTextBox: TextBox
        ,PrireLin.Components.GUI.NativeControls.MsaaFramework.IAccessibilityStoreControl
    {
        /// <summary>
        /// Set only while the handle is being created, so WM_SETTEXT sent during creation gets no
        /// special handling.
        /// </summary>
        private bool isCreating;
        /// <summary>
        /// Set while the Text property setter runs, so its own WM_SETTEXT is left to the base
        /// class.
        /// </summary>
        private bool isSettingText;
        private bool textChangedTriggered;

        #region Overriden Propeties

        /// <summary>
        /// Gets the default margin of the control.
        /// </summary>
        protected override Padding DefaultMargin
        {
            get
            {
                return Padding.Empty;
            }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Raises the TextChanged event
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            textChangedTriggered=true;
        }

        /// <summary>
        /// Raises the KeyDown event
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+A scrolls to the end before selecting everything. The key still goes on to the
            // base handler.
            if (e.KeyData==(Keys.A | Keys.Control))
            {
                ScrollToLastLine();
                SelectAll();
            }
            base.OnKeyDown (e);
        }

        /// <summary>
        /// Creates the handle for the Textbox control.
        /// </summary>
        protected override void CreateHandle()
        {
            // try/finally clears the flag even when handle creation throws.
            isCreating=true;
            try
            {
                base.CreateHandle();
            }
            finally
            {
                isCreating=false;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                isSettingText=true;
                try
                {
                    base.Text=value;
                }
                finally
                {
                    isSettingText=false;
                }
            }
        }


        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Handled here without calling base.WndProc: default processing, a Bounds update, then
            // a child-index update.
            if (m.Msg==Win32API.WM_WINDOWPOSCHANGED)
            {
                WmWindowPosChanged(ref m);
                return;
            }
            // Only a multiline WM_SETTEXT from outside the Text setter gets here. If the base did
            // not raise TextChanged for it, the event is raised once afterwards.
            if (m.Msg==Win32API.WM_SETTEXT && Multiline && !isCreating && !isSettingText)
            {
                textChangedTriggered=false;
                base.WndProc(ref m);
                if (!textChangedTriggered)
                {
                    base.OnTextChanged(EventArgs.Empty);
                }
            }
            else
            {
                base.WndProc (ref m);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the index of the first visible line.
        /// </summary>
        [Browsable(false)]
        public int FirstVisibleLine
        {
            get
            {
                // Returns 0 for single-line boxes or when there is no handle yet, so reading the
                // value never creates one.
                if (!Multiline || !IsHandleCreated)
                {
                    return 0;
                }
                IntPtr ptr=Win32API.SendMessage(Handle,Win32API.EM_GETFIRSTVISIBLELINE,IntPtr.Zero,IntPtr.Zero);
                return ptr.ToInt32();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Scrolls to the specified text line.
        /// </summary>
        public void ScrollToLine(int line)
        {
            if (Multiline)
            {
                // EM_LINESCROLL takes a relative count. For example, with line 3 at the top,
                // asking for line 10 scrolls by 7.
                Win32API.SendMessage(Handle,Win32API.EM_LINESCROLL,0,line-FirstVisibleLine);
                return;
            }
        }

        /// <summary>
        /// Scrolls to the last text line.
        /// </summary>
        public void ScrollToLastLine()
        {
            if (Multiline)
            {
                // The line count is used as a relative scroll amount. Starting from any visible
                // line, it is at least as many lines as remain below.
                int lastLine=Win32API.SendMessage(Handle,Win32API.EM_GETLINECOUNT,0,IntPtr.Zero);
                Win32API.SendMessage(Handle,Win32API.EM_LINESCROLL,0,lastLine);
                return;
            }
        }

        /// <summary>
        /// Sets text without scrolling the textbox.
        /// </summary>
        public void SetTextSteady(string text)
        {
            if (text==null)
            {
                // null is treated as an empty string.
                text="";
            }
            if (text!=this.Text)
            {
                // The top line and the selection are saved before Text is replaced and restored
                // afterwards. ScrollToCaret runs first, and then ScrollToLine puts the original
                // top line back.
                int firstVisibleRow=FirstVisibleLine;
                int selStart=SelectionStart;
                int selLength=SelectionLength;
                this.Text=text;
                SelectionStart=selStart;
                SelectionLength=selLength;
                ScrollToCaret();
                ScrollToLine(firstVisibleRow);
            }
        }

        /// <summary>
        /// Sets text, scrolls to last text line if appropriate.
        /// </summary>
        public void SetTextAutoscroll(string text)
        {
            if (text==null)
            {
                text="";
            }
            if (text!=this.Text)
            {
                // When the caret sits at the end with no selection, the box keeps following the
                // end of the text. Otherwise the view and the selection are kept.
                if (SelectionLength==0 && SelectionStart==this.Text.Length)
                {
                    Text=text;
                    ScrollToLastLine();
                    SelectionStart=text.Length;
                }
                else
                {
                    SetTextSteady(text);
                }
            }
        }

        #endregion

        #region Helper Methods

        private void WmWindowPosChanged(ref Message m)
        {
            // Default processing runs first, and UpdateBounds then copies the new native position
            // into Bounds.
            DefWndProc(ref m);
            UpdateBounds();

            if (Parent!=null)
            {
                // The handles stay zero when they have not been created, so reading them here
                // never creates a window.
                IntPtr parentHandle=IntPtr.Zero;
                IntPtr windowHandle=IntPtr.Zero;
                if (Parent.IsHandleCreated)
                {
                    parentHandle=Parent.Handle;
                }
                if (IsHandleCreated)
                {
                    windowHandle=Handle;
                }
                // The child index is updated only when the native parent matches Parent and the
                // Z-order actually changed (SWP_NOZORDER not set). Mono sends the message without a WINDOWPOS.
                if ((Win32API.GetParent(windowHandle)==parentHandle) && !DotNetEnvironment.GetControlState(this,256) && m.LParam!=IntPtr.Zero)
                {
                    unsafe
                    {
                        Win32API.WINDOWPOS *pos=(Win32API.WINDOWPOS *)m.LParam;
                        if((pos->flags&Win32API.SWP_NOZORDER)==0)
                        {
                            DotNetEnvironment.UpdateChildControlIndex(this);
                        }
                    }
                }
            }
        }

        #endregion

        #region IAccessibilityStoreControl Members

        /// <summary>
        /// Gets a new <b>AccessibilityStore</b> instance for this AdvancedTextBox instance.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            // The accessible object comes from AccessibilityStore.GetAccessibilityInstance instead
            // of the default TextBox one.
            return AccessibilityStore.GetAccessibilityInstance(this);
        }

        /// <summary>
        /// Occurs when the AccessibilityStore property is called and succeeds for the first time.
        /// </summary>
        public event EventHandler AccessibilityStoreCreated;

        private AccessibilityStore accessibilityStore;
        
        /// <summary>
        /// Gets an <b>AccessibilityStore</b> instance.
        /// </summary>
        [Browsable(false)]
        public AccessibilityStore AccessibilityStore
        {
            get
            {
                // Created on first access. AccessibilityStoreCreated is raised only on that first
                // creation.
                if (accessibilityStore==null)
                {
                    accessibilityStore=new AccessibilityStore();
                    if (AccessibilityStoreCreated!=null)
                    {
                        AccessibilityStoreCreated(this,EventArgs.Empty);
                    }
                }
                return accessibilityStore;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether AccessibilityStore has been created.
        /// </summary>
        [Browsable(false)]
        public bool IsAccessibilityStoreCreated
        {
            get
            {
                // Checks for the store without creating it.
                return accessibilityStore!=null;
            }
        }

        #endregion
    }
}
