using System;

namespace PrireLin.Services.Application.Licensing.LicensingService
{
	/// <summary>
	/// Describes a license activation key.
	/// </summary>
	public interface IKeyDescriptor
	{
    /// <summary>
    /// Returns the license descriptor value of this key.
    /// </summary>
    /// <remarks>Returns 0 if and only if <see cref="RawKey" /> equals string.Empty() or
    /// <see cref="IsValid" /> equals <c>false</c>.</remarks>
    int LicenseDescriptor { get; }

    /// <summary>
    /// Returns the DTM functionality version supported by the key.
    /// </summary>
    /// <remarks>Returns 0 if and only if <see cref="RawKey" /> equals string.Empty() or
    /// <see cref="IsValid" /> equals <c>false</c>.</remarks>
    int DTMVersion { get; }

    /// <summary>
    /// Indicates if the functionality is limited to a specific time period.
    /// </summary>
    /// <remarks>Returns <c>false</c> if and only if <see cref="RawKey" /> equals string.Empty() or
    /// <see cref="IsValid" /> equals <c>false</c>.</remarks>
    bool IsTimeLimited { get; }

    /// <summary>
    /// Returns last day of the time period the license is valid for.
    /// </summary>
    /// <remarks>
    /// If <see cref="IsTimeLimited" /> equals <c>false</c>, the evaluation of the method is a
    /// programing error in the client.<BR/><BR/>
    /// Returns DateTime.MinValue if and only if <see cref="RawKey" /> equals string.Empty() or
    /// <see cref="IsValid" /> equals <c>false</c>.</remarks>
    DateTime EndDate { get; }

    /// <summary>
    /// Indicates if the functionality is limited to a specific device.
    /// </summary>
    bool IsDeviceSerialAvailable { get; }

    /// <summary>
    /// The device serial for which the DeviceActivationKey is signed for.
    /// </summary>
    /// <remarks>If and only if <see cref="IsDeviceSerialAvailable" /> equals <c>true</c>. Otherwise the
    /// evaluation of the method is a programing error in the client.</remarks>
    string DeviceSerial { get; }

    /// <summary>
    /// Indicates if a license has successfully been activated with a key.
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Indicates if the license is enabled. Time limited licenses get automatically disabled
    /// after their end date expired.
    /// </summary>
    bool IsActive { get; }

    /// <summary>
    /// Returns the raw key string.
    /// </summary>
    /// <remarks>If and only if <see cref="IsValid" /> equals <c>false</c>, this method will return 
    /// <see cref="string.Empty" />.</remarks>
    string RawKey { get; }

    /// <summary>
    /// Returns a string containing all relevant information about the key with some internal
    /// prefixes and without signatures.
    /// </summary>
    /// <remarks>If and only if <see cref="IsValid" /> equals <c>false</c>, this method will return 
    /// <see cref="string.Empty" />.</remarks>
    string RawKeyData { get; }

    /// <summary>
    /// Indicates that this key was delivered as OEM license for a device type.
    /// </summary>
    bool IsDeviceBundled { get; }
	}
}
