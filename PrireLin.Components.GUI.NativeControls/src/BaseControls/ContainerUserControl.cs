/*
 * Provides a UserControl base that auto-sizes through an AdvancedLayoutEngine (GrowAndShrink by
 * default) and passes focus through itself. When it is selected by keyboard navigation and has no
 * focusable child, focus moves on to the next control. When it gets focus other than by a mouse
 * click, focus goes to its first tab-stop child. It also handles WM_WINDOWPOSCHANGED itself,
 * updating its bounds and, when the z-order changed, its index among its parent's children.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.ComponentModel;
using PrireLin.Components.GUI.NativeControls.Classes;

namespace PrireLin.Components.GUI.NativeControls.BaseControls
{
	[ToolboxItem(false)]
	public class ContainerUserControl : UserControl, IAutoSizeControl
	{
		#region Private fields
		/// <summary>
		/// Guards against re-entering Select while DotNetEnvironment.SelectNextControl moves focus.
		/// </summary>
		private bool inSelect;
		/// <summary>
		/// True only during OnMouseDown, so OnGotFocus can tell a click from keyboard or
		/// programmatic focus.
		/// </summary>
		private bool directSelection;
		private AdvancedLayoutEngine layoutEngine;
		#endregion

		#region Private const members
		/// <summary>
		/// Control-state flag read in WmWindowPosChanged; while it is set, the child index is not
		/// updated.
		/// </summary>
		private const int STATE_NOZORDER = 0x100;
		private AutoSizeDirection autoSizeDirection = AutoSizeDirection.Both;
		#endregion

		#region Constructor / Destructor
		protected ContainerUserControl()
		{
			SetAutoSizeMode(AutoSizeMode.GrowAndShrink);
		}
		#endregion

		#region Overwritten Methods
		/// <summary>
		/// Walks the descendants in tab order from the start; true as soon as one has both
		/// CanSelect and TabStop.
		/// </summary>
		private bool HasFocusableChild()
		{
			Control ctl = null;
			do
			{
				ctl = GetNextControl(ctl, true);
			}
			while ((ctl != null) && (!ctl.CanSelect || !ctl.TabStop));
			return (ctl != null);
		}

		protected override void Select(bool directed, bool forward)
		{
			bool gotFocus = false;
			if (!inSelect)
			{
				// If the control is selected directly and it doesn't have a child control
				// which is focusable, forwards the focus to the next or previous control.
				if ((directed) && (!HasFocusableChild()))
				{
					inSelect = true;
					// If forwarding selects nothing, the base Select below still runs.
					gotFocus = DotNetEnvironment.SelectNextControl(this, forward);
					inSelect = false;
				}
			}
			if (!gotFocus)
			{
				base.Select(directed, forward);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			directSelection = true;
			base.OnMouseDown(e);
			directSelection = false;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			bool haveFocus = false;
			if (!directSelection)
			{
				// If the wrapper control itself gots the focus, it forwards the focus to its first
				// focusable child control.
				haveFocus = SelectNextControl(null, true, true, true, false);
			}
			if (!haveFocus)
			{
				base.OnGotFocus(e);
			}
		}
		#endregion

		#region Layout Members
		protected virtual AdvancedLayoutEngine CreateLayoutEngine()
		{
            return new AdvancedLayoutEngine();
		}
		[Browsable(false)]
		public override LayoutEngine LayoutEngine
		{
			get
			{
				// Built once through the overridable CreateLayoutEngine, so a subclass can supply
				// its own engine.
				if (layoutEngine == null) layoutEngine = CreateLayoutEngine();
				return layoutEngine;
			}
		}
		[Category("Layout")]
		[DefaultValue(AutoSizeDirection.Both)]
		public virtual AutoSizeDirection AutoSizeDirection
		{
			get 
			{
				return autoSizeDirection;
			}
			set
			{
				if (value != autoSizeDirection)
				{
					autoSizeDirection = value;
					// Only an auto-sized control with a parent needs the parent to lay it out
					// again.
					if (AutoSize && Parent != null)
					{
						Parent.PerformLayout(this, "AutoSize");
					}
				}
			}
		}
		[Browsable(true), Category("Layout"), DefaultValue(AutoSizeMode.GrowAndShrink)]
		public new AutoSizeMode AutoSizeMode
		{
			// Attribute Redeclaration. Needed for new description.
			get
			{
				return base.AutoSizeMode;
			}
			set
			{
				base.AutoSizeMode = value;
			}
		}
		protected override Padding DefaultMargin
		{
			get { return Padding.Empty; }
		}
				
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Non-client size plus Padding is passed to the engine as the border size to add
			// around the content.
			Size borderSize = SizeFromClientSize(Size.Empty) + Padding.Size;
            return (LayoutEngine as AdvancedLayoutEngine).GetPreferredSize(this,borderSize,proposedSize,null);
		}
		#endregion

		#region WndProc
		protected override void WndProc(ref Message m)
		{
			// The message is handled here in full and never reaches base.WndProc.
			if(m.Msg == (int)Win32API.WM.WINDOWPOSCHANGED)
			{
				WmWindowPosChanged(ref m);
				return;
			}
			base.WndProc (ref m);
		}

		// overwritten because of a bug in .NET - as user controls cant be autosized
		private unsafe void WmWindowPosChanged(ref Message m)
		{
			// Runs default processing, then syncs Bounds. Handles stay Zero when not created. The
			// child index is updated only if the native parent matches Parent, the no-z-order
			// state is off, and the WINDOWPOS flags show a z-order change.
			DefWndProc(ref m);
			UpdateBounds();
			if(Parent != null)
			{
				IntPtr parentHandle = IntPtr.Zero;
				IntPtr handle = IntPtr.Zero;
				if(Parent.IsHandleCreated) parentHandle = Parent.Handle;
				if(IsHandleCreated) handle = Handle;
				if ((Win32API.GetParent(handle) == parentHandle) && (!DotNetEnvironment.GetControlState(
					this, STATE_NOZORDER)) && m.LParam != IntPtr.Zero)
				{
					Win32API.WINDOWPOS* wpos = (Win32API.WINDOWPOS*) m.LParam;
					if((wpos->flags & (int)Win32API.SWP.NOZORDER) == 0)
					{
						DotNetEnvironment.UpdateChildControlIndex(this);
					}
				}
			}
		}
		#endregion
	}
}
