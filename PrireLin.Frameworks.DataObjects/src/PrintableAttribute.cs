using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// Instances of this attribute may be set to any class derived from DataObjectBase in 
	/// order to mark it printable
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class PrintableAttribute : DataObjectDecoratorAttributeBase
	{
		/// <summary>
		/// The cast fails if the data object does not implement IDataObjectFlagsWritable.
		/// </summary>
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			((IDataObjectFlagsWritable) dataObject).IsPrintable = true;
		}
	}
}
