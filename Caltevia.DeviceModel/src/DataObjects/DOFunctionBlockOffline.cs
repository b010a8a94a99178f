using System.Collections.Generic;

using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects.Filters;
using EnumerationList = PrireLin.Frameworks.DataObjects.EnumerationListAttributeDataObject;

namespace Caltevia.DeviceModel.DataObjects
{
  /// <summary>
  /// Represents a discrete output function block (offline part)
  /// </summary>
  [TreenodeCommContext("Area", "DOFunctionBlock")]
  public class DOFunctionBlockOffline : DataObjectContainerBase
  {
    #region CyclicData_3500

    /// <summary>
    /// BATCH with PB specific extensions
    /// </summary>
    public CalteviaFctBlockStdParameters StdBlockParameters;

    #endregion CyclicData_3500


    #region AcyclicData_530X

    /// <summary>
    /// FB parameters: BATCH
    /// </summary>
    [DeviceParameterWritable]
    public Caltevia_DS_67_DataRecord BATCH;

    /// <summary>
    /// Inverted output block value
    /// </summary>
    [
      ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.INVERT.Label", "", "Invert Out", "."),
      ConstantHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.INVERT.Help", "", "Indicates whether the output value is logically inverted.", "."),
      NoConstraints,
      DeviceParameterWritable,
      ConstantDeviceFilter(typeof(U8ToBoolean)),
      DAWritable,
      ApplicableIfArgumentsAndParametersAnyEqual(EConstraintDependencyUsage.Both, "^.PhysicalBlock.CALTEVIA_MODE", "^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 0, 0),
      ApplicablePropagationInhibited,
      Persistent
    ]
    public BooleanDataObject INVERT;

    /// <summary>
    /// Fail-safe time
    /// </summary>    
    [
      DeviceParameterWritable, 
      DAWritable, 
      ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_TIME.Label", "", "Fail-safe time", "."), 
      ConstantHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_TIME.Help", "", "Fail-safe time", "."),
      ConstantFloatMin(0),
      ConstantFloatMax(2592000), 
      ConstantFloatDefault(0),
      NoConstraints, 
      ConstantUnit(PrireLin.Services.Units.UnitEnum.Second),
      Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both),
      Persistent
    ]
    public FloatDataObject FSAFE_TIME;

    /// <summary>
    /// Switches between ASB and Set Default Value
    /// </summary>
    [
      DeviceParameterWritable, 
      DAWritable, 
      DynamicEnumerationDefault(2), 
      ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_TYPE.Label", "", "Fail-safe behavior", "."), 
      ConstantHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_TYPE.Help", "", "Defines reaction of the device, if a fault is detected.", "."),
      NoConstraints,
      DynamicEnumerationEnum(typeof(EFsafeTypeXOFB), typeof(EFsafeTypeXOFBOverride)),
      AttributeDependency("EnumerationList", typeof(FailSafeTypeEnumDependency), "^.PhysicalBlock.CALTEVIA_MODE"),
      ConstantDeviceFilter(typeof(U8ToI32)),
      ApplicableIfArgumentsAndParametersAnyUnequal(EConstraintDependencyUsage.Both, "^.PhysicalBlock.CALTEVIA_MODE", "^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 2),
      ApplicablePropagationInhibited,
      Persistent
    ]    
    public NonExtendableEnumerationDataObject FSAFE_TYPE;

    /// <summary>
    /// Default value for the OUT parameter, if the fail-safe type is fail-safe value (not for CALTEVIA-P)
    /// </summary>    
    [
      DeviceParameterWritable, 
      DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "FSAFE_TYPE", 0), 
      ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_VAL_D.Label", "", "Fail-safe value", "."), 
      ConstantHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_VAL_D.Help", "", "Default value for the OUT parameter, if the fail-safe type is fail-safe value.", "."),      
      NoConstraints,      
      ApplicableIfArgumentsAndParametersAnyEqual(EConstraintDependencyUsage.Both, "^.PhysicalBlock.CALTEVIA_MODE", "^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 0, 0), 
      ApplicablePropagationInhibited,      
      Persistent
      ]
    public U8DataObject FSAFE_VAL_D;

    
    /// <summary>
    /// Default value for the OUT parameter, if the fail-safe type is fail-safe value (only CALTEVIA-P)
    /// </summary>    
    [
      DeviceParameterWritable, 
      DAWritableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "FSAFE_TYPE", 0),
      ConstantLabel("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_VAL.Label", "", "Fail-safe value", "."), 
      ConstantHelp("Caltevia.DeviceModel.Strings", "DOFunctionBlock.FSAFE_VAL.Help", "", "Default value for the OUT parameter, if the fail-safe type is fail-safe value.", "."), 
      NoConstraints,      
      Constraint(typeof(MinMaxConstraintIfModified), EConstraintDependencyUsage.Both),
      ConstantFloatMin(0),
      ConstantFloatDefault(0),
      ApplicableIfArgumentsAndParametersEqual(EConstraintDependencyUsage.Both, "^.PhysicalBlock.CALTEVIA_MODE", "^[i].VCTransducerBlock[i].SENSOR_BI_MODE", 1, 1),
      ApplicablePropagationInhibited,      
      Persistent
    ]
    public FloatDataObject FSAFE_VAL;

