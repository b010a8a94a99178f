using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.DataTypes;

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
/// SystemOnlineSession
/// </summary>
///
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// </MetaDataRef>
[TreenodeCommContext("Area", "Device")]
public class SystemOnlineSession: ProfinetOnlineSessionBase
{
#region Constructors
/// <summary>
/// Initializes an instance of the <see cref="SystemOnlineSession"/> class.
/// <para> FW Version: 3.00.00</para>
/// </summary>
/// <CustomizationInfo>
/// <para>Application.Software.CodeBehind: Only private fields,</para>
/// <para>DataObject.CodeBehind and Sequences.CodeBehind differ from the</para>
/// <para>non-codebehind. Make sure to merge fields in constructor.</para>
/// </CustomizationInfo>
///
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// </MetaDataRef>
//-# Rule Context.Meta("SystemOnlineSession.Decorate()", "PnpbDtm.DeviceModel.DatasetSub")
public SystemOnlineSession()
{
	//-# Rule Context.Meta("SystemOnlineSession.Decorate()", "Start")
	//-# Rule Context.Meta("SystemOnlineSession.Decorate()", "End")
}
#endregion // Constructors

#region Overridden methods
//-# Rule Context.Meta("Decorate.Method", "PnpbDtm.DeviceModel.DatasetSub")
public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
{
	// The following code was generated. Do not modify!
	base.Decorate(name, forceInternal, initializationFinished, isSession);
	//-# Rule Context.Meta("SystemOnlineSession.Decorate()", "SuperClass")
	//-# Rule Context.Meta("SystemOnlineSession.Decorate()", "Start")
	for (int i = 0;i < Fap.Length;i++)
		Fap[i].Treenode.SetContext("ProfinetSlot", (UInt16)(i + 1));
	//-# Rule Context.Meta("SystemOnlineSession.Decorate()", "End")
}

#endregion // overridden methods

#region Data Object Declarations

/// <summary>
/// The meta information associated with &quot;SystemOnlineSession.Dap&quot;
/// </summary>
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="Dap" kind="field"/>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// </MetaDataRef>
public Dap Dap;

/// <summary>
/// The meta information associated with &quot;SystemOnlineSession.Fap&quot;
/// </summary>
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="Fap" kind="field"/>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// </MetaDataRef>
[DataObjectContainerArray(4)]
public Fap[] Fap;

/// <summary>
/// The meta information associated with &quot;SystemOnlineSession.DeviceType&quot;
/// </summary>
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="DeviceType" kind="field"/>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// </MetaDataRef>
[ConstantLabel("PnpbDtm.DeviceModel.Strings", "DeviceType.Label", "dd8873e5-8c82-4834-9221-def2d7663a10", "Device ID", "n.a.")]
[NoConstraints()]
[Dependency(typeof(VariantValueForwarder), "DeviceTypeInformation.DeviceName")]
public StringDataObject DeviceType;

/// <summary>
/// The meta information associated with &quot;SystemOnlineSession.OverallStatus&quot;
/// </summary>
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="OverallStatus" kind="field"/>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// </MetaDataRef>
[ConstantLabel("PnpbDtm.DeviceModel.Strings", "OverallStatus.Label", "682ba708-b477-4226-9148-ceeb4129924b", "Overall status", "DAP parameter")]
[ConstantHelp("PnpbDtm.DeviceModel.Strings", "OverallStatus.Help", "ae7c1c17-0cd5-48d0-9f90-c9cbcdc5bbbc", "Summarized system and channel diagnosis status", "DAP parameter")]
[NoConstraints()]
[VirtualDeviceParameter()]
[Dependency(typeof(SystemOnlineSession.OverallStatusDependency), "Dap.SummaryStatus", "Fap[0].SummaryStatus", "Fap[1].SummaryStatus", "Fap[2].SummaryStatus", "Fap[3].SummaryStatus")]
public GenericNonExtendableEnumerationDataObject<ENamurStatus> OverallStatus;


#endregion // Data Object Declarations

#region Dependencies
/// <MetaDataRef>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="OverallStatusDependency" kind="class"/>
/// <MemberOf file="Generated/Structure/SessionChild.cs" name="SystemOnlineSession" kind="class"/>
/// </MetaDataRef>
class OverallStatusDependency: ArgumentListeningDependencyBase
{
  //-# Rule Context.Meta("OverallStatusDependency", "PnpbDtm.DeviceModel.SystemOnlineSession.OverallStatusStruct")
  //-# Rule Context.Meta("OverallStatusDependency", "End")

  public override void PerformDbCChecks()
  {
  }

  /// <summary>
  /// Takes the worst status of the DAP and the four FAP summary statuses, in the order they are
  /// listed in the Dependency attribute on OverallStatus. The result is flagged synchronized only
  /// when every argument is synchronized.
  /// </summary>
  public override void Calculate(Object sender)
  {
    // Starts at true so that the &= chain stays true until an argument reports that its source is
    // not synchronized.
    Boolean isSynchronized = true;

    // Ok is the starting floor, so the result is Ok when every argument is Ok. The
    // comparison relies on ENamurStatus values growing with severity.
    ENamurStatus calcStatus = ENamurStatus.Ok;
    foreach (IAttribute iAttribute in Arguments)
    {
        // Every argument must be an ENamurStatus enumeration data object; any other attribute type
        // makes this cast throw InvalidCastException.
        GenericNonExtendableEnumerationDataObject<ENamurStatus> argument = (GenericNonExtendableEnumerationDataObject<ENamurStatus>)iAttribute;
        isSynchronized &= argument.IsSourceSynchronized;

        // Keeps the highest enum value seen. For example, DAP Good, FAP1 MaintenanceRequired and
        // FAP3 Fail give whichever of these has the largest numeric value.
        if (argument.Value > calcStatus)
            calcStatus = argument.Value;
    }

    ((GenericNonExtendableEnumerationDataObject<ENamurStatus>)DataObject).Value = calcStatus;

    ((IDataObjectStateWritable)DataObject).IsSourceSynchronized = isSynchronized;
  }
}

#endregion
} // SystemOnlineSession
} // PnpbDtm.DeviceModel.Structure
