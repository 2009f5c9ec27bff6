/*
 * Turns incoming open-media interaction envelopes into desktop interaction objects, or diverts
 * them into pending silent-workflow commands. The envelope overload looks up a silent-workflow
 * context keyed by the envelope's correlator data. When that context names set-attached-data,
 * place-in-queue or place-in-workbin, it gathers the stored parameters, starts the named command
 * chain asynchronously, removes those context entries and returns null. Otherwise each resolved
 * extension may consume the event, and an interaction is built from the type only if none does.
 * The two type-based overloads ask extensions in order, fall back to a work item from the
 * container, and set the sub-media type; all three share the lazily resolved extension list.
 */
using System;
using System.Collections.Generic;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Multimedia;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Platform.Commons.Logging;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    internal class InteractionManagerControlInteractionOpenMediaExtension : IInteractionManagerInteractionExtension
    {
        private readonly IObjectContainer container;

        private readonly ILogger log;

        /// <summary>
        /// Resolved from the container on the first call to any CreateInteraction overload and
        /// reused afterwards; list order decides which extension wins in every loop below.
        /// </summary>
        private List<IInteractionManagerInteractionOpenMediaExtension> Extensions;
        
        public InteractionManagerControlInteractionOpenMediaExtension(IObjectContainer container,ILogger log)
        {
            this.container = container;
            this.log = log;
        }

        /// <summary>
        /// Returns null for non-open-media envelopes and also when a silent workflow or an
        /// extension consumed the envelope, so a null result does not by itself mean failure.
        /// </summary>
        public IInteraction CreateInteraction(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
        {
            if (tsp.Body.IdType.MediaType == MediaType.OpenMedia)
            {
                // Lazy initialisation duplicated in each overload, so whichever overload runs
                // first fills the shared list.
                if (Extensions == null)
                {
                    Extensions = new List<IInteractionManagerInteractionOpenMediaExtension>();
                    Extensions.AddRange(container.ResolveAll<IInteractionManagerInteractionOpenMediaExtension>());
                }

                IContextManager contextManager = container.Resolve<IContextManager>();
                
                // The "as" cast yields null both when no context is stored and when the stored
                // object is another type; either way the envelope falls through to the extension
                // path.
                SilentWorkflowOpenMediaContext context =
                    contextManager.GetContext(tsp.Header.CorrelatorData, "SilentWorkflowOpenMediaContext") as
                    SilentWorkflowOpenMediaContext;

                if (context != null)
                {
                    if (context.Command == SilentWorkflowOpenMediaCommand.InteractionManagementSetAttachedData)
                    {
                        log.Debug("[.SilentWorkflow.] SilentWorkflowEvent... SetAttachedData : interaction has been pulled and then the attached data should be set");
                        // The wrap-up data and workbins view are passed on as stored, so they are
                        // null if nothing was kept under those keys.
                        KeyValueCollection wrapUpData = contextManager.GetContext(tsp.Header.CorrelatorData, "UserData") as KeyValueCollection;
                        object context4WorkbinsView = contextManager.GetContext(tsp.Header.CorrelatorData, "WorkbinsView");

                        IDictionary<string, object> commandParameters = new Dictionary<string, object>();
                        commandParameters.Add("CommandParameter", tsp.Body);
                        commandParameters.Add("UserData", wrapUpData);
                        commandParameters.Add("WorkbinsView", context4WorkbinsView);
                        // Adds the multiple-interactions command context id stored for this
                        // correlator; the returned dictionary replaces the local one, so later
                        // additions must go to the returned instance.
                        commandParameters = MultipleInteractionsCommandContext.AddMultipleInteractionsCommandContextIdToCommandParameters(contextManager, tsp.Header.CorrelatorData, commandParameters);

                        ICommandManager commandManager = container.Resolve<ICommandManager>();
                        IChainOfCommand setAttachedDataAndPutBackCommand = commandManager.GetChainOfCommandByName("SetAttachedDataAndPutBack");
                        WPFCommon.Utils.ExecuteAsynchronousCommand(setAttachedDataAndPutBackCommand, commandParameters, null);
                        // The stored entries are removed once the command has been launched, so a
                        // later envelope with the same correlator data is not diverted into this
                        // workflow again.
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowOpenMediaContext");
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "UserData");
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "WorkbinsView");
                        // Null tells the caller that no interaction is to be created for this
                        // envelope.
                        return null;
                    }

                    if (context.Command == SilentWorkflowOpenMediaCommand.PlaceInQueue)
                    {
                        log.Debug("[.SilentWorkflow.] SilentWorkflowEvent... PlaceInQueue : interaction has been pulled and then can be place in queue");
                        // The queue destination name is read from its own context key; it is null
                        // if absent or not a string.
                        string name = contextManager.GetContext(tsp.Header.CorrelatorData, "PlaceInQueueDestination") as string;

                        IDictionary<string, object> commandParameters = new Dictionary<string, object>();
                        commandParameters.Add("CommandParameter", tsp.Body);
                        commandParameters.Add("Destination", name);
                        commandParameters = MultipleInteractionsCommandContext.AddMultipleInteractionsCommandContextIdToCommandParameters(contextManager, tsp.Header.CorrelatorData, commandParameters);

                        ICommandManager commandManager = container.Resolve<ICommandManager>();
                        IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("InteractionOpenMediaMoveToQueue");
                        WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, commandParameters, null);
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowOpenMediaContext");
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "PlaceInQueueDestination");
                        return null;
                    }

                    // Workbin placement needs both an id and a parameter, each stored under a
                    // separate key and each removed after launch.
                    if (context.Command == SilentWorkflowOpenMediaCommand.PlaceInWorkbin)
                    {
                        log.Debug("[.Email.SilentWorkflow.] SilentWorkflowEvent... PlaceInWorkbin : interaction has been pulled and then can be place in workbin");
                        string workbinId = contextManager.GetContext(tsp.Header.CorrelatorData, "PlaceInWorkbinDestination") as string;
                        string workbinParameter = contextManager.GetContext(tsp.Header.CorrelatorData, "PlaceInWorkbinDestinationParam") as string;

                        IDictionary<string, object> commandParameters = new Dictionary<string, object>();
                        commandParameters.Add("CommandParameter", tsp.Body);
                        commandParameters.Add("WorkbinId", workbinId);
                        commandParameters.Add("WorkbinParameter", workbinParameter);
                        commandParameters = MultipleInteractionsCommandContext.AddMultipleInteractionsCommandContextIdToCommandParameters(contextManager, tsp.Header.CorrelatorData, commandParameters);

                        ICommandManager commandManager = container.Resolve<ICommandManager>();
                        IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("InteractionOpenMediaMoveToWorkbin");
                        WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, commandParameters, null);
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "SilentWorkflowOpenMediaContext");
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "PlaceInWorkbinDestination");
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "PlaceInWorkbinDestinationParam");
                        return null;

                    }
                }

                // Each extension is offered the raw envelope in list order; the first one
                // returning true stops the loop, and later extensions never see the event.
                bool handled = false;

                foreach(IInteractionManagerInteractionOpenMediaExtension extension in Extensions)
                {
                    handled = extension.SilentWorkflowEvent(tsp);
                    if(handled)
                    {
                        break;  
                    }
                }
                
                if(handled)
                {
                    return null;
                }

                // Delegates to the type-based overload; its media-type check and lazy
                // initialisation repeat work already done here.
                return CreateInteraction(tsp.Body.IdType);
            }
            return null;
        }

        /// <summary>
        /// Builds an interaction for an open-media type: the first extension returning non-null
        /// wins, otherwise a work item is resolved from the container.
        /// </summary>
        public IInteraction CreateInteraction(IInteractionType interactionType)
        {
            IInteractionOpenMedia interaction = null;

            if (interactionType.MediaType.Equals(MediaType.OpenMedia))
            {
				if (Extensions == null)
				{
					Extensions = new List<IInteractionManagerInteractionOpenMediaExtension>();
					Extensions.AddRange(container.ResolveAll<IInteractionManagerInteractionOpenMediaExtension>());
				}
	
				foreach(IInteractionManagerInteractionOpenMediaExtension extension in Extensions)
				{
					interaction = extension.CreateInteraction(interactionType);
					if(interaction != null)
					{
						break;
					}
				}
				
				if(interaction == null)
				{
					// Any exception from resolution is swallowed, leaving the interaction null
					// instead of failing the caller.
					try
					{
						interaction = container.Resolve<WorkItem.IInteractionWorkItem>();
					} catch {}
				}
				
				if(interaction != null)
				{
					// The sub-media type overwrites MediaType on both extension-built and fallback
					// interactions, e.g. an open-media type whose sub-media type is chat yields an
					// interaction whose MediaType is that chat value.
					interaction.MediaType = interactionType.SubMediaType;
				}
			}
            // Null for non-open-media types, or when no extension created an interaction and the
            // fallback resolution failed.
            return interaction;
        }

        /// <summary>
        /// Same as the overload above except that the context object is handed to each extension;
        /// the container fallback does not use it.
        /// </summary>
        public IInteraction CreateInteraction(IInteractionType interactionType, object context)
        {
            IInteractionOpenMedia interaction = null;

            if (interactionType.MediaType.Equals(MediaType.OpenMedia))
            {
				if (Extensions == null)
				{
					Extensions = new List<IInteractionManagerInteractionOpenMediaExtension>();
					Extensions.AddRange(container.ResolveAll<IInteractionManagerInteractionOpenMediaExtension>());
				}
	
				foreach(IInteractionManagerInteractionOpenMediaExtension extension in Extensions)
				{
					interaction = extension.CreateInteraction(interactionType, context);
					if(interaction != null)
					{
						break;
					}
				}
				
				if(interaction == null)
				{
					try
					{
						interaction = container.Resolve<WorkItem.IInteractionWorkItem>();
					} catch {}
				}
				
				if(interaction != null)
				{
					interaction.MediaType = interactionType.SubMediaType;
				}
			}
            return interaction;
        }
	}
}
