/*
 * Builds a name by joining a DTM reference's system tag, the fixed text FdtHost and a module name
 * with dots. The runtime information comes either from the instance or from a caller.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types {
  public sealed class HostSequenceDomainName {
    private readonly HostRuntimeInformation _hostRuntimeInformation;

    public HostSequenceDomainName(HostRuntimeInformation hostRuntimeInformation) {
      this._hostRuntimeInformation = hostRuntimeInformation;
    }

    public string GetName(string moduleName) {
      return HostSequenceDomainName.GetName(this._hostRuntimeInformation, moduleName);
    }

    public static string GetName(
      HostRuntimeInformation hostRuntimeInformation,
      string moduleName) {
      // For example, tag Tag1 and module Comm give Tag1.FdtHost.Comm.
      return hostRuntimeInformation.DtmReference.SystemTag + ".FdtHost." + moduleName;
    }
  }
}
