using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace Zenlavex.Components.DeviceModel.Container 
{
	/// <summary>
	/// Contains the offline-modifiable segment parameters
	/// </summary>
    [TreenodeCommContext("Area", "Segment")]
    public class OfflineSegmentContainer :
        DataObjectContainerBase
    {
		/// <summary>
		/// The segment's tag.
		/// </summary>
		[DAWritable()]
        [ConstantHelp("Sk3DeviceModel.Strings", "SegmentTag_Help", "68f86f7d-6caa-46bc-847f-8f2906c9ebb8", "Tag for this segment", "SegmentParameter")]
		[ConstantLabel("Sk3DeviceModel.Strings", "SegmentTag", "45f1fa0e-a4c4-4df1-b8e2-54f3f2bd345a", "Tag", "SegmentParameter")]
		[ConstantStringValidationRegex( @"[A-Za-z0-9()\[\]_\-]{1,32}", 1, 32)]
		[Constraint ( typeof ( StringRegexValidationMatchWhenSessionModifiedConstraint ) , Usage = EConstraintDependencyUsage.PrimaryDependency )]
		[ConstantDeviceFilter(0, typeof(PrireLin.Frameworks.DataObjects.Filters.ByteArrayToASCIIString))]
		[ConstantDeviceFilter(1, typeof(PrireLin.Frameworks.DataObjects.Filters.StringPadAndTrimRight), 32)]
		[DynamicAttribute ( "Default" )]
        [DeviceParameterWritable()]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OfflineFast)]
        [Persistent()]
        [Dependency(typeof(DAWritableWhenSegmentIsEnabledDependency), "^.MbpMasterSettings.NUM_MBP_SEGMENTS")]

		public StringDataObject TAG;
    }
}
