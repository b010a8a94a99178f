namespace PrireLin.Services.ProtocolSpecific.FF
{
	using System;
	using System.Collections;

	/// <summary> The call ok request response parameters. </summary>
	[Serializable]
	public class FFFmsStandardResponse : FFResponseBase
	{
		/// <summary> Constructor. </summary>
		/// <param name="reference"> The reference. </param>
		public FFFmsStandardResponse( uint reference )
			: base(reference)
		{
		}

		/// <summary>This is a template method. Override it to add your custom hash values. Return type is the exact type, parameters and return values must not be null, add custom hash values and objects. </summary>
		/// <param name="customHashFields">The custom hash fields.</param>
		protected override void OnGetHashData( ArrayList customHashFields )
		{
			// Adding the exact type after the base fields keeps this response from hashing equal
			// to another response with the same reference.
			base.OnGetHashData(customHashFields);
			customHashFields.Add(typeof(FFFmsStandardResponse));
		}
	}
}
