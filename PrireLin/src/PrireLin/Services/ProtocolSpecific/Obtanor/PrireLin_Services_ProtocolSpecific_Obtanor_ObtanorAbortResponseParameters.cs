namespace PrireLin.Services.ProtocolSpecific.Obtanor
{
	using System;
	using System.Collections;
	using BrinoLin.Services.Application.Communication.CommunicationManagementService;

	/// <summary>
	/// Holds only the string keys under which Obtanor address parts are stored; it is abstract so
	/// it is never instantiated.
	/// </summary>
	public abstract class ObtanorCommunicationContext
	{
		/// <summary>
		/// These key strings must match wherever the values are read back, so renaming one breaks
		/// lookups silently.
		/// </summary>
		public const string KeyAddress     = "ObtanorAddress";
		public const string KeySlot        = "ObtanorSlot";
		public const string KeyIndexOffset = "ObtanorIndexOffset";
		public const string KeyIndex       = "ObtanorIndex";
	}



	/// <summary> The abort response parameters. </summary>
	[Serializable]
	public class ObtanorAbortResponseParameters : AbortResponseParameters
	{
		/// <summary>This is a template method. Override it to add your custom hash values. Return type is the exact type, parameters and return values must not be null, add custom hash values and objects. </summary>
		/// <param name="customHashFields">The custom hash fields.</param>
		protected override void OnGetHashData( ArrayList customHashFields )
		{
			// Base fields come first, then the concrete type, so this response never hashes equal
			// to a plain abort response.
			base.OnGetHashData(customHashFields);
			customHashFields.Add(typeof(ObtanorAbortResponseParameters));
		}
	}
}
