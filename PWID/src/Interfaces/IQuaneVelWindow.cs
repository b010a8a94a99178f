namespace PWID.Interfaces
{
    using PWID.EventArgs;
    using Enumerations;
    using System;


    /// <summary>
    /// Interface to instances that supports a selfdefined windowing.
    /// </summary>
    public interface IQuaneVelWindow : IQuaneVelDescriptor
    {
        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        string Caption { get;}

        /// <summary>
        /// Begins the set caption.
        /// </summary>
        /// <param name="invokeid">The invokeid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        IAsyncResult  BeginSetCaption(string invokeid, string caption, AsyncCallback callback, Object state);

        /// <summary>
        /// Ends the set caption.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        bool          EndSetCaption(IAsyncResult asyncResult);

        /// <summary>
        /// Occurs when [set caption event].
        /// </summary>
        event EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEvent;

        /// <summary>
        /// Begins the progress.
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <param name="statetext">The statetext.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        IAsyncResult BeginProgress(float progress, string statetext,AsyncCallback callback, Object state);

        /// <summary>
        /// Ends the progress.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        void         EndProgress(IAsyncResult asyncResult);

        /// <summary>
        /// Begins the show.
        /// </summary>
        /// <param name="invokeid">The invokeid.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        IAsyncResult BeginShow(string invokeid, AsyncCallback callback, Object state);

        /// <summary>
        /// Ends the show.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        Boolean      EndShow(IAsyncResult asyncResult);

        /// <summary>
        /// Occurs when [show event].
        /// </summary>
        event EventHandler<QuaneVelEventActionBaseArgs> ShowEvent;

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        IQuaneVelDescriptor  Source { get; }

        /// <summary>
        /// Gets the type of the window.
        /// </summary>
        /// <value>
        /// The type of the window.
        /// </value>
        QuaneVelEnumWindowTyp WindowTyp { get;}

        /// <summary>
        /// Gets the type of the user interface.
        /// </summary>
        /// <value>
        /// The type of the user interface.
        /// </value>
        QuaneVelEnumUserinterfaceType UiTyp { get;}

        /// <summary>
        /// Some additional information to the userinterface type
        /// </summary>
        string UiTypInfo { get; }

        /// <summary>
        /// Begins the unload.
        /// </summary>
        /// <param name="invokeid">The invokeid.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        IAsyncResult BeginUnload(string invokeid, AsyncCallback callback = null, Object state = null);

        /// <summary>
        /// Ends the unload.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        bool         EndUnload(IAsyncResult asyncResult);

        /// <summary>
        /// Occurs when [unload valid event].
        /// </summary>
        event EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEvent;

        /// <summary>
        /// Occurs when [unload event].
        /// </summary>
        event EventHandler<QuaneVelEventActionBaseArgs> UnloadEvent;

        /// <summary>
        /// Occurs when [loaded event].
        /// </summary>
        event EventHandler<QuaneVelEventBaseArgs> LoadedEvent;
    }




    /// <summary>
    /// Interface to instances that supports a selfdefined windowing.
    /// </summary>
    public interface IQuaneVelWindow1 : IQuaneVelWindow, IQuaneVelDescriptor
    {
        /// <summary>
        /// Begins the unload.
        /// </summary>
        /// <param name="invokeid">The invokeid.</param>
        /// <param name="verbose">if set to <c>true</c> [verbose].</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        IAsyncResult BeginUnload(string invokeid, bool verbose, AsyncCallback callback, Object state);

        /// <summary>
        /// Cancels the unload.
        /// </summary>
        /// <param name="result">The result.</param>
        Boolean CancelUnload(IAsyncResult result);


        /// <summary>
        /// Gets the progress cancellation token.
        /// </summary>
        /// <value>
        /// The progress cancellation token.
        /// </value>
        System.Threading.CancellationToken ProgressCancellationToken { get; }
    }
}
