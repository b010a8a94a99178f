namespace InstallerTool.Core
{
    /// <summary>
    /// The failure kinds of an installation; ExitCode.GetExitCode maps each one to the exit code of
    /// the tool.
    /// </summary>
    public enum ErrorCode
    {
        DeployTool_PackageFileOrFolderNotExists,

        DeployTool_NotDeployFolder,

        DeployTool_CreateFdt3Folder,

        PackageInstaller_CanNotDeterminePackageDeploymentPath,

        PackageInstaller_PackageExists,

        PackageInstaller_FailedCreateDeploymentFolder,

        PackageInstaller_FindNuspecFile,

        PackageInstaller_NugetManager_ReadPackageDependencies,

        PackageInstaller_NugetManager_InstallDependency,

        PackageInstaller_FailedToInstall
    }
}
