using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes
{
	/// <summary>
	/// A catalogue DTM that fits a found device: the share of the compared identification values that match
	/// (100: all) and how well the DTM supports the device.
	/// </summary>
	public class clsCatalogueMatch
	{
		public clsCatalogueMatch(IQuaneVelCatalogueNode cataloguenode, int matchvalue, enumSupportLevel supportlevel)
		{
			CatalogueNode = cataloguenode;
			MatchValue = matchvalue;
			SupportLevel = supportlevel;
		}

		public IQuaneVelCatalogueNode CatalogueNode { get; private set; }

		public int MatchValue { get; private set; }

		public enumSupportLevel SupportLevel { get; private set; }
	}
}
