/*
 * Reads an interaction id from the "CommandParameter" entry and asks the contact history service
 * to clear the connection information it holds for that id. A missing id ends the command at once.
 * An exception is logged instead of rethrown. Execute returns false on every path, success
 * included.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Clean the connection information of an interaction UCS :
    /// erase the cache 
    /// 
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Sytem.String")]
    class CleanConnectionInformationCommand : InteractionUCSCommand
    {
        #region constructor
        /// <summary>
        /// Both dependencies go straight to the base command, which supplies the contactHistory and
        /// log members used in Execute.
        /// </summary>
        public CleanConnectionInformationCommand(IUnityContainer container, IContactHistoric contactHistory)
            : base(container, contactHistory)
        {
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
            log.Debug(@"CleanConnectionInformationCommand");
            try
            {
                // The "as string" cast turns a value of any other type into null, so it is
                // rejected like a missing entry.
                string interaction_id = parameters.TryGetValue(@"CommandParameter") as string;

                if (interaction_id == null)
                {
                    return false;
                }

                log.InfoFormat("Clean ConnectionInformation UCS Interaction '{0}'", interaction_id);
                contactHistory.CleanConnectionInformation(interaction_id);
            }
            catch (Exception ex)
            {
                log.Error(@"CleanConnectionInformationCommand , Exception", ex);
            }

            // False is returned even after a successful clean, so callers cannot use the result to
            // detect success.
            return false;
        }
        #endregion
    }
}
