/*
 * Groups an overall NE107 status with four condition statuses. Each is an ENE107Status enumeration
 * data object without constraints that starts at Good.
 */
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel.DataObjects
{
    public class NE107DeviceStatusRecord : DataObjectContainerBase
    {
		#region Data Objects
        
        /// <summary>
        /// Every entry defaults to Good, so a fresh record reports no problem until a value is
        /// written.
        /// </summary>
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> OverallStatus;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> MemoryError;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> DeviceError;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> BodyTempToHigh;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> BodyTempToLow;
        #endregion
    }
}
