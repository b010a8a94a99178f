/*
 * Carries the data for setting up a port bound to a Windows Forms control: the control, a provider
 * module name, and a remoting channel URI. PortInitializationData is the abstract base for such
 * parameter sets. Its protected constructor lets only derived classes create instances.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
namespace BrinoLin.Services.Infrastructure.Base.ServiceProvider
{
  [Serializable()]
  public abstract class PortInitializationData : CustomHashDataServiceParameterBase
  {
    protected PortInitializationData()
    { }
  }

  [Serializable()]
  public class ControlPortInitializationData : PortInitializationData
  {
    public readonly Control Control;
    public readonly string RemotingChannelUri;
    public readonly string ProviderModuleName;

    /// <summary>
    /// Constructor for the physical layer port initialization
    /// </summary>
    public ControlPortInitializationData(Control control, string providerModuleName, string remotingChanelUri)
    {
      // The control and the module name are required, and the name must not be empty. The URI is
      // not checked and may be null.
      DbC.RequireParameterNotNull(this, control);
      DbC.RequireParameterNotNull(this, providerModuleName);
      DbC.Require(this, providerModuleName != string.Empty, "Parameter cannot be empty.");
      
      Control = control;
      RemotingChannelUri = remotingChanelUri;
      ProviderModuleName = providerModuleName;
    }

    /// <summary>
    /// Only the URI and module name go into the hash data. The Control is left out, so two
    /// instances that differ only in their control give the same hash fields.
    /// </summary>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
      customHashFields.Add(RemotingChannelUri);
      customHashFields.Add(ProviderModuleName);
    }
  }
}
