//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    DAWritableAttribute.cs
//
// DESCRIPTION:     This sets the value of the data object to writable mode
//              
//////////////////////////////////////////////////////////////////////////////

using System;
using BrinoLin.Frameworks.BasicDataObjects.Framework;

namespace BrinoLin.Frameworks.BasicDataObjects
{
	/// <summary>
	/// Applies only to fields, once each. The target data object must implement
	/// IBasicDataObjectStateWritable, or the cast throws InvalidCastException.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public sealed class DAWritableAttribute : Attribute, IDataObjectDecoratorAttribute
	{
	    void IDataObjectDecoratorAttribute.ApplyToDataObject(IBasicDataObjectBase dataObject)
	    {
	        ((IBasicDataObjectStateWritable)dataObject).IsDAWritable = true;
	    }
	}
}
