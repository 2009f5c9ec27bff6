/*
 * Force-closes a case: reads the case id from the "CommandParameter" entry of the parameters and
 * asks the IInteractionManager resolved from the container to close that case.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView
{
    [ElementOfCommand(parameters = "System.string (CaseId)")]
    internal class ForceToCloseCaseCommand : IElementOfCommand
    {

        protected readonly IUnityContainer container;
        protected Platform.Commons.Logging.ILogger log;


        public ForceToCloseCaseCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<Platform.Commons.Logging.ILogger>();
            log = log.CreateChildLogger("ForceToCloseCaseCommand");
        }

        public virtual string Name { get; set; }



        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("ForceToCloseCaseCommand");
            
            var caseId = parameters.TryGetValue("CommandParameter") as string;

            // A missing, non-string or empty parameter only logs the command name; nothing is
            // closed.
            if (!string.IsNullOrEmpty(caseId))
            {
                log.InfoFormat("[ForceToClose] ForceToCloseCaseCommand {0}", caseId);
                var manager = container.Resolve<IInteractionManager>();
                manager.CloseCase(caseId);
            }
            // Returns false in every case, whether or not a case was closed.
            return false;
        }
    }
}
