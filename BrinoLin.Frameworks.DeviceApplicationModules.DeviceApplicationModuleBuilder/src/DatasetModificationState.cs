/*
 * Two-valued dataset flag; every other member is an alias equal to one of the two.
 */
namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder {
  public enum DatasetModificationState {
    modified,
    unmodified,
    // the names the modules use
    Dirty = modified,
    Modified = modified,
    DatasetModified = modified,
    Unmodified = unmodified,
    DatasetNotModified = unmodified
  };
}
