/*
 * Indexes Dtm objects by the system tag of their DTM reference. Add throws on a duplicate tag,
 * GetDtm returns null for an unknown tag, and Remove ignores a missing one.
 */
using System.Collections;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Components.Hosts.FDT12Host
{
	public class DtmCollection : System.IDisposable
	{
		private readonly Hashtable _reference2Dtm;

		public DtmCollection()
		{
			_reference2Dtm = new Hashtable();
		}

		public void Add(Dtm dtm)
		{
			_reference2Dtm.Add(dtm.Instance.DtmReference.SystemTag, dtm);
		}

		public Dtm GetDtm(DtmReference reference)
		{
			return _reference2Dtm[reference.SystemTag] as Dtm;
		}

		public void Remove(DtmInstance id)
		{
			_reference2Dtm.Remove(id.DtmReference.SystemTag);
		}                                                      

		#region IDisposable
		public void Dispose()
		{
			// Dispose releases nothing; it only logs an error for each tag that was never removed.
			if (_reference2Dtm.Count!=0)
			{
				foreach (string tag in _reference2Dtm.Keys)
				{
					Log.Error(this, "DtmInstance was not released (GetDtmForSystemTag/ReleaseDtmForSystemTag): " + tag);
				}
			}
		}
		#endregion
	}
}
