/*
 * Defines the parameter objects carried by direct-execution signals, plus two mappings between
 * result exceptions and small integer IDs. ResultToId turns a result into a number from 0 to 5.
 * IdToResult builds a result back from such a number and an inner exception, so a result can
 * travel as an int. The Incoming pair holds a call that arrives from a caller DTM reference, and
 * the Outgoing pair holds a call aimed at a DTM instance. Each request carries a function name and
 * string parameters, each response a result and a result string, all set once in the constructor
 * and only read afterwards.
 */
using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.InternalSignals
{
	public class IDirectExecutionDataContainer
	{
		/// <summary>
		/// Checks run top to bottom and the first match wins; any result that is neither success
		/// nor one of the four listed types maps to 5.
		/// </summary>
		public static int ResultToId(BrinoLinException result)
		{
			if( result.IsSuccess() )
				return 0;
			else if( result is FunctionIsNotSupportedException )
				return 1;
			else if( result is InvalidDirectCallParametersException )
				return 2;
			else if( result is InvalidDtmReferenceException )
				return 3;
			else if( result is DirectCallNotSupportedException )
				return 4;
			else
				return 5;
		}

		/// <summary>
		/// Builds a new object rather than returning the one that was mapped, so only the type and
		/// the given inner exception survive a round trip: 3 with exception e gives a new
		/// InvalidDtmReferenceException(e). Any ID outside 0 to 4, including 5 and negatives, gives
		/// a generic "Unknown error" exception.
		/// </summary>
		public static BrinoLinException IdToResult(int exceptionId, Exception exception)
		{
			switch (exceptionId)
			{
				case 0:
					// Returns the shared success result; the exception argument is dropped.
					return BrinoLinException.Success;
				case 1:
					return new FunctionIsNotSupportedException(exception);
				case 2:
					return new InvalidDirectCallParametersException(exception);
				case 3:
					return new InvalidDtmReferenceException(exception);
				case 4:
					return new DirectCallNotSupportedException(exception);
				default:
					return new BrinoLinException("Unknown error", exception);
			}
		}

		/* incoming */
		public abstract class Incoming
		{
			public abstract class ExecuteDirect
			{
				public class Request : SignalParameterBase
				{
					DtmReference _CallerDtmReference;
					string _FunctionName;
					/// <summary>
					/// Stored and later returned as the same array reference, so changes the caller
					/// makes after construction show through FunctionParameters.
					/// </summary>
					string[] _FunctionParameters;
					
					public Request(DtmReference callerDtmReference, string functionName, string[] functionParameters)
					{
						_CallerDtmReference = callerDtmReference;
						_FunctionName = functionName;
						_FunctionParameters = functionParameters;
					}

					public DtmReference CallerDtmReference 
					{
						get 
						{
							return _CallerDtmReference;
						}
					}

					public string FunctionName 
					{
						get
						{
							return _FunctionName;
						}
					}

					public string[] FunctionParameters 
					{
						get
						{
							return _FunctionParameters;
						}
					}

				}
				
				public class Response : SignalParameterBase
				{
					BrinoLinException _Result;
					string _FunctionResult;
					
					public Response(BrinoLinException result, string functionResult)
					{
						_Result	= result;
						_FunctionResult = functionResult;
					}

					public BrinoLinException Result 
					{
						get
						{
							return _Result;
						}
					}

					public string FunctionResult 
					{
						get
						{
							return _FunctionResult;
						}
					}


				}
			}
		}
		
		/* outgoing */
		public abstract class Outgoing
		{
			public abstract class ExecuteDirect
			{
				public class Request : SignalParameterBase
				{
					/// <summary>
					/// Unlike the incoming request, which names its caller by reference, the
					/// outgoing request targets a concrete DTM instance.
					/// </summary>
					DtmInstance _CalledDtmInstance;
					string _FunctionName;
					string[] _FunctionParameters;
					
					public Request(DtmInstance calledDtmInstance, string functionName, string[] functionParameters)
					{
						_CalledDtmInstance = calledDtmInstance;
						_FunctionName = functionName;
						_FunctionParameters = functionParameters;
					}

					public DtmInstance CalledDtmInstance 
					{
						get 
						{
							return _CalledDtmInstance;
						}
					}
					public string FunctionName 
					{
						get
						{
							return _FunctionName;
						}
					}
					public string[] FunctionParameters 
					{
						get
						{
							return _FunctionParameters;
						}
					}

				}
				
				public class Response : SignalParameterBase
				{
					BrinoLinException _Result;
					string _FunctionResult;
					
					public Response(BrinoLinException result, string functionResult)
					{
						_Result	= result;
						_FunctionResult = functionResult;
					}

					public BrinoLinException Result 
					{
						get
						{
							return _Result;
						}
					}
					public string FunctionResult 
					{
						get
						{
							return _FunctionResult;
						}
					}
				}
			}
		}
	}
}
