using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
	#region SessionOnly
	/// <summary>
	/// Specifies that the attribute should be only a session data object and not be reflected by a
	/// memory region in the device model.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Field, AllowMultiple=false)]
	public class SessionOnlyDataObjectAttribute : DataObjectDecoratorAttributeBase
	{
		/// <summary>
		/// Applies the attribute to the specified data object.
		/// </summary>
		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			// The object then exists only in the session and gets no memory region in the device
			// model.
			dataObject.InstantiateInDeviceModel = false;
		}
	}
	#endregion SessionOnly
}
