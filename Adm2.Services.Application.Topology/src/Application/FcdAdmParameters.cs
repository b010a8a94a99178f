using System;

namespace Adm2.Services.Application.Topology
{
    /// <summary>
    /// Parameters of an ADM (advanced diagnostic module): its tag and the tags of its segments, in
    /// segment order.
    /// </summary>
    [Serializable]
    public class FcdAdmParameters : FcdDtmParameters
    {
        private readonly string _tag;
        private readonly string[] _segmentTags;

        public FcdAdmParameters(Guid uuid, string tag, string[] segmentTags)
            : base(uuid)
        {
            _tag = tag;
            _segmentTags = segmentTags;
        }

        public string Tag
        {
            get { return _tag; }
        }

        public string[] SegmentTags
        {
            get { return _segmentTags; }
        }
    }
}
