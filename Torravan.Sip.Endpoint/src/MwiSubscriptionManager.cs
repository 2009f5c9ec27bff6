/*
 * Tracks MWI subscriptions reported by a provider and raises an event on each status change.
 * HandleMwiSubscription looks up an entry with the same user, server and transport, then updates
 * it or creates one. It then replaces the entry's properties and raises
 * MwiSubscriptionStatusChanged. Callers read the tracked set through MwiSubscriptions, while
 * adding and removing stay internal to the assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Sip.Endpoint.Provider;

namespace Torravan.Sip.Endpoint
{
    public class MwiSubscription
    {
        public MwiSubscription(int connectionId, int connectionConfId, int mailboxId, string user, Uri server, string transport, MwiSubscriptionStatus status)
        {
            this.ConnectionId = connectionId;
            this.ConnectionConfId = connectionConfId;
            this.MailboxId = mailboxId;
            this.User = user;
            this.Server = server;
            this.Transport = transport;
            this.Status = status;
            // Starts as an empty dictionary; UpdateProperties later swaps in the caller's
            // dictionary rather than copying into it.
            this.Properties = new Dictionary<string, object>();
        }

        public int ConnectionId { get; internal set; }
        public int ConnectionConfId { get; internal set; }
        public int MailboxId { get; internal set; }
        public string User { get; internal set; }
        public Uri Server { get; internal set; }
        public string Transport { get; internal set; }
        public MwiSubscriptionStatus Status { get; internal set; }
        public IDictionary<string, object> Properties { get; private set; }

        internal void UpdateProperties(IDictionary<string, object> properties)
        {
            this.Properties = properties;
        }
    }

    public sealed class MwiSubscriptionCollection : IEnumerable<MwiSubscription>
    {
        internal void Add(MwiSubscription mwiSubscription)
        {
            mwiSubscriptions.Add(mwiSubscription);
        }

        public bool Contains(MwiSubscription mwiSubscription)
        {
            return mwiSubscriptions.Contains(mwiSubscription);
        }

        /// <summary>
        /// Identity is user, server and transport; connection ids, mailbox id and status play no
        /// part. SingleOrDefault throws if two stored entries share that key, so every insertion
        /// must follow a lookup that found nothing, as HandleMwiSubscription does.
        /// </summary>
        internal MwiSubscription Get(MwiSubscription sub)
        {
            MwiSubscription subscription = mwiSubscriptions.SingleOrDefault(
                delegate(MwiSubscription mwiSubscription)
                {
                    return (mwiSubscription.User == sub.User)
                        && (mwiSubscription.Server == sub.Server)
                        && (mwiSubscription.Transport == sub.Transport);
                });
            return subscription;
        }

        public IEnumerator<MwiSubscription> GetEnumerator()
        {
            return mwiSubscriptions.GetEnumerator();
        }

        internal void Remove(MwiSubscription mwiSubscription)
        {
            mwiSubscriptions.Remove(mwiSubscription);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get { return mwiSubscriptions.Count; }
        }

        /// <summary>
        /// The initial capacity of 4 only presizes the list; it grows as needed.
        /// </summary>
        private List<MwiSubscription> mwiSubscriptions = new List<MwiSubscription>(4);
    }

    public class MwiSubscriptionEventArgs : EventArgs
    {
        public MwiSubscriptionEventArgs(MwiSubscription mwiSubscription, MwiSubscriptionStatus status, Dictionary<string, object> properties)
        {
            this.MwiSubscription = mwiSubscription;
            this.Status = status;
            this.Properties = properties;
        }

        /// <summary>
        /// The setters are internal, so only this assembly can change what handlers see.
        /// </summary>
        public MwiSubscription MwiSubscription { get; internal set; }
        public MwiSubscriptionStatus Status { get; internal set; }
        public Dictionary<string, object> Properties { get; private set; }
    }

    public class MwiSubscriptionManager : IMwiSubscription
    {
        public event EventHandler<MwiSubscriptionEventArgs> MwiSubscriptionStatusChanged;

        private void FireMwiSubscriptionStatusChanged(MwiSubscription mwiSubscription, Dictionary<string, object> properties)
        {
            if (MwiSubscriptionStatusChanged != null)
            {
                MwiSubscriptionStatusChanged(this, new MwiSubscriptionEventArgs(mwiSubscription, mwiSubscription.Status, properties));
            }
        }

        public void HandleMwiSubscription(int connectionId, int connectionConfId, int mailboxId, string user, Uri server, string transport, MwiSubscriptionStatus status, Dictionary<string, object> properties)
        {
            bool _new = false;

            // The temporary instance only carries the user, server and transport key into Get.
            MwiSubscription mwiSubscription = mwiSubscriptions.Get(new MwiSubscription(connectionId, connectionConfId, mailboxId, user, server, transport, status));
            if (mwiSubscription == null)
            {
                mwiSubscription = new MwiSubscription(connectionId, connectionConfId, mailboxId, user, server, transport, status);
                _new = true;
            }
            else
            {
                // ConnectionId and MailboxId follow the latest report, but ConnectionConfId keeps
                // the value from the first report.
                mwiSubscription.ConnectionId = connectionId;
                mwiSubscription.MailboxId = mailboxId;
            }
            mwiSubscription.Status = status;

            // A previously unknown subscription reported as Unsubscribed is not stored, yet its
            // event below still fires with an object that is absent from MwiSubscriptions. For
            // example, a first report for a given user, server and transport with status
            // Unsubscribed leaves Count unchanged.
            if (_new && status != MwiSubscriptionStatus.Unsubscribed)
            {
                mwiSubscriptions.Add(mwiSubscription);
            }

            mwiSubscription.UpdateProperties(properties);
            // Handlers run synchronously on the thread that called HandleMwiSubscription, after
            // the collection has been updated.
            this.FireMwiSubscriptionStatusChanged(mwiSubscription, properties);
        }

        public MwiSubscriptionCollection MwiSubscriptions
        {
            get { return mwiSubscriptions; }
        }

        private MwiSubscriptionCollection mwiSubscriptions = new MwiSubscriptionCollection();
    }
}
