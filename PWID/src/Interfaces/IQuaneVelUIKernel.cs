/*
 * Declares the user interface kernel. It gives access to add-ins, windows, system information,
 * program parameters, a GUI thread invoker and the underlying kernel. UI work runs as Begin/End
 * pairs: message boxes, modal, non-modal and progress windows, device and plant node menus, and
 * batched async actions. Many of these pair a Valid event with an action event. The second
 * interface adds an overload that takes a control, a WPF support flag and a settable main window
 * state.
 */
using PWID.Enumerations;
using PWID.EventArgs;
using System;
using System.Collections.ObjectModel;
namespace PWID.Interfaces
{
    public interface IQuaneVelUIKernel : IQuaneVelDescriptor
    {
        # region Properties
        /// <summary>
        /// Returns the IQuaneVelUIKernelAction declared below, which gives callers its direct and
        /// asynchronous project node actions.
        /// </summary>
        IQuaneVelUIKernelAction  Action { get; }

        ReadOnlyCollection<IQuaneVelAddinKernel>  AddinCollection { get; }

        IQuaneVelAddinKernel GetAddin(String id);

        IQuaneVelWindow GetWindow(String id);

        /// <summary>
        /// Takes no invokeid and has no companion event. Unlike the Show calls, whose End methods
        /// return a String, EndGetWindowControl returns the IQuaneVelWindow itself.
        /// </summary>
        IAsyncResult BeginGetWindowControl(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, String typinfo,  AsyncCallback callback, object state);

