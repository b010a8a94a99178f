/*
 * Keeps a raw slave bus parameter set and its ten-byte StandardPrm part in step for a channel
 * assignment container. Decorate subscribes to the tree's element events, seeds StandardPrm from
 * IdentNumber and builds SlaveBusParameterSet from the subclass's overrides. After that, a change
 * to SlaveBusParameterSet copies a range of its bytes back into StandardPrm. A change to any other
 * element except StandardPrm rebuilds SlaveBusParameterSet from StandardPrm and the overrides.
 */
using System;




using BrinoLin.BasicDataTypes;


using BrinoLin.Infrastructure.Exceptions;


using BrinoLin.Infrastructure.DesignByContract;



using PrireLin.DataTypes;



using PrireLin.Frameworks.DataObjects.Framework;




using BrinoLin.Services.Implementation.Clients;



















using PrireLin.Services.ProtocolSpecific.Obtanor;

using BrinoLin.Infrastructure.Logging;





namespace PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor

{
  public abstract class ObtanorChannelAssignmentContainerBase : DataObjectContainerBase

  {

    #region ChannelAssignment fields

    [NoConstraints]
    [Persistent]
    public BooleanDataObject ProtectedByChannelAssignment;

    [Persistent]
    [NoConstraints]
    internal ByteArrayDataObject StandardPrm;

    [ConstantHelp(
      "PrireLin.DataObjects.Strings", "SlaveBusParameterSet_Help", "0d08ce68-7d1c-45e6-8cb6-7a4580359406", "Raw value of slave bus parameter set (Obtanor experts can read this)",
      "Channel assignment parameter")]
    [ConstantLabel(
      "PrireLin.DataObjects.Strings", "SlaveBusParameterSet", "c58c83a6-e6fd-43ff-92a7-ad8f51afcabb", "Slave Bus Parameter Set",
      "Channel assignment parameter")]
    [NoConstraints]
    [DAWritable]

    public ByteArrayDataObject SlaveBusParameterSet;

    #endregion

    #region Constructor

    protected ObtanorChannelAssignmentContainerBase() { }

    #endregion

    #region DataObjectContainerBase Members

    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession)
    {
      // The handler is attached before StandardPrm is seeded; the seed must be ten bytes, because
      // CalculateSlaveBusParameterSet asserts that length.
      base.Decorate(name, forceInternal, initializationFinished, isSession);
      Treenode.TreeElementEvent += new DataObjectTreeElementEventDelegate(Treenode_TreeElementEvent);
      StandardPrm.InitialVariantValue = new ByteArrayValue(DefaultStandardPrm, false);
      CalculateSlaveBusParameterSet();
    }

    private void Treenode_TreeElementEvent(IAttribute sender, IPublishingReasons reason, object argument)
    {
      if (reason.ValueChanged)
      {
        if (sender == SlaveBusParameterSet) // update portions of StandardPrm data, when SlaveBusParameterSet changes
        {
          ByteArrayDataObject slaveBusParameterSetDataObject = sender as ByteArrayDataObject;
          // An empty parameter set leaves StandardPrm unchanged.
          if (slaveBusParameterSetDataObject.Length <= 0)
            return;
          // The bytes between indices 18 and 27 become the new StandardPrm; returning here keeps
          // this change from also rebuilding SlaveBusParameterSet.
          StandardPrm.VariantValue = (sender as ByteArrayDataObject).GetRange(18, 27);
          return;
        }
        // A change to StandardPrm triggers no rebuild, so copying bytes into it above does not
        // write SlaveBusParameterSet again.
        if (sender != StandardPrm)
          CalculateSlaveBusParameterSet();  // update SlaveBusParameterSet depending on StandardPrm and ConfigurationItem
      }
    }

    private void CalculateSlaveBusParameterSet()
    {
      DbC.Assert(this, 
        StandardPrm.Value.Length == 10, 
        "Only a StandardPrmLength of 10 is supported");
      // Here SlaveBusParameterSet names the type of that name; in the last line of this method it
      // names this class's field.
      SlaveBusParameterSet slaveBusParameterSet = new SlaveBusParameterSet();
      // The two flag bytes are cast to the type's nested enums, and the byte arrays are assigned
      // as they are.
      slaveBusParameterSet.Sl_Flag = (SlaveBusParameterSet.SlFlag)Sl_Flag;
      slaveBusParameterSet.Slave_Type = (SlaveBusParameterSet.SlaveType)Slave_Type;
      slaveBusParameterSet.Standard_Prm_Data = StandardPrm.Value;
      slaveBusParameterSet.User_Prm_Data = UserPrm;
      slaveBusParameterSet.Cfg_Data = CfgData;
      slaveBusParameterSet.Add_Tab = AddTab;
      slaveBusParameterSet.Slave_User_Data = SlaveUserData;
      SlaveBusParameterSet.Value = slaveBusParameterSet.GetBinaryData();
    }
    #endregion

    #region Abstract defaults

    /// <summary>
    /// Example: IdentNumber 4660 (0x1234) puts 0x12 in byte 4 and 0x34 in byte 5, high byte first;
    /// bytes 1 and 2 are 10, and every other byte is 0.
    /// </summary>
    protected byte[] DefaultStandardPrm
    {
      get
      {
        byte[] result = new byte[10];
        result[0] = 0;
        result[1] = 10;
        result[2] = 10;
        result[3] = 0;
        result[4] = (byte)(IdentNumber >> 8);
        result[5] = (byte)(IdentNumber & 255);
        result[6] = 0;
        result[7] = 0;
        result[8] = 0;
        result[9] = 0;
        return result;
      }
    }

    #endregion

    #region Abstract overwrites

    protected abstract byte[] CfgData { get; }

    protected abstract UInt16 IdentNumber { get; }

    /// <summary>
    /// The optional parts default to empty arrays and the two flag bytes default to 0, so a
    /// subclass only has to supply CfgData and IdentNumber.
    /// </summary>
    protected virtual byte[] UserPrm
    {
      get
      {
        return new byte[0];
      }
    }

    protected virtual byte[] AddTab
    {
      get
      {
        return new byte[0];
      }
    }

    protected virtual byte[] SlaveUserData
    {
      get
      {
        return new byte[0];
      }
    }

    protected virtual byte Sl_Flag
    {
      get
      {
        return (byte)0;
      }
    }

    protected virtual byte Slave_Type
    {
      get
      {
        return (byte)0;
      }
    }

    #endregion
  }
}
