/*
 * Contract for a component that is handed an IDtmWebUiEvent instance to subscribe to.
 */
using WELMELOR.WebUIHost.Events;

namespace WELMELOR.WebUIHost
{
    public interface IUserNotification
    {
        void SubscribeEvent(IDtmWebUiEvent dtmWebUiEvent);
    }
}
