/*
 * Base port that turns configuration entries into a namespace-to-protocol lookup. Initialize scans
 * ModuleConfig once: every key carrying the "Namespace." prefix adds a map entry, and its value
 * also joins _allProtocols if it is not already there, so subclasses can read both collections
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;

namespace PrireLin.Components.FdtProtocolSplitter
{
	/// <summary>
	/// All ports of the communication component should be inherited from this abstract port
	/// </summary>
	public abstract class FdtProtocolSplitterPortBase : DynamicPortBase
	{

		#region Constants

		private const string NamespaceConfigPrefix = "Namespace.";

		#endregion

		#region Private and Protected fields

		/// <summary>
		/// Key is the config key with the prefix cut off, value is the configured text; for example
		/// an entry "Namespace.Foo" with value "Bar" yields Foo → Bar.
		/// </summary>
		protected readonly Dictionary<string, string> _namespaceToProtocolMap = new Dictionary<string, string>();
		/// <summary>
		/// Each distinct map value once, in the order first met while enumerating ModuleConfig;
		/// several namespaces naming the same protocol add it only once.
		/// </summary>
		protected readonly List<string> _allProtocols = new List<string>();

		#endregion

		#region Public properties

		#endregion

		#region Public Methods

		protected FdtProtocolSplitterPortBase()
			: base(false)
		{
		}

		protected override void Initialize()
		{
			string key;
			string subKey;
			string value;

			foreach (DictionaryEntry entry in ModuleConfig)
			{
				key = entry.Key.ToString();
				if (key.StartsWith(NamespaceConfigPrefix))
				{
					subKey = key.Substring(NamespaceConfigPrefix.Length);
					value = entry.Value.ToString();
					_namespaceToProtocolMap.Add(subKey, value); // will throw an exceotion if the user tries to configure a namespace twice
					if (!_allProtocols.Contains(value))
						_allProtocols.Add(value);
                }
			}

		}

		#endregion

	}

}
