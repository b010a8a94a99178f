/*
 * Declares an attribute that makes a field writable only in a given FF block mode and also marks
 * the data object as freezable.
 */
using System;
using PrireLin.Services.Implementation.Application.Communication;
using HOS = PrireLin.Services.Implementation;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.FF
{
	#region attributes based on writeable base attribute

	/// <summary>
	/// Custom attribute that makes a field writable only in the given block mode.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DAWritableInBlockModeAttribute : CustomPropertyAttribute
	{
		/// <summary>
		/// The mode is stored under the custom property name "WritableInBlockMode".
		/// </summary>
		public DAWritableInBlockModeAttribute(PrireLin.Services.ProtocolSpecific.FF.EBlockMode mode) : base ("WritableInBlockMode", mode)
		{
		}

        public override void ApplyToDataObject (IDataObjectBase dataObject)
        {
        	// The base applies the property first; the cast then requires the object to implement
        	// IDataObjectFlagsWritable.
        	base.ApplyToDataObject(dataObject);
            ((IDataObjectFlagsWritable)dataObject).IsFreezable = true;
        }

	}
	#endregion
}
