using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    /// <summary>
    /// Layout engine of the auto-sizing containers: lays the children out by Dock and Anchor like
    /// the standard engine, lets the container adjust each new child bounds through
    /// <see cref="BeforeSettingBounds"/>, and computes the container's preferred size from its
    /// children. Static controls are laid out but do not count for the preferred size.
    /// </summary>
    public class AdvancedLayoutEngine : LayoutEngine
    {
        /// <summary>
        /// Arguments of <see cref="BeforeSettingBounds"/>: the child and the bounds it is about to get.
        /// </summary>
        public class BeforeSettingBoundsEventArgs : EventArgs
        {
            private Control control;
            private Rectangle bounds;

            public BeforeSettingBoundsEventArgs(Control control, Rectangle bounds)
            {
                this.control = control;
                this.bounds = bounds;
            }

            public Control Control
            {
                get { return control; }
            }

            public Rectangle Bounds
            {
                get { return bounds; }
                set { bounds = value; }
            }
        }

        private static readonly LayoutEngine defaultLayoutEngine = new Control().LayoutEngine;
        private readonly List<Control> staticControls = new List<Control>();

        public event EventHandler<BeforeSettingBoundsEventArgs> BeforeSettingBounds;

        /// <summary>Gets the controls that are laid out but left out of the preferred size.</summary>
        public List<Control> StaticControls
        {
            get { return staticControls; }
        }

        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            Control parent = container as Control;
            if (parent == null)
                return false;

            bool result = defaultLayoutEngine.Layout(container, layoutEventArgs);

            EventHandler<BeforeSettingBoundsEventArgs> handler = BeforeSettingBounds;
            if (handler != null)
            {
                foreach (Control child in parent.Controls)
                {
                    BeforeSettingBoundsEventArgs e = new BeforeSettingBoundsEventArgs(child, child.Bounds);
                    handler(this, e);
                    if (e.Bounds != child.Bounds)
                        child.Bounds = e.Bounds;
                }
            }
            return result;
        }

        public Size GetPreferredSize(Control container, Size additionalSize, Size proposedSize)
        {
            return GetPreferredSize(container, additionalSize, proposedSize, null);
        }

        /// <summary>
        /// Gets the size the container needs for its visible, non-static children plus
        /// <paramref name="additionalSize"/> (borders, padding); <paramref name="contentSize"/>
        /// is further content (e.g. virtual controls) stacked above the children.
        /// </summary>
        public Size GetPreferredSize(Control container, Size additionalSize, Size proposedSize, Size? contentSize)
        {
            int width = 0;
            int height = 0;
            int dockedWidth = 0;
            int dockedHeight = 0;
            Point origin = container.DisplayRectangle.Location;

            foreach (Control child in container.Controls)
            {
                if (!child.Visible && container.IsHandleCreated || staticControls.Contains(child))
                    continue;

                Size childSize = child.AutoSize ? child.GetPreferredSize(proposedSize) : child.Size;
                Padding margin = child.Margin;
                switch (child.Dock)
                {
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        dockedHeight += childSize.Height + margin.Vertical;
                        width = Math.Max(width, childSize.Width + margin.Horizontal);
                        break;
                    case DockStyle.Left:
                    case DockStyle.Right:
                        dockedWidth += childSize.Width + margin.Horizontal;
                        height = Math.Max(height, childSize.Height + margin.Vertical);
                        break;
                    case DockStyle.Fill:
                        width = Math.Max(width, childSize.Width + margin.Horizontal);
                        height = Math.Max(height, childSize.Height + margin.Vertical);
                        break;
                    default:
                        width = Math.Max(width, child.Left - origin.X + childSize.Width + margin.Right);
                        height = Math.Max(height, child.Top - origin.Y + childSize.Height + margin.Bottom);
                        break;
                }
            }

            Size result = new Size(width + dockedWidth, height + dockedHeight);
            if (contentSize.HasValue)
            {
                result.Width = Math.Max(result.Width, contentSize.Value.Width);
                result.Height += contentSize.Value.Height;
            }
            return result + additionalSize;
        }
    }
}
