/*
 * Channel kinds; Unknown is 0, so an unset DtmChannelType field reads as Unknown.
 */
namespace BrinoLin.Services.Extension.Fdt.Topology {
  public enum DtmChannelType {
    Unknown = 0,
    Process = 1,
    Communication = 2,
    CommunicationWithFdt121Scanning = 3,
    CommunicationWithFdt121ScanningAndTopology = 4
  }
}
