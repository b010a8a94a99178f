using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Infrastructure.Exceptions
{
    /// <summary>
    /// Helper methods for Exceptions
    /// </summary>
    public static class ExceptionFormatter
    {
        /// <summary>
        /// Creates a common DTM error message including exception information.
        /// </summary>
        /// <param name="dtmName">The DTM name.</param>
        /// <param name="dtmVersion">The DTM version.</param>
        /// <param name="frameName">The frame name.</param>
        /// <param name="frameVersion">The frame version.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="method">The method in which the exception occurred. If set to null, method information
        /// is determined from the exception itselves.</param>
        /// <returns></returns>
        public static string CreateDtmErrorMessage(string dtmName, string dtmVersion, string frameName, string frameVersion,
                                                   Exception ex, MethodBase method = null)
        {
            // The report is built in a fixed order: banner, DTM and frame identity, OS and CLR,
            // then the exception chain and loaded assemblies. Readers of bug reports rely on this
            // layout.
            var exceptionInformation = new StringBuilder();
            exceptionInformation.Append("Please copy this text and include it in your bug report:");
            exceptionInformation.Append(Environment.NewLine);

            exceptionInformation.Append("DTM: ");
            exceptionInformation.Append(dtmName);
            exceptionInformation.Append(" ");
            exceptionInformation.Append(dtmVersion);
            exceptionInformation.Append(" Frame: ");
            exceptionInformation.Append(frameName);
            exceptionInformation.Append(" ");
            exceptionInformation.Append(frameVersion);
            exceptionInformation.Append(Environment.NewLine);

            // Common info comes before the exception text so both entry points share the same
            // header lines.
            AddCommonInfo(exceptionInformation);
            CreateErrorMessage(exceptionInformation, ex, method);

            return exceptionInformation.ToString();
        }

        /// <summary>
        /// Creates an error message in the same way as <see cref="CreateDtmErrorMessage"/> with the difference that it automatically retrieves information about the executing application (stand- alone tool) using <see cref="Environment"/>.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="method">The method in which the exception occurred. If set to null, method information
        /// is determined from the exception itselves.</param>
        /// <returns></returns>
        public static string CreateStandaloneErrorMessage(Exception ex, MethodBase method = null)
        {
            // GetEntryAssembly returns null when called from unmanaged code or some test hosts, so
            // this overload needs a managed entry point.
            var name = Assembly.GetEntryAssembly().GetName();
            // Name.Name is already a simple name; stripping an extension only matters if it
            // contains a dot, e.g. "Tool.Config" becomes "Tool".
            return CreateStandaloneErrorMessage(Path.GetFileNameWithoutExtension(name.Name),
                                                name.Version.ToString(), ex, method);
        }

        /// <summary>
        /// Creates an error message in the same way as <see cref="CreateDtmErrorMessage"/> with the difference that it automatically retrive information about the executing application (stand- alone tool) using <see cref="Environment"/>.
        /// </summary>
        /// <param name="programName"></param>
        /// <param name="programVersion"></param>
        /// <param name="ex">The ex.</param>
        /// <param name="method">The method in which the exception occurred. If set to null, method information
        /// is determined from the exception itselves.</param>
        /// <returns></returns>
        public static string CreateStandaloneErrorMessage(string programName, string programVersion,
                                                          Exception ex, MethodBase method = null)
        {
            var exceptionInformation = new StringBuilder();
            exceptionInformation.Append("Please copy this text and include it in your bug report:");
            exceptionInformation.Append(Environment.NewLine);

            exceptionInformation.Append("Application: ");
            exceptionInformation.Append(programName);
            exceptionInformation.Append(" ");
            exceptionInformation.Append(programVersion);
            exceptionInformation.Append(Environment.NewLine);

            // The command line, directory, user and machine name go into the report as they are,
            // so the text can identify the local user and host.
            exceptionInformation.Append("Commandline: ");
            exceptionInformation.Append(Environment.CommandLine);
            exceptionInformation.Append(Environment.NewLine);

            exceptionInformation.Append("Directory: ");
            exceptionInformation.Append(Environment.CurrentDirectory);
            exceptionInformation.Append(" User: ");
            exceptionInformation.Append(Environment.UserName);
            exceptionInformation.Append(" Machine: ");
            exceptionInformation.Append(Environment.MachineName);
            exceptionInformation.Append(Environment.NewLine);

            AddCommonInfo(exceptionInformation);
            CreateErrorMessage(exceptionInformation, ex, method);

            return exceptionInformation.ToString();
        }

        /// <summary>
        /// Appends one line with the OS and CLR versions; shared by both report formats.
        /// </summary>
        private static void AddCommonInfo(StringBuilder exceptionInformation)
        {
            exceptionInformation.Append("OS: ");
            exceptionInformation.Append(Environment.OSVersion);
            exceptionInformation.Append(" CLR: ");
            exceptionInformation.Append(Environment.Version);
            exceptionInformation.Append(Environment.NewLine);
        }

        /// <summary>
        /// Formats the exception information without stack traces.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public static string FormatExceptionInformationSimple(Exception ex)
        {
            // The loop below dereferences ex before testing it, so a null argument must be
            // rejected here.
            DbC.RequireParameterNotNull(typeof(ExceptionFormatter), ex);

            string exceptionInformation = string.Empty;
            // Walks outermost to innermost, e.g. "A: outer; Inner exception: B: inner", without
            // stack traces.
            do 
            {
                // The separator is added only between entries, so a single exception yields no
                // trailing separator.
                if (exceptionInformation.Length > 0)
                    exceptionInformation += "; Inner exception: ";
                exceptionInformation += ex.GetType() + ": " + ex.Message;
                ex = ex.InnerException;
            } while (ex != null);
            return exceptionInformation;
        }

        /// <summary>
        /// Formats the exception information.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public static string FormatExceptionInformation(Exception ex)
        {
            DbC.RequireParameterNotNull(typeof(ExceptionFormatter), ex);

            var exceptionInformation = new StringBuilder();
            // A separate cursor keeps ex pointing at the outermost exception, because the stack
            // section below must start from it.
            Exception inner = ex;
            do
            {
                if (exceptionInformation.Length > 0)
                    exceptionInformation.Append("; Inner exception: ");
                exceptionInformation.Append(inner.GetType());
                exceptionInformation.Append(": ");
                exceptionInformation.Append(inner.Message);
                inner = inner.InnerException;
            } while (inner != null);
            exceptionInformation.AppendLine();
            exceptionInformation.Append("Stacktrace: ");
            // Passes the outermost exception; FormatExceptionStack reverses the chain itself.
            FormatExceptionStack(exceptionInformation, ex);
            return exceptionInformation.ToString();
        }

        /// <summary>
        /// Create an information text about the exception <paramref name="ex"/>.
        /// </summary>
        /// <param name="exceptionInformation">A <see cref="StringBuilder"/> instance to add the exception information to.</param>
        /// <param name="ex">The exception to format the information for.</param>
        /// <param name="method">The method in which the exception occurred. If set to null, method information
        /// is determined from the exception itselves.</param>
        private static void CreateErrorMessage(StringBuilder exceptionInformation, Exception ex, MethodBase method)
        {
            // Only the innermost message is shown as the headline, since it usually names the root
            // cause.
            Exception orgEx = ex;
            while (orgEx.InnerException != null)
                orgEx = orgEx.InnerException;

            exceptionInformation.Append("The application has encountered a critical error:");
            exceptionInformation.Append(Environment.NewLine);
            exceptionInformation.Append(orgEx.Message);
            exceptionInformation.Append(Environment.NewLine);
            exceptionInformation.Append(Environment.NewLine);

            FormatExceptionStack(exceptionInformation, ex, method);

            exceptionInformation.Append(Environment.NewLine);
            exceptionInformation.Append("Loaded assemblies: ");
            exceptionInformation.Append(Environment.NewLine);

            // Sorted by full name with ordinal comparison so the list is stable and culture
            // independent between reports.
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            assemblies.Sort(
                delegate(Assembly assembly, Assembly assembly1)
                {
                    return String.CompareOrdinal(assembly.FullName, assembly1.FullName);
                });
            var version0 = new Version(0,0,0,0);
            foreach (Assembly assembly in assemblies)
            {
                if (assembly.GlobalAssemblyCache || assembly.GetName().Version == version0)
                    continue;

                exceptionInformation.Append(assembly.FullName);
                // Location can throw, for example for dynamic assemblies, so one bad assembly is
                // reported inline instead of aborting the whole report.
                try
                {
                    exceptionInformation.Append(" Location: ");
                    exceptionInformation.Append(assembly.Location);
                    exceptionInformation.Append(Environment.NewLine);
                }
                catch (Exception exc)
                {
                    exceptionInformation.Append("Error on getting info for ");
                    exceptionInformation.Append(assembly.FullName);
                    exceptionInformation.Append(": ");
                    exceptionInformation.Append(exc.Message);
                    exceptionInformation.Append(Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Create the print out (to a <paramref name="exceptionInformation"/>) of
        /// complete call stack or the exception <paramref name="ex"/>.
        /// </summary>
        /// <param name="exceptionInformation">The exception information.</param>
        /// <param name="ex">The exception to be logged.</param>
        /// <param name="method">The method in which the exception occurred. If set to null, method information
        /// is determined from the exception itselves.</param>
        public static void FormatExceptionStack(StringBuilder exceptionInformation, Exception ex, MethodBase method = null)
        {
            // Put the exceptions in a list
            ArrayList exceptions = new ArrayList();
            // Collects the chain outermost first; after the reverse, index 0 is the innermost
            // exception. The list is never empty when ex is not null.
            for (Exception exc = ex; exc != null; exc = exc.InnerException)
                exceptions.Add(exc);

            exceptions.Reverse();

            exceptionInformation.Append("Innermost exception:");
            exceptionInformation.Append(Environment.NewLine);
            // The innermost exception is printed alone with the fallback method, then removed so
            // the loop below prints only the outer ones.
            ex = exceptions[0] as Exception;
            exceptions.RemoveAt(0);

            formatExceptionInformation(exceptionInformation, ex, method, true);

            exceptionInformation.Append(Environment.NewLine);

            // Sequence stacks are inserted between the innermost exception and the outer chain
            // only when the diagnostic source returns text.
            string sequenceStacks = Diagnostic.GetSequenceStacks();
            if (!String.IsNullOrEmpty(sequenceStacks))
            {
                exceptionInformation.Append("Sequence stacks:");
                exceptionInformation.Append(sequenceStacks);
                exceptionInformation.Append(Environment.NewLine);
            }

            exceptionInformation.Append("Outer exceptions in the order Innermost -> Outermost:");
            exceptionInformation.Append(Environment.NewLine);
            // These are printed innermost to outermost, each headed "Raised because of".
            foreach (Exception innerException in exceptions)
                formatExceptionInformation(exceptionInformation, innerException, method, false);
        }

        private static void formatExceptionInformation(StringBuilder exceptionInformation, 
                                                Exception ex, MethodBase method, bool firstException)
        {
            // The caller-supplied method replaces a missing TargetSite only for the innermost
            // exception; outer exceptions never use it.
            MethodBase targetSite = ex.TargetSite;
            if (targetSite == null && firstException)
                targetSite = method;

            exceptionInformation.Append(Environment.NewLine);
            if (!firstException)
            {
                exceptionInformation.Append("Raised because of");
                exceptionInformation.Append(Environment.NewLine);
            }
            exceptionInformation.Append("---------------------------------------------------------------------------------------------------------        ");
            exceptionInformation.Append(Environment.NewLine);
            exceptionInformation.Append(Environment.NewLine);
            exceptionInformation.Append("Type:    ");
            exceptionInformation.Append(ex.GetType().ToString());
            exceptionInformation.Append(Environment.NewLine);
            exceptionInformation.Append("Message: ");
            exceptionInformation.Append(ex.Message);
            exceptionInformation.Append(Environment.NewLine);
            if (targetSite != null)
            {
                exceptionInformation.Append("Class:   ");
                if (targetSite.DeclaringType != null)
                    exceptionInformation.Append(targetSite.DeclaringType.FullName);
                exceptionInformation.Append(Environment.NewLine);
                exceptionInformation.Append("Method:  ");
                exceptionInformation.Append(targetSite);
                exceptionInformation.Append(Environment.NewLine);
            }
            if (ex.StackTrace != null)
            {
                exceptionInformation.Append("Place:   ");
                // Splitting on both CR and LF produces empty entries between them; these are
                // skipped below.
                string[] stackLines = ex.StackTrace.Split(new[] { '\r', '\n' });
                bool firstLine = true;
                foreach (string stackLine in stackLines)
                {
                    if (stackLine == null || stackLine.Trim() == string.Empty)
                        continue;
                    
                    // Lines after the first are indented six spaces to line up under the "Place:
                    // " label.
                    if (!firstLine)
                        exceptionInformation.Append("      ");
                    firstLine = false;

                    string tmp = stackLine;
                    // The text up to and including " at " is removed, then everything from the
                    // first "(" is dropped, so "   at N.C.M(Int32 x) in c:\s\f.cs:line 5" gives
                    // "N.C.M()".
                    int atIndex = tmp.IndexOf(" at ", StringComparison.Ordinal);
                    if (atIndex > 0)
                        tmp = tmp.Remove(0, atIndex + " at ".Length);
                    string[] methodParts = tmp.Split('(');
                    string methodName = methodParts[0];
                    exceptionInformation.Append(methodName);
                    exceptionInformation.Append("()");
                    // The file part starts at the last directory separator, so only the file name
                    // and line, e.g. "\f.cs:line 5", are kept; frames without a path get no
                    // location.
                    atIndex = stackLine.LastIndexOf(Path.DirectorySeparatorChar);
                    if (atIndex > 0)
                    {
                        exceptionInformation.Append(" at ");
                        string exInfo = stackLine.Remove(0, atIndex);
                        exceptionInformation.Append(exInfo);
                    }
                    exceptionInformation.Append(Environment.NewLine);
                }
                exceptionInformation.Append(Environment.NewLine);
            }
        }
    }
}
