using System.Collections.Generic;
using System.Windows.Forms;

namespace IxmeLix5.ButtonLibrary
{
    /// <summary>
    /// Bar that lines its child controls up from left to right in the order of Controls. A child
    /// given a maximum width of 0 with SetMaxWidth has no maximum: with UseMaxLeftOffset set, such
    /// children share the width that the others leave free (never less than their SetMinWidth), so
    /// the children after them move to the right end of the bar.
    /// </summary>
    public class ButtonBar : Panel
    {
        private const int CSPACING = 3;
        private bool m_UseMaxLeftOffset;
        private readonly Dictionary<Control, int> m_MinWidth = new Dictionary<Control, int>();
        private readonly Dictionary<Control, int> m_MaxWidth = new Dictionary<Control, int>();

        public bool UseMaxLeftOffset
        {
            get { return m_UseMaxLeftOffset; }
            set
            {
                m_UseMaxLeftOffset = value;
                PerformLayout();
            }
        }

        public void SetMinWidth(Control ctrl, int width)
        {
            m_MinWidth[ctrl] = width;
            PerformLayout();
        }

        public void SetMaxWidth(Control ctrl, int width)
        {
            m_MaxWidth[ctrl] = width;
            PerformLayout();
        }

        /// <summary>Sets the bar's width, e.g. the total width its buttons need.</summary>
        public void SetDefaultWidth(int width)
        {
            Width = width;
        }

        /// <summary>A fixed control keeps its own width in the layout.</summary>
        public void SetFixedControl(Control ctrl, bool isfixed)
        {
            m_MinWidth[ctrl] = isfixed ? ctrl.Width : 0;
            m_MaxWidth[ctrl] = isfixed ? ctrl.Width : 0;
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            List<Control> visible = new List<Control>();
            foreach (Control ctrl in Controls)
            {
                if (ctrl.Visible)
                {
                    visible.Add(ctrl);
                }
            }
            if (visible.Count == 0)
            {
                return;
            }

            int used = CSPACING * (visible.Count + 1);
            int stretchcount = 0;
            foreach (Control ctrl in visible)
            {
                if (IsStretched(ctrl))
                {
                    stretchcount++;
                    used += GetMinWidth(ctrl);
                }
                else
                {
                    used += System.Math.Max(ctrl.Width, GetMinWidth(ctrl));
                }
            }
            int free = System.Math.Max(0, DisplayRectangle.Width - used);

            int x = DisplayRectangle.Left + CSPACING;
            foreach (Control ctrl in visible)
            {
                int width;
                if (IsStretched(ctrl))
                {
                    width = GetMinWidth(ctrl) + free / stretchcount;
                }
                else
                {
                    width = System.Math.Max(ctrl.Width, GetMinWidth(ctrl));
                }
                ctrl.SetBounds(x, ctrl.Top, width, ctrl.Height);
                x += width + CSPACING;
            }
        }

        private bool IsStretched(Control ctrl)
        {
            int max;
            return m_UseMaxLeftOffset && m_MaxWidth.TryGetValue(ctrl, out max) && max == 0;
        }

        private int GetMinWidth(Control ctrl)
        {
            int min;
            return m_MinWidth.TryGetValue(ctrl, out min) ? min : 0;
        }
    }
}
