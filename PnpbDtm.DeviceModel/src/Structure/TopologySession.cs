
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;

// never try to manually edit any of the portion tagged with a preceding
// ==Auto-Generated== label and a following ==Auto-Generated End== label
// unless you really know what you are doing

namespace PnpbDtm.DeviceModel.Structure
{
//==Auto-Generated-Section-Begin==
    //##CLASS-METADATA-BEGIN##
public class TopologySession : ProfinetOnlineSessionBase
    //##CLASS-METADATA-END##
//==Auto-Generated-Section-End==
{
//==Auto-Generated-Section-Begin==
    //##CLASS-CONSTANT-BEGIN##
    //##CLASS-CONSTANT-END##
//==Auto-Generated-Section-End==

//==Auto-Generated-Section-Begin==
    //##DATAMODEL-BEGIN##
public Dap Dap;
/// <summary>
/// TopologyGuiPort sets this container up with services and Dap.Diagnosis, and keeps its connection
/// handle current.
/// </summary>
public TopologyManagementOnlineContainer TopologyManagement;
/// <summary>
/// The value is forwarded from DeviceTypeInformation.DeviceName and has no constraints; "Device ID"
/// is the label text.
/// </summary>
[ConstantLabel("PnpbDtm.DeviceModel.Strings", "DeviceType.Label", "023f0e71-2e01-43c1-934b-df057a14c870", "Device ID", "n.a.")]
[NoConstraints()]
[Dependency(typeof(VariantValueForwarder), "DeviceTypeInformation.DeviceName")]
public StringDataObject DeviceType;
    //##DATAMODEL-END##
//==Auto-Generated-Section-End==

}

}
