/*
 * Counts the agent's active interactions, both in total and per channel key, and raises
 * ActiveInteractionEvent with the new numbers after each change. Initialize subscribes to the
 * interaction manager, and every created interaction gets an InteractionEvent handler. An alerting
 * or initiating context adds the interaction's ID and increments its key's count, while a closed
 * context or the interaction's closure removes the ID and decrements. Voice and multimedia
 * interactions are keyed by a ChannelKey (channel plus ThisDN) obtained from GetChannelKey, and IM
 * interactions by their sub-media type. The ID list and the per-key counts are changed only under
 * the lock on activeIds.SyncRoot.
 */
namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Microsoft.Practices.Unity;

    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Enterprise.Model.Channel;
    using Torravan.Enterprise.Model.Interaction;

    using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

    internal class StateDurationHelper : IStateDurationHelper
    {
        #region field

        private const string MEDIA_VOICE = "MediaVoice";
        private const string MEDIA_IM = "MediaIM";

        private IUnityContainer container;
        /// <summary>
        /// These are the IDs of interactions currently counted as active. Its Count is the total
        /// reported in every event.
        /// </summary>
        private ArrayList activeIds;
        /// <summary>
        /// Keys are either ChannelKey instances or IM sub-media type values. Counts are floored at
        /// zero when decremented.
        /// </summary>
        private Dictionary<object, int> activeByMedia;
        /// <summary>
        /// Each channel and DN pair maps to a single ChannelKey instance. This matters because
        /// ChannelKey has no equality override, so activeByMedia matches these keys by reference.
        /// </summary>
        private List<ChannelKey> channelKeys;

        #endregion

        #region constructor

        public StateDurationHelper(IUnityContainer container)
        {
            this.container = container;
            this.activeIds = new ArrayList();
            this.activeByMedia = new Dictionary<object, int>();
            this.channelKeys = new List<ChannelKey>();
        }

        #endregion

        #region method

        /// <summary>
        /// Only the ID list is cleared here. Per-key counts and channel keys remain from any
        /// earlier session.
        /// </summary>
        public void Initialize(IInteractionManager interactionManager)
        {
            this.activeIds.Clear();

            this.InteractionManager = interactionManager;

            if (this.InteractionManager != null)
            {
                this.InteractionManager.InteractionCreated += this.InteractionManager_InteractionCreated;
                this.InteractionManager.InteractionClosed += this.InteractionManager_InteractionClosed;
            }
        }

        /// <summary>
        /// Only the manager subscriptions are removed. Per-interaction handlers are detached one by
        /// one as each interaction closes.
        /// </summary>
        public void Release()
        {
            if (this.InteractionManager != null)
            {
                this.InteractionManager.InteractionCreated -= this.InteractionManager_InteractionCreated;
                this.InteractionManager.InteractionClosed -= this.InteractionManager_InteractionClosed;
            }
        }

        #endregion

        #region event

        public event EventHandler<ActiveInteractionEventArgs> ActiveInteractionEvent;
        /// <summary>
        /// The arguments are the total active count, the channel or sub-media type, the DN (empty
        /// for IM), and the updated count for that key.
        /// </summary>
        private void OnActiveInteractionEvent(int totalActive, object mediaKey, string subMediaKey, int mediaCount)
        {
            if (this.ActiveInteractionEvent != null)
            {
                this.ActiveInteractionEvent(this, new ActiveInteractionEventArgs(totalActive, mediaKey, subMediaKey, mediaCount));
            }
        }

        #endregion

        #region property

        private IInteractionManager InteractionManager
        {
            get;
            set;
        }

        #endregion

        #region event callback

        private void InteractionManager_InteractionCreated(object sender, EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (interaction != null)
            {
                // Counting starts only when this interaction's own context events arrive, not when
                // it is created.
                interaction.InteractionEvent += this.interaction_InteractionEvent;
            }
        }
        /// <summary>
        /// The search is linear and compares the channel by reference and the DN by string
        /// equality. On a miss, a new key is stored and returned, and nothing shown ever removes
        /// entries.
        /// </summary>
        private ChannelKey GetChannelKey(IClientChannel channel, string thisDn)
        {
            lock (this.channelKeys)
            {
                foreach (ChannelKey item in this.channelKeys)
                {
                    if (item.ActiveChannel == channel &&
                        item.ThisDn == thisDn)
                    {
                        return item;
                    }
                }

                ChannelKey key = new ChannelKey();
                key.ActiveChannel = channel;
                key.ThisDn = thisDn;
                this.channelKeys.Add(key);

                return key;
            }
        }
        private void InteractionManager_InteractionClosed(object sender, EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (interaction == null)
            {
                return;
            }
            // The handler is detached before any early return, so closed interactions stop
            // reporting.
            interaction.InteractionEvent -= this.interaction_InteractionEvent;

            if (interaction.EntrepriseInteractionCurrent == null)
            {
                return;
            }

            string interactionId = interaction.InteractionId;
            if (string.IsNullOrEmpty(interactionId))
            {
                return;
            }

            lock (this.activeIds.SyncRoot)
            {
                // An interaction already removed by a THIS_CLOSED event is skipped here, so it is
                // never decremented twice.
                if (!this.activeIds.Contains(interactionId))
                {
                    return;
                }
                this.activeIds.Remove(interactionId);

                object activeChannel = null;
                object key = null;
                string thisDn = "";
                int count = 0;

                var mediaType = interaction.EntrepriseInteractionCurrent.IdType.MediaType;
                switch (mediaType)
                {
                    case MediaContentType.MediaVoice:
                    case MediaContentType.Multimedia:
                        activeChannel = interaction.EntrepriseInteractionCurrent.ActiveChannel;
                        // On closure, the DN is read from the last enterprise event rather than
                        // from the interaction body used in the other path.
                        thisDn = interaction.EntrepriseLastInteractionEvent["ThisDN"] as string;
                        key = GetChannelKey(interaction.EntrepriseInteractionCurrent.ActiveChannel, thisDn);
                        break;
                    case MediaContentType.MediaIM:
                        activeChannel = interaction.EntrepriseInteractionCurrent.IdType.SubMediaType;
                        key = activeChannel;
                        break;
                }

                // The event is raised only when the key already has a count. For example, a count
                // of 1 becomes 0, and a count already at 0 stays 0.
                if (this.activeByMedia.ContainsKey(key))
                {
                    count = this.activeByMedia[key];
                    if (count > 0)
                    {
                        count--;
                    }
                    else
                    {
                        count = 0;
                    }
                    this.activeByMedia[key] = count;

                    this.OnActiveInteractionEvent(this.activeIds.Count, activeChannel, thisDn, count);
                }
           }
        }

        /// <summary>
        /// Only alerting or initiating contexts (add) and closed contexts (remove) change the
        /// counts. Every other context state is ignored.
        /// </summary>
        private void interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {
            Enterprise.Model.Envelope.IEnvelope<Enterprise.Model.Interaction.IInteraction> interaction = e.ESDKInteraction;
            IInteraction emailInteractionCurrent = sender as IInteraction;
            if (emailInteractionCurrent == null)
            {
                return;
            }

            // Check if an email interaction is in the workflow
            if (interaction == null
                || interaction.Header == null
                || interaction.Header.CurrentContext == null)
            {
                return;
            }

            switch (interaction.Header.CurrentContext.ContextState)
            {
                case ContextStateType.THIS_ALERTING:
                case ContextStateType.THIS_INITIATING:
                    // Create
                    lock (this.activeIds.SyncRoot)
                    {
                        // An interaction already counted, such as one that is initiating and then
                        // alerting, is not counted twice.
                        if (this.activeIds.Contains(emailInteractionCurrent.InteractionId))
                        {
                            return;
                        }

                        object activeChannel = null;
                        object key = null;
                        string thisDn = "";
                        int count = 0;

                        var mediaType = interaction.Body.IdType.MediaType;
                        switch (mediaType)
                        {
                            case MediaContentType.MediaVoice:
                            case MediaContentType.Multimedia:
                                activeChannel = interaction.Body.ActiveChannel;
                                thisDn = interaction.Body["ThisDN"] as string;
                                key = GetChannelKey(interaction.Body.ActiveChannel, thisDn);
                                break;
                            case MediaContentType.MediaIM:
                                activeChannel = interaction.Body.IdType.SubMediaType;
                                key = activeChannel;
                                break;
                        }

                        // A media type other than voice, multimedia or IM leaves key null, so
                        // nothing is tracked for it.
                        if (key == null)
                        {
                            return;
                        }

                        if (this.activeByMedia.ContainsKey(key))
                        {
                            count = this.activeByMedia[key];
                        }
                        // An existing key is incremented and a new key starts at 1. For example, a
                        // key at 2 becomes 3.
                        if (this.activeByMedia.ContainsKey(key))
                        {
                            count++;
                        }
                        else
                        {
                            count = 1;
                        }
                        this.activeByMedia[key] = count;

                        // The ID is added after the count is updated, so the event carries the new
                        // total.
                        this.activeIds.Add(emailInteractionCurrent.InteractionId);
                        this.OnActiveInteractionEvent(this.activeIds.Count, activeChannel, thisDn, count);
                    }
                    break;
                case ContextStateType.THIS_CLOSED:
                    // Remove
                    lock (this.activeIds.SyncRoot)
                    {
                        if (!this.activeIds.Contains(emailInteractionCurrent.InteractionId))
                        {
                            return;
                        }

                        object activeChannel = null;
                        object key = null;
                        string thisDn = "";
                        int count = 0;

                        var mediaType = interaction.Body.IdType.MediaType;
                        switch (mediaType)
                        {
                            case MediaContentType.MediaVoice:
                            case MediaContentType.Multimedia:
                                activeChannel = interaction.Body.ActiveChannel;
                                thisDn = interaction.Body["ThisDN"] as string;
                                key = GetChannelKey(interaction.Body.ActiveChannel, thisDn);
                                break;
                            case MediaContentType.MediaIM:
                                activeChannel = interaction.Body.IdType.SubMediaType;
                                key = activeChannel;
                                break;
                        }

                        // The ID is removed only when its key has a count. Otherwise it stays in
                        // activeIds until the interaction closes.
                        if (this.activeByMedia.ContainsKey(key))
                        {
                            this.activeIds.Remove(emailInteractionCurrent.InteractionId);

                            count = this.activeByMedia[key];
                            if (count > 0)
                            {
                                count--;
                            }
                            else
                            {
                                count = 0;
                            }
                            this.activeByMedia[key] = count;

                            this.OnActiveInteractionEvent(this.activeIds.Count, activeChannel, thisDn, count);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// There is no Equals or GetHashCode override, so two instances with the same values are
        /// different dictionary keys. GetChannelKey prevents duplicates.
        /// </summary>
        private class ChannelKey
        {
            public IClientChannel ActiveChannel{get;set;}
            public string ThisDn{get;set;}
        }

        #endregion
    }
}
