/*
 * Builds desktop IM interactions from enterprise envelopes or interaction types, resolving each
 * new instance from the container. The envelope overload returns null when the envelope, header or
 * body is missing. When the current context is invalid, it reuses an interaction the manager
 * already holds under the related id. IM statistics events get a fresh instance, and everything
 * else goes to the type overload. The type-and-context overload also copies the caller's
 * dictionary into the new interaction's user data. It then pulls case, bundle and parent bundle
 * ids from a nested "MakeIMContext" entry.
 */
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	internal class InteractionManagerInteractionIMExtension : IInteractionManagerInteractionExtension
	{
		private readonly IObjectContainer container;
		private ILogger log;

		#region Constructors
		public InteractionManagerInteractionIMExtension(IObjectContainer container, ILogger log)
		{
			this.log = log.CreateChildLogger("InteractionManagerInteractionIMExtension");
			this.container = container;
		}
		#endregion

		#region Methods
		public IInteraction CreateInteraction(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
		{
			if (tsp == null)
			{
				log.WarnFormat("InteractionIM.CreateInteraction - tsp is null {0}", this);
				return null;
			}

			if (tsp.Header == null)
			{
				log.WarnFormat("InteractionIM.CreateInteraction - tsp.Header is null {0}", this);
				return null;
			}

			if (tsp.Body == null)
			{
				log.WarnFormat("InteractionIM.CreateInteraction - tsp.Body is null {0}", this);
				return null;
			}

			// An invalid context means the envelope refers to an interaction that may already
			// exist; only the first related id is consulted, and a miss or empty id falls through
			// to the creation paths below.
			if (tsp.Header.CurrentContext != null && tsp.Header.CurrentContext.ContextState == ContextStateType.Invalid)
			{
				IInteractionManager interactionManager = container.Resolve<IInteractionManager>();

				if (tsp.Body.RelatedId != null && tsp.Body.RelatedId.Length > 0)
				{
					// Only support one related Id, In MWS Related Id will be also named as ConsulattiveInteractionId
					string relatedId = tsp.Body.RelatedId[0];

					if (!string.IsNullOrEmpty(relatedId))
					{
						IInteraction interaction = interactionManager.GetInteractionByEntrepriseId(relatedId);
						if (interaction != null)
						{
							return interaction;
						}
					}
				}
			}

			// IM statistics events get a fresh container instance directly, without the IsPending
			// reset applied by the type overload.
			if (tsp.Body.State == InteractionStateType.AgentReportStatisticsEvent && tsp.Body.IdType.MediaType == MediaContentType.MediaIM)
			{
				return container.Resolve<IInteractionIM>();
			}

			// The type overload yields null for any media type other than IM, so the caller gets
			// null for non-IM envelopes.
			return CreateInteraction(tsp.Body.IdType);
		}

		/// <summary>
		/// Create a new IInteraction of any type specify
		/// </summary>
		/// <param name="interactionType"></param>
		/// <returns></returns>
		public IInteraction CreateInteraction(IInteractionType interactionType)
		{
			IInteraction result = null;

			if (interactionType.MediaType == MediaContentType.MediaIM)
			{
				result = container.Resolve<IInteractionIM>();
				// New IM interactions start out not pending.
				result.IsPending = false;
			}

			return result;
		}


		public IInteraction CreateInteraction( IInteractionType interactionType, object context)
		{


			if (interactionType.MediaType == MediaContentType.MediaIM)
			{
				IInteractionIM result = container.Resolve<IInteractionIM>();
				result.IsPending = false;

				IDictionary<string, object> contextDic = context as IDictionary<string, object>;
				if (contextDic != null)
				{
					// Every top-level context entry, including the MakeIMContext dictionary
					// itself, is added to the interaction's user data.
					foreach (string key in contextDic.Keys)
					{
						((IDictionary<string, object>)result.UserData).Add(key, contextDic[key]);
					}
					IDictionary<string, object> makeIMContext = contextDic.TryGetValue("MakeIMContext") as IDictionary<string, object>;
					if (makeIMContext != null)
					{
						// StartIMCommand passes its command parameters as MakeIMContext, so this
						// UserData is the caller's UserData parameter when it is a
						// KeyValueCollection.
						KeyValueCollection kvList = makeIMContext.TryGetValue("UserData") as KeyValueCollection;
						if (kvList != null)
						{
							IIdTranslator translator = container.Resolve<IIdTranslator>();

							// External case and bundle ids are translated to internal form before
							// being stored; when a key is absent, CaseId or BundleId is left as
							// the container produced it.
							string ext_case_id = kvList.GetAsString("IW_CaseUid");
							if (ext_case_id != null)
							{
								ext_case_id = translator.TranslateExternalToInternalCaseId(ext_case_id);
								result.CaseId = ext_case_id;
								if (log.IsDebugEnabled)
								{
									log.DebugFormat("CaseId decision:  Set CaseId Creation  {0} {1}", ext_case_id, result);
								}
							}

							string ext_bundle_id = kvList.GetAsString("IW_BundleUid");
							if (ext_bundle_id != null)
							{
								ext_bundle_id = translator.TranslateExternalToInternalBundleId(ext_bundle_id);
								result.BundleId = ext_bundle_id;
								if (log.IsDebugEnabled)
								{
									log.DebugFormat("bundleId decision:  Set bundleId Creation  {0} {1}", ext_bundle_id, result);
								}
							}
						}

						// The parent bundle uid is moved rather than copied: it goes into the
						// interaction's user data and is removed from makeIMContext, so later
						// readers of that same dictionary no longer see it.
						string parentBundleUid = makeIMContext.TryGetValue("IW_ParentBundleUid") as string;
						if (!string.IsNullOrEmpty(parentBundleUid))
						{
							((IDictionary<string, object>)result.UserData)["IW_ParentBundleUid"] = parentBundleUid;
							makeIMContext.Remove("IW_ParentBundleUid");
						}
					}
				}
				return result;
			}

			// Non-IM types produce null, so callers must handle a missing result.
			return null;
		}
		#endregion
	}
}
