/*
 * Attaches a device filter of a given type, with optional constructor arguments and a position, to
 * a data object field or class, and several can be stacked on one target. Before the base class
 * applies the filter, it makes sure the object's own template holds a "DeviceFilter" entry. If
 * there is none, it creates one from an ancestor template and seeds it with an empty FilterChain.
 */
using System;

namespace PrireLin.Frameworks.DataObjects
{
    [AttributeUsage(AttributeTargets.Field|AttributeTargets.Class,AllowMultiple = true)]
    public sealed class ConstantDeviceFilterAttribute : DeviceFilterAttributeBase
    {
        #region ctor / dtor

        /// <summary>
        /// The constructors without a position pass 0, and those without filter arguments pass null
        /// to the base.
        /// </summary>
        public ConstantDeviceFilterAttribute(Type filterType)
            : base(0, filterType, null)
        {
        }

        public ConstantDeviceFilterAttribute(Type filterType, params object[] filterArgs)
            : base(0, filterType, filterArgs)
        {
        }

        public ConstantDeviceFilterAttribute(int position, Type filterType)
            : base(position, filterType, null)
        {
        }

        public ConstantDeviceFilterAttribute(int position,
                                     Type filterType,
                                     params object[] filterArgs)
            : base(position, filterType, filterArgs)
        {
        }

        #endregion ctor / dtor

        #region IDataObjectDecorator Members

        public override void ApplyToDataObject(PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase dataObject)
        {
            PrireLin.Frameworks.DataObjects.Framework.IDataObjectManagement deviceFilter =
            dataObject.Template.GetInstanceDataObject("DeviceFilter");

            // GetInstanceDataObject searches only this template, not its parents, so an entry
            // inherited from an ancestor still gets a local instance created here.
            if (deviceFilter == null)
            {
                deviceFilter = 
                dataObject.Template.CreateDataObjectOnTemplate("DeviceFilter");

               deviceFilter.InitialVariantValue =
               new ObjectValue(new Framework.FilterChain());
            }

            base.ApplyToDataObject(dataObject);
        }

        #endregion
    }
}
