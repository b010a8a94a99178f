using System;
using System.Globalization;

namespace BrinoLin.Infrastructure.Localization
{
	/// <summary>
	/// Reference to a text in a resource namespace, with the default text that stands when the
	/// resource (or the resource namespace) is missing, and the format arguments of the text.
	/// The text itself is looked up by an <see cref="ILocalizedStringManager"/>.
	/// </summary>
	[Serializable]
	public class LocalizedString : ICloneable
	{
		/// <summary>
		/// Marker of the empty text; a resource manager returns an empty string for it.
		/// </summary>
		internal const string NoneResource = "*none*";

		/// <summary>
		/// The empty text.
		/// </summary>
		public static readonly LocalizedString Empty = new LocalizedString(NoneResource, NoneResource, NoneResource, string.Empty, null);

		private readonly string _resourceNamespace;
		private readonly string _id;
		private readonly string _uuid;
		private readonly string _defaultText;
		private readonly string _metaInformation;
		private readonly object[] _stringArgs;

		public LocalizedString(string resourceNamespace, string id, string uuid, string defaultText, string metaInformation, params object[] stringArgs)
		{
			_resourceNamespace = resourceNamespace;
			_id = id;
			_uuid = uuid;
			_defaultText = defaultText;
			_metaInformation = metaInformation;
			_stringArgs = stringArgs != null && stringArgs.Length > 0 ? stringArgs : null;
		}

		public string ResourceNamespace
		{
			get { return _resourceNamespace; }
		}

		public string Id
		{
			get { return _id; }
		}

		public string Uuid
		{
			get { return _uuid; }
		}

		/// <summary>
		/// The text used when no resource holds the text.
		/// </summary>
		public string DefaultText
		{
			get { return _defaultText; }
		}

		/// <summary>
		/// Note for the translators.
		/// </summary>
		public string MetaInformation
		{
			get { return _metaInformation; }
		}

		/// <summary>
		/// Format arguments of the text (null when there are none); a LocalizedString argument is
		/// localized itself before formatting.
		/// </summary>
		public object[] StringArgs
		{
			get { return _stringArgs; }
		}

		public bool IsEmpty()
		{
			return _resourceNamespace == NoneResource && _id == NoneResource && _uuid == NoneResource;
		}

		/// <summary>
		/// The default text, formatted with the arguments; used where no resource manager is at hand.
		/// </summary>
		public override string ToString()
		{
			if (IsEmpty())
				return string.Empty;
			if (_stringArgs == null || _defaultText == null)
				return _defaultText ?? string.Empty;
			object[] args = new object[_stringArgs.Length];
			for (int i = 0; i < args.Length; i++)
				args[i] = _stringArgs[i] is LocalizedString ? _stringArgs[i].ToString() : _stringArgs[i];
			try
			{
				return string.Format(CultureInfo.CurrentCulture, _defaultText, args);
			}
			catch (FormatException)
			{
				return _defaultText;
			}
		}

		/// <summary>
		/// Two localized strings are equal when they refer to the same resource text with the same arguments.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;
			LocalizedString value = (LocalizedString) obj;
			if (value._resourceNamespace != _resourceNamespace || value._id != _id || value._uuid != _uuid || value._defaultText != _defaultText)
				return false;
			int count = _stringArgs == null ? 0 : _stringArgs.Length;
			if ((value._stringArgs == null ? 0 : value._stringArgs.Length) != count)
				return false;
			for (int i = 0; i < count; i++)
				if (!Equals(_stringArgs[i], value._stringArgs[i]))
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			return (_resourceNamespace ?? "").GetHashCode() ^ (_id ?? "").GetHashCode() ^ (_uuid ?? "").GetHashCode() ^ (_defaultText ?? "").GetHashCode();
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
