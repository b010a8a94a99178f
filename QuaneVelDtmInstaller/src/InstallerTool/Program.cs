/*
 * Entry point of the installer console tool: it stores the arguments, prints a banner, and checks
 * for empty arguments, the "-?" option and a usable path before any work. DoInstall turns the path
 * into a list of package files and runs one PackageInstaller per file. Any exception stops the
 * remaining packages and is reported in Main, which converts it into the process exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using InstallerTool.Core;

namespace InstallerTool
{
    class Program
    {
        static int Main(string[] args)
        {
            // Must run first, since every later CmdLineArguments.Current access throws until the
            // instance exists.
            CmdLineArguments.Create(args);
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            Console.WriteLine($"QuaneVel 6.3.0.29 Fdt3 DTM Installation Tool");
            Console.WriteLine($"Copyright Copyright © QuaneVel Consortium e.V.");
            Console.WriteLine();

            if (args.Length == 0)
            {
                CmdLineArguments.PrintHelp();
                return ExitCode.NotArguments;
            }

            // Because of prefix matching, any argument starting with "-?" shows the help and exits
            // with success.
            if (CmdLineArguments.Current.HasOption("?"))
            {
                CmdLineArguments.PrintHelp();
                return ExitCode.Ok;
            }

            // GetPath returns null when there is not exactly one non-option argument, so a missing
            // or doubled path ends here with -2.
            if (string.IsNullOrWhiteSpace(CmdLineArguments.Current.GetPath()))
            {
                CmdLineArguments.PrintHelp();
                return ExitCode.DtmPackageFileOrFolderNotProvided;
            }

            int exitCode = ExitCode.Ok;
            try
            {
                DoInstall();
                Console.WriteLine("Done.");
            }
            catch (DtmInstallerException ex)
            {
                Console.WriteLine($"Error: {ex.Message}");
                if (CmdLineArguments.Current.HasOption(CmdLineArguments.OPTION_VERBOSE))
                {
                    Console.Write($"FullExceptionInfo:");
                    Console.WriteLine(ex);                    
                }
                // The exception's ErrorCode selects the exit code, falling back to -100 for codes
                // GetExitCode does not list.
                exitCode = ExitCode.GetExitCode(ex.ErrorCode);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Unexpected Error: {ex.Message}");
                if (CmdLineArguments.Current.HasOption(CmdLineArguments.OPTION_VERBOSE))
                {
                    Console.Write($"FullExceptionInfo:");
                    Console.WriteLine(ex);                    
                }
                exitCode = ExitCode.UnknownError;
            }

            return exitCode;
        }

        private static void DoInstall()
        {
            var path = CmdLineArguments.Current.GetPath();

            // A path that names nothing on disk is raised as an exception so Main maps it to exit
            // code -3.
            if (string.IsNullOrWhiteSpace(path) || (!Directory.Exists(path) && !File.Exists(path)))
            {
                throw new DtmInstallerException("The provided path is neither an existing file nor an existing directory.", ErrorCode.DeployTool_PackageFileOrFolderNotExists);
            }

            var dtmPackages = new List<string>();

            if (File.Exists(path))
            {
                dtmPackages.Add(path);                     
            }
            else
            {                
                SearchOption searchOption = (CmdLineArguments.Current.HasOption(CmdLineArguments.OPTION_RECUSRIVE))
                                                ? SearchOption.AllDirectories
                                                : SearchOption.TopDirectoryOnly;

                // Only files with the .dtmpkg extension are collected; the recursive option widens
                // the search to subfolders.
                dtmPackages.AddRange(Directory.GetFiles(path, "*.dtmpkg", searchOption));

                if (dtmPackages.Count == 0)
                {
                    throw new DtmInstallerException($"The folder {path} does not contain any .dtmpkg file to be processed.",
                                                    ErrorCode.DeployTool_NotDeployFolder);
                }
            }            

            // Packages are installed one after another; an exception from one leaves the rest
            // uninstalled.
            foreach (var package in dtmPackages)
            {
                // The package's own folder is always the first nuget source, followed by every
                // -nugetsrc value in argument order.
                var nugetSourcePath = new List<string>()
                {
                  Path.GetDirectoryName(package) 
                };
                nugetSourcePath.AddRange(CmdLineArguments.Current.GetOptionValues(CmdLineArguments.OPTION_NUGETSRC));
                Console.WriteLine($"Installing Package : {package} ...");
                var isVerbose = CmdLineArguments.Current.HasOption(CmdLineArguments.OPTION_VERBOSE);
                var ignoreExists = CmdLineArguments.Current.HasOption(CmdLineArguments.OPTION_IGNOREEXISTS);                             
                new PackageInstaller(package, nugetSourcePath, isVerbose, ignoreExists).Install();
            }
        }
    }
}
