using Torravan.Enterprise.Model.ComponentModel;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// This is responsible for handling subscription and publication of events using the <c>Broker Pattern</c>.
	/// </summary>
	public interface IBrokerManager : IServiceSubscriber, IBrokerSubscriber, IBrokerPublisher, IDisposable
	{
		/// <summary>
		/// Gets the type of the broker.
		/// </summary>
		/// <value>The type of the broker.</value>
		Type BrokerType { get; }

		/// <summary>
		/// Gets or sets the parent object of this broker.
		/// </summary>
		/// <value>The parent.</value>
		object Parent { get; set; }

		/// <summary>
		/// Gets the number of registered subscribers
		/// </summary>
		/// <value>The count.</value>
		int Count { get; }

		/// <summary>
		/// Returns a Subscriber mechanism to register for events
		/// </summary>
		IServiceSubscriber Subscriber<T>();

		/// <summary>
		/// The flag selects internal items, external items or both, since ItemLocation.All is
		/// Internal | External.
		/// </summary>
		IEnumerable<T> GetList<T>(ItemLocation flag);

		/// <summary>
		/// Untyped form of GetList for callers that have only a Type at run time; the result is a
		/// non-generic IEnumerable.
		/// </summary>
		IEnumerable GetList(Type targetObject, ItemLocation flag);

	}


	/// <summary>
	/// This is responsible for handling subscription and publication of events using the <c>Broker Pattern</c>.
	/// </summary>
	public interface IBrokerManager<T> : IServiceSubscriber<T>, IBrokerSubscriber<T>, IBrokerPublisher, IDisposable
	{
		/// <summary>
		/// Gets the type of the broker.
		/// </summary>
		/// <value>The type of the broker.</value>
		Type BrokerType { get; }

		/// <summary>
		/// Gets or sets the parent object of this broker.
		/// </summary>
		/// <value>The parent.</value>
		object Parent { get; set; }

		/// <summary>
		/// Gets the number of registered subscribers
		/// </summary>
		/// <value>The count.</value>
		int Count { get; }

		/// <summary>
		/// Returns a Subscriber mechanism to register for events
		/// </summary>
		IServiceSubscriber<T> Subscriber();

		/// <summary>
		/// U is separate from the broker's own T, so items of other types can be listed from a
		/// typed broker.
		/// </summary>
		IEnumerable<U> GetList<U>(ItemLocation flag);

		/// <summary>
		/// Untyped overload kept beside the generic one, taking the target type at run time.
		/// </summary>
		IEnumerable GetList(Type targetObject, ItemLocation flag);

	}
}
