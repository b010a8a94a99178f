using System;
using System.Collections;
using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services;

namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	/// <summary>
	/// A request that can be sent to a obtanor server to read a record from a obtanor
	/// slave.
	/// </summary>
	[Serializable]
	public class ObtanorReadRequest : ObtanorRequest
	{
		#region Public Methods

		public ObtanorReadRequest(uint reference, bool mayFail, byte slot, byte index)
			: base(reference, mayFail, slot, index)
		{
		}

		#endregion

		#region Protected Methods

		protected override void OnGetHashData(ArrayList customHashFields)
		{
			base.OnGetHashData(customHashFields);
			// The type is added so a read request gives different hash data from another request
			// type with the same reference, slot and index.
			customHashFields.Add(typeof(ObtanorReadRequest));
		}

		#endregion
	}
}
