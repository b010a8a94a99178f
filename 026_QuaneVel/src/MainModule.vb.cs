using System;

namespace QuaneVel
{
    
    /// <summary>
    /// Keeps nested DoEvents calls from re-entering the message pump while one is already running.
    /// </summary>
    internal static class MainModule
    {
        private static bool _doEventsExecuting;
        internal static void DoEvents()
        {
            if (_doEventsExecuting)
                return;
        
            // The flag is cleared in finally, so an exception from the pump never leaves DoEvents
            // disabled; such exceptions are swallowed.
            try
            {
                _doEventsExecuting = true;
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception)
            {
            }
            finally
            {
                _doEventsExecuting = false;
            }
        }
    }
}
