/*
 * Moves an email interaction into a workbin through a synchronous workbin operation. First it
 * copies the interaction's CaseId and BundleId into its attached data when they differ from the
 * stored values. It then picks the target, by default the workbin and parameter the interaction
 * came from, with the WorkbinId argument as a fallback. A non-empty workbin parameter sends the
 * interaction to a group workbin, otherwise to a plain workbin. Returning true stops the calling
 * command chain, and false lets it go on after a successful placement.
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
    /// Command MoveToWorkbinEmailCommand
    /// </summary>
    ///<category>Commands</category>
    ///<description>Move the Email Interaction to Workbin dest Command</description>
    ///<seealso cref="Torravan.Desktop.Infrastructure.Commands.CommandArgs"/>    
    /// <example>
    /// The following example illustrates how <c>MoveToWorkbinEmailCommand</c> command can be executed 
    /// in  any container presenter code.
    /// <code>
    /// CommandArgs argsMoveToWorkbin = new CommandArgs(new Dictionary&lt;string, object&gt;()
    /// {
    ///     {"CommandParameter", interactionEmail},  //it is mandatory to have a IInteractionEmail interaction
    ///     {"WorkbinId", workbinId}     //it is mandatory to have a string valid workbinId
    /// });
    /// Container.Resolve&lt;ICommandFactory&gt;().GetCommand&lt;MoveToWorkbinEmailCommand&gt;().Execute(argsMoveToWorkbin);
    /// </code>
    /// <seealso cref="InteractionCommand.InteractionCommand"/>
    /// </example> 
    [ElementOfCommand(parameters =
        @"CommandParameter: System.String|
                WorkbinId: System.String|
                IgnoreInteractionFromWorkbinId: System.String")]
    class MoveToWorkbinEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveToWorkbinEmailCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param> 
        public MoveToWorkbinEmailCommand(IUnityContainer container)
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
            log.Info("MoveToWorkbinEmailCommand");

            // CommandParameter is read as an IInteractionEmail. Any other value becomes null and
            // ends the command here, along with a wrapper that has no current enterprise email
            // interaction.
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            if (interactionEmail == null || interactionEmail.EntrepriseEmailInteractionCurrent == null)
            {
                log.Error("MoveToWorkbinEmailCommand EntrepriseEmailInteractionCurrent is null");
                return true; //shall not proceed
            }
            
            // This connection check overload takes the interaction, not the parameter dictionary.
            if (!IsUcsConnectionOpened("MoveToWorkbinEmailCommand", interactionEmail))
            {
                return true; //shall not proceed
            }

            // A key is collected only when the stored value differs, and all collected keys are
            // written in one SetAttachedData call. That write happens before the target is chosen,
            // so it stays even when no workbin is found.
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

            if (attributes.Count > 0)
            {
                log.Debug("[.Email.] MoveToInProgressWorkbinEmail... email.SetAttachedData!!");
                interactionEmail.SetAttachedData(attributes);
            }

            log.Debug("[.Email.] MoveToWorkbinEmailCommand :   ESdkId = " + interactionEmail.EntrepriseEmailInteractionCurrent.Id);
            log.Debug("[.Email.] MoveToWorkbinEmailCommand :   CaseId = " + interactionEmail.CaseId);
            log.Debug("[.Email.] MoveToWorkbinEmailCommand : BundleId = " + interactionEmail.BundleId);
            log.Debug("[.Email.] MoveToWorkbinEmailCommand :   AttData.IWCaseUid = " + interactionEmail.GetAttachedData("IW_CaseUid"));
            log.Debug("[.Email.] MoveToWorkbinEmailCommand : AttData.IWBundleUid = " + interactionEmail.GetAttachedData("IW_BundleUid"));

            // Only the exact string "true" sets the ignore flag. A missing value, "True" or a
            // non-string value all leave the interaction's origin workbin in use.
            string ignoreInteractionFromWorkbinId = parameters.TryGetValue("IgnoreInteractionFromWorkbinId") as String;
            bool ignoreInteractionFromWorkbin = false;
            if (!string.IsNullOrEmpty(ignoreInteractionFromWorkbinId))
            {
                if (ignoreInteractionFromWorkbinId == "true")
                {
                    ignoreInteractionFromWorkbin = true;
                }
            }

            // When the flag is not set, both the id and the parameter come from the interaction.
            // The parameter is kept even if the origin id is empty and the id later falls back to
            // WorkbinId.
            string workbinId = null, workbinIdParam = null;
            if (ignoreInteractionFromWorkbin == false)
            {
                workbinId = interactionEmail.FromWorkbinId;
                workbinIdParam = interactionEmail.FromWorkbinParameter;
            }

            // Example: with FromWorkbinId empty and WorkbinId "wbA", the target becomes "wbA". If
            // both are empty, the command logs an error and stops before resolving any operation.
            if (string.IsNullOrEmpty(workbinId))
            {
                workbinId = parameters.TryGetValue("WorkbinId") as String;
            }

            if (string.IsNullOrEmpty(workbinId))
            {
                log.Error("MoveToWorkbinEmailCommand no workbinId!");
                return true; //shall not proceed
            }

            try
            {
                var operation = Container.Resolve<IWorkbinOperation>();

                bool moveResult = false;
                // The choice depends only on workbinIdParam. With "wbA" and a parameter "p1", the
                // group placement receives ("wbA", "p1"). With an empty parameter, the plain
                // placement receives "wbA".
                if (string.IsNullOrEmpty(workbinIdParam))
                {
                    log.DebugFormat("[.Email.] MoveToWorkbinEmailCommand :   wbId={0}, wbParam:{1}... use PlaceInteractionToWorkbin", workbinId, workbinIdParam);
                    // The plain placement needs the interaction cast to IOpenMediaInteraction. A
                    // failed cast throws inside the try and ends in the catch.
                    moveResult = operation.PlaceInteractionToWorkbin(workbinId, (IOpenMediaInteraction)interactionEmail.EntrepriseEmailInteractionCurrent, null);
                }
                else
                {
                    log.DebugFormat("[.Email.] MoveToWorkbinEmailCommand :   wbId={0}, wbParam:{1}... use PlaceInteractionToGroupWorkbin", workbinId, workbinIdParam);
                    // The group placement receives the enterprise email interaction as it is,
                    // without the cast used on the plain path.
                    moveResult = operation.PlaceInteractionToGroupWorkbin(workbinId, workbinIdParam, interactionEmail.EntrepriseEmailInteractionCurrent, null, null);
                }

                // A false placement result is logged with the enterprise id, the workbin id and
                // the parameter, and stops the chain. No exception is raised.
                if (!moveResult)
                {
                    log.Error("MoveToWorkbinEmailCommand id = " + interactionEmail.EntrepriseEmailInteractionCurrent.Id + "...  Put Interaction in Workbin Id:" + workbinId + ", Param:" + workbinIdParam + " failed");
                    return true; //shall not proceed
                }
                return false; //shall proceed
            }
            catch (Exception ex)
            {
                // This catches exceptions from resolving the workbin operation, from the cast and
                // from either placement call, then stops the chain.
                log.Error("MoveToWorkbinEmailCommand , Exception " + interactionEmail, ex);
                return true; //shall not proceed
            }
        }
    }
}
