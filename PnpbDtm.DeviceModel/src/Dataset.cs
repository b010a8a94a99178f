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

namespace PnpbDtm.DeviceModel
{
/// <summary>
/// Dataset
/// </summary>
public class Dataset: DataObjectContainerDatasetBase
{
#region Private Field Declarations
#endregion // Private Field Declarations

#region Constructors
/// <summary>
/// Initializes an instance of the <see cref="Dataset"/> class.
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
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// <MemberOf file="Generated/Constructor/Dataset_" name="Dataset_" kind="class"/>
/// </MetaDataRef>
public Dataset()	: base(new PnpbDtm.DeviceModel.Structure.SystemOfflineDeviceModel(), 0)
{
	// The following code was generated. Do not modify!
	//-# Rule Context.Meta("Dataset()", "End")
}

#endregion // Constructors

} // Dataset
} // PnpbDtm.DeviceModel
