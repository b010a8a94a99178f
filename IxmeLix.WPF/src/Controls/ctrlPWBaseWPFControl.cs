using System;

using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;

namespace IxmeLix.WPF.Controls
{
    /// <summary>
    /// WPF twin of IxmeLix5's ctrlPWBase: the control that the UI kernel loads for a window when the
    /// WPF representation is chosen. Start, language change, show and unload each run as an
    /// asynchronous action on the GUI thread invoker and call a virtual hook that derived controls
    /// override.
    /// </summary>
    public class ctrlPWBaseWPFControl : ctrlBaseWpf, IQuaneVelDescriptor, IQuaneVelInfomation, IQuaneVelControl2
    {
        private clsPWBase m_PWBase;
        private IQuaneVelDescriptor m_PWBaseDesc;
        private IQuaneVelInfomation m_PWBaseInfo;
        /// <summary>
        /// Set on the first initialise; later initialise calls keep it unchanged.
        /// </summary>
        private IQuaneVelDescriptor m_Source;
        private QuaneVelEnumUserinterfaceType m_UiTyp;
        private string m_UiTypInfo = "";
        private IQuaneVelWindow m_Wnd;
        private int m_LanguageId;
        private string m_Caption = "";
        private System.Drawing.Size m_StandardSize;

        public event EventHandler<QuaneVelEventCancelBaseArgs> RequestUnloadEvent;
        public event EventHandler<QuaneVelEventBaseArgs> StandardSizeChanged;

        public ctrlPWBaseWPFControl()
        {
            m_PWBase = new clsPWBaseCls();
            // Descriptor and info calls are forwarded to the same base object through two
            // interface views.
            m_PWBaseDesc = m_PWBase;
            m_PWBaseInfo = m_PWBase;
            this.Loaded += ctrlPWBaseWPFControl_Loaded;
        }

        private void ctrlPWBaseWPFControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            OnLoaded();
        }

        /// <summary>
        /// Called each time the control is laid out in its window (the Loaded event), e.g. to
        /// set the keyboard focus.
        /// </summary>
        protected virtual void OnLoaded()
        {
        }

        /// <summary>
        /// Called once when the window shows the control the first time; the window and the
        /// source object are set then.
        /// </summary>
        protected virtual bool OnControlInitialise()
        {
            return true;
        }

        /// <summary>
        /// Called when the window shows the control, or shows it again.
        /// </summary>
        protected virtual void OnShow()
        {
        }

        /// <summary>
        /// Called when the window closes and unloads the control; false keeps it loaded.
        /// </summary>
        protected virtual bool OnControlUnload()
        {
            return true;
        }

        /// <summary>
        /// Called after the language id has changed; it can be read through Language.
        /// </summary>
        protected virtual void OnLanguage()
        {
        }

        protected void OnRequestUnloadEvent(QuaneVelEventCancelBaseArgs e)
        {
            if (RequestUnloadEvent != null)
                RequestUnloadEvent(this, e);
        }

        protected void SetStandardSize(System.Drawing.Size size)
        {
            m_StandardSize = size;

            // Fires with empty arguments. Listeners read the new value through StandardSize.
            if (StandardSizeChanged != null)
                StandardSizeChanged(this, new QuaneVelEventBaseArgs());
        }

        /// <summary>
        /// The object whose window this is (the add-in, a project node, ...).
        /// </summary>
        public IQuaneVelDescriptor SourceObject
        {
            get { return m_Source; }
        }

        /// <summary>
        /// The window that holds this control.
        /// </summary>
        protected IQuaneVelWindow Wnd
        {
            get { return m_Wnd; }
        }

        /// <summary>
        /// The window that holds this control, under the name the add-in controls use.
        /// </summary>
        protected IQuaneVelWindow ControlParent
        {
            get { return m_Wnd; }
        }

