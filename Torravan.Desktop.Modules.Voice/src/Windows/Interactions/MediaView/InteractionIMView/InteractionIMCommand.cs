/*
 * Command elements for IM interactions: a base element that takes a child logger from the
 * container and by default does nothing and returns false, and an element that decides whether an
 * IM interaction may be closed. The latter writes its answer to the Result entry of the shared
 * parameter dictionary and publishes a warning alert when closing is refused.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Windows;
using Torravan.Desktop.Infrastructure.Events;


namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMView
{
    class InteractionIMCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;

        public InteractionIMCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("InteractionIMCommand");
        }

        public virtual string Name { get; set; }
        /// <summary>
        /// Does no work and returns false; subclasses override it and use the container and logger
        /// held here.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }
    }

    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM")]
    class InteractionIMPossibleToClose : InteractionIMCommand
    {
        public InteractionIMPossibleToClose(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("InteractionIMPossibleToClose");
            // If the lookup gives no IInteractionIM, the check is skipped and the close is
            // allowed.
            IInteractionIM interaction = parameters.TryGetValue("CommandParameter") as IInteractionIM;
            if (interaction != null)
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                // Closing is refused only when an enterprise interaction exists and is non-idle:
                // Result becomes false, a warning alert is published in the interaction's case
                // section, and true is returned. In every other case Result is true and false is
                // returned.
                if (interaction.EntrepriseInteractionCurrent != null && interaction.EntrepriseInteractionCurrent.IsNonIdle())
                {
                    parameters["Result"] = false;
                    eventAggregator.GetEvent<AlertEvent>().Publish(new Alert
                    {
                        Section = interaction.CaseId,
                        Severity = SeverityType.Warning,
                        Id = "Windows.Warning.CannotMarkDoneCauseInteractionNonIdle",
                        Target = "Text",
                        Parameters = new object[0]
                    });
                    return true;
                }
            }

            parameters["Result"] = true;
            return false;
        }
    }
}
