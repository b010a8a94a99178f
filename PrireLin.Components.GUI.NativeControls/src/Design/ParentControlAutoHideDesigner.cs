/*
 * Designer for parent controls that have a bool AutoHide property. Initialize copies the
 * component's serialized AutoHide value into a shadow property and switches auto-hide off on the
 * live control, so its children stay visible while designing. PreFilterProperties replaces the
 * AutoHide descriptor with one bound to the designer's private AutoHide, so the property grid and
 * serialization use the shadow value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	public class ParentControlAutoHideDesigner: ParentControlDesigner
	{
		protected const string _AutoHidePropName = "AutoHide";

		#region Implementation of overridden base methods
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			PropertyDescriptor sfProp = TypeDescriptor.GetProperties(component.GetType())[_AutoHidePropName];
			// The shadow value starts false if the property is missing, is not a bool, or would
			// not be serialized.
			if(sfProp==null || sfProp.PropertyType!=typeof(bool) || !sfProp.ShouldSerializeValue(component))
				AutoHide = false;
			else
				AutoHide = (bool)sfProp.GetValue(component);

			// Only hosts implementing IAutoHideControl are switched off.
			IAutoHideControl host = Component as IAutoHideControl;
			if(host!=null)
				host.AutoHide = false;
		}
		#endregion

		#region Custom role with with ShadowProperties

		private bool AutoHide
		{
			get { return (bool)ShadowProperties[_AutoHidePropName]; }
			set { ShadowProperties[_AutoHidePropName]=value; }
		}

		private bool ShouldSerializeAutoHide()
		{
			return AutoHide;
		}

		private void ResetAutoHide()
		{
			AutoHide=false;
		}
		#endregion

		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);

			PropertyDescriptor oldProp = (PropertyDescriptor)properties[_AutoHidePropName];

			Attribute[] attrs = new Attribute[0];
			// The new descriptor keeps the original name and type but reads, writes, resets and
			// checks serialization through this designer's members.
			if(oldProp!=null)
				properties[_AutoHidePropName]=TypeDescriptor.CreateProperty(typeof(ParentControlAutoHideDesigner), oldProp, attrs);
		}
	}
}
