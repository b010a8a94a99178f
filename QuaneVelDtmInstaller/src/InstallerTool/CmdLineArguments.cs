/*
 * Parses the process arguments held by one shared instance: Create must be called once with the
 * arguments before Current is read, and a second Create or an early Current throws. Options are
 * arguments starting with a dash, matched to a name by case-insensitive prefix, and may carry a
 * value after the first colon. The one argument without a dash is the package file or folder path.
 * PrintHelp writes the usage text built from the same option-name constants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace InstallerTool
{
    class CmdLineArguments
    {
        /// <summary>
        /// Option names without the dash; HasOption and the value getters prepend OPTION_PREFIX
        /// before matching.
        /// </summary>
        public const string OPTION_IGNOREEXISTS = "y";
        public const string OPTION_NUGETSRC = "nugetsrc";
        public const string OPTION_PREFIX = "-";
        public const string OPTION_RECUSRIVE = "recursive";
        public const string OPTION_VERBOSE = "verbose";
        private readonly string[] _args;

        /// <summary>
        /// Set only by Create and null until then, which makes Current throw.
        /// </summary>
        private static CmdLineArguments _instance;

        private CmdLineArguments(string[] args)
        {
            _args = args;
        }

        public static CmdLineArguments Current  
        {
            get
            {
                if (_instance == null)
                {
                    throw new ApplicationException(
                        "The CmdLineArguments instance has not been initialized yet.");
                }
                return _instance;
            }
        }

        public static void Create(string[] args)
        {
            if (_instance != null)
            {
                throw new ApplicationException(
                    "The CmdLineArguments instance has already been initialized.");
            }
            _instance = new CmdLineArguments(args);
        }

        /// <summary>
        /// The application name comes from the executing assembly, so the syntax line follows
        /// whatever the executable assembly is named.
        /// </summary>
        public static void PrintHelp()
        {
            string appName = Assembly.GetExecutingAssembly().GetName().Name;
            
            Console.WriteLine($"Syntax: {appName} path [options]");
            Console.WriteLine("path:\tSpecifies either a file (a single DTM package) or a folder.\n\t" +
                              "In case a folder is provided, the tool will install any DTM package within this folder.\n");
            Console.WriteLine("Options:");
            Console.WriteLine($"-{OPTION_NUGETSRC}:path\tSpecifies a directory as a source for the referenced nuget packages.\n\t\t" +
                              $"This option can be specified multiple times.\n\t\t" +
                              $"The location of the DTM package will be used as nuget source by default.");
            Console.WriteLine($"-{OPTION_RECUSRIVE}\tIf path specifies a folder, the folder will be searched recursively.\n\t\t" +
                              $"Without the option the tool will  not search in subfolders.");
            Console.WriteLine($"-{OPTION_VERBOSE}\tProduces more detailed logging output during the installation of the package.");
            Console.WriteLine($"-{OPTION_IGNOREEXISTS}\t\tContinues with the installation even if the DTM target folder already exists. Existing files will be overwritten.");
            Console.WriteLine($"-?\t\tPrints this usage information.");
        }
        
        /// <summary>
        /// Takes the first argument whose start matches the dash plus the option name, ignoring
        /// case; with no match optionPair is null and the default is returned.
        /// </summary>
        public string GetOptionValue(string option, string defaultValue = "")
        {
            string optionPair = _args.FirstOrDefault(
                    iterator => iterator.StartsWith(OPTION_PREFIX + option, StringComparison.InvariantCultureIgnoreCase));
            return ExtractOptionValue(optionPair, defaultValue);
        }
        
        /// <summary>
        /// Each matching argument yields one entry, in argument order, so "-nugetsrc:a -nugetsrc:b"
        /// gives [a, b]; a match without a value adds defaultValue instead of being skipped.
        /// </summary>
        public IList<string> GetOptionValues(string option, string defaultValue = "")
        {
            var options = new List<string>();
            var optionPairs = _args.Where(iterator =>
                iterator.StartsWith(OPTION_PREFIX + option, StringComparison.InvariantCultureIgnoreCase));
                
            foreach (var it in optionPairs)
            {
                string value = ExtractOptionValue(it, defaultValue);
                options.Add(value);                
            }
            return options;
        }

        public string GetPath()
        {
            // Every argument not starting with a dash is treated as the path; zero or several such
            // arguments return null.
            var nonOptionArgs = _args.Where(iterator => !iterator.StartsWith(OPTION_PREFIX, StringComparison.InvariantCultureIgnoreCase)).ToList();
            if (nonOptionArgs.Count == 1)
            {
                var path = nonOptionArgs.First();
                // A relative path is resolved against the current working directory, so "pkgs" run
                // from folder D becomes D combined with pkgs.
                if (!Path.IsPathRooted(path))
                {
                    path = Path.Combine(Environment.CurrentDirectory, path);
                }
                return path;
            }
            return null;
        }
        
        public bool HasOption(string option)
        {
            return _args.Any(iterator => iterator.StartsWith(OPTION_PREFIX + option, StringComparison.InvariantCultureIgnoreCase));
        }
        
        private static string ExtractOptionValue(string optionPair, string defaultValue)
        {
            string value = string.Empty;
            if (!string.IsNullOrEmpty(optionPair))
            {
                // Splitting into at most two parts keeps colons inside the value, so
                // "-nugetsrc:C:\feed" yields "C:\feed" rather than "C".
                var values = optionPair.Split(new char[] { ':' }, 2);
                if (values.Length == 2)
                {
                    value = values[1].Trim();
                }                 
            }                       
            // Also covers a value that was only whitespace, since it was trimmed to empty above.
            if (value == string.Empty)
            {
                // if the value is not provided, then use the defaultValue
                value = defaultValue;              
            }
            return value;
        }
    }
}
