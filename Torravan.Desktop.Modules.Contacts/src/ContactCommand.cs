/*
 * Base for the contact commands. It holds the Unity container, a child logger named ContactCommand
 * and the agent, and its default Execute returns false. ContactCommandParameters only holds a
 * parameter key name.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts
{
    public class ContactCommandParameters
    {
        public const string RecentIndex = "RecentIndex";
    }

    internal class ContactCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        protected IAgent agent;

        #region Public methods

        public virtual string Name { get; set; }

        public ContactCommand(IUnityContainer container, IAgent agent)
        {
            this.container = container;
            // The logger comes from the container and is replaced by its child logger, which
            // derived commands use through log.
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("ContactCommand");
            this.agent = agent;
        }

        /// <summary>
        /// Default does nothing with the parameters and returns false.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }

        #endregion
    }
}
