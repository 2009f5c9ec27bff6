using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// An element of a chain of commands. Its fields are protected so subclasses that override
    /// Execute can use the container, logger and agent.
    /// </summary>
    internal class WorkbinsCommand : IElementOfCommand
    {
        /// <summary>
        /// Défini le <see cref="IUnityContainer"/> du module
        /// </summary>
        protected readonly IUnityContainer container;
        /// <summary>
        /// Défini le <see cref="ILogger"/>global du module
        /// </summary>
        protected ILogger log;
        /// <summary>
        /// Gets or sets the agent.
        /// </summary>
        /// <value>The agent.</value>
        protected IAgent agent;

        public WorkbinsCommand(IUnityContainer container, IAgent agent)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            // A child logger named after this class.
            log = log.CreateChildLogger("WorkbinsCommand");
            this.agent = agent;
        }

		/// <summary>
		/// Gets or sets the name of the command.
		/// </summary>
		public virtual string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Called by the chain of commands when the command should be executed 
		/// </summary>
		/// <param name="parameters"></param>
		/// <param name="progressUpdater"></param>
		/// <returns>Always <c>false</c>.</returns>
        public virtual bool Execute(IDictionary<String, object> parameters, IProgressUpdater progressUpdater)
		{	
            // Performs no action.
            return false;
		}
	}
}
