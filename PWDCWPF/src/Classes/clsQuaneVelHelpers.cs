using System;
using System.Windows.Forms;
using PWBaseAddin.BaseClasses;
using PWID.Interfaces;
using PWID.Classes;
using PWID.Enumerations;

namespace PWDCWPF.Classes
{
    /// <summary>
    /// Helper functions
    /// </summary>
    public class clsQuaneVelHelpers
    {
        /// <summary>
        /// Show an error text
        /// </summary>
        /// <param name="addin">Reference to the base addin object</param>
        /// <param name="text">Error text</param>
        /// <param name="ex">(Optional) Exception that was raised</param>
        public static void ShowErrorMessage(clsPWBaseAddin addin, string text, Exception ex = null)
        {
            // The exception message is appended to the text after a blank line.
            string msg = text;
            if (ex != null)
                msg += "\n\nError: " + ex.Message;

            try
            {
                IQuaneVelErrorHandler errorhandler = addin.UIKernel.QuaneVelKernel.ErrorHandler;
                // new Guid() is the all-zero Guid, so every error is added under the same id.
                Guid guid = new Guid();

                errorhandler.BeginAdd(guid.ToString(), addin, msg, null, null);
            }
            catch
            {

                MessageBox.Show(msg, "PWDC", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Retrieve the WPF control for a descriptor
        /// </summary>
        /// <param name="addin">base PAC-Addin object</param>
        /// <param name="src">source DTM, BT, CommDTM or CommServer</param>
        /// <param name="uitype">kind of user interface</param>
        /// <param name="uitypeinfo">additional information to the UI type</param>
        /// <param name="verbose">show a message if an error occurs</param>
        /// <returns>PWP control</returns>
        public static IQuaneVelWindow GetWindowControl(clsPWBaseAddin addin, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uitype, string uitypeinfo, bool verbose = true)
        {
            IQuaneVelWindow uielement = null;

            try
            {
                IAsyncResult result;

                result = addin.UIKernel.BeginGetWindowControl(src, uitype, uitypeinfo, null, null);
                // A null async result is not treated as an error: the method returns null without
                // a message.
                if (result != null)
                {
                    uielement = addin.UIKernel.EndGetWindowControl(result);
                    // A null control is turned into an exception so it reaches the same verbose
                    // message path as a failed call.
                    if (uielement == null)
                        throw new Exception("Failed to create control");
                }
            }
            catch (Exception e)
            {
                if (verbose)
                    ShowErrorMessage(addin, "ACTION: Create control", e);

                // Any failure returns null; callers must check it.
                uielement = null;
            }

            return uielement;
        }

        /// <summary>
        /// Retrieve the WPF control
        /// </summary>
        /// <param name="addin">base PAC-Addin object</param>
        /// <param name="src">source of project node</param>
        /// <param name="uitype">kind of user interface</param>
        /// <param name="uitypeinfo">addional information of kind of user interface</param>
        /// <param name="verbose">show a message if an error occurs</param>
        /// <returns>PWP control</returns>
        public static QuaneVelUserInterfaceInformation GetControlInformation(
            clsPWBaseAddin addin,
            IQuaneVelProjectNode src,
            QuaneVelEnumUserinterfaceType uitype,
            string uitypeinfo,
            bool verbose = false)
        {
            QuaneVelUserInterfaceInformation uiinfo = null;
            // Nodes without IQuaneVelControlInformation fail through the catch, giving null and,
            // by default, no message because verbose is false.
            IQuaneVelControlInformation sourceinfo = src as IQuaneVelControlInformation;

            try
            {
                if (sourceinfo != null)
                {
                    IAsyncResult result;

                    result = sourceinfo.BeginGetUserInterfaceInfo(uitype, uitypeinfo, null, null);
                    if (result != null)
                    {
                        uiinfo = sourceinfo.EndGetUserInterfaceInfo(result);
                        if (uiinfo == null)
                            throw new Exception("GetControlInformation failed");
                    }
                }
                else
                    throw new Exception("Interface IQuaneVelControlInformation not supported");
            }
            catch (Exception e)
            {
                if (verbose)
                    ShowErrorMessage(addin, "ACTION: GetControlInformation", e);

                uiinfo = null;
            }

            return uiinfo;
        }
    }
}
