/*
 * Decorator that, when applied to a data object, creates one instance attribute on it for each
 * name given to the constructor. This lets a field carry attributes such as Min or Max that are
 * set at run time.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects 
{
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Field, AllowMultiple=true)]
	public sealed class DynamicAttributeAttribute : DataObjectDecoratorAttributeBase
	{

	    private object[] _attributeNamesList;

        //--------------------------------------------------
        public DynamicAttributeAttribute(params object[] attributeNamesList)
        {	
            this._attributeNamesList = attributeNamesList;
        }

        //--------------------------------------------------
        public override void ApplyToDataObject( IDataObjectBase dataObject )
        {
            // Every element is cast to string here, so only names may be passed.
            foreach (string attributeName in this._attributeNamesList) {
                (dataObject as IDataObjectManagement).CreateInstanceAttribute( attributeName );
            }
        }

	}
}
