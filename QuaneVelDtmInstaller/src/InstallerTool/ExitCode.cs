/*
 * Maps outcomes to process exit codes: zero for success, small negative numbers for each failure
 * kind, and -100 for anything unrecognised. Main returns the argument-check codes directly, while
 * GetExitCode translates the ErrorCode carried by a DtmInstallerException into the matching code.
 */
using InstallerTool.Core;

namespace InstallerTool
{
    internal class ExitCode
    {
        public static int Ok = 0;
        
        /// <summary>
        /// Codes -1 and -2 are returned by Main before any install runs; GetExitCode never produces
        /// them.
        /// </summary>
        public static int NotArguments = -1;

        public static int DtmPackageFileOrFolderNotProvided = -2;

        public static int DtmPackageFileOrFolderNotExists = -3;

        public static int FolderNotContainDtmPackage = -4;

        public static int FailedToCreateFdt3DtmPath = -5;

        public static int CanNotDetermineDeploymentPath = -6;

        public static int PackageAlreadyExists = -7;

        public static int FailedToCreateDtmDeploymentPath = -8;

        public static int CanNotLocatePackageManifest = -9;

        public static int CanNotReadPackageDependencies = -10;

        public static int FailedToInstallPackageDependencies = -11;

        public static int FailedToInstallDtmPackage = -12;
        
        /// <summary>
        /// Used both for exceptions that are not DtmInstallerException and for error codes without
        /// a case below.
        /// </summary>
        public static int UnknownError = -100;
        
        /// <summary>
        /// Each handled ErrorCode maps to exactly one code; for example
        /// PackageInstaller_PackageExists gives -7, and any unlisted value falls to the default
        /// -100.
        /// </summary>
        public static int GetExitCode(ErrorCode errorCode)
        {
            switch (errorCode)
            { 
                case ErrorCode.DeployTool_PackageFileOrFolderNotExists:
                    return DtmPackageFileOrFolderNotExists;
                case ErrorCode.DeployTool_NotDeployFolder:
                    return FolderNotContainDtmPackage;
                case ErrorCode.DeployTool_CreateFdt3Folder:
                    return FailedToCreateFdt3DtmPath;
                case ErrorCode.PackageInstaller_CanNotDeterminePackageDeploymentPath:
                    return CanNotDetermineDeploymentPath;
                case ErrorCode.PackageInstaller_PackageExists:
                    return PackageAlreadyExists;
                case ErrorCode.PackageInstaller_FailedCreateDeploymentFolder:
                    return FailedToCreateDtmDeploymentPath;
                case ErrorCode.PackageInstaller_FindNuspecFile:
                    return CanNotLocatePackageManifest;
                case ErrorCode.PackageInstaller_NugetManager_ReadPackageDependencies:
                    return CanNotReadPackageDependencies;
                case ErrorCode.PackageInstaller_NugetManager_InstallDependency:
                    return FailedToInstallPackageDependencies;
                case ErrorCode.PackageInstaller_FailedToInstall:
                    return FailedToInstallDtmPackage;
                default:
                    return UnknownError;
            }
        }
    }
}
