/*
 * Declares kernel lifecycle and catalogue operations as asynchronous Begin/End pairs, with each
 * End call taking the IAsyncResult its Begin returned. Besides initialisation, language and
 * termination, it creates plant nodes under a parent from persistent data, builds the device
 * object list with an option to force a catalogue refresh, and saves the device catalogue.
 * UserAuthentication exposes the internal authentication component.
 */
namespace PWID.Intern.Interfaces
{
    using PWID.Interfaces;
    using System;

    /// <summary>
    /// Internal kernel contract; it is initialised with the UI kernel, while other components
    /// receive the IQuaneVelKernel.
    /// </summary>
    public interface IQuaneVelKernelInt
    {
        IAsyncResult BeginCreatePlantNodeFromBlob(IQuaneVelPlantNode parent, IQuaneVelPersistentDataItem data, AsyncCallback callback, object state);
        IQuaneVelPlantNode EndCreatePlantNodeFromBlob(IAsyncResult asyncResult);
        IAsyncResult BeginInitialise(IQuaneVelUIKernel kernel, AsyncCallback callback, object state);
        bool EndInitialise(IAsyncResult asyncResult);
        IAsyncResult BeginInitialiseDeviceObjectList(bool forcerefreshdevicecatalogue, AsyncCallback callback, object state);
        void EndInitialiseDeviceObjectList(IAsyncResult asyncResult);
        IAsyncResult BeginSaveDeviceCatalogue(AsyncCallback callback, object state);
        bool EndSaveDeviceCatalogue(IAsyncResult asyncResult);
        /// <summary>
        /// callback and state default to null, so a caller may pass only the language id.
        /// </summary>
        IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback = null, object state = null);
        bool EndSetLanguage(IAsyncResult asyncResult);
        IAsyncResult BeginTerminate(AsyncCallback callback, object state);
        void EndTerminate(IAsyncResult asyncResult);

        IQuaneVelUserAuthenticationInt UserAuthentication { get; }
        int Language { get; }
    }
}
