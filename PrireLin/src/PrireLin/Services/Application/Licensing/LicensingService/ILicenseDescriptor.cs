using System;

namespace PrireLin.Services.Application.Licensing.LicensingService
{
  /// <summary>
  /// There is a license descriptor object describing each license. Key descriptors and license
  /// descriptors can be queried separately.
  /// </summary>
  public interface ILicenseDescriptor
  {
    /// <summary>
    /// Identifies the license this key applies to.
    /// </summary>
    string Identifier { get; }

    /// <summary>
    /// Returns the short a license name which will usually be displayed in GUI's.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Returns the priority of a license to decide which license will be activated if multiple
    /// licenses are valid.
    /// </summary>
    int Priority { get; }

    /// <summary>
    /// Returns the day upon expiry.
    /// </summary>
    DateTime EndDate { get; }

    /// <summary>
    /// Indicates if the license is time limited.
    /// </summary>
    bool IsTimeLimited { get; }

    /// <summary>
    /// Indicates if the license is valid.
    /// </summary>
    bool IsEnabled { get; }

    /// <summary>
    /// Indicates if it is supposed to be used for licensing operations/activation of functionality.
    /// for certain functionality.
    /// </summary>
    bool IsActive { get; }

    /// <summary>
    /// Indicates if this license applies to a device type.
    /// </summary>
    bool IsDeviceBundled { get; }

    /// <summary>
    /// Returns all the key descriptors of the valid license keys delivering the license.
    /// </summary>
    IKeyDescriptor[] AssociatedKeys { get; }

    /// <summary>
    /// Indicates if the given operation is supported by this license.
    /// </summary>
    bool IsOperationSupported( string operation );

    /// <summary>
    /// Returns all the key descriptors of the valid license keys belonging to the previous license format.
    /// </summary>

    IKeyDescriptor[] AssociatedPrevVersionKeys { get; }

  }
}
