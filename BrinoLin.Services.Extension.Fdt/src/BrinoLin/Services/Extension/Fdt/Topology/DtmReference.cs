using BrinoLin.BasicDataTypes;
using System;
using System.Collections;
using BrinoLin.Infrastructure.DesignByContract;


namespace BrinoLin.Services.Extension.Fdt.Topology
{
  /// <summary>
  /// Represents the static data of a DTM
  /// </summary>
  [Serializable()]
  public sealed class DtmReference : CustomHashDataServiceParameterBase
  {
		private const string CurrentDtmSystemTag = "PrireLin-CurrentDtm";
		
		/// <summary>
		/// Shared marker reference whose system tag is a fixed string. It is a public static field
		/// that is not readonly, so it can be reassigned.
		/// </summary>
		public static DtmReference CurrentDtmReference = new DtmReference(CurrentDtmSystemTag);

		/// <summary>
		/// Identifies the Dtm instance, unique within Dtm parent
		/// </summary>
		public readonly string SystemTag;

		public DtmReference(string systemTag)
		{
			// An empty tag is accepted; only null is rejected, since the tag is the whole hash.
			DbC.Require(this, systemTag != null, "Value cannot be null");
			SystemTag = systemTag;
		}

    /// <summary>
    /// Collect interesting values needed for hashing
    /// </summary>
    /// <param name="customHashFields">An array of hash relevant object to be hashed</param>
    protected override void OnGetHashData(ArrayList customHashFields)
    {
			// add info which influence the hash
			customHashFields.Add(SystemTag);
    }

    public override string ToString()
    {
			// Adds the tag to the base text so log output tells references apart.
			return base.ToString() + " - SystemTag: " + SystemTag;
    }
  }
}
