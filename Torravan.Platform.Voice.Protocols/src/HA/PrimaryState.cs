/*
 * Base for the proxy states that act as primary. It stops the switchover timer on entry, and it
 * moves the proxy to StateWaitingSwitchover when the connection drops or to StatePrimaryClosing on
 * Close. It also gives subclasses helpers that forward client messages and fire a pending
 * EventPrimaryChanged together with the proxy's link message in a fixed order.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
    internal abstract class PrimaryState : AbstractConnState
    {
        /// <summary>
        /// Holds a pending primary change, fired at most once because FirePrimaryChangedAndLink
        /// clears it.
        /// </summary>
        private EventPrimaryChanged primaryChanged;

        internal PrimaryState(IConnectionProxy proxy)
            : this(proxy, null)
        { }

        protected PrimaryState(IConnectionProxy proxy, EventPrimaryChanged primaryChanged)
            : base(proxy)
        {
            this.primaryChanged = primaryChanged;
        }

        #region IHAConnState
        public override void Init()
        {
            TimerUtil.StopSwitchoverTimer(Proxy);
        }

        /// <summary>
        /// The sibling's role is read before the transition, then this proxy moves to
        /// StateWaitingSwitchover carrying the close exception. If the sibling was a BackupState
        /// marked as second primary, a generated EventPrimaryChanged is passed to its current state
        /// to resolve the two-primaries situation.
        /// </summary>
        public override void ProcessClosed(Exception evnt)
        {
            Logger.Debug("Unexpected primary disconnection");

            // check sibling is second primary
            Boolean siblingIsPrimary = false;
            IHAConnState siblingState = SiblingProxy.HAConnState;
            if (siblingState is BackupState)
            {
                siblingIsPrimary = ((BackupState)siblingState).IsSecondPrimary;
            }
            Logger.DebugFormat("backup is second primary? {0}", siblingIsPrimary);

            // Transit to Waiting Switchover state
            StateWaitingSwitchover waitSwitchoverState = new StateWaitingSwitchover(Proxy, evnt);
            waitSwitchoverState.EnableLogging(ParentLogger.CreateChildLogger("StateWaitingSwitchover"));
            MakeTransition(waitSwitchoverState);

            if (siblingIsPrimary)
            {
                Logger.Info("Resolving 2 primaries situation (silent switchover)...");

                Logger.Debug("Sending generated EventPrimaryChanged to backup...");
                EventPrimaryChanged primaryChanged = EventPrimaryChanged.Create();
                SiblingProxy.HAConnState.ProcessMessage(primaryChanged);
            }
        }

        public override void Close()
        {
            StatePrimaryClosing closeState = new StatePrimaryClosing(Proxy);
            closeState.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryClosing"));
            MakeTransition(closeState);
        }
        #endregion

        #region State action

        /// <summary>
        /// Messages whose reference is int.MaxValue are dropped. A message without an int reference
        /// keeps id -1 and is published.
        /// </summary>
        protected void PublishClientMessage(IMessage message)
        {
            int id = -1;
            if (message is IReferenceable)
            {
                Object objectId = ((IReferenceable)message).RetrieveReference();
                if (objectId is int)
                {
                    id = (int)objectId;
                }
            }

            // Don't publish messages with wrong reference ID
            // (then it won't be matched with PendingRequests in TServerImpl)
            if (!int.MaxValue.Equals(id))
            {
                MessageGun.FireMessage(LogicalConnection, message, Logger);
            }
        }

        /// <summary>
        /// Example of the ordering: with the stored status at LinkConnectedId, a new
        /// EventLinkDisconnected fires the link event first, then EventPrimaryChanged. In other
        /// cases EventPrimaryChanged goes first and the link message follows. When
        /// SkipPrimaryChanged is set, the flag is cleared, the primary change is dropped and only
        /// the link message fires.
        /// </summary>
        protected void FirePrimaryChangedAndLink()
        {
            Boolean fireLink = true;
            if (primaryChanged != null)
            {
                if (Context.SkipPrimaryChanged)
                {
                    Context.SkipPrimaryChanged = false;
                }
                else
                {
                    IMessage linkMessage = Proxy.LinkMessage;
                    Boolean newLinkConnected = linkMessage is EventLinkConnected;
                    int ulStatus = LogicalConnection.HAConnectionContext.UserLinkStatus;
                    Boolean isOldConnected = (ulStatus == MessageGun.LinkConnectedId);
                    if (isOldConnected && !newLinkConnected)
                    {
                        fireLink = false;
                        // Previous status was connected: fire the new link message
                        // before the primary change
                        MessageGun.FireMessage(LogicalConnection, linkMessage, Logger);
                    }
                    MessageGun.FireMessage(LogicalConnection, primaryChanged, Logger);
                }
                primaryChanged = null;
            }
            if (fireLink)
            {
                MessageGun.FireMessage(LogicalConnection, Proxy.LinkMessage, Logger);
            }
        }
        #endregion
    }
}
