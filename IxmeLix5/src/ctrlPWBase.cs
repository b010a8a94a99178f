/*
 * UserControl base for component windows that implements the descriptor, information and control
 * interfaces. Id, version, company, icon and name are delegated to a helper object created in the
 * constructor. The host drives the lifecycle through Begin/End pairs for Initialise, SetLanguage,
 * Show and Unload. Each Begin packs its arguments into an action parameter and passes a private
 * action to AsyncResultFactory.StartAction together with SharedVariables.PWGuiThreadInvoker. The
 * action calls the matching virtual hook and completes the async result with the hook's value or
 * the exception it caught, and the End method hands that result to AsyncResultFactory. Instances
 * register with PWDebug when constructed and unregister when disposed.
 */
using PWID.Enumerations;
using System;
using System.Windows.Forms;

namespace IxmeLix5 {
	public class ctrlPWBase : UserControl, PWID.Interfaces.IQuaneVelDescriptor, PWID.Interfaces.IQuaneVelInfomation, PWID.Interfaces.IQuaneVelControl2 {
		/// <summary>
		/// Helper that backs the delegated descriptor and information members; it is disposed
		/// together with the control.
		/// </summary>
		private clsPWBase m_PWBase;
		/// <summary>
		/// Same object as m_PWBase, held through the descriptor interface.
		/// </summary>
		private PWID.Interfaces.IQuaneVelDescriptor m_PWBaseDesc;
		/// <summary>
		/// Same object as m_PWBase, held through the information interface.
		/// </summary>
		private PWID.Interfaces.IQuaneVelInfomation m_PWBaseInfo;
		/// <summary>
		/// Set either by the protected constructor or by the first Initialise call, whichever comes
		/// first.
		/// </summary>
		private PWID.Interfaces.IQuaneVelDescriptor m_Source;
		private PWID.Enumerations.QuaneVelEnumUserinterfaceType m_UiTyp;
		private string m_UiTypInfo;
		private PWID.Interfaces.IQuaneVelWindow m_Wnd;
		private int m_LanguageId;
		/// <summary>
		/// An empty (0x0) value means "not set", and StandardSize then reports the current Size.
		/// </summary>
		private System.Drawing.Size m_StandardSize;
		private System.ComponentModel.IContainer components;

		#region " Event declarations "
		public event EventHandler<PWID.EventArgs.QuaneVelEventCancelBaseArgs> RequestUnloadEvent;
		public event EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> StandardSizeChanged;
		#endregion

		#region " Constructor/Destructor "
		public ctrlPWBase() {
			m_Source = null;
			m_UiTypInfo = "";
			m_Wnd = null;

			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Initialisierungen nach dem InitializeComponent()-Aufruf durchführen
			m_PWBase = new clsPWBaseCls();
			m_PWBaseDesc = m_PWBase;
			m_PWBaseInfo = m_PWBase;
			PWDebug.AddDescriptorObject(this);
		}

		/// <summary>
		/// Runs the default constructor first, so the helper and the debug registration exist.
		/// Because m_Source is then non-null, a later Initialise keeps these three values.
		/// </summary>
		protected ctrlPWBase(PWID.Interfaces.IQuaneVelDescriptor desc, PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo) : this() {
			m_Source = desc;
			m_UiTyp = typ;
			m_UiTypInfo = typinfo;
		}

		/// <summary>
		/// With disposing false, references are only cleared; components, the PWDebug registration
		/// and the helper are released only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if ((this.components != null)) {
					this.components.Dispose();
				}

				PWDebug.RemoveDescriptorObject(this);

