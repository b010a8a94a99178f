using System;
using System.ComponentModel;


namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types
{
    /// <summary>
    /// Specifies the call modes
    /// </summary>
    [Flags]
    public enum CallModes
    {
        /// <summary>
        /// Method executes asynchronously (GUI safe)
        /// </summary>
        Asynchronous = 0x00000001,


        /// <summary>
        /// Method is used as a notification (conjunction with AsynchronousRequest)
        /// </summary>
        Notification = 0x00000010,


        /// <summary>
        /// Method invocation is being used as a request (conjunction with Asynchronous)
        /// </summary>
        Request = 0x00000100,


        /// <summary>
        /// Method invocation is being used as a callback
        /// </summary>
        Callback = 0x00001000,


        /// <summary>
        /// Method is marked as asynchronous notification
        /// </summary>
        AsynchronousNotification = Asynchronous | Notification,


        /// <summary>
        /// Mehtod is marked as an asynchrounous request
        /// </summary>
        AsynchronousRequest = Asynchronous | Request,


        /// <summary>
        /// Method is marked as an asynchronous callback
        /// </summary>
        AsynchronousCallback = Asynchronous | Callback,


        /// <summary>
        /// Method defined by an interface which in turn is defined to return a value
        /// </summary>
        ReturnValueRequired = 0x00010000,


        /// <summary>
        /// Method executes synchronously (GUI unsafe)
        /// </summary>
        /// <remarks>
        /// Will be translated to caller thread for now
        /// </remarks>
        Synchronous = 0x00100000,


        /// <summary>
        /// Method will be used as synchronous call from the owner and has synchronous execution
        /// After receiving this marked method, SocketToLibraryAddressTranslation will be called when crossing process boundaries to adapt the callback socket URL.
        /// After outside activation, NestedCallMode will be called inside this (sync) call to determine whether the call takes place asynchronously or synchronously
        /// </summary>
        NestedSynchronous = 0x01000000,



        /// <summary>
        /// Indicates a call takes place asynchronously in any way. Do not use to mark methods, use for internal checks only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        NestedAsynchronous = 0x10000000,
    }
}
