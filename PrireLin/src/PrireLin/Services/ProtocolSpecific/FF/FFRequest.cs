using System;
using System.Collections;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.ProtocolSpecific.FF
{
	/// <summary>
	/// Base of the FF transaction requests: the object index and subindex they address.
	/// </summary>
	[Serializable]
	public abstract class FFRequest : TransactionRequestBase
	{
		public readonly ushort Index;
		public readonly byte SubIndex;

		protected FFRequest(uint reference, bool mayFail, ushort index, byte subIndex) : base(reference, mayFail)
		{
			Index = index;
			SubIndex = subIndex;
		}

		public override string ToString()
		{
			return base.ToString() + " Index: " + Index + " SubIndex: " + SubIndex;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(Index);
			customHashFields.Add(SubIndex);
		}
	}

	/// <summary>
	/// Base of the FF transaction responses that answer an addressed object (index and subindex).
	/// </summary>
	[Serializable]
	public abstract class FFResponse : FFResponseBase
	{
		public readonly ushort Index;
		public readonly byte SubIndex;

		protected FFResponse(uint reference, ushort index, byte subIndex) : base(reference)
		{
			Index = index;
			SubIndex = subIndex;
		}

		public override string ToString()
		{
			return base.ToString() + " Index: " + Index + " SubIndex: " + SubIndex;
		}

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			customHashFields.Add(Index);
			customHashFields.Add(SubIndex);
		}
	}
}
