/*
 * Holds a DTM's channels, filled once at construction from the DTM's FactoryGetChannelList, and
 * exposes them through IFdtChannelCollection. get_Item looks a channel up by name or by one-based
 * position. Disposal empties the list and disposes every channel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Jigfdt.Fdt100;
using PWFdt12BaseDtm.Classes.General;

namespace PWFdt12BaseDtm.Classes.Fdt12
{
    public class PWDtmFdtChannelCollectionBase : BaseClass, IFdtChannelCollection, IEnumerable
    {
        private List<PWDtmFdtChannelBase> m_ChannelList = new List<PWDtmFdtChannelBase>();

        public PWDtmFdtChannelCollectionBase(PWDtmBase dtm)
        {
            this.Dtm = dtm;
            // A null or empty factory result leaves the collection empty instead of failing.
            PWDtmFdtChannelBase[] channellist = dtm.FactoryGetChannelList();
            if (channellist != null && channellist.Length > 0)
            {
                this.m_ChannelList.AddRange(channellist);
            }
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                // The list is copied and cleared before the channels are disposed, so the
                // collection is already empty while each channel's Dispose runs.
                List<PWDtmFdtChannelBase> list = new List<PWDtmFdtChannelBase>(this.m_ChannelList);
                this.m_ChannelList.Clear();
                foreach (PWDtmFdtChannelBase channel in list)
                {
                    channel.Dispose();
                }
            }
            return base.Dispose(disposing);
        }

        /// <summary>
        /// Each call returns a new array, so callers cannot change the internal list through it.
        /// </summary>
        public PWDtmFdtChannelBase[] ChannelList { get { return m_ChannelList.ToArray(); } }

        public PWDtmBase Dtm { get; private set; }

        public int Count
        {
            get
            {
                return this.m_ChannelList.Count;
            }
        }

        public virtual IEnumerator GetEnumerator()
        {
            return this.m_ChannelList.GetEnumerator();
        }

        public IFdtChannel get_Item(ref object pvarIndex)
        {
            IFdtChannel result = null;
            Log.TraceIn();

            try
            {
                if (pvarIndex is string)
                {
                    string index = pvarIndex.ToString();
                    // Names must match exactly, and the first matching channel is returned; if
                    // none matches, result stays null.
                    foreach (PWDtmFdtChannelBase channel in this.m_ChannelList)
                    {
                        if (channel.Name == index)
                        {
                            result = channel;
                            break;
                        }
                    }
                }
                else
                {
                    // Numeric indexes are one-based: 1 reads m_ChannelList[0]. An index of 0, a
                    // value past Count, or a value that cannot be converted throws, which is
                    // logged below and returns null.
                    int index = Convert.ToInt32(pvarIndex);
                    result = this.m_ChannelList[index - 1];
                }

            }
            catch (System.Exception ex)
            {
                Log.TraceException(ex);
            }

            Log.TraceOut();

            return result;
        }
    }
}
