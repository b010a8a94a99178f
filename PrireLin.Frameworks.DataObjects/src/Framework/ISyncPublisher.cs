/*
 * Publisher and subscriber contracts. A publisher keeps two kinds of subscriber, listening and
 * using, each with add, add-and-fire and remove operations and a count. FireSubscriber takes
 * reasons and an argument, and a subscriber receives changes through ChangedIndication with the
 * sender, reasons and argument.
 */
using System;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface ISyncPublisher
	{
		void AddListeningSubscriber ( ISyncSubscriber subscriber );
		void AddListeningSubscriberFireUpdate ( ISyncSubscriber subscriber );
		void RemoveListeningSubscriber ( ISyncSubscriber subscriber );

		int NumberOfListeningSubscribers { get; }

		void AddUsingSubscriber ( ISyncSubscriber subscriber );
		void AddUsingSubscriberFireUpdate ( ISyncSubscriber subscriber );
		void RemoveUsingSubscriber ( ISyncSubscriber subscriber );

		int NumberOfUsingSubscribers { get; }

		void FireSubscriber ( IPublishingReasons reason, Object argument );
	}

	public interface ISyncSubscriber
	{
		void ChangedIndication ( Object sender, IPublishingReasons reason, Object argument );
	}
}
