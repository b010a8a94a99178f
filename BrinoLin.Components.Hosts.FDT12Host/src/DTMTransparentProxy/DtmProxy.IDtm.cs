/*
 * Forwards each IDtm and IDtmParameter call of the proxy to the wrapped DTM in _dtm. Every call is
 * bracketed by a begin entry carrying the arguments and an end entry carrying the result, both
 * written through _thisDtmProxy. Every member keeps the same order: log begin, cast _dtm to the
 * interface and call it, log end, then return the result unchanged. There is no try/finally, so
 * when the cast or the wrapped call throws, no end entry is written and the exception reaches the
 * caller.
 */
using Jigfdt.Fdt100;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy
{
    /// <summary>
    /// The IDtm and IDtmParameter calls of the proxy of another DTM: each is passed to the wrapped
    /// DTM and logged by the DTM proxy that handed the wrapped DTM on.
    /// </summary>
    public partial class DtmProxy
    {
        /// <summary>The channel proxies of the last GetChannels call; disposed with this proxy.</summary>
        private ChannelCollectionProxy _channels;

        public bool Config(string userInfo)
        {
            // The label embeds _dtm by string concatenation, so the log shows whatever its
            // ToString returns.
            _thisDtmProxy.LogBeginOutgoing("IDtm.Config on DTM " + _dtm, userInfo);
            // The cast comes after the begin entry: if _dtm does not implement IDtm, an
            // InvalidCastException is thrown with only the begin entry logged.
            bool result = ((IDtm)_dtm).Config(userInfo);
            _thisDtmProxy.LogEndOutgoing("IDtm.Config on DTM " + _dtm, result);
            return result;
        }

        public bool Environment(string systemTag, IFdtContainer container)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.Environment on DTM " + _dtm, systemTag, container);
            // The container is handed to the wrapped DTM exactly as received; it is not wrapped
            // again here.
            bool result = ((IDtm)_dtm).Environment(systemTag, container);
            _thisDtmProxy.LogEndOutgoing("IDtm.Environment on DTM " + _dtm, result);
            return result;
        }

        public string GetFunctions(string operationState)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.GetFunctions on DTM " + _dtm, operationState);
            // The string result is passed to the end entry as is, so the log records the full
            // function description returned.
            string result = ((IDtm)_dtm).GetFunctions(operationState);
            _thisDtmProxy.LogEndOutgoing("IDtm.GetFunctions on DTM " + _dtm, result);
            return result;
        }

        public bool InitNew(string deviceType)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.InitNew on DTM " + _dtm, deviceType);
            bool result = ((IDtm)_dtm).InitNew(deviceType);
            _thisDtmProxy.LogEndOutgoing("IDtm.InitNew on DTM " + _dtm, result);
            return result;
        }

        public bool PrepareToDelete()
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.PrepareToDelete on DTM " + _dtm);
            bool result = ((IDtm)_dtm).PrepareToDelete();
            _thisDtmProxy.LogEndOutgoing("IDtm.PrepareToDelete on DTM " + _dtm, result);
            return result;
        }

        public bool PrepareToRelease()
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.PrepareToRelease on DTM " + _dtm);
            bool result = ((IDtm)_dtm).PrepareToRelease();
            _thisDtmProxy.LogEndOutgoing("IDtm.PrepareToRelease on DTM " + _dtm, result);
            return result;
        }

        public bool PrepareToReleaseCommunication()
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.PrepareToReleaseCommunication on DTM " + _dtm);
            bool result = ((IDtm)_dtm).PrepareToReleaseCommunication();
            _thisDtmProxy.LogEndOutgoing("IDtm.PrepareToReleaseCommunication on DTM " + _dtm, result);
            return result;
        }

        public bool PrivateDialogEnabled(bool enabled)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.PrivateDialogEnabled on DTM " + _dtm, enabled);
            bool result = ((IDtm)_dtm).PrivateDialogEnabled(enabled);
            _thisDtmProxy.LogEndOutgoing("IDtm.PrivateDialogEnabled on DTM " + _dtm, result);
            return result;
        }

        public bool ReleaseCommunication()
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.ReleaseCommunication on DTM " + _dtm);
            bool result = ((IDtm)_dtm).ReleaseCommunication();
            _thisDtmProxy.LogEndOutgoing("IDtm.ReleaseCommunication on DTM " + _dtm, result);
            return result;
        }

        public bool SetCommunication(IFdtCommunication communication)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.SetCommunication on DTM " + _dtm, communication);
            // The communication object reaches the wrapped DTM as received, so the DTM talks to it
            // directly and not through this proxy.
            bool result = ((IDtm)_dtm).SetCommunication(communication);
            _thisDtmProxy.LogEndOutgoing("IDtm.SetCommunication on DTM " + _dtm, result);
            return result;
        }

        public bool SetLanguage(int languageId)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtm.SetLanguage on DTM " + _dtm, languageId);
            bool result = ((IDtm)_dtm).SetLanguage(languageId);
            _thisDtmProxy.LogEndOutgoing("IDtm.SetLanguage on DTM " + _dtm, result);
            return result;
        }

        /// <summary>
        /// Explicit interface implementation: callers reach it only through an IDtmParameter
        /// reference, unlike the public IDtm members above.
        /// </summary>
        string IDtmParameter.GetParameters(string parameterPath, string protocolId, string systemTag)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtmParameter.GetParameters on DTM " + _dtm, parameterPath, protocolId, systemTag);
            // This is a separate cast to IDtmParameter, so the wrapped DTM must implement that
            // interface as well, or this call throws after the begin entry.
            string result = ((IDtmParameter)_dtm).GetParameters(parameterPath, protocolId, systemTag);
            _thisDtmProxy.LogEndOutgoing("IDtmParameter.GetParameters on DTM " + _dtm, result);
            return result;
        }

        /// <summary>
        /// Explicit like GetParameters; the XML document is passed through untouched and only the
        /// boolean result is logged at the end.
        /// </summary>
        bool IDtmParameter.SetParameters(string parameterPath, string systemTag, string xmlDocument)
        {
            _thisDtmProxy.LogBeginOutgoing("IDtmParameter.SetParameters on DTM " + _dtm, parameterPath, systemTag, xmlDocument);
            bool result = ((IDtmParameter)_dtm).SetParameters(parameterPath, systemTag, xmlDocument);
            _thisDtmProxy.LogEndOutgoing("IDtmParameter.SetParameters on DTM " + _dtm, result);
            return result;
        }
    }
}
