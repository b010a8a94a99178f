using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;


namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// Attribute base class to add a context entry to dataobject
	/// </summary>
	public abstract class ContextEntryAttributeBase : DataObjectDecoratorAttributeBase
	{
		#region Construction
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="key">key of the the context entry</param>
		/// <param name="value">value of the the context entry</param>
		protected ContextEntryAttributeBase(string key, object value)
		{
			_key = key;
			_value = value;
		}
		#endregion

		#region DataObjectDecoratorAttributeBase Members
		/// <summary>
		/// Add attribute entry to attached dataobject context
		/// </summary>
		/// <param name="dataObject"></param>
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// Throws if the DataObjectContext attribute is missing or its value is not an
			// ObjectValue; only an empty ObjectValue leads to creating a new dictionary.
			ContextDictionary context = (dataObject["DataObjectContext"] as ObjectValue).Value as ContextDictionary;
			if( context == null )
			{
				context = new ContextDictionary();
				dataObject.GetAttributeDataObject("DataObjectContext").InitialVariantValue = new ObjectValue(context);
			}
			
			// Whether a duplicate key replaces the entry or throws depends on
			// ContextDictionary.Add.
			context.Add(_key, _value);
		}
		#endregion

		#region Member variablees
		/// <summary>
		/// context key
		/// </summary>
		private string _key;

		/// <summary>
		/// context value
		/// </summary>
		private object _value;
		#endregion
	}

	/// <summary>
	/// Attribute to add a context entry to a dynamic dataobject only
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
	public sealed class DynamicContextEntryAttribute : ContextEntryAttributeBase
	{
		#region Construction
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="key">context key</param>
		/// <param name="value">context value</param>
		public DynamicContextEntryAttribute(string key, object value) : base(key, value)
		{
		}
		#endregion

		#region ContextEntryAttributeBase Members
		/// <summary>
		/// Overload to create DataObjectContext in a dynamic dataobject first
		/// </summary>
		/// <param name="dataObject"></param>
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			(dataObject as IDataObjectManagement).CreateInstanceAttribute("DataObjectContext");
			// The instance attribute must exist before the base reads
			// dataObject["DataObjectContext"].
			base.ApplyToDataObject (dataObject);
		}
		#endregion
	}
}
