using System.Collections;
using PrireLin.Services.Application.Communication.TransactionManagementService;

namespace PrireLin.Services.ProtocolSpecific.FF
{
/// <summary>
/// base class for all responses that can ocur when using the FF protocol
/// </summary>
[System.Serializable]
public abstract class FFResponseBase:TransactionResponseBase
{
	protected FFResponseBase(uint reference):base(reference){}

	/// <summary>
	/// Adds the marker type after the base fields, so FF responses hash differently from other
	/// responses.
	/// </summary>
	protected override void OnGetHashData(ArrayList customHashFields)
	{
		base.OnGetHashData(customHashFields);
		customHashFields.Add(typeof(FFResponseBase));
	}
}
}
