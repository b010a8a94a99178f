using System;
using PWID.Enumerations;
using PWID.Interfaces;

namespace IxmeLix5
{
    /// <summary>
    /// Runs the frame's asynchronous user-interface calls to their end for callers that wait for
    /// the answer: each starts the Begin... call with a new invoke id and returns the End... result.
    /// </summary>
    public static class AsyncActionHelper
    {
        public static QuaneVelEnumMessageReturn ShowMessageBox(IQuaneVelUIKernel uikernel, IQuaneVelDescriptor src, string message, string title, QuaneVelEnumMessageTypes typ)
        {
            IAsyncResult ar = uikernel.BeginShowMessageBox(clsGuid.GetGuid(false), src, message, title, typ, null, null);
            return uikernel.EndShowMessageBox(ar);
        }

        /// <summary>
        /// Returns what the modal window's EndShowModalWindow gives back.
        /// </summary>
        public static string ShowModalWindow(IQuaneVelUIKernel uikernel, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, string typinfo = "", IQuaneVelControl ctrl = null)
        {
            IAsyncResult ar = uikernel.BeginShowModalWindow(clsGuid.GetGuid(false), src, uityp, typinfo, null, ctrl, false, null, null);
            return uikernel.EndShowModalWindow(ar);
        }

        /// <summary>
        /// False when the window refused to unload.
        /// </summary>
        public static bool UnloadWindow(IQuaneVelWindow wnd)
        {
            IAsyncResult ar = wnd.BeginUnload(clsGuid.GetGuid(false));
            return wnd.EndUnload(ar);
        }
    }
}
