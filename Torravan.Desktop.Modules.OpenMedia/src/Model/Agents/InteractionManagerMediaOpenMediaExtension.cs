/*
 * Subscribes and unsubscribes an interaction event handler on open-media channels. Email-capable
 * media are also subscribed on the email service. Register and Unregister each resolve the
 * "openmediaService" and "emailService" services by name on every call. They act only when the
 * open-media service resolves and the media is an IMediaOpenMedia, and silently ignore any other
 * media. Unregister logs and swallows any failure, while exceptions from Register reach the
 * caller.
 */
using System;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    /// <summary>
    /// Connects and disconnects a media's interaction events on the open-media service. Media with
    /// the email capacity are also wired to the email service.
    /// </summary>
    class InteractionManagerMediaOpenMediaExtension : IInteractionManagerMediaExtension
    {
        #region Member variables
        ILogger log;
        #endregion

        #region Constructor
        public InteractionManagerMediaOpenMediaExtension(ILogger log)
        {
            this.log = log.CreateChildLogger("InteractionManagerMediaMultimediaExtension");
        }
        #endregion
       
           #region IInteractionManagerMediaExtension Members
        public string Type
        {
            // Same value as MediaOpenMediaExtension.Type.
            get { return "MediaOpenMedia"; }
        }

        /// <summary>
        /// Every failure is only logged, so releasing one media cannot stop the rest from
        /// unregistering.
        /// </summary>
        public void Unregister(IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<IInteraction>> eSDKInteractionEvent)
        {
            log.Debug("Unregister(" + media.Name + ")");
            try
            {
                // Récupération du service MediaMultimedia
                IOpenMediaService multimediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");
                // Resolved even for media without the email capacity. It is used only after the
                // capacity check below.
                IEmailService emailService = entrepriseService.Resolve<IEmailService>("emailService");

                // When the open-media service does not resolve, nothing is removed, not even the
                // email handler.
                if (multimediaService != null)
                {
                    // Only IMediaOpenMedia carries the channel the handler was attached to, so
                    // other media are skipped.
                    IMediaOpenMedia mediaOpenMedia = media as IMediaOpenMedia;
                    if (mediaOpenMedia != null)
                    {
                        // Uses the channel stored on the media, which InitializeMedia sets and
                        // ReleaseMedia sets to null.
                        multimediaService.UnRegisterEvents(mediaOpenMedia.Channel, eSDKInteractionEvent);
                        // Must match Register, which adds this handler for email media only.
                        if (mediaOpenMedia.IsMediaCapacity("email"))
                        {
                            emailService.UnRegisterEvents(mediaOpenMedia.Channel, eSDKInteractionEvent);

                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in Unregister", e);
            }
        }

        /// <summary>
        /// Unlike Unregister, exceptions here reach the caller.
        /// </summary>
        public void Register(IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<IInteraction>> eSDKInteractionEvent)
        {
            log.Debug("Register(" + media.Name + ")");

            // Récupération du service MediaMultimedia
            IOpenMediaService multimediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");
            IEmailService emailService = entrepriseService.Resolve<IEmailService>("emailService");

            // An unresolved open-media service means no handler is added to either service.
            if (multimediaService != null)
            {
                IMediaOpenMedia mediaOpenMedia = media as IMediaOpenMedia;
                if (mediaOpenMedia != null)
                {
                  
                    // For an email media the same handler is also added on the same channel
                    // through the email service, so both services can deliver events to it.
                    multimediaService.RegisterEvents(mediaOpenMedia.Channel, eSDKInteractionEvent);
                    // PossibleMedia gives each media a capacity equal to its identity, so a media
                    // with identity "email" passes this check.
                    if (mediaOpenMedia.IsMediaCapacity("email"))
                    {
                         emailService.RegisterEvents(mediaOpenMedia.Channel, eSDKInteractionEvent);

                    }
                }
            }
        }
        #endregion

    }
}
