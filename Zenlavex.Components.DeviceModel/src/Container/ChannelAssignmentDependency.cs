namespace Zenlavex.Components.DeviceModel.Container
{
  using BrinoLin.BasicDataTypes;
  using BrinoLin.Infrastructure.DesignByContract;
  using Zenlavex.Components.DeviceModel.DataObjects;
  using PrireLin.Frameworks.DataObjects;
  using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

  /// <summary>
  /// Builds the user parameter data of the channel assignment from its arguments:
  /// ProtectedByChannelAssignment, ModuleConfiguration, WATCHDOG, RETRY_LIMIT, NUM_MBP_SEGMENTS and
  /// DMA_OBSERVER_ENABLE (in this order). Octet 0 holds the flags (bit 0: parameters protected by
  /// the channel assignment, bit 1: ADM alarm observer, only with the ADM module), octet 1 the
  /// module; the PA bus modules add the PA master settings: watchdog mode, watchdog time in tenths
  /// of a second, retry limit and number of activated segments.
  /// </summary>
  class ChannelAssignmentDependency : ArgumentListeningDependencyBase
  {
    public override void PerformDbCChecks()
    {
      DbC.Require(this, this.Arguments.Length == 6, "ChannelAssignmentDependency requires six arguments");
    }

    public override void Calculate(object sender)
    {
      bool isProtected = ((BooleanDataObject)this.Arguments[0]).Value;
      EModuleConfiguration module = (EModuleConfiguration)((EnumerationDataObjectBase)this.Arguments[1]).Value;
      MbpMasterWatchdogRecord watchdog = (MbpMasterWatchdogRecord)this.Arguments[2];
      int retryLimit = ((EnumerationDataObjectBase)this.Arguments[3]).Value;
      int segments = ((EnumerationDataObjectBase)this.Arguments[4]).Value;
      bool observer = ((BooleanDataObject)this.Arguments[5]).Value;

      byte flags = (byte)(isProtected ? 0x01 : 0x00);
      if (module == EModuleConfiguration.PABusConfigurationDiag && observer)
        flags |= 0x02;

      byte[] userPrm;
      if (module == EModuleConfiguration.Default)
      {
        userPrm = new byte[] { flags, (byte)module };
      }
      else
      {
        userPrm = new byte[] { flags, (byte)module, (byte)watchdog.Mode.Value, (byte)(watchdog.Time.Value * 10), (byte)retryLimit, (byte)segments };
      }
      this.DataObject.VariantValue = new ByteArrayValue(userPrm, false);
    }
  }
}
