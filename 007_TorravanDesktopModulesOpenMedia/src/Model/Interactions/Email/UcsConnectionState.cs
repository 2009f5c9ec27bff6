using System;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    public class UcsConnectionEventArgs : EventArgs
    {
        public bool IsUcsConnectionOpened { get; set; }
    }

    /// <summary>
    /// Follows the "UCSConnection" actions that the contact handling publishes on the
    /// GenericViewEvent (one bool parameter: opened or closed).
    /// </summary>
    class UcsConnectionState : IUcsConnectionState
    {
        private readonly IEventAggregator aggregator;
        private SubscriptionToken token;

        public UcsConnectionState(IEventAggregator aggregator)
        {
            this.aggregator = aggregator;
        }

        public bool IsUcsConnectionOpened { get; set; }

        public event EventHandler<UcsConnectionEventArgs> UcsConnectionEvent;

        public void Register()
        {
            if (token == null)
                token = aggregator.GetEvent<GenericViewEvent>().Subscribe(OnGenericEvent, true);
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
                if (action != null && (action.Action as string) == "UCSConnection" && action.Parameters != null
                    && action.Parameters.Length == 1 && action.Parameters[0] is bool)
                {
                    IsUcsConnectionOpened = (bool)action.Parameters[0];
                    var handler = UcsConnectionEvent;
                    if (handler != null)
                        handler(this, new UcsConnectionEventArgs { IsUcsConnectionOpened = IsUcsConnectionOpened });
                }
            }
        }
    }
}
