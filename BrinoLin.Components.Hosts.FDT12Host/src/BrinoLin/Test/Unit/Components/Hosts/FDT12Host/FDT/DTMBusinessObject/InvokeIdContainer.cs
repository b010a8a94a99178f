/*
 * Maps each newly generated invoke identifier, an uppercase GUID string, to the integer request
 * identifier it was issued for. A later lookup of an unknown identifier throws
 * KeyNotFoundException, while releasing one does nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BrinoLin.Test.Unit.Components.Hosts.FDT12Host.FDT.DTMBusinessObject
{
	internal class InvokeIdContainer
	{
		private readonly Dictionary<string, int> _hashtable = new Dictionary<string, int>();
		public string New(int requestId)
		{
			string invokeId = Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture);
			_hashtable.Add(invokeId, requestId);
			return invokeId;
		}
		public int RequestId(string invokeId)
		{
			return _hashtable[invokeId];
		}
		public void Release(string invokeId)
		{
			_hashtable.Remove(invokeId);
		}
		public bool Contains(string invokeId)
		{
			return _hashtable.ContainsKey(invokeId);
		}
	}
}