        IQuaneVelWindow EndGetWindowControl(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventSetExternalControlArgs> SetExternalControlEvent;


        IQuaneVelGUIThreadInvoker GUIThreadInvoker { get; }

        event EventHandler<QuaneVelEventBaseArgs> InitialiseFinishedEvent;

        Int32 Language { get; }

        IQuaneVelKernel QuaneVelKernel { get; }

        event EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs> PrepareUIKernelUnload;

        IQuaneVelProgramParameter  ProgramParameter { get; }
        
        IAsyncResult BeginShowDeviceMenu(String invokeid, IQuaneVelProjectNode node, AsyncCallback callback, object state);

        Boolean EndShowDeviceMenu(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionProjectNodeArgs> ShowDeviceMenuEvent;

        /// <summary>
        /// The message box result comes from EndShowMessageBox as a QuaneVelEnumMessageReturn.
        /// </summary>
        IAsyncResult BeginShowMessageBox(String invokeid, IQuaneVelDescriptor src, String message, String title, QuaneVelEnumMessageTypes typ, AsyncCallback callback, object state);

        QuaneVelEnumMessageReturn EndShowMessageBox(IAsyncResult asyncResult);

        event EventHandler<PWID.EventArgs.QuaneVelEventShowMessageBoxValidArgs> ShowMessageBoxValidEvent;

        event EventHandler<QuaneVelEventActionShowMessageBoxArgs> ShowMessageBoxEvent;

        /// <summary>
        /// The longer overload adds a control and defershowdialog. Both overloads take
        /// windowloadedcallback, a handler of the same type as WindowLoadEvent, separate from the
        /// AsyncCallback; the window result itself comes back as a String from EndShowModalWindow.
        /// </summary>
        IAsyncResult BeginShowModalWindow(String invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, String typinfo, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, IQuaneVelControl ctrl, bool defershowdialog, AsyncCallback callback, object state);

        IAsyncResult BeginShowModalWindow(String invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, String typinfo, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, AsyncCallback callback, object state);

        String EndShowModalWindow(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventShowWindowValidArgs> ShowModalWindowValidEvent;

        event EventHandler<QuaneVelEventActionShowWindowArgs> ShowModalWindowEvent;

        /// <summary>
        /// The non-modal progress window takes only a title. BeginShowProgressWindow also takes a
        /// window-loaded handler and defaults callback and state to null.
        /// </summary>
        IAsyncResult BeginShowNonModalProgressWindow(String invokeid, IQuaneVelDescriptor src,String title, AsyncCallback callback, object state);

        String EndShowNonModalProgressWindow(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventShowProgressWindowValidArgs> ShowNonModalProgressWindowValidEvent;

        event EventHandler<QuaneVelEventActionShowProgressWindowArgs> ShowNonModalProgressWindowEvent;

        IAsyncResult BeginShowPlantNodeMenu(String invokeid, IQuaneVelPlantNode node, AsyncCallback callback, object state);

        Boolean EndShowPlantNodeMenu(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventActionPlantNodeArgs> ShowPlantNodeMenuEvent;

        event EventHandler<QuaneVelEventProgressArgs> ProgressEvent;

        event EventHandler<QuaneVelEventSetExternalProgressWindowArgs> SetExternalProgressWindow;
        
        IAsyncResult BeginShowProgressWindow(String invokeid, IQuaneVelDescriptor src, String title, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback,     AsyncCallback callback = null, object state = null);

        String EndShowProgressWindow(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventShowProgressWindowValidArgs> ShowProgressWindowValidEvent;

        event EventHandler<QuaneVelEventActionShowProgressWindowArgs> ShowProgressWindowEvent;

        /// <summary>
        /// One overload passes an IQuaneVelControl; the other lets callback and state default to
        /// null. Those defaults are fixed into each caller at compile time through the interface
        /// type.
        /// </summary>
        IAsyncResult BeginShowWindow(String invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, String typinfo, IQuaneVelControl ctrl,     AsyncCallback callback, object state);

        IAsyncResult BeginShowWindow(String invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, String typinfo, AsyncCallback callback = null, object state = null);

        String EndShowWindow(IAsyncResult asyncResult);

        event EventHandler<PWID.EventArgs.QuaneVelEventShowWindowValidArgs> ShowWindowValidEvent;

        event EventHandler<PWID.EventArgs.QuaneVelEventActionShowWindowArgs> ShowWindowEvent;

        event EventHandler<PWID.EventArgs.QuaneVelEventSingleInstanceReloadedArgs> SingelInstanceReloadedEvent;

        /// <summary>
        /// Takes a read-only collection of action providers under one title, so several actions
        /// start with one call and finish with one Boolean End call.
        /// </summary>
        IAsyncResult BeginStartAsyncAction(String invokeid, String title, ReadOnlyCollection<IQuaneVelAsyncActionProvider> actioncol, AsyncCallback callback,     object state);

        Boolean EndStartAsyncAction(IAsyncResult asyncResult);

        event EventHandler<PWID.EventArgs.QuaneVelEventActionStartAsyncActionArgs> StartAsyncActionEvent;

        IQuaneVelSystemInformation  SystemInformation { get; }

        /// <summary>
        /// WindowCollection is read-only to callers. WindowLoadEvent and WindowUnloadEvent share
        /// QuaneVelEventWindowArgs with the windowloadedcallback parameters above.
        /// </summary>
        ReadOnlyCollection<IQuaneVelWindow>  WindowCollection { get; }

        event EventHandler<PWID.EventArgs.QuaneVelEventWindowArgs> WindowLoadEvent;

        event EventHandler<PWID.EventArgs.QuaneVelEventWindowArgs> WindowUnloadEvent;


        # endregion Properties
        # region Methods
        #endregion Methods
    }

    /// <summary>
    /// The added BeginGetWindowControl overload differs by the extra ctrl parameter. It has no End
    /// method of its own, leaving EndGetWindowControl from the base interface.
    /// </summary>
    public interface IQuaneVelUIKernel2 : IQuaneVelUIKernel, IQuaneVelDescriptor
    {
        # region Methods
        IAsyncResult BeginGetWindowControl(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp,     string typinfo, IQuaneVelControl ctrl, AsyncCallback callback, object state);
        # endregion Methods
        # region Properties
        bool WPFUiSupported { get; }
        /// <summary>
        /// The only settable property among these interfaces.
        /// </summary>
        Enumerations.QuaneVelEnumWindowState MainWindowState { get; set; }

        #endregion Properties
    }
    /// <summary>
    /// Mixes direct calls, which return their result at once, with Begin/End pairs for a node
    /// action and a node exchange.
    /// </summary>
    public interface IQuaneVelUIKernelAction
    {
        string ClipboardAddProjectNode(string invokeid, IQuaneVelProjectNode projectnode);
        /// <summary>
        /// typinfo is optional here. It is required in BeginDoProjectNodeAction, which also adds a
        /// verbose flag.
        /// </summary>
        string DoProjectNodeAction(string invokeid, IQuaneVelProjectNode projectnode, QuaneVelEnumUserinterfaceType uityp, string typinfo = "");
        IAsyncResult BeginDoProjectNodeAction(string invokeid, IQuaneVelProjectNode projectnode,
              QuaneVelEnumUserinterfaceType uityp, string typinfo,bool verbose, AsyncCallback callback, object state);
        string EndDoProjectNodeAction(IAsyncResult asyncResult);
        event EventHandler<QuaneVelEventActionBaseArgs> DoProjectNodeActionEvent;

        /// <summary>
        /// IQuaneVelProject.BeginExchangeProjectNode takes ids and ends with a string. This one
        /// takes a node and ends with an IQuaneVelProjectNode.
        /// </summary>
        IAsyncResult BeginExchangeProjectNode(string invokeid, IQuaneVelProjectNode prjnod, AsyncCallback  callback, object state);
        IQuaneVelProjectNode EndExchangeProjectNode(IAsyncResult asyncResult);
        event EventHandler<QuaneVelEventActionProjectNodeArgs> ExchangeProjectNodeEvent;

        /// <summary>
        /// NewProject returns a Boolean, while the two add methods after it return strings.
        /// </summary>
        bool NewProject(string invokeid,string name, QuaneVelEnumSaveMode mode);
        string ProjectAddCatalogueNode(string invokeid, IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode);
        string ProjectAddClipboardNode(string invokeid, IQuaneVelProjectNode parent, IQuaneVelClipboardNode clipboardnode);
    }
}
