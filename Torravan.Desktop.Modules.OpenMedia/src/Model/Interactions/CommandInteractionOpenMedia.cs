/*
 * Runs a set of chained commands on open media interactions. They check that a destination workbin
 * exists on the config side, place an interaction into a workbin, check that a workbin id is
 * defined, copy disposition code details into attached data, pull an interaction by id, and fetch
 * interaction properties from the server. Every command reads its inputs by key from the shared
 * parameters dictionary ("CommandParameter", "WorkbinId" and others) and writes outputs back into
 * it, such as "Result" or "EsdkOpenMediaInteraction". It then returns true to abort the chain or
 * false to let the next command run. The two checks report through AlertWarning events. The move
 * and pull commands report through MultipleInteractionsCommandContext success or failure entries,
 * and services are resolved from the Unity container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;

using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Tomers.WPF.Localization;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    #region CommandInteractionOpenMedia

    /// <summary>
    /// Decides which workbin id a move would use and checks that the id matches a workbin in
    /// configuration. The interaction's own FromWorkbinId wins unless
    /// "IgnoreInteractionFromWorkbinId" is "true". Otherwise the WorkbinId parameter is used, and
    /// when both WorkbinId and WorkbinOptionName are empty, the interaction's default storage
    /// workbin is used.
    /// </summary>
    [ElementOfCommand(parameters = @"WorkbinId: System.String|
                WorkbinOptionName: System.String|
                CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interaction.IInteractionOpenMedia|
                IgnoreInteractionFromWorkbinId: System.String")]
    internal class IsWorkbinDestinationDefinedOpenMediaCommand : InteractionOpenMediaCommand
    {
        #region Command

        public IsWorkbinDestinationDefinedOpenMediaCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// The command is known by this string rather than by its class name, so any configuration
        /// that refers to it must use "PossibleToMoveToWorkbin".
        /// </summary>
        public override string Name
        {
            get
            {
                return "PossibleToMoveToWorkbin";
            }
        }

        /// <summary>
        /// On failure it sets parameters["Result"] to false, publishes a warning alert and returns
        /// true to stop the chain. On success it returns false and leaves "Result" untouched,
        /// unlike IsWorkbinDefinedCommand, which also sets it to true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("IsWorkbinDestinationDefinedOpenMediaCommand");

            string workbinId = parameters.TryGetValue("WorkbinId") as string;
            string optionName = parameters.TryGetValue("WorkbinOptionName") as string;
            string ignoreInteractionFromWorkbinId = parameters.TryGetValue("IgnoreInteractionFromWorkbinId") as string;

            // Only the exact lowercase text "true" turns the override on; values such as "True" or
            // "1" leave ignoreFromWorkbinId false.
            bool ignoreFromWorkbinId = false;
            if ((!String.IsNullOrEmpty(ignoreInteractionFromWorkbinId)) && (ignoreInteractionFromWorkbinId == "true"))
            {
                ignoreFromWorkbinId = true;
            }

            IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;

            //
            // calcul workbinId
            //
            bool bCheckingDefinedCfgOption = true;
            // bCheckingDefinedCfgOption records where the id came from. True means a configuration
            // option or the WorkbinId parameter, so error messages cite the option name. False
            // means the interaction's own FromWorkbinId.
            string workbinIdValueToTest = workbinId;
            if (interaction != null)
            {
                // Example: FromWorkbinId "WB1" with no ignore flag means "WB1" is tested, and a
                // miss is reported as ScriptNotFound for "WB1" rather than as an option error.
                if ((!String.IsNullOrEmpty(interaction.FromWorkbinId)) && (!ignoreFromWorkbinId))
                {
                    workbinIdValueToTest = interaction.FromWorkbinId;
                    bCheckingDefinedCfgOption = false;
                }
                else if ((String.IsNullOrEmpty(optionName)) && (String.IsNullOrEmpty(workbinId)))
                {
                    //
                    // can't find option at server side ... trying optionName default config value
                    //
                    workbinId = interaction.GetDefaultStorageWorkbinId(out optionName);
                    // workbinId is kept equal to the default value just fetched so that a later
                    // config-side miss reports that value together with the option name returned
                    // by GetDefaultStorageWorkbinId.
                    workbinIdValueToTest = workbinId;
                }
            }

            // publicMessage doubles as the failure flag: any non-empty value below leads to an
            // alert, Result = false and an aborted chain.
            string publicMessage = null;
            object[] publicParameters = null; 
            
            //
            // checkings
            //
            if (string.IsNullOrEmpty(workbinIdValueToTest))
            {
                //
                // No workbin defined ... error reported from previous command
                //
                if (bCheckingDefinedCfgOption)
                {
                    // An empty id always reaches here with bCheckingDefinedCfgOption still true,
                    // because the flag is cleared only when FromWorkbinId is non-empty. The alert
                    // therefore names the option, which may itself be null.
                    log.Error("IsWorkbinDestinationDefinedOpenMediaCommand : " + optionName + " IW option not defined to apply open media workflow");

                    publicMessage = "Warning.EmailActionAborted.OptionNotDefined";
                    publicParameters = new object[] { optionName };
                }

            }
            else
            {
                //
                // Config side : default value defined for IW option MUST exist ? (for this Interaction Server)
                //
                IWorkbinsCollection workbinCollection = this.container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                // When the named collection resolves to null, no lookup happens and the command
                // continues as if the workbin existed, with only a debug log.
                if (workbinCollection != null)
                {
                    // The id is matched against workbin script names, so the value must be a
                    // script name, not a display label.
                    IWorkbinObject workbinObject = workbinCollection.GetIWWorkbinByScriptName(workbinIdValueToTest);
                    if (workbinObject == null)
                    {
                        // The message key and its parameters depend on the id's source:
                        // option-based ids pass (workbinId, optionName), while interaction-based
                        // ids pass only the tested id.
                        if (bCheckingDefinedCfgOption)
                        {
                            log.Error("IsWorkbinDestinationDefinedOpenMediaCommand : " + optionName + " IW option ( = " + workbinId + ")... workbin not found on config side!");

                            publicMessage = "Warning.EmailActionAborted.OptionScriptValueNotFound";
                            publicParameters = new object[] {workbinId, optionName };
                        }
                        else
                        {
                            log.Error("IsWorkbinDestinationDefinedOpenMediaCommand : " + workbinIdValueToTest + "(from workbin)... workbin not found on config side!");

                            publicMessage = "Warning.EmailActionAborted.ScriptNotFound";
                            publicParameters = new object[] { workbinIdValueToTest };
                        }
                    }
                }
                else
                {
                    log.Debug("IsWorkbinDestinationDefinedOpenMediaCommand : can't check " + workbinIdValueToTest + " workbin on config side");
                }
            }


            if (!String.IsNullOrEmpty(publicMessage))
            {
                // The alert targets the interaction's case when an interaction was given;
                // otherwise it goes to the public alert section.
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();

                if (interaction == null)
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(
                        new AlertWarning(AlertSection.Public)
                        {
                            Id = publicMessage,
                            Target = "Text",
                            Parameters = publicParameters
                        });
                }
                else
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(
                        new AlertWarning(interaction.CaseId)
                        {
                            Id = publicMessage,
                            Target = "Text",
                            Parameters = publicParameters
                        });
                }

                // Result = false tells later readers of the dictionary that the move is not
                // possible; returning true then stops the remaining commands.
                parameters["Result"] = false;

                //
                // Abort command
                //
                return true;
            }

            return false;
        }
        #endregion
    }
    #endregion

    #region InteractionOpenMediaMoveWorkbinId
    /// <summary>
    /// Places an interaction into a workbin through IWorkbinOperation. It first fills in a missing
    /// "FromAddress" from the contact's attributes, and it asks for the interaction to be closed
    /// first when it comes from a wrapper with a current server interaction.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|
                                     WorkbinId: System.String|
                                     WorkbinParameter: System.String")]
    internal class InteractionOpenMediaMoveToWorkbinCommand : InteractionOpenMediaCommand
    {
        #region Command

        public InteractionOpenMediaMoveToWorkbinCommand(IUnityContainer container)
            : base(container)
        {
        }


        /// <summary>
        /// Builds a sender label from the "Contact.Attribute" dictionary; it only computes the
        /// value and the caller stores it. Examples: "Ann" and "Lee" give "Ann Lee"; "Ann" with no
        /// last name gives "Ann"; no names give the email. It returns "" when the attributes are
        /// missing or are not an IDictionary&lt;string, string&gt;.
        /// </summary>
        private string AddFromInUserData(IDictionary<string, object> userData)
        {
            log.Debug("AddFromInUserData - Begin");
            string firstName = "";
            string lastName = "";
            string email = "";
            string from = "";

            if (userData.ContainsKey("Contact.Attribute"))
            {
                IDictionary<string, string> ContactAttributes = userData["Contact.Attribute"] as IDictionary<string, string>;
                if (ContactAttributes != null)
                {

                    if (ContactAttributes.ContainsKey("Contact.FirstName"))
                    {
                        firstName = ContactAttributes["Contact.FirstName"];
                    }
                    if (ContactAttributes.ContainsKey("Contact.LastName"))
                    {
                        lastName = ContactAttributes["Contact.LastName"];
                    }
                    if (ContactAttributes.ContainsKey("Contact.EmailAddress"))
                    {
                        email = ContactAttributes["Contact.EmailAddress"];
                    }

                    if ((String.IsNullOrEmpty(firstName)) && (String.IsNullOrEmpty(lastName)))
                    {
                        from = email;
                    }
                    else if (String.IsNullOrEmpty(firstName))
                    {
                        from = lastName;
                    }
                    else if (String.IsNullOrEmpty(lastName))
                    {
                        from = firstName;
                    }
                    else
                    {
                        from = String.Format("{0} {1}", firstName, lastName);
                    }
                }
            }

            return from;
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;

            // FromAddress is only filled in for interactions linked to a contact ("Contact.Id" in
            // UserData), and an existing non-empty FromAddress is never overwritten.
            if ((interaction != null) && (interaction.UserData.ContainsKey("Contact.Id")))
            {
                //
                // rework FromAddress
                //
                string fromAddress = interaction.GetAttachedData("FromAddress") as string;
                if (String.IsNullOrEmpty(fromAddress))
                {
                    // The computed label is stored even when it is "", for example when no contact
                    // attributes were found.
                    interaction.SetAttachedData("FromAddress", AddFromInUserData(interaction.UserData));
                }
                else
                {
				    log.Debug("InteractionOpenMediaMoveToWorkbinCommand... string.IsNullOrEmpty(fromAddress) = false");
                }

            }
            else
            {
				log.Debug("InteractionOpenMediaMoveToWorkbinCommand... UserData.ContainsKey(InteractionUserData.ContactId) = false");
            }

            //
            // Interaction to insert into Interaction Server workflow in given workbin
            //
            IOpenMediaInteraction esdkInteraction = null;
            bool closeInteractionBeforePlaceIt = false;

            // Two sources are accepted. A wrapper interaction contributes its current server
            // interaction and requires a close before placing. Otherwise CommandParameter may
            // itself be a server-side IOpenMediaInteraction, which is placed without a close.
            if ((interaction == null) || (interaction.EntrepriseInteractionCurrent == null))
            {
                esdkInteraction = parameters.TryGetValue("CommandParameter") as IOpenMediaInteraction;
            }
            else
            {
                esdkInteraction = interaction.EntrepriseOpenMediaInteractionCurrent;
                closeInteractionBeforePlaceIt = true;
            }

            // With no server interaction the chain is aborted without recording a success or
            // failure context entry.
            if (esdkInteraction == null)
            {
                log.ErrorFormat("InteractionOpenMediaMoveToWorkbinCommand EntrepriseInteractionCurrent is null, {0}", interaction);
                return true;
            }
        
            // Workbin priority: the interaction's FromWorkbinId and FromWorkbinParameter, then the
            // WorkbinId and WorkbinParameter parameters, then the default storage workbin.
            // Example: empty FromWorkbinId with WorkbinId "W2" moves to "W2" using
            // WorkbinParameter from the dictionary.
            string workbinId = null;
            string workbinParameter = null;
            if (interaction != null)
            {
                workbinId = interaction.FromWorkbinId;
                workbinParameter = interaction.FromWorkbinParameter;
            }
            if (string.IsNullOrEmpty(workbinId))
            {
                workbinId =  parameters.TryGetValue("WorkbinId") as string;
                workbinParameter = parameters.TryGetValue("WorkbinParameter") as string;
            }

            if (string.IsNullOrEmpty(workbinId))
            {
                //
                // Get workbin by default
                //
                string optionName = null;
                // The default lookup only replaces the id; workbinParameter keeps whatever the
                // earlier steps set, possibly null, and the returned option name is not used.
                workbinId = InteractionOpenMedia.GetDefaultStorageWorkbinId(esdkInteraction, out optionName);
            }

            log.InfoFormat("InteractionOpenMediaMoveToWorkbinCommand {0}, {1}, {2}", workbinId, workbinParameter, esdkInteraction);

            try
            {
                // Only interactions already in the server workflow can be placed. Otherwise a
                // CannotPerform failure is recorded and the chain continues, since the method
                // returns false.
                if (esdkInteraction.IsInWorkflow)
                {
                    // Starts from any correlator data passed in by the caller; when a close is
                    // needed, a close context is appended to it before the request is sent.
                    string commandResultCorrelatorData = parameters.TryGetValue("CorrelatorData") as string;

                    if (closeInteractionBeforePlaceIt)
                    {
                        //
                        // MUST BE CLOSE BEFORE placeInWorkbin()
                        //  Can add to CorrelatorData : CommandResultContext 
                        //  but InteractionOpenMediaCloseCommand Result must be returned : do not set CorrelatorData from this command
                        //
                        InteractionOpenMedia.CommandInteractionOpenMediaContext commandResultContext = new InteractionOpenMedia.CommandInteractionOpenMediaContext() //correlatorData = context
                        {
                            State = InteractionStateType.Unknown, // for cleanup only
                            Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
                        };
                        // AddContext returns the correlator string with the context stored under
                        // "CommandInteractionOpenMediaContext". That returned string replaces the
                        // incoming one and travels with the PlaceInteractionToWorkbin request.
                        commandResultCorrelatorData = container.Resolve<IContextManager>().AddContext(commandResultCorrelatorData, "CommandInteractionOpenMediaContext", commandResultContext);

                        log.DebugFormat("Request CloseInteraction Command {0} , correlatorData:{1}", interaction, commandResultCorrelatorData);
                    }

                    IWorkbinOperation workbin = this.container.Resolve<IWorkbinOperation>();

                
                    log.DebugFormat("[.OpenMedia.] InteractionOpenMediaMoveToWorkbinCommand :   wbId={0}, wbParam:{1}... calls PlaceInteractionToWorkbin...", workbinId, workbinParameter);
                    // The placement request goes out with the chosen id, parameter and correlator
                    // data; its outcome is not awaited here.
                    workbin.PlaceInteractionToWorkbin(workbinId, workbinParameter, esdkInteraction, null, null, commandResultCorrelatorData);

                    //
                    // place interaction to workbin task performed EVENTUALLY
                    //  - we can not check EventInteractionStateChangedReChanneled ==> Update Workbins only done if state is NOT Local/Internal Closed
                    //
                    // Managed by WCN through InteractionOpenMediaCloseCommand ==> EventInteractionDestroyed

                    //
                    // need to NOT show CLOSE BUTTON (Error open interaction view linked to worbin control) after using placeInWorkbin
                    //
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(this.container, parameters);

                    // Success is recorded for the multiple-interactions context before the chain
                    // continues.
                    return false;
                }
                else
                {
                    // The reason text is translated first and then inserted into the CannotPerform
                    // message, so the user sees one combined sentence.
                    String reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.InteractionNotInWorkflow", "Text");
                    String parameter = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", reason);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(this.container, parameters, parameter);

                    log.WarnFormat("InteractionOpenMediaMoveToWorkbinCommand {0} is not in Interaction Server Workflow", interaction);

                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception from resolving services, building context or placing records an
                // ActionFailed failure and, unlike the not-in-workflow case, aborts the chain.
                string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                string parameter = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(this.container, parameters, parameter);

                log.Error("InteractionOpenMediaMoveToWorkbinCommand  PlaceInteractionToWorkbin " + interaction + ", Exception", e);
                return true;
            }
        }

        #endregion
    }
    #endregion

    #region InteractionOpenMediaMoveWorkbinId
    /// <summary>
    /// Checks only the WorkbinId parameter, with no fallback to the interaction or its defaults. An
    /// empty id or an id unknown on the config side raises a warning alert, sets Result = false and
    /// aborts. Otherwise it sets Result = true.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    internal class IsWorkbinDefinedCommand : InteractionOpenMediaCommand
    {
        #region Command

        public IsWorkbinDefinedCommand(IUnityContainer container):base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("IsWorkbinDefinedCommand");

            string workbinId = parameters.TryGetValue("WorkbinId") as string;
            string optionName = parameters.TryGetValue("WorkbinOptionName") as string;

            // The parameter is read as the core IInteraction, so any interaction type with a
            // CaseId can target the alert; a non-interaction value yields null and a public alert.
            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
   

            string publicMessage = null;
            object[] publicParameters = null;
            
            // Empty WorkbinId is reported as an undefined option, using WorkbinOptionName as the
            // message parameter even if it is null.
            if (string.IsNullOrEmpty(workbinId))
            {
                log.Error("IsWorkbinDefinedCommand : "+optionName+" IW option not defined to apply email workflow through workbin!");

                publicMessage = "Warning.EmailActionAborted.OptionNotDefined";
                publicParameters = new object[] { optionName };
            }
            else
            {
                //
                // Config side : default value defined for IW option MUST exist ? (for this Interaction Server)
                //
                IWorkbinsCollection workbinCollection = this.container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                // A null workbin collection skips the config-side check, so the command reports
                // success with Result = true.
                if (workbinCollection != null)
                {
                    IWorkbinObject workbinObject = workbinCollection.GetIWWorkbinByScriptName(workbinId);
                    if (workbinObject == null)
                    {
                        log.Error("IsWorkbinDefinedEmailCommand : " + optionName + " IW option ( = " + workbinId + ")... workbin not found on config side!");

                        publicMessage = "Warning.EmailActionAborted.OptionScriptValueNotFound";
                        publicParameters = new object[] { workbinId, optionName };
                    }
                }
                else
                {
                    log.Debug("IsWorkbinDefinedEmailCommand : can't check " + optionName + " IW option value ( = " + workbinId + ") on config side");
                }
            }

            if (!String.IsNullOrEmpty(publicMessage))
            {
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();

                if (interaction == null)
                {
                    eventAggregator.GetEvent<AlertEvent>().Publish(
                        new AlertWarning(AlertSection.Public)
                        {
                            Id = publicMessage,
                            Target = "Text",
                            Parameters = publicParameters
                        });
                }
                else
                {

                    eventAggregator.GetEvent<AlertEvent>().Publish(
                        new AlertWarning(interaction.CaseId)
                        {
                            Id = publicMessage,
                            Target = "Text",
                            Parameters = publicParameters
                        });
                }

                parameters["Result"] = false;

                //
                // Abort command
                //
                return true; 
            }

            // Success is written explicitly so later commands can read Result = true rather than
            // finding the key absent.
            parameters["Result"] = true;

            return false;
        }
        #endregion
    }

    #endregion
    #region SetAttachedDadaInformationOpenMediaCommand
    /// <summary>
    /// When the option for the interaction's media type is enabled, copies disposition code details
    /// into the interaction's attached data information and attaches it under
    /// "IWAttachedDataInformation". It always returns false, so it never stops the chain; errors,
    /// including a null CommandParameter, are caught and logged.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    internal class SetAttachedDadaInformationOpenMediaCommand : InteractionOpenMediaCommand
    {
        #region Command

        public SetAttachedDadaInformationOpenMediaCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("SetAttachedDadaInformationOpenMediaCommand");

            IInteractionOpenMedia openMediaInteraction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;

            try
            {
                if (OpenMediaOptions.Default.InteractionAttachedDataInformationIsEnable(openMediaInteraction.MediaType))
                {
                    // Entries are written into the collection the property returns, and that same
                    // collection is then attached to the interaction below.
                    KeyValueCollection iwattachedDataInformation = openMediaInteraction.AttachedDataInformation; 

                    if (openMediaInteraction.DispositionCode != null)
                    {
                        iwattachedDataInformation["DispositionCode.Key"] = openMediaInteraction.DispositionCode.CodeKeyName;
                        iwattachedDataInformation["DispositionCode.Label"] = openMediaInteraction.DispositionCode.Label;

                        // Each named value adds "DispositionCodeValues.<Name>" mapped to its
                        // display name. For example, Name "Reason" with DisplayName "Resolved"
                        // adds "DispositionCodeValues.Reason" = "Resolved". Unnamed values are
                        // skipped, and a repeated name keeps the last display name.
                        foreach (IDispositionCodeValue dispositionCode in openMediaInteraction.DispositionCode.ListOfDispositionCodeValue)
                        {
                            if (!String.IsNullOrEmpty(dispositionCode.Name))
                            {
                                iwattachedDataInformation["DispositionCodeValues." + dispositionCode.Name] = dispositionCode.DisplayName;
                            }
                        }
                    }
                    else
                    {
                        log.Debug("SetAttachedDadaInformationOpenMediaCommand... DispositionCode == null");
                    }

                    // The collection is attached even when no disposition code is set, carrying
                    // only what it already held.
                    openMediaInteraction.SetAttachedData("IWAttachedDataInformation", iwattachedDataInformation);
                }
                else
                {
                    log.Debug("SetAttachedDadaInformationOpenMediaCommand... InteractionAttachedDataInformationIsEnable = false");
                }
            }
            catch (Exception e)
            {
                log.Error("SetAttachedDadaInformationOpenMediaCommand, Exception " + openMediaInteraction, e);
            }

            return false;
        }
        #endregion
    } // SetAttachedDadaInformationOpenMediaCommand
    #endregion


    #region PullFromWorkbin

    /// <summary>
    /// Pulls an interaction by id, given in CommandParameter, through the open media service using
    /// the agent's multimedia place. A server error context, a missing place or an exception aborts
    /// the chain; the first two also record a failure context entry.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: System.String|
                QueueId: System.String")]
    internal class PullFromWorkbinIdOpenMediaCommand : InteractionOpenMediaCommand
    {
        #region Command

        public PullFromWorkbinIdOpenMediaCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PullFromWorkbinIdOpenMediaCommand");

            //
            // Prepare parameters
            //
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            // A missing interaction id aborts immediately without any failure context entry.
            if (string.IsNullOrEmpty(interactionId))
            {
                log.Error("PullFromWorkbinIdOpenMediaCommand interactionId is Null or Empty");
                return true;
            }

            string workbinIdValue = parameters.TryGetValue("WorkbinId") as string;
            if (string.IsNullOrEmpty(workbinIdValue))
            {
                log.Debug("PullFromWorkbinIdOpenMediaCommand workbinId is Null or Empty");
                workbinIdValue = ""; // send blank value
            }

            try
            {
                IContextManager contextManager = this.container.Resolve<IContextManager>();
                string interactionPullCorrelatorData = null;
                // Correlator data starts as null, so AddContext creates fresh data holding
                // "IsInteractionPulled" = "true", which is sent with the pull request.
                interactionPullCorrelatorData = contextManager.AddContext(interactionPullCorrelatorData, "IsInteractionPulled", "true");

                //
                // Send request
                //
                IDevice interactionQueueDevicePlace = null;
                // Place resolution: the agent's multimedia place first; otherwise the first open
                // media entry in the agent place's media list, whose place is taken as is even if
                // null. A null result leads to the NoPlace failure below.
                if ((AgentMultimedia != null) && (AgentMultimedia.DevicePlace != null))
                {
                    interactionQueueDevicePlace = AgentMultimedia.DevicePlace;
                }
                else if ((Agent != null) && (Agent.Place != null))
                {
                    foreach(IMedia media in Agent.Place.ListOfMedia) 
                    {
                        IMediaOpenMedia agentMediaOpenMedia = media as IMediaOpenMedia;
                        if (agentMediaOpenMedia != null)
                        {
                            interactionQueueDevicePlace = agentMediaOpenMedia.AgentMultimedia.DevicePlace;
                            break;
                        }
                    }
                }

                if (interactionQueueDevicePlace != null)
                {
                    IClientChannel interactionChannel = this.channelService.GetChannel(interactionQueueDevicePlace);
                    // The channel is looked up for the chosen place, and the envelope returned by
                    // Pull is inspected for an error context.
                    IEnvelope<Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction> envelope = openMediaService.Pull(interactionChannel, interactionQueueDevicePlace, interactionId, null, null, 5000, interactionPullCorrelatorData);

                    //
                    // InteractionServer KO
                    //
                    if ((envelope != null) && (envelope.Header != null) && (envelope.Header.CurrentContext != null) && (envelope.Header.CurrentContext.ContextState == ContextStateType.Error))
                    {
                        // This branch runs only when the envelope, its header and current context
                        // all exist and the state is Error; a null envelope or header falls
                        // through to success.
                        String reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.PullFailed", "Text");
                        String parameter = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                        if (!string.IsNullOrEmpty(envelope.Header.Message))
                        {
                            // The server's message, when present, is appended after the translated
                            // text, separated by a space.
                            parameter = parameter +" "+ envelope.Header.Message;
                        }
                        log.Error("PullFromWorkbinIdOpenMediaCommand id = "+interactionId+" from Workbin "+ workbinIdValue+", "+ parameter);
                        MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(this.container, parameters, parameter);
                        //
                        // Abort command
                        //
                        return true;
                    }

                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(this.container, parameters);
                    return false;
                }
                else
                {
                    // Without any multimedia place the pull cannot be sent, so a NoPlace failure
                    // is recorded and the chain is aborted.
                    String reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.NoPlace", "Text");
                    String parameter = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", reason);
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(this.container, parameters, parameter);
                    log.Warn("PullFromWorkbinIdOpenMediaCommand id = " + interactionId + "." + parameter);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions abort the chain but, unlike the paths above, record no failure
                // context entry.
                log.Error("PullFromWorkbinIdEmailCommand interactionId = "+ interactionId +", workbinId = "+ workbinIdValue+" , Exception "+ interactionId, ex);
                return true;
            }
        }
        #endregion
    } // PullFromWorkbinIdOpenMediaCommand
    #endregion


    #region GetEsdkInteractionCommand
    /// <summary>
    /// Fetches the server-side interaction for the id in CommandParameter and stores it under
    /// "EsdkOpenMediaInteraction". It returns false on every path, so an empty id or a failed
    /// lookup never stops the chain.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: System.String")]
    internal class GetEsdkInteractionCommand : InteractionOpenMediaCommand
    {
        #region Command

        public GetEsdkInteractionCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("GetEsdkInteractionCommand");
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            if (string.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.OpenMedia.] GetEsdkInteractionCommand no interactionId in command parameter !");
                return false;
            }

            IOpenMediaInteraction openMediaInteractionCurrent = this.GetInteraction(interactionId);

            if (openMediaInteractionCurrent != null)
            {
                // When the lookup yields null, the key is left as it was, so any earlier value in
                // the dictionary remains.
                parameters["EsdkOpenMediaInteraction"] = openMediaInteractionCurrent;
            }

            //
            // Always continue to next command
            //
            return false;
        }

        /// <summary>
        /// Queries interaction properties over the agent multimedia channel and place. It sends the
        /// request only when the channel state is Opened; otherwise it logs a warning and returns
        /// null. It also returns null when no envelope comes back.
        /// </summary>
        public IOpenMediaInteraction GetInteraction(string interactionId)
        {
            IOpenMediaInteraction openMediaInteraction = null;
            container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();

            IClientChannel interactionChannel = null;
            IDevice interactionDevicePlace = null;
            if (AgentMultimedia != null)
            {
                interactionChannel = AgentMultimedia.Channel;
                interactionDevicePlace = AgentMultimedia.DevicePlace;
            }

            if (interactionChannel == null)
            {
                log.WarnFormat("Error getting interaction properties from Interaction Server as there is no channel for Interaction [{0}].", interactionId);
            }
            else if (interactionChannel.State == Torravan.Platform.Commons.Protocols.ChannelState.Opened)
            {
                // The explicit (KeyValueCollection)null cast picks the overload that takes a
                // key-value collection; the body of a returned envelope may still be null.
                IEnvelope<IOpenMediaInteraction> envelope = openMediaService.GetInteractionProperties(interactionChannel, interactionDevicePlace, interactionId, (KeyValueCollection)null);
                if (envelope != null)
                {
                    openMediaInteraction = envelope.Body;
                }
            }
            else if (interactionChannel.Name != null)
            {
                // The two remaining warnings differ only in whether the channel name is available
                // to include in the message.
                log.WarnFormat("Error getting interaction properties from Interaction Server as channel state [{0}] is not opened for Interaction [{1}].", interactionChannel.Name, interactionId);
            }
            else
            {
                log.WarnFormat("Error getting interaction properties from Interaction Server as channel state is not opened for Interaction [{0}].", interactionId);
            }

            return openMediaInteraction;
        }

        #endregion

    }
    #endregion
}
