/*
 * Gives a panel a visual-styles border and auto-hide support. When BorderStyle is Fixed3D and
 * visual styles are active, it drops the standard client edge and instead reserves and paints the
 * themed frame of the "EDIT" text part in the non-client area. WndProc sends WM_NCCALCSIZE to
 * OnNcCalcSize, which records the per-side insets in ncRect, and OnNcPaint later reads ncRect to
 * draw only that frame. SizeFromClientSize, SetClientSizeCore and GetPreferredSize measure the
 * same theme part, so sizing and layout include the border. Auto-hide is delegated to an
 * AutoHideImplementation that OnLayout calls before the base layout runs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using PrireLin.Components.GUI.NativeControls.Classes;
using System.Windows.Forms.Design;
using System.Reflection;
using PrireLin.Components.GUI.NativeControls.Design;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// Panel mit Rahmen im Stil der Visual Styles sowie Unterstützung für AutoHide und AutoSize.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Panel))]
	[Designer(typeof(AdvancedPanelDesigner))]
	public class AdvancedPanel: Panel, IAutoHideControl, IAutoSizeControl
	{
		/// <summary>
		/// Cached Type objects passed to Marshal.PtrToStructure when OnNcCalcSize reads the
		/// message's lParam.
		/// </summary>
		private readonly static Type Type_Win32API_RECT = typeof(System.Win32API.RECT);
		private readonly static Type Type_Win32API_NCCALCSIZE_PARAMS = typeof(System.Win32API.NCCALCSIZE_PARAMS);

		/// <summary>
		/// Part and state ids for the uxtheme calls: measuring and painting always use the
		/// edit-text part, in the disabled state when Enabled is false.
		/// </summary>
		private const int EP_EDITTEXT = 1;
		private const int ETS_NORMAL = 1;
		private const int ETS_DISABLED = 4;
		/// <summary>
		/// WINDOWPOS flag bit tested in WmWindowPosChanged; when it is clear, the z-order may have
		/// moved and the child index is resynced.
		/// </summary>
		private const uint SWP_NOZORDER = 0x0004;

		#region Events

		private static readonly object EVENT_AUTOHIDE_CHANGED = new object();

		/// <summary>
		/// Tritt auf, wenn sich die Eigenschaft "AutoHide" ändert.
		/// </summary>
		public event EventHandler AutoHideChanged
		{
			add { Events.AddHandler(EVENT_AUTOHIDE_CHANGED, value); }
			remove { Events.RemoveHandler(EVENT_AUTOHIDE_CHANGED, value); }
		}

		/// <summary>
		/// Löst das <see cref="AutoHideChanged"/>-Ereignis aus.
		/// </summary>
		protected virtual void OnAutoHideChanged(EventArgs e)
		{
			EventHandler handler = Events[EVENT_AUTOHIDE_CHANGED] as EventHandler;
			if(handler!=null)
				handler(this, e);
		}
		
		private static readonly object EVENT_SIZE_CHANGING = new object();

		/// <summary>
		/// Tritt auf, wenn die Größe des Steuerelements geändert wird.
		/// </summary>
		public event EventHandler SizeChanging
		{
			add { Events.AddHandler(EVENT_SIZE_CHANGING, value); }
			remove { Events.RemoveHandler(EVENT_SIZE_CHANGING, value); }
		}

		/// <summary>
		/// Löst das <see cref="SizeChanging"/>- und das <see cref="Control.SizeChanged"/>-Ereignis aus.
		/// </summary>
		/// <param name="e">Ein <see cref="EventArgs"/>.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			// SizeChanging is raised before the base call, so its handlers run ahead of
			// SizeChanged handlers for the same change.
			OnSizeChanging(e);
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Löst das <see cref="SizeChanging"/>-Ereignis aus.
		/// </summary>
		protected virtual void OnSizeChanging(EventArgs e)
		{
			EventHandler handler = Events[EVENT_SIZE_CHANGING] as EventHandler;
			if(handler!=null)
				handler(this, e);
		}

		#endregion

		#region Properties

		#region ThemedBorderSize

		private int themedBorderSize = 0;

		/// <summary>
		/// Dicke des Rahmen bei Darstellung mit XP-Styles.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		public int ThemedBorderSize
		{
			get { return themedBorderSize; }
			set
			{
				// Zero is accepted and negative values throw; UpdateStyles reapplies the window
				// styles so the frame is recalculated with the new inset.
				if(value>=0)
				{
					themedBorderSize=value;
					UpdateStyles();
				}
				else
					throw new ArgumentException("ThemedBorderSize has to be greater than zero!", "ThemedBorderSize");
			}
		}

		/// <summary>
		/// Every themed override checks this; when it is false, each of them falls back to plain
		/// Panel behaviour.
		/// </summary>
		private bool ThemedBorderRequired
		{
			get { return BorderStyle==BorderStyle.Fixed3D && Application.RenderWithVisualStyles; }
		}
		#endregion

		#region Overridden base properties

		/// <summary>
		/// Erforderliche Parameter für die Erstellung des Steuerelements.
		/// </summary>
		protected override CreateParams CreateParams
		{
			[UIPermission(SecurityAction.LinkDemand, Window=UIPermissionWindow.AllWindows)]
			get
			{
				CreateParams p = base.CreateParams;

				// Removes the system client edge so the themed frame drawn in the non-client area
				// replaces it instead of being added to it.
				if(ThemedBorderRequired)
					p.ExStyle &= ~0x200; // WS_EX_CLIENTEDGE
				return p;
			}
		}
		#endregion

		#region Overridden base methods

		/// <summary>
		/// Per-side border thicknesses (insets, not coordinates) written by OnNcCalcSize and read
		/// by OnNcPaint; all zero until the first successful calculation.
		/// </summary>
		private System.Win32API.RECT ncRect;

		/// <summary>
		/// Verarbeitet Windows-Meldungen, insbesondere für den Nicht-Clientbereich.
		/// </summary>
		/// <param name="m">Die zu verarbeitende <see cref="Message"/>.</param>
		protected override void WndProc(ref Message m) 
		{
			// This message is handled entirely by WmWindowPosChanged and never reaches
			// base.WndProc.
			if(m.Msg==System.Win32API.WM_WINDOWPOSCHANGED)
				WmWindowPosChanged(ref m);
			else
			{
				// The base runs first, so the themed handlers below overwrite its result: the
				// client rect it computed, or the frame it painted.
				base.WndProc(ref m);

				switch(m.Msg)
				{
					case 0x83: // WM_NCCALCSIZE
						if(ThemedBorderRequired)
							OnNcCalcSize(ref m);
						break;

					case 0x85: // WM_NCPAINT
						if(ThemedBorderRequired)
							OnNcPaint(ref m);
						break;

					case 0x031A: // WM_THEMECHANGED
						UpdateStyles();	// CreateParams-Wert für EX_STYLE muss neu ermittelt werden
						break;

					case 0x2A2: //WM_NCMOUSELEAVE
						// Timestamp read by OnLayout to decide whether a delayed repaint is
						// needed.
						lastNcLeaveEvent = DateTime.Now;
						break;
				}
			}
		}
	
		/// <summary>
		/// Ermittelt den Clientbereich des Fensters unter Berücksichtigung des Rahmens.
		/// </summary>
		private void OnNcCalcSize(ref Message m)
		{
			// Window DC and theme handle are only used for the measurement and are released at the
			// end even if it fails.
			IntPtr hDC = System.Win32API.GetWindowDC(Handle);
			IntPtr theme = System.Win32API.UxTheme.OpenThemeData(Handle, "EDIT");

			System.Win32API.NCCALCSIZE_PARAMS nccsp = new System.Win32API.NCCALCSIZE_PARAMS();
			System.Win32API.RECT regionRect;
			// A zero wParam means lParam points to a single RECT; otherwise it points to
			// NCCALCSIZE_PARAMS, whose first rectangle is the proposed window rect and is replaced
			// by the client rect.
			if(m.WParam==IntPtr.Zero)
				regionRect = (System.Win32API.RECT)Marshal.PtrToStructure(m.LParam, Type_Win32API_RECT);
			else
			{
				nccsp = (System.Win32API.NCCALCSIZE_PARAMS)Marshal.PtrToStructure(m.LParam, Type_Win32API_NCCALCSIZE_PARAMS);
				regionRect = nccsp.rgrc0;
			}

			System.Win32API.RECT contentRect;
			int iPart = EP_EDITTEXT;
			int iState = ETS_NORMAL;
			if(!Enabled)
				iState = ETS_DISABLED;

			// A zero return means success; on failure the lParam and ncRect keep the values from
			// the base call or the previous calculation.
			if(System.Win32API.UxTheme.GetThemeBackgroundContentRect(theme, hDC, iPart, iState, ref regionRect, out contentRect)==0)
			{
				// The inset is added on every side, e.g. a region 0..100 wide with theme content
				// 2..98 and ThemedBorderSize 3 gives content 5..95.
				contentRect.Inflate(-themedBorderSize, -themedBorderSize);
				// Stored as distances from the window edges, so OnNcPaint can rebuild the content
				// rect in window-relative coordinates (5, 5 on each side in the example above).
				ncRect=new System.Win32API.RECT(contentRect.Left-regionRect.Left, contentRect.Top-regionRect.Top, (regionRect.Right-contentRect.Right), (regionRect.Bottom-contentRect.Bottom));
				if(m.WParam==IntPtr.Zero)
					Marshal.StructureToPtr(contentRect, m.LParam, false);
				else
				{
					nccsp.rgrc0 = contentRect;
					Marshal.StructureToPtr(nccsp, m.LParam, false);
				}
			}
	
			System.Win32API.UxTheme.CloseThemeData(theme);
			System.Win32API.ReleaseDC(Handle, hDC);
		}

		/// <summary>
		/// Ermittelt das vom Fenster verwendete Rahmenrechteck.
		/// </summary>
		/// <returns>Die Gesamtabmessungen des Rahmens des Fensters.</returns>
		private Size NcCalcSize()
		{
			// Stays Empty if the window rect or theme query fails, so SizeFromClientSize then adds
			// no border.
			Size ret = Size.Empty;

			IntPtr hDC = System.Win32API.GetWindowDC(Handle);
			IntPtr theme = System.Win32API.UxTheme.OpenThemeData(Handle, "EDIT"); 

			System.Win32API.RECT regionRect;

			if(System.Win32API.GetWindowRect(Handle, out regionRect))
			{
				System.Win32API.RECT contentRect;
				int iPart = EP_EDITTEXT;
				int iState = ETS_NORMAL;
				if(!Enabled)
					iState = ETS_DISABLED;
	
				if(System.Win32API.UxTheme.GetThemeBackgroundContentRect(theme, hDC, iPart, iState, ref regionRect, out contentRect)==0)
				{
					contentRect.Inflate(-themedBorderSize, -themedBorderSize);
					// Sums opposite insets, e.g. left 5 and right 5 with top 4 and bottom 4 give
					// Size(10, 8).
					ret = new Size(contentRect.Left-regionRect.Left+(regionRect.Right-contentRect.Right), contentRect.Top-regionRect.Top+(regionRect.Bottom-contentRect.Bottom));
				}
			}
			System.Win32API.UxTheme.CloseThemeData(theme);
			System.Win32API.ReleaseDC(Handle, hDC);

			return ret;
		}

		/// <summary>
		/// Draws the themed edit background onto the whole window DC with the client area clipped
		/// out, so only the frame is painted.
		/// </summary>
		private void OnNcPaint(ref Message m)
		{
			IntPtr hDC = System.Win32API.GetWindowDC(Handle);
			IntPtr hTheme = System.Win32API.UxTheme.OpenThemeData(Handle, "EDIT");
			if(hTheme != IntPtr.Zero && hDC != IntPtr.Zero)
			{
				System.Win32API.RECT regionRect;
				System.Win32API.GetWindowRect(Handle, out regionRect);
				// Shifts window-screen coordinates to the window DC origin at (0, 0).
				regionRect.Offset(-regionRect.Left, -regionRect.Top);
				
				// Inner rectangle from the last WM_NCCALCSIZE insets; excluding it keeps the
				// client content from being painted over.
				System.Win32API.RECT contentRect = new System.Win32API.RECT(regionRect.Left+ncRect.Left, regionRect.Top+ncRect.Top, regionRect.Right-ncRect.Right, regionRect.Bottom-ncRect.Bottom);
				System.Win32API.GDI.ExcludeClipRect(hDC, contentRect.Left, contentRect.Top, contentRect.Right, contentRect.Bottom);

				int iPart = EP_EDITTEXT;
				int iState = ETS_NORMAL;
				if(!Enabled)
					iState = ETS_DISABLED;

				// Partially transparent parts need the parent background drawn first to fill the
				// gaps.
				if(System.Win32API.UxTheme.IsThemeBackgroundPartiallyTransparent(hTheme, iPart, iState)!=0)
					System.Win32API.UxTheme.DrawThemeParentBackground(Handle, hDC, ref regionRect);

				System.Win32API.UxTheme.DrawThemeBackground(hTheme, hDC, iPart, iState, ref regionRect, IntPtr.Zero);
				System.Win32API.UxTheme.CloseThemeData(hTheme);
				System.Win32API.ReleaseDC(Handle, hDC);

				// When the theme or DC is unavailable nothing is drawn and the base painting
				// stays.
				m.Result = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Calculates the size of a window from the size of its client area.
		/// </summary>
		/// <param name="clientSize">A <see cref="Size"/> structure that represents the size of the client area </param>
		/// <returns>A rectangle structure with the size of the entire window</returns>
		protected override Size SizeFromClientSize(Size clientSize)
		{
			// Requires a handle because the border is measured from the live window; before that,
			// the base conversion applies.
			if(ThemedBorderRequired && IsHandleCreated)
				return NcCalcSize() + clientSize;
			else
				return base.SizeFromClientSize(clientSize);
		}

		/// <summary>
		/// Delegates that write Control's private clientWidth and clientHeight fields, built once
		/// per process on the first themed SetClientSizeCore.
		/// </summary>
		static DynamicMethodCompiler.SetHandler _clientWidthSetter = null;
		static DynamicMethodCompiler.SetHandler _clientHeightSetter = null;

		protected override void SetClientSizeCore(int x, int y)
		{
			if(ThemedBorderRequired && IsHandleCreated)
			{
				// Throws if either field cannot be found or its setter cannot be generated.
				if(_clientWidthSetter == null)
				{
					Type t = typeof(Control);

					FieldInfo memberClientWidth = t.GetField("clientWidth", BindingFlags.NonPublic | BindingFlags.Instance);
					if(memberClientWidth == null)
						throw new Exception("AdvancedPanel: Unable to resolve 'clientWidth' field via reflection.");

					_clientWidthSetter = DynamicMethodCompiler.CreateSetHandler(t, memberClientWidth);
					if(_clientWidthSetter == null)
						throw new Exception("AdvancedPanel: Unable to create DynamicMethod for access to field 'clientWidth' field.");

					FieldInfo memberClientHeight = t.GetField("clientHeight", BindingFlags.NonPublic | BindingFlags.Instance);
					if(memberClientHeight == null)
						throw new Exception("AdvancedPanel: Unable to resolve 'clientHeightField' field via reflection.");

					_clientHeightSetter = DynamicMethodCompiler.CreateSetHandler(t, memberClientHeight);
					if(_clientHeightSetter == null)
						throw new Exception("AdvancedPanel: Unable to create DynamicMethod for access to field '_clientHeightSetter' field.");
				}

				// Sets the window size to the client size plus the themed border, then overwrites
				// the cached client size so ClientSize reports exactly x and y before
				// ClientSizeChanged is raised.
				this.Size=SizeFromClientSize(new Size(x, y));
				_clientWidthSetter(this, x);
				_clientHeightSetter(this, y);
				OnClientSizeChanged(EventArgs.Empty);
			}
			else
				base.SetClientSizeCore(x, y);
		}

		private unsafe void WmWindowPosChanged(ref Message m)
		{
			// Default processing plus UpdateBounds keep Bounds in sync with the new window
			// position, since base.WndProc is skipped for this message.
			DefWndProc(ref m);
			UpdateBounds();

			if (Parent!=null)
			{
				IntPtr parentHWnd = IntPtr.Zero;
				IntPtr hwnd = IntPtr.Zero;

				if(Parent.IsHandleCreated)
					parentHWnd = Parent.Handle;
				if(IsHandleCreated)
					hwnd = Handle;

				// The index is resynced only when the native parent matches Parent's handle,
				// control state flag 0x100 is not set, and lParam carries a WINDOWPOS.
				if (System.Win32API.GetParent(hwnd)==parentHWnd && !System.DotNetEnvironment.GetControlState(this, 0x100) && m.LParam != System.IntPtr.Zero)
				{
					System.Win32API.WINDOWPOS* wp = (System.Win32API.WINDOWPOS*)(void*)m.LParam;
					if((wp->flags&SWP_NOZORDER) == 0)
						System.DotNetEnvironment.UpdateChildControlIndex(this);
				}
			}
		}

		/// <summary>
		/// Matches Invalidate(bool) so the timer thread can post it to the UI thread with
		/// BeginInvoke.
		/// </summary>
		delegate void InvalidateDelegate(bool invalidateChildren);

		private DateTime lastNcLeaveEvent = DateTime.MinValue;
		#endregion

		#endregion

		#region Implementation

		/// <summary>
		/// Initializes a new instance of the <see cref="AdvancedPanel"/> class.
		/// </summary>
		public AdvancedPanel()
		{
			// The panel calls autoHideImpl.OnLayout itself from OnLayout, before the base layout.
			autoHideImpl = new AutoHideImplementation(this);
			autoHideImpl.ManualLayoutHandling = true;

			// Matches the DefaultValue attribute on AutoSizeMode.
			SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
		}

		private AutoHideImplementation autoHideImpl;

		#region Overridden base properties

		/// <summary>
		/// No default margin, so the panel sits flush with its neighbours.
		/// </summary>
		protected override Padding DefaultMargin
		{
			get { return Padding.Empty; }
		}
		#endregion

		#region Implementation of IAutoSizeControl

		private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;

		/// <summary>
		/// Gets or sets an advanced value indicating the directions the <see cref="AdvancedPanel"/> is allowed to grow in.
		/// </summary>
		[DefaultValue(AutoSizeDirection.Both)]
		[Category("Layout")]
		public AutoSizeDirection AutoSizeDirection
		{
			get { return autoSizeDirection; }
			set
			{
				if(value!=autoSizeDirection)
				{
					autoSizeDirection = value;
					// The parent is re-laid out only for a real change and only while AutoSize is
					// on.
					if(AutoSize && Parent!=null)
						Parent.PerformLayout(this, "AutoSize");
				}
			}
		}

		[DefaultValue(AutoSizeMode.GrowAndShrink)]
		[Category("Layout")]
		[Browsable(true)]
		public override AutoSizeMode AutoSizeMode
		{
			get { return base.AutoSizeMode; }
			set { base.AutoSizeMode = value; }
		}
		#endregion

		#region Overridden base properties

		/// <summary>
		/// Created lazily, once per instance.
		/// </summary>
		private AdvancedLayoutEngine layoutEngine = null;

		/// <summary>
		/// Gets the <see cref="LayoutEngine"/> assigned to this panel.
		/// </summary>
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if(layoutEngine==null)
					layoutEngine = new AdvancedLayoutEngine();
				return layoutEngine;
			}
		}

		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
		{
			// Fixed overhead handed to the layout engine: the border (the themed thickness when
			// measurable) plus padding, e.g. border 10x8 and padding 4 on each side give 18x16.
			Size moreThanBorder = SizeFromClientSize(Size.Empty) + Padding.Size;
			return (LayoutEngine as AdvancedLayoutEngine).GetPreferredSize(this, moreThanBorder, proposedSize);
		}
		#endregion
		
		///<summary>
		/// Controls that stay visible when AutoHide is active
		///</summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AutoHideImplementation.ControlCollection AutoHideStaticControls
		{
			get { return autoHideImpl.StaticControls; }
		}

		/// <summary>
		/// Only the most recent delayed-repaint timer is kept; a new one disposes the previous one.
		/// </summary>
		private System.Threading.Timer ncRepaintTimer = null;

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Scroll bar visibility is captured before layout so a bar that disappears during
			// layout can be detected.
			bool vert = VerticalScroll.Visible;
			bool hor = HorizontalScroll.Visible;

			autoHideImpl.OnLayout(levent);

			base.OnLayout(levent);
			
			if(AutoScroll && IsHandleCreated && Visible)
			{
				// Fires only when a bar that was visible before layout is hidden afterwards.
				if(vert && vert!=VerticalScroll.Visible || hor && hor!=HorizontalScroll.Visible)
				{
					// AutoScroll bar changed, so semi-transparent nc-area was drawn incorrectly:
					// So simply force and repaint nc-area later again
					TimeSpan timeAfterNcLeave = DateTime.Now-lastNcLeaveEvent;
					// The repaint is scheduled only within 2000 ms of the last WM_NCMOUSELEAVE;
					// e.g. 500 ms after the leave, it is due in 1500 ms.
					if(timeAfterNcLeave < TimeSpan.FromMilliseconds(2000))
					{
						// Repaint necessary because nc-area was not repainted well during autoscroll-bar-change protection time
						System.Threading.Timer timer = null;
						// Created with an infinite due time so that timer is assigned before the
						// callback can run; the callback posts Invalidate(true) to the UI thread
						// and disposes its own timer.
						timer = new System.Threading.Timer(delegate(object state)
						{
							if(IsHandleCreated)
								this.BeginInvoke(new InvalidateDelegate(this.Invalidate), true);
							timer.Dispose();
						}, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
						if(ncRepaintTimer!=null)
							ncRepaintTimer.Dispose();
						ncRepaintTimer = timer;
						// Started only after it has been stored in ncRepaintTimer.
						timer.Change(2000L-(long)timeAfterNcLeave.TotalMilliseconds, System.Threading.Timeout.Infinite);
					}
				}
			}
		}

		#region Designer

		/// <summary>
		/// Designer hooks: AutoHide is serialized only when true, and Reset sets it back to false.
		/// </summary>
		private bool ShouldSerializeAutoHide()
		{
			return AutoHide;
		}

		private void ResetAutoHide()
		{
			AutoHide=false;
		}
		#endregion

		#region Implementation of IAutoHideControl

		///<summary>
		/// Determines if container's items are hidden when they are not active
		///</summary>
		[Category("Behavior")]
		public bool AutoHide
		{
			get { return autoHideImpl.Enabled; }
			set
			{
				// AutoHideChanged is raised only when the value actually changes.
				if(value!=autoHideImpl.Enabled)
				{
					autoHideImpl.Enabled=value;
					OnAutoHideChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#endregion
	}
}
