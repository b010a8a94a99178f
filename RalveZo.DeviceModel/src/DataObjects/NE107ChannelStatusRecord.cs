/*
 * Holds one channel's NE107 diagnostic states as enumeration data objects that carry no
 * constraints and start at ENE107Status.Good. This class only declares them; nothing here sets
 * them, reads them or combines them into OverallStatus.
 */
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Frameworks.DataObjects;
using RalveZo.DeviceModel.Structure;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// Channel-level NE107 diagnostic status. As in the device record, every entry defaults to
    /// Status_Ok.
    /// </summary>
    public class NE107ChannelStatusRecord : DataObjectContainerBase
    {
		#region Data Objects
        
        /// <summary>
        /// OverallStatus is not worked out from the conditions below.
        /// </summary>
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> OverallStatus;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> LeadBreak;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> ShortCircuit;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> ConnectionError;
        
        /// <summary>
        /// Overrange and Underrange are separate entries, and nothing here stops both from being
        /// non-Good at once.
        /// </summary>
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> Overrange;
        
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> Underrange;
        
        /// <summary>
        /// RangeError is set on its own and is not derived from Overrange or Underrange.
        /// </summary>
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> RangeError;
        
        /// <summary>
        /// The two DIA_EXT entries follow the same default and constraint rules as the named
        /// channel conditions.
        /// </summary>
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> DIA_EXT_C1_DISABLED;
        
        /// <summary>
        /// Each entry's starting value comes from its own ConstantEnumerationDefault attribute, so
        /// a new entry needs the same attribute to also start at Good.
        /// </summary>
        [ConstantEnumerationDefault((int)ENE107Status.Good)]
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<ENE107Status> DIA_EXT_C1_EXE_CAL;
        #endregion
    }
}
