using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix5;

namespace PWBaseAddin.BaseClasses
{
    /// <summary>
    /// Base of every QuaneVel add-in. The frame loads the add-in from its PWADDIN registry key as
    /// IQuaneVelAddinKernel and calls it through the Begin/End pairs; this class answers each
    /// call through the protected methods an add-in overrides (InitializeObject, SetMenu,
    /// GetUserInterfaceControlName, OnStartApplication, OnLanguage, UnloadObject). Every call is
    /// completed on the caller's thread before Begin returns.
    /// </summary>
    public abstract class clsPWBaseAddin : clsPWBase, IQuaneVelAddinKernel, IQuaneVelControlInformation, IQuaneVelDescriptor, IQuaneVelInfomation
    {
        private readonly string m_Id;
        private string m_Version = "";
        private string m_Name = "";
        private string m_Description = "";
        private string m_Company = "";
        private Icon m_Icon;
        private Icon m_CompanyIcon;
        private int m_Language = 1033;
        private IQuaneVelUIKernel2 m_UIKernel;

        public event EventHandler<QuaneVelEventMenuChangedArgs> MenuChangedEvent;

        protected clsPWBaseAddin(string id) : base(id)
        {
            m_Id = id;
        }

        #region Settings of the derived add-in

        /// <summary>
        /// Sets the version the add-in reports as IQuaneVelDescriptor.Version.
        /// </summary>
        protected void SetQuaneVelDescriptor(string version)
        {
            m_Version = version;
        }

        /// <summary>
        /// Sets what the add-in reports as IQuaneVelInfomation: its fixed name, the text shown to the
        /// user, its icon, the company and the company icon (icons may be null).
        /// </summary>
        protected void SetQuaneVelInformation(string name, string description, Icon icon, string company, Icon companyicon)
        {
            m_Name = name;
            m_Description = description;
            m_Icon = icon;
            m_Company = company;
            m_CompanyIcon = companyicon;
        }

        #endregion

        #region Properties

        public string Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// The add-in's name and version as set by SetQuaneVelInformation/SetQuaneVelDescriptor.
        /// </summary>
        public string Name => m_Name;

        public string Version => m_Version;

        /// <summary>
        /// The frame's UI kernel, handed over by BeginInitialise.
        /// </summary>
        public IQuaneVelUIKernel2 UIKernel
        {
            get { return m_UIKernel; }
        }

        /// <summary>
        /// True when the frame shows WPF user interfaces.
        /// </summary>
        public bool WPFControlUISupported
        {
            get { return m_UIKernel != null && m_UIKernel.WPFUiSupported; }
        }

        /// <summary>
        /// The language id last set by BeginSetLanguage.
        /// </summary>
        public int Language
        {
            get { return m_Language; }
        }

        public virtual QuaneVelEnumAddinTyp AddinTyp
        {
            get { return QuaneVelEnumAddinTyp.ADDINTYP_PLAIN; }
        }

        protected override string IQuaneVelDescriptor_id
        {
            get { return m_Id; }
        }

        protected override QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp
        {
            get { return QuaneVelEnumObjectTyp.ID_PWADDIN; }
        }

        protected override string IQuaneVelInfomation_Name
        {
            get { return m_Name; }
        }

        #endregion

        #region Overridables

        /// <summary>
        /// Called once the UI kernel is known; false makes the frame drop the add-in.
        /// </summary>
        protected virtual bool InitializeObject()
        {
            return true;
        }

        /// <summary>
        /// Called when the frame unloads the add-in; false keeps it loaded.
        /// </summary>
        protected virtual bool UnloadObject()
        {
            return true;
        }

        /// <summary>
        /// Called after the language has changed (Language holds the new id).
        /// </summary>
        protected virtual void OnLanguage()
        {
        }

        /// <summary>
        /// Fills the menu of the given type; the base adds nothing.
        /// </summary>
        protected virtual void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
        {
        }

        /// <summary>
        /// Names the control class (namespace and class) of a user interface type; null means the
        /// add-in has no user interface of that type.
        /// </summary>
        protected virtual QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            return null;
        }

