/*
 * Keeps one IInteractionContactAttributes per history context type for the lifetime of the
 * manager. The first request for a type resolves a new instance from the container, stores it,
 * then loads its interaction attributes and media type from that context. Later requests for the
 * same type return the stored instance without reloading, even when the context object passed is
 * different. A lock on the dictionary serialises lookup, creation and loading.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts
{
    class ManagerInteractionContactAttributes : IManagerInteractionContactAttributes
    {
        #region attributs

        protected readonly IUnityContainer container = null;

        protected readonly ILogger log = null;

        /// <summary>
        /// Keyed by context.type, so contexts sharing a type share one attributes object. Entries
        /// are never removed.
        /// </summary>
        private Dictionary<string, IInteractionContactAttributes> interactionContactAttributesByContext = null;

        #endregion
        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="container"></param>
        /// <param name="log"></param>
        public ManagerInteractionContactAttributes(IUnityContainer container, ILogger log)
        {
            this.container = container;
            // Log lines from this manager go through a child logger named for the class.
            this.log = log.CreateChildLogger(@"ManagerInteractionContactAttributes");
            this.interactionContactAttributesByContext = new Dictionary<string, IInteractionContactAttributes>();
        }

        #endregion
        #region methode

        /// <summary>
        /// GetInteractionContactAttributes
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public IInteractionContactAttributes GetInteractionContactAttributes(IHistoryContext context)
        {
            // The lock spans the load calls as well, so two threads asking for a new type at once
            // create one instance, and the second waits until it is fully loaded. A null context
            // throws on the first read of context.type.
            lock (((System.Collections.ICollection)interactionContactAttributesByContext).SyncRoot)
            {
                if (interactionContactAttributesByContext.ContainsKey(context.type))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Get IInteractionContactAttributes for the context '{0}'", context.type);
                    }
                    return interactionContactAttributesByContext[context.type];
                }

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Create a new IInteractionContactAttributes for the context '{0}'", context.type);
                }

                IInteractionContactAttributes interactionContactAttributes = container.Resolve<IInteractionContactAttributes>();

                // The instance is cached before loading. If either load call throws, the partly
                // loaded instance stays in the dictionary and later requests return it.
                interactionContactAttributesByContext[context.type] = interactionContactAttributes;

                interactionContactAttributes.LoadInteractionAttributes(context);

                interactionContactAttributes.LoadMediaType(context);

                return interactionContactAttributes;
            }
        }


        #endregion
    }
}
