/*
 * Compile-time string constants: keys for entries in session-context memory, and class identifiers
 * written as brace-wrapped GUID strings.
 */
namespace PasswordUtilities
{
	internal static class GlobalConsts
	{
		#region 'GlobalVariables and Consts'

		// Session-Context-Memory-keys
		public const string CUSERLOGIN = "USERLOGIN";
		public const string CUSERAUTHENTICATIONCORRUPTED = "USERAUTHENTICATIONCORRUPTED";

		public const string CCLASSID_PWUA = "{F23058D1-6C6B-4442-A7D9-850A0CCB4523}";
		public const string CCLASSID_DEBUG = "{16A92BDC-7213-47c8-B7C1-21BE76EDC631}";
		public const string CCLASSID_BASE_CONTROL = "{C5001710-59EE-4722-A655-0F6DF10F915B}";
		#endregion
	}
}
