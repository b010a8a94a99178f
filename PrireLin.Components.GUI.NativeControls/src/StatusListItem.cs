/*
 * Makes one list entry out of a status picture box and a single-line label, and exposes both
 * through IFramedListItem. Controls hands out the two controls, GetPreferredSize measures the
 * entry, and Layout places them inside a given rectangle. Key and mouse event subscriptions are
 * forwarded to both controls. The picture shown follows the checked state: the item's own bitmap
 * is used when set, otherwise the global one from SetGlobalStatusImages. Changing Checked
 * refreshes that picture and then raises CheckedChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
using PrireLin.Components.GUI.NativeControls.BaseControls;
using Classes = PrireLin.Components.GUI.NativeControls.Classes;

namespace PrireLin.Components.GUI.NativeControls
{
	public class StatusListItem : IFramedListItem
	{
		private bool isChecked;
		private object tag;
		private event EventHandler checkedChanged;

		/// <summary>
		/// Global images come from SetGlobalStatusImages. A non-null item image overrides the
		/// global one for the same state.
		/// </summary>
		private Bitmap globalCheckedImage, globalUncheckedImage;
		private Bitmap itemCheckedImage, itemUncheckedImage;

		private AdvancedLabel labelStatusText;
		private AdvancedPictureBox pictureboxStatusImage;

		#region Constructor

		public StatusListItem(string text, bool selected, object tag)
			: this(text, true, selected, tag, null, null, null)
		{
		}

		/// <summary>
		/// The constructor assigns the image fields and the checked state directly and never calls
		/// UpdateStatusImage. The picture box therefore stays empty until Checked, an image setter
		/// or SetGlobalStatusImages changes something.
		/// </summary>
		public StatusListItem(string text, bool enabled, bool selected, object tag = null, Bitmap selectedImage = null, Bitmap unselectedImage = null, string tooltip = null)
		{
			labelStatusText = new AdvancedLabel();
			labelStatusText.TextAlign = ContentAlignment.MiddleLeft;
			labelStatusText.Padding = new Padding(0);
			labelStatusText.ForceSingleLine = true;
			labelStatusText.Ellipsis = AdvancedLabelEllipsis.Character;
			labelStatusText.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			labelStatusText.AutoSizeDirection = AutoSizeDirection.Vertical;
			labelStatusText.AutoSize = true;
			pictureboxStatusImage = new AdvancedPictureBox();
			pictureboxStatusImage.Size = new Size(0, 0);
			pictureboxStatusImage.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureboxStatusImage.GrayscalePictureWhenDisabled = true;
			this.Text = text;
			this.Enabled = enabled;
			this.isChecked = selected;
			this.tag = tag;
			this.Tooltip = tooltip;
			this.itemCheckedImage = selectedImage;
			this.itemUncheckedImage = unselectedImage;
			// _visible starts as true, so this assignment is a real change and hides both
			// controls. The item starts hidden, and GetPreferredSize returns Size.Empty until the
			// internal setter shows it again.
			this.Visible = false;
		}

		#endregion

		#region IFramedListItem Implementation

		public Control[] Controls
		{
			// A new array is built on every call, with the picture box first and the label second.
			get { return new Control[] { pictureboxStatusImage, labelStatusText }; }
		}

		public ITooltipClient[] TooltipControls
		{
			get { return new ITooltipClient[] { labelStatusText, pictureboxStatusImage }; }
		}

		bool _visible = true;
		internal bool Visible
		{
			get { return _visible; }
			set
			{
				// Only a real change is pushed to the child controls.
				if (value != _visible)
				{
					_visible = value;
					foreach (Control c in this.Controls)
						c.Visible = _visible;
				}
			}
		}
		bool IFramedListItem.Visible
		{
			get { return Visible; }
		}


		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (value != isChecked)
				{
					isChecked = value;
					UpdateStatusImage();
					// The image is updated before handlers run, so they already see the new
					// picture. Setting the same value raises nothing.
					if (checkedChanged != null)
						checkedChanged(this, EventArgs.Empty);
				}
			}
		}

		public string Text
		{
			get { return labelStatusText.Text; }
			set
			{
				// A null value reaches the label as an empty string.
				if (value == null)
					value = "";
				labelStatusText.Text = value;
			}
		}

		bool _enabled = true;
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (value != _enabled)
				{
					_enabled = value;
					labelStatusText.Enabled = _enabled;
					pictureboxStatusImage.Enabled = _enabled;
				}
			}
		}

		public Bitmap ItemCheckedImage
		{
			get { return itemCheckedImage; }
			set
			{
				// This compares references, so assigning the same bitmap again does not refresh
				// the picture.
				if (value != itemCheckedImage)
				{
					itemCheckedImage = value;
					UpdateStatusImage();
				}
			}
		}

		public Bitmap ItemUncheckedImage
		{
			get { return itemUncheckedImage; }
			set
			{
				if (value != itemUncheckedImage)
				{
					itemUncheckedImage = value;
					UpdateStatusImage();
				}
			}
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public string Tooltip
		{
			get { return labelStatusText.Tooltip; }
			set
			{
				// Only the label's tooltip is compared, and both controls always receive the same
				// text.
				if (value != labelStatusText.Tooltip)
				{
					labelStatusText.Tooltip = value;
					pictureboxStatusImage.Tooltip = value;
				}
			}
		}

		/// <summary>
		/// Each handler is attached to both controls, so key input reaches it whichever control has
		/// focus.
		/// </summary>
		public event KeyEventHandler KeyDown
		{
			add
			{
				pictureboxStatusImage.KeyDown += value;
				labelStatusText.KeyDown += value;
			}
			remove
			{
				pictureboxStatusImage.KeyDown -= value;
				labelStatusText.KeyDown -= value;
			}
		}

		public event KeyPressEventHandler KeyPress
		{
			add
			{
				pictureboxStatusImage.KeyPress += value;
				labelStatusText.KeyPress += value;
			}
			remove
			{
				pictureboxStatusImage.KeyPress -= value;
				labelStatusText.KeyPress -= value;
			}
		}

		public event KeyEventHandler KeyUp
		{
			add
			{
				pictureboxStatusImage.KeyUp += value;
				labelStatusText.KeyUp += value;
			}
			remove
			{
				pictureboxStatusImage.KeyUp -= value;
				labelStatusText.KeyUp -= value;
			}
		}

		public event EventHandler MouseEnter
		{
			add
			{
				pictureboxStatusImage.MouseEnter += value;
				labelStatusText.MouseEnter += value;
			}
			remove
			{
				pictureboxStatusImage.MouseEnter -= value;
				labelStatusText.MouseEnter -= value;
			}
		}

		public event EventHandler MouseLeave
		{
			add
			{
				pictureboxStatusImage.MouseLeave += value;
				labelStatusText.MouseLeave += value;
			}
			remove
			{
				pictureboxStatusImage.MouseLeave -= value;
				labelStatusText.MouseLeave -= value;
			}
		}

		/// <summary>
		/// Subscribing is possible only through the IFramedListItem interface.
		/// </summary>
		event EventHandler IFramedListItem.CheckedChanged
		{
			add { checkedChanged += value; }
			remove { checkedChanged -= value; }
		}

		#endregion

		#region Public

		public Size GetPreferredSize(Size proposedSize)
		{
			if (!_visible)
				return Size.Empty;

			// The width is the widest status image, plus a 5-pixel gap when an image exists, plus
			// the text width. The height is the larger of the two heights. For example, 16x16
			// images with 80x13 text give 101x16.
			Size textSize = StringUtils.GetStringSize(labelStatusText.Text, labelStatusText.Font, true, true);
			Size statusImageSize = GetStatusImageMaxSize();
			if (statusImageSize.Width > 0)
				statusImageSize.Width += 5;
			return new Size(statusImageSize.Width + textSize.Width, Math.Max(statusImageSize.Height, textSize.Height));
		}

		#endregion

		#region Internal

		internal void SetGlobalStatusImages(Bitmap uncheckedImage, Bitmap checkedImage)
		{
			this.globalUncheckedImage = uncheckedImage;
			this.globalCheckedImage = checkedImage;
			UpdateStatusImage();
		}

		#endregion

		#region Private

		private void UpdateStatusImage()
		{
			// A null item image falls back to the global image for the same state. If both are
			// null, the picture box is cleared.
			if (isChecked)
				pictureboxStatusImage.Image = itemCheckedImage ?? globalCheckedImage;
			else
				pictureboxStatusImage.Image = itemUncheckedImage ?? globalUncheckedImage;
		}

		/// <summary>
		/// Each state contributes either its item image or, failing that, its global image. The
		/// result reserves one image slot that fits both states, so the text does not move when
		/// Checked changes.
		/// </summary>
		private Size GetStatusImageMaxSize()
		{
			Size result = Size.Empty;
			if (itemCheckedImage != null)
				result = Classes.SizeUtils.Union(result, itemCheckedImage.Size);
			else if (globalCheckedImage != null)
				result = Classes.SizeUtils.Union(result, globalCheckedImage.Size);
			if (itemUncheckedImage != null)
				result = Classes.SizeUtils.Union(result, itemUncheckedImage.Size);
			else if (globalUncheckedImage != null)
				result = Classes.SizeUtils.Union(result, globalUncheckedImage.Size);
			return result;
		}

		#endregion

		#region Layout

		public void Layout(Rectangle itemRect, object layoutArgs)
		{
			Size statusImageSize = GetStatusImageMaxSize();
			// The picture box is centred in the reserved slot, horizontally and vertically within
			// the item. For example, a 20-pixel slot with a 16-pixel current image puts the
			// picture 2 pixels in from the left.
			pictureboxStatusImage.Location = new Point(itemRect.Left + (statusImageSize.Width - pictureboxStatusImage.Width) / 2,
				itemRect.Top + (itemRect.Height - pictureboxStatusImage.Height) / 2);

			// This uses the same 5-pixel gap as GetPreferredSize, so the label starts where the
			// measurement assumed.
			int offset = statusImageSize.Width;
			if (offset > 0)
				offset += 5;
			labelStatusText.Bounds = new Rectangle(itemRect.Left + offset, itemRect.Top,
				itemRect.Width - offset, itemRect.Height);
			labelStatusText.Width = itemRect.Width - offset;
		}

		#endregion
	}
}
