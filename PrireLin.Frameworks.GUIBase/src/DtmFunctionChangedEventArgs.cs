/*
 * Pairs a DtmFunction with a DtmFunctionAction for change notifications; the function is fixed at
 * construction, while the action stays writable.
 */
using System;

namespace PrireLin.Frameworks.GUIBase
{
    public class DtmFunctionChangedEventArgs : EventArgs
    {
        DtmFunction       function;
        DtmFunctionAction functionAction;

        public DtmFunctionChangedEventArgs(DtmFunction function, DtmFunctionAction functionAction)
        {
            this.function = function;
            this.functionAction = functionAction;
        }

        public DtmFunction Function
        {
            get { return function; }
        }

        public DtmFunctionAction FunctionAction
        {
            get { return functionAction; }
            // Being the only setter, this lets a handler replace the action on the shared event
            // object.
            set { functionAction = value; }
        }
    }
}
