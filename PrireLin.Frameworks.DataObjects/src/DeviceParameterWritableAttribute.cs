using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    /// <summary>
    /// This attribute specifies that the <see cref="IDataObject"/>
    /// will be used to represent an parameter on a Device with online modification
    /// for this parameter
    /// </summary>
    [AttributeUsage(AttributeTargets.Field|AttributeTargets.Class,
                    AllowMultiple = false)]
	public sealed class DeviceParameterWritableAttribute : DeviceParameterAttribute
    {
        /// <summary>
        /// the default value is false
		/// a value of true tells the device model communication service to implictly perform read
		/// after write on this value
        /// </summary>
		public bool ImplicitReadAfterWrite=false;

         #region ctor / dtor
		public DeviceParameterWritableAttribute(string name) : 
										base(name)
        {
        }

		public DeviceParameterWritableAttribute() : base()
		{
		}
		#endregion ctor / dtor

        #region IDataObjectDecorator Members

        public override void ApplyToDataObject(PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase dataObject)
        {
		    // Base setup runs first so the device-parameter state exists before write flags are
		    // added.
		    base.ApplyToDataObject(dataObject);

            // Always set, so device writability does not depend on ImplicitReadAfterWrite.
            dataObject.IsDeviceWritable = true;
            
			// Only when requested is a context entry added for the communication service to read
			// back after writing.
			if(ImplicitReadAfterWrite==true)
			{
				// Assumes the object derives from DataObjectBase; otherwise doBase is null and the
				// next call throws.
				Framework.DataObjectBase doBase=dataObject as Framework.DataObjectBase;
				doBase.SetContextEntry("ImplicitReadAfterWrite",true);
			}
        }
        #endregion
    }
}
