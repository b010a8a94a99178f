using System;
using System.Collections;
namespace PrireLin.Services.ProtocolSpecific.Obtanor{
	/// <summary>
	/// CommunicationManagement.CloseResponse Parameters for Obtanor (SCS)
	/// </summary>
	[Serializable]
	public class ObtanorCloseResponseParameters : BrinoLin.Services.Application.Communication.CommunicationManagementService.CloseResponseParameters
	{
		#region · Member ·

		/// <summary>
		/// OBTANOR API
		/// </summary>
		public readonly byte Api;
		/// <summary>
		/// OBTANOR Address/SSAP
		/// </summary>
		public readonly byte Address;
		/// <summary>
		/// Error-Parameters returned from Protocol Interface
		/// </summary>
		public readonly byte[] ErrorCode;
		#endregion

		#region · Constructors ·

		/// <summary>
		/// Api and Address come straight from the caller; only the error code gets a default.
		/// </summary>
		private ObtanorCloseResponseParameters(byte api, byte address, byte[] errorCode):base()
		{
			this.Api = api;
			this.Address = address;

			// A null error code becomes three zero bytes, so ToString and OnGetHashData never see
			// a null array. A non-null array is kept as given, whatever its length.
			if (errorCode != null)
				this.ErrorCode = errorCode;
			else
				this.ErrorCode = new byte[3];
		}

		/// <summary>
		/// Constructor without Error-Parameters (zeroed automatically)
		/// </summary>
		/// <param name="api">OBTANOR API</param>
		/// <param name="address">OBTANOR Address/SSAP</param>
		public ObtanorCloseResponseParameters(byte api, byte address):this(api, address, new byte[3]){}

		/// <summary>
		/// Constructor without Error-Parameters (zeroed automatically)
		/// </summary>
		/// <param name="closeRequest">Close-Request Parameters</param>
		public ObtanorCloseResponseParameters(ObtanorCloseRequestParameters closeRequest):this(closeRequest.Api, closeRequest.Address, new byte[3]){}

		/// <summary>
		/// Constructor with Error-Parameters
		/// </summary>
		/// <param name="closeRequest">Close-Request Parameters</param>
		/// <param name="errorCode">Error-Parameters from Obtanor interface</param>
		public ObtanorCloseResponseParameters(ObtanorCloseRequestParameters closeRequest, byte[] errorCode):this(closeRequest.Api, closeRequest.Address, errorCode){}

		#endregion

		#region · Overrides ·

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>Stringrepresentation</returns>
		public override string ToString()
		{
			// Decodes ErrorCode as text; the array is never null here because the constructor
			// replaces null.
			return base.ToString() + ": Api: "+Api+" Address: "+Address+" ErrorCode: "+ObtanorErrorResponse.DecodeErrorCode(ErrorCode);
		}

		/// <summary>
		/// Adds additional hashdata (called from <see cref="CustomHash.GetHashCodeObject"/>)
		/// </summary>
		/// <param name="customHashFields">hashCalculationStruct to be filled</param>
		protected override void OnGetHashData(ArrayList customHashFields)
		{
			// Base fields go in first, so equal objects give the same field order and the same
			// hash.
			base.OnGetHashData (customHashFields);
        
			customHashFields.Add(Api);
			customHashFields.Add(Address);
			// Each error byte is added as its own entry, so a 3-byte code adds three fields after
			// Api and Address.
			customHashFields.AddRange(ErrorCode);
		}

		#endregion
	}
}
