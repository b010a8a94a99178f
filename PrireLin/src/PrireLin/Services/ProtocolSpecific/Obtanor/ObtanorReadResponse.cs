using System;
using System.Collections;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// The response that is sent as the result of a ReadRequest.
	/// </summary>
	[Serializable()]
	public class ObtanorReadResponse : ObtanorResponse
	{
		#region Public Members

		/// <summary>
		/// The result of the read request.
		/// </summary>
		public readonly byte[] Data;

		#endregion

		#region Public Methods

		public ObtanorReadResponse(uint reference, byte slot, byte index, byte[] data)
			: base(reference, slot, index)
		{
			// Data must not be null, because ToString and the hash data read it without a further
			// check.
			DbC.RequireParameterNotNull(this, data);
			Data = data;
		}

		/// <summary>
		/// Reference, slot and index are taken from the request so the reply carries the same
		/// identifiers. request is dereferenced before any check.
		/// </summary>
		public ObtanorReadResponse(ObtanorReadRequest request, byte[] data)
			: this(request.Reference, request.Slot, request.Index, data)
		{
		}

		public override string ToString()
		{
			return base.ToString() + " DataLength: " + Data.Length;
		}

		#endregion

		#region Protected Methods

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			// Each byte is added as its own field, so responses with equal bytes in the same order
			// yield the same hash data.
			customHashFields.AddRange(Data);
		}

		#endregion
	}
}
