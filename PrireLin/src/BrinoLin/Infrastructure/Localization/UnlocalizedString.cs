using System;

namespace BrinoLin.Infrastructure.Localization
{
	/// <summary>
	/// A text that is not translated (e.g. a value from the device): it stands where a
	/// <see cref="LocalizedString"/> is expected and is shown as given, formatted with its arguments.
	/// It names no resource.
	/// </summary>
	[Serializable]
	public class UnlocalizedString : LocalizedString
	{
		public UnlocalizedString(string text, params object[] stringArgs)
			: base(null, null, null, text, null, stringArgs)
		{
		}
	}
}
