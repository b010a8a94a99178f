using System;
using System.Collections.Generic;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// Keeps the state the user gave the catalogue nodes (their visibility) across a catalogue scan:
    /// UpdateStateListe takes it from the current catalogue, UpdateDeviceCatalogue gives it to the
    /// scanned nodes of the same id.
    /// </summary>
    internal class clsCatalogueStateRestore
    {
        private readonly Dictionary<string, bool> m_VisibleList = new Dictionary<string, bool>();

        internal void UpdateStateListe(IEnumerable<IQuaneVelCatalogueNode> nodes)
        {
            lock (m_VisibleList)
            {
                foreach (IQuaneVelCatalogueNode node in nodes)
                {
                    m_VisibleList[node.Id] = node.Visible;
                }
            }
        }

        internal void UpdateDeviceCatalogue(IEnumerable<IQuaneVelCatalogueNode> nodes)
        {
            lock (m_VisibleList)
            {
                foreach (IQuaneVelCatalogueNode node in nodes)
                {
                    bool visible;
                    if (m_VisibleList.TryGetValue(node.Id, out visible) && visible != node.Visible)
                    {
                        try
                        {
                            IAsyncResult ar = node.BeginSetVisible(clsGuid.GetGuid(), visible, null, null);
                            if (ar != null)
                            {
                                node.EndSetVisible(ar);
                            }
                        }
                        catch (Exception ex)
                        {
                            PWDebug.ShowException(ex);
                        }
                    }
                }
            }
        }
    }
}
