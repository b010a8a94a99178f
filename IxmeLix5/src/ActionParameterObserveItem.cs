using System;
using System.Threading;

namespace IxmeLix5
{
    /// <summary>
    /// Wraps the parameter of an action started through AsyncResultFactory, so the list of running
    /// actions shows each one with its function, thread, state and exception.
    /// </summary>
    public class ActionParameterObserveItem : ActionParameter
    {
        public readonly ActionParameter Parameter;
        public readonly WaitCallback ActionFunction;
        public readonly DateTime StartTime;
        internal Thread Thread;
        internal enumActionState ActionState;
        public Exception Exception;

        public ActionParameterObserveItem(ActionParameter parameter, WaitCallback actionfunction, Thread thread)
            : base(parameter == null ? null : parameter.AsyncResult, parameter == null ? "" : parameter.InvokeId)
        {
            Parameter = parameter;
            ActionFunction = actionfunction;
            Thread = thread;
            ActionState = enumActionState.Waiting;
            StartTime = DateTime.Now;
        }

        /// <summary>
        /// Column names of ToCSVString, in the same order.
        /// </summary>
        public static string GetCSVHeader()
        {
            return "StartTime;State;ThreadId;Action;InvokeId;Exception";
        }

        /// <summary>
        /// One line for the action list sent to the log monitor; separators and quotes in the values
        /// are replaced so the line stays one CSV row inside a JSON string.
        /// </summary>
        public string ToCSVString()
        {
            string action = "";
            if (ActionFunction != null)
            {
                action = ActionFunction.Method.DeclaringType.FullName + "." + ActionFunction.Method.Name;
            }
            string[] values = new string[]
            {
                StartTime.ToString("HH:mm:ss.fff"),
                ActionState.ToString(),
                Thread == null ? "" : Thread.ManagedThreadId.ToString(),
                action,
                InvokeId ?? "",
                Exception == null ? "" : Exception.Message
            };
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = values[i].Replace(";", ",").Replace("\"", "'").Replace("\\", "/").Replace("\r", " ").Replace("\n", " ");
            }
            return string.Join(";", values);
        }
    }
}
