/*
 * Base class for the OpenMedia email command elements shown here. Its constructor keeps the Unity
 * container and creates a child logger named "MediaEmailCommand" for subclasses. It also offers an
 * IAgent that is resolved on first use and cached in a static field, so all instances share one
 * agent. Its Execute does nothing and returns false; the subclasses override it.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{

    class MediaEmailCommand : IElementOfCommand
    {
        #region Fields ///////////////////////////////////////////////

        protected readonly IUnityContainer container;
        protected ILogger log;

        /// <summary>
        /// Being static, the cached agent is shared by every instance and subclass. Once resolved,
        /// it is never re-resolved, even for an instance built with a different container.
        /// </summary>
        private static IAgent agent = null;
        protected IAgent Agent
        {
            get
            {
                // If Resolve returns null, nothing is cached and the next access tries again.
                if (agent == null)
                {
                    agent = container.Resolve<IAgent>();
                }
                return agent;
            }
        }
        #endregion

        #region Констуктор //////////////////////////////////////////
        public MediaEmailCommand(IUnityContainer container)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            // The child logger keeps the name "MediaEmailCommand" for every subclass, so each
            // subclass's Execute logs its own name itself.
            this.log = log.CreateChildLogger("MediaEmailCommand");
        }
        #endregion

        #region Реализация интерфейса IElementOfCommand ///////////////////

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>

        public virtual string Name { get; set; }

        /// <summary>
        /// Executes the element.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        /// <returns></returns>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // The default does nothing and returns false; subclasses replace this with their own
            // work.
            return false;
        }

        #endregion реализация интерфейса IElementOfCommand
    }
}
