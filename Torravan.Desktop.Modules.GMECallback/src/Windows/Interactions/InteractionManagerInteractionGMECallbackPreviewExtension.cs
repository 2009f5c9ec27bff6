/*
 * Builds desktop interaction objects for voice interactions of subtype "GMECallbackPreview" and
 * returns null for any other media type or subtype. For an envelope whose context state is
 * Created, it first looks for an existing interaction whose enterprise id matches the envelope's
 * first related id, and returns that one. Otherwise it creates by type. The context overload also
 * copies a dictionary context into the new interaction's UserData.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions
{
	internal class InteractionManagerInteractionGMECallbackPreviewExtension : IInteractionManagerInteractionExtension
	{
		private readonly IObjectContainer container;
		private readonly ILogger log;
		public InteractionManagerInteractionGMECallbackPreviewExtension(IObjectContainer container, ILogger logger)
		{
			this.container = container;
			log = logger.CreateChildLogger("InteractionManagerInteractionGMECallbackPreviewExtension");
			log.Debug("InteractionManagerInteractionGMECallbackPreviewExtension");
		}

		/// <summary>
		/// Returns null and logs an error when the envelope or its body is missing.
		/// </summary>
		public IInteraction CreateInteraction(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
		{
			if (tsp == null || tsp.Body == null)
			{
				log.Error("Error in CreateInteraction. tsp or tsp.body is null");
				return null;
			}

			// if the tsp is a ContextState_created;
			// we check if its the creation of a synced Interaction
			if (tsp.Header != null
				&& tsp.Header.CurrentContext != null
				&& tsp.Header.CurrentContext.ContextState == ContextStateType.Created)
			{
				var interactionManager = container.Resolve<IInteractionManager>();

				// we look for an existing interaction with the same EnterpriseId
				// !!! usefull for SYNC !!! 
				if (tsp.Body.RelatedId != null
					&& tsp.Body.RelatedId.Length > 0)
				{

					// Only the first related id is checked; any later entries are ignored.
					var strEnterpriseId = tsp.Body.RelatedId[0];

					if (!string.IsNullOrEmpty(strEnterpriseId))
					{
						var flightInteraction = interactionManager.GetInteractionByEntrepriseId(strEnterpriseId);
						if (flightInteraction != null)
						{
							return flightInteraction;
						}
					}
				}
			}

			// Reached when the state is not Created, when there is no related id, or when no match
			// is found.
			return CreateInteraction(tsp.Body.IdType);
		}

		public IInteraction CreateInteraction(IInteractionType interactionType)
		{
			IInteraction interaction = null;

			// GMECallbackPreview extension
			if ((interactionType.MediaType == Torravan.Enterprise.Model.Interaction.MediaContentType.Voice)
				&& interactionType.Subtype == "GMECallbackPreview")
			{
				interaction = container.Resolve<InteractionGMECallbackPreview>();
				interaction.IsPending = false;    // because an interaction is pending by default in IM
			}

			return interaction;
		}

		/// <summary>
		/// A context that is not a string-keyed dictionary still yields an interaction, with empty
		/// added user data and no new ids.
		/// </summary>
		public IInteraction CreateInteraction(IInteractionType interactionType, Object context)
		{
			if ((interactionType.MediaType == Torravan.Enterprise.Model.Interaction.MediaContentType.Voice)
				&& interactionType.Subtype == "GMECallbackPreview")
			{
				var interaction = container.Resolve<InteractionGMECallbackPreview>();

				interaction.IsPending = false;    // because an interaction is pending by default in IM

				var dataDictionary = context as IDictionary<string, object>;
				if (dataDictionary != null)
				{
					// Every context entry is copied, including the "MakeGMECallbackPreviewContext"
					// entry itself.
					foreach (var key in dataDictionary.Keys)
					{
						((IDictionary<string, object>)interaction.UserData).Add(key, dataDictionary[key]);
					}

					// Creation of "MakeGMECallbackPreviewContext"
					IDictionary<string, object> oHelper = dataDictionary.TryGetValue("MakeGMECallbackPreviewContext") as IDictionary<string, object>;
					// The interaction gets a fresh CaseId and BundleId only when the context holds
					// a dictionary under "MakeGMECallbackPreviewContext"; otherwise both are left
					// as they were.
					if(oHelper != null)
					{
								// CaseId
								interaction.CaseId = Guid.NewGuid().ToString();

								// BundleId
								interaction.BundleId = Guid.NewGuid().ToString();
					}
				}
				return interaction;
			}

			return null;
		}
	}
}