        /// <summary>
        /// Starts a user interface the add-in opens itself; returns its reference id, or "" when it
        /// leaves the type to the base (which opens the control GetUserInterfaceControlName names).
        /// </summary>
        protected virtual string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            return "";
        }

        /// <summary>
        /// Closes a user interface started by OnStartApplication.
        /// </summary>
        protected virtual bool OnTerminateApplication(string refid)
        {
            bool ret = true;
            if (m_UIKernel != null && !string.IsNullOrEmpty(refid))
            {
                IQuaneVelWindow wnd = m_UIKernel.GetWindow(refid);
                if (wnd != null)
                {
                    ret = AsyncActionHelper.UnloadWindow(wnd);
                }
            }
            return ret;
        }

        /// <summary>
        /// Tells the frame that a menu has changed, so that it asks for it again.
        /// </summary>
        protected void OnMenuChangedEvent(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
        {
            MenuChangedEvent?.Invoke(this, new QuaneVelEventMenuChangedArgs(typ, node));
        }

        #endregion

        #region IQuaneVelAddinKernel

        IAsyncResult IQuaneVelAddinKernel.BeginInitialise(IQuaneVelUIKernel kernel, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                m_UIKernel = kernel as IQuaneVelUIKernel2;
                if (m_UIKernel == null)
                {
                    return false;
                }
                m_Language = m_UIKernel.Language;
                return InitializeObject();
            });
        }

        bool IQuaneVelAddinKernel.EndInitialise(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        IAsyncResult IQuaneVelAddinKernel.BeginSetLanguage(int languageid, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                m_Language = languageid;
                OnLanguage();
                return true;
            });
        }

        bool IQuaneVelAddinKernel.EndSetLanguage(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        IAsyncResult IQuaneVelAddinKernel.BeginGetMenu(QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () =>
            {
                List<QuaneVelMenuItem> menu = new List<QuaneVelMenuItem>();
                SetMenu(menu, typ, node);
                return menu.AsReadOnly();
            });
        }

        ReadOnlyCollection<QuaneVelMenuItem> IQuaneVelAddinKernel.EndGetMenu(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<ReadOnlyCollection<QuaneVelMenuItem>>(asyncResult);
        }

        IAsyncResult IQuaneVelAddinKernel.BeginStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () => StartApplication(typ, typinfo));
        }

        string IQuaneVelAddinKernel.EndStartApplication(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        IAsyncResult IQuaneVelAddinKernel.BeginTerminateApplication(string refid, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () => OnTerminateApplication(refid));
        }

        bool IQuaneVelAddinKernel.EndTerminateApplication(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        IAsyncResult IQuaneVelAddinKernel.BeginUnload(AsyncCallback callback, object state)
        {
            return Complete(callback, state, () => UnloadObject());
        }

        bool IQuaneVelAddinKernel.EndUnload(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        #endregion

        #region IQuaneVelControlInformation

        IAsyncResult IQuaneVelControlInformation.BeginGetUserInterfaceInfo(QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            return Complete(callback, state, () => GetUserInterfaceControlName(typ, typinfo));
        }

        QuaneVelUserInterfaceInformation IQuaneVelControlInformation.EndGetUserInterfaceInfo(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<QuaneVelUserInterfaceInformation>(asyncResult);
        }

        #endregion

        #region IQuaneVelDescriptor, IQuaneVelInfomation

        string IQuaneVelDescriptor.Id
        {
            get { return m_Id; }
        }

        string IQuaneVelDescriptor.Version
        {
            get { return m_Version; }
        }

        QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp
        {
            get { return IQuaneVelDescriptor_ObjectTyp; }
        }

        string IQuaneVelInfomation.Name
        {
            get { return m_Name; }
        }

        string IQuaneVelInfomation.Description
        {
            get { return m_Description; }
        }

        string IQuaneVelInfomation.Company
        {
            get { return m_Company; }
        }

        Icon IQuaneVelInfomation.Icon
        {
            get { return m_Icon; }
        }

        Icon IQuaneVelInfomation.CompanyIcon
        {
            get { return m_CompanyIcon; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A menu entry or the frame starts a user interface: the add-in's own OnStartApplication
        /// first; when that leaves it, the control GetUserInterfaceControlName names is shown
        /// through the UI kernel, modal for the modal display types, else as a window.
        /// </summary>
        private string StartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            string ret = OnStartApplication(typ, typinfo);
            if (string.IsNullOrEmpty(ret) && m_UIKernel != null)
            {
                QuaneVelUserInterfaceInformation info = GetUserInterfaceControlName(typ, typinfo);
                if (info != null && !string.IsNullOrEmpty(info.AssemblyClassname))
                {
                    ret = clsGuid.GetGuid();
                    switch (info.WindowDisplayType)
                    {
                        case QuaneVelEnumWindowDisplayTyp.ID_MODAL_FIXEDBORDER:
                        case QuaneVelEnumWindowDisplayTyp.ID_MODAL_SIZINGBORDER:
                        case QuaneVelEnumWindowDisplayTyp.ApplicationModal:
                        case QuaneVelEnumWindowDisplayTyp.MainApplicationModal:
                        case QuaneVelEnumWindowDisplayTyp.MessageBox:
                            m_UIKernel.BeginShowModalWindow(ret, this, typ, typinfo, null, null, null);
                            break;
                        default:
                            m_UIKernel.BeginShowWindow(ret, this, typ, typinfo, null, null);
                            break;
                    }
                }
            }
            return ret ?? "";
        }

        /// <summary>
        /// Runs the work at once and returns its completed IAsyncResult; an exception is handed to
        /// the End call, which rethrows it.
        /// </summary>
        private static IAsyncResult Complete<T>(AsyncCallback callback, object state, Func<T> work)
        {
            AsyncResult<T> result = new AsyncResult<T>(callback, state);
            T value;
            try
            {
                value = work();
            }
            catch (Exception ex)
            {
                result.SetAsCompleted(ex, true);
                return result;
            }
            result.SetAsCompleted(value, true);
            return result;
        }

        #endregion
    }
}
