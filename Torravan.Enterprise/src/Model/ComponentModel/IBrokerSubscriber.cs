/*
 * Read side of a broker: the event-subscription entry point, the subscriber count and listings
 * filtered by ItemLocation. The generic form fixes the subscription's event type as T, while
 * GetList stays open over any U.
 */
using Torravan.Enterprise.Model.ComponentModel;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.ComponentModel
{
	public interface IBrokerSubscriber
	{
		IServiceSubscriber EventSubscription { get; }

		int Count { get; }

		IEnumerable<T> GetList<T>(ItemLocation flag);

		IEnumerable GetList(Type targetObject, ItemLocation flag);

	}

	public interface IBrokerSubscriber<T >
	{
		IServiceSubscriber<T> EventSubscription { get; }

		int Count { get; }

		IEnumerable<U> GetList<U>(ItemLocation flag);

		IEnumerable GetList(Type targetObject, ItemLocation flag);
	}
}
