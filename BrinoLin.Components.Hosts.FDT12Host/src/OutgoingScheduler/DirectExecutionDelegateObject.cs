#region Using directives
using System;
#endregion Using directives

namespace BrinoLin.Components.Hosts.FDT12Host.OutgoingScheduler
{
    /// <summary>
    /// Serves as a target for an execution delegate method. With this, the method "ExecuteDirect" of the target object can be executed directly.
    /// </summary>
    class DirectExecutionDelegateObject
    {
        #region Delegate declarations
        /// <summary>
        /// The signature must match the target's ExecuteDirect method exactly, or creating the
        /// delegate throws.
        /// </summary>
        private delegate object[] ExecuteDirectDelegate(String callerSystemTag, String functionName, String[] functionParameters);
        #endregion Delegate declarations

        #region Fields
        private const string ExecuteDirectMethodName = "ExecuteDirect";
        #endregion Fields

        /// <summary>
        /// Created lazily on the first call and reused afterwards.
        /// </summary>
        private Delegate _delegate;
        private readonly Object _targetObject;

        /// <summary>
        /// Constructor of the handler object
        /// </summary>
        /// <param name="targetObject">Object which must be executed</param>
        public DirectExecutionDelegateObject(Object targetObject)
        {
            _targetObject = targetObject;
        }

        /// <summary>
        /// Executes direct inside of the object handling process - without any thread switches
        /// </summary>
        /// <param name="callerSystemTag">Identifies the caller (tag of the device/dtm instance)</param>
        /// <param name="functionName">Name of the function to be executed</param>
        /// <param name="functionParameters">Array of input parameters</param>
        /// <returns>Returns the result of the execution, or null on failure</returns>
        public object[] ExecuteDirect(string callerSystemTag, string functionName, string[] functionParameters)
        {
            try
            {
                // Binding by name happens at runtime. A target without a matching ExecuteDirect
                // only fails here, and that failure ends up as a null return.
                if (_delegate == null)
                    _delegate = Delegate.CreateDelegate(typeof(ExecuteDirectDelegate), _targetObject, ExecuteDirectMethodName);
                // DynamicInvoke wraps exceptions from the target, but the catch below turns every
                // failure into null. Callers therefore cannot tell a failure apart from a target
                // that returned null.
                return (object[])_delegate.DynamicInvoke(callerSystemTag, functionName, functionParameters);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
