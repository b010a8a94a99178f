using System.Collections.Generic;
using Jigfdt.Fdt100;

namespace PWBaseAddin.TopologyScan.ComDtm
{
	/// <summary>
	/// The FDT 1.2 DTM object of a project node (IQuaneVelProjectNode.GetObjectPointer), as the topology scan
	/// uses it: the channels that can scan their bus.
	/// </summary>
	public class clsComDtm
	{
		private readonly object m_Dtm;

		public clsComDtm(object dtm)
		{
			m_Dtm = dtm;
		}

		public object Dtm => m_Dtm;

		/// <summary>The DTM's channels that offer IFdtChannelScan (FDT 1.2.1); empty when the DTM has none.</summary>
		public List<IFdtChannelScan> GetScanChannels()
		{
			var result = new List<IFdtChannelScan>();
			IDtmChannel dtmchannel = m_Dtm as IDtmChannel;
			IFdtChannelCollection channels = dtmchannel != null ? dtmchannel.GetChannels() : null;
			if (channels != null)
			{
				foreach (object channel in channels)
				{
					if (channel is IFdtChannelScan scan)
					{
						result.Add(scan);
					}
				}
			}
			return result;
		}
	}
}
