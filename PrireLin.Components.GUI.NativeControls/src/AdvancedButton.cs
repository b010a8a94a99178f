/*
 * Extends the standard button with directional auto-sizing, a switchable multi-line window style,
 * native image rendering and a lazily created accessibility store. When FlatStyle is System, the
 * image is handed to the native button as an image list through BCM_SETIMAGELIST. That happens
 * when the handle is created and again on any invalidation that finds the image changed, with
 * cachedImage_ recording what was last sent. Window position messages are intercepted so that
 * native z-order changes update the child control order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrireLin.Components.GUI.NativeControls.MsaaFramework;


namespace PrireLin.Components.GUI.NativeControls {
	[ToolboxItem(true), ToolboxBitmap(typeof(Button))]
	public class AdvancedButton : Button, IAccessibilityStoreControl, IAutoSizeControl {
		/// <summary>
		/// Created on first read of AccessibilityStore and null until then, which
		/// IsAccessibilityStoreCreated reports.
		/// </summary>
		private AccessibilityStore accessibilityStore_;
		/// <summary>
		/// Image last pushed to the native button, compared with Image in OnInvalidated so an
		/// unchanged image is not sent again.
		/// </summary>
		private Image cachedImage_;
		/// <summary>
		/// Image list whose handle the native button holds; each push disposes the previous list
		/// and builds a new one.
		/// </summary>
		private ImageList imageList_;
		private AutoSizeDirection autoSizeDirection_ = AutoSizeDirection.Both;
		private bool multiLine_ = true;

		public AdvancedButton() {
			// Both values match the DefaultValue attributes on the redeclared properties, so the
			// designer treats them as unchanged.
			TextImageRelation = TextImageRelation.ImageBeforeText;
			SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
		}

		[DefaultValue(AutoSizeDirection.Both), Category("Layout")]
		public AutoSizeDirection AutoSizeDirection {
			get {
				return autoSizeDirection_;
			}
			set {
				if (value != autoSizeDirection_) {
					autoSizeDirection_ = value;
					if (Parent != null) {
						Parent.PerformLayout(this, "AutoSize");
					}
				}
			}
		}

		[DefaultValue(AutoSizeMode.GrowAndShrink), Category("Layout"), Browsable(true)]
		public new AutoSizeMode AutoSizeMode {
			get {
				return base.AutoSizeMode;
			}
			set {
				base.AutoSizeMode = value;
			}
		}

		[Category("Appearance"), DefaultValue(true)]
		public bool MultiLine {
			get {
				return multiLine_;
			}
			set {
				if (value != multiLine_) {
					multiLine_ = value;
					// UpdateStyles re-reads CreateParams, which sets or clears the multi-line
					// style from multiLine_.
					this.UpdateStyles();
				}
			}
		}

		[DefaultValue(TextImageRelation.ImageBeforeText)]
		public new TextImageRelation TextImageRelation {
			get {
				return base.TextImageRelation;
			}
			set {
				base.TextImageRelation = value;
			}
		}

		protected override Padding DefaultMargin {
			get {
				return Padding.Empty;
			}
		}

		public override Size GetPreferredSize(Size proposedSize) {
			return AutoSizeHelper.CalculatedSize2PreferredSize(this, base.GetPreferredSize(proposedSize));
		}

		protected override CreateParams CreateParams {
			get {
				// Without visual styles, a System-style button with an image is switched to
				// Standard before its window is created, so the managed button paints the image;
				// the designer is left alone.
				if (FlatStyle == FlatStyle.System && Image != null && !Application.RenderWithVisualStyles && !DesignMode)
					FlatStyle = FlatStyle.Standard;
				CreateParams createParams = base.CreateParams;
				if (multiLine_) {
					createParams.Style |= 0x00002000; //BS_MULTILINE
				} else {
					createParams.Style &= ~0x00002000; //BS_MULTILINE
				}
				return createParams;
			}
		}

		protected virtual void SetButtonImage(Image image) {
			// Tests the Image property rather than the parameter; both callers in this class pass
			// Image.
			if (Image != null) {
				Win32API.BUTTON_IMAGELIST Win32ButtonImageList;
				Win32ButtonImageList = new Win32API.BUTTON_IMAGELIST();
				Win32API.RECT marginRect = new Win32API.RECT(0, 0, 0, 0);
				Win32ButtonImageList.margin = marginRect;
				// Any left-column alignment maps to left and any right-column alignment maps to
				// right; only the centre column keeps its vertical position.
				switch (ImageAlign) {
					case ContentAlignment.TopLeft:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.BottomLeft:
						Win32ButtonImageList.uAlign = Win32Const.BUTTON_IMAGELIST_ALIGN_LEFT;
						break;

					case ContentAlignment.TopRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.BottomRight:
						Win32ButtonImageList.uAlign = Win32Const.BUTTON_IMAGELIST_ALIGN_RIGHT;
						break;

					case ContentAlignment.TopCenter:
						Win32ButtonImageList.uAlign = Win32Const.BUTTON_IMAGELIST_ALIGN_TOP;
						break;

					case ContentAlignment.BottomCenter:
						Win32ButtonImageList.uAlign = Win32Const.BUTTON_IMAGELIST_ALIGN_BOTTOM;
						break;

					case ContentAlignment.MiddleCenter:
						Win32ButtonImageList.uAlign = Win32Const.BUTTON_IMAGELIST_ALIGN_CENTER;
						break;
				}
				// Built before the handle is read, because GenerateImageList replaces imageList_.
				GenerateImageList(image);
				Win32ButtonImageList.himl = imageList_.Handle;
				Win32API.SendMessage(Handle, Win32Const.BCM_SETIMAGELIST, 0, ref Win32ButtonImageList);
			} else {
				// A zero image list handle removes the image from the native button.
				Win32API.BUTTON_IMAGELIST Win32ButtonImageList = new Win32API.BUTTON_IMAGELIST();
				Win32ButtonImageList.himl = IntPtr.Zero;
				Win32API.SendMessage(Handle, Win32Const.BCM_SETIMAGELIST, 0, ref Win32ButtonImageList);
			}
			// Recorded even when clearing, so a later invalidation with a still-null Image sends
			// nothing.
			cachedImage_ = image;
		}

		private void GenerateImageList(Image image) {
			if (imageList_ != null) {
				imageList_.Dispose();
			}
			imageList_ = new ImageList();
			imageList_.ColorDepth = ColorDepth.Depth32Bit;
			imageList_.ImageSize = image.Size;
			// The five entries follow the native button's state order of normal, hot, pressed,
			// disabled and defaulted; only the disabled slot holds a converted image.
			imageList_.Images.Add(image);
			imageList_.Images.Add(image);
			imageList_.Images.Add(image);
			imageList_.Images.Add(ImageProcessing.ConvertToDisabledR(image));
			imageList_.Images.Add(image);
		}

		protected override void OnInvalidated(InvalidateEventArgs e) {
			base.OnInvalidated(e);
			if (IsHandleCreated) {
				// Ordinary repaints find the same image and skip rebuilding the image list.
				if ((FlatStyle == FlatStyle.System) && cachedImage_ != Image) SetButtonImage(Image);
			}
		}

		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			// A new native window starts without an image list, so the image is pushed again after
			// each handle creation.
			if ((FlatStyle == FlatStyle.System) && Image != null) SetButtonImage(Image);
		}

		protected override void OnHandleDestroyed(EventArgs e) {
			base.OnHandleDestroyed(e);
			if (imageList_ != null) imageList_.Dispose();
		}

		protected override AccessibleObject CreateAccessibilityInstance() {
			return AccessibilityStore.GetAccessibilityInstance(this);
		}

		private EventHandler accessibilityStoreCreatedHandlers_;
		public event EventHandler AccessibilityStoreCreated {
			add {
				// Combines the new handler with the current list and swaps the result in only if
				// no other thread changed the field meanwhile; otherwise it retries with the newer
				// value.
				EventHandler currentHandlers = accessibilityStoreCreatedHandlers_;
				EventHandler expectedHandlers;
				do {
					expectedHandlers = currentHandlers;
					EventHandler newHandlers = (EventHandler) Delegate.Combine(expectedHandlers, value);
					currentHandlers = System.Threading.Interlocked.CompareExchange(ref accessibilityStoreCreatedHandlers_, newHandlers, expectedHandlers);
				} while (currentHandlers != expectedHandlers);
			}
			remove {
				// Same retry loop as add, removing the handler instead.
				EventHandler currentHandlers = accessibilityStoreCreatedHandlers_;
				EventHandler expectedHandlers;
				do {
					expectedHandlers = currentHandlers;
					EventHandler newHandlers = (EventHandler) Delegate.Remove(expectedHandlers, value);
					currentHandlers = System.Threading.Interlocked.CompareExchange(ref accessibilityStoreCreatedHandlers_, newHandlers, expectedHandlers);
				} while (currentHandlers != expectedHandlers);
			}
		}
		[Browsable(false)]
		public AccessibilityStore AccessibilityStore {
			get {
				// The first read creates the store and raises AccessibilityStoreCreated; later
				// reads return the same instance without raising it again.
				if (accessibilityStore_ == null) {
					accessibilityStore_ = new AccessibilityStore();
					if (accessibilityStoreCreatedHandlers_ != null) {
						accessibilityStoreCreatedHandlers_(this, EventArgs.Empty);
					}
				}
				return accessibilityStore_;
			}
		}

		[Browsable(false)]
		public bool IsAccessibilityStoreCreated {
			get {
				return accessibilityStore_ != null;
			}
		}

		protected override void WndProc(ref Message m) {
			switch (m.Msg) {
				case Win32Const.WM_WINDOWPOSCHANGED:
					WmWindowPosChanged(ref m);
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// WMs the window pos changed.
		/// </summary>
		/// <param name="m">The m.</param>
		private unsafe void WmWindowPosChanged(ref Message m) {
			// Default processing runs first, then UpdateBounds copies the new native bounds into
			// the managed bounds.
			this.DefWndProc(ref m);
			UpdateBounds();

			if (Parent != null) {
				IntPtr hParent = IntPtr.Zero;
				IntPtr hControl = IntPtr.Zero;
				if (Parent.IsHandleCreated) {
					hParent = Parent.Handle;
				}
				if (IsHandleCreated) {
					hControl = Handle;
				}

				// Z-order is synced only when the native parent is the managed Parent's handle,
				// control state 0x00000100 is clear and a WINDOWPOS structure was passed.
				if (Win32API.GetParent(hControl) == hParent &&
						!DotNetEnvironment.GetControlState(this, 0x00000100) && m.LParam != IntPtr.Zero) {
					Win32API.WINDOWPOS* pWin32WindowPos = (Win32API.WINDOWPOS*) m.LParam;

					// A cleared SWP_NOZORDER flag means the move changed z-order; position-only
					// moves skip the index update.
					if ((pWin32WindowPos->flags & Win32Const.SWP_NOZORDER) == 0) {
						DotNetEnvironment.UpdateChildControlIndex(this);
					}
				}
			}
		}
	}
}
