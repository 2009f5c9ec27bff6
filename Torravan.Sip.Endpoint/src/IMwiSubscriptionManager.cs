using System;

namespace Torravan.Sip.Endpoint
{
    /// <summary>
    /// States of a message-waiting indication subscription.
    /// </summary>
    public enum MwiSubscriptionStatus
    {
        /// <summary>An MWI event subscription request is being sent</summary>
        Subscribing,

        /// <summary>An MWI event request has succeeded.</summary>
        Subscribed,

        /// <summary>An MWI event unsubscribe request is being sent.</summary>
        Unsubscribing,
        /// <summary>An MWI unsubscribe request succeeded; MWI events are no longer received.</summary>
        Unsubscribed,

        /// <summary>An MWI message received</summary>
        MWIupdate,

        /// <summary>An MWI event subscription request has failed.</summary>
        Failed
    }
    public interface IMwiSubscription
    {
        event EventHandler<MwiSubscriptionEventArgs> MwiSubscriptionStatusChanged;
    }

    /// <summary>
    /// Subscriptions are addressed by connection id together with subscription id, so the same
    /// subscription id may exist under different connections.
    /// </summary>
    public interface IMwiSubscriptionManager : IMwiSubscription
    {
        /// <summary>
        /// Returns the id of the new subscription.
        /// </summary>
        int AddMwiSubscription(int connectionId, string user, string server, string transport, string password);

        void DisableMwiSubscription(int connectionId, int mwiSubscriptionId);

        void EnableMwiSubscription(MwiSubscription mwiSubscription, string password);

        void RemoveMwiSubscription(int connectionId, int mwiSubscriptionId);

        MwiSubscriptionCollection MwiSubscriptions { get; }
    }
}
