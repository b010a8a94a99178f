/*
 * A Windows Forms window that other parts of the program drive through asynchronous Begin/End
 * pairs. Each Begin call wraps the caller's callback and state in an AsyncResult<bool> and passes
 * it to AsyncResultFactory.StartAction, which runs the matching Action method through the GUI
 * thread invoker. Each Action method does its work, records any exception, raises its completion
 * event, and then completes the async result with either the bool or the exception. Descriptor and
 * info data come from a clsPWBaseCls instance that the form owns and releases in Dispose.
 * LoadedEvent is raised from a one-shot timer that OnLoad starts, so it fires after the Load
 * handlers have returned.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;

namespace QuaneVel
{
	public partial class frmPWBaseForm : frmBaseForm, IQuaneVelDescriptor, IQuaneVelInfomation, IQuaneVelWindow, IQuaneVelWindow1
	{
		// Fields
		private clsPWBase m_PWBase;
		/// <summary>
		/// m_PWBaseDesc and m_PWBaseInfo point to the same object as m_PWBase, seen through its two
		/// interfaces; Version, Company, the icons and Name read through them and fail once Dispose
		/// has set them to null.
		/// </summary>
		private IQuaneVelDescriptor m_PWBaseDesc;
		private IQuaneVelInfomation m_PWBaseInfo;
		private QuaneVelEnumUserinterfaceType m_UiTyp;
		private string m_UiTypInfo;
		private IQuaneVelDescriptor m_Source;
		private string m_Id;
		private IContainer components;
		[AccessedThroughProperty("timLoad")]
		private System.Windows.Forms.Timer _timLoad;

		// Methods
		private frmPWBaseForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Chains to the private constructor so InitializeComponent creates the timer before any
		/// fields are set.
		/// </summary>
		public frmPWBaseForm(string id, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo) : this()
		{
			this.m_Id = id;
			this.m_PWBase = new clsPWBaseCls();
			this.m_PWBaseDesc = this.m_PWBase;
			this.m_PWBaseInfo = this.m_PWBase;
			this.m_Source = src;
			this.m_UiTyp = typ;
			this.m_UiTypInfo = typinfo;
			// Replaces the form font with the system menu font's family and point size, so child
			// controls that inherit the font match the system menus.
			this.Font = new Font(SystemInformation.MenuFont.FontFamily, SystemInformation.MenuFont.SizeInPoints, FontStyle.Regular, GraphicsUnit.Point);
		}

		/// <summary>
		/// Components, the base object and the registry entry are released only when disposing is
		/// true; the reference fields are cleared on both paths.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!(this.components == null))
				{
					this.components.Dispose();
				}
				if (this.m_PWBase != null)
				{
					this.m_PWBase.Dispose();
				}
				// Takes this form out of the global window registry so that it no longer lists a
				// disposed window.
				modGlobalVariables.PWPO.RemoveWindow(this);
			}
			this.m_PWBase = null;
			this.m_PWBaseInfo = null;
			this.m_PWBaseDesc = null;
			this.m_Source = null;
			base.Dispose(disposing);
		}

		internal virtual System.Windows.Forms.Timer timLoad
		{
			get
			{
				return this._timLoad;
			}
			// Delegates built for the same target and method compare equal, so the -= removes the
			// handler added earlier; replacing the timer therefore never leaves two timers wired
			// to timLoad_Tick.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler tickHandler = new EventHandler(this.timLoad_Tick);
				System.Windows.Forms.Timer timLoad = this._timLoad;
				if (timLoad != null)
				{
					timLoad.Tick -= tickHandler;
				}
				this._timLoad = value;
				timLoad = this._timLoad;
				if (timLoad != null)
				{
					timLoad.Tick += tickHandler;
				}
			}
		}
		
		/// <summary>
		/// The 1 ms interval makes the first tick arrive as soon as the message loop gets to it
		/// after Load.
		/// </summary>
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new Container();
			this.timLoad = new System.Windows.Forms.Timer(this.components);
			base.SuspendLayout();
			this.timLoad.Interval = 1;
			base.ClientSize = new Size(350, 314);
			((Control)this).Name = "frmPWStdForm";
			this.Text = "Form1";
			base.ResumeLayout(false);
		}

		// Properties
		public virtual string Id
		{
			get
			{
				return this.m_Id;
			}
		}

		public virtual QuaneVelEnumObjectTyp ObjectTyp
		{
			get
			{
				return QuaneVelEnumObjectTyp.Window;
			}
		}

		public virtual string Version
		{
			get
			{
				return this.m_PWBaseDesc.Version;
			}
		}

		public virtual string Company
		{
			get
			{
				return this.m_PWBaseInfo.Company;
			}
		}

		public virtual Icon CompanyIcon
		{
			get
			{
				return this.m_PWBaseInfo.CompanyIcon;
			}
		}

		public virtual string Description
		{
			get
			{
				return "QuaneVel Window";
			}
		}

		/// <summary>
		/// Form already has Icon and Name members, so these interface versions are explicit and
		/// return the base object's values instead of the form's.
		/// </summary>
		Icon IQuaneVelInfomation.Icon
		{
			get
			{
				return this.m_PWBaseInfo.Icon;
			}
		}

		string IQuaneVelInfomation.Name
		{
			get
			{
				return this.m_PWBaseInfo.Name;
			}
		}

		// Methods
		public virtual IAsyncResult BeginProgress(float progress, string statetext, AsyncCallback callback, object state)
		{
			// The base window returns null and never invokes the callback; derived forms may
			// override this pair.
			return null;
		}

		public virtual void EndProgress(IAsyncResult asyncResult)
		{
		}
		
		/// <summary>
		/// Runs on the thread chosen by GUIThreadInvoker. If state is not an
		/// ActionParameterResult1&lt;string&gt;, pweac is null, the outer catch shows the
		/// exception, and the async result is never completed.
		/// </summary>
		private void ActionSetCaption(object state)
		{
			try
			{
				PWDebug.TraceIn();
				bool b_result = false;

				var pweac = state as ActionParameterResult1<string>;
				var ar = pweac.AsyncResult as AsyncResult<bool>;
				Exception ae_result = null;

				try
				{
					Text = pweac.Result1;

					b_result = true;
				}
				catch (Exception ex)
				{
					// The ProjectError calls keep the Visual Basic Err state in step; the
					// exception itself is kept so the call completes with it.
					ProjectData.SetProjectError(ex);
					ae_result = ex;
					ProjectData.ClearProjectError();
				}

				// The event fires before completion, so listeners see the outcome before the End
				// caller resumes; an exception from a handler is only shown and does not change
				// the result.
				try
				{
					SetCaptionEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(pweac.InvokeId, b_result, ae_result));
				}
				catch (Exception exh)
				{
					PWDebug.ShowException(exh);
				}

				if (ae_result == null)
				{
					ar.SetAsCompleted(b_result, false);
				}
				else
				{
					ar.SetAsCompleted(ae_result, false);
				}

				PWDebug.TraceOut(null);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}
		
		/// <summary>
		/// invokeid is echoed back in SetCaptionEvent so listeners can match the event to this
		/// request; EndSetCaption returns the bool or rethrows as EndActionBool does.
		/// </summary>
		public IAsyncResult BeginSetCaption(string invokeid, string caption, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), invokeid, caption), ActionSetCaption, modGlobalVariables.PWPOUiKernel.GUIThreadInvoker);
		}

		public bool EndSetCaption(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}

		/// <summary>
		/// Uses the same flow as ActionSetCaption; ShowWindow is virtual, so a derived form decides
		/// how the window appears.
		/// </summary>
		private void ActionShow(object state)
		{
			try
			{
				PWDebug.TraceIn();
				bool b_result = false;

				var pweac = state as ActionParameter;
				var ar = pweac.AsyncResult as AsyncResult<bool>;
				Exception ae_result = null;

				try
				{
					ShowWindow();

					b_result = true;
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ae_result = ex;
					ProjectData.ClearProjectError();
				}

				try
				{
					ShowEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(pweac.InvokeId, b_result, ae_result));
				}
				catch (Exception exh)
				{
					PWDebug.ShowException(exh);
				}

				if (ae_result == null)
				{
					ar.SetAsCompleted(b_result, false);
				}
				else
				{
					ar.SetAsCompleted(ae_result, false);
				}

				PWDebug.TraceOut(null);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		public event EventHandler<QuaneVelEventActionBaseArgs> ShowEvent;
		
		public IAsyncResult BeginShow(string invokeid, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), invokeid), ActionShow, modGlobalVariables.PWPOUiKernel.GUIThreadInvoker);
		}

		public bool EndShow(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}
		
		private void ActionUnload(object state)
		{
			try
			{
				PWDebug.TraceIn();
				bool b_result = false;

				var pweac = state as ActionParameter;
				var ar = pweac.AsyncResult as AsyncResult<bool>;
				Exception ae_result = null;

				// When this check skips the close, UnloadValidEvent is not raised, but UnloadEvent
				// still fires with a false result.
				if (IsDisposed == false || Disposing == false)
				{
					try
					{
						var args = new QuaneVelEventCancelBaseArgs(pweac.InvokeId);

						// Listeners may set Cancel to veto the close; a veto completes the call
						// with QuaneVelExceptionValidCancel instead of a result.
						UnloadValidEvent?.Invoke(this, args);

						if (args.Cancel)
						{
							ae_result = new QuaneVelExceptionValidCancel();
						}
						else
						{
							// Close runs before RemoveWindow; if Close throws, the window stays
							// registered and the exception completes the call.
							base.Close();
							modGlobalVariables.PWPO.RemoveWindow(this);

							b_result = true;
						}
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						ae_result = ex;
						ProjectData.ClearProjectError();
					}
				}

				try
				{
					UnloadEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(pweac.InvokeId, b_result, ae_result));
				}
				catch (Exception exh)
				{
					PWDebug.ShowException(exh);
				}

				// A clean close completes with true; a skipped close completes with false.
				if (ae_result == null)
				{
					ar.SetAsCompleted(b_result, false);
				}
				else
				{
					ar.SetAsCompleted(ae_result, false);
				}

				PWDebug.TraceOut(null);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}

		public event EventHandler<QuaneVelEventActionBaseArgs> UnloadEvent;

		public event EventHandler<QuaneVelEventCancelBaseArgs> UnloadValidEvent;

		public IAsyncResult BeginUnload(string invokeid, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), invokeid), ActionUnload, modGlobalVariables.PWPOUiKernel.GUIThreadInvoker);
		}

		public bool EndUnload(IAsyncResult asyncResult)
		{
			return AsyncResultFactory.EndActionBool(asyncResult);
		}
		
		public event EventHandler<QuaneVelEventActionBaseArgs> SetCaptionEvent;

		public string Caption
		{
			get
			{
				return Text;
			}
		}

		public event EventHandler<QuaneVelEventBaseArgs> LoadedEvent;

		// Properties
		public virtual PWID.Enumerations.QuaneVelEnumWindowTyp WindowTyp
		{
			get
			{
				return PWID.Enumerations.QuaneVelEnumWindowTyp.Undefined;
			}
		}

		public virtual PWID.Interfaces.IQuaneVelDescriptor Source
		{
			get
			{
				return this.m_Source;
			}
		}

		public virtual string UiTypInfo
		{
			get
			{
				return this.m_UiTypInfo;
			}
		}

		public virtual PWID.Enumerations.QuaneVelEnumUserinterfaceType UiTyp
		{
			get
			{
				return this.m_UiTyp;
			}
		}

		/// <summary>
		/// Starts the same ActionUnload as BeginUnload, so EndUnload ends calls made through either
		/// overload.
		/// </summary>
		IAsyncResult IQuaneVelWindow1.BeginUnload(string invokeid, bool verbose, AsyncCallback callback, object state)
		{
			return AsyncResultFactory.StartAction(new ActionParameter(new AsyncResult<bool>(callback, state), invokeid), ActionUnload, modGlobalVariables.PWPOUiKernel.GUIThreadInvoker);
		}

		/// <summary>
		/// The base form returns false; the explicit interface member forwards here so derived
		/// forms can override it.
		/// </summary>
		protected virtual bool CancelUnload(IAsyncResult result)
		{
			return default(bool);
		}

		bool IQuaneVelWindow1.CancelUnload(System.IAsyncResult result)
		{
			return this.CancelUnload(result);
		}

		/// <summary>
		/// The token is never cancelled unless a derived form supplies its own.
		/// </summary>
		protected virtual CancellationToken ProgressCancellationToken
		{
			get
			{
				return System.Threading.CancellationToken.None;
			}
		}

		CancellationToken IQuaneVelWindow1.ProgressCancellationToken => this.ProgressCancellationToken;

		/// <summary>
		/// Shows the window non-modally; frmUiWindow shows its control's window modally instead.
		/// </summary>
		protected virtual void ShowWindow()
		{
			base.Show();
		}

		// Event handlers
		protected override void OnLoad(System.EventArgs e)
		{
			// The base handler runs first so Load subscribers finish before the timer is armed.
			base.OnLoad(e);
			this.timLoad.Enabled = true;
		}

		private void timLoad_Tick(object sender, System.EventArgs ev)
		{
			try
			{
				PWDebug.TraceIn();

				// The timer is disabled before the event is raised, so LoadedEvent fires once per
				// Load even if a handler throws.
				this.timLoad.Enabled = false;

				LoadedEvent?.Invoke(this, new QuaneVelEventBaseArgs());

				PWDebug.TraceOut(null);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
