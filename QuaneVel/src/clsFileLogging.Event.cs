using System;
using PWID.EventArgs;

namespace QuaneVel
{
    public partial class clsFileLogging
    {
        /// <summary>
        /// Appends one line per kernel log entry: type, source id and text.
        /// </summary>
        private void Event_Add(object sender, QuaneVelEventLogDescriptorArgs e)
        {
            if (e == null || e.Log == null)
            {
                return;
            }
            string logLine = e.Log.Typ.ToString() + " " + (e.Log.Source == null ? "" : e.Log.Source.Id) + ": " + e.Log.Description;
            PrintLog(ref logLine);
        }
    }
}
