/*
 * Declares the typed data objects for a container that holds a menu list and a function descriptor
 * list. Each list object keeps its content as a generic list value in the base class's variant
 * slot and exposes it as a plain array.
 */
using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.FunctionManager
{
	#region DataContainer

	/// <summary>
	/// Data object container with two data object fields, one for the menu list and one for the
	/// function descriptor list.
	/// </summary>
	internal class DataContainer : BrinoLin.Frameworks.BasicDataObjects.BasicDataObjectContainerBase
	{
		#region Attributes

		// -- DataObjects


		public MenuListDataObject Menus;
		public FunctionDescriptorListDataObject Functions;

		#endregion
	}

	#endregion

	#region MenuListDataObject

	internal class MenuListDataObject : BrinoLin.Frameworks.BasicDataObjects.Framework.SimpleBasicDataObjectBase
	{
		public MenuListDataObject() : base()
		{
			// Seeds the variant slot with the list type's default instance, so the Value getter
			// has a list value to cast from before anything is assigned.
			_value = BrinoLin.BasicDataTypes.GenericListValue<PrireLin.DataTypes.MenuDescriptor>.DefaultInstance;
		}

		public PrireLin.DataTypes.MenuDescriptor[] Value
		{
			get
			{
				// The `as` cast yields null if VariantValue holds any other value type, and
				// reading .Value on that null throws.
				return (VariantValue as BrinoLin.BasicDataTypes.GenericListValue<PrireLin.DataTypes.MenuDescriptor>).Value;
			}
			set
			{
				// Assigning replaces the variant with a new list value wrapping the given array,
				// rather than changing the existing one in place.
				VariantValue = new BrinoLin.BasicDataTypes.GenericListValue<PrireLin.DataTypes.MenuDescriptor>(value);
			}
		}
	}
	#endregion

	#region FunctionDescriptorListDataObject

	internal class FunctionDescriptorListDataObject : BrinoLin.Frameworks.BasicDataObjects.Framework.SimpleBasicDataObjectBase
	{
		public FunctionDescriptorListDataObject() : base()
		{
			_value = BrinoLin.BasicDataTypes.GenericListValue<PrireLin.DataTypes.FunctionDescriptor>.DefaultInstance;
		}

		public PrireLin.DataTypes.FunctionDescriptor[] Value
		{
			get
			{
				return (VariantValue as BrinoLin.BasicDataTypes.GenericListValue<PrireLin.DataTypes.FunctionDescriptor>).Value;
			}
			set
			{
				VariantValue = new BrinoLin.BasicDataTypes.GenericListValue<PrireLin.DataTypes.FunctionDescriptor>(value);
			}
		}
	}

	#endregion
}
