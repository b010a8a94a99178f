using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
	#region ConstantFloatDefaultAttribute
	/// <summary>
	/// Initializes a float data object with a constant value
	/// To be used with classes and data objects derived from them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false)]
	public sealed class ConstantFloatDefaultAttribute : ConstantDefaultInitializerAttributeBase
	{
		#region Constructors
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public ConstantFloatDefaultAttribute( float value) : base( new FloatValue( value))
		{
		}
		#endregion Constructors
	};
	#endregion ConstantFloatDefaultAttribute


	#region DynamicFloatDefaultAttribute
	/// <summary>
	/// Initializes a float data object with a dynamic value to be used with instance data objects
	/// </summary>
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false)]
	public sealed class DynamicFloatDefaultAttribute : DynamicDefaultInitializerAttributeBase
	{
		#region Constructors
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public DynamicFloatDefaultAttribute( float value) : base( new FloatValue( value))
		{
		}
		#endregion Constructors
	};
	#endregion DynamicFloatDefaultAttribute

	#region ConstantFloatMinAttribute
	/// <summary>
	/// Defines the minimum value of a float. If the minimum value of a float is exceeded the value is limited to this value.
	/// This is tested by the 'Constraint' base rule
	/// To be used with classes and data objects derived from them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple=false)]
	public sealed class ConstantFloatMinAttribute : ConstantValueInitializerAttributeBase
	{
		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public ConstantFloatMinAttribute( float value)
			: base( "Min", new FloatValue( value))
		{
		}
		#endregion Constructor
	}
	#endregion ConstantFloatMinAttribute

	#region DynamicFloatMinAttribute
	/// <summary>
	/// Defines the minimum value of a float. If the minimum value of a float is exceeded the value is limited to this value.
	/// This is tested by the 'Constraint' base rule.
	/// To be used with dynamic classes and data objects derived from them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false)]
	public sealed class DynamicFloatMinAttribute : DynamicValueInitializerAttributeBase
	{
		#region Constructors
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public DynamicFloatMinAttribute( float value)
			: base( "Min", new FloatValue( value))
		{
		}
		#endregion Constructors
	}
	#endregion DynamicFloatMinAttribute

	#region ConstantFloatMaxAttribute
	/// <summary>
	/// Defines the maximimum value of a float. If the maximum value of a float is exceeded the value is limited to this value.
	/// This is tested by the 'Constraint' base rule
	/// To be used with classes and data objects derived from them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple=false)]
	public sealed class ConstantFloatMaxAttribute : ConstantValueInitializerAttributeBase
	{
		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public ConstantFloatMaxAttribute( float value)
			: base( "Max", new FloatValue( value))
		{
		}
		#endregion Constructor
	}
	#endregion ConstantFloatMaxAttribute

	#region DynamicFloatMaxAttribute
	/// <summary>
	/// Defines the maximimum value of a float. If the maximum value of a float is exceeded the value is limited to this value.
	/// This is tested by the 'Constraint' base rule.
	/// To be used with dynamic classes and data objects derived from them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false)]
	public sealed class DynamicFloatMaxAttribute : DynamicValueInitializerAttributeBase
	{
		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public DynamicFloatMaxAttribute( float value)
			: base( "Max", new FloatValue( value))
		{
		}
		#endregion Constructor
	}
	#endregion DynamicFloatMaxAttribute

	#region ConstantFloatAbsMinAttribute
	/// <summary>
	/// Defines the "AbsMin" value of a float.
	/// To be used with classes and data objects derived from them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple=false)]
	public sealed class ConstantFloatAbsMinAttribute : ConstantValueInitializerAttributeBase
	{
		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public ConstantFloatAbsMinAttribute( float value)
			: base( "AbsMin", new FloatValue( value))
		{
		}
		#endregion Constructor
	}
	#endregion ConstantFloatMinAttribute

	#region DynamicFloatAbsMinAttribute
	/// <summary>
	/// Defines the "AbsMin" value of a float.
	/// To be used with dynamic classes and data objects derived from them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=false)]
	public sealed class DynamicFloatAbsMinAttribute : DynamicValueInitializerAttributeBase
	{
		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="value">Initial value</param>
		public DynamicFloatAbsMinAttribute( float value)
			: base( "AbsMin", new FloatValue( value))
		{
		}
		#endregion Constructor
	}
	#endregion DynamicFloatMinAttribute

}
