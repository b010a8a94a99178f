using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.GuiThreadAccess
{
  #region class HiddenDispatherWindow
  /// <summary> 
  ///   Message pump that receives Windows message in STAThread for later execution. 
  /// </summary>
  internal sealed class HiddenDispatherWindow : NativeWindow, IDisposable
  {
    #region Members
    
    internal const string BrinoLinHiddenWindow = "PrireLin.Framework";

    /// <summary>
    ///   <see cref="Queue"/> containing the <see cref="AsyncDelegateContainer"/> to execute in the STAThread.
    /// </summary>
    private readonly Queue _delegateQueue;

    /// <summary>
    ///   the Id of the message registered to indicate that the GUI thread may execut pending delegates.
    /// </summary>
    private readonly int _internalExecuteMessageId;

    /// <summary>
    ///   Flag to prevent reenterance into <see cref="WndProc"/>, 
    ///   happens when frame or DTM calls <see cref="Application.DoEvents"/>.
    /// </summary>
    private bool _doEventsGuard;

    /// <summary>
    ///   Flag for disposal.
    /// </summary>
    private bool _disposed;
    #endregion Members


    [DllImport("user32", CharSet = CharSet.Auto)]
    private static extern int RegisterWindowMessage(string msg);

    [DllImport("user32", CharSet = CharSet.Auto)]
    // ReSharper disable InconsistentNaming
    private static extern bool PostMessage(HandleRef hwnd, int msg, IntPtr wparam, IntPtr lparam);
    // ReSharper restore InconsistentNaming

    #region Creater Destructor

    /// <summary> 
    ///   Constructor 
    /// </summary>
    public HiddenDispatherWindow()
    {
      // Other threads enqueue while the GUI thread dequeues.
      _delegateQueue = Queue.Synchronized(new Queue());

      // A new GUID as the name gives this instance a message id that no other window registers.
      // RegisterWindowMessage returns 0 on failure.
      _internalExecuteMessageId = RegisterWindowMessage(Guid.NewGuid().ToString());
    }

    #endregion Creater Destructor

    #region Dispose

    /// <summary>
    ///   Dispose resources this Instance holds.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this); //remove this one from finalizer queue
    }

    /// <summary> 
    ///  Dispose resources this Instance holds.
    /// </summary>
    private void Dispose(bool disposing)
    {
      lock (this)
      {
        // A second Dispose does nothing.
        if (disposing && !_disposed)
        {
          _disposed = true;

          // Once the handle is destroyed, no posted trigger arrives, so pending work runs here on
          // the disposing thread.
          while (_delegateQueue.Count > 0)
          {
            AsyncDelegateContainer container = _delegateQueue.Dequeue() as AsyncDelegateContainer;
            container.Invoke();
          }

          // Destroy local handle:
          DestroyHandle();
        }
      }
    }

    #endregion Dispose

    #region Handle Management

    /// <summary>
    ///   Create the Windows Handle used to identify this Window.<br/>
    ///   Hidden window that is never shown.
    /// </summary>
    public void CreateHandle()
    {
      CreateParams cp = new CreateParams();
      cp.Caption = BrinoLinHiddenWindow;//this is important, as we identify this window via this caption/title
      cp.ClassStyle = 0;
      cp.ExStyle = 0;
      cp.Parent = IntPtr.Zero;
      cp.X = 100;
      cp.Y = 100;
      cp.Height = 100;
      cp.Width = 100;
      CreateHandle(cp);
    }

    #endregion Handle Management

    #region Invoke

    /// <summary>
    ///   Executes the provided delegates and their parameters in the STAThread.
    /// </summary>
    /// <param name="container">the Delegates that is to be executed in te STAThread.
    /// </param>
    public void BeginInvoke(AsyncDelegateContainer container)
    {
      DbC.RequireNotDisposed(this, _disposed);

      _delegateQueue.Enqueue(container);
      TriggerGuiThread();
    }

    /// <summary>
    ///   Executes the delegate directly in the thread this method is called.
    /// </summary>
    /// <param name="method">the method to execute.</param>
    /// <param name="args">
    ///   the parameter to apply to the delegate when it is finally executed.
    /// </param>
    /// <returns>the object returned from the executed delegate.</returns>
    public object ExecuteDirect(Delegate method, object[] args)
    {
      // The previous value is restored, not cleared, so a call made from within WndProc keeps the
      // outer guard set.
      bool oldDoEventsGuard = _doEventsGuard;
      _doEventsGuard = true;
      object ret;
      try
      {
        ret = method.DynamicInvoke(args);
      }
      finally
      {
        _doEventsGuard = oldDoEventsGuard;
      }

      // Any trigger that arrived while the guard was set was dropped, so a new one is posted to
      // run work queued during the call.
      TriggerGuiThread();
      return ret;
    }

    private void TriggerGuiThread()
    {
      // PostMessage does not wait for the work to run, and queued work runs later in order on the
      // thread that owns the handle.
      PostMessage(new HandleRef(this, Handle), _internalExecuteMessageId, IntPtr.Zero, IntPtr.Zero);
    }

    #endregion Invoke

    #region WndProc

    /// <summary> 
    ///   MessagePump, process the messages received by Window (reserved for internal use).
    /// </summary>
    /// <param name="m">The windows message to be processed</param> 
    protected override void WndProc(ref Message m)
    {
      // A zero id means registration failed, and it must not match message 0.
      if (_internalExecuteMessageId != 0 && m.Msg == _internalExecuteMessageId)
      {
        // A delegate that pumps messages re-enters here. The nested message is dropped rather than
        // draining the queue out of order, and the outer loop still runs anything queued
        // meanwhile, because it repeats until the queue is empty.
        if (!_doEventsGuard && !_disposed)
        {
          _doEventsGuard = true;

          while (_delegateQueue.Count > 0)
          {
            AsyncDelegateContainer container = _delegateQueue.Dequeue() as AsyncDelegateContainer;
            container.Invoke();
          }

          _doEventsGuard = false;
        }
        else
        {
          Log.Debug(this, "Reentered HiddenDispatherWindow.WndProc - happens only when " +
                          "a frame or DTM calls Application.DoEvents()", null);
        }
        // Handled messages never reach the default window procedure.
        return;
      }

      base.WndProc(ref m);
    }


    #endregion WndProc
  }

  #endregion class HiddenDispatherWindow
}
