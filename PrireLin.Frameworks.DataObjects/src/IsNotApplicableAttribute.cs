#region Using directives

using System;
using PrireLin.Frameworks.DataObjects.Framework;

#endregion

namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// Instances of this attribute may be set to any class derived from DataObjectBase in 
	/// order to mark it not applicable
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class IsNotApplicableAttribute : DataObjectDecoratorAttributeBase
	{
		/// <summary>
		/// The cast fails if the data object does not implement IDataObjectStateWritable.
		/// </summary>
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			((IDataObjectStateWritable) dataObject).IsNotApplicable = true;
		}
	}
}
