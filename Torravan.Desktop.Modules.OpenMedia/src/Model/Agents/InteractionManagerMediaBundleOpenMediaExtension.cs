/*
 * Subscribes and unsubscribes an interaction event callback on the open-media service for each
 * channel inside a media bundle. Both methods resolve the service by the name "openmediaService"
 * from the enterprise provider. They do nothing when the service is absent or the media is not a
 * bundle; otherwise they walk the bundle's medias and pass each channel with the same callback.
 * Type returns the same "MediaBundleOpenMedia" string that the bundle and its display extension
 * use. Unregister catches and logs any exception, whereas Register lets exceptions reach its
 * caller.
 */
using System;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.ServiceModel;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    class InteractionManagerMediaBundleOpenMediaExtension : Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManagerMediaExtension
    {
        private ILogger log;

        public InteractionManagerMediaBundleOpenMediaExtension(ILogger log)
        {
            this.log = log.CreateChildLogger("InteractionManagerMediaBundleOpenMediaExtension");
        }

        public string Type
        {
            get { return "MediaBundleOpenMedia"; }
        }

        public void Register(IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<IInteraction>> eSDKInteractionEvent)
        {
            log.Debug("Register(" + media.Name + ")");
            IOpenMediaService openmediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");

            if (openmediaService != null)
            {
                IMediaBundle mediaBundle = media as IMediaBundle;
                if (mediaBundle != null)
                {
                    foreach (IMedia mediaOpenMedia in mediaBundle.Medias)
                    {
                        // Each channel receives the same callback delegate, and Unregister passes
                        // its callback the same way, one channel at a time.
                        openmediaService.RegisterEvents(mediaOpenMedia.Channel, eSDKInteractionEvent);
                    }
                }
            }
        }

        public void Unregister(IMedia media, IEnterpriseServiceProvider entrepriseService, Action<IEnvelope<IInteraction>> eSDKInteractionEvent)
        {
            log.Debug("Unregister(" + media.Name + ")");
            // Resolving the service and every unregistration are inside the try, so a failure on
            // any channel is logged and the remaining channels are skipped.
            try
            {
                IOpenMediaService openmediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");

                if (openmediaService != null)
                {
                    IMediaBundle mediaBundle = media as IMediaBundle;
                    if (mediaBundle != null)
                    {
                        foreach (IMedia mediaOpenMedia in mediaBundle.Medias)
                        {
                            openmediaService.UnRegisterEvents(mediaOpenMedia.Channel, eSDKInteractionEvent);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in Unregister", e);
            }
        }
    }
}
