/*
 * Tracks whether the UCS connection is open by listening on the shared GenericViewEvent, and
 * reports each change through UcsConnectionEvent. Register must run before the state is trusted:
 * it subscribes once and seeds IsUcsConnectionOpened from IContactHandling. Unregister drops the
 * subscription, so a later Register can subscribe again.
 */
using System;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    public class UcsConnectionEventArgs : EventArgs
    {
        public bool IsUcsConnectionOpened { get; set; }
    }

    /// <summary>
    /// Follows the "UCSConnection" actions that the contact handling publishes on the
    /// GenericViewEvent (one bool parameter: opened or closed), from the contact handling's state
    /// when it registers (the contacts module, loaded before, may have opened the connection already).
    /// </summary>
    class UcsConnectionState : IUcsConnectionState
    {
        private readonly IEventAggregator aggregator;
        private readonly IUnityContainer container;
        /// <summary>
        /// Null while not subscribed. Register and Unregister both check it, so repeated calls
        /// neither subscribe twice nor unsubscribe a stale token.
        /// </summary>
        private SubscriptionToken token;

        public UcsConnectionState(IEventAggregator aggregator, IUnityContainer container)
        {
            this.aggregator = aggregator;
            this.container = container;
        }

        public bool IsUcsConnectionOpened { get; set; }

        public event EventHandler<UcsConnectionEventArgs> UcsConnectionEvent;

        public void Register()
        {
            if (token == null)
                token = aggregator.GetEvent<GenericViewEvent>().Subscribe(OnGenericEvent, true);
            // The state is re-read on every Register. When IContactHandling cannot be resolved,
            // the exception is swallowed and the previous value stays, which is false on a new
            // instance.
            try { IsUcsConnectionOpened = container.Resolve<IContactHandling>().isUCSConnectionOpened(); }
            catch (ResolutionFailedException) { }
        }

        public void Unregister()
        {
            if (token != null)
                aggregator.GetEvent<GenericViewEvent>().Unsubscribe(token);
            token = null;
        }

        private void OnGenericEvent(object eventObject)
        {
            var genericEvent = eventObject as GenericEvent;
            if (genericEvent == null || genericEvent.SourceId != "ContactHandling" || genericEvent.Action == null)
                return;
            foreach (var action in genericEvent.Action)
            {
                // An action counts only with exactly one bool parameter, so a string "true" or an
                // extra parameter is ignored. Several matching actions in one event each raise the
                // event, and the last one decides the state.
                if (action != null && (action.Action as string) == "UCSConnection" && action.Parameters != null
                    && action.Parameters.Length == 1 && action.Parameters[0] is bool)
                {
                    IsUcsConnectionOpened = (bool)action.Parameters[0];
                    // The handler is copied to a local, so one removed between the null check and
                    // the call cannot cause a null invocation.
                    var handler = UcsConnectionEvent;
                    if (handler != null)
                        handler(this, new UcsConnectionEventArgs { IsUcsConnectionOpened = IsUcsConnectionOpened });
                }
            }
        }
    }
}
