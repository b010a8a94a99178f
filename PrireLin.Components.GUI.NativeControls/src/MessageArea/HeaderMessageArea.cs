using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MessageArea
{
    /// <summary>
    /// The message area at the head of a DTM screen. Its background blends from the colour of the area
    /// above it, which the host returns through RetrieveBlendColor, down to its own BackColor.
    /// </summary>
    public class HeaderMessageArea : MessageArea
    {
        public event ColorEventHandler RetrieveBlendColor;

        /// <summary>
        /// The control above the message area (the identification area) whose colour the background blends
        /// from; the host's RetrieveBlendColor may still name another colour.
        /// </summary>
        public Control BlendControl { get; set; }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            ColorEventArgs e = new ColorEventArgs(this.BlendControl != null ? this.BlendControl.BackColor : this.BackColor);
            if (this.RetrieveBlendColor != null)
            {
                this.RetrieveBlendColor(this, e);
            }

            if (e.Color == this.BackColor || this.ClientRectangle.Width <= 0 || this.ClientRectangle.Height <= 0)
            {
                base.OnPaintBackground(pevent);
                return;
            }

            using (LinearGradientBrush brush = new LinearGradientBrush(this.ClientRectangle, e.Color, this.BackColor, LinearGradientMode.Vertical))
            {
                pevent.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
        }
    }
}