        /// <summary>
        /// The caption of the holding window; a new value is passed on to the window once it is
        /// known.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;
                if (m_Wnd != null)
                    m_Wnd.BeginSetCaption(clsGuid.GetGuid(false), value, null, null);
            }
        }

        string IQuaneVelDescriptor.Id
        {
            get { return m_PWBaseDesc.Id; }
        }

        QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp
        {
            get { return QuaneVelEnumObjectTyp.COMPONENT_PWBASE; }
        }

        string IQuaneVelDescriptor.Version
        {
            get { return m_PWBaseDesc.Version; }
        }

        string IQuaneVelInfomation.Company
        {
            get { return m_PWBaseInfo.Company; }
        }

        System.Drawing.Icon IQuaneVelInfomation.CompanyIcon
        {
            get { return m_PWBaseInfo.CompanyIcon; }
        }

        string IQuaneVelInfomation.Description
        {
            get { return "QuaneVel Window"; }
        }

        System.Drawing.Icon IQuaneVelInfomation.Icon
        {
            get { return m_PWBaseInfo.Icon; }
        }

        string IQuaneVelInfomation.Name
        {
            get { return m_PWBaseInfo.Name; }
        }

        public IAsyncResult BeginInitialise(IQuaneVelWindow wnd, IQuaneVelDescriptor srcobj, QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback = null, object state = null)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult4<IQuaneVelWindow, IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string>(new AsyncResult<bool>(callback, state), "", wnd, srcobj, typ, typinfo), ActionInitialize, SharedVariables.PWGuiThreadInvoker);
        }

        private void ActionInitialize(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool retval = false;
                ActionParameterResult4<IQuaneVelWindow, IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string> aar = (ActionParameterResult4<IQuaneVelWindow, IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string>)state;
                AsyncResult<bool> ar = (AsyncResult<bool>)aar.AsyncResult;
                Exception error = null;

                try
                {
                    m_Wnd = aar.Result1;

                    if (m_Source == null)
                    {
                        m_Source = aar.Result2;
                        m_UiTyp = aar.Result3;
                        m_UiTypInfo = aar.Result4;
                    }

                    retval = OnControlInitialise();
                }
                catch (Exception err)
                {
                    error = err;
                }

                if (error != null)
                    ar.SetAsCompleted(error, false);
                else
                    ar.SetAsCompleted(retval, false);

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        public bool EndInitialise(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        public IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<int>(new AsyncResult<bool>(callback, state), "", languageid), ActionSetLanguage, SharedVariables.PWGuiThreadInvoker);
        }

        private void ActionSetLanguage(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool retval = false;
                ActionParameterResult1<int> aar = (ActionParameterResult1<int>)state;
                AsyncResult<bool> ar = (AsyncResult<bool>)aar.AsyncResult;
                Exception error = null;

                try
                {
                    // Stored before OnLanguage runs, so the hook can read it through Language.
                    m_LanguageId = aar.Result1;
                    OnLanguage();
                    retval = true;
                }
                catch (Exception err)
                {
                    error = err;
                }

                if (error != null)
                    ar.SetAsCompleted(error, false);
                else
                    ar.SetAsCompleted(retval, false);

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        public bool EndSetLanguage(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        public IAsyncResult BeginShow(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new IxmeLix5.ActionParameter(new AsyncResultNoResult(callback, state), ""), ActionShow, SharedVariables.PWGuiThreadInvoker);
        }

        private void ActionShow(object state)
        {
            try
            {
                PWDebug.TraceIn();

                AsyncResultNoResult ar = (AsyncResultNoResult)((IxmeLix5.ActionParameter)state).AsyncResult;
                Exception error = null;

                try
                {
                    OnShow();
                }
                catch (Exception err)
                {
                    error = err;
                }

                if (error != null)
                    ar.SetAsCompleted(error, false);
                else
                    ar.SetAsCompleted(null, false);

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        public void EndShow(IAsyncResult asyncResult)
        {
            AsyncResultFactory.EndAction(asyncResult);
        }

        private void ActionUnload(object state)
        {
            try
            {
                PWDebug.TraceIn();

                bool retval = false;
                AsyncResult<bool> ar = (AsyncResult<bool>)((IxmeLix5.ActionParameter)state).AsyncResult;
                Exception error = null;

                try
                {
                    retval = OnControlUnload();
                    if (retval && m_PWBase != null)
                    {
                        m_PWBase.Dispose();
                        m_PWBase = null;
                    }
                }
                catch (Exception err)
                {
                    error = err;
                }

                if (error != null)
                    ar.SetAsCompleted(error, false);
                else
                    ar.SetAsCompleted(retval, false);

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        public IAsyncResult BeginUnload(AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new IxmeLix5.ActionParameter(new AsyncResult<bool>(callback, state), ""), ActionUnload, SharedVariables.PWGuiThreadInvoker);
        }

        public bool EndUnload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        public virtual bool RestoreModalWindowPosition
        {
            get { return false; }
        }

        public QuaneVelEnumUserinterfaceType UiTyp
        {
            get { return m_UiTyp; }
        }

        public string UiTypInfo
        {
            get { return m_UiTypInfo; }
        }

        /// <summary>
        /// The language id of the frame (an LCID), not the WPF element's XmlLanguage.
        /// </summary>
        public new int Language
        {
            get { return m_LanguageId; }
        }

        public System.Drawing.Size StandardSize
        {
            get
            {
                // Falls back to the rendered size until SetStandardSize stores a non-empty size.
                if (m_StandardSize.IsEmpty)
                    return new System.Drawing.Size((int)ActualWidth, (int)ActualHeight);

                return m_StandardSize;
            }
        }
    }
}
