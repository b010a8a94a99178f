namespace BrinoLin.Infrastructure.Localization
{
	public sealed partial class ResourceManager
	{
		/// <summary>
		/// The text of a resource that carries no meta information and no arguments; a missing
		/// resource falls back to the default text.
		/// </summary>
		public string GetString(string resourceNamespace, string id, string uuid, string defaultText) {
			return GetString(resourceNamespace, id, uuid, defaultText, null);
		}
	}
}
