/*
 * Turns an exception into a formatted DTM error message that names the DTM and the frame
 * application with their versions. The message is then logged, can be shown to the frame and can
 * be rethrown wrapped. FrameApplication and SystemTag are public fields that the owner updates
 * after construction, so each message uses whatever frame and tag are current.
 */
using System;
using System.Reflection;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types
{
    public sealed class ExceptionsHandler
    {
        public object FrameApplication;
        public string SystemTag;

        private readonly string _dtmVersion;
        private readonly string _dtmName;
        private readonly string _frameName;
        private readonly string _frameVersion;

        public ExceptionsHandler(string systemTag, string dtmName, string dtmVersion,
                                 string frameName, string frameVersion)
        {
            _dtmVersion = dtmVersion;
            _dtmName = dtmName;
            _frameName = frameName;

            SystemTag = systemTag;
            _frameVersion = frameVersion;
        }
        
        /// <summary>
        /// Short form: the error is always logged as fatal, shown and rethrown.
        /// </summary>
        public void ProcessExceptionHandling(MethodBase method, Exception ex)
        {
            ProcessExceptionHandling(null, ex, true, true);
        }

        public void ProcessExceptionHandling(MethodBase method, Exception ex, bool showMessage, bool propagateException)
        {
            string msg = PrireLin.Infrastructure.Exceptions.ExceptionFormatter.CreateDtmErrorMessage(_dtmName, _dtmVersion,
                                                  _frameName, _frameVersion, ex, method);

            // The warning level is used only when the error is neither shown nor propagated.
            if (showMessage || propagateException)
                Log.Fatal(this, msg);
            else Log.Warn(this, msg);

            if (showMessage)
            {
                // The message is displayed only when the frame implements IDtmEvents, and with no
                // frame set nothing is displayed.
                Jigfdt.Fdt100.IDtmEvents dtmEvents = FrameApplication as Jigfdt.Fdt100.IDtmEvents;
                if (dtmEvents != null)
                {
                    dtmEvents.OnErrorMessage(SystemTag, msg);
                }
            }

            if (propagateException)
                throw new Infrastructure.Exceptions.CoDIAException("Exception occurred", ex);
        }
    }
}
