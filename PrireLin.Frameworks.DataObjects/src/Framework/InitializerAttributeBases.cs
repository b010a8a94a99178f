/*
 * Attribute bases that, when applied to a data object, create an attribute data object named _name
 * and may give it an initial value. There are two parallel chains: the constant one works on
 * dataObject.Template, the dynamic one on the instance through IDataObjectManagement and
 * dataObject.GetAttributeDataObject. Each override of ApplyToDataObject calls base first, so the
 * attribute data object exists before its InitialVariantValue is set. The Default variants then
 * also copy the same value onto the decorated data object itself.
 */
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;


namespace PrireLin.Frameworks.DataObjects.Framework
{
	#region InitializerAttributeBase (Base Class of all initializers)
	public abstract class InitializerAttributeBase : DataObjectDecoratorAttributeBase
	{
		#region Members
		/// <summary>
		/// The name under which the attribute data object is created and looked up, such as
		/// "Default" from the Default bases or "Dependency" from DependencyAttribute.
		/// </summary>
		protected internal string _name;
		#endregion

		#region Constructors
		protected  InitializerAttributeBase( string name)
		{
			_name = name;
		}
		#endregion
	}
	#endregion InitializerAttributeBase (Base Class of all initializers)

	#region Constant Initializer
	/// <summary>
	/// Base class of constant initializers
	/// </summary>

	public abstract class ConstantInitializerAttributeBase : InitializerAttributeBase
	{
		#region Constructors
		protected ConstantInitializerAttributeBase( string name)
			: base( name)
		{
		}
		#endregion

		// Methods
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// Creates the attribute data object on the data object's template rather than on the
			// instance itself.
			dataObject.Template.CreateDataObjectOnTemplate( _name);
		}
	}

	/// <summary>
	/// Base class of constant initializers that handle an initial value.
	/// </summary>
	public abstract class ConstantValueInitializerAttributeBase : ConstantInitializerAttributeBase
	{
		private CoDIAValue _value;

		#region Constructors
		protected ConstantValueInitializerAttributeBase( string name, CoDIAValue value)
			: base( name)
		{
			_value = value;
		}
		#endregion

		/// <summary>
		/// Protected so the Default subclass can reuse the stored value after base has run.
		/// </summary>
		protected CoDIAValue Value
		{
			get { return _value;}
		}

		// Methods
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// Must run first, because the next line looks up by _name the attribute data object
			// that base just created on the template.
			base.ApplyToDataObject( dataObject);
			dataObject.Template.GetAttributeDataObject( _name).InitialVariantValue = _value;
		}
	}

	/// <summary>
	/// Fixes the name to "Default", so the value ends up in the template's "Default" attribute data
	/// object.
	/// </summary>
	public abstract class ConstantDefaultInitializerAttributeBase : ConstantValueInitializerAttributeBase
	{
		#region Constructors
		protected ConstantDefaultInitializerAttributeBase( CoDIAValue value)
			: base( "Default", value)
		{
		}
		#endregion

		// Methods
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// After the "Default" attribute has its value, the same value becomes the decorated
			// object's own initial value; the cast needs the decorated object to implement
			// IAttribute.
			base.ApplyToDataObject( dataObject);

			((IAttribute)dataObject).InitialVariantValue = Value;
		}
	}
	#endregion Constant Initializer

	#region Dynamic Initializer
	/// <summary>
	/// Base class of dynamic initializers
	/// </summary>

	public abstract class DynamicInitializerAttributeBase : InitializerAttributeBase
	{
		#region Constructors
		/// <summary>
		/// Dynamic initializers create the named attribute on the instance through
		/// IDataObjectManagement, so the decorated object must implement that interface or the cast
		/// yields null.
		/// </summary>
		protected  DynamicInitializerAttributeBase( string name)
			: base( name)
		{
		}
		#endregion

		// Methods
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			(dataObject as IDataObjectManagement).CreateInstanceAttribute( _name);
		}
	}

	/// <summary>
	/// base class for dynamic value initializer.
	/// </summary>
	public abstract class DynamicValueInitializerAttributeBase : DynamicInitializerAttributeBase
	{
		#region Members
		private CoDIAValue _value;
		#endregion

		#region Constructors
		protected DynamicValueInitializerAttributeBase( string name, CoDIAValue value)
			: base( name)
		{
			_value = value;
		}
		#endregion

		protected CoDIAValue Value
		{
			get { return _value;}
		}

		// Methods
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// Creates the instance attribute first; the next line looks it up on the instance, not
			// on the template.
			base.ApplyToDataObject( dataObject);

			dataObject.GetAttributeDataObject( _name).InitialVariantValue = _value;
		}
	}

	public abstract class DynamicDefaultInitializerAttributeBase : DynamicValueInitializerAttributeBase
	{
		#region Constructors
		protected DynamicDefaultInitializerAttributeBase( CoDIAValue value)
			: base( "Default", value)
		{
		}
		#endregion

		// Methods
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// Same order as the constant Default: the value goes into the instance's "Default"
			// attribute, then onto the decorated object as IAttribute.
			base.ApplyToDataObject( dataObject);

			((IAttribute)dataObject).InitialVariantValue = Value;
		}
	}
	#endregion Dynamic Initializer
}
