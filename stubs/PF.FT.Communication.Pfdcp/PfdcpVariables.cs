// Stand-in for PF.FT.Communication.Pfdcp's frame variables (not served by any registry): a frame
// carries named, typed variables; the "get configuration" variable lists the keys a request asks for.
using System;
using System.Collections;
using System.Collections.Generic;
using PF.FT.Net;

namespace PF.FT.Communication.Pfdcp
{
	[Serializable]
	public abstract class PfdcpVar
	{
		protected PfdcpVar(string key)
		{
			Key = key;
		}

		public string Key { get; private set; }
	}

	[Serializable]
	public class PfdcpVarString : PfdcpVar
	{
		public PfdcpVarString(string key, string value) : base(key)
		{
			Value = value;
		}

		public string Value { get; private set; }
	}

	[Serializable]
	public class PfdcpVarUnsignedInteger : PfdcpVar
	{
		public PfdcpVarUnsignedInteger(string key, uint value) : base(key)
		{
			Value = value;
		}

		public uint Value { get; private set; }
	}

	[Serializable]
	public class PfdcpVarIPAddress : PfdcpVar
	{
		public PfdcpVarIPAddress(string key, IPAddress value) : base(key)
		{
			Value = value;
		}

		public IPAddress Value { get; private set; }
	}

	[Serializable]
	public class PfdcpVarMacAddress : PfdcpVar
	{
		public PfdcpVarMacAddress(string key, MacAddress value) : base(key)
		{
			Value = value;
		}

		public MacAddress Value { get; private set; }
	}

	/// <summary>The request variable that names the configuration keys to answer.</summary>
	[Serializable]
	public class PfdcpVarGetConfigurationKeys : PfdcpVar
	{
		public const string GetConfigurationKey = "GetConfiguration";

		public PfdcpVarGetConfigurationKeys(string[] keys) : base(GetConfigurationKey)
		{
			Keys = keys == null ? new string[0] : (string[])keys.Clone();
		}

		public string[] Keys { get; private set; }
	}

	/// <summary>The variables of a frame by key; the indexer gives null for a key the frame lacks.</summary>
	[Serializable]
	public class PfdcpVariableCollection : IEnumerable<PfdcpVar>
	{
		private readonly List<PfdcpVar> variables = new List<PfdcpVar>();

		public void Add(PfdcpVar variable)
		{
			if (variable == null)
				throw new ArgumentNullException("variable");
			variables.RemoveAll(v => v.Key == variable.Key);
			variables.Add(variable);
		}

		public PfdcpVar this[string key]
		{
			get { return variables.Find(v => v.Key == key); }
		}

		public int Count
		{
			get { return variables.Count; }
		}

		public IEnumerator<PfdcpVar> GetEnumerator()
		{
			return variables.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
