/*
 * Draws a bar that maps BarLowLimit..BarHighLimit linearly onto the client width. It fills each
 * range's span in that range's colour, labels it below, and marks the current value and,
 * optionally, the recorded extremes. The collection gives each range a back reference to the bar,
 * so editing a range or the collection calls RangesChanged, which resizes the control when
 * AutoSize is on and repaints. BeginInit and EndInit nest a counter that holds those updates back
 * until the outermost EndInit. Plain display settings only invalidate, since they leave the height
 * unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls
{
    /// <summary>
    /// A horizontal bar over the value range BarLowLimit..BarHighLimit that shows coloured ranges
    /// (with their names), a marker at the current value and, optionally, the smallest and largest
    /// value seen since the last <see cref="Reset"/>.
    /// </summary>
    [ToolboxItem(true)]
    public class ValueRangesBar : Control, ISupportInitialize, IAutoSizeControl
    {
        /// <summary>
        /// A coloured range of the bar from LowLimit to HighLimit.
        /// </summary>
        public class BarRange
        {
            private string name;
            private string description;
            private Color color;
            private double lowLimit;
            private double highLimit;
            /// <summary>
            /// Set by BarRangeCollection.Add and cleared by Remove and Clear; while it is null,
            /// edits to the range change nothing on screen.
            /// </summary>
            internal ValueRangesBar Owner;

            /// <summary>
            /// The limits start as NaN, so OnPaint skips the range until both LowLimit and
            /// HighLimit are assigned.
            /// </summary>
            public BarRange(Color color) : this(string.Empty, color, string.Empty, double.NaN, double.NaN)
            {
            }

            public BarRange(string name, Color color, string description, double lowLimit, double highLimit)
            {
                this.name = name;
                this.color = color;
                this.description = description;
                this.lowLimit = lowLimit;
                this.highLimit = highLimit;
            }

            public string Name
            {
                get { return name; }
                // Every assignment is reported through the owner's RangesChanged, even one of an
                // equal value.
                set { name = value; Changed(); }
            }

            public string Description
            {
                get { return description; }
                set { description = value; Changed(); }
            }

            public Color Color
            {
                get { return color; }
                set { color = value; Changed(); }
            }

            public double LowLimit
            {
                get { return lowLimit; }
                set { lowLimit = value; Changed(); }
            }

            public double HighLimit
            {
                get { return highLimit; }
                set { highLimit = value; Changed(); }
            }

            public object Tag { get; set; }

            private void Changed()
            {
                if (Owner != null)
                    Owner.RangesChanged();
            }
        }

        /// <summary>The ranges of a bar.</summary>
        public class BarRangeCollection : IEnumerable
        {
            private ValueRangesBar owner;
            private List<BarRange> ranges = new List<BarRange>();

            internal BarRangeCollection(ValueRangesBar owner)
            {
                this.owner = owner;
            }

            public BarRange this[int index]
            {
                get { return ranges[index]; }
            }

            public int Count
            {
                get { return ranges.Count; }
            }

            public void Add(BarRange range)
            {
                // The owner is set before the list changes and RangesChanged runs after it, so the
                // repaint sees the new range.
                range.Owner = owner;
                ranges.Add(range);
                owner.RangesChanged();
            }

            public void Remove(BarRange range)
            {
                range.Owner = null;
                ranges.Remove(range);
                owner.RangesChanged();
            }

            public void Clear()
            {
                foreach (BarRange range in ranges)
                    range.Owner = null;
                ranges.Clear();
                owner.RangesChanged();
            }

            public IEnumerator GetEnumerator()
            {
                return ranges.GetEnumerator();
            }
        }

        private BarRangeCollection barRanges;
        private Color barColor = SystemColors.Control;
        /// <summary>
        /// The defaults give a 0..100 scale. CurrentValue, minValue and maxValue start as NaN,
        /// meaning nothing has been recorded.
        /// </summary>
        private double barLowLimit;
        private double barHighLimit = 100;
        private double currentValue = double.NaN;
        private double minValue = double.NaN;
        private double maxValue = double.NaN;
        private bool autoSetMinMaxValues;
        private bool showMinMaxValues;
        private bool showRangeNames = true;
        private int barHeight = 12;
        /// <summary>
        /// Nesting depth of BeginInit calls; RangesChanged does nothing while it is above zero.
        /// </summary>
        private int initCount;
        private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Vertical;

        public ValueRangesBar()
        {
            // User painting with double buffering avoids flicker. ResizeRedraw repaints on every
            // resize because the value-to-x mapping depends on the width.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            barRanges = new BarRangeCollection(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BarRangeCollection BarRanges
        {
            get { return barRanges; }
        }

        public Color BarColor
        {
            get { return barColor; }
            set { barColor = value; Invalidate(); }
        }

        [DefaultValue(0.0)]
        public double BarLowLimit
        {
            get { return barLowLimit; }
            set { barLowLimit = value; Invalidate(); }
        }

        [DefaultValue(100.0)]
        public double BarHighLimit
        {
            get { return barHighLimit; }
            set { barHighLimit = value; Invalidate(); }
        }

        /// <summary>Gets or sets the value marked on the bar; NaN shows no marker.</summary>
        [DefaultValue(double.NaN)]
        public double CurrentValue
        {
            get { return currentValue; }
            set
            {
                currentValue = value;
                // A NaN value only hides the marker and leaves the recorded extremes alone.
                // Example: the values 40, 10 and 70 leave minValue at 10 and maxValue at 70.
                if (autoSetMinMaxValues && !double.IsNaN(value))
                {
                    if (double.IsNaN(minValue) || value < minValue) minValue = value;
                    if (double.IsNaN(maxValue) || value > maxValue) maxValue = value;
                }
                Invalidate();
            }
        }

        /// <summary>Gets or sets whether the smallest and largest current values are recorded.</summary>
        [DefaultValue(false)]
        public bool AutoSetMinMaxValues
        {
            get { return autoSetMinMaxValues; }
            // Changing this neither repaints nor clears extremes already recorded; Reset does
            // that.
            set { autoSetMinMaxValues = value; }
        }

        [DefaultValue(false)]
        public bool ShowMinMaxValues
        {
            get { return showMinMaxValues; }
            set { showMinMaxValues = value; Invalidate(); }
        }

        [DefaultValue(true)]
        public bool ShowRangeNames
        {
            get { return showRangeNames; }
            set { showRangeNames = value; RangesChanged(); }
        }

        [DefaultValue(12)]
        public int BarHeight
        {
            get { return barHeight; }
            set { barHeight = value; RangesChanged(); }
        }

        [DefaultValue(AutoSizeDirection.Vertical)]
        public AutoSizeDirection AutoSizeDirection
        {
            get { return autoSizeDirection; }
            set { autoSizeDirection = value; RangesChanged(); }
        }

        AutoSizeMode IAutoSizeControl.AutoSizeMode
        {
            // The size mode is fixed to GrowAndShrink, and assignments are ignored.
            get { return AutoSizeMode.GrowAndShrink; }
            set { }
        }

        /// <summary>
        /// Control hides AutoSize from the designer. These attributes show it again and let its
        /// value be serialized, and the setter also recomputes the height.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; RangesChanged(); }
        }

        /// <summary>Clears the current value and the recorded smallest and largest values.</summary>
        public void Reset()
        {
            currentValue = double.NaN;
            minValue = double.NaN;
            maxValue = double.NaN;
            Invalidate();
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            // The guard keeps an extra EndInit from driving the count below zero. RangesChanged
            // still returns early until the outermost EndInit.
            if (initCount > 0)
                initCount--;
            RangesChanged();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Example: barHeight 12, vertical padding 4 and a 15-pixel font give 12 + 4 + 15 = 31
            // when names or extremes are shown, and 16 otherwise.
            int height = barHeight + Padding.Vertical;
            if (showRangeNames || showMinMaxValues)
                height += Font.Height;
            // With Vertical only the height is auto-sized and the current width is kept; otherwise
            // the proposed width is taken.
            int width = autoSizeDirection == AutoSizeDirection.Vertical ? Width : proposedSize.Width;
            return new Size(width, height);
        }

        internal void RangesChanged()
        {
            if (initCount > 0)
                return;
            // Only the height is assigned, whichever direction is set.
            if (AutoSize)
                Height = GetPreferredSize(Size).Height;
            Invalidate();
        }

        private int ValueToX(Rectangle bar, double value)
        {
            // An empty or inverted scale, or a NaN value, maps to the left edge.
            double span = barHighLimit - barLowLimit;
            if (span <= 0 || double.IsNaN(value))
                return bar.Left;
            // The ratio is clamped to 0..1, so values outside the scale sit on the nearest edge.
            // Example: with limits 0..100 and a bar 201 wide, the value 25 gives a ratio of 0.25
            // and x = Left + 50, while 150 gives Left + 200.
            double ratio = Math.Max(0, Math.Min(1, (value - barLowLimit) / span));
            return bar.Left + (int)Math.Round(ratio * (bar.Width - 1));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // One pixel is taken off the width because DrawRectangle outlines width + 1 pixels,
            // which keeps the right border inside the client area.
            Rectangle bar = new Rectangle(Padding.Left, Padding.Top, Math.Max(0, ClientSize.Width - Padding.Horizontal - 1), barHeight);
            using (SolidBrush brush = new SolidBrush(Enabled ? barColor : SystemColors.Control))
                e.Graphics.FillRectangle(brush, bar);

            // Ranges are drawn in collection order, so later ones cover earlier ones where they
            // overlap.
            foreach (BarRange range in barRanges)
            {
                if (double.IsNaN(range.LowLimit) || double.IsNaN(range.HighLimit))
                    continue;
                int left = ValueToX(bar, range.LowLimit);
                int right = ValueToX(bar, range.HighLimit);
                // The width is at least one pixel, so a range whose limits map to the same x still
                // shows. It also falls back to 1 when HighLimit maps left of LowLimit.
                Rectangle rect = new Rectangle(left, bar.Top, Math.Max(1, right - left), bar.Height);
                using (SolidBrush brush = new SolidBrush(Enabled ? range.Color : SystemColors.ControlDark))
                    e.Graphics.FillRectangle(brush, rect);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rect);
                // Names sit in the strip below the bar under their range, centred and cut with an
                // ellipsis; NoPrefix keeps an ampersand from being read as a mnemonic.
                if (showRangeNames && !string.IsNullOrEmpty(range.Name))
                    TextRenderer.DrawText(e.Graphics, range.Name, Font, new Rectangle(left, bar.Bottom, Math.Max(1, right - left), Font.Height),
                        ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            // The outer border is drawn after the ranges so their outlines cannot hide it.
            e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, bar);

            // Only minValue is checked because CurrentValue sets both extremes together and Reset
            // clears both.
            if (showMinMaxValues && !double.IsNaN(minValue))
            {
                using (Pen pen = new Pen(SystemColors.GrayText) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                {
                    e.Graphics.DrawLine(pen, ValueToX(bar, minValue), bar.Top, ValueToX(bar, minValue), bar.Bottom);
                    e.Graphics.DrawLine(pen, ValueToX(bar, maxValue), bar.Top, ValueToX(bar, maxValue), bar.Bottom);
                }
            }
            // The marker is drawn last, two pixels wide and one pixel past the bar at each end, so
            // it stays visible over the ranges and extremes.
            if (!double.IsNaN(currentValue))
            {
                int x = ValueToX(bar, currentValue);
                using (Pen pen = new Pen(ForeColor, 2))
                    e.Graphics.DrawLine(pen, x, bar.Top - 1, x, bar.Bottom + 1);
            }
        }
    }
}
