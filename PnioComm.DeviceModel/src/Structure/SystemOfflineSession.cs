/*
 * Declares the data objects of an offline session. The device tag can be written from outside. The
 * device type and description are filled from DeviceTypeInformation. A writable change counter
 * tracks the child topology, and a topology management container sits beside it.
 */
using System.CodeDom.Compiler;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;


namespace PnioComm.DeviceModel.Structure
{
    public class SystemOfflineSession : OfflineSessionBase
    {
        /// <summary>
        /// Among the three strings, only this one carries DAWritable, so it is the only one open to
        /// writes.
        /// </summary>
        [ConstantLabel("PnioComm.DeviceModel.Strings", "Tag.Label", "4696f4f3-9ca2-4456-9c32-7546b5c7b799", "DTM tag", "na")]
        [NoConstraints()]
        [DAWritable]
        public StringDataObject Tag;

        /// <summary>
        /// VariantValueForwarder fills this value from DeviceTypeInformation.DeviceName instead of
        /// it being written, so it has no DAWritable attribute.
        /// </summary>
        [ConstantLabel("PnioComm.DeviceModel.Strings", "DeviceType.Label", "535ce95f-b45b-469b-852d-152976a1e27b", "DTM type", "n.a.")]
        [Dependency(typeof(VariantValueForwarder), new string[] { "DeviceTypeInformation.DeviceName" })]
        [NoConstraints()]
        public StringDataObject DeviceType;

        /// <summary>
        /// This is the localized counterpart, filled the same way from
        /// DeviceTypeInformation.Description.
        /// </summary>
        [ConstantLabel("PnioComm.DeviceModel.Strings", "DeviceDescription.Label", "ce13b566-3979-4bff-afd0-55646b054d9e", "DTM description", "n.a.")]
        [Dependency(typeof(VariantValueForwarder), new string[] { "DeviceTypeInformation.Description" })]
        [NoConstraints()]
        public LocalizedStringDataObject DeviceDescription;

        /// <summary>
        /// The change counter of the child topology, which the FDT adapter writes with its mapped parameters.
        /// </summary>
        [NoConstraints()]
        [DAWritable]
        public U32DataObject TopologyChanged;

        /// <summary>
        /// Unlike the data objects above, this field carries no label, constraint or dependency
        /// attributes.
        /// </summary>
        public TopologyManagementContainer TopologyManagement;


        public SystemOfflineSession()
        {
        }

    }
}
