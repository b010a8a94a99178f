/*
 * Holds the offline identity of a device: its tag and its revision number. Writing the revision
 * recomputes the capabilities object found elsewhere in the tree, so the capabilities stay in step
 * with the revision.
 */
using BrinoLin.Infrastructure;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using Zenlavex.Components.DeviceModel.DataObjects;


namespace Zenlavex.Components.DeviceModel.Container
{
    public class OfflineDeviceInformationContainer : DataObjectContainerBase
    {
        /// <summary>
        /// The device value passes through two ordered filters: index 0 turns the bytes into ASCII
        /// text, and index 1 pads or trims it to 32 characters. The regex allows 1 to 32 letters,
        /// digits, brackets, parentheses, underscores and hyphens, so "Segment1" passes and
        /// "Segment 1" fails on the space.
        /// </summary>
        [ConstantDeviceFilter(1, typeof(StringPadAndTrimRight), 32)]
        [DAWritable]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Externally)]
        [PersistentAttribute]
        [ConstantStringValidationRegex("[A-Za-z0-9()\\[\\]_\\-]{1,32}", 1, 32)]
        [ConstantLabel("Sk3DeviceModel.Strings", "TAG", "61e0236f-dbd6-4210-8daa-4eb2b3d8c7d1", "Tag", "System device model parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "TAG_Help", "369905c6-c270-4a78-92af-e020592c990d", "Tag for the devices", "System device model parameter")]
        [DeviceParameterWritable]
        [ConstraintAttribute(typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), Usage = EConstraintDependencyUsage.Tight)]
        [ConstantDeviceFilter(0, typeof(ByteArrayToASCIIString))]
        public StringDataObject TAG;

        [DeviceParameter]
        [NoConstraints]
        [ConstantDeviceFilter(typeof(U8ToU32))]
        [ConstantContextEntry("RefreshType", PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService.CommunicationContext.RefreshType.Externally)]
        [CallContainerFunction("RevisionWritten")]
        [ConstantU32Default(2)]
        internal U32DataObject REVISION;

        /// <summary>
        /// Called by name through CallContainerFunction on REVISION. It finds the Capabilities
        /// object at $.Capabilities and replaces its value with the set derived from the new
        /// revision, which defaults to 2.
        /// </summary>
        public void RevisionWritten(object sender)
        {
            CapabilitiesDataObject dataObject = ((IDataObjectNavigation)Treenode).FindDataObject("$.Capabilities") as CapabilitiesDataObject;
            dataObject.Value = Sk3Capabilities.GetCapabilitiesFromSk3Revision(REVISION.Value);
        }
    }
}
