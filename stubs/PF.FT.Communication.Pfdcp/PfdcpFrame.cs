// Stand-in for PF.FT.Communication.Pfdcp's frame, header, destination addresses, request and
// response types (not served by any registry).
using System;
using System.Collections.Generic;
using System.Linq;
using PF.FT.Net;

namespace PF.FT.Communication.Pfdcp
{
	/// <summary>Whom a frame addresses on the segment.</summary>
	[Serializable]
	public abstract class PfdcpAddress
	{
		/// <summary>True when a station of the given product groups is addressed.</summary>
		public abstract bool Matches(IEnumerable<string> productGroups);
	}

	/// <summary>No filter: every station that receives the frame answers.</summary>
	[Serializable]
	public class PfdcpAddressEmpty : PfdcpAddress
	{
		public PfdcpAddressEmpty(object value)
		{
		}

		public override bool Matches(IEnumerable<string> productGroups)
		{
			return true;
		}
	}

	/// <summary>Only stations that list one of the product groups answer.</summary>
	[Serializable]
	public class PfdcpAddressProductGroup : PfdcpAddress
	{
		public PfdcpAddressProductGroup(string[] productGroups)
		{
			ProductGroups = productGroups == null ? new string[0] : (string[])productGroups.Clone();
		}

		public string[] ProductGroups { get; private set; }

		public override bool Matches(IEnumerable<string> productGroups)
		{
			return productGroups != null && productGroups.Any(p => ProductGroups.Contains(p));
		}
	}

	[Serializable]
	public class PfdcpHeader
	{
		public uint RequestId { get; set; }

		public PfdcpAddress DestinationAddress { get; set; } = new PfdcpAddressEmpty(null);
	}

	[Serializable]
	public class PfdcpFrame
	{
		public PfdcpHeader Header { get; } = new PfdcpHeader();

		public PfdcpVariableCollection Variables { get; } = new PfdcpVariableCollection();

		/// <summary>The variable of the key as the given type, or null when the frame lacks it or holds another type.</summary>
		public T GetVariable<T>(string key) where T : PfdcpVar
		{
			return Variables[key] as T;
		}
	}

	public class PfdcpRequest
	{
		public PfdcpRequest(IPAddress destination, PfdcpFrame frame)
		{
			Destination = destination;
			Frame = frame;
		}

		public IPAddress Destination { get; private set; }

		public PfdcpFrame Frame { get; private set; }

		public bool MultipleResponsesExpected { get; set; }

		public int Retries { get; set; }

		public int TimeoutMs { get; set; }
	}

	/// <summary>One station's answer: the frame and the address it came from.</summary>
	[Serializable]
	public class PfdcpResponseFrame
	{
		public PfdcpResponseFrame(IPAddress source, PfdcpFrame frame)
		{
			Source = source;
			Frame = frame;
		}

		public IPAddress Source { get; private set; }

		public PfdcpFrame Frame { get; private set; }
	}

	public class PfdcpResponse
	{
		public PfdcpResponse(uint requestId, IEnumerable<PfdcpResponseFrame> responses)
		{
			RequestId = requestId;
			Responses = new List<PfdcpResponseFrame>(responses);
		}

		public uint RequestId { get; private set; }

		public List<PfdcpResponseFrame> Responses { get; private set; }

		public static bool IsEmpty(PfdcpResponse response)
		{
			return response == null || response.Responses.Count == 0;
		}
	}
}