    #endregion AcyclicData_530X

    #region Session

    /// <summary>
    /// As the block tag needs to be restored, when an element is deleted, we use this session object for calculated proper DioChannel names
    /// </summary>
    [
      SessionOnlyDataObject,
      Dependency(typeof(TaggedChannelNameDependency), "StdBlockParameters.TAG_DESC", "^.PhysicalBlock.CALTEVIA_MODE"),
      NoConstraints,
      NoRevert
    ]
    public LocalizedStringDataObject TaggedChannelName;

    #endregion Session

    /// <summary>
    /// Subclasses override this to tell the online part of the block apart from the offline part.
    /// Initialize reads it to decide whether the permitted-modes dependency is added.
    /// </summary>
    protected virtual bool IsOnline
    {
      get
      {
        return false;
      }
		}

    /// <summary>
    /// Runs the base initialization first and then wires up the rules that depend on other blocks
    /// of the device.
    /// </summary>
    public override void Initialize(System.Collections.IDictionary initData)
    {
      base.Initialize(initData);

      // IsOnline is false here, so the offline block always adds the dependency. A subclass that
      // overrides IsOnline to return true does not.
      if (!IsOnline)
      {
        // The dependency is registered only after base.Initialize, because Treenode and
        // StdBlockParameters must already be set up for the lookup of "^.PhysicalBlock.CALTEVIA_MODE"
        // to work. Online subclasses skip this step, so their permitted modes are not recalculated
        // from the CALTEVIA mode.
        StdBlockParameters.MODE_BLK.Permitted.AddDependency(new PermittedModesDependency(), Treenode.FindDataObject("^.PhysicalBlock.CALTEVIA_MODE"));        
      }
    }

    /// <summary>
    /// Adapts the permitted modes of the function block depending on the CALTEVIA mode
    /// </summary>
    public class PermittedModesDependency : ArgumentListeningDependencyBase<GenericNonExtendableBitEnumerationDataObject<EBlockMode>, NonExtendableEnumerationDataObject>
    {
      /// <summary>
      /// Indicates whether the affected data object can be recalculated currently
      /// </summary>
      /// <returns>True if the data object can be recalculated, false otherwise</returns>
      public override bool Calculatable()
      {
        // There is no precondition, so the permitted modes are recalculated whenever CALTEVIA_MODE
        // changes.
        return true;
      }

      /// <summary>
      /// Performs the calculation of the dependency
      /// </summary>
      /// <param name="sender">Reference to the observed object about to calculate</param>
      public override void Calculate(object sender)
      {
        // Only the values 0 and 1 are expected here, so a third mode must get its own branch in
        // this method and in FailSafeTypeEnumDependency.
        if (Argument1.Value == 1)
        {
          // Argument1 is the physical block's CALTEVIA_MODE. Mode 1 gets permitted-mode set 152 and
          // mode 0 gets set 154; any other value stops in DbC.Fail and leaves the permitted modes
          // as they were.
          TargetObject.Value = (EBlockMode)152;
        }
        else if (Argument1.Value == 0)
        {
          TargetObject.Value = (EBlockMode)154;
        }
        else
        {
          DbC.Fail(this, "Unknown CALTEVIA mode!");
        }
      }
    }

    /// <summary>
    /// Adaptst the enumeration list for the fail safe type depending on the connected sensor.
    /// </summary>
    public class FailSafeTypeEnumDependency : ArgumentListeningDependencyBase<EnumerationList, NonExtendableEnumerationDataObject>
    {
      /// <summary>
      /// Indicates whether the affected data object can be recalculated currently
      /// </summary>
      /// <returns>True if the data object can be recalculated, false otherwise</returns>
      public override bool Calculatable()
      {
        // There is no precondition, so the enumeration list is rebuilt on every change of
        // CALTEVIA_MODE.
        return true;
      }

      /// <summary>
      /// Performs the calculation of the dependency
      /// </summary>
      /// <param name="sender">Reference to the observed object about to calculate</param>
      public override void Calculate(object sender)
      {
        // The fail-safe type list follows CALTEVIA_MODE. Mode 1 offers only the EFsafeTypeXIFB choices,
        // mode 0 offers the EFsafeTypeXOFB choices with their override. Any other value fails the
        // contract and leaves the list as it was.
        if (Argument1.Value == 1)
        {
          TargetObject.Value = PrireLin.Infrastructure.Helper.EnumListGenerator.CreateEnumerationList(typeof(EFsafeTypeXIFB));
        }
        else if (Argument1.Value == 0)
        {
          TargetObject.Value = PrireLin.Infrastructure.Helper.EnumListGenerator.CreateEnumerationList(typeof(EFsafeTypeXOFB), typeof(EFsafeTypeXOFBOverride));
        }
        else
          DbC.Fail(this, "Unknown CALTEVIA mode!");
      }
    }
}
}
