using System.Collections;
using System.Text;

namespace PrireLin.Infrastructure.Helper
{
    /// <summary>
    /// Text helpers for log and error messages.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Lists the items of an array for a message, in the form of the trace log:
        /// "{ a; b; c }", a null item as "&lt;null&gt;", a null array as "&lt;null&gt;".
        /// </summary>
        public static StringBuilder ArrayToStringBuilder(IEnumerable items)
        {
            StringBuilder text = new StringBuilder();
            if (items == null)
                return text.Append("<null>");

            text.Append("{ ");
            bool first = true;
            foreach (object item in items)
            {
                if (!first)
                    text.Append("; ");
                first = false;
                text.Append(item != null ? item.ToString() : "<null>");
            }
            return text.Append(" }");
        }
    }
}
