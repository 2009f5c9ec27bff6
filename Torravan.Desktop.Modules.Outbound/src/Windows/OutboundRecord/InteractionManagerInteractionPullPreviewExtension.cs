/*
 * Plugs into the interaction manager to build interactions for outbound preview records, which are
 * voice interactions with the subtype "OutboundRecordPreview". The envelope overload first tries
 * to return an existing interaction for a MakeCall context, and otherwise falls back to creation
 * by type. The context overload also copies the routing context into UserData. When a
 * "MakeOutboundPreviewContext" entry is present, it gives the interaction fresh case and bundle
 * ids and its chain record. It may also start an asynchronous load of the record fields.
 */
using System;
using System.Collections.Generic;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;

using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Desktop.Infrastructure ;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;


namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord
{
    class InteractionManagerInteractionPullPreviewExtension : IInteractionManagerInteractionExtension
    {
        private readonly IObjectContainer container;
        private readonly ILogger log;

        //------------------------------------------------------------------------------
        #region Constructor
        //------------------------------------------------------------------------------
        public InteractionManagerInteractionPullPreviewExtension(IObjectContainer container, ILogger logger)
        {
            this.container = container;
            log = logger.CreateChildLogger("InteractionManagerInteractionPullPreviewExtension");
            log.Debug("InteractionManagerInteractionPullPreviewExtension");
        }

        #endregion Constructor

        //------------------------------------------------------------------------------

        #region IInteractionManagerInteractionExtension Members

        public IInteraction CreateInteraction(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
        {
            // Without an envelope or body there is no type to create from, so the caller receives
            // null.
            if ((tsp == null) || (tsp.Body == null))
            {
                log.Error("Error in CreateInteraction. tsp or tsp.body is null");
                return null;
            }

            // For a MakeCall context, the first related id is looked up among existing
            // interactions and that interaction is reused instead of creating a second one; any
            // other case, or a failed lookup, falls through to creation by type.
            if ((tsp.Header != null) && (tsp.Header.CurrentContext != null) &&
                (tsp.Header.CurrentContext.ContextState == ContextStateType.MakeCall))
            {
                IInteractionManager interactionManager = container.Resolve<IInteractionManager>();

                if ((tsp.Body.RelatedId != null) && (tsp.Body.RelatedId.Length > 0))
                {
                    var relatedId = tsp.Body.RelatedId[0];
                    if (!string.IsNullOrEmpty(relatedId))
                    {
                        var relatedInteraction = interactionManager.GetInteractionByEntrepriseId(relatedId);
                        if (relatedInteraction != null)
                        {
                            return relatedInteraction;
                        }
                    }
                }

            }

            return CreateInteraction(tsp.Body.IdType);
        }

        public IInteraction CreateInteraction(IInteractionType interactionType)
        {
            IInteraction interaction = null;

            // Any other media type or subtype yields null, so other extensions can handle it.
            if ((interactionType.MediaType == MediaContentType.Voice) &&
                (interactionType.Subtype == "OutboundRecordPreview"))
            {
                interaction = container.Resolve<InteractionPullPreview>();

                // By default, a Preview Record is started
                ((InteractionPullPreview)interaction).IsPending = false;
            }

            return interaction;
        }

        public IInteraction CreateInteraction(IInteractionType interactionType, object context)
        {

            if ((interactionType.MediaType == MediaContentType.Voice) &&
                (interactionType.Subtype == "OutboundRecordPreview"))
            {
                var interaction = container.Resolve<InteractionPullPreview>();

                // By default, a Preview Record is started
                interaction.IsPending = false;

                // A context that is not a string-keyed dictionary is ignored, and the interaction
                // is returned with only its default settings.
                var routingContext = context as IDictionary<string, object>;

                if (routingContext != null)
                {
                    foreach (var key in routingContext.Keys)
                    {
                        // Every routing context entry is copied into the interaction's UserData
                        // under the same key.
                        interaction.UserData.Add(key, routingContext[key]);
                    }

                    // If the entry is missing or not a dictionary, the cast gives null and no ids
                    // or chain record are set.
                    var args = routingContext.TryGetValue("MakeOutboundPreviewContext") as IDictionary<string, object>;
                    if (args != null)
                    {
                        // New GUIDs make the case and bundle ids unique for each preview
                        // interaction created here.
                        interaction.CaseId = Guid.NewGuid().ToString();
                        interaction.BundleId = Guid.NewGuid().ToString();

                        var chainRecord = args.TryGetValue("OutboundChainRecord") as IChainRecord;
                        if (chainRecord != null)
                        {
                            interaction.OutboundChainRecord = chainRecord;

                            // Fields are loaded here only when loading at startup is not enabled;
                            // the command runs asynchronously with the chain record as
                            // CommandParameter, and the interaction is returned without waiting
                            // for it.
                            if (OutboundOptions.Default.OutboundLoadAtStartup != true)
                            {
                                log.Debug("[.Outbound.] CreateInteraction... OutboundLoadAtStartup = false");
                                var loadChainRecordFieldsCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ChainRecordFieldsLoad");
                                // No load is started if no command chain with that name is
                                // registered.
                                if (loadChainRecordFieldsCommand != null)
                                {
                                    loadChainRecordFieldsCommand.BeginExecute(new Dictionary<string, object>
                                    {
                                        {"CommandParameter", chainRecord}
                                    }, ar => loadChainRecordFieldsCommand.EndExecute(ar), null);

                                }
                            }
                            else
                            {
                                log.Debug("[.Outbound.] CreateInteraction... OutboundLoadAtStartup = true");
                            }


                        }

                    }
                }

                return interaction;
            }

            return null;
        }

        #endregion IInteractionManagerInteractionExtension Members
    }
}
