/*
 * Deletes a UCS interaction through the contact handling service. Only when the service reports no
 * error does it also clear the connection information held for that interaction in the contact
 * history. The id comes from the "CommandParameter" entry. A missing or non-string id stops the
 * command before any service call. Exceptions are logged rather than rethrown, and Execute returns
 * false on every path.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Delete an interaction UCS :
    /// erase occurence in UCS
    /// erase the cache 
    /// 
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Sytem.String")]
    class DeleteInteractionUCSCommand : InteractionUCSCommand
    {
        #region attributes
        /// <summary>
        /// Filled lazily by the Agent property below; null until that property is first read.
        /// </summary>
        private IAgent agent = null;
        private IContactHandling contactHandling;
        #endregion

        #region properties
        /// <summary>
        /// The first read resolves IAgent from the container and stores it, and later reads return
        /// the stored instance. Nothing in Execute reads it.
        /// </summary>
        private IAgent Agent
        {
            get
            {
                if (agent == null)
                {
                    agent = container.Resolve<IAgent>();
                }

                return agent;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// DeleteInteractionUCSCommand
        /// </summary>
        public DeleteInteractionUCSCommand(IUnityContainer container, IContactHistoric contactHistory, IContactHandling contactHandling)
            : base(container, contactHistory)
        {
            // The contact handling service receives the delete request; contactHistory, from the
            // base class, receives the cache clean-up.
            this.contactHandling = contactHandling;
        }
        #endregion

        #region methode override
        /// <summary>
        /// execute
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Debug(@"DeleteInteractionUCSCommand");
            try
            {
                string interaction_id = parameters.TryGetValue(@"CommandParameter") as string;

                if (interaction_id == null)
                {
                    return false;
                }

                // The delete is sent first, and the cache is cleared only after it succeeds, so a
                // failed delete leaves the cached information in place. If the call returns null,
                // reading isError throws and the catch below logs it.
                IInteractionHandlingResponse response = contactHandling.DeleteInteracion(interaction_id);

                if (!response.isError)
                {
                    log.InfoFormat("Delete UCS Interaction '{0}'", interaction_id);
                    contactHistory.CleanConnectionInformation(interaction_id);
                }
                else
                {
                    // On an error response, the id is logged and nothing else changes.
                    log.ErrorFormat("Impossible Delete UCS Interaction '{0}'", interaction_id);
                }

            }
            catch (Exception ex)
            {
                log.Error(@"DeleteInteractionUCSCommand , Exception", ex);
            }

            // False on every path, whether the delete succeeded, failed or threw.
            return false;
        }

        #endregion

    }
}
