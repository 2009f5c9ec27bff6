using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Command checker, if it's possible to process Done on Email (Interaction change StatusNonIdle queues)
    /// </summary>
    ///<category>Commands</category>
    ///<description>Checks whether an IW Email Interaction is possible to close via Done button</description>
    ///<seealso cref="Torravan.Desktop.Infrastructure.Commands.CommandArgs"/>    
    /// <example>
    /// The following example illustrates how <c>InteractionEmailPossibleToCloseCommand</c> command can be executed 
    /// in  any container presenter code.
    /// <code>
    /// CommandArgs interactionEmailPossibleToCloseCommand = new CommandArgs(new Dictionary&lt;string, object&gt;()
    /// {
    ///     {&quot;CommandParameter&quot;, interactionEmail}
    /// });
    /// Container.Resolve&lt;ICommandFactory&gt;().GetCommand&lt;InteractionEmailPossibleToCloseCommand&gt;().Execute(interactionEmailPossibleToCloseCommand);
    /// </code>
    /// </example> 
    [ElementOfCommand(parameters =
        @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class InteractionEmailPossibleToCloseCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionEmailPossibleToCloseCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param> 
        public InteractionEmailPossibleToCloseCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            // The answer is written to parameters["Result"]. The return value only controls
            // whether the command chain continues.
            log.Info("InteractionEmailPossibleToCloseCommand");

            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            // A missing or wrongly typed CommandParameter is treated as closable, so Result
            // becomes true.
            if (interactionEmail != null)
            {
                IEventAggregator eventAggregator = Container.Resolve<IEventAggregator>();
                // An interaction still in a non-idle state cannot be marked done. A warning is
                // raised in the case's section, and Result is set to false before the chain stops.
                if (interactionEmail.EntrepriseInteractionCurrent != null && interactionEmail.EntrepriseInteractionCurrent.IsNonIdle())
                {
                    parameters["Result"] = false;
                    eventAggregator.GetEvent<AlertEvent>().Publish(new Alert
                                                                  {
                                                                      Section = interactionEmail.CaseId,
                                                                      Severity = SeverityType.Warning,
                                                                      Id = "Windows.Warning.CannotMarkDoneCauseInteractionNonIdle",
                                                                      Target = "Text",
                                                                      Parameters = new object[] { }
                                                                  });

                    return true; //do not allow MarkDone, cause interactionEmail has non-idle status
                }
            }

            // This point is reached when there is no interaction, no current enterprise
            // interaction, or an idle one.
            parameters["Result"] = true;
            return false;
        }

    }
}
