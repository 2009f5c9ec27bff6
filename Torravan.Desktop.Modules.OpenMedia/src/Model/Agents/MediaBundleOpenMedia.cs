/*
 * Groups several open-media channels into one bundle media that acts on them together. Initialize
 * subscribes to active-interaction events from the state-duration helper and to each child's
 * forced-status event, and writes the bundle's auto-ready settings for every child into
 * ConfigVolatile. Release removes those same handlers, so the two calls belong in pairs. Channel
 * and EntrepriseAgent come from the first child that has one and cannot be set. LogOff may refuse
 * and publish a warning alert while interactions are active; otherwise it logs off every child. A
 * child forced to not-ready pushes that status onto its siblings.
 */
using System;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

    using Tomers.WPF.Localization;

    class MediaBundleOpenMedia : MediaBundle, IMediaBundleOpenMedia
    {
        public MediaBundleOpenMedia(ILogger log, IUnityContainer container)
            : base(log, container)
        {
            this.log = log.CreateChildLogger("MediaBundleOpenMedia");
        }

        /// <summary>
        /// Return true if you're able to change login information (ex: changing password)
        /// </summary>
        /// <value></value>
        public override bool IsNeedToConfirmLoginInformation
        {
            // Always false for this bundle, so no login confirmation step is requested for it.
            get { return false; }
        }

        public override IMedia Clone()
        {
            // The copy is resolved from the container and then filled by Copy, so it gets its own
            // container-built dependencies instead of sharing this instance.
            var newMediaBundleOpenMedia = this.container.Resolve<IMediaBundleOpenMedia>();
            this.Copy(newMediaBundleOpenMedia);
            return newMediaBundleOpenMedia as IMedia;

        }

        public override string Type
        {
            get
            {
                return "MediaBundleOpenMedia";
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as IMediaBundleOpenMedia;
            // Equality compares only the translated display name, so the result depends on the
            // current language dictionary; two bundles whose identities translate to the same text
            // compare equal.
            return other != null && this.Name.Equals(other.Name);
        }

        public override string Name
        {
            get
            {
                // The name is looked up under the key "Channel.OpenMedia.Bundle.{Identity}" with
                // field DisplayName; for example, Identity "Chat" reads the entry
                // "Channel.OpenMedia.Bundle.Chat".
                return LanguageDictionary.Current.TranslateFormat(string.Format("Channel.OpenMedia.Bundle.{0}", this.Identity), "DisplayName");
            }

            // Assignments are ignored because the name always comes from the dictionary.
            set
            {
            }
        }

        public override void Initialize()
        {
            // This handler is attached before the children are visited; Release detaches it from
            // the helper it resolves, which keeps the subscription symmetric.
            container.Resolve<IStateDurationHelper>().ActiveInteractionEvent += MediaBundleOpenMedia_ActiveInteractionEvent;

            foreach (var media in this.Medias)
            {
                if (media != null)
                {
                    // Null children are skipped, but a child that is not IMediaOpenMedia makes
                    // this cast throw InvalidCastException.
                    var mediaOpenMedia = (IMediaOpenMedia)media;

                    // Calculate "IsAutoReady" and "AutoReadyReason" and put them to ConfigVolatile
                    var isAutoReady = IsAutoReady;
                    // Both values come from the bundle's own options, so every child gets the same
                    // values under keys built from its identity; for example, child "Email" gets
                    // "login.Email.is-auto-ready" set to "True" or "False".
                    var autoReadyReason = AutoNotReadyReason;
                    // Without ConfigVolatile the settings are not written, but the forced-status
                    // subscription below still takes place.
                    if (this.ConfigVolatile != null)
                    {
                        this.ConfigVolatile[string.Format("login.{0}.is-auto-ready", mediaOpenMedia.Identity)] = isAutoReady.ToString();
                        this.ConfigVolatile[string.Format("login.{0}.auto-not-ready-reason", mediaOpenMedia.Identity)] = autoReadyReason;
                    }
                    mediaOpenMedia.ForcedChannelStatusEvent += media_ForcedChannelStatusEvent;
                }
            }

            // Base initialization runs last, after the handlers and per-child settings are in
            // place.
            base.Initialize();
        }


        /// <summary>
        /// Gets a value indicating whether when preview mode dis
        /// </summary>
        /// <value><c>true</c> if this instance is prompt information; otherwise, <c>false</c>.</value>
        public override bool IsPromptInformation
        {
            get { return base.IsSelectable; }
        }


        public override Torravan.Enterprise.Model.Channel.IClientChannel Channel
        {
            get
            {
                // Returns the first non-null channel in Medias order; an empty bundle, or one
                // whose children have no channel, yields null.
                foreach (var media in this.Medias)
                {
                    if (media.Channel != null)
                    {
                        return media.Channel;
                    }
                }

                return null;
            }

            set
            {
                // The bundle's channel is always derived from its children, so assigning it is
                // refused.
                throw new NotSupportedException();
            }
        }

        public override void Release()
        {
            container.Resolve<IStateDurationHelper>().ActiveInteractionEvent -= MediaBundleOpenMedia_ActiveInteractionEvent;

            foreach (var media in this.Medias)
            {
                if (media != null)
                {
                    var mediaOpenMedia = (IMediaOpenMedia)media;
                    // This undoes the subscription made in Initialize and skips null children in
                    // the same way.
                    mediaOpenMedia.ForcedChannelStatusEvent -= media_ForcedChannelStatusEvent;
                }
            }

            // Base release runs only after this bundle's handlers are removed.
            base.Release();

        }

        public override bool IsAutoReady
        {
            get
            {
                // The options are keyed by the bundle's Identity; Initialize copies this value to
                // every child's settings.
                return OpenMediaOptions.Default.LoginBundleOpenMediaAutoReady(this.Identity);
            }
        }

        public override string AutoNotReadyReason
        {
            get
            {
                return OpenMediaOptions.Default.LoginBundleOpenMediaAutoNotReadyReason(this.Identity);
            }
        }

        public override Torravan.Enterprise.Agent.IAgent EntrepriseAgent
        {
            get
            {
                foreach (var media in this.Medias)
                {
                    // This is a hard cast, so the null check catches only null entries; a child of
                    // another type throws instead of being skipped.
                    var mediaOpenMedia = (IMediaOpenMedia)media;
                    if ((mediaOpenMedia != null) && (mediaOpenMedia.EntrepriseAgent != null))
                    {
                        return mediaOpenMedia.EntrepriseAgent;
                    }
                }

                return null;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public override void LogOff()
        {
            var agentMultimedia = this.GetAgentMultimedia();
            // The refusal checks run only in the mode that disconnects e-services on log-off; in
            // any other mode every child is logged off directly.
            if ((agentMultimedia != null) && agentMultimedia.IsEservicesDisconnectOnLogoffMode)
            {
                // The checks run when the place group has as many entries as this bundle has
                // medias, or when the bundle has active interactions. For example, with 3 medias,
                // a group of 2 and no active interactions, the checks are skipped and all children
                // log off.
                if ((agentMultimedia.DevicePlace.Group.Count == this.Medias.Count) || (this.MediaState.ActiveInteractions > 0))
                {
                    // The interactions are copied to a list first, so the loop does not depend on
                    // the manager's collection staying unchanged.
                    var interactions = container.Resolve<IInteractionManager>().Interactions.ToList();
                    foreach (var interaction in interactions)
                    {
                        var interactionOpenMedia = interaction as IInteractionOpenMedia;
                        if (interactionOpenMedia != null)
                        {
                            // With active interactions on this bundle, only an open-media
                            // interaction whose media type is one of this bundle's capacities
                            // blocks the log-off; interactions of other types are passed over.
                            if (this.MediaState.ActiveInteractions > 0)
                            {
                                if (!this.IsMediaCapacity(interactionOpenMedia.MediaType))
                                {
                                    continue;
                                }

                                this.log.WarnFormat("It is not possible to logOff channel {0} with active interactions on this channel", this.LogSet);
                                // The alert is tied to the interaction's case and shows the
                                // bundle's name; returning here leaves every child logged on.
                                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(interactionOpenMedia.CaseId) { Id = "Channel.Warning.Impossible.Logoff", Target = "Text", Parameters = new object[] { Name } });

                                return;
                            }

                            // When no active interactions are counted but the group size matched,
                            // the first open-media interaction of any type blocks the log-off.
                            this.log.WarnFormat("It is not possible to logOff channel {0} with active interactions", this.LogSet);
                            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(interactionOpenMedia.CaseId) { Id = "Channel.Warning.Impossible.Logoff", Target = "Text", Parameters = new object[] { Name } });

                            return;
                        }
                    }
                }
            }

            foreach (var media in this.Medias)
            {
                // Reached when no check refused the log-off; each child logs itself off in Medias
                // order.
                media.LogOff();
            }
        }

        private IAgentMultimedia GetAgentMultimedia()
        {
            foreach (var media in this.Medias)
            {
                var mediaOpenMedia = media as IMediaOpenMedia;
                if (mediaOpenMedia != null)
                {
                    // Returns the AgentMultimedia of the first open-media child even when that
                    // value is null; later children are not consulted.
                    return mediaOpenMedia.AgentMultimedia;
                }
            }

            return null;
        }

        /// <summary>
        /// Handles the MediaBundle$ActiveInteractionEvent event.
        /// </summary>
        /// <param name="sender">The source of the event. MediaBundle's concerned</param>
        /// <param name="e">The <see cref="MediaEventArgs"/> instance containing the event data.</param>
        void MediaBundleOpenMedia_ActiveInteractionEvent(object sender, ActiveInteractionEventArgs e)
        {
            // The key is read with 'as string', so a key that is not a string counts as empty and
            // the event is ignored.
            string mediaKey = e.MediaKey as string;
            if (!string.IsNullOrEmpty(mediaKey) && base.IsMediaCapacity(mediaKey))
            {
                // Only totals for media types this bundle handles update its active-interaction
                // count, which LogOff then checks.
                this.MediaState.RefreshNumberActiveInteraction(e.MediaTotalActive);
            }
        }

        /// <summary>
        /// Forceds the channel status event.
        /// </summary>
        /// <param name="sender">The source of the event. MediaBundle's concerned</param>
        /// <param name="e">The <see cref="Desktop.Modules.OpenMedia.Model.Agents.ForcedChannelStatusEventArgs"/> instance containing the event data.</param>
        void media_ForcedChannelStatusEvent(object sender, ForcedChannelStatusEventArgs e)
        {
            IMediaOpenMedia mediaOM = e.Media;
            IMediaState state = e.MediaState;
            this.log.DebugFormat("Receive ForcedAgentStatus Media:{0} State:{1}", mediaOM.LogSet, state.State.ToString(), this.LogSet);
            foreach (IMedia media in this.Medias)
            {
                // A reference comparison skips the child that raised the event; each sibling goes
                // to NotReady, with the action code when the forced state carries one.
                if (mediaOM != media)
                {
                    switch (state.State)
                    {
                        case Status.NotReady:
                            media.NotReady();
                            break;

                        case Status.NotReadyActionCode:
                            media.NotReady(state.ActionCode);
                            break;

                        default:
                            // Any other forced state leaves the siblings unchanged.
                            continue;
                    }
                }
            }
        }
    }
}
