/*
 * Installs a DTM package file into a folder named after its id and version under the machine-wide
 * FDT3 DTM folder. Install creates the FDT3 folder and reads the package identity. It then refuses
 * an existing target folder unless told to ignore it, and hands the work to InstallInto.
 * InstallInto reads the manifest, resolves all indirect dependencies from local source folders
 * through ResolveDependencies and FindPackage, and extracts each dependency and then the package
 * itself into the same folder. Every failure is wrapped in a DtmInstallerException that carries an
 * ErrorCode, and a folder this run created is deleted again on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NuGet.Common;
using NuGet.Frameworks;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Protocol;

namespace InstallerTool.Core
{
    /// <summary>
    /// Installs one DTM package (a NuGet-format .dtmpkg) into its own folder under the FDT3 DTM
    /// folder, together with the NuGet packages it depends on.
    /// </summary>
    public class PackageInstaller
    {
        /// <summary>
        /// The frame that hosts the DTMs runs on .NET Framework 4.8, so the dependency group
        /// nearest to it is the one that is installed.
        /// </summary>
        private static readonly NuGetFramework HostFramework = NuGetFramework.Parse("net48");

        private readonly string _packagePath;
        private readonly IList<string> _nugetSourcePaths;
        /// <summary>
        /// When set, WriteVerbose prints the deployment path, each dependency, and each extracted
        /// file to the console.
        /// </summary>
        private readonly bool _isVerbose;
        /// <summary>
        /// When set, an existing deployment folder is reused and its files are overwritten. On
        /// failure that folder is kept, because this run did not create it.
        /// </summary>
        private readonly bool _ignoreExists;

        /// <summary>
        /// The source folders are searched in the given order for the .nupkg files the package
        /// depends on.
        /// </summary>
        public PackageInstaller(string packagePath, IList<string> nugetSourcePaths, bool isVerbose, bool ignoreExists)
        {
            _packagePath = packagePath;
            // The list is stored by reference, not copied, so FindPackage sees any changes the
            // caller makes to it later.
            _nugetSourcePaths = nugetSourcePaths;
            _isVerbose = isVerbose;
            _ignoreExists = ignoreExists;
        }

        /// <summary>
        /// The FDT3 DTM folder, e.g. C:\ProgramData\FDT3\DTMs.
        /// </summary>
        private static string Fdt3DtmPath
        {
            get
            {
                // The path is rebuilt from CommonApplicationData on every get.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FDT3", "DTMs");
            }
        }

        public void Install()
        {
            // The path is read once, so the folder that is created and the deployment path below
            // are based on the same value.
            string fdt3DtmPath = Fdt3DtmPath;
            try
            {
                // CreateDirectory does nothing when the folder already exists, so repeated runs
                // pass this step.
                Directory.CreateDirectory(fdt3DtmPath);
            }
            catch (Exception ex)
            {
                throw new DtmInstallerException($"Could not create the FDT3 DTM folder {fdt3DtmPath}.", ErrorCode.DeployTool_CreateFdt3Folder, ex);
            }

            PackageArchiveReader reader;
            PackageIdentity identity;
            try
            {
                reader = new PackageArchiveReader(_packagePath);
                identity = reader.GetIdentity();
            }
            catch (Exception ex)
            {
                throw new DtmInstallerException($"Could not read the identity of the package {_packagePath}: {ex.Message}",
                                                ErrorCode.PackageInstaller_CanNotDeterminePackageDeploymentPath, ex);
            }

            using (reader)
            {
                // <Vendor>.<DTM Name>.<Version>, i.e. the package id and its version.
                string deploymentPath = Path.Combine(fdt3DtmPath, identity.Id + "." + identity.Version.ToNormalizedString());
                WriteVerbose($"Deployment path: {deploymentPath}");

                // This value is taken before the folder is created. It decides both the duplicate
                // check and whether the cleanup below may delete the folder.
                bool exists = Directory.Exists(deploymentPath);
                if (exists && !_ignoreExists)
                {
                    throw new DtmInstallerException($"The package {identity} is already installed in {deploymentPath}.", ErrorCode.PackageInstaller_PackageExists);
                }

                try
                {
                    Directory.CreateDirectory(deploymentPath);
                }
                catch (Exception ex)
                {
                    throw new DtmInstallerException($"Could not create the deployment folder {deploymentPath}.", ErrorCode.PackageInstaller_FailedCreateDeploymentFolder, ex);
                }

                try
                {
                    InstallInto(reader, identity, deploymentPath);
                }
                catch
                {
                    // A folder this run created is removed again, so that a later run does not
                    // take the failed package for an installed one.
                    if (!exists)
                    {
                        // Errors from the delete are swallowed, so the exception rethrown next is
                        // always the original one from InstallInto.
                        try { Directory.Delete(deploymentPath, true); } catch { }
                    }
                    // A bare throw keeps the original stack trace and the DtmInstallerException's
                    // ErrorCode.
                    throw;
                }
            }
        }

        private void InstallInto(PackageArchiveReader reader, PackageIdentity identity, string deploymentPath)
        {
            string nuspecFile;
            try
            {
                nuspecFile = reader.GetNuspecFile();
            }
            catch (Exception ex)
            {
                throw new DtmInstallerException($"Could not find the package manifest in {_packagePath}.", ErrorCode.PackageInstaller_FindNuspecFile, ex);
            }

            NuspecReader nuspec;
            // NuspecReader parses the manifest in its constructor, so it stays usable after the
            // stream is closed.
            using (Stream stream = reader.GetStream(nuspecFile))
            {
                nuspec = new NuspecReader(stream);
            }

            // Dependencies are extracted in breadth-first order before the package itself. On a
            // name clash a later file overwrites an earlier one, so the package's own files win.
            foreach (LocalPackageInfo dependency in ResolveDependencies(identity, nuspec))
            {
                WriteVerbose($"Installing dependency {dependency.Identity} from {dependency.Path}");
                try
                {
                    using (PackageReaderBase dependencyReader = dependency.GetReader())
                    {
                        ExtractFiles(dependencyReader, deploymentPath);
                    }
                }
                catch (Exception ex)
                {
                    throw new DtmInstallerException($"Could not install the dependency {dependency.Identity}: {ex.Message}",
                                                    ErrorCode.PackageInstaller_NugetManager_InstallDependency, ex);
                }
            }

            try
            {
                ExtractFiles(reader, deploymentPath);
            }
            catch (Exception ex)
            {
                throw new DtmInstallerException($"Could not install the package {identity} into {deploymentPath}: {ex.Message}",
                                                ErrorCode.PackageInstaller_FailedToInstall, ex);
            }
        }

        /// <summary>
        /// Walks the dependencies breadth first: the first requirement met for an id wins, and each
        /// id is installed once.
        /// </summary>
        private List<LocalPackageInfo> ResolveDependencies(PackageIdentity identity, NuspecReader nuspec)
        {
            var resolved = new List<LocalPackageInfo>();
            // Seeding the set with the package's own id means a dependency that points back to it
            // is never installed. Ids compare case-insensitively, as NuGet ids do.
            var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { identity.Id };
            var pending = new Queue<PackageDependency>(ReadDependencies(identity, nuspec));

            while (pending.Count > 0)
            {
                PackageDependency dependency = pending.Dequeue();
                // Duplicates are found by id only. For example, if the range X >= 1.0 is dequeued
                // before X >= 2.0, X is resolved for the first range and the second range is never
                // checked.
                if (!visited.Add(dependency.Id))
                {
                    continue;
                }

                // FindPackage throws when nothing matches, which stops the whole install.
                LocalPackageInfo package = FindPackage(dependency);
                resolved.Add(package);
                foreach (PackageDependency next in ReadDependencies(package.Identity, package.Nuspec))
                {
                    pending.Enqueue(next);
                }
            }
            return resolved;
        }

        private static IEnumerable<PackageDependency> ReadDependencies(PackageIdentity identity, NuspecReader nuspec)
        {
            try
            {
                // Strict: a version range that does not parse is an error, not "any version".
                PackageDependencyGroup group = NuGetFrameworkUtility.GetNearest(nuspec.GetDependencyGroups(useStrictVersionCheck: true), HostFramework);
                // ToList builds the list inside the try, so errors from enumerating the group are
                // also wrapped.
                return group == null ? Enumerable.Empty<PackageDependency>() : group.Packages.ToList();
            }
            catch (Exception ex)
            {
                throw new DtmInstallerException($"Could not read the dependencies of the package {identity}: {ex.Message}",
                                                ErrorCode.PackageInstaller_NugetManager_ReadPackageDependencies, ex);
            }
        }

        /// <summary>
        /// Takes the lowest version that meets the dependency (as NuGet does) from all source
        /// folders; with equal versions the earlier source wins.
        /// </summary>
        private LocalPackageInfo FindPackage(PackageDependency dependency)
        {
            try
            {
                // Source folders that do not exist are skipped without an error. The packages from
                // the remaining folders are concatenated in source order.
                var candidates = _nugetSourcePaths
                    .Where(Directory.Exists)
                    .SelectMany(source => LocalFolderUtility.GetPackagesV2(source, dependency.Id, NullLogger.Instance))
                    .ToList();
                // FindBestMatch returns null when no candidate satisfies the range, including when
                // no candidates were found at all.
                var version = dependency.VersionRange.FindBestMatch(candidates.Select(candidate => candidate.Identity.Version));
                if (version != null)
                {
                    return candidates.First(candidate => candidate.Identity.Version == version);
                }
            }
            catch (Exception ex)
            {
                // Only errors from the search are wrapped here. The not-found exception below is
                // thrown outside the try, so it is not wrapped a second time.
                throw new DtmInstallerException($"Could not search the dependency {dependency}: {ex.Message}",
                                                ErrorCode.PackageInstaller_NugetManager_InstallDependency, ex);
            }
            // The message lists every configured source, including folders that were skipped
            // because they do not exist.
            throw new DtmInstallerException($"The dependency {dependency} was not found in {string.Join(", ", _nugetSourcePaths)}.",
                                            ErrorCode.PackageInstaller_NugetManager_InstallDependency);
        }

        /// <summary>
        /// Writes the package's own files (no manifest, no package metadata) into the folder,
        /// overwriting files that are there.
        /// </summary>
        private void ExtractFiles(PackageReaderBase reader, string targetFolder)
        {
            // The filter is lazy and is evaluated as CopyFiles enumerates it.
            var files = reader.GetFiles().Where(file => PackageHelper.IsPackageFile(file, PackageSaveMode.Files));
            // CopyFiles calls ExtractFile once for each package-relative file under targetFolder
            // and yields the paths that ExtractFile returns.
            foreach (string file in reader.CopyFiles(targetFolder, files, ExtractFile, NullLogger.Instance, CancellationToken.None))
            {
                WriteVerbose($"  {file}");
            }
        }

        private static string ExtractFile(string sourceFile, string targetPath, Stream fileStream)
        {
            // Subfolders such as lib\net48 have to exist before the file can be created.
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            // File.Create truncates an existing file, which is how files already in the folder get
            // overwritten.
            using (FileStream target = File.Create(targetPath))
            {
                fileStream.CopyTo(target);
            }
            // The returned path is what CopyFiles yields and what the verbose output prints.
            return targetPath;
        }

        private void WriteVerbose(string message)
        {
            if (_isVerbose)
            {
                Console.WriteLine(message);
            }
        }
    }
}
