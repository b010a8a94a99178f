/*
 * Decorator attribute that marks the decorated data object as device access denied by setting
 * IsDeviceAccessDenied through the writable flags interface.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
    public class DeviceAccessDeniedAttribute : DataObjectDecoratorAttributeBase
    {
        public override void ApplyToDataObject(IDataObjectBase dataObject)
        {
            (dataObject as IDataObjectFlagsWritable).IsDeviceAccessDenied = true;
        }
    }
}
