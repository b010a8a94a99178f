/*
 * Contract for events keyed by argument type: a handler is subscribed or unsubscribed per type,
 * and Publish takes an argument.
 */
using System;

namespace WELMELOR.WebUIHost
{
    public interface IDtmWebUiEvent
    {
        void Subscribe<TEventArg>(Action<TEventArg> eventHandler);

        void Unsubscribe<TEventArg>(Action<TEventArg> eventHandler);

        void Publish<TEventArg>(TEventArg eventArg);
    }
}
