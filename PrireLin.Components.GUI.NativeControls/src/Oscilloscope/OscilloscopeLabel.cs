namespace PrireLin.Components.GUI.NativeControls.Oscilloscope
{
    using System;
    using System.Resources;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a label in the OscilloscopControl.
    /// </summary>
    public class OscilloscopeLabel
    {
        private string name;
        private OscilloscopeLabelCollection parent;
        private Rectangle bounds;
        private bool visible;
        private string caption;
        private string text;
        private string emptyText;
        private int textOffset;
        private Font font;

        private TextBox editTextBox;
        private bool editable;

        private bool scaleToMaxWidth;
        private bool scaleToMaxHeight;

        private StringFormat captionStringFormat;
        private StringFormat textStringFormat;


        /// <summary>
        /// This event is raised when the text has been edited in the control.
        /// </summary>
        public event EventHandler TextEdited;


        /// <summary>
        /// The OscilloscopeLabel class constructor.
        /// Must not be used by applications. Use the Add method of the
        /// OscilloscopeControl class instead.
        /// </summary>
        /// <param name="parent">
        /// The OscilloscopeControl that contains the label.
        /// </param>
        internal OscilloscopeLabel(string name, OscilloscopeLabelCollection parent, bool visible, Rectangle bounds, 
                                   int textOffset)
        {
            this.name = name;
            this.parent = parent;
            this.textOffset = textOffset;
            this.visible = visible;

            this.captionStringFormat = new StringFormat();
            this.captionStringFormat.Trimming = StringTrimming.EllipsisCharacter;
            this.captionStringFormat.FormatFlags = StringFormatFlags.NoWrap;

            this.textStringFormat = new StringFormat();
            this.textStringFormat.Trimming = StringTrimming.EllipsisCharacter;

            // Going through the Bounds setter rather than the field sets the scale-to-max flags
            // and the LineLimit flag, runs Layout() and invalidates the parent. That is why parent
            // must already be assigned above.
            Bounds = bounds;
        }


        /// <summary>
        /// Clone constructor.
        /// </summary>
        /// <param name="template">The OscilloscopeLabel to be cloned.</param>
        /// <param name="parent">The new parent OscilloscopeLabelCollection for the new OscilloscopeLabel.</param>
        internal OscilloscopeLabel(OscilloscopeLabel template, OscilloscopeLabelCollection parent)
        {
            // Only the string formats are deep-copied. The font and the edit text box are shared
            // with the template, so an edit open in the template also shows as open in the clone.
            this.parent = parent;
            name = template.name;
            bounds = template.bounds;
            visible = template.visible;
            style = template.style;
            caption = template.caption;
            text = template.text;
            emptyText = template.emptyText;
            textOffset = template.textOffset;
            font = template.font;
            textColor = template.textColor;
            dotColor = template.dotColor;
            backColor = template.backColor;
            editTextBox = template.editTextBox;
            editable = template.editable;
            scaleToMaxWidth = template.scaleToMaxWidth;
            scaleToMaxHeight = template.scaleToMaxHeight;
            // The formats are cloned because the Bounds and Style setters change them in place; a
            // shared instance would carry one label's alignment or LineLimit into the other.
            captionStringFormat = (StringFormat)template.captionStringFormat.Clone();
            textStringFormat = (StringFormat)template.textStringFormat.Clone();
        }


        /// <summary>
        /// Gets or sets the name of the label.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }


        /// <summary>
        /// Gets the OscilloscopeLabelCollection that contains this label.
        /// </summary>
        internal OscilloscopeLabelCollection Parent
        {
            get
            {
                return parent;
            }
        }


        /// <summary>
        /// Gets or sets the bounds of the label relative to the parent. Calling the property 
        /// setter triggers a re-layout.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                // Keep old width and height, since -1 means max and we don't want
                // to detect max width or max height as a new label size...
                Rectangle temp = bounds;
                if (scaleToMaxWidth)
                {
                    temp.Width = -1;
                }
                if (scaleToMaxHeight)
                {
                    temp.Height = -1;
                }
                // Only set the bounds if it is really new.
                if (value != temp)
                {
                    // The old scale state is cleared before the new one is applied. Without this,
                    // LineLimit would stay set after switching from a scaled size to a fixed size.
                    if (scaleToMaxWidth || scaleToMaxHeight)
                    {
                        this.textStringFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
                    }
                    bounds = value;
                    // The flags are taken from the value just assigned. For example, new
                    // Rectangle(10, 0, -1, 20) sets scaleToMaxWidth only, and Layout() then
                    // replaces the width.
                    scaleToMaxWidth = bounds.Width < 0;
                    scaleToMaxHeight = bounds.Height < 0;
                    if (scaleToMaxWidth || scaleToMaxHeight)
                    {
                        // With LineLimit set, a partially visible last line is not drawn when the
                        // height is measured to the parent's edge.
                        this.textStringFormat.FormatFlags |= StringFormatFlags.LineLimit;
                    }
                    // Layout has to run before the invalidate, so the invalidated area uses the
                    // resolved size and not -1.
                    Layout();
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Gets the absolute bounds of the label within the OscilloscopeControl.
        /// </summary>
        public Rectangle AbsoluteBounds
        {
            get
            {
                Rectangle parentBounds = parent.Bounds;
                return new Rectangle(parentBounds.X + bounds.X, parent.Bounds.Y + bounds.Y,
                                     bounds.Width, bounds.Height);
            }
        }


        /// <summary>
        /// Gets or sets whether the label is visible or not.
        /// </summary>
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (value != visible)
                {
                    visible = value;
                    parent.Invalidate(this);
                }
            }
        }


        private OsciLabelStyle style = OsciLabelStyle.Dotted;
        /// <summary>
        /// Gets or sets the style of the label.
        /// </summary>
        public OsciLabelStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                if (value != style)
                {
                    style = value;
                    if (style == OsciLabelStyle.RightAligned)
                    {
                        this.captionStringFormat.Alignment = StringAlignment.Far;
                    }
                    else
                    {
                        this.captionStringFormat.Alignment = StringAlignment.Near;
                    }
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Gets or sets the label caption.
        /// </summary>
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                if (value != caption)
                {
                    caption = value;
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Gets or sets the actual content of the label.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (value != text)
                {
                    text = value;
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Gets or sets the text that will be shown when the Text property is null or empty.
        /// </summary>
        public string EmptyText
        {
            get
            {
                return emptyText;
            }
            set
            {
                if (value != emptyText)
                {
                    emptyText = value;
                    // EmptyText is drawn only while Text is null or empty, so in any other case no
                    // repaint is needed.
                    if (text == null || text.Length == 0)
                    {
                        parent.Invalidate(this);
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets the horizontal offset between the left end of the label and the start of the
        /// label text.
        /// </summary>
        public int TextOffset
        {
            get
            {
                return textOffset;
            }
            set
            {
                if (value != textOffset)
                {
                    textOffset = value;
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Gets or sets the font used for the label. If this property hasn't been set, the parent's label font 
        /// will be returned.
        /// </summary>
        public Font Font
        {
            get
            {
                if (font == null)
                {
                    return parent.Font;
                }
                return font;
            }
            set
            {
                // A null value throws here because Equals is called on it. Once a font has been
                // set, it cannot be cleared back to the parent font through this setter.
                if (!value.Equals(font))
                {
                    font = value;
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Returns whether the font property has been set for this label or not.
        /// </summary>
        public bool IsFontAmbient
        {
            get
            {
                return font == null;
            }
        }


        private Color textColor = Color.Empty;
        /// <summary>
        /// Gets or sets the text color used for the label. If this property hasn't been set, the parent's label text color 
        /// will be returned.
        /// </summary>
        public Color TextColor
        {
            get
            {
                // Color.Empty is the "not set" marker. Assigning Color.Empty again makes the label
                // follow the parent's color.
                if (textColor.IsEmpty)
                {
                    return parent.TextColor;
                }
                return textColor;
            }
            set
            {
                if (value != textColor)
                {
                    textColor = value;
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Returns whether the text color property has been set for this label or not.
        /// </summary>
        public bool IsTextColorAmbient
        {
            get
            {
                return textColor.IsEmpty;
            }
        }


        private Color dotColor = Color.Empty;
        /// <summary>
        /// Gets or sets the dot color used for the label. If this property hasn't been set, the parent's label dot color 
        /// will be returned.
        /// </summary>
        public Color DotColor
        {
            get
            {
                if (dotColor.IsEmpty)
                {
                    return parent.DotColor;
                }
                return dotColor;
            }
            set
            {
                if (value != dotColor)
                {
                    dotColor = value;
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Returns whether the dot color property has been set for this label or not.
        /// </summary>
        public bool IsDotColorAmbient
        {
            get
            {
                return dotColor.IsEmpty;
            }
        }


        private Color backColor = Color.Empty;
        /// <summary>
        /// Gets or sets the back color used for the label. If this property hasn't been set, the parent's label back color 
        /// will be returned.
        /// </summary>
        public Color BackColor
        {
            get
            {
                if (backColor.IsEmpty)
                {
                    return parent.BackColor;
                }
                return backColor;
            }
            set
            {
                if (value != backColor)
                {
                    backColor = value;
                    parent.Invalidate(this);
                }
            }
        }


        /// <summary>
        /// Returns whether the back color property has been set for this label or not.
        /// </summary>
        public bool IsBackColorAmbient
        {
            get
            {
                return backColor.IsEmpty;
            }
        }


        /// <summary>
        /// Gets or sets whether the label can be edited by the user.
        /// </summary>
        public bool Editable
        {
            get
            {
                return editable;
            }
            set
            {
                if (value != editable)
                {
                    editable = value;
                    if (!editable)
                    {
                        // Turning editing off commits any open edit, which keeps the text box from
                        // staying on screen for a label that can no longer be edited.
                        EndEdit();
                    }
                }
            }
        }


        /// <summary>
        /// Gets the absolute bounds of the text area that can be edited by the user.
        /// </summary>
        public Rectangle EditArea
        {
            get
            {
                Rectangle bounds = AbsoluteBounds;
                // The edit area is the part to the right of the caption column. For example,
                // bounds X=100, Width=300 with textOffset 80 give X=180, Width=220. If textOffset
                // exceeds the width, the width is negative.
                return new Rectangle(bounds.Left + textOffset, bounds.Top, 
                                     bounds.Width - textOffset, bounds.Height);
            }
        }


        /// <summary>
        /// Called when the bounds or the location of the OscilloscopeControl changes.
        /// </summary>
        public void Layout()
        {
            // This runs when the label's or the parent's bounds change. It turns a scaled axis
            // into the remaining space up to the parent's edge, clamped to 0 when the label starts
            // beyond that edge.
            if (scaleToMaxWidth)
            {
                bounds.Width = Math.Max(0, parent.Bounds.Width - bounds.Left);
            }
            if (scaleToMaxHeight)
            {
                bounds.Height = Math.Max(0, parent.Bounds.Height - bounds.Top);
            }
            if (editTextBox != null)
            {
                // An open editor is resized but not moved, so its location stays where StartEdit
                // placed it.
                editTextBox.Size = EditArea.Size;
            }
        }


        /// <summary>
        /// Called when the label should paint itself.
        /// </summary>
        public void Paint(Graphics g)
        {
            if (visible)
            {
                // The background is painted first, so the caption and text draw over it.
                g.FillRectangle(new SolidBrush(BackColor), AbsoluteBounds);
                PaintCaption(g);
                PaintText(g);
            }
        }


        /// <summary>
        /// Paints the caption.
        /// </summary>
        private void PaintCaption(Graphics g)
        {
            Rectangle captionBounds = AbsoluteBounds;
            // The caption is limited to the textOffset column and is trimmed with an ellipsis when
            // it does not fit.
            captionBounds.Width = textOffset;
            if (style == OsciLabelStyle.Dotted)
            {
                // Draw a line that is accurate to single pixels ;-)
                SizeF capSize = g.MeasureString(caption, Font, 0, captionStringFormat);
                // The dotted leader runs from the end of the measured caption to the text column.
                // It sits 3 pixels above the bottom of the measured caption, roughly on its
                // baseline, and is drawn only if the caption is narrower than textOffset.
                if (capSize.Width < textOffset)
                {
                    Pen dotPen = new Pen(DotColor);
                    dotPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    g.DrawLine(dotPen, new Point(captionBounds.Left + (int)capSize.Width, captionBounds.Top + (int)capSize.Height - 3),
                                 new Point(captionBounds.Left + textOffset, captionBounds.Top + (int)capSize.Height - 3));
                }
            }

            g.DrawString(caption, Font, new SolidBrush(TextColor), captionBounds, captionStringFormat);
        }


        /// <summary>
        /// Paints the text.
        /// </summary>
        private void PaintText(Graphics g)
        {
            Rectangle textBounds = AbsoluteBounds;
            textBounds.X += textOffset;
            textBounds.Width -= textOffset;
            string output = null;
            Font fontToUse = null;

            if (text != null && text.Length > 0)
            {
                output = text;
                fontToUse = Font;
            }
            else
            {
                if (emptyText != null && emptyText.Length > 0)
                {
                    output = emptyText;
                    // Placeholder text is set in italics, so it reads as different from real
                    // content.
                    fontToUse = new Font(Font, Font.Style | FontStyle.Italic);
                }
            }

            if (output != null)
            {
                g.DrawString(output, fontToUse, new SolidBrush(TextColor), textBounds, textStringFormat);
            }
        }


        /// <summary>
        /// Starts the label edit by the user.
        /// </summary>
        public void StartEdit()
        {
            if (editable)
            {
                // A second StartEdit call while an edit is open does nothing.
                if (editTextBox == null)
                {
                    Rectangle textBounds = AbsoluteBounds;
                    textBounds.X += textOffset;
                    textBounds.Width -= textOffset;

                    editTextBox = new TextBox();
                    // A multiline editor is used only for height-scaled labels. For a single-line
                    // label, Ctrl+Enter or losing focus commits the edit.
                    if (scaleToMaxHeight)
                    {
                        editTextBox.Multiline = true;
                        editTextBox.ScrollBars = ScrollBars.Both;
                    }
                    editTextBox.Text = text;
                    editTextBox.Bounds = textBounds;
                    editTextBox.KeyDown += new KeyEventHandler(EditTextBox_KeyDown);
                    editTextBox.LostFocus += new EventHandler(EditTextBox_LostFocus);
                    // The text box is hosted on the collection's parent control, which is why it
                    // is positioned with absolute bounds.
                    editTextBox.Parent = parent.Parent;
                    editTextBox.Focus();
                }
            }
        }


        /// <summary>
        /// Ends and commits the label edit by the user.
        /// </summary>
        public void EndEdit()
        {
            if (editTextBox != null)
            {
                // The change is detected before Text is assigned; once assigned, the two values
                // would always match.
                bool doEdited = (text != editTextBox.Text);
                Text = editTextBox.Text;
                editTextBox.Dispose();
                // The field is cleared after Dispose, so that a LostFocus raised during disposal
                // re-enters EndEdit and finds nothing to commit.
                editTextBox = null;
                if (doEdited && TextEdited != null)
                {
                    TextEdited(this, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Implements handling of <escape> and <ctrl+enter>.
        /// </summary>
        private void EditTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape || e.KeyData == (Keys.Control | Keys.Enter))
            {
                if (e.KeyData == Keys.Escape)
                {
                    // Escape puts the original text back into the box before the commit, so the
                    // commit sees no change and TextEdited is not raised.
                    editTextBox.Text = text;
                }
                e.Handled = true;
                EndEdit();
            }
        }


        /// <summary>
        /// Ends and commits the edit when the user focuses another object
        /// (clicks outside the textbox)
        /// </summary>
        private void EditTextBox_LostFocus(object sender, EventArgs e)
        {
            EndEdit();
        }
    }
}
