/*
 * Holds the immutable parameter objects passed with the signals that read and write channel
 * parameters. Each abstract group class pairs a Request with a Response, both derived from
 * SignalParameterBase. Every value is set once in a constructor and then exposed through a getter
 * only. The read request names a channel, a parameter path and a protocol id and gets back a
 * parameters string. The write request also carries a parameters string and gets back a bool.
 */
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals
{
	/// <summary>
	/// This class contains the signals and their associated parameters for the inferface
	/// CoDIA.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.ClientInterfaces.FDTInterfaces.IFdtChannel
	/// </summary>
	public class IFdtChannelDataContainer
	{
		public IFdtChannelDataContainer ()
		{
		}

		/// <summary>
		/// Abstract with a protected constructor, so it is never instantiated from outside and only
		/// groups the nested Request and Response types under one signal name.
		/// </summary>
		public abstract class GetChannelParameters
		{
			protected GetChannelParameters ()
			{
			}

			public class Response : SignalParameterBase
			{
				#region member variables

				#region property Parameters

				/// <summary>
				/// Stored exactly as passed, with no check, so a null or empty string reaches the
				/// reader unchanged.
				/// </summary>
				private readonly string _Parameters;
				public string Parameters
				{
					get { return _Parameters; }
				}

				#endregion

				#endregion

				#region constructors

				public Response (string parameters)
				{
					_Parameters = parameters;
				}

				#endregion
			}

			public class Request : SignalParameterBase
			{
				#region member variables

				#region property DtmChannel

				private readonly DtmChannel _DtmChannel;
				public DtmChannel DtmChannel
				{
					get { return _DtmChannel; }
				}

				#endregion

				#region property ParameterPath

				private readonly string _ParameterPath;
				public string ParameterPath
				{
					get { return _ParameterPath; }
				}

				#endregion

				#region property ProtocolId

				private readonly string _ProtocolId;
				public string ProtocolId
				{
					get { return _ProtocolId; }
				}

				#endregion

				#endregion

				#region constructors

				/// <summary>
				/// None of the three values is checked, so a null channel or path is carried along
				/// as given.
				/// </summary>
				public Request (DtmChannel dtmChannel, string parameterPath, string protocolId)
				{
					_DtmChannel = dtmChannel;
					_ParameterPath = parameterPath;
					_ProtocolId = protocolId;
				}

				#endregion
			}
		}

		public abstract class SetChannelParameters
		{
			protected SetChannelParameters ()
			{
			}

			public class Response : SignalParameterBase
			{
				#region member variables

				#region property Ok

				/// <summary>
				/// Only a single flag comes back from a write, with no detail on why it failed.
				/// </summary>
				private readonly bool _Ok;
				public bool Ok
				{
					get { return _Ok; }
				}

				#endregion

				#endregion

				#region constructors

				public Response (bool ok)
				{
					_Ok = ok;
				}

				#endregion
			}

			public class Request : SignalParameterBase
			{
				#region member variables

				#region property DtmChannel

				private readonly DtmChannel _DtmChannel;
				public DtmChannel DtmChannel
				{
					get { return _DtmChannel; }
				}

				#endregion

				#region property ParameterPath

				private readonly string _ParameterPath;
				public string ParameterPath
				{
					get { return _ParameterPath; }
				}

				#endregion

				#region property ProtocolId

				private readonly string _ProtocolId;
				public string ProtocolId
				{
					get { return _ProtocolId; }
				}

				#endregion

				#region property Parameters

				private readonly string _Parameters;
				public string Parameters
				{
					get { return _Parameters; }
				}

				#endregion

				#endregion

				#region constructors

				/// <summary>
				/// Takes the same three values as the read request, followed by the parameters
				/// string to write.
				/// </summary>
				public Request (DtmChannel dtmChannel, string parameterPath, string protocolId, string parameters)
				{
					_DtmChannel = dtmChannel;
					_ParameterPath = parameterPath;
					_ProtocolId = protocolId;
					_Parameters = parameters;
				}

				#endregion
			}
		}
	}
}
