/*
 * Supports Windows Forms design-time editing for a host control that contains an embedded panel,
 * and for auto-sizing, auto-hiding panels. EmbeddedDesignerPanel is the inner panel: it hides its
 * layout members from the property grid and from generated code so its placement stays under the
 * host's control. EmbeddedPanelHostDesigner exposes that inner panel as a separately designable
 * child. The scrollable-control designers form a chain: the first shadows AutoHide, the next
 * adjusts resize handles for auto-sizing, and the last draws an outline for borderless panels.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	/// <summary>
	/// The re-declared members below keep layout properties and their change events out of the
	/// property grid and designer-generated code; apart from Height and Width, each one forwards
	/// straight to the base member.
	/// </summary>
	[ToolboxItem(true)]
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	[ToolboxBitmap(typeof(Panel))]
	public class EmbeddedDesignerPanel : AdvancedPanel
	{
		#region CTOR

		public EmbeddedDesignerPanel() : base()
		{
		}

		#endregion CTOR

		#region Browsable(false)

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AnchorStyles Anchor { get { return base.Anchor; } set { base.Anchor = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override AutoSizeMode AutoSizeMode { get { return base.AutoSizeMode; } set { base.AutoSizeMode = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AutoSizeDirection AutoSizeDirection { get { return base.AutoSizeDirection; } set { base.AutoSizeDirection = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new DockStyle Dock { get { return base.Dock; } set { base.Dock = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new DockPaddingEdges DockPadding { get { return base.DockPadding; } }

		/// <summary>
		/// Setting Height, and Width below, throws NotSupportedException, so size changes go
		/// through Size; unlike the other hidden members these two stay visible to IntelliSense.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int Height { get { return base.Height; } set { throw new NotSupportedException(); } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Point Location { get { return base.Location; } set { base.Location = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size MaximumSize { get { return base.MaximumSize; } set { base.MaximumSize = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size MinimumSize { get { return base.MinimumSize; } set { base.MinimumSize = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Name { get { return base.Name; } set { base.Name = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Control Parent { get { return base.Parent; } set { base.Parent = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Size Size { get { return base.Size; } set { base.Size = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool TabStop { get { return base.TabStop; } set { base.TabStop = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Visible { get { return base.Visible; } set { base.Visible = value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int Width { get { return base.Width; } set { throw new NotSupportedException(); } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new event EventHandler AutoSizeChanged { add { base.AutoSizeChanged += value; } remove { base.AutoSizeChanged -= value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new event EventHandler DockChanged { add { base.DockChanged += value; } remove { base.DockChanged -= value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new event EventHandler LocationChanged { add { base.LocationChanged += value; } remove { base.LocationChanged -= value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new event EventHandler TabIndexChanged { add { base.TabIndexChanged += value; } remove { base.TabIndexChanged -= value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new event EventHandler TabStopChanged { add { base.TabStopChanged += value; } remove { base.TabStopChanged -= value; } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new event EventHandler VisibleChanged { add { base.VisibleChanged += value; } remove { base.VisibleChanged -= value; } }

		#endregion Browsable(false)

	}

	/// <summary>
	/// Designer for controls implementing IEmbeddedPanelHost; the host itself takes no direct child
	/// controls, and design work happens inside the embedded panel.
	/// </summary>
	public class EmbeddedPanelHostDesigner : ParentControlDesigner
	{
		#region Fields

		private EmbeddedDesignerPanel embeddedPanel;
		private IDesignerHost designerHost;

		#endregion Fields

		#region Methods

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IEmbeddedPanelHost embeddedPanelHostControl = component as IEmbeddedPanelHost;
			if (embeddedPanelHostControl == null)
				throw new NotSupportedException("EmbeddedPanelHostDesigner class can only be used for controls implementing IEmbeddedPanelHost!");
			embeddedPanel = embeddedPanelHostControl.EmbeddedPanel;
			// Enables design mode on the embedded panel under the name PanelContent, giving it its
			// own designer so controls can be placed on it.
			EnableDesignMode(embeddedPanelHostControl.EmbeddedPanel, "PanelContent");
			// InternalControlDesigner needs this designer host, so it relies on Initialize having
			// run.
			designerHost = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
		}

		/// <summary>
		/// Refuses every control as a direct child of the host.
		/// </summary>
		public override bool CanParent(Control control)
		{
			return false;
		}

		public override int NumberOfInternalControlDesigners()
		{
			return 1;
		}

		/// <summary>
		/// Index 0 is the only internal designer, matching NumberOfInternalControlDesigners; any
		/// other index yields null.
		/// </summary>
		public override ControlDesigner InternalControlDesigner(int internalControlIndex)
		{
			if (internalControlIndex == 0)
				return designerHost.GetDesigner(embeddedPanel) as ControlDesigner;
			return null;
		}

		/// <summary>
		/// Lists the embedded panel's current child controls, so designer operations that use
		/// associated components, such as copying the host, include them.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{

				ArrayList Controls = new ArrayList();
				foreach (Control c in embeddedPanel.Controls)
					Controls.Add(c);
				return Controls;
			}
		}

		#endregion Methods

	}

	/// <summary>
	/// Shadows the AutoHide property so the component stays visible while being designed, while the
	/// value chosen in the property grid is still kept and serialized.
	/// </summary>
	public class ScrollableControlAutoHideDesigner : ScrollableControlDesigner
	{
		#region Fields

		protected const string _AutoHidePropName = "AutoHide";

		#endregion Fields

		#region Methods

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// The starting shadow value is the component's AutoHide only when that property
			// exists, is a bool and would be serialized; otherwise it is false.
			PropertyDescriptor autoHideProperty = TypeDescriptor.GetProperties(component.GetType())[_AutoHidePropName];
			if (autoHideProperty == null || autoHideProperty.PropertyType != typeof(bool) || !autoHideProperty.ShouldSerializeValue(component))
				AutoHide = false;
			else
				AutoHide = (bool)autoHideProperty.GetValue(component);

			// The real control is forced to AutoHide = false so it remains visible on the design
			// surface; the shadow value above holds the user's setting.
			IAutoHideControl autoHideControl = Component as IAutoHideControl;
			if (autoHideControl != null)
				autoHideControl.AutoHide = false;
		}

		private bool AutoHide
		{
			get { return (bool)ShadowProperties[_AutoHidePropName]; }
			set { ShadowProperties[_AutoHidePropName] = value; }
		}

		/// <summary>
		/// ShouldSerializeAutoHide and ResetAutoHide are found by name through the descriptor built
		/// in PreFilterProperties, so only a true value is written to code and Reset restores
		/// false.
		/// </summary>
		private bool ShouldSerializeAutoHide()
		{
			return AutoHide;
		}

		private void ResetAutoHide()
		{
			AutoHide = false;
		}

		/// <summary>
		/// Replaces the component's AutoHide descriptor with one bound to this designer's private
		/// AutoHide, so property-grid reads and writes go to the shadow value instead of the
		/// control.
		/// </summary>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);

			PropertyDescriptor p = (PropertyDescriptor)properties[_AutoHidePropName];
			Attribute[] attributes = new Attribute[0];

			if (p != null)
				properties[_AutoHidePropName] = TypeDescriptor.CreateProperty(typeof(ScrollableControlAutoHideDesigner), p, attributes);
		}

		#endregion Methods

	}

	public class ScrollableControlAutoSizeAutoHideDesigner : ScrollableControlAutoHideDesigner
	{
		/// <summary>
		/// AutoResizeHandles makes the resize handles follow the control's AutoSize setting;
		/// SelectionRules below then adds back handles for the axis that is not auto-sized.
		/// </summary>
		public ScrollableControlAutoSizeAutoHideDesigner() : base()
		{
			AutoResizeHandles = true;
		}

		#region Hacking Selection Rules

		/// <summary>
		/// For an undocked control that auto-sizes only horizontally, top and bottom handles are
		/// added so its height can still be dragged; vertical-only sizing adds left and right
		/// handles. Docked controls get no extra handles, and Fill is excluded outright.
		/// </summary>
		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules result = base.SelectionRules;
				IAutoSizeControl AutoSizeControl = Component as IAutoSizeControl;
#pragma warning disable 0612
				if (AutoSizeControl != null && Control != null && Control.Dock != DockStyle.Fill)
					if (AutoSizeControl.AutoSizeDirection == AutoSizeDirection.Horizontal)
					{
						if (Control.Dock == DockStyle.None)
							result |= SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
					}
					else if (AutoSizeControl.AutoSizeDirection == AutoSizeDirection.Vertical && Control.Dock == DockStyle.None)
						result |= SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
#pragma warning restore 0612
				return result;
			}
		}

		#endregion Hacking Selection Rules
	}

	public class AdvancedPanelDesigner : ScrollableControlAutoSizeAutoHideDesigner
	{
		#region Hacking OnPaintAdornments

		/// <summary>
		/// For a borderless, visible AdvancedPanel a dashed outline is drawn over the client area
		/// so its edges show on the design surface; the colour is a lighter shade on dark
		/// backgrounds (brightness below 0.5) and a darker shade otherwise.
		/// </summary>
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			AdvancedPanel advPanel = Component as AdvancedPanel;
			if (advPanel != null && advPanel.BorderStyle == BorderStyle.None && advPanel.Visible)
			{
				Color penColor = Control.BackColor.GetBrightness() < 0.5 ? ControlPaint.Light(Control.BackColor) : ControlPaint.Dark(Control.BackColor);
				using (Pen pen = new Pen(penColor))
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					Rectangle rect = advPanel.ClientRectangle;
					// Width and height are reduced by one so the right and bottom lines fall
					// inside the client area rather than one pixel past it.
					rect.Width -= 1;
					rect.Height -= 1;
					pe.Graphics.DrawRectangle(pen, rect);
				}
			}
			// The base adornments are painted after the outline, so they appear on top of it.
			base.OnPaintAdornments(pe);
		}

		#endregion Hacking OnPaintAdornments
	}
}