				if (m_PWBase != null) {
					m_PWBase.Dispose();
				}
			}

			m_PWBase = null;
			m_PWBaseDesc = null;
			m_PWBaseInfo = null;
			m_Source = null;
			m_Wnd = null;
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctrlPWBase));
			this.SuspendLayout();
			// 
			// ctrlPWBase
			//
			base.Name = "ctrlPWBase";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Wird aufgerufen, wenn das EP das Komponenten-Window das erste Mal zeigt
		/// </summary>
		/// <returns>Ergebnis des Aufruf (True=Erfolgreich oder False=Nicht erfolgreich)</returns>
		protected virtual bool OnInitialized() {
			return true;
		}

		/// <summary>
		/// Wird aufgerufen, wenn das Komponenten-Window gezeigt oder wieder gezeigt wird
		/// </summary>
		protected virtual void OnShow() {
		}

		/// <summary>
		/// Wird aufgerufen, wenn das Komponenten-Window geschlossen und entladen wird
		/// </summary>
		/// <returns>Ergebnis des Aufruf (True=Erfolgreich oder False=Nicht erfolgreich)</returns>
		protected virtual bool OnUnload() {
			return true;
		}

		protected virtual void OnLanguage() {
		}

		public virtual System.Drawing.Bitmap GetControlBitmap() {
			return null;
		}

		/// <summary>
		/// Passes e unchanged to subscribers; with no subscribers nothing happens.
		/// </summary>
		protected void OnRequestUnloadEvent(PWID.EventArgs.QuaneVelEventCancelBaseArgs e) {
			if (RequestUnloadEvent != null)
				RequestUnloadEvent(this, e);
		}

		/// <summary>
		/// The size is stored before the event is raised, so handlers reading StandardSize see the
		/// new value. The event args carry no data.
		/// </summary>
		protected void SetStandardSize(System.Drawing.Size size) {
			m_StandardSize = size;

			if (StandardSizeChanged != null)
				StandardSizeChanged(this, new PWID.EventArgs.QuaneVelEventBaseArgs());
		}

		protected PWID.Interfaces.IQuaneVelDescriptor Source {
			get { 
				return m_Source;
			}
		}

		protected PWID.Interfaces.IQuaneVelWindow Wnd {
			get {
				return m_Wnd;
			}
		}

		/// <summary>
		/// Routed through a virtual property so that derived panels can report their own id.
		/// </summary>
		string PWID.Interfaces.IQuaneVelDescriptor.Id {
			get { 
				return IQuaneVelDescriptor_Id;
			}
		}

		/// <summary>
		/// Id of IQuaneVelDescriptor; derived panels override it to report a fixed id.
		/// </summary>
		protected virtual string IQuaneVelDescriptor_Id {
			get { 
				return m_PWBaseDesc.Id;
			}
		}

		/// <summary>
		/// Explicitly implemented, so derived controls cannot change the object type.
		/// </summary>
		PWID.Enumerations.QuaneVelEnumObjectTyp PWID.Interfaces.IQuaneVelDescriptor.ObjectTyp {
			get { 
				return PWID.Enumerations.QuaneVelEnumObjectTyp.COMPONENT_PWBASE;
			}
		}

		string PWID.Interfaces.IQuaneVelDescriptor.Version {
			get { 
				return m_PWBaseDesc.Version;
			}
		}

		public virtual string Company { 
			get { 
				return m_PWBaseInfo.Company;
			}
		}

		public virtual System.Drawing.Icon CompanyIcon { 
			get { 
				return m_PWBaseInfo.CompanyIcon;
			}
		}

		public virtual string Description { 
			get { 
				return "QuaneVel Window";
			}
		}

		/// <summary>
		/// Returns IQuaneVelInfomation_Icon, so overriding that property changes both.
		/// </summary>
		public virtual System.Drawing.Icon Icon { 
			get { 
				return IQuaneVelInfomation_Icon;
			}
		}

		public virtual System.Drawing.Icon IQuaneVelInfomation_Icon { 
			get { 
				return m_PWBaseInfo.Icon;
			}
		}

		public virtual string Name { 
			get { 
				return m_PWBaseInfo.Name;
			}
		}

		/// <summary>
		/// Bundles window, source, UI type and type info with an AsyncResult&lt;bool&gt; that the
		/// action completes; EndInitialise reads that result.
		/// </summary>
		public IAsyncResult BeginInitialise(PWID.Interfaces.IQuaneVelWindow wnd, PWID.Interfaces.IQuaneVelDescriptor srcobj, PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state) {
			return AsyncResultFactory.StartAction(new ActionParameterResult4<PWID.Interfaces.IQuaneVelWindow, PWID.Interfaces.IQuaneVelDescriptor, PWID.Enumerations.QuaneVelEnumUserinterfaceType, string>(new AsyncResult<bool>(callback, state), "", wnd, srcobj, typ, typinfo), ActionInitialize, SharedVariables.PWGuiThreadInvoker);
		}

		private void ActionInitialize(object state) {
			try {
				PWDebug.TraceIn();

				bool retval = false;
				ActionParameterResult4<PWID.Interfaces.IQuaneVelWindow, PWID.Interfaces.IQuaneVelDescriptor, PWID.Enumerations.QuaneVelEnumUserinterfaceType, string> aar = (ActionParameterResult4<PWID.Interfaces.IQuaneVelWindow, PWID.Interfaces.IQuaneVelDescriptor, PWID.Enumerations.QuaneVelEnumUserinterfaceType, string>)state;
				AsyncResult<bool> ar = (AsyncResult<bool>)aar.AsyncResult;
				Exception error = null;

				try {
					// The window is always replaced, but source, UI type and type info are taken
					// only when no source exists yet, so values given to the protected constructor
					// win.
					m_Wnd = aar.Result1;

					if ((m_Source == null)) {
						m_Source = aar.Result2;
						m_UiTyp = aar.Result3;
						m_UiTypInfo = aar.Result4;
					}

					// OnInitialized's return value becomes EndInitialise's result. If it throws,
					// the exception is passed to SetAsCompleted instead.
					retval = OnInitialized();
				} catch (Exception err) {
					error = err;
				}

				if (error != null)
					ar.SetAsCompleted(error, false);
				else
					ar.SetAsCompleted(retval, false);

				PWDebug.TraceOut();
			} catch (Exception ex) {
				PWDebug.ShowException(ex);
			}
		}

		public bool EndInitialise(IAsyncResult asyncResult) {
			return AsyncResultFactory.EndActionBool(asyncResult);
		}

		public IAsyncResult BeginSetLanguage(int languageid, AsyncCallback callback, object state) {
			return AsyncResultFactory.StartAction(new ActionParameterResult1<int>(new AsyncResult<bool>(callback, state), "", languageid), ActionSetLanguage, SharedVariables.PWGuiThreadInvoker);
		}

		private void ActionSetLanguage(object state) {
			try {
				PWDebug.TraceIn();

				bool retval = false;
				ActionParameterResult1<int> aar = (ActionParameterResult1<int>)state;
				AsyncResult<bool> ar = (AsyncResult<bool>)aar.AsyncResult;
				Exception error = null;

				try {
					// The id is stored before OnLanguage runs, so an override that reads Language
					// sees the new value. The result is true unless OnLanguage throws.
					m_LanguageId = aar.Result1;
					OnLanguage();
					retval = true;
				} catch (Exception err) {
					error = err;
				}

				if (error != null)
					ar.SetAsCompleted(error, false);
				else
					ar.SetAsCompleted(retval, false);

				PWDebug.TraceOut();
			} catch (Exception ex) {
				PWDebug.ShowException(ex);
			}
		}

		public bool EndSetLanguage(IAsyncResult asyncResult) {
			return AsyncResultFactory.EndActionBool(asyncResult);
		}

		public IAsyncResult BeginShow(AsyncCallback callback, object state) {
			return AsyncResultFactory.StartAction(new IxmeLix5.ActionParameter(new AsyncResultNoResult(callback, state), ""), ActionShow, SharedVariables.PWGuiThreadInvoker);
		}

		private void ActionShow(object state) {
			try {
				PWDebug.TraceIn();

				AsyncResultNoResult ar = (AsyncResultNoResult)((IxmeLix5.ActionParameter)state).AsyncResult;
				Exception error = null;

				try {
					OnShow();
				} catch (Exception err) {
					error = err;
				}

				// Show has no value, so a successful run completes the AsyncResultNoResult with
				// null.
				if (error != null)
					ar.SetAsCompleted(error, false);
				else
					ar.SetAsCompleted(null, false);

				PWDebug.TraceOut();
			} catch (Exception ex) {
				PWDebug.ShowException(ex);
			}
		}

		public void EndShow(IAsyncResult asyncResult) {
			AsyncResultFactory.EndAction(asyncResult);
		}

		/// <summary>
		/// Virtual, so derived controls can replace unload handling. BeginUnload creates an
		/// AsyncResult&lt;bool&gt;, so an override has to complete that type.
		/// </summary>
		protected virtual void ActionUnload(object state) {
			try {
				PWDebug.TraceIn();

				bool retval = false;
				AsyncResult<bool> ar = (AsyncResult<bool>)((IxmeLix5.ActionParameter)state).AsyncResult;
				Exception error = null;

				try {
					retval = OnUnload();
				} catch (Exception err) {
					error = err;
				}

				if (error != null)
					ar.SetAsCompleted(error, false);
				else
					ar.SetAsCompleted(retval, false);

				PWDebug.TraceOut();
			} catch (Exception ex) {
				PWDebug.ShowException(ex);
			}
		}

		public IAsyncResult BeginUnload(AsyncCallback callback, object state) {
			return AsyncResultFactory.StartAction(new IxmeLix5.ActionParameter(new AsyncResult<bool>(callback, state), ""), ActionUnload, SharedVariables.PWGuiThreadInvoker);
		}

		public bool EndUnload(IAsyncResult asyncResult) {
			return AsyncResultFactory.EndActionBool(asyncResult);
		}

		public virtual bool RestoreModalWindowPosition {
			get {
				return false;
			}
		}

		public PWID.Enumerations.QuaneVelEnumUserinterfaceType UiTyp {
			get {
				return m_UiTyp;
			}
		}

		public string UiTypInfo {
			get {
				return m_UiTypInfo;
			}
		}

		public int Language {
			get {
				return m_LanguageId;
			}
		}

		public System.Drawing.Size StandardSize {
			get {
				// Size.IsEmpty is true only for 0x0, so SetStandardSize(new Size(0, 0)) makes
				// StandardSize follow the current Size again.
				if (m_StandardSize.IsEmpty)
					return Size;

				return m_StandardSize;
			}
		}
	}
}
