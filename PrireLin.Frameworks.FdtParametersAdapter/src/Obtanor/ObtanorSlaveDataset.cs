/*
 * Holds a slave's persistent data and keeps its binary slave bus parameter set in step with
 * parameters supplied by overridable properties. ObtanorSlaveDataset regenerates the binary set
 * after decoration and whenever UpdateSlaveBusParameterSet is called, writing and notifying the
 * main port only when the bytes differ. ObtanorDeviceSlotBase holds the per-slot tag, plugged
 * module and protection flag, plus the list of ProcessChannel objects that the channel adapter
 * searches. ProcessChannel derives a channel's identifier, tag, direction and I/O offset from its
 * slot and function block field, and parses the slot number back out of identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using static PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorTypes.PAFunctionBlock;
using static PrireLin.Services.ProtocolSpecific.Obtanor.ObtanorTypes;
using No211SlaveSettings = PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor.SlaveBusParameterSet;

namespace PrireLin.Frameworks.FdtParametersAdapter.Obtanor
{
  /// <summary>
  /// Persistent base data of a Obtanor slave: tag, bus address and the binary slave bus parameter
  /// set, rebuilt from the overridable parameter properties below.
  /// </summary>
  public abstract class ObtanorSlaveDataset : BasicDataObjectContainerBase
  {
    #region Fields

    #region ModuleConfigurationDefinition

    /// <summary>
    /// Null until Initialize is called; while it is null, UpdateSlaveBusParameterSet only changes
    /// the stored value and sends no device model notification.
    /// </summary>
    private StaticMainPortBase _mainPort;

    #endregion

    [Persistent]
    public StringDataObject Tag;

    [Persistent, U8Default(1)]
    public U8DataObject Address;

    [Persistent]
    public ByteArrayDataObject SlaveBusParameterSet;

    #endregion
    
    #region Methods
    #region ModuleConfigurationDefinition implementation

    public virtual void Initialize(StaticMainPortBase mainPort)
    {
      DbC.RequireParameterNotNull(this, mainPort);
      _mainPort = mainPort;
    }

    #endregion

    public override void DecorationFinished()
    {
      base.DecorationFinished();
      const bool initial = true;
      // Passing initial forces the generated standard parameter bytes, replacing any standard
      // parameter bytes that were loaded.
      UpdateSlaveBusParameterSet(initial);
     }

    #endregion

    #region Helper
    protected void UpdateSlaveBusParameterSet(bool initial = false)
    {
      // Parses the stored set; cs is used only to keep its standard parameter bytes on non-initial
      // updates.
      No211SlaveSettings cs = No211SlaveSettings.FromBinaryData(SlaveBusParameterSet.Value);
      // A null stored value is treated as an empty array, so the length comparison below works and
      // any non-empty generated set counts as a change.
      byte[] oldSetting = SlaveBusParameterSet.Value ?? new byte[0];

      var settings = new No211SlaveSettings();
      // Ignore Response-Delay and Baudrate from configuration settings
      settings.Sl_Flag = Sl_Flag;
      settings.Slave_Type = Slave_Type;
      // On the initial pass, or when parsing yields null, the generated StandardPrm is used; later
      // passes keep the stored standard parameter bytes while every other part follows the current
      // property values.
      settings.Standard_Prm_Data = (initial || cs == null) ? StandardPrm : cs.Standard_Prm_Data;
      settings.User_Prm_Data = UserPrm;
      settings.Cfg_Data = CfgData;
      settings.Add_Tab = AddTab;
      settings.Slave_User_Data = SlaveUserData;

      byte[] newSetting = settings.GetBinaryData();
      // Byte-wise comparison: equal length and equal content mean no write and no notification.
      bool mustUpdate = newSetting.Length != oldSetting.Length;
      if (!mustUpdate)
      {
        for (int i = 0; i < newSetting.Length; i++)
        {
          if (newSetting[i] != oldSetting[i])
          {
            mustUpdate = true;
            break;
          }
        }
      }
      if (mustUpdate)
      {
        SlaveBusParameterSet.Value = newSetting;
        // transactional data, mark it finished to notify observers.
        ToplevelTreenode.TransactionFinished();
        // Hands the changed data object to the main port's UpdateDeviceModel, which runs the
        // device model update sequence.
        if (_mainPort != null)
          _mainPort.UpdateDeviceModel(SlaveBusParameterSet);
      }
    }

    #region Parameter Generation
    #region properties with overridable default value
    protected virtual byte WatchdogFactor1
    {
      get { return 10; }
    }

    protected virtual byte WatchdogFactor2
    {
      get { return 10; }
    }
    #endregion
    #region virtual properties
    protected abstract UInt16 IdentNumber { get; }
    protected virtual byte[] StandardPrm
    {
      get
      {
        byte[] Std_Prm;
        // Ten bytes: watchdog factors at indexes 1 and 2, the IdentNumber high byte at 4 and low
        // byte at 5, and zero elsewhere. For example, IdentNumber 0x1234 with the default factors
        // gives 00 0A 0A 00 12 34 00 00 00 00.
        Std_Prm = new byte[7 + 3] { 0x00, WatchdogFactor1, WatchdogFactor2, 0x00, (byte)(IdentNumber >> 8), (byte)(IdentNumber & 0xff), 0x00, 0x00, 0x00, 0x00 };
        
        return Std_Prm;
      }
    }

    /// <summary>
    /// The user, config, add-tab and slave user parts default to empty arrays, so unless overridden
    /// they add nothing to the generated set.
    /// </summary>
    protected virtual byte[] UserPrm
    {
      get
      {
        byte[] user_prm;
        user_prm = new byte[0];

        return user_prm;
      }
    }

    protected virtual byte[] CfgData
    {
      get
      {
        byte[] cfg_data;
        cfg_data = new byte[0];

        return cfg_data;
      }
    }

    protected virtual byte[] AddTab
    {
      get
      {
        byte[] add_tab;
        add_tab = new byte[0];

        return add_tab;
      }
    }

    protected virtual byte[] SlaveUserData
    {
      get
      {
        byte[] slave_user_data;
        slave_user_data = new byte[0];

        return slave_user_data;
      }
    }

    protected virtual No211SlaveSettings.SlFlag Sl_Flag
    {
      get { return No211SlaveSettings.SlFlag.NO_OUTPUT; }
        
    }

    protected virtual No211SlaveSettings.SlaveType Slave_Type
    {
      get
      {
        return No211SlaveSettings.SlaveType.UNKNOWN;
      }
    }
    #endregion
    #endregion
    #endregion
  }
  
  public abstract class ObtanorDeviceSlotBase : BasicDataObjectContainerBase
  {
    [Persistent]
    public StringDataObject Tag;

    [Persistent]
    public I32DataObject PluggedModule;

    /// <summary>
    /// Not persistent; the channel adapter's set path keeps it true whenever any channel in this
    /// slot is protected.
    /// </summary>
    public BooleanDataObject ProtectedByChannelAssignment;

    /// <summary>
    /// Starts as the empty block rather than null.
    /// </summary>
    internal PAFunctionBlock AssignedFunctionBlock = PAFunctionBlock.Empty.EmptyBlock;
    /// <summary>
    /// The channel adapter finds a channel by taking the slot number from its identifier and
    /// searching only the list of the slot at that one-based position.
    /// </summary>
    internal readonly List<ProcessChannel> ProcessChannels = new List<ProcessChannel>();
    
    protected internal abstract UInt32 FunctionBlock2GsdModuleReference(PAFunctionBlock functionBlock);

    /// <summary>
    /// By default there are no custom blocks, and null is returned for every id.
    /// </summary>
    protected internal virtual PAFunctionBlock GetCustomFunctionBlock(UInt32 functionBlockID)
    {
      return null;
    }
  }
  
  internal class ProcessChannel
  {
    public readonly int Slot;
    public readonly string Identifier;
    public readonly string Tag;
    public readonly bool IsInput;
    public readonly int IoDataOffset;
    
    public readonly PAFunctionBlock AssignedFunctionBlock;
    public readonly PAFunctionBlock.FunctionBlockField AssignedFunctionBlockField;

    public bool ProtectedByChannelAssignment;

    public ProcessChannel(int slotNumber, string slotTag, PAFunctionBlock assignedFunctionBlock, PAFunctionBlock.FunctionBlockField assignedFunctionBlockField, int functionBlockIoDataOffset)
    {
      Slot = slotNumber;
      AssignedFunctionBlock = assignedFunctionBlock;
      AssignedFunctionBlockField = assignedFunctionBlockField;
      // For example, slot 3 with field OUT gives "SL03_OUT", which GetSlotNumberFromIdentifer
      // parses back to 3.
      Identifier = String.Format("SL{0:00}_{1}", slotNumber, AssignedFunctionBlockField.Name);
      // The channel counts as input when the field is part of the block's input data, and as
      // output otherwise.
      IsInput = AssignedFunctionBlock.InputData.Fields.Contains(AssignedFunctionBlockField);
      // The passed function block offset plus the field's own offset inside the block.
      IoDataOffset = functionBlockIoDataOffset + AssignedFunctionBlockField.Offset;
      ProtectedByChannelAssignment = false;
      // Slot tag T1 with field OUT gives "T1.OUT"; a null or empty slot tag gives just "OUT".
      Tag = slotTag ?? "";
      if (Tag.Length > 0)
        Tag += ".";
      Tag += AssignedFunctionBlockField.Name;
    }

    public int IoDataLength
    {
      get { return AssignedFunctionBlockField.Length; }
    }

    /// <summary>
    /// Anchored at the start; it accepts any number of digits after SL and requires the underscore.
    /// </summary>
    private readonly static System.Text.RegularExpressions.Regex SlotNumberFromIdentiferRegex = new System.Text.RegularExpressions.Regex(@"^SL(?<SlotId>\d+)_");

    public static int GetSlotNumberFromIdentifer(string identifier)
    {
      var match = SlotNumberFromIdentiferRegex.Match(identifier);
      int slotId;
      // Returns -1 when the pattern fails or the digits overflow Int32; the adapter treats
      // anything outside 1 to the slot count as unknown.
      if (match.Success && Int32.TryParse(match.Groups["SlotId"].Value, out slotId))
        return slotId;
      return -1;
    }
  }

  internal class DeviceTypeInformation
  {
    public string DeviceName;
    public string DeviceVendor;
    public string DeviceVersion;
    public string DeviceDate;
  }
}
