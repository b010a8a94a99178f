/*
 * Hosts a Windows Forms control taken from a clsStateDTMWindow state inside a WindowsFormsHost,
 * and acts toward that control as its window and descriptor. SetDataContext reads the control and
 * its source from the state, begins its initialisation with this object as the window, docks it
 * into the host and, for IQuaneVelControl1 controls, subscribes to their unload request and calls
 * BeginShow. The asynchronous window operations only complete the caller's async result, and the
 * window events keep no handlers. CloseControl detaches the control under m_LockObject and runs a
 * close action through the model, putting the control back if that action fails. A user-requested
 * unload sets m_UserUnload, after which CloseControl returns true without starting a close action.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IxmeLix5;

using PWBaseAddin;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.ActionClasses;
using PWDCWPF.Classes;
using PWDCWPF.Classes.States;
using PWDCWPF.Classes.Actions;
using PWID;
using PWID.EventArgs;
using PWID.Enumerations;
using PWID.Interfaces;
using PWDCWPF.Interfaces;

namespace PWDCWPF.Controls.States
{
  /// <summary>
  /// Interaction logic for ctrlStateWpfDTMWindow.xaml
  /// </summary>
  public partial class ctrlStateWpfDTMWindow : ctrlStateWpf, IQuaneVelWindow, IQuaneVelDescriptor, IDtmUI
  {
    #region Members
    
    /// <summary>
    /// Guards the swap of m_PWCtrl in CloseControl and its restore after a failed close, so two
    /// callers never both take the same control.
    /// </summary>
    object m_LockObject = new object();
    /// <summary>
    /// Identifier reported through IQuaneVelDescriptor.Id; it is created once per instance.
    /// </summary>
    string m_ID = clsGuid.GetGuid(false);
    IQuaneVelControl m_PWCtrl;
    IQuaneVelDescriptor m_Source;
    /// <summary>
    /// Set by PWCtrl_RequestUnloadEvent; once true, CloseControl skips the close action and just
    /// reports success.
    /// </summary>
    bool m_UserUnload;

    #endregion
    #region Constructors

    public ctrlStateWpfDTMWindow()
    {
      this.InitializeComponent();
    }

    #endregion
    #region Protected methods

    protected override void SetDataContext()
    {
      // Marks control initialisation as active for the whole setup; the empty catch below lets the
      // reset after it run even when setup throws.
      StateMachine.MainUi.ControlInitializationActive = true;

      try
      {
        clsStateDTMWindow state = State as clsStateDTMWindow;

        m_PWCtrl = state.Ctrl;
        m_Source = state.Source;

        if (m_PWCtrl != null)
        {
          System.Windows.Forms.UserControl ctrl = m_PWCtrl as System.Windows.Forms.UserControl;
          IQuaneVelControl1 ctrl2 = m_PWCtrl as IQuaneVelControl1;

          // Initialisation is started before the control is placed in the host, passing this
          // object as window together with UiTyp (default enum value) and UiTypInfo (empty
          // string).
          m_PWCtrl.BeginInitialise(this, m_Source, UiTyp, UiTypInfo, null, null);

          // Fill docking makes the Forms control take the whole area of the host.
          ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
          this.hostWindowsForms.Child = ctrl;
          this.hostWindowsForms.Visibility = System.Windows.Visibility.Visible;

          if (ctrl2 != null)
          {
            // Only controls that implement IQuaneVelControl1 can request an unload or receive
            // BeginShow.
            ctrl2.RequestUnloadEvent += PWCtrl_RequestUnloadEvent;
            ctrl2.BeginShow(null, null);
          }
        }
      }
      catch
      {
      }
      StateMachine.MainUi.ControlInitializationActive = false;
    }

    #endregion
    #region Public methods

    /// <summary>
    /// The base state is terminated first, then the outcome of CloseControl is returned, so a close
    /// action that fails shows up as false here.
    /// </summary>
    public override bool Terminate()
    {
      base.Terminate();

      return CloseControl();
    }
      
    #endregion
    #region Interface IQuaneVelWindow

    /// <summary>
    /// The caption reported to the hosted control is always empty.
    /// </summary>
    string IQuaneVelWindow.Caption
    {
      get 
      {
        return "";
      }
    }

    /// <summary>
    /// The inner try only sets result to true, so the async result is always completed with true;
    /// nothing here reads the caption carried by the parameter.
    /// </summary>
    private void ActionSetCaption(object state)
    {
      try
      {
        bool result = false;
        AsyncResult<Boolean> asyncresult = (AsyncResult<Boolean>)((ActionParameter)state).AsyncResult;

        Exception exception = null;
        try
        {
          result = true;
        }
        catch (Exception e)
        {
          exception = e;
        }
        if (exception != null)
        {
          asyncresult.SetAsCompleted(exception, false);
        }
        else
        {
          asyncresult.SetAsCompleted(result, false);
        }
      }
      catch (Exception e)
      {
        PWDebug.ShowException(e);
      }
    }

    IAsyncResult IQuaneVelWindow.BeginSetCaption(string invokeid, string caption, AsyncCallback callback, object state)
    {
      // The callback and state are wrapped in an AsyncResult<bool> so that EndSetCaption can read
      // the boolean back through EndActionBool.
      return AsyncResultFactory.StartAction(new ActionParameterResult1<String>(new AsyncResult<bool>(callback, state), invokeid, caption), ActionSetCaption);
    }

    bool IQuaneVelWindow.EndSetCaption(IAsyncResult asyncResult)
    {
      return AsyncResultFactory.EndActionBool(asyncResult);
    }

    /// <summary>
    /// Completes the async result without a value; the progress value and state text carried by the
    /// parameter are not read.
    /// </summary>
    private void ActionProgress(object state)
    {
      try
      {
        AsyncResultNoResult asyncresult = (AsyncResultNoResult)((ActionParameter)state).AsyncResult;

        Exception exception = null;
        if (exception != null)
        {
          asyncresult.SetAsCompleted(exception, false);
        }
        else
        {
          asyncresult.SetAsCompleted(null, false);
        }
      }
      catch (Exception e)
      {
        PWDebug.ShowException(e);
      }
    }

    IAsyncResult IQuaneVelWindow.BeginProgress(float progress, string statetext, AsyncCallback callback, object state)
    {
      // The invoke id passed on is empty, since BeginProgress receives none.
      return AsyncResultFactory.StartAction(new ActionParameterResult2<Single, String>(new AsyncResult<bool>(callback, state), "", progress, statetext), ActionProgress);
    }

    void IQuaneVelWindow.EndProgress(IAsyncResult asyncResult)
    {
      AsyncResultFactory.EndAction(asyncResult);
    }

    /// <summary>
    /// Same completion pattern as ActionSetCaption: the show request is answered with true.
    /// </summary>
    private void ActionShow(object state)
    {
      try
      {
        bool result = false;
        AsyncResult<Boolean> asyncresult = (AsyncResult<Boolean>)((ActionParameter)state).AsyncResult;

        Exception exception = null;
        try
        {
          result = true;
        }
        catch (Exception e)
        {
          exception = e;
        }
        if (exception != null)
        {
          asyncresult.SetAsCompleted(exception, false);
        }
        else
        {
          asyncresult.SetAsCompleted(result, false);
        }
      }
      catch (Exception e)
      {
        PWDebug.ShowException(e);
      }
    }

    IAsyncResult IQuaneVelWindow.BeginShow(string invokeid, AsyncCallback callback, object state)
    {
      return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), ""), ActionShow);
    }

    bool IQuaneVelWindow.EndShow(IAsyncResult asyncResult)
    {
      return AsyncResultFactory.EndActionBool(asyncResult);
    }

    public IQuaneVelDescriptor Source
    {
      get 
      { 
        return m_Source; 
      }
    }

    QuaneVelEnumWindowTyp IQuaneVelWindow.WindowTyp
    {
      get 
      {
        return QuaneVelEnumWindowTyp.Dtm;  
      }
    }

    /// <summary>
    /// Same completion pattern as ActionSetCaption: the unload request is answered with true
    /// without closing anything.
    /// </summary>
    private void ActionUnload(object state)
    {
      try
      {
        bool result = false;
        AsyncResult<Boolean> asyncresult = (AsyncResult<Boolean>)((ActionParameter)state).AsyncResult;

        Exception exception = null;
        try
        {
          result = true;
        }
        catch (Exception e)
        {
          exception = e;
        }
        if (exception != null)
        {
          asyncresult.SetAsCompleted(exception, false);
        }
        else
        {
          asyncresult.SetAsCompleted(result, false);
        }
      }
      catch (Exception e)
      {
        PWDebug.ShowException(e);
      }
    }

    IAsyncResult IQuaneVelWindow.BeginUnload(string invokeid, AsyncCallback callback, object state)
    {
      return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), ""), ActionUnload);
    }

    bool IQuaneVelWindow.EndUnload(IAsyncResult asyncResult)
    {
      return AsyncResultFactory.EndActionBool(asyncResult);
    }

    /// <summary>
    /// These event accessors are empty, so handlers added here are neither stored nor raised.
    /// </summary>
    event EventHandler<QuaneVelEventCancelBaseArgs> IQuaneVelWindow.UnloadValidEvent
    {
      add
      {
      }
      remove
      {
      }
    }

    event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelWindow.UnloadEvent
    {
      add
      {
      }
      remove
      {
      }
    }

    event EventHandler<QuaneVelEventBaseArgs> IQuaneVelWindow.LoadedEvent
    {
      add
      {
      }
      remove
      {
      }
    }

    event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelWindow.SetCaptionEvent
    {
      add
      {
      }
      remove
      {
      }
    }

    event EventHandler<QuaneVelEventActionBaseArgs> IQuaneVelWindow.ShowEvent
    {
      add
      {
      }
      remove
      {
      }
    }
    #endregion
    #region Interface IQuaneVelDescriptor

    public string Id
    {
      get { return m_ID; }
    }

    public string Version
    {
      get { return ""; }
    }

    public QuaneVelEnumObjectTyp ObjectTyp
    {
      get { return QuaneVelEnumObjectTyp.GUI; }
    }
    #endregion
    #region Privat methods

    /// <summary>
    /// The flag is set before OnStateDone so that any CloseControl that runs afterwards returns
    /// true without starting another close action.
    /// </summary>
    private void PWCtrl_RequestUnloadEvent(object sender, QuaneVelEventCancelBaseArgs e)
    {
      m_UserUnload = true;

      OnStateDone(e);
    }

    #endregion
    #region Interface IDtmUI
    
    /// <summary>
    /// Takes m_PWCtrl under the lock and clears it, so only one caller works with a given control.
    /// If the model's close action fails, the control is put back so a later call can try again. On
    /// success the state machine is forced back to the previous state.
    /// </summary>
    public bool CloseControl()
    {
      bool result = false;
      IQuaneVelControl pwctrl = null;

      lock(m_LockObject)
      {
        pwctrl = m_PWCtrl;
        m_PWCtrl = null;
      }

      // Example: a control that is already closed (m_PWCtrl null) or that asked for its own unload
      // takes the else branch and yields true.
      if (pwctrl != null && m_UserUnload == false)
      {
        IQuaneVelControl1 ctrl2 = pwctrl as IQuaneVelControl1;
        List<clsBaseAction> actions = new List<clsBaseAction>();
        
        actions.Add(new clsActionCloseUI(StateMachine.Addin, pwctrl, false));

        if (ctrl2 != null)
        {
          // The unload-request handler is detached before the close action is started.
          ctrl2.RequestUnloadEvent -= PWCtrl_RequestUnloadEvent;
        }

        result = this.Model.StartAction(this.Addin.GetText(enumTextItem.UnloadWindow), actions);

        if (result)
        {
          StateMachine.ForcePreviousState(State, false, true);
        }
        if (result == false)
        {
          lock(m_LockObject)
          {
            m_PWCtrl = pwctrl;
          }
        }
      }
      else
      {
        result = true;
      }

      return result;
    }

    public QuaneVelEnumUserinterfaceType UiTyp
    {
      get 
      {
        // The default value of the enum is reported as UI type, and UiTypInfo below is empty.
        return default(QuaneVelEnumUserinterfaceType);
      }
    }

    public string UiTypInfo
    {
      get 
      {
        return "";            
      }
    }

    /// <summary>
    /// Both IDtmUI show methods report success without changing the hosted control.
    /// </summary>
    bool PWDCWPF.Interfaces.IDtmUI.ShowUi(PWID.Enumerations.QuaneVelEnumUserinterfaceType uitype, string uiinfo)
    {
      return true;
    }

    bool PWDCWPF.Interfaces.IDtmUI.ShowDefaultUi()
    {
      return true;
    }

    #endregion
  }
}
