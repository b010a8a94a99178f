/*
 * Attribute that can be repeated on a field or class. It adds or replaces one Key/Value pair in
 * the Hashtable held by the data object's "CustomProperties" attribute data object.
 */
#region Using Statements

using System;
using System.Collections;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.DataTypes;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Field|AttributeTargets.Class, AllowMultiple=true )]
	public class CustomPropertyAttribute : ConstantInitializerAttributeBase
	{
		public CustomPropertyAttribute()	: base("CustomProperties")
		{
		}

		public CustomPropertyAttribute(string key, object value ) : base("CustomProperties")
		{
			Key = key;
			Value = value;
		}

		public string Key;
		public object Value;

		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			base.ApplyToDataObject(dataObject);
			ObjectDataObject varDO = (ObjectDataObject)dataObject.GetAttributeDataObject(_name);
			// Changes go to a clone that becomes the new InitialVariantValue, so the previously
			// stored Hashtable is not modified here. For example, stored {a:1} with Key a and
			// Value 2 gives a new table {a:2}.
			Hashtable hashtable = (Hashtable) ((Hashtable)varDO.Value).Clone();
	
			if( !hashtable.ContainsKey(Key) || !object.Equals(hashtable[Key], Value)  ) 
			{
				hashtable[Key] = Value;
			}

			varDO.InitialVariantValue = new ObjectValue(hashtable);
		}

	}
}
