using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// Splitter control that supports hiding/showing the underlaying adjacent docked control on the press of a grip that is shown on the splitter
	/// </summary>
	[
	ToolboxBitmap(typeof(Splitter)),
	ToolboxItem(true)
	]
	public partial class CollapsibleSplitter : Splitter
	{
		#region Private fields and constants
		private enum ArrowDirection
		{
			Left,
			Right,
			Up,
			Down
		}

		private const int GripPointCount = 3;
		private const int GripPointHeight = 4;

		private Rectangle gripRect = Rectangle.Empty;
		private bool hovered = false;
		private bool gripHovered = false;
		private bool collapsing = false;
		private bool collapsed = false;
		private CollapsibleSplitterBackground backgroundStyle = CollapsibleSplitterBackground.None;
		private bool showArrows = false;
		private bool showGrip = false;
		private Cursor storedCursor = null;
		private MouseEventArgs storedMouseEventArgs = null;
		private int storedTargetControlSize = 0;

		private const int ArrowCount = 3;
		private const int ArrowHeight = 9;

		#region ColorBuffer management

		private Dictionary<object, Color> colorBuffer = new Dictionary<object, Color>();

		private static readonly object ColorKey_BackColor = new object();
		private static readonly object ColorKey_BackColorLight = new object();
		private static readonly object ColorKey_BackColorLightLight = new object();
		private static readonly object ColorKey_BackColorDark = new object();
		private static readonly object ColorKey_BackColorDarkLight = new object();
		#endregion
		#endregion

		#region Private EventKeys
		private static readonly object EventPaintBackground = new object();
		private static readonly object EventCollapseStateChanged = new object();
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public CollapsibleSplitter()
		{
			//Enable DoubleBuffering
			SetStyle(ControlStyles.ResizeRedraw
			         | ControlStyles.AllPaintingInWmPaint
			         | ControlStyles.OptimizedDoubleBuffer,
			         true);
			InitializeColorBuffer();
		}
		#endregion

		#region Public structure

		/// <summary>
		/// Gets/sets wheter the splitter view is collapsed or expanded.
		/// </summary>
		[Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Collapsed
		{
			// Setting the same value does nothing, so no CollapseStateChanged event is raised.
			get
			{
				return collapsed;
			}
			set
			{
				if (value != collapsed)
					Collapse(value);
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the background should be painted
		/// </summary>
		public event PaintEventHandler PaintBackground
		{
			add
			{
				Events.AddHandler(EventPaintBackground, value);
			}
			remove
			{
				Events.RemoveHandler(EventPaintBackground, value);
			}
		}

		/// <summary>
		/// Occurs when the CollapseState has changed (Collapsed or Expanded)
		/// </summary>
		public event EventHandler CollapseStateChanged
		{
			add
			{
				Events.AddHandler(EventCollapseStateChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventCollapseStateChanged, value);
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets/sets the backgroundstyle of the splitter. (Supports Gradients)
		/// </summary>
		[Category("Appearance"),
			DefaultValue(CollapsibleSplitterBackground.None)]
		public CollapsibleSplitterBackground BackgroundStyle
		{
			get
			{
				return backgroundStyle;
			}
			set
			{
				if (value != backgroundStyle)
				{
					backgroundStyle = value;
					Invalidate();
				}
			}
		}
		///<summary>
		///Gets/sets wheter the arrows are shown
		///</summary>
		[Category("Appearance"),
			DefaultValue(false)]
		public bool ShowArrows
		{
			get
			{
				return showArrows;
			}
			set
			{
				if (value != showArrows)
				{
					showArrows = value;
					Invalidate();
				}
			}
		}
		///<summary>
		///Gets/sets wheter the grip is shown
		///</summary>
		[Category("Appearance"),
			DefaultValue(false)]
		public bool ShowGrip
		{
			get
			{
				return showGrip;
			}
			set
			{
				if (value != showGrip)
				{
					showGrip = value;
					Invalidate();
				}
			}
		}

		///<summary>
		///Returns the DefaultSize Size(5,5)
		///</summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(5, 5);
			}
		}

		protected override Padding DefaultMargin
		{
			get
			{
				return Padding.Empty;
			}
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Raises the CollapseStateChanged event
		/// </summary>
		protected virtual void OnCollapseStateChanged(EventArgs e)
		{
			EventHandler eh = (EventHandler)Events[EventCollapseStateChanged];
			eh?.Invoke(this, e);
		}
		/// <summary>
		/// OnMouseDown
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The target's size is recorded on every press, so a drag or a collapse that follows
			// can restore it. A press on the grip, or on a collapsed splitter, is held back from
			// the base class so that a plain click does not start a drag.
			StartCollapsing();
			if (gripHovered || collapsed)
				storedMouseEventArgs = e;
			else
				base.OnMouseDown(e);
		}
		/// <summary>
		/// OnMouseUp
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			storedMouseEventArgs = null;
			base.OnMouseUp(e);
		}
		/// <summary>
		/// OnMouseMove
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The held press reaches the base class only when the mouse actually moves, so a drag
			// still works from the grip. The cursor is restored first so the drag shows the resize
			// cursor.
			if (storedMouseEventArgs != null)
			{
				base.OnMouseDown(storedMouseEventArgs);
				storedMouseEventArgs = null;
				Cursor = storedCursor;
			}
			base.OnMouseMove(e);

			if (e.Button == MouseButtons.None)
			{
				if (!hovered)
				{
					hovered = true;
					Invalidate();
				}
				// Over the grip the cursor becomes the default arrow. Its previous cursor is saved
				// and put back on leaving the grip.
				if (gripRect.Contains(e.X, e.Y))
				{
					// This also runs again if something else changed the cursor while the mouse
					// was already on the grip.
					if (!gripHovered || Cursor != Cursors.Default)
					{
						gripHovered = true;
						storedCursor = Cursor;
						Cursor = Cursors.Default;
						Invalidate(gripRect);
					}
				}
				else
				{
					if (gripHovered)
					{
						gripHovered = false;
						Cursor = storedCursor;
						Invalidate(gripRect);
					}
				}
			}
		}
		/// <summary>
		/// OnMouseLeave
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hovered)
			{
				hovered = false;
				if (gripHovered)
				{
					gripHovered = false;
					Cursor = storedCursor;
				}
				Invalidate();
			}
		}
		/// <summary>
		/// OnClick
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// A single click toggles only on the grip, and only while the arrow cursor shows. A
			// drag begun from the grip has already switched the cursor back.
			if (gripHovered && Cursor == Cursors.Default)
				Collapse(!collapsed);
		}
		/// <summary>
		/// OnDoubleClick
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// Off the grip, a double click toggles instead. On the grip, the two clicks toggle
			// twice.
			if (!gripHovered)
				Collapse(!collapsed);
		}
		/// <summary>
		/// OnSplitterMoved
		/// </summary>
		protected override void OnSplitterMoved(SplitterEventArgs sevent)
		{
			base.OnSplitterMoved(sevent);
			// Determine if the splitter has moved to a collapsed state
			Control targetControl = FindTarget();
			if (targetControl != null)
			{
				// The collapsed state follows the target's size after a drag. Dragging to zero
				// counts as collapsed, and dragging open counts as expanded.
				if (Horizontal)
					Collapse(targetControl.Width == 0);
				else
					Collapse(targetControl.Height == 0);
			}
			FinishCollapsing();
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Returns the docked target, or null when there is none. The stored size is never
		/// overwritten while collapsed, because the target's size is 0 then.
		/// </summary>
		private Control StartCollapsing()
		{
			Control targetControl = FindTarget();
			if (targetControl != null)
			{
				collapsing = true;
				// Save the target control size, but if the control is already collapsed, don't overwrite the stored value
				if (!collapsed)
				{
					if (Horizontal)
						storedTargetControlSize = targetControl.Width;
					else
						storedTargetControlSize = targetControl.Height;
				}
			}
			return targetControl;
		}

		private void Collapse(bool collapse)
		{
			// Don't start a new collapse operation if it is already started; this
			// method might be re-entered via an indirect call with collapsing true 
			Control targetControl;
			if (!collapsing)
				targetControl = StartCollapsing();
			else
				targetControl = FindTarget();

			if (targetControl != null)
			{
				bool changed = false;

				// A restore uses the stored size only when the target is still at 0, so a width
				// the user has dragged open again is kept.
				if (collapsed && !collapse)
				{
					// Restore the size of the target Control
					if (Horizontal)
					{
						if (targetControl.Width == 0)
							targetControl.Width = storedTargetControlSize;
					}
					else
					{
						if (targetControl.Height == 0)
							targetControl.Height = storedTargetControlSize;
					}
					collapsed = false;
					changed = true;
				}
				else if (!collapsed)
					if (collapse)
					{
						//Collapse the target control
						if (Horizontal)
							targetControl.Width = 0;
						else
							targetControl.Height = 0;

						collapsed = true;
						
						changed = true;
					}

				// The event fires only on a real state change. Only the grip is repainted, because
				// the arrow direction depends on the collapsed state.
				if (changed)
				{
					OnCollapseStateChanged(EventArgs.Empty);
					if (!gripRect.IsEmpty)
						Invalidate(gripRect);
				}
			}
			// The flag is reset even when no target was found.
			FinishCollapsing();
		}

		private void FinishCollapsing()
		{
			collapsing = false;
		}

		/// <summary>
		/// Handles WM_WINDOWPOSCHANGED itself and forwards all other messages to the base implementation.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == Win32API.WM_WINDOWPOSCHANGED)
				WmWindowPosChanged(ref m);
			else
				base.WndProc(ref m);
		}
		private unsafe void WmWindowPosChanged(ref Message m)
		{
			// The default processing and the bounds update run first, so Bounds matches the new
			// window position before the z-order check.
			DefWndProc(ref m);
			UpdateBounds();

			if (Parent != null)
			{
				IntPtr parentHandle = IntPtr.Zero;
				IntPtr thisHandle = IntPtr.Zero;
				
				if(Parent.IsHandleCreated)
					parentHandle = Parent.Handle;
				
				if(IsHandleCreated)
					thisHandle = Handle;
				
				// The check goes ahead only when the native parent matches the WinForms parent. A
				// missing handle is compared as IntPtr.Zero.
				IntPtr actualParentHandle = Win32API.GetParent(thisHandle);
				if (actualParentHandle == parentHandle)
				{
					// Flag 256 is passed to DotNetEnvironment.GetControlState as it stands. The
					// child index is resynchronised only when the window actually changed z-order.
					if (!DotNetEnvironment.GetControlState(this, 256) && m.LParam != IntPtr.Zero)
					{
						Win32API.WINDOWPOS* wp = (Win32API.WINDOWPOS*)m.LParam;
						if ((wp->flags & Win32API.SWP_NOZORDER) == 0)
						{
							DotNetEnvironment.UpdateChildControlIndex(this);
						}
					}
				}
			}
		}

		#endregion

		#region private ColorBufferHandling methods

		/// <summary>
		/// Derived colours are cached so that painting does not recompute them. The cache is
		/// rebuilt whenever BackColor changes.
		/// </summary>
		private void InitializeColorBuffer()
		{
			colorBuffer.Clear();
			colorBuffer.Add(ColorKey_BackColor, BackColor);
			colorBuffer.Add(ColorKey_BackColorLight, ControlPaint.Light(BackColor));
			colorBuffer.Add(ColorKey_BackColorLightLight, ControlPaint.LightLight(BackColor));
			colorBuffer.Add(ColorKey_BackColorDark, ControlPaint.Dark(BackColor));
			colorBuffer.Add(ColorKey_BackColorDarkLight, ControlPaint.Dark(BackColor, 0.05f));
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			InitializeColorBuffer();
			base.OnBackColorChanged(e);
		}

		#endregion

		#region Private Draw Methods
		/// <summary>
		/// Raises the Paint event
		/// Calls OnDrawXXXX for drawing the arrows, grip and background
		/// </summary>

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Nothing is drawn when either side is zero or negative, and gripRect then keeps
			// whatever value the last paint gave it.
			if(ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
				return;

			if (!ShowArrows && !ShowGrip)
			{
				gripRect = Rectangle.Empty;
			}
			else
			{
				// Determines relative gripRect positioning from Initial Rectangle Size
				// Initial Rectangle (small size makes sure grip is centered when fully drawn) 
				int initSize = 40;

				// The length is sized to fit what is shown. Both parts: 2*(9+2) + 3*4 = 34. Arrows
				// only: 3*9 = 27. Grip only: 3*4 = 12. The 6 added below gives 40, 33 or 18.
				if (ShowGrip && ShowArrows)
					initSize = 2 * (ArrowHeight + 2) + GripPointCount * GripPointHeight;
				else if (ShowArrows)
					initSize = ArrowCount * ArrowHeight;
				else if (ShowGrip)
					initSize = GripPointCount * GripPointHeight;

				// Makes Size 6 pixel bigger than drawn parts
				initSize += 6;

				// The grip is centred along the splitter's length. For a height of 100 and a size
				// of 40, the top is (100-40)/2 = 30. Max(...,0) keeps the offset at zero or above,
				// and Min clamps the length to the client size.
				if (Horizontal)
					gripRect = new Rectangle(0, Math.Max(ClientSize.Height - initSize, 0) / 2, Math.Max(ClientSize.Width, 2), Math.Min(ClientSize.Height, initSize));
				else
					gripRect = new Rectangle(Math.Max(ClientSize.Width - initSize, 0) / 2, 0, Math.Min(ClientSize.Width, initSize), Math.Max(ClientSize.Height, 2));
			}
			// The background is painted first so the grip fill and marks land on top of it.
			// gripRect is passed so the border can frame the grip.
			DrawBackground(e, gripRect);
			if (!gripRect.IsEmpty)
			{
				// The grip area is cleared to BackColor, so a gradient or line background never
				// shows through behind the arrows and dots.
				e.Graphics.FillRectangle(new SolidBrush(BackColor), gripRect);

				// Draw hover effect
				if (gripHovered)
				{
					Color hoverColor = Color.FromArgb(40, SystemColors.Highlight);
					e.Graphics.FillRectangle(new SolidBrush(hoverColor), gripRect);
				}

				// When the grip fills the whole length, only the fill and hover tint are shown,
				// with no arrows or dots.
				if (Horizontal)
				{
					if (gripRect.Height >= ClientSize.Height)
						return;
					DrawGripVertical(e, gripRect);
				}
				else
				{
					if (gripRect.Width >= ClientSize.Width)
						return;
					DrawGripHorizontal(e, gripRect);
				}
			}
		}

		/// <summary>
		/// Draws the background of the CollapsibleSplitter
		/// </summary>
		private void DrawBackground(PaintEventArgs e, Rectangle gripRect)
		{
			// Trigger PaintBackground event if an event delegates are set
			PaintEventHandler pe = (PaintEventHandler)Events[EventPaintBackground];
			// A PaintBackground handler replaces the built-in background styles completely,
			// including the grip border lines.
			if (pe != null)
				pe(this, e);
			else if (backgroundStyle != CollapsibleSplitterBackground.None)
			{
				Color left = Color.Empty, right = Color.Empty;
				if (backgroundStyle == CollapsibleSplitterBackground.Gradient)
				{
					float mode = 0;
					// An angle of 0 runs the gradient across the width for a left/right docked
					// splitter. An angle of 90 runs it down the height for a top/bottom one.
					if (!Horizontal)
						mode = 90;
					e.Graphics.FillRectangle(new LinearGradientBrush(ClientRectangle, colorBuffer[ColorKey_BackColorLight], colorBuffer[ColorKey_BackColorDarkLight], mode), ClientRectangle);
					left = colorBuffer[ColorKey_BackColorDark];
					right = colorBuffer[ColorKey_BackColorLightLight];
				}
				else if (backgroundStyle == CollapsibleSplitterBackground.ThinLine)
				{
					// The line darkens while the mouse is over the splitter.
					Color splitterColor = hovered ? colorBuffer[ColorKey_BackColorDark] : colorBuffer[ColorKey_BackColorDarkLight];
					if (Horizontal)
					{
						// The line is inset 10 pixels from each end, so it is drawn only when the
						// length exceeds 20.
						if (ClientSize.Height > 20)
							e.Graphics.DrawLine(new Pen(splitterColor, 1.0f), new Point(ClientSize.Width / 2, 10), new Point(ClientSize.Width / 2, ClientSize.Height - 10));
					}
					else
					{
						if (ClientSize.Width > 20)
							e.Graphics.DrawLine(new Pen(splitterColor, 1.0f), new Point(10, ClientSize.Height / 2), new Point(ClientSize.Width - 10, ClientSize.Height / 2));
					}
					left = splitterColor;
					right = splitterColor;
				}

				// Draw Border of Grip
				if (!gripRect.IsEmpty)
				{
					// The two border lines sit just outside the grip, one on each side across the
					// splitter's thickness. left is the darker edge and right the lighter one, and
					// both stay Color.Empty when the style sets no colours.
					if (!Horizontal)
					{
						if (gripRect.Width > 0)
						{
							e.Graphics.DrawLine(new Pen(left), gripRect.Left - 1, gripRect.Top, gripRect.Left - 1, gripRect.Bottom - 1);
							e.Graphics.DrawLine(new Pen(right), gripRect.Right, gripRect.Top, gripRect.Right, gripRect.Bottom - 1);
						}
					}
					else
					{
						if (gripRect.Height > 0)
						{
							e.Graphics.DrawLine(new Pen(left), gripRect.Left, gripRect.Top - 1, gripRect.Right - 1, gripRect.Top - 1);
							e.Graphics.DrawLine(new Pen(right), gripRect.Left, gripRect.Bottom, gripRect.Right - 1, gripRect.Bottom);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the Grip in the horizontal position
		/// </summary>
		private void DrawGripHorizontal(PaintEventArgs e, Rectangle gripRect)
		{
			// Make the Rectangle a little smaller if control is larger than 6 pixel
			if (ClientSize.Height >= 6)
				gripRect.Inflate(0, -1);

			// Make the grip 3 pixel smaller than inital rectangle on both sides
			gripRect.Inflate(-3, 0);

			// Draw arrows
			if (ShowArrows)
			{
				// Setup arrow variables
				ArrowDirection arrowDirection = ArrowDirection.Up;
				int verticalOffset = 0;
				// The arrows point the way the panel will move on a click: down to expand a
				// top-docked panel or to collapse a bottom-docked one. The 1-pixel offset makes up
				// for the Down triangle being one row shorter above its yOffset.
				if ((Dock == DockStyle.Top && collapsed) || (Dock == DockStyle.Bottom && !collapsed))
				{
					arrowDirection = ArrowDirection.Down;
					verticalOffset = 1;
				}

				// this.gripRect is the uninflated field, not the shrunk parameter, so centring
				// uses the full grip height. The 3 is the arrow's depth.
				int top = this.gripRect.Top + (this.gripRect.Height + verticalOffset - 3) / 2;

				// Initialize arrow brush
				Brush arrowBrush = new SolidBrush(colorBuffer[ColorKey_BackColorDark]);

				if (!ShowGrip)
				{
					for (int i = 0; i < ArrowCount; i++)
						e.Graphics.FillPolygon(arrowBrush, GetArrowPoints(arrowDirection, gripRect.Left + 2 + i * ArrowHeight, top));
				}
				else // Grip is shown too
				{
					// Draw Arrows is straight
					e.Graphics.FillPolygon(arrowBrush, GetArrowPoints(arrowDirection, gripRect.Left + 2, top));
					// In grip-and-arrows mode, one arrow sits at each end. Shifting X by 11
					// (ArrowHeight + 2) starts the dots after the first arrow.
					e.Graphics.FillPolygon(arrowBrush, GetArrowPoints(arrowDirection, gripRect.Right - ArrowHeight + 2, top));
					gripRect.X += 11;
				}
			}

			// Draw grip
			if (ShowGrip)
			{
				// Calculate top so that grip is centered in gripRect
				int top = this.gripRect.Top + (this.gripRect.Height - (GripPointHeight / 2)) / 2;

				Brush shadowBrush = new SolidBrush(colorBuffer[ColorKey_BackColorLightLight]);
				Brush lightBrush = new SolidBrush(colorBuffer[ColorKey_BackColorDark]);

				// Draws grip points 
				for (int i = 0; i < GripPointCount; i++)
				{
					DrawGripPoint(e.Graphics, lightBrush, shadowBrush, gripRect.Left + 1 + i * GripPointHeight, top);
				}
			}
		}

		/// <summary>
		/// Draws the Grip in the vertical position
		/// </summary>
		private void DrawGripVertical(PaintEventArgs e, Rectangle gripRect)
		{
			// Make the Rectangle a little smaller if control is larger than 6 pixel
			if (ClientSize.Width >= 6)
				gripRect.Inflate(-1, 0);

			// Make the grip 3 pixel smaller than initial rectangle on top and bottom
			gripRect.Inflate(0, -3);

			// Draw arrows
			if (ShowArrows)
			{
				// Setup arrow variables
				ArrowDirection arrowDirection = ArrowDirection.Left;
				int horizontalOffset = 0;
				// This mirrors the horizontal case: the arrows point right to expand a left-docked
				// panel or to collapse a right-docked one.
				if ((Dock == DockStyle.Left && collapsed) || (Dock == DockStyle.Right && !collapsed))
				{
					arrowDirection = ArrowDirection.Right;
					horizontalOffset = 1;
				}

				int left = this.gripRect.Left + (this.gripRect.Width + horizontalOffset - 3) / 2;

				// Initialize arrow brush
				Brush arrowBrush = new SolidBrush(colorBuffer[ColorKey_BackColorDark]);

				if (!ShowGrip)
				{
					for (int i = 0; i < ArrowCount; i++)
						e.Graphics.FillPolygon(arrowBrush, GetArrowPoints(arrowDirection, left, gripRect.Top + 2 + i * ArrowHeight));
				}
				else // draw arrows and grip
				{
					// Draw Arrows is straight
					e.Graphics.FillPolygon(arrowBrush, GetArrowPoints(arrowDirection, left, gripRect.Top + 2));
					e.Graphics.FillPolygon(arrowBrush, GetArrowPoints(arrowDirection, left, gripRect.Bottom - ArrowHeight + 2));
					// In grip-and-arrows mode, Y shifts by 11 (ArrowHeight + 2) so the dots start
					// below the first arrow.
					gripRect.Y += 11;
				}
			}

			// Draw grip
			if (ShowGrip)
			{
				// Centring uses the full, uninflated grip width from the field.
				int left = this.gripRect.Left + (this.gripRect.Width - (GripPointHeight / 2)) / 2;

				Brush shadowBrush = new SolidBrush(colorBuffer[ColorKey_BackColorLightLight]);
				Brush lightBrush = new SolidBrush(colorBuffer[ColorKey_BackColorDark]);

				// Draws grip points
				for (int i = 0; i < GripPointCount; i++)
				{
					DrawGripPoint(e.Graphics, lightBrush, shadowBrush, left, gripRect.Top + 1 + i * GripPointHeight);
				}
			}
		}

		/// <summary>
		/// Each arrow is a small triangle about 6 pixels wide and 3 to 4 pixels deep, placed
		/// relative to the offsets given.
		/// </summary>
		private Point[] GetArrowPoints(ArrowDirection arrowDirection, int xOffset, int yOffset)
		{
			Point[] p = new Point[3];
			switch (arrowDirection)
			{
				case ArrowDirection.Left:
					p[0] = new Point(xOffset + 3, yOffset - 1);
					p[1] = new Point(xOffset + 0, yOffset + 2);
					p[2] = new Point(xOffset + 3, yOffset + 5);
					break;
				case ArrowDirection.Right:
					p[0] = new Point(xOffset + 0, yOffset - 1);
					p[1] = new Point(xOffset + 3, yOffset + 2);
					p[2] = new Point(xOffset + 0, yOffset + 5);
					break;
				case ArrowDirection.Up:
					p[0] = new Point(xOffset - 1, yOffset + 3);
					p[1] = new Point(xOffset + 5, yOffset + 3);
					p[2] = new Point(xOffset + 2, yOffset - 1);
					break;
				case ArrowDirection.Down:
					p[0] = new Point(xOffset, yOffset);
					p[1] = new Point(xOffset + 5, yOffset);
					p[2] = new Point(xOffset + 2, yOffset + 3);
					break;
			}
			return p;
		}
		private void DrawGripPoint(Graphics g, Brush shadowBrush, Brush lightBrush, int x, int y)
		{
			g.FillRectangle(shadowBrush, x, y, 2, 2);
			g.FillRectangle(lightBrush, x + 1, y + 1, 1, 1);
		}
		#endregion
	}
}
