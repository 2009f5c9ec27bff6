/*
 * Lets the interaction manager create callback interactions. It answers only for the WebCallback
 * media type with a sub media type listed in the callback service's CallbackMediaTypes, and in
 * that case resolves a new IInteractionCallback from the container. For anything else it returns
 * null. The callback service is resolved once, in the constructor, and reused by both
 * CreateInteraction overloads.
 */
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView
{
	internal class InteractionManagerInteractionCallbackExtension : IInteractionManagerInteractionOpenMediaExtension
    {
        #region Member Variables
		private readonly ILogger log;
		private readonly IObjectContainer container;
        private const string CALLBACK_MEDIA_TYPE = "webcallback";
        IIWCallbackService callbackService;
        #endregion

		#region .Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionManagerInteractionCallbackExtension"/> class.
		/// </summary>
        public InteractionManagerInteractionCallbackExtension(IObjectContainer container, ILogger logger)
		{
			this.log = logger.CreateChildLogger("InteractionManagerInteractionCallbackExtension");
			this.log.Debug("InteractionManagerInteractionCallbackExtension");
			this.container = container;
            // The service must already be registered when this extension is built; otherwise the
            // constructor fails.
            this.callbackService = container.Resolve<IIWCallbackService>();
		}
        #endregion

        #region IInteractionManagerInteractionOpenMediaExtension Members

        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType)
        {
            IInteractionOpenMedia result = null;
            if (interactionType.MediaType == Enterprise.Services.Multimedia.MediaType.WebCallback)
            {
                try
                {
                    // The sub media type must appear in the service's list, so a WebCallback
                    // interaction of an unlisted sub type gets no callback interaction here.
                    if (this.callbackService.CallbackMediaTypes.Contains(interactionType.SubMediaType))
                    {
                        result = this.container.Resolve<IInteractionCallback>();
                    }
                }
                catch
                {
                }
                
            }
            return result;
        }

        /// <summary>
        /// Runs the same check as the other overload but without a try block, so exceptions from
        /// the service or the container reach the caller.
        /// </summary>
        public IInteractionOpenMedia CreateInteraction(IInteractionType interactionType, object context)
        {
            if (interactionType.MediaType == Enterprise.Services.Multimedia.MediaType.WebCallback)
            {
                if (this.callbackService.CallbackMediaTypes.Contains(interactionType.SubMediaType))
                {
                    return this.container.Resolve<IInteractionCallback>();
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false for every envelope.
        /// </summary>
        public bool SilentWorkflowEvent(IEnvelope<IInteraction> tsp)
        {
            return false;
        }
        #endregion
    }
}
