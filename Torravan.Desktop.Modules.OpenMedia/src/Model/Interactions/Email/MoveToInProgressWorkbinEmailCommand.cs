/*
 * Moves an email interaction into the in-progress workbin configured for the "email" media type.
 * Before moving, it copies the interaction's CaseId and BundleId into its attached data under
 * IW_CaseUid and IW_BundleUid. It writes a key only when the stored value differs, using one
 * SetAttachedData call. The move itself is a synchronous workbin placement. Returning true stops
 * the calling command chain, and false lets it go on after a successful placement.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Command MoveToInProgressWorkbinEmailCommand
    /// </summary>
    ///<category>Commands</category>
    ///<description>Move the Email Interaction to In Progress Workbin Command</description>
    ///<seealso cref="Torravan.Desktop.Infrastructure.Commands.CommandArgs"/>    
    /// <example>
    /// The following example illustrates how <c>MoveToInProgressWorkbinEmailCommand</c> command can be executed 
    /// in  any container presenter code.
    /// <code>
    /// CommandArgs argsMoveToInProgressWorkbin = new CommandArgs(new Dictionary&lt;string, object&gt;()
    /// {
    ///     {"CommandParameter", interactionEmail}  //it is mandatory to have a IInteractionEmail interaction
    /// });
    /// Container.Resolve&lt;ICommandFactory&gt;().GetCommand&lt;MoveToInProgressWorkbinEmailCommand&gt;().Execute(argsMoveToInProgressWorkbin);
    /// </code>
    /// <seealso cref="InteractionCommand.InteractionCommand"/>
    /// </example> 
    [ElementOfCommand(parameters =
        @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class MoveToInProgressWorkbinEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveToInProgressWorkbinEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param> 
        public MoveToInProgressWorkbinEmailCommand(IUnityContainer container)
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
            log.Info("MoveToInProgressWorkbinEmailCommand");

            // The command needs both the wrapper and its current enterprise email interaction. A
            // missing one of either ends it with no other effect.
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            if (interactionEmail == null || interactionEmail.EntrepriseEmailInteractionCurrent == null)
            {
                log.Error("MoveToInProgressWorkbinEmailCommand EntrepriseEmailInteractionCurrent is null");
                return true; //shall not proceed
            }
            
            // This connection check overload takes the interaction, not the parameter dictionary.
            if (!IsUcsConnectionOpened("MoveToInProgressWorkbinEmailCommand", interactionEmail))
            {
                return true; //shall not proceed
            }


            // Only changed keys are collected. For example, if the stored IW_CaseUid is "c1" and
            // CaseId is "c1", while the stored IW_BundleUid is null and BundleId is "b2", the
            // collection holds just IW_BundleUid = "b2". Two nulls compare equal and add nothing.
            var attributes = new KeyValueCollection();
            if ((string)interactionEmail.GetAttachedData("IW_CaseUid") != interactionEmail.CaseId)
            {
                log.Debug("[.Email.] MoveToInProgressWorkbinEmail... update AttData CaseId");
                attributes.Add("IW_CaseUid", interactionEmail.CaseId);
            }
            if ((string)interactionEmail.GetAttachedData("IW_BundleUid") != interactionEmail.BundleId)
            {
                log.Debug("[.Email.] MoveToInProgressWorkbinEmail... update AttData BundleId");
                attributes.Add("IW_BundleUid", interactionEmail.BundleId);
            }

            // SetAttachedData is skipped when nothing differs. When it runs, it runs before the
            // move and is not undone if the move later fails.
            if (attributes.Count > 0)
            {
                log.Debug("[.Email.] MoveToInProgressWorkbinEmail... email.SetAttachedData!!");
                interactionEmail.SetAttachedData(attributes);
            }

            log.Debug("[.Email.] MoveToInProgressWorkbinEmail :   ESdkId = " + interactionEmail.EntrepriseEmailInteractionCurrent.Id);
            log.Debug("[.Email.] MoveToInProgressWorkbinEmail :   CaseId = " + interactionEmail.CaseId);
            log.Debug("[.Email.] MoveToInProgressWorkbinEmail : BundleId = " + interactionEmail.BundleId);
            log.Debug("[.Email.] MoveToInProgressWorkbinEmail :   AttData.IWCaseUid = " + interactionEmail.GetAttachedData("IW_CaseUid"));
            log.Debug("[.Email.] MoveToInProgressWorkbinEmail : AttData.IWBundleUid = " + interactionEmail.GetAttachedData("IW_BundleUid"));


            // The target workbin comes only from the default workbin options for "email". No
            // parameter can override it here.
            string workbinId = WorkbinsOptions.Default.GetInProgressWorkbinId("email");

            // Only the container resolve, the cast and the placement are inside the try. The
            // attached-data work above runs outside it, so its exceptions reach the caller.
            try
            {
                var operation = Container.Resolve<IWorkbinOperation>();
                // The current enterprise email interaction is cast to IOpenMediaInteraction. If
                // that cast fails, it throws inside the try and ends in the catch, which stops the
                // chain.
                bool moveResult = operation.PlaceInteractionToWorkbin(workbinId, (IOpenMediaInteraction)interactionEmail.EntrepriseEmailInteractionCurrent, null);

                // A false result from the placement is logged with the enterprise id and the
                // workbin id and stops the chain. No exception is raised.
                if (!moveResult)
                {
                    log.Error("MoveToInProgressWorkbinEmail id = " + interactionEmail.EntrepriseEmailInteractionCurrent.Id + "...  Put Interaction in Workbin " + workbinId + " failed");
                    return true; //shall not proceed
                }
                return false; //shall proceed
            }
            catch (Exception ex)
            {
                log.Error("MoveToInProgressWorkbinEmailCommand , Exception " + interactionEmail, ex);
                return true; //shall not proceed
            }
        }
    }
}
