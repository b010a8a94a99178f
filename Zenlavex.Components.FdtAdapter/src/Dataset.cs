/*
 * Copies persisted key/value data into the typed Sk3ParametersAdapterDataset that this wrapper
 * owns. The constructor creates that container and hands it to the base wrapper. The hashtable
 * override then fills the container's tag, address, bus parameter set, DM-A tag and four segment
 * tags. DataObjectContainer gives callers the same container under its concrete type.
 */
using System;
using System.Collections;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using PrireLin.Frameworks.FdtParametersAdapter;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace Zenlavex.Components.FdtAdapter
{
    /// <summary>
    /// Implementation of the special components dataset
    /// </summary>
    public class Dataset : PreCoDIAPersistenceDatasetWrapper
    {
        public Dataset() : base(new Sk3ParametersAdapterDataset())
        {
            // Attaches the HashtableLoader handler to the base wrapper's persistence load event.
            PreCoDIAPersistenceLoad += HashtableLoader;
        }

        protected override void OnPersistenceHashtableLoaded(Hashtable hash)
        {
            DataObjectContainer.Tag.Value = Convert.ToString(hash["~/tag"]);
            // Convert.ToByte turns a missing key (null) into 0 and throws OverflowException for
            // values above 255, so the stored address must fit in one byte.
            DataObjectContainer.Address.Value = Convert.ToByte(hash["~/address"]);
            string busparameterset;
            // The ~/busmasterconfigurationpart entry wins when present; otherwise the set comes
            // from mbpmaster/slavebusparamset.
            if (hash.ContainsKey("~/busmasterconfigurationpart"))
            {
                busparameterset = (string)hash["~/busmasterconfigurationpart"];
            }
            else
            {
                busparameterset = (string)hash["mbpmaster/slavebusparamset"];
            }
            // The hashtable holds the set as text, and it passes through Conversions.Hex2Bytes
            // before being stored.
            DataObjectContainer.SlaveBusParameterSet.Value = Conversions.Hex2Bytes(busparameterset);

            // Convert.ToString returns an empty string for a missing key, so an absent tag clears
            // the field instead of failing.
            var dmaTag = Convert.ToString(hash["identification/dmatag"]);
            var segment1Tag = Convert.ToString(hash["mbpchannel/1/tag"]);
            var segment2Tag = Convert.ToString(hash["mbpchannel/2/tag"]);
            var segment3Tag = Convert.ToString(hash["mbpchannel/3/tag"]);
            var segment4Tag = Convert.ToString(hash["mbpchannel/4/tag"]);

            DataObjectContainer.AdmTag.Value = dmaTag;
            DataObjectContainer.Segment1Tag.Value = segment1Tag;
            DataObjectContainer.Segment2Tag.Value = segment2Tag;
            DataObjectContainer.Segment3Tag.Value = segment3Tag;
            DataObjectContainer.Segment4Tag.Value = segment4Tag;
        }

        /// <summary>
        /// Hides the base property with the concrete type. The as cast would yield null for any
        /// other container type, but the constructor supplies an Sk3ParametersAdapterDataset.
        /// </summary>
        public new Sk3ParametersAdapterDataset DataObjectContainer
        {
            get { return base.DataObjectContainer as Sk3ParametersAdapterDataset; }
        }
    }
}
