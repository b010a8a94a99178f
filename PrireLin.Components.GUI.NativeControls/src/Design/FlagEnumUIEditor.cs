using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PrireLin.Components.GUI.NativeControls.Design
{
	/// <summary>
	/// Design-time editor that shows a flag enum property as a checked list in a dropdown under the
	/// property.
	/// </summary>
	public class FlagEnumUIEditor : UITypeEditor
	{		
		private FlagCheckedListBox  flagEnumCB;

		/// <summary>
		/// One list box is built per editor instance and reused by every EditValue call, which
		/// loads the current value into it before showing it.
		/// </summary>
		public FlagEnumUIEditor()
		{
			// Create checked list box instance
			flagEnumCB = new FlagCheckedListBox();
			// Do not use border
			flagEnumCB.BorderStyle = BorderStyle.None;		
		}

		// Draws the editor window
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Verify if all pieces are present
			if (context!=null && context.Instance!=null && provider!=null)
			{	
				// Get edit drowdown editor service				
				IWindowsFormsEditorService wfEditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				// Verify if we got the service
				if (wfEditorService!=null)
				{
					// Retrieve current enum value
					Enum enumValue = (Enum) Convert.ChangeType(value, context.PropertyDescriptor.PropertyType);

					// Set current enum value in this listbox
					flagEnumCB.EnumValue=enumValue;

					// Enable drowpdown
					wfEditorService.DropDownControl(flagEnumCB);

					// Retrieve selected value, it will be used by IDE as new read/write property value
					return flagEnumCB.EnumValue;
				}
			}

			// Nothing to do
			return null;
		}

		// Specifies as a dropdown editor
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
	}
}
