/*
 * VirtualLabel handles its text for a host without a window of its own. Setters that can change
 * the label's size ask the parent for a layout: Text (only while AutoSize is on), AutoSize,
 * AutoSizeDirection and ForceSingleLine. Ellipsis and TextAlign only repaint. Measuring always
 * uses format flags without the ellipsis, so the full text is measured, while painting adds the
 * ellipsis. IsTextTrimmed compares that full measure with the current size, and it decides both
 * whether TooltipMouseEnter is raised and whether GetTooltip returns a template.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;

namespace PrireLin.Components.GUI.NativeControls.VirtualControls {
	/// <summary>
	/// A window-less label: draws its text with the alignment, ellipsis and single-line settings
	/// of <see cref="AdvancedLabel"/>, sizes itself to the text when AutoSize is set, and moves the
	/// focus to its <see cref="FocusControl"/> when clicked. A trimmed text is offered as
	/// tooltip.
	/// </summary>
	public class VirtualLabel : VirtualControl, ITooltipClient {
		private string text = string.Empty;
		private bool autoSize;
		private bool forceSingleLine;
		private AdvancedLabelEllipsis ellipsis = AdvancedLabelEllipsis.None;
		private ContentAlignment textAlign = ContentAlignment.TopLeft;
		private Control focusControl;

		public event ObjectEventHandler TooltipMouseEnter;
		public event ObjectEventHandler TooltipMouseLeave;
		public event ObjectHelpEventHandler TooltipHelpRequested;

		public VirtualLabel() {
		}

		[DefaultValue("")]
		public string Text {
			get { return text; }
			set {
				// Null is stored as the empty string, so text is never null; the Length checks in
				// IsTextTrimmed, GetPreferredSize and OnPaint rely on this.
				value = value ?? string.Empty;
				if (value != text) {
					text = value;
					// With AutoSize on, a new text can change the label's size, so the parent lays
					// out again; otherwise the size stays and a repaint is enough.
					if (autoSize)
						ParentPerformLayout("Text");
					else
						Invalidate();
				}
			}
		}

		[DefaultValue(false)]
		public bool AutoSize {
			get { return autoSize; }
			set {
				if (value != autoSize) {
					autoSize = value;
					ParentPerformLayout("AutoSize");
				}
			}
		}

		/// <summary>Gets or sets which of the label's sizes AutoSize fits to the text (Vertical: only the height).</summary>
		[DefaultValue(AutoSizeDirection.Both)]
		public AutoSizeDirection AutoSizeDirection {
			get { return autoSizeDirection; }
			set {
				if (value != autoSizeDirection) {
					autoSizeDirection = value;
					ParentPerformLayout("AutoSizeDirection");
				}
			}
		}
		private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;

		[DefaultValue(false)]
		public bool ForceSingleLine {
			get { return forceSingleLine; }
			set {
				if (value != forceSingleLine) {
					forceSingleLine = value;
					// Single-line mode changes the measured height, so a layout is requested
					// whether or not AutoSize is on.
					ParentPerformLayout("ForceSingleLine");
				}
			}
		}

		[DefaultValue(AdvancedLabelEllipsis.None)]
		public AdvancedLabelEllipsis Ellipsis {
			get { return ellipsis; }
			set {
				if (value != ellipsis) {
					ellipsis = value;
					// The ellipsis only affects drawing, because measuring passes setEllipsis
					// false, so no layout is needed.
					Invalidate();
				}
			}
		}

		[DefaultValue(ContentAlignment.TopLeft)]
		public ContentAlignment TextAlign {
			get { return textAlign; }
			set {
				if (value != textAlign) {
					textAlign = value;
					Invalidate();
				}
			}
		}

		/// <summary>Gets or sets the control that gets the focus when the label is clicked.</summary>
		[DefaultValue(null)]
		public Control FocusControl {
			get { return focusControl; }
			set { focusControl = value; }
		}

		public override AccessibleRole AccessibleRole {
			get { return AccessibleRole.StaticText; }
		}

		public override string AccessibleValue {
			get { return text; }
		}

		/// <summary>Gets whether the text needs more room than the label has.</summary>
		public bool IsTextTrimmed() {
			if (text.Length == 0)
				return false;
			// Measuring is limited to the current width with unbounded height. For example, a text
			// needing three lines of height 13 (39 pixels) in a label 20 high counts as trimmed.
			Size needed = TextRenderer.MeasureText(text, Font, new Size(Width, int.MaxValue), CreateTextFormatFlags(false));
			return needed.Width > Width || needed.Height > Height;
		}

		public override Size GetPreferredSize(Size sizeConstraint) {
			if (!autoSize)
				return base.GetPreferredSize(sizeConstraint);
			// A width constraint of 0 or less means no width limit; the height is never limited
			// here.
			Size proposed = new Size(sizeConstraint.Width <= 0 ? int.MaxValue : sizeConstraint.Width, int.MaxValue);
			// An empty text still reserves one line of the font's height, with width 0.
			Size size = text.Length == 0
				? new Size(0, Font.Height)
				: TextRenderer.MeasureText(text, Font, proposed, CreateTextFormatFlags(false));
			if (sizeConstraint.Width > 0 && size.Width > sizeConstraint.Width)
				size.Width = sizeConstraint.Width;
			// Vertical keeps the width (the constraint, or else the current width) and takes only
			// the height from the text; Horizontal keeps the current height.
			if (autoSizeDirection == AutoSizeDirection.Vertical)
				size.Width = sizeConstraint.Width > 0 ? sizeConstraint.Width : Width;
			else if (autoSizeDirection == AutoSizeDirection.Horizontal)
				size.Height = Height;
			return size;
		}

		protected internal override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if (text.Length > 0) {
				// A disabled label draws in GrayText instead of ForeColor.
				Color color = IsEnabled() ? ForeColor : SystemColors.GrayText;
				TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, color, CreateTextFormatFlags(true));
			}
		}

		protected internal override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			// CanFocus is checked first, so clicking does nothing when the target control cannot
			// take the focus.
			if (focusControl != null && focusControl.CanFocus)
				focusControl.Focus();
		}

		protected internal override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			// Enter is raised only for a trimmed text, while leave is always raised, so listeners
			// may get a leave without a matching enter.
			if (TooltipMouseEnter != null && IsTextTrimmed())
				TooltipMouseEnter(this, ObjectEventArgs.Empty);
		}

		protected internal override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			if (TooltipMouseLeave != null)
				TooltipMouseLeave(this, ObjectEventArgs.Empty);
		}

		/// <summary>Gives the full text as tooltip while it is trimmed.</summary>
		public ITooltipTemplate GetTooltip(ObjectEventArgs destObject, TooltipEvent ttEvent) {
			if (!IsTextTrimmed())
				return null;
			TooltipTemplate template = TooltipTemplate.CreateByEvent(ttEvent, HostControl);
			template.Text = text;
			return template;
		}

		/// <summary>
		/// Alignment and single-line mode apply to both measuring and drawing; the ellipsis is
		/// added only when setEllipsis is true, and right-to-left is always off.
		/// </summary>
		private TextFormatFlags CreateTextFormatFlags(bool setEllipsis) {
			return StringUtils.CreateTextFormatFlags(textAlign, RightToLeft.No, false, false,
				setEllipsis ? ellipsis : AdvancedLabelEllipsis.None, forceSingleLine);
		}
	}
}
