/*
 * Offers one "add new callback" action for routing-base targets and leaves the interaction-control
 * hooks empty. RequestActions copies the caller's context dictionary and checks an option flag. It
 * then checks the target: either a contact carrying a PhoneNumber entry, or a display name that
 * matches the configured phone pattern. If the check passes, it builds a single RequestedAction
 * whose Validation and Action delegates share that captured copy. Validation merges the voice
 * media from GetVoiceMedia, the caller's parameters and a contact id into the copy. Action then
 * hands the copy to the chain of command named by RoutingBaseAction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Media;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Windows.Interactions;

using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.GMECallback.Windows
{
    /// <summary>
    /// Besides the injected services, the class uses the container field of its base class, which
    /// the constructor fills through base(container), to resolve the agent when voice media is
    /// searched.
    /// </summary>
    internal class GMECallbackControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        #region Constants

        /// <summary>
        /// Order value stamped on every callback action this class creates, through
        /// RequestedAction.Order.
        /// </summary>
        private const int OrderActionGMECallback = 80;

        #endregion

        #region Members

        private readonly ICommandManager commandManager;
        private readonly IViewManager viewManager;

        private readonly IAgent agent;

        readonly ILogger log;

        #endregion

        #region Constructor

        public GMECallbackControlExtension(IUnityContainer container,
                                            IViewManager viewManager,
                                            ICommandManager commandManager,
                                            IAgent agent,
                                            Torravan.Platform.Commons.Logging.ILogger logger)
            : base(container)
        {
            // The child logger is named after this class; the same logger also writes the debug
            // lines inside the action delegates, which run after the constructor has returned.
            log = logger.CreateChildLogger("GMECallbackControlExtension");
            log.Debug("GMECallbackControlExtension()");

            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.agent = agent;
        }

        #endregion

        #region Implementation of IInteractionControlExtension

        /// <summary>
        /// The interaction-control members below do nothing in this class: empty command names,
        /// false from the create checks, null icons and an empty state label, so the class creates
        /// no interaction control and acts only through RequestActions.
        /// </summary>
        public string BeforeCloseCommand
        {
            get { return ""; }
        }

        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            return false;
        }

        public string CloseInteractionCommand
        {
            get { return ""; }
        }

        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            return false;
        }

        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            return null;
        }

        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            return null;
        }

        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            return "";
        }

        public string PossibleToCloseInteractionCommand
        {
            get { return ""; }
        }

        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
        }

        public IList<string> SupportedMedia
        {
            get
            {
                // A new one-element list holding an empty string is built on every read, so a
                // caller that changes the returned list does not affect later reads.
                return new System.Collections.Generic.List<string> { "" };
            }
        }

        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {

            // Not supported, not used here

        }

        #endregion

        #region InternalUtilityFunctions

        /// <summary>
        /// Walks the places' media of the agent resolved from the container and returns the first
        /// one that has Type "MediaVoice", has the "voice" capacity, casts to IMediaVoice, and is
        /// neither out of service nor logged off; returns null when none qualifies.
        /// </summary>
        private IMediaVoice GetVoiceMedia()
        {
            foreach (IMedia media in container.Resolve<IAgent>().Place.ListOfMedia)
            {
                if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice"))
                {
                    IMediaVoice mediaVoice = media as IMediaVoice;
                    if (mediaVoice != null && !media.IsOutOfService && !media.IsLogOff)
                        return media as IMediaVoice;
                }
            }
            return null;
        }

        #endregion
        
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // The delegates later add keys to this dictionary, so it is a fresh shallow copy
            // rather than the caller's instance. A context of any other type, or null, gives null
            // here and the method returns an empty list.
            Dictionary<string, object> contextDictionary = context is Dictionary<string, object> ? new Dictionary<string, object>(context as Dictionary<string, object>) : null;
            List<RequestedAction> actions = new List<RequestedAction>();

            // If context not null, create new action based on context
            if (contextDictionary != null)
            {
                // Only routing-base targets can get the action; every other target falls through
                // to the empty list.
                if (target == ActionTarget.RoutingBase)
                {
                    // The whole action is withheld unless the option flag for submitting a new
                    // callback is set.
                    if (GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canSubmitNewCallback"])
                    {
                        // Looked up once, when actions are requested, and captured by Validation;
                        // it is null when no voice media qualifies at that moment.
                        IMediaVoice mediaVoice = GetVoiceMedia();

                        // Determine if the workflow "AddCallback" can be accessible from the current selected contact phone number
                        RoutingBasedTarget routingBaseTargetInfo = RoutingBasedTarget.Display;
                        // Without a TargetType entry the target stays Display, which matches
                        // neither case below, so no action is produced.
                        if (contextDictionary.ContainsKey("TargetType"))
                        {
                            try
                            {
                                // The entry must unbox to RoutingBasedTarget; if it holds another
                                // type, the cast throws, the exception is swallowed and Display is
                                // kept.
                                routingBaseTargetInfo = (RoutingBasedTarget)contextDictionary["TargetType"];
                            }
                            catch
                            {
                            }
                        }

                        bool isActivationPossible = false;

                        // Test if asked target is a ContactChoice, or a UniqueProperty Target (FreePhone)

                        // ContactChoice case
                        if (routingBaseTargetInfo == RoutingBasedTarget.ContactNumber)
                        {
                            // For a contact target, the data contacts are found under
                            // "DataContact" in the Context of the IRoutingBaseInformation stored
                            // as AdditionalTargetInformation; any missing link in that chain
                            // leaves activation off.
                            if (contextDictionary.ContainsKey("AdditionalTargetInformation"))
                            {
                                IRoutingBaseInformation routingBaseTargetContact = contextDictionary["AdditionalTargetInformation"] as IRoutingBaseInformation;
                                if (     routingBaseTargetContact != null
                                      && routingBaseTargetContact.Context != null
                                      && routingBaseTargetContact.Context.ContainsKey("DataContact"))
                                {
                                    IList<Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator.ITeamCommunicatorDataContact> dataContacts = (routingBaseTargetContact.Context)["DataContact"] as IList<Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator.ITeamCommunicatorDataContact>;
                                    if (dataContacts != null)
                                    {
                                        // Activation is switched on by a contact whose Name is
                                        // "PhoneNumber" and whose AttributeInfo has at least one
                                        // entry; the two breaks stop both loops at the first such
                                        // contact.
                                        foreach (Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator.ITeamCommunicatorDataContact dataContact in dataContacts)
                                        {
                                            foreach (Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator.ITeamCommunicatorContactAttributeInfo attachedData in dataContact.AttributeInfo)
                                            {
                                                if (dataContact.Name == "PhoneNumber")
                                                {
                                                    isActivationPossible = true;
                                                    break;
                                                }
                                            }

                                            if (isActivationPossible)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // UniqueProperty case
                        else if (routingBaseTargetInfo == RoutingBasedTarget.PhoneNumber)
                        {
                            // For a free phone target, the display name must match the phone
                            // pattern tested by GMECallbackHelper.IsStringValidPhoneNumber; a
                            // non-string entry becomes null and that helper then returns false.
                            if (contextDictionary.ContainsKey("DestinationDisplayName"))
                            {
                                try
                                {
                                    string destinationDisplayName = contextDictionary["DestinationDisplayName"] as string;
                                    if (GMECallbackHelper.IsStringValidPhoneNumber(destinationDisplayName))
                                    {
                                        isActivationPossible = true;
                                    }

                                }
                                catch
                                {
                                }
                            }
                        }

                        if (isActivationPossible)
                        {
                            // If validation is success                            
                            RequestedAction action = new RequestedAction();
                            // The name, image and tooltip all use the same resource id.
                            action.Type = "gmeCallback";
                            action.NameId = "GMECallback.MenuItemMainDialerAddNewCallback";
                            action.ImageId = "GMECallback.MenuItemMainDialerAddNewCallback";
                            action.TooltipId = "GMECallback.MenuItemMainDialerAddNewCallback";
                            action.Order = OrderActionGMECallback;

                            action.IsPossible = true;
                            // Both phone targets are listed, matching the two cases accepted
                            // above.
                            action.PossibleTarget = new[]
                                                {
                                                    RoutingBasedTarget.PhoneNumber,
                                                    RoutingBasedTarget.ContactNumber
                                                };
                            // This string is also the name of the chain of command that Action
                            // runs.
                            action.RoutingBaseAction = "AddNewCallback";
                            // Runs the named chain with the shared copy. The copy carries whatever
                            // Validation has merged into it; if Validation has not run, it holds
                            // only the context copied when the action was created.
                            action.Action =
                                () =>
                                {
                                    // Target has been validated in action Validation, continue
                                    if (contextDictionary.ContainsKey("AdditionalTargetInformation") && log.IsDebugEnabled)
                                    {
                                      log.DebugFormat("Function Action contains {0}", "AdditionalTargetInformation".ToString());
                                    }

                                    // If no chain is registered under that name, the action does
                                    // nothing.
                                    IChainOfCommand chainOfCommandGeneric = commandManager.GetChainOfCommandByName(action.RoutingBaseAction);
                                    if (chainOfCommandGeneric != null)
                                    {
                                        chainOfCommandGeneric.Execute(contextDictionary);
                                    }

                                }
                                ;
                            #region Configure action Validation
                            // Takes the caller's parameters at selection time and prepares the
                            // shared copy for Action; it returns true only after that merge has
                            // been done.
                            action.Validation =
                                (contextParameters) =>
                                {
                                    // A parameter object that is not a string-keyed dictionary is
                                    // rejected before the shared copy is touched.
                                    IDictionary<string, object> dictionaryParameters = contextParameters as IDictionary<string, object>;

                                    if (dictionaryParameters == null)
                                    {
                                        return false;
                                    }

                                    // Determine if the detected selected target is a UniqueProperty or a Phone Number
                                    if (dictionaryParameters.ContainsKey("TargetType")) 
                                    {
                                        try
                                        {
                                            RoutingBasedTarget selectedTargetInfo = (RoutingBasedTarget)dictionaryParameters["TargetType"];
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // The target type tested here is the one captured when the
                                    // action was created, not the one in the incoming parameters.
                                    if (routingBaseTargetInfo == RoutingBasedTarget.ContactNumber || routingBaseTargetInfo == RoutingBasedTarget.PhoneNumber)
                                    {
                                        // Target is ok, continue
                                        if (contextDictionary.ContainsKey("AdditionalTargetInformation") && log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("Function Validation contains {0}", "AdditionalTargetInformation".ToString());
                                        }
                                    }
                                    
                                    // Stores the voice media found at creation time, possibly
                                    // null, so the chain run by Action can read it from the
                                    // dictionary.
                                    contextDictionary.Add("MediaVoiceParameter", mediaVoice);

                                    // Caller parameters overwrite copied entries with the same
                                    // key; for example, a new TargetId replaces the one from the
                                    // original context.
                                    foreach (string key in dictionaryParameters.Keys)
                                    {
                                        contextDictionary[key] = dictionaryParameters[key];
                                    }

                                    // Retrieve also contactId (if Target is a ContactPhoneNumber), to fix issue with multiple contacts in the same team
                                    if (routingBaseTargetInfo == RoutingBasedTarget.ContactNumber || routingBaseTargetInfo == RoutingBasedTarget.PhoneNumber)
                                    {
                                        // A non-empty TargetId is copied into the UserData
                                        // collection as "ContactId", so the chain receives the
                                        // chosen contact's id with the request.
                                        if (contextDictionary.ContainsKey("TargetId"))
                                        {
                                            string contactId = contextDictionary["TargetId"] as string;

                                            if (String.IsNullOrEmpty(contactId) == false)
                                            {
                                                // An existing UserData collection is reused so its
                                                // entries are kept; otherwise a new one is stored
                                                // under "UserData" before the id is added.
                                                KeyValueCollection userDataForRequestExtended = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                                                if (userDataForRequestExtended == null)
                                                {
                                                    userDataForRequestExtended = new KeyValueCollection();
                                                    contextDictionary["UserData"] = userDataForRequestExtended;
                                                }

                                                userDataForRequestExtended["ContactId"] = contactId;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        return false;
                                    }

                                    // Validation done
                                    return true;
                                }
                                ;
                            #endregion // Configure action Validation

                            // Add action to List
                            actions.Add(action);
                        }
                    }
                }

                // else not possible
            }

            // In all cases
            return actions;
        }

    }
}
