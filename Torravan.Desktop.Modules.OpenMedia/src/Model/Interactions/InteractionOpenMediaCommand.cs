using System;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Base of the commands that act on an open media interaction.
    /// </summary>
    public class InteractionOpenMediaCommand : IElementOfCommand
    {
        /// <summary>
        /// Shared by the commands that act on an open media interaction: services are resolved
        /// once, when the command is built.
        /// </summary>
        protected readonly IUnityContainer container;
        protected ILogger log;        
        protected IOpenMediaService openMediaService;
        protected IChannelService channelService;
        /// <summary>
        /// Timeout in milliseconds for asynchronous requests.
        /// </summary>
        protected const int timeout = 10000;
        public InteractionOpenMediaCommand(IUnityContainer container)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("InteractionOpenMediaCommand");
            this.Agent = container.Resolve<IAgent>();
            this.AgentMultimedia = container.Resolve<IAgentMultimedia>();

            var entrepriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
            openMediaService = entrepriseServiceProvider.Resolve<IOpenMediaService>("openmediaService");
            channelService = entrepriseServiceProvider.Resolve<IChannelService>("channelService");

        }

        public IAgentMultimedia AgentMultimedia { get; set; }
        public IAgent Agent { get; set; }

        /// <summary>
        /// Gets or sets the name of the command.
        /// </summary>
        /// <value>String thats represent the name of the command.</value>
        public virtual string Name { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameters">Dictionary of parameters to execute the command.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        public virtual bool Execute(IDictionary<string, Object> parameters, IProgressUpdater progressUpdater)
        {
            // The base does nothing; the return value is the one derived commands use to stop the
            // chain.
            return false;
        }
    }
}
