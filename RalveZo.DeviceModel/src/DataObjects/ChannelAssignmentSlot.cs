using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using DynamicProperties = RalveZo.DeviceModel.Resources.DynamicProperties;

namespace RalveZo.DeviceModel.DataObjects
{
    /// <summary>
    /// Dataset for label assignment to DX enumeration.
    /// </summary>
	public class ChannelAssignmentSlot : DataObjectContainerBase
    {
        /// <summary>Module Type selection for cyclic communication</summary>
        [NoConstraints]
        [ConstantEnumerationDefault(257)]
        [DynamicLabel(DynamicProperties.NoChannelAssignmentSelection)]
        [ConstantHelp("RalveZo.DeviceModel.Strings", "ChannelAssignmentChannelModuleHelp",
            "0b3df91c-5eb0-4ce1-8259-9458826e5f2b",
            "Module Type selection for cyclic communication",
            "Channel Assignment")]
        [DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "^.ProtectedByChannelAssignment", "^.^.CommunicationInformation.CommunicationEnabled", false, false)]
        [ConstantEnumerationEnum(typeof(ESlotModule))]
		public NonExtendableEnumerationDataObject Module;

    }

}
