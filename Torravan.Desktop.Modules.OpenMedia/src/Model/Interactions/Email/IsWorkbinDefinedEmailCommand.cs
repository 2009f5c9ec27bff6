using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Command check workbinId is defined
    /// </summary>
    ///<category>Commands</category>
    ///<description>Ensure workbinId is defined Email Command</description>
    ///<seealso cref="Torravan.Desktop.Infrastructure.Commands.CommandArgs"/>    
    /// <example>
    /// The following example illustrates how <c>IsWorkbinDefinedEmailCommand</c> command can be executed 
    /// in  any container presenter code.
    /// <code>
    /// CommandArgs argsIsWorkbinDefinedEmail = new CommandArgs(new Dictionary&lt;string, object&gt;()
    /// {
    ///     {"CommandParameter", interactionEmail},  //it is optional to have a IInteractionEmail interaction
    ///     {"WorkbinId", workbinId},     //it is mandatory to have a string valid workbinId
    ///     {"WorkbinOptionName", workbinIdOptionName},     //it is mandatory to have a string valid workbinIdOptionName
    /// });
    /// Container.Resolve&lt;ICommandFactory&gt;().GetCommand&lt;IsWorkbinDefinedEmailCommand&gt;().Execute(argsIsWorkbinDefinedEmail);
    /// </code>
    /// </example> 
    [ElementOfCommand(parameters =
        @"WorkbinId: System.String|
                WorkbinOptionName: System.String|
                CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class IsWorkbinDefinedEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsWorkbinDefinedEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param> 
        public IsWorkbinDefinedEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Returns true, after raising an alert, when the option is unset or names a workbin
            // missing from configuration. Otherwise it returns false.
            log.Info("IsWorkbinDefinedEmailCommand");

            var workbinId = parameters.TryGetValue("WorkbinId") as String;

            var workbinIdOptionName = parameters.TryGetValue("WorkbinOptionName") as String;

            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;


            string alertId = null;
            object[] alertParameters = null;
            // An empty WorkbinId means the configuration option named by WorkbinOptionName is not
            // set.
            if (string.IsNullOrEmpty(workbinId))
            {
                log.Error("IsWorkbinDefinedEmailCommand : " + workbinIdOptionName + " IW option not defined to apply email workflow through workbin!");
                alertId = "Warning.EmailActionAborted.OptionNotDefined";
                alertParameters = new object[] { workbinIdOptionName };
            }
            else
            {
                var container = Container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                // When the workbins collection cannot be resolved, existence cannot be checked.
                // The id is accepted and only a debug line is logged.
                if (container != null)
                {
                    // WorkbinId is looked up as a script name, not as an internal workbin id.
                    var workbin = container.GetIWWorkbinByScriptName(workbinId);
                    if (workbin == null)
                    {
                        log.Error("IsWorkbinDefinedEmailCommand : " + workbinIdOptionName + " IW option ( = " + workbinId + ")... workbin not found on config side!");
                        alertId = "Warning.EmailActionAborted.OptionScriptValueNotFound";
                        alertParameters = new object[] { workbinId, workbinIdOptionName };
                    }
                }
                else
                {
                    log.Debug("IsWorkbinDefinedEmailCommand : can't check " + workbinIdOptionName + " IW option value ( = " + workbinId + ") on config side");
                }
            }

            if (!string.IsNullOrEmpty(alertId))
            {
                IEventAggregator eventAggregator = Container.Resolve<IEventAggregator>();
                // With no interaction the alert goes to the public section. Otherwise it goes to
                // the section of that email's case.
                if (interactionEmail == null)
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                                      {
                                                                          Id = alertId,
                                                                          Target = "Text",
                                                                          Parameters = alertParameters
                                                                      });
                }
                else
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interactionEmail.CaseId)
                                                                     {
                                                                         Id = alertId,
                                                                         Target = "Text",
                                                                         Parameters = alertParameters
                                                                     });
                }
                return true; //shall not proceed
            }
            return false; //shall proceed
        }
    }
}
