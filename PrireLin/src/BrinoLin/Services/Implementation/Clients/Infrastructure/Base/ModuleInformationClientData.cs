using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Exceptions;

namespace BrinoLin.Services.Implementation.Clients.Infrastructure.Base
{
	/// <summary>
	/// The responses of the module information service as they are handed to the waiting sequence.
	/// </summary>
	public static class ModuleInformationClientData
	{
		#region responses

		/// <summary>
		/// A looked up attribute given as plain text.
		/// </summary>
		public class LookupAttributeResponse : ServiceClientBaseData
		{
			public readonly string AttributeValue;

			public LookupAttributeResponse(int requestId, CoDIAException result, string attributeValue)
				: base(requestId, result)
			{
				AttributeValue = attributeValue;
			}
		}

		/// <summary>
		/// A looked up attribute given as localized text.
		/// </summary>
		public class LookupLocalizedAttributeResponse : ServiceClientBaseData
		{
			public readonly LocalizedStringValue AttributeValue;

			public LookupLocalizedAttributeResponse(int requestId, CoDIAException result, LocalizedStringValue attributeValue)
				: base(requestId, result)
			{
				AttributeValue = attributeValue;
			}
		}

		#endregion
	}
}
