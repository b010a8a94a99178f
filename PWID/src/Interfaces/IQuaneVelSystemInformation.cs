/*
 * Exposes read-only file system paths, registry path strings and three RegistryKey objects from
 * Microsoft.Win32. It declares no methods or events.
 */
using Microsoft.Win32;
using System;
namespace PWID.Interfaces
{
    public interface IQuaneVelSystemInformation : IQuaneVelDescriptor
    {
        # region Properties
        String Path { get; }
        String XSLTemplatePath { get; }
        String XMLTemplatePath { get; }
        String XMLSchemaPath { get; }
        String TemplatePath { get; }
        String CommonAppSettingsPath { get; }
        String LocalMachineRegistryPath { get; }
        String LocalMachineRegistryCorePath { get; }
        String CurrentUserRegistryPath { get; }
        RegistryKey KeyMain { get; }
        RegistryKey KeyAddins { get; }
        RegistryKey KeySettings { get; }
        #endregion Properties
    }
}
