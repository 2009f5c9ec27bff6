using System;

namespace Torravan.Enterprise.Model.ComponentModel
{
	/// <summary>
	/// Untyped subscriber whose generic methods let one instance serve many event types; prefer
	/// IServiceSubscriber&lt;T&gt;.
	/// </summary>
	[Obsolete("Use typed interface")]
	public interface IServiceSubscriber
	{
		/// <summary>
		/// Register specialized handlers with the specified generic type T that will be registered for events associated with a given type of T and
		/// it's derived types recursively.
		/// </summary>
		/// <param name="handler">The handler.</param>
		void Register<T>(Action<T> handler);

		/// <summary>
		/// Registers a subscriber of type T to events (regardless if there is a filter or not).
		/// </summary>
		/// <param name="subscriber">The subscriber.</param>
		void Register<T>(ISubscribeable<T> subscriber);

		/// <summary>
		/// Registers the specified handler of type T that will be used to establish an event subscription to all objects dispatched implementing T and those derived from T.
		/// </summary>
		/// <typeparam name="T">a base object as a common interface or child interface for which this handler will be invoked for.</typeparam>
		/// <param name="handler">The handler.</param>
		/// <param name="filter">The filter.</param>
		void Register<T>(Action<T> handler, IPredicatable<T> filter);

		/// <summary>
		/// Unregisters the specified handler.
		/// </summary>
		/// <param name="handler">The handler.</param>
		void Unregister<T>(Action<T> handler);

		/// <summary>
		/// Unregisters the specified subscriber.
		/// </summary>
		/// <param name="subscriber">The subscriber.</param>
		void Unregister<T>(ISubscribeable<T> subscriber);
	}

	/// <summary>
	/// Typed subscriber fixed to event type T and backed by the SubscriptionBroker it exposes.
	/// </summary>
	public interface IServiceSubscriber<T>
	{
		/// <summary>
		/// Register specialized handlers that will be registered for events of type T.
		/// </summary>
		/// <param name="handler">The handler.</param>
		void Register(Action<T> handler);

		/// <summary>
		/// Registers a subscriber of type T to events (regardless if there is a filter or not).
		/// </summary>
		/// <param name="subscriber">The subscriber.</param>
		void Register(ISubscribeable<T> subscriber);

		/// <summary>
		/// Registers the specified handler of type T that will be used to establish an event subscription.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="filter">The filter.</param>
		void Register(Action<T> handler, IPredicatable<T> filter);

		/// <summary>
		/// Unregisters the specified handler.
		/// </summary>
		/// <param name="handler">The handler.</param>
		void Unregister(Action<T> handler);

		/// <summary>
		/// Unregisters the specified subscriber.
		/// </summary>
		/// <param name="subscriber">The subscriber.</param>
		void Unregister(ISubscribeable<T> subscriber);

		/// <summary>
		/// Gives access to the platform subscription service that holds these registrations.
		/// </summary>
		Platform.ApplicationBlocks.Commons.Broker.ISubscriptionService SubscriptionBroker { get; }
	}
}
