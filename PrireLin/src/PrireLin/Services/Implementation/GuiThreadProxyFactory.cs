/*
 * Routes calls and sequence responses onto the thread that owns a hidden Form's window handle,
 * which is the thread that runs Initialize. CreateProxy wraps a MarshalByRefObject in a RealProxy
 * exposed through an interface. Each call made through that interface passes through
 * GuiThreadProxy.Invoke into Call, which runs the target directly on the GUI thread or posts it
 * with BeginInvoke. Exceptions thrown by targets are reported to an optional system-failure client
 * as fatal errors, or rethrown when no such client is set. ProxyCoRoutineResponseToGuiThread
 * starts a helper sequence that takes a response meant for one request and redelivers it to that
 * request on the GUI thread.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using AsyncResult = BrinoLin.Infrastructure.AsynchronousExecution.AsyncResult;
using System.Runtime.Remoting.Proxies;
using System.Security.Permissions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using PrireLin.Infrastructure.Exceptions;
using System.Windows.Forms;

namespace PrireLin.Services.Implementation
{
	public sealed class GuiThreadProxyFactory : Form
	{
		#region Implementation
		delegate void ContinueSequenceDelegate(int requestId, AsyncResult result);
		/// <summary>
		/// Runs on the GUI thread through BeginInvoke, so an exception from the continued sequence
		/// is either reported as fatal or rethrown there with its stack trace preserved.
		/// </summary>
		static void InvokeContinueSequence(int requestId, AsyncResult result)
		{
			try
			{
				CoRoutine.ContinueSequence(requestId, result);
			}
			catch(Exception e)
			{
				if (_sysFailClient != null)
				{
					CoDIAException coDiaException = new CoDIAException("Fatal: GuiThreadProxy caught exception in a component", e);
					_sysFailClient.FatalErrorNotification("GuiThreadProxy", coDiaException);
				}
				else
				{
					ExceptionHelper.PreserveFullStackTrace(e);
					throw;
				}
			}
		}
		/// <summary>
		/// Reads the request identifier and result now. It then continues synchronously when
		/// already on the GUI thread, or queues the continuation and returns at once otherwise.
		/// </summary>
		public static void ContinueSequenceInGuiThread(SequenceContext context)
		{
		    if (_instance.InvokeRequired == false)
		    {
                CoRoutine.ContinueSequence(context.RequestIdentifier, context.ExecutionResult.Result);
		    }
		    else
		    {
                _instance.BeginInvoke(new ContinueSequenceDelegate(InvokeContinueSequence), new object[]{context.RequestIdentifier, context.ExecutionResult.Result});
		    }
		}

		delegate void InvokeTargetDelegate(MarshalByRefObject MBRObj, MethodBase callMethod, object[] callArgs, string CalleeInfo);

		/// <summary>
		/// Runs only on the GUI thread. The target method's return value is discarded.
		/// </summary>
		void InvokeTarget(MarshalByRefObject mbrObj, MethodBase callMethod, object[] callArgs, string calleeInfo)
		{
            DbC.Require(this, InvokeRequired == false, "InvokeTarget was called in wrong thread");
			Type objType = mbrObj.GetType();
			LogTrace.Trace(this, "GuiThreadProxy \"" +calleeInfo + "\" calling " + objType +"." + callMethod.Name +" with "+ callArgs.Length +" arguments");
			try
			{
				callMethod.Invoke(mbrObj, callArgs);
			}
			catch (Exception e)
			{
				if (_sysFailClient != null)
				{
					CoDIAException coDiaException = new CoDIAException("Fatal: GuiThreadProxy \"" +calleeInfo + "\" caught exception in a component", e);
					_sysFailClient.FatalErrorNotification("GuiThreadProxy", coDiaException);
				}
				else
				{
					ExceptionHelper.PreserveFullStackTrace(e);
					throw;
				}
			}
			LogTrace.Trace(this, "GuiThreadProxy \"" +calleeInfo + "\" calling " + objType +"." + callMethod.Name +" succeeded.");
		}

		/// <summary>
		/// Off the GUI thread the call is queued and the caller does not wait for it to run.
		/// </summary>
		void Call(MarshalByRefObject mbrObj, IMethodCallMessage callMsg, string calleeInfo)
		{
			if (InvokeRequired == false)
			{
				InvokeTarget(mbrObj, callMsg.MethodBase, callMsg.Args, calleeInfo);
			}
			else
			{
				BeginInvoke(new InvokeTargetDelegate(InvokeTarget), new object[]{mbrObj, callMsg.MethodBase, callMsg.Args, calleeInfo});
			}
		}

		/// <summary>
		/// obj arrives through an "as" cast, so a target that is not a MarshalByRefObject ends up
		/// null and fails the "obj is null" check.
		/// </summary>
		static MarshalByRefObject CreateProxy(System.MarshalByRefObject obj, Type type)
		{
			DbC.Require(typeof(GuiThreadProxyFactory), _instance != null, "Initialize() has to be called before calling CreateXXXProxy()!");
			DbC.Require(typeof(GuiThreadProxyFactory), obj != null, "obj is null");
			GuiThreadProxy proxy = new GuiThreadProxy(type, obj, _instance);
			return proxy.GetTransparentProxy() as MarshalByRefObject;
		}
		#endregion

		#region Definition
		/// <summary>
		/// Set by Initialize. CreateProxy checks it, while ContinueSequenceInGuiThread uses it
		/// without a check.
		/// </summary>
		static GuiThreadProxyFactory _instance;
		public static void Initialize()
		{
			_instance = new GuiThreadProxyFactory();
		}
		/// <summary>
		/// Creating the handle here lets InvokeRequired and BeginInvoke work without the form ever
		/// being shown, and binds them to the constructing thread.
		/// </summary>
		public GuiThreadProxyFactory()
		{
			// Force creation of the window handle
			CreateHandle();
		}
		/// <summary>
		/// When null, exceptions from targets and continued sequences propagate instead of being
		/// reported.
		/// </summary>
		static ISystemFailureClient _sysFailClient;
		/// <summary>
		/// Optional
		/// </summary>
		public static void SetSystemFailureClient(ISystemFailureClient sysFailClient)
		{
			_sysFailClient = sysFailClient;
		}
		public static System.Object CreateProxy(System.Object objectToBeProxied, System.Type type)
		{
			DbC.Require(typeof(GuiThreadProxyFactory), type.IsInterface, "Only interfaces should be proxied");
			DbC.Require(typeof(GuiThreadProxyFactory), objectToBeProxied != null, "objectToBeProxied is null");
			return CreateProxy(objectToBeProxied as System.MarshalByRefObject, type);
		}

		/// <summary>
		/// Returns the new sequence's request identifier. A response sent to that identifier is
		/// forwarded to originalRequestIdentifier on the GUI thread. This must be called on the GUI
		/// thread, because the helper asserts it.
		/// </summary>
		public static int ProxyCoRoutineResponseToGuiThread(String sequenceDomainName, int originalRequestIdentifier)
		{
			SequenceContext proxySequenceContext = new SequenceContext(sequenceDomainName);
			
			CoRoutineGuiHelper proxyHelper = new CoRoutineGuiHelper();
			proxyHelper.Sequence_ProxyResponseToGuiThread(proxySequenceContext, originalRequestIdentifier);

			return proxySequenceContext.RequestIdentifier;
		}

		/// <summary>
		/// Marshals the target once at construction to obtain a URI. That URI is put on every
		/// method message and on every ObjRef the proxy creates.
		/// </summary>
		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		internal class GuiThreadProxy : RealProxy
		{
			readonly string _nameOfProxiedObject;
			readonly GuiThreadProxyFactory _factory;
			readonly MarshalByRefObject _marshalByRefObject;
			readonly string _uri;

			public GuiThreadProxy(Type targetType, MarshalByRefObject targetObject, GuiThreadProxyFactory factory)
				:base(targetType)
			{
				_nameOfProxiedObject = targetType.Name;
				_marshalByRefObject = targetObject;
				ObjRef objRef = RemotingServices.Marshal(_marshalByRefObject);
				_uri = objRef.URI;
				_factory = factory;
			}

			#region IRemotingTypeInfo Members

			/// <summary>
			/// Reuses the URI obtained at construction, so references created from the proxy point
			/// at the marshalled target.
			/// </summary>
			public override ObjRef CreateObjRef(Type ServerType)
			{
				CustomObjRef objRef = new CustomObjRef(_marshalByRefObject, ServerType);
				objRef.URI = _uri;
				return objRef;
			}

			[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
			public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			{
				base.GetObjectData(info, context);
			}

			[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
			public class CustomObjRef : ObjRef
			{
				public CustomObjRef(MarshalByRefObject MBRObj, Type serverType)
					:base(MBRObj, serverType)
				{
				}

				#region ISerializable Members
				
				[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
				public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
				{
					base.GetObjectData(info, context);
				}
				#endregion
			}
			#endregion

			#region IRealProxy Members

			/// <summary>
			/// Method calls are dispatched through the factory, and a reply carrying a null return
			/// value and no out arguments is built immediately. Callers therefore never see the
			/// target's results or its exceptions.
			/// </summary>
			public override IMessage Invoke(IMessage Message)
			{
				IMessage returnMessage = null;
				IConstructionCallMessage ctorCallMsg = Message as IConstructionCallMessage;
				if (ctorCallMsg != null)
				{
					InitializeServerObject(ctorCallMsg);
					returnMessage = new ConstructionResponse(null, (IMethodCallMessage)Message);
				}
				IMethodCallMessage callMsg = Message as IMethodCallMessage;
				if (callMsg != null) 
				{
					Message.Properties["__Uri"] = _uri;
					_factory.Call(_marshalByRefObject, callMsg, _nameOfProxiedObject);
					returnMessage = new ReturnMessage(null, null, 0, callMsg.LogicalCallContext, callMsg);
				}
				// Fails for a message that is neither a construction call nor a method call.
				DbC.Ensure(this, returnMessage != null, "returnMessage not set");
				return returnMessage;
			}

			#endregion
		}

		/// <summary>
		/// Runs the forwarding sequence used by ProxyCoRoutineResponseToGuiThread.
		/// </summary>
		private class CoRoutineGuiHelper
		{
			/// <summary>
			/// Three-stage body. Position 0 waits for the incoming response. Position 1 takes that
			/// response and re-continues this sequence on the GUI thread. Position 2 hands the
			/// saved result to the original request and finishes.
			/// </summary>
			void Sequence_ProxyResponseToGuiThread_Impl_43B11CC3(SequenceContext context, int originalRequestIdentifier)
			{
			    BrinoLin.Infrastructure.AsynchronousExecution.AsyncResult resultToProxy = default( BrinoLin.Infrastructure.AsynchronousExecution.AsyncResult );
				if( context.ExecutionPosition < 0 )
					throw new ExecutionNotStartedException( );
				context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
				// Locals do not survive a yield, so every resumption pops the result that was
				// pushed before suspending.
				if( context.ExecutionPosition != 0 )
					resultToProxy = (BrinoLin.Infrastructure.AsynchronousExecution.AsyncResult)context.PopObject( );
				if( context.ExecutionPosition != 2 )
				{
					if( context.ExecutionPosition != 1 )
					{
						if( context.ExecutionPosition > 2 )
							throw new ExecutionFinishedException( );
						if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
							System.Diagnostics.Debugger.Break();
						DbC.AssertCurrentThreadIsGuiThread(typeof(GuiThreadProxyFactory));
						context.Yield( );
						if( context.WaitForResponse( 1 ) )
						{
							// Saves the result and restores the parameter so the proxy method can
							// read it again on resumption.
							context.PushObject( resultToProxy );
							context.SequenceParameters[0] = originalRequestIdentifier;
							return;
						}
						context.BreakAfterYield = true;
					}
					if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
						System.Diagnostics.Debugger.Break();
					resultToProxy = context.ExecutionResult.Result;
					// Continues this same sequence through the GUI thread, so that stage 2 runs
					// there.
					ContinueSequenceInGuiThread(context);
					context.Yield( );
					if( context.WaitForResponse( 2 ) )
					{
						context.PushObject( resultToProxy );
						context.SequenceParameters[0] = originalRequestIdentifier;
						return;
					}
					context.BreakAfterYield = true;
				}
				if( CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak( context ) )
					System.Diagnostics.Debugger.Break();
				// Delivers the response to the request that originally expected it.
				CoRoutine.ContinueSequence(originalRequestIdentifier, resultToProxy);
				context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
			}
			[SequenceImplementationFound(BrinoLin.Infrastructure.AsynchronousExecution.SequenceSynchronizationType.Required)]
			void Sequence_ProxyResponseToGuiThread_Proxy_43B11CC3(SequenceContext context)
			{
				object[] objArr = context.SequenceParameters;
				Sequence_ProxyResponseToGuiThread_Impl_43B11CC3(context, (int)objArr[0]);
			}
			/// <summary>
			/// Packs the original identifier as the sequence's only argument, which the proxy
			/// method unpacks.
			/// </summary>
			public void Sequence_ProxyResponseToGuiThread(SequenceContext context, int originalRequestIdentifier)
			{
				SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ProxyResponseToGuiThread_Proxy_43B11CC3);
				if( context == null )
					context = new SequenceContext( );
				if( context.IsDisposed( ) )
					throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
				context.ContextInformation.SequenceFunction = sequenceFunction;
				object[] sequenceArguments = new object[ 1 ];
				sequenceArguments[ 0 ] = originalRequestIdentifier;
				CoRoutine.ExecuteSequence( context, sequenceArguments );
			}
		}
		#endregion
	}
}
