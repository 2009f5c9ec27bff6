/*
 * Decides, for work item interactions, whether a request goes through routing-based handling and
 * which routing point it uses, with both choices looked up per media type. The class overrides two
 * hooks of RoutingBasedOpenMedia and registers itself with the routing manager for
 * IInteractionWorkItem when it is constructed. Group and skill targets are always routing-based.
 * For any other target, both the request and the target name must appear in the option lists for
 * the interaction's media type.
 */
using System;
using System.Diagnostics;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Infrastructure.Commands;

using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    /// <summary>Addtional RoutingBase events for openmedia</summary>
    class RoutingBasedInteractionWorkItem : RoutingBasedOpenMedia, IRoutingBasedInteractionWorkItem
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingBasedInteractionWorkItem"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="routingBaseManager">The routing base manager.</param>
        /// <param name="aggregator">The aggregator.</param>
        /// <param name="configurationService">The configuration service.</param>
        public RoutingBasedInteractionWorkItem(IUnityContainer container,
            IRoutingBasedManager routingBaseManager, 
            IEventAggregator aggregator,
            IConfigurationService configurationService, 
            ICommandManager commandManager, 
            ILogger log)
            : base(container, routingBaseManager, aggregator, configurationService, commandManager)
        {
            this.log = log.CreateChildLogger("RoutingBasedInteractionWorkItem");
            if (log.IsDebugEnabled) this.log.Debug("RoutingBasedInteractionWorkItem()");

            // Registers this instance with the routing manager, keyed by the IInteractionWorkItem
            // type.
            this.routingBaseManager.Subscribe(typeof(IInteractionWorkItem),this);

        }


        #region implementation of IRoutingBaseInteractionOpenMediaExtension
        /// <summary>Affect the logic of routingbase. Overridable.</summary>
        protected override bool UseOpenMediaRoutingBase(string request, RoutingBasedTarget target, IInteractionOpenMedia openMediaInteraction, string destination)
        {
            // Group and skill targets are routing-based for any request and any media type.
            switch (target)
            {
                case RoutingBasedTarget.AgentGroup:
                case RoutingBasedTarget.Skill:
                    return true;
            }

            // The options are keyed by media type, so two work item types can route differently;
            // an empty array is passed to both lookups. The interaction must be non-null at this
            // point.
            var mediaType = openMediaInteraction.MediaType;
            var requests = Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationWorkItemRoutingBaseRequest(mediaType, new string[] { });
            if (IsContains(requests, request))
            {
                var targets = Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationWorkItemRoutingBaseTarget(mediaType, new string[] { });
                if (IsContains(targets, target.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Return a possible configured queue
        /// </summary>
        /// <returns></returns>
        protected override string GetRoutingBasedQueue(string mediaType)
        {
            // The assertion only runs in debug builds; in release builds a null media type is
            // passed straight to the option lookup.
            Debug.Assert(mediaType != null);
            return Torravan.Desktop.Modules.OpenMedia.OpenMediaOptions.Default.IntercommunicationWorkItemRoutingBasePoint(mediaType);
            
        }
        #endregion

    } // class
        

}
