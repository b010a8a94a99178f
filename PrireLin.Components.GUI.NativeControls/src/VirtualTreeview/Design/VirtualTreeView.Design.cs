using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;

namespace PrireLin.Components.GUI.NativeControls.VirtualTreeview.Design
{
	#region VirtualTreeViewDesigner
	/// <summary>
	/// Type converter for VirtualTreeView values; it only changes conversion of a VirtualTreeView
	/// to string and passes every other conversion to the expandable base behaviour.
	/// </summary>
	public class VirtualTreeViewDesigner : ExpandableObjectConverter
	{
		#region VirtualTreeViewDesigner

		/// <summary>
		/// This method is used to suppress exceptions that may be thrown from the base class
		/// implementation. I expect that the problem lies in the VTV itself but I have not found where.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, 
			System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			//The problem may be that I'm converting from a VTV that is part of another user control.
			if (destinationType == typeof(string) && value is VirtualTreeView)
			{
				// An empty string is returned instead of calling the base implementation, so the
				// exceptions it can throw for this case never reach the caller.
				return "";
			}
			// Any other destination type or value still goes through the base converter and can
			// throw as usual.
			return base.ConvertTo(context, culture, value, destinationType);
		}

		#endregion VirtualTreeViewDesigner
	}

	#endregion
}
