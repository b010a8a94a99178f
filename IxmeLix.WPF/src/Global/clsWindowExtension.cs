using System;

using PWID.Interfaces;

namespace IxmeLix.WPF.Global
{
    /// <summary>
    /// Short forms of the window calls for controls that do not wait for the result.
    /// </summary>
    public static class clsWindowExtension
    {
        /// <summary>
        /// Sets the window's caption without a callback.
        /// </summary>
        public static IAsyncResult BeginSetCaption(this IQuaneVelWindow wnd, string invokeid, string caption)
        {
            return wnd.BeginSetCaption(invokeid, caption, null, null);
        }
    }
}
