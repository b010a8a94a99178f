// Stand-in for PF.FT.Communication.Pfdcp.PfdcpClient (not served by any registry): sends a request
// frame to the simulated segment (PfdcpSegment) instead of a UDP socket: a broadcast reaches every
// attached station whose product group the destination address names, a unicast the station of
// that address. Each addressed station answers the configuration keys the frame asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PF.FT.Net;

namespace PF.FT.Communication.Pfdcp
{
	public class PfdcpClient
	{
		private readonly Dictionary<uint, PfdcpResponse> responses = new Dictionary<uint, PfdcpResponse>();
		private readonly PF.FT.Net.NetworkInterfaceManager.NetworkInterfaceManager networkInterfaceManager = new PF.FT.Net.NetworkInterfaceManager.NetworkInterfaceManager();
		private uint nextRequestId;
		private bool closed;

		public PfdcpClient(bool bindAllInterfaces)
		{
		}

		public PF.FT.Net.NetworkInterfaceManager.NetworkInterfaceManager NetworkInterfaceManager
		{
			get { return networkInterfaceManager; }
		}

		public uint NextRequestId
		{
			get { return ++nextRequestId; }
		}

		/// <summary>Delivers the request; the returned handle is set once every answer is in.</summary>
		public WaitHandle Send(PfdcpRequest request)
		{
			if (closed)
				throw new ObjectDisposedException("PfdcpClient");
			if (request == null || request.Frame == null)
				throw new ArgumentNullException("request");

			bool broadcast = request.Destination == null || request.Destination.Equals(IPAddress.BroadcastIPv4Address);
			List<PfdcpResponseFrame> answers = new List<PfdcpResponseFrame>();
			foreach (IPfdcpStation station in PfdcpSegment.Stations)
			{
				if (!broadcast && !request.Destination.Equals(station.IPAddress))
					continue;
				string[] productGroups = (station.GetConfigurationValue("ProductGroup") as string ?? string.Empty).Split(';');
				if (!request.Frame.Header.DestinationAddress.Matches(productGroups))
					continue;
				answers.Add(new PfdcpResponseFrame(new IPAddress(station.IPAddress), Answer(station, request.Frame)));
				if (!request.MultipleResponsesExpected)
					break;
			}
			lock (responses)
				responses[request.Frame.Header.RequestId] = new PfdcpResponse(request.Frame.Header.RequestId, answers);
			return new ManualResetEvent(true);
		}

		/// <summary>The answers to the request of the id (taken out of the client), or null when there is none.</summary>
		public PfdcpResponse GetResponse(uint requestId)
		{
			lock (responses)
			{
				PfdcpResponse response;
				if (!responses.TryGetValue(requestId, out response))
					return null;
				responses.Remove(requestId);
				return response;
			}
		}

		public void Close()
		{
			closed = true;
			lock (responses)
				responses.Clear();
		}

		private static PfdcpFrame Answer(IPfdcpStation station, PfdcpFrame request)
		{
			PfdcpFrame answer = new PfdcpFrame();
			answer.Header.RequestId = request.Header.RequestId;
			foreach (PfdcpVarGetConfigurationKeys keys in request.Variables.OfType<PfdcpVarGetConfigurationKeys>())
			{
				foreach (string key in keys.Keys)
				{
					PfdcpVar variable = ToVariable(key, station.GetConfigurationValue(key));
					if (variable != null)
						answer.Variables.Add(variable);
				}
			}
			return answer;
		}

		private static PfdcpVar ToVariable(string key, object value)
		{
			if (value == null)
				return null;
			if (value is string)
				return new PfdcpVarString(key, (string)value);
			if (value is System.Net.IPAddress)
				return new PfdcpVarIPAddress(key, new IPAddress((System.Net.IPAddress)value));
			if (value is IPAddress)
				return new PfdcpVarIPAddress(key, (IPAddress)value);
			if (value is byte[])
				return new PfdcpVarMacAddress(key, new MacAddress((byte[])value));
			if (value is MacAddress)
				return new PfdcpVarMacAddress(key, (MacAddress)value);
			return new PfdcpVarUnsignedInteger(key, Convert.ToUInt32(value));
		}
	}
}
