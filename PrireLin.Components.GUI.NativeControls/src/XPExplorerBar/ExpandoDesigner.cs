using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;

namespace PrireLin.Components.GUI.NativeControls.XPExplorerBar {

	/// <summary>
	/// The designer for the Expando class.
	/// </summary>
	/// <remarks>
	/// Initializes in the collapsed state.  Prevents the buttons from being selectable by the mouse at design time.  Allows the height of the container to be altered using the mouse.  Will reposition a control within the container if it is moved outside the bounds of the container.
	/// </remarks>
	internal class ExpandoDesigner : ParentControlDesigner {
		public ExpandoDesigner() {
		}

		/// <summary>
		/// Collapsed is kept as a shadow property so the designer reads and serializes the user's
		/// value while the live control stays expanded for editing.
		/// </summary>
		public override void Initialize(IComponent component) {
			base.Initialize(component);

			PropertyDescriptor pd = TypeDescriptor.GetProperties(component.GetType())["Collapsed"];
			if (pd == null || pd.PropertyType != typeof(bool) || !pd.ShouldSerializeValue(component)) {
				// No serialized value means the shadow starts as not collapsed.
				Collapsed = false;	// default is false... can't use DefaultValueAttribute since it would be ignored
			}
			else {
				Collapsed = (bool)pd.GetValue(component);
			}

			(Control as Expando).Collapsed = false;
		}

		private bool Collapsed {
			get {
				return (bool)ShadowProperties["Collapsed"];
			}

			set {
				ShadowProperties["Collapsed"] = value;
			}
		}

		/// <summary>
		/// Found by name through the designer's property descriptor; only a true Collapsed is
		/// written to code.
		/// </summary>
		private bool ShouldSerializeCollapsed() {
			return Collapsed;
		}

		/// <summary>
		/// Bottom sizing only in FitToContent mode; moving only when the expando is not hosted in a
		/// task pane, which otherwise places it.
		/// </summary>
		public override System.Windows.Forms.Design.SelectionRules SelectionRules {
			get {
				System.Windows.Forms.Design.SelectionRules rules = SelectionRules.Visible;
				if ((Component as Expando).SizeMode == ExpandoSizeMode.FitToContent) {
					rules |= SelectionRules.BottomSizeable;
				}
				if ((Component as Expando).TaskPane == null) {
					rules |= SelectionRules.Moveable;
				}
				return rules;
			}
		}

		protected override void PreFilterProperties(IDictionary properties) {
			base.PreFilterProperties(properties);

			// Swaps the Collapsed descriptor for one bound to this designer, so the property grid
			// edits the shadow value and not the control.
			PropertyDescriptor org = (PropertyDescriptor)properties["Collapsed"];
			Attribute[] attrs = new Attribute[0];
			if (org != null) {
				properties["Collapsed"] = TypeDescriptor.CreateProperty(typeof(ExpandoDesigner), org, attrs);
			}

			properties.Remove("Anchor");
			properties.Remove("BackColor");
			properties.Remove("BackgroundImage");
			properties.Remove("BorderStyle");
			properties.Remove("Cursor");
			properties.Remove("Dock");
			properties.Remove("DrawGrid");
		}

		/// <summary>
		/// The grid is always off and any assignment is ignored.
		/// </summary>
		protected override bool DrawGrid {
			get {
				return false;
			}

			set {}
		}
	}
}
