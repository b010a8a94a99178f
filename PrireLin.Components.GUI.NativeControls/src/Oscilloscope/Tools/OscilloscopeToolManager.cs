/*
 * Routes the input of one panel control to whichever tool is active, and passes the tools'
 * selection and cursor events on to the owner. Tools are registered with Add. Initialize hands
 * them the shared theme, display data, zoom manager and label and hooks the panel's mouse and key
 * events, while Set and Reset fan out to every tool. The active tool is currentTool unless
 * genericMode is on; then genericTool receives input and paints. Pressing Control enters that mode
 * and releasing it returns control, and a generic tool outside the list is still reached once
 * through AllTools.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Tools
{
    /// <summary>
    /// Holds the oscilloscope tools, passes the graph panel's mouse and key input to the current
    /// tool and paints its selection. While the Control key is held the generic tool takes over
    /// and the current tool gets control back when the key is released.
    /// </summary>
    public class OscilloscopeToolManager
    {
        /// <summary>
        /// Tools in Add order, reached through the indexer and Count.
        /// </summary>
        private List<IOscilloscopeTool> tools = new List<IOscilloscopeTool>();
        private IOscilloscopeTool currentTool;
        private IOscilloscopeTool genericTool;
        /// <summary>
        /// True only between EnterGenericMode and LeaveGenericMode; while it is set, ActiveTool
        /// returns genericTool.
        /// </summary>
        private bool genericMode;
        private Control panel;
        private OscilloscopeTheme theme;
        private DisplayData displayData;

        public event EventHandler SelectionChanged;
        public event CursorEventHandler CursorChanged;

        public IOscilloscopeTool this[int index]
        {
            get { return tools[index]; }
        }

        public int Count
        {
            get { return tools.Count; }
        }

        public void Add(IOscilloscopeTool tool)
        {
            tools.Add(tool);
            tool.SelectionChanged += new EventHandler(tool_SelectionChanged);
            tool.CursorChanged += new CursorEventHandler(tool_CursorChanged);
        }

        /// <summary>Gets or sets the tool that works while the Control key is held.</summary>
        public IOscilloscopeTool GenericTool
        {
            get { return genericTool; }
            set
            {
                // Unsubscribes from the previous generic tool before replacing it. The new one is
                // subscribed only when it is not in tools, because Add already subscribed the list
                // members.
                if (genericTool != null)
                {
                    genericTool.SelectionChanged -= new EventHandler(tool_SelectionChanged);
                    genericTool.CursorChanged -= new CursorEventHandler(tool_CursorChanged);
                }
                genericTool = value;
                if (genericTool != null && !tools.Contains(genericTool))
                {
                    genericTool.SelectionChanged += new EventHandler(tool_SelectionChanged);
                    genericTool.CursorChanged += new CursorEventHandler(tool_CursorChanged);
                }
            }
        }

        public IOscilloscopeTool CurrentTool
        {
            get { return currentTool; }
            set
            {
                // Assigning the tool that is already current is a no-op, so it is not deactivated
                // and reactivated.
                if (value == currentTool)
                    return;
                // Generic mode is left first, so the generic tool is deactivated and the old tool
                // reactivated before the regular switch deactivates it again, leaving only the new
                // tool active. Regular switches pass false to Deactivate and Activate. The
                // temporary switch to the generic tool passes true for the tool being put aside
                // and brought back.
                LeaveGenericMode();
                if (currentTool != null)
                    currentTool.Deactivate(false);
                currentTool = value;
                if (currentTool != null)
                    currentTool.Activate(false);
            }
        }

        private IOscilloscopeTool ActiveTool
        {
            get { return genericMode ? genericTool : currentTool; }
        }

        public void Initialize(OscilloscopeTheme theme, OscilloscopeLocalization localization, DisplayData displayData,
            ZoomManager zoomManager, Control panel, OscilloscopeLabel label)
        {
            this.theme = theme;
            this.displayData = displayData;
            foreach (IOscilloscopeTool tool in AllTools())
                tool.Initialize(theme, localization, displayData, zoomManager, label);

            // The panel's events are rewired only when a different control is passed, so calling
            // Initialize again with the same panel does not subscribe the handlers twice. The old
            // panel is detached before the new one is attached.
            if (this.panel != panel)
            {
                if (this.panel != null)
                    AttachPanel(this.panel, false);
                this.panel = panel;
                if (this.panel != null)
                    AttachPanel(this.panel, true);
            }
        }

        public void Set(OscilloscopeDataStore dataStore)
        {
            foreach (IOscilloscopeTool tool in AllTools())
                tool.Set(dataStore);
        }

        public void Reset()
        {
            LeaveGenericMode();
            foreach (IOscilloscopeTool tool in AllTools())
                tool.Reset();
        }

        public void Paint(Bitmap destBitmap, Graphics destGraphics)
        {
            Paint(destBitmap, destGraphics, theme, displayData);
        }

        /// <summary>
        /// Nothing is drawn until theme and display data are known. The two-argument overload uses
        /// the values stored by Initialize, so before Initialize it paints nothing.
        /// </summary>
        public void Paint(Bitmap destBitmap, Graphics destGraphics, OscilloscopeTheme theme, DisplayData displayData)
        {
            IOscilloscopeTool tool = ActiveTool;
            if (tool != null && theme != null && displayData != null)
                tool.OnPaint(destBitmap, destGraphics, theme, displayData);
        }

        private IEnumerable<IOscilloscopeTool> AllTools()
        {
            foreach (IOscilloscopeTool tool in tools)
                yield return tool;
            // The Contains check keeps a generic tool that is also registered from receiving the
            // same call twice.
            if (genericTool != null && !tools.Contains(genericTool))
                yield return genericTool;
        }

        private void EnterGenericMode()
        {
            // Holding Control repeats KeyDown, and the genericMode check turns the repeats into
            // no-ops. Nothing happens when there is no generic tool or when it already is the
            // current tool.
            if (!genericMode && genericTool != null && currentTool != genericTool)
            {
                if (currentTool != null)
                    currentTool.Deactivate(true);
                genericMode = true;
                genericTool.Activate(false);
            }
        }

        private void LeaveGenericMode()
        {
            if (genericMode)
            {
                genericTool.Deactivate(false);
                genericMode = false;
                if (currentTool != null)
                    currentTool.Activate(true);
            }
        }

        private void AttachPanel(Control control, bool attach)
        {
            if (attach)
            {
                control.MouseDown += new MouseEventHandler(panel_MouseDown);
                control.MouseMove += new MouseEventHandler(panel_MouseMove);
                control.MouseUp += new MouseEventHandler(panel_MouseUp);
                control.MouseClick += new MouseEventHandler(panel_MouseClick);
                control.MouseDoubleClick += new MouseEventHandler(panel_MouseDoubleClick);
                control.MouseWheel += new MouseEventHandler(panel_MouseWheel);
                control.KeyDown += new KeyEventHandler(panel_KeyDown);
                control.KeyUp += new KeyEventHandler(panel_KeyUp);
            }
            else
            {
                control.MouseDown -= new MouseEventHandler(panel_MouseDown);
                control.MouseMove -= new MouseEventHandler(panel_MouseMove);
                control.MouseUp -= new MouseEventHandler(panel_MouseUp);
                control.MouseClick -= new MouseEventHandler(panel_MouseClick);
                control.MouseDoubleClick -= new MouseEventHandler(panel_MouseDoubleClick);
                control.MouseWheel -= new MouseEventHandler(panel_MouseWheel);
                control.KeyDown -= new KeyEventHandler(panel_KeyDown);
                control.KeyUp -= new KeyEventHandler(panel_KeyUp);
            }
        }

        private void panel_MouseDown(object sender, MouseEventArgs e)
        {
            if (ActiveTool != null) ActiveTool.OnMouseDown(e);
        }

        private void panel_MouseMove(object sender, MouseEventArgs e)
        {
            if (ActiveTool != null) ActiveTool.OnMouseMove(e);
        }

        private void panel_MouseUp(object sender, MouseEventArgs e)
        {
            if (ActiveTool != null) ActiveTool.OnMouseUp(e);
        }

        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            if (ActiveTool != null) ActiveTool.OnMouseClick();
        }

        private void panel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (ActiveTool != null) ActiveTool.OnMouseDoubleClick();
        }

        private void panel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (ActiveTool != null) ActiveTool.OnMouseWheel(e);
        }

        private void panel_KeyDown(object sender, KeyEventArgs e)
        {
            // The mode switches before dispatch, so the generic tool itself receives the Control
            // key press.
            if (e.KeyCode == Keys.ControlKey)
                EnterGenericMode();
            if (ActiveTool != null) ActiveTool.OnKeyDown(e);
        }

        private void panel_KeyUp(object sender, KeyEventArgs e)
        {
            // The key is dispatched before generic mode is left, so the generic tool that got the
            // Control press also gets its release.
            if (ActiveTool != null) ActiveTool.OnKeyUp(e);
            if (e.KeyCode == Keys.ControlKey)
                LeaveGenericMode();
        }

        private void tool_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes from every subscribed tool are passed on, whether or not that tool
            // is active, with the tool as sender.
            if (SelectionChanged != null)
                SelectionChanged(sender, e);
        }

        private void tool_CursorChanged(object sender, CursorEventArgs e)
        {
            // Only the tool in charge sets the cursor.
            if (sender == ActiveTool && CursorChanged != null)
                CursorChanged(sender, e);
        }
    }
}
