using System;
using System.Reflection;

namespace PrireLin.Infrastructure.Exceptions
{
    /// <summary>
    /// Helper methods for Exceptions
    /// </summary>
    public static class ExceptionHelper
    {
        ///<summary>
        ///When re-throwing an exception (using throw;) this method can be called to preserve the full stack trace 
        ///(in spite of the "This statement as no effect"-warning) 
        ///</summary>
        ///<param name="ex"></param>
        public static void PreserveFullStackTrace(this Exception ex)
        {
            // This reflects on a private framework method; GetMethod returns null if the runtime
            // lacks it, and Invoke then throws.
            Type typeofException = typeof(Exception);
            MethodInfo preserveStackTrace = typeofException.GetMethod("InternalPreserveStackTrace",
                                                                      BindingFlags.Instance | BindingFlags.NonPublic);
            // Marks the current stack trace as preserved, so a later "throw;" appends to it rather
            // than replacing it.
            preserveStackTrace.Invoke(ex, null);
        }

        /// <summary>
        /// Returns the innermost exception i.e. it looks 'down' the stack for a stack that do not have a further inner exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static Exception GetInnermostException(Exception ex)
        {
            // Throws on a null argument; otherwise returns ex itself when it has no inner
            // exception.
            while (ex.InnerException != null)
                ex = ex.InnerException;
            return ex;
        }
    }
}
