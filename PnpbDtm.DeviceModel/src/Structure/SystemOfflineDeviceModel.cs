using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

using System.Security.Cryptography;

using System.ComponentModel;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.BaseModules;
using System.Resources;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Profinet;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PnpbDtm.DeviceModel.Structure
{
/// <summary>
/// SystemOfflineDeviceModel
/// </summary>
///
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SystemOfflineDeviceModel.cs" name="SystemOfflineDeviceModel" kind="class"/>
/// </MetaDataRef>
[TreenodeCommContext("Area", "Device")]
public class SystemOfflineDeviceModel: ProfinetOfflineDeviceModelBase
{
#region Constructors
/// <summary>
/// Initializes an instance of the <see cref="SystemOfflineDeviceModel"/> class.
/// <para> FW Version: 3.00.00</para>
/// </summary>
/// <CustomizationInfo>
/// <para>Application.Software.CodeBehind: Only private fields,</para>
/// <para>DataObject.CodeBehind and Sequences.CodeBehind differ from the</para>
/// <para>non-codebehind. Make sure to merge fields in constructor.</para>
/// </CustomizationInfo>
///
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SystemOfflineDeviceModel.cs" name="SystemOfflineDeviceModel" kind="class"/>
/// </MetaDataRef>
public SystemOfflineDeviceModel()
{
	// The following code was generated. Do not modify!
	//-# Rule Context.Meta("SystemOfflineDeviceModel.Decorate()", "Start")
	//-# Rule Context.Meta("SystemOfflineDeviceModel.Decorate()", "End")
}

#endregion // Constructors

#region Data Object Declarations

/// <summary>
/// The meta information associated with &quot;SystemOfflineDeviceModel.TopologyChanged&quot;
/// </summary>
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SystemOfflineDeviceModel.cs" name="TopologyChanged" kind="field"/>
/// <MemberOf file="Generated/Structure/SystemOfflineDeviceModel.cs" name="SystemOfflineDeviceModel" kind="class"/>
/// </MetaDataRef>
[NoConstraints()]
public U32DataObject TopologyChanged;



#endregion // Data Object Declarations

} // SystemOfflineDeviceModel
} // PnpbDtm.DeviceModel.Structure
