/*
 * Adds team-lead supervision to the interaction workspace as menu actions only. It never builds a
 * control, icon or label of its own. RequestActions handles two targets. For a bundle party, it
 * offers chat or voice coaching on interactions the supervisor already monitors. For a
 * routing-based agent target, it offers items to monitor or coach the agent's next interactions,
 * six stop items, and manual submenus that intrude on a live voice call or on a chosen chat.
 * GetVoiceMedia, GetChatMedia and IsPossibleToMonitor decide up front which media are usable and
 * resolve the agent's DN and location. The delegates placed on each RequestedAction capture those
 * results, along with one copied context dictionary shared by all validations of the call. They
 * run later, when the menu framework calls them, and end in named command chains.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.TeamLead.Model;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.RoutingBase;
using Torravan.Desktop.Modules.TeamLead.Views.Interactions.TeamCommunicator;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Services.Model;
using Torravan.Desktop.Infrastructure;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;

namespace Torravan.Desktop.Modules.TeamLead.Views.Interactions
{
    /// <summary>
    /// Its only active contribution is RequestActions. Every other interface member returns false,
    /// null or an empty string, or does nothing, so the workspace falls back to other extensions
    /// for controls, icons and labels.
    /// </summary>
    class TeamLeadControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        /// <summary>
        /// Used directly by the coach-voice delegate and by CoachChat. The Action* helpers resolve
        /// their own ICommandManager from the container instead.
        /// </summary>
        readonly ICommandManager commandManager;
        readonly IViewManager viewManager;
        /// <summary>
        /// Decides whether the supervisor may monitor a given employee id, reports whether SIP
        /// server intrusion is enabled, and lists an agent's active chats.
        /// </summary>
        readonly ITeamLeadService teamLeadService;
        /// <summary>
        /// Queried in IsPossibleToMonitor for the agent's live media statuses, which decide chat
        /// availability and whether a voice call is in progress.
        /// </summary>
        readonly IPresenceServiceEx presenceService;
        /// <summary>
        /// Read in IsPossibleToMonitor, to refuse the supervisor's own employee id. RequestActions
        /// and GetVoiceMedia declare or resolve their own IAgent, and the locals named agent in
        /// RequestActions shadow this field.
        /// </summary>
        readonly IAgent agent;
        readonly ILogger log;
        /// <summary>
        /// Supplies the working tenant name and password passed with each presence query.
        /// </summary>
        readonly IConfigurationService configurationService;

        /// <summary>
        /// Only stores the injected services. The container goes to the base class, and the rest of
        /// this class resolves IAgent, ITeamLeadConfig, IInteractionManager, IRoutingBasedVoice and
        /// ICommandManager from it at call time.
        /// </summary>
        public TeamLeadControlExtension(IUnityContainer container,
            IViewManager viewManager,
            ICommandManager commandManager,
            ITeamLeadService teamLeadService,
            IPresenceServiceEx presenceService,
            IAgent agent,
            ILogger logger,
            IConfigurationService configurationService)
            : base(container)
        {
            // A child logger named after the class, so every Debug call below is tagged with this
            // extension.
            log = logger.CreateChildLogger("TeamLeadControlExtension");
            log.Debug("TeamLeadControlExtension()");

            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.teamLeadService = teamLeadService;
            this.presenceService = presenceService;
            this.agent = agent;
            this.configurationService = configurationService;
        }

        #region IInteractionControlExtension Members

        /// <summary>
        /// This extension adds menu actions only. It never builds its own interaction control, so
        /// creation is always refused.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            return false;
        }

        /// <summary>
        /// Refuses creation just as CanCreateInteractionControlNow does, so callers never get a
        /// control from this extension.
        /// </summary>
        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            return false;
        }

        /// <summary>
        /// Nothing to remove, since no control is ever created here.
        /// </summary>
        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
        }

        /// <summary>
        /// Null here and in the other icon getters means this extension supplies no icon for any
        /// interaction or media source.
        /// </summary>
        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        public override ImageSource GetInteractionMediaIconRecorded(IInteraction interaction, InteractionMediaIconSource source)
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

        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// An empty label leaves the state text to other extensions.
        /// </summary>
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            return "";
        }

        /// <summary>
        /// No command name is given to run before closing. CloseInteractionCommand and
        /// PossibleToCloseInteractionCommand below are empty in the same way.
        /// </summary>
        public string BeforeCloseCommand
        {
            get { return ""; }
        }

        /// <summary>
        /// Leaves the case-view context unchanged.
        /// </summary>
        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
        }

        /// <summary>
        /// Returns the first SIP or Cisco CallManager voice media on the supervisor's place that is
        /// both in service and logged on. Returns null when there is none, which disables voice
        /// supervision.
        /// </summary>
        IMediaVoice GetVoiceMedia()
        {
            // The agent is resolved on every call, so the current place and media list are read
            // each time the menu is built. Media are checked in list order.
            foreach (IMedia m in container.Resolve<IAgent>().Place.ListOfMedia)
            {
                // Both the type string and the "voice" capacity must match. Media failing either
                // test are skipped without further casts.
                if (m.Type == "MediaVoice" && m.IsMediaCapacity("voice"))
                {
                    // The as cast yields null for an entry typed "MediaVoice" that does not
                    // implement IMediaVoice, and that entry is skipped.
                    IMediaVoice mv = m as IMediaVoice;
                    if (mv != null)
                    {
                        if (mv.IsSIPMedia || mv.IsCiscoCallManagerMedia)
                        {
                            // A medium that is out of service or logged off does not end the
                            // search. The loop goes on to later media.
                            if (!m.IsOutOfService && !m.IsLogOff)
                                return m as IMediaVoice;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first available chat media as open media, or null when the agent has none.
        /// </summary>
        IMediaOpenMedia GetChatMedia()
        {
            // Only the first chat medium is considered. Its position in the list decides which one
            // the supervisor uses.
            IList<IMedia> listMediaChat = container.Resolve<IAgent>().GetAvailableMedia("chat");
            if (listMediaChat.Count > 0)
            {
                // When the first entry is not open media, the result is null even if later entries
                // are, because the list is not searched further.
                return listMediaChat[0] as IMediaOpenMedia;
            }

            return null;
        }

        /// <summary>
        /// Builds the actions for one menu target and returns them. Nothing is executed here. The
        /// framework later calls each item's Action, ActionParam, Validation or
        /// IsPossibleCondition, and those delegates work with values captured now: the media,
        /// destinationDN, location, agentEmployeeID and the context copy. Party and any other
        /// unlisted target return an empty list.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // The context is copied, so keys added by the validation lambdas below go into this
            // copy and not into the caller's dictionary. The lambdas capture this copy and share
            // it across all actions of one call.
            IDictionary<string, object> contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);

            // Every early return below comes before any item is added, so those paths hand back an
            // empty list.
            List<RequestedAction> list = new List<RequestedAction>();

            if (contextDictionary != null)
            {
                switch (target)
                {
                    // Party targets get no actions from this extension.
                    case ActionTarget.Party:
                        break;
                    // Bundle target: coaching from an interaction's party menu. The agent must
                    // have chat capacity and the TeamLead option enabled, and at least one coach
                    // option must be set.
                    case ActionTarget.Bundle:
                        {
                            // Resolved fresh from the container. This local hides the injected
                            // field of the same name.
                            IAgent agent = container.Resolve<IAgent>();
                            // Chat capacity is required even for voice coaching. An agent without
                            // chat capacity gets no coach items at all, whatever the voice options
                            // say.
                            if (agent.HasMediaCapacity("chat") && CoreOptions.Default.Task["InteractionWorkspace.TeamLead.canUse"])
                            {
                                if (CoreOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachChat"] || CoreOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachVoice"])
                                {
                                    // Bundle, BundleParty and Case come from the caller's context.
                                    // The as casts give null for values of any other type.
                                    IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
                                    BundleParty bundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
                                    ICase selectectedCase = contextDictionary.TryGetValue("Case") as ICase;
                                    // Both flags start false, so a coach item is added only when a
                                    // matching interaction sets its flag below.
                                    bool canCoachChat = false;
                                    bool canCoachVoice = false;
                                    // Only agent parties are coached. Customers and other party
                                    // types yield no coach items.
                                    if (bundleParty.PartyType == InteractionPartyType.Agent)
                                    {
                                        // The related parties are copied into a list before they
                                        // are scanned.
                                        IList<IInteractionParty> relatedInteractionParties = bundleParty.RelatedInteractionParties.ToList();
                                        // Stays empty when no related party has an associated
                                        // agent, and coaching is then skipped by the check below.
                                        string employeeId = "";
                                        if (relatedInteractionParties != null)
                                        {
                                            // The first related party with an associated agent
                                            // supplies the employee id. Later parties are ignored.
                                            foreach (IInteractionParty party in relatedInteractionParties)
                                            {
                                                if (party.AssociatedAgent != null)
                                                {
                                                    employeeId = party.AssociatedAgent.EmployeeID;
                                                    break;
                                                }
                                            }
                                        }

                                        // Coach Chat
                                        // Coach Voice
                                        if (!string.IsNullOrEmpty(employeeId) && teamLeadService.IsItPossibleToMonitor(employeeId) && selectectedCase.MainInteractionsBundle == bundle)
                                        {
                                            // Chat and voice are checked independently, so one
                                            // bundle can set both flags and yield both coach
                                            // items.
                                            IList<IInteraction> listInteractions = bundle.Interactions.ToList();
                                            foreach (IInteraction inter in listInteractions)
                                            {
                                                // Coaching requires that the supervisor is already
                                                // monitoring, at least silently. Interactions that
                                                // are not monitored are skipped.
                                                if (inter.IsMonitoredByMe) // check if the supervisor is monitoring the agent currently at least silently
                                                {
                                                    // Coach Chat
                                                    IInteractionChat interChat = inter as IInteractionChat;
                                                    if (interChat != null)
                                                    {
                                                        if (interChat.IsItPossibleToCoach)
                                                        {
                                                            canCoachChat = true;

                                                            // The last coachable chat in the bundle wins,
                                                            // because each match overwrites this key.
                                                            contextDictionary["MediaChatParameter"] = interChat;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Coach Voice
                                                        IInteractionVoice interVoice = inter as IInteractionVoice;
                                                        if (interVoice != null)
                                                        {
                                                            // A voice call is coached only once. It is also
                                                            // limited to Cisco CallManager media.
                                                            if (interVoice.HasBeenCoached == false)
                                                            {
                                                                // The type test runs before the cast, so a media
                                                                // object that is not IMediaVoice fails the condition
                                                                // instead of throwing.
                                                                if (interVoice.Media is IMediaVoice && ((IMediaVoice)interVoice.Media).IsCiscoCallManagerMedia)
                                                                {
                                                                    // As with chat, a later matching voice interaction
                                                                    // overwrites this key, and the coach-voice chain
                                                                    // receives the last match.
                                                                    contextDictionary["MediaVoiceParameter"] = interVoice as IInteractionVoice;
                                                                    canCoachVoice = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Coach Chat
                                    if (canCoachChat)
                                    {
                                        // Both coach items use Order 30 and set no Group, unlike
                                        // the agent-target items below.
                                        RequestedAction item = new RequestedAction();
                                        item.Type = "ChatCoaching";
                                        item.NameId = "TeamLead.Supervision.MenuItemParty.CoachingChat";
                                        item.ImageId = "TeamLead.Supervision.MenuItemParty.CoachingChat";
                                        item.TooltipId = "TeamLead.Supervision.MenuItemParty.CoachingChat";
                                        item.Order = 30;
                                        // IsPossible follows the TeamLead task option, while the
                                        // item's presence followed the Core option above.
                                        item.IsPossible = TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachChat"];
                                        item.RoutingBaseAction = "CoachChat";
                                        // Uses Action, which takes no parameter. CoachChat reads
                                        // MediaChatParameter from the captured context copy, so it
                                        // gets the chat stored in the loop above.
                                        item.Action = delegate
                                        {
                                            CoachChat(contextDictionary);
                                        };
                                        list.Add(item);
                                    }

                                    // Coach Voice
                                    if (canCoachVoice)
                                    {
                                        // Mirrors the chat item with the voice option, type and
                                        // chain.
                                        RequestedAction item = new RequestedAction();
                                        item.Type = "VoiceCoaching";
                                        item.NameId = "TeamLead.Supervision.MenuItemParty.CoachingVoice";
                                        item.ImageId = "TeamLead.Supervision.MenuItemParty.CoachingVoice";
                                        item.TooltipId = "TeamLead.Supervision.MenuItemParty.CoachingVoice";
                                        item.Order = 30;
                                        item.IsPossible = TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachVoice"];
                                        item.RoutingBaseAction = "CoachVoice";
                                        // The whole context copy is passed to the chain, including
                                        // Bundle, BundleParty, Case and MediaVoiceParameter.
                                        // CoachChat, by contrast, forwards only the chat.
                                        item.Action = delegate
                                        {
                                            // The chain may be unregistered. When it is, the click
                                            // does nothing.
                                            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("TeamLeadSetSupervisorCoachVoice");
                                            if (chainOfCommand != null)
                                                chainOfCommand.Execute(contextDictionary);
                                        };
                                        list.Add(item);
                                    }
                                }
                            }
                        }
                        break;
                    // Routing-based agent target: start items for next interactions, six stop
                    // items, and manual submenus for current interactions.
                    case ActionTarget.Interaction:
                        {
                            // Both media are resolved once here and captured by every delegate
                            // below. Either can be null when the supervisor's place lacks a usable
                            // medium.
                            IMediaVoice mediaVoice = GetVoiceMedia();
                            IMediaOpenMedia mediaChat = GetChatMedia();

                            IAgent agent = container.Resolve<IAgent>();
                            // Either capacity is enough here, unlike the bundle case, which needs
                            // chat.
                            if (agent.HasMediaCapacity("chat") || agent.HasMediaCapacity("voice"))
                            {
                                // These defaults are handed to IsPossibleToMonitor by ref. They
                                // keep these values on the paths where it returns before its media
                                // checks.
                                bool canMonitorVoice = false;
                                bool canMonitorChat = false;
                                string destinationDN = "";
                                string location = "";
                                bool activeVoiceInteraction = false;

                                // Stays null unless chat monitoring passes below, and a null value
                                // turns off the per-chat manual entries.
                                Dictionary<string, IMonitoredInteraction> dicOfActiveInteractions = null;

                                // Without a usable voice or chat media on the supervisor's place,
                                // no agent-target actions are built.
                                if (mediaVoice != null || mediaChat != null)
                                {
                                    // None is the default and is rejected below, so a missing
                                    // TargetType returns an empty list.
                                    RoutingBasedTarget rbt = RoutingBasedTarget.None;
                                    if (contextDictionary.ContainsKey("TargetType"))
                                    {
                                        try
                                        {
                                            // The unboxing cast succeeds only when the stored
                                            // object is a boxed RoutingBasedTarget or its
                                            // underlying integer type. Anything else throws and is
                                            // caught.
                                            rbt = (RoutingBasedTarget)contextDictionary["TargetType"];
                                        }
                                        catch { /* Nothing to do */ }
                                    }
                                    // The agent-supervision menu applies only when the routing
                                    // target is an agent. A missing TargetType, or one that cannot
                                    // be cast, leaves None and returns no actions.
                                    if (rbt != RoutingBasedTarget.Agent) return list;

                                    // Destination must hold a string. A value of another type
                                    // becomes null through as, and the method then returns the
                                    // empty list.
                                    string agentEmployeeID = contextDictionary.TryGetValue("Destination") as string;

                                    // Must be a List<string>. Any other type, or a missing key,
                                    // gives null, which makes IsPossibleToMonitor skip every media
                                    // check so that both monitor flags stay false.
                                    List<string> availableMediaForSelectedTarget = contextDictionary.TryGetValue("AvailableMedia") as List<string>;

                                    // The employee id of the selected agent comes from
                                    // "Destination". Without it, no actions are built.
                                    if (!string.IsNullOrEmpty(agentEmployeeID))
                                    {
                                        // The boolean result is not kept. The ref outputs carry
                                        // what is needed below: the two monitor flags, the agent's
                                        // DN and location, and whether a live voice call exists.
                                        IsPossibleToMonitor(agentEmployeeID, availableMediaForSelectedTarget, mediaVoice, mediaChat, ref canMonitorVoice, ref canMonitorChat, ref destinationDN, ref location, ref activeVoiceInteraction);
                                        // Active chat interactions are fetched only when chat
                                        // monitoring passed. A null or empty dictionary disables
                                        // every per-chat manual entry below.
                                        if (mediaChat != null && canMonitorChat)
                                        {
                                            // Values are the agent's current monitored chats.
                                            // Their count and order decide the manual chat entries
                                            // built further down.
                                            dicOfActiveInteractions = teamLeadService.GetActiveInteractionsForAgent(agentEmployeeID);
                                        }
                                    }
                                    else
                                    {
                                        // Without an employee id the list is still empty here, so
                                        // nothing is offered.
                                        return list;
                                    }

                                    // new menu items for the voice interactions
                                    // ----------------------------
                                    bool canStopMonitoringVoiceInteraction = (teamLeadService.IsSIPServerIntrusionEnabled && activeVoiceInteraction != false && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canMonitorCurrentVoice"]);
                                    // The case scan runs only when the cheaper checks passed. It
                                    // clears the flag if the supervisor is already in a live
                                    // monitored voice call.
                                    if (canStopMonitoringVoiceInteraction)
                                        canStopMonitoringVoiceInteraction = NotEngagedInLiveMonitoringVoice();

                                    // The names say "stop", but these flags gate the manual
                                    // "current interaction" monitor and coach menus and the
                                    // default-action flag of the next-interactions items.
                                    bool canStopMonitoringChatInt = dicOfActiveInteractions != null && dicOfActiveInteractions.Count > 0 && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canMonitorCurrentChat"];

                                    // Same three conditions as the monitor flag, with the
                                    // coach-current option instead.
                                    bool canStopCoachingVoiceInteraction = (teamLeadService.IsSIPServerIntrusionEnabled && activeVoiceInteraction != false && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachCurrentVoice"]);
                                    if (canStopCoachingVoiceInteraction)
                                        canStopCoachingVoiceInteraction = NotEngagedInLiveMonitoringVoice();

                                    bool canStopCoachingChatInt = dicOfActiveInteractions != null && dicOfActiveInteractions.Count > 0 && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachCurrentChat"];

                                    // ----------------------
                                    // General automatic mode
                                    // ----------------------
                                    bool canAutoMonitorChat = canMonitorChat && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoMonitorChat"];
                                    bool canAutoMonitorVoice = canMonitorVoice && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoMonitorVoice"];
                                    bool canAutoCoachChat = canMonitorChat && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoCoachChat"];
                                    bool canAutoCoachVoice = canMonitorVoice && TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoCoachVoice"];

                                    // Monitor - Next interactions
                                    RequestedAction raMonitorNext = new RequestedAction();
                                    raMonitorNext.Type = "teamlead";
                                    raMonitorNext.NameId = "TeamLead.TeamLeadMenuAction.MenuItemMonitorNextInteractions";
                                    raMonitorNext.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemMonitorNextInteractions";
                                    raMonitorNext.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemMonitorNextInteractions";
                                    // Start items take Orders 1000 and 1001, the manual menus 1002
                                    // and 1003, and voice entries 1004 and 1005. Stop items use
                                    // Order 0 in their own group.
                                    raMonitorNext.Order = 1000;
                                    raMonitorNext.Group = "StartTeamLead";
                                    raMonitorNext.GroupOrder = 10;
                                    // Possible when at least one medium passed both the media
                                    // check and its auto-monitor option.
                                    raMonitorNext.IsPossible = (canAutoMonitorChat || canAutoMonitorVoice);
                                    // The flag is true whenever a current chat exists, even if
                                    // IsPossible is false. The voice part counts only when the
                                    // item is otherwise possible.
                                    raMonitorNext.IsPossibleOnlyAsDefaultAction = ((raMonitorNext.IsPossible && canStopMonitoringVoiceInteraction) || canStopMonitoringChatInt) ? true : false;
                                    raMonitorNext.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    raMonitorNext.RoutingBaseAction = "MonitorAll";
                                    // destinationDN, location, mediaVoice and mediaChat are
                                    // captured from this call, so the action uses the values
                                    // resolved when the menu was built. A medium is passed only
                                    // when its auto task allows it, which lets the command chain
                                    // monitor just the permitted media.
                                    raMonitorNext.ActionParam = (contextParameters) =>
                                    {
                                        // contextParameters must be an IDictionary<string,
                                        // object>, since the indexer below is used without a null
                                        // check.
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        // The indexer replaces any DestinationDN or location
                                        // already in the parameters with the values resolved when
                                        // the menu was built.
                                        dictionary["DestinationDN"] = destinationDN;
                                        dictionary["LocationDestinationDN"] = location;
                                        // MonitorMode decides mute monitoring versus coaching in
                                        // the shared "TeamLeadMonitorAll" chain. This item and its
                                        // submenu copy both use Mute.
                                        dictionary.Add("MonitorMode", SupervisionVisibility.Mute);

                                        // If neither auto option holds, no media key is added. The
                                        // dictionary still holds the DN, location and mode keys,
                                        // so the chain runs with no media.
                                        if (canAutoMonitorVoice)
                                            dictionary.Add("MediaVoiceParameter", mediaVoice);

                                        if (canAutoMonitorChat)
                                            dictionary.Add("MediaChatParameter", mediaChat);

                                        // The result is the helper's return value: true whenever
                                        // the dictionary is non-empty, which it always is here
                                        // after the keys above.
                                        return ActionMonitorAllInteractions(dictionary);
                                    };
                                    // Parameters returned by the routing UI are merged into the
                                    // shared context copy. Validation then runs on the merged set,
                                    // and on success UpdateContext writes the result back to the
                                    // caller's dictionary. A null parameter object fails
                                    // validation.
                                    raMonitorNext.Validation = (contextParameters) =>
                                    {
                                        // Every validation of this call writes into the same
                                        // context copy, so keys from an earlier validated item
                                        // stay visible when a later one validates.
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            // The action name passed here selects the check the
                                            // base Validation applies to the merged context.
                                            bool ret = Validation(contextDictionary, "MonitorAll");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };
                                    list.Add(raMonitorNext);

                                    // Coach - Next Interactions
                                    RequestedAction raCoachNext = new RequestedAction();
                                    // Coach counterpart of the monitor-next item. It differs only
                                    // in Order, options, RoutingBaseAction and mode.
                                    raCoachNext.Type = "teamlead";
                                    raCoachNext.NameId = "TeamLead.TeamLeadMenuAction.MenuItemCoachNextInteractions";
                                    raCoachNext.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemCoachNextInteractions";
                                    raCoachNext.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemCoachNextInteractions";
                                    raCoachNext.Order = 1001;
                                    raCoachNext.Group = "StartTeamLead";
                                    raCoachNext.GroupOrder = 10;
                                    raCoachNext.IsPossible = (canAutoCoachChat || canAutoCoachVoice);
                                    // Same gate as the monitor-next item, built from the coach
                                    // flags. Repeating IsPossible in the conjunction does not
                                    // change the result.
                                    raCoachNext.IsPossibleOnlyAsDefaultAction = ((raCoachNext.IsPossible && raCoachNext.IsPossible && canStopCoachingVoiceInteraction) || canStopCoachingChatInt) ? true : false;
                                    raCoachNext.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    raCoachNext.RoutingBaseAction = "CoachAll";
                                    // Same precondition as the monitor-next action: the parameters
                                    // must be a string-keyed dictionary.
                                    raCoachNext.ActionParam = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        dictionary["DestinationDN"] = destinationDN;
                                        dictionary["LocationDestinationDN"] = location;
                                        // Same chain as "monitor next", only the mode differs:
                                        // Coach.
                                        dictionary.Add("MonitorMode", SupervisionVisibility.Coach);

                                        if (canAutoCoachVoice)
                                            dictionary.Add("MediaVoiceParameter", mediaVoice);

                                        if (canAutoCoachChat)
                                            dictionary.Add("MediaChatParameter", mediaChat);

                                        return ActionMonitorAllInteractions(dictionary);
                                    };
                                    // Merges into the shared context and validates it under
                                    // CoachAll. Otherwise it matches the monitor-next validation.
                                    raCoachNext.Validation = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            bool ret = Validation(contextDictionary, "CoachAll");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };
                                    list.Add(raCoachNext);

                                    // Stop Monitoring
                                    RequestedAction raStop = new RequestedAction();
                                    // IsPossible is fixed at true, and visibility is left to
                                    // IsPossibleCondition, which is evaluated against the live
                                    // monitored list.
                                    raStop.Type = "teamlead";
                                    raStop.NameId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitor";
                                    raStop.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitor";
                                    raStop.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitor";
                                    // Order 0 within group StopTeamLead, whose GroupOrder 30
                                    // places the stop group after the start and manual groups at
                                    // 10.
                                    raStop.Order = 0;
                                    raStop.Group = "StopTeamLead";
                                    raStop.GroupOrder = 30;
                                    raStop.IsPossible = true;
                                    // Offered only when an auto-monitor entry for this agent is in
                                    // mute mode with both chat and voice. The sibling stop items
                                    // split the other combinations by mode (Coach or not) and by
                                    // which media are monitored, so for one entry exactly one stop
                                    // item matches.
                                    raStop.IsPossibleCondition = (employeeId, availableMedia) =>
                                    {
                                        // The employee id arrives as object. A non-string or empty
                                        // value hides the item.
                                        string agentEmployeeId = employeeId as string;
                                        if (string.IsNullOrEmpty(agentEmployeeId))
                                            return false;

                                        // Resolved by the registration name "TeamLeadConfig" each
                                        // time the condition runs.
                                        ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                                        var monitoredList = teamLeadConfig.GetListObjectMonitored();
                                        // The monitored list is read when the menu evaluates the
                                        // condition, not when the action is built. This way an
                                        // entry added after building is still seen.
                                        foreach (ITeamLeadObject dto in monitoredList)
                                        {
                                            // For example, an entry named "E1" in auto mode, mode
                                            // Mute, with chat and voice both monitored, matches
                                            // only this item. An entry with neither chat nor voice
                                            // monitored matches none of the six stop items.
                                            if (dto.IsAutoMonitor && agentEmployeeId == dto.Name && dto.MonitoringStartMode != SupervisionVisibility.Coach && dto.IsMonitoredChat && dto.IsMonitoredVoice)
                                            {
                                                return true;
                                            }
                                        }
                                        return false;
                                    }; // check the list of monitored agents of teamlead manager
                                    raStop.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    // This name is what the shared stop chain and Validation see
                                    // to tell the six stop items apart.
                                    raStop.RoutingBaseAction = "StopMonitor";
                                    raStop.ActionParam = (contextParameters) =>
                                    {
                                        // All six stop items share one handler. The
                                        // RoutingBaseAction name, which reaches Validation through
                                        // the context, is what tells them apart. Both media are
                                        // passed, either of which may be null.
                                        return ActionStopMonitor(contextParameters, mediaVoice, mediaChat);
                                    };
                                    // Validates the merged context under StopMonitor before the
                                    // shared stop action runs.
                                    raStop.Validation = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            bool ret = Validation(contextDictionary, "StopMonitor");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };

                                    list.Add(raStop);

                                    // Stop Coaching
                                    RequestedAction raStopCoach = new RequestedAction();
                                    // Coach-mode twin of the stop item above. Only its condition
                                    // and action name differ.
                                    raStopCoach.Type = "teamlead";
                                    raStopCoach.NameId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoach";
                                    raStopCoach.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoach";
                                    raStopCoach.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoach";
                                    raStopCoach.Order = 0;
                                    raStopCoach.Group = "StopTeamLead";
                                    raStopCoach.GroupOrder = 30;
                                    raStopCoach.IsPossible = true;
                                    // Coach mode with both chat and voice monitored.
                                    raStopCoach.IsPossibleCondition = (employeeId, availableMedia) =>
                                    {
                                        string agentEmployeeId = employeeId as string;
                                        if (string.IsNullOrEmpty(agentEmployeeId))
                                            return false;

                                        ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                                        var monitoredList = teamLeadConfig.GetListObjectMonitored();
                                        foreach (ITeamLeadObject dto in monitoredList)
                                        {
                                            // For example, "E1" in auto mode with Coach and both
                                            // media monitored matches here and not in the mute
                                            // stop item.
                                            if (dto.IsAutoMonitor && agentEmployeeId == dto.Name && dto.MonitoringStartMode == SupervisionVisibility.Coach && dto.IsMonitoredChat && dto.IsMonitoredVoice)
                                            {
                                                return true;
                                            }
                                        }
                                        return false;
                                    }; // check the list of monitored agents of teamlead manager
                                    raStopCoach.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    // Passed through Validation and the chain so the coach stop
                                    // applies to both media.
                                    raStopCoach.RoutingBaseAction = "StopCoach";
                                    raStopCoach.ActionParam = (contextParameters) =>
                                    {
                                        return ActionStopMonitor(contextParameters, mediaVoice, mediaChat);
                                    };
                                    raStopCoach.Validation = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            // Validates the merged context under StopCoach.
                                            bool ret = Validation(contextDictionary, "StopCoach");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };
                                    list.Add(raStopCoach);

                                    // Stop item for mute-mode voice-only auto monitoring.
                                    RequestedAction raStopVoice = new RequestedAction();
                                    raStopVoice.Type = "teamlead";
                                    raStopVoice.NameId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitorVoice";
                                    raStopVoice.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitorVoice";
                                    raStopVoice.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitorVoice";
                                    raStopVoice.Order = 0;
                                    raStopVoice.Group = "StopTeamLead";
                                    raStopVoice.GroupOrder = 30;
                                    raStopVoice.IsPossible = true;
                                    // Mute mode with voice only.
                                    raStopVoice.IsPossibleCondition = (employeeId, availableMedia) =>
                                    {
                                        string agentEmployeeId = employeeId as string;
                                        if (string.IsNullOrEmpty(agentEmployeeId))
                                            return false;

                                        ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                                        var monitoredList = teamLeadConfig.GetListObjectMonitored();
                                        foreach (ITeamLeadObject dto in monitoredList)
                                        {
                                            // For example, an entry in Mute with voice true and
                                            // chat false fails the mute stop item, which needs
                                            // chat too, and matches here.
                                            if (dto.IsAutoMonitor && agentEmployeeId == dto.Name && dto.MonitoringStartMode != SupervisionVisibility.Coach && dto.IsMonitoredVoice && (!dto.IsMonitoredChat))
                                            {
                                                return true;
                                            }
                                        }
                                        return false;
                                    }; // check the list of monitored agents of teamlead manager
                                    raStopVoice.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    // Paired with the same shared handler, so this name alone
                                    // marks the request as voice-only.
                                    raStopVoice.RoutingBaseAction = "StopMonitorVoice";
                                    raStopVoice.ActionParam = (contextParameters) =>
                                    {
                                        return ActionStopMonitor(contextParameters, mediaVoice, mediaChat);
                                    };
                                    raStopVoice.Validation = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            // Validates the merged context under StopMonitorVoice.
                                            bool ret = Validation(contextDictionary, "StopMonitorVoice");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };

                                    list.Add(raStopVoice);

                                    // Stop item for coach-mode voice-only auto monitoring.
                                    RequestedAction raStopCoachVoice = new RequestedAction();
                                    raStopCoachVoice.Type = "teamlead";
                                    raStopCoachVoice.NameId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoachVoice";
                                    raStopCoachVoice.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoachVoice";
                                    raStopCoachVoice.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoachVoice";
                                    raStopCoachVoice.Order = 0;
                                    raStopCoachVoice.Group = "StopTeamLead";
                                    raStopCoachVoice.GroupOrder = 30;
                                    raStopCoachVoice.IsPossible = true;
                                    // Coach mode with voice only.
                                    raStopCoachVoice.IsPossibleCondition = (employeeId, availableMedia) =>
                                    {
                                        string agentEmployeeId = employeeId as string;
                                        if (string.IsNullOrEmpty(agentEmployeeId))
                                            return false;

                                        ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                                        var monitoredList = teamLeadConfig.GetListObjectMonitored();
                                        foreach (ITeamLeadObject dto in monitoredList)
                                        {
                                            // Matches Coach entries that monitor voice but not
                                            // chat. Coach entries with both media go to the coach
                                            // stop item instead.
                                            if (dto.IsAutoMonitor && agentEmployeeId == dto.Name && dto.MonitoringStartMode == SupervisionVisibility.Coach && (!dto.IsMonitoredChat) && dto.IsMonitoredVoice)
                                            {
                                                return true;
                                            }
                                        }
                                        return false;
                                    }; // check the list of monitored agents of teamlead manager
                                    raStopCoachVoice.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    raStopCoachVoice.RoutingBaseAction = "StopCoachVoice";
                                    raStopCoachVoice.ActionParam = (contextParameters) =>
                                    {
                                        return ActionStopMonitor(contextParameters, mediaVoice, mediaChat);
                                    };
                                    raStopCoachVoice.Validation = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            // Validates the merged context under StopCoachVoice.
                                            bool ret = Validation(contextDictionary, "StopCoachVoice");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };
                                    list.Add(raStopCoachVoice);

                                    // Stop item for mute-mode chat-only auto monitoring.
                                    RequestedAction raStopMonitorChat = new RequestedAction();
                                    raStopMonitorChat.Type = "teamlead";
                                    raStopMonitorChat.NameId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitorChat";
                                    raStopMonitorChat.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitorChat";
                                    raStopMonitorChat.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemStopMonitorChat";
                                    raStopMonitorChat.Order = 0;
                                    raStopMonitorChat.Group = "StopTeamLead";
                                    raStopMonitorChat.GroupOrder = 30;
                                    raStopMonitorChat.IsPossible = true;
                                    // Mute mode with chat only.
                                    raStopMonitorChat.IsPossibleCondition = (employeeId, availableMedia) =>
                                    {
                                        string agentEmployeeId = employeeId as string;
                                        if (string.IsNullOrEmpty(agentEmployeeId))
                                            return false;

                                        ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                                        var monitoredList = teamLeadConfig.GetListObjectMonitored();
                                        foreach (ITeamLeadObject dto in monitoredList)
                                        {
                                            // For example, an entry in Mute with chat true and
                                            // voice false matches here only.
                                            if (dto.IsAutoMonitor && agentEmployeeId == dto.Name && dto.MonitoringStartMode != SupervisionVisibility.Coach && dto.IsMonitoredChat && (!dto.IsMonitoredVoice))
                                            {
                                                return true;
                                            }
                                        }
                                        return false;
                                    }; // check the list of monitored agents of teamlead manager
                                    raStopMonitorChat.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    raStopMonitorChat.RoutingBaseAction = "StopMonitorChat";
                                    raStopMonitorChat.ActionParam = (contextParameters) =>
                                    {
                                        return ActionStopMonitor(contextParameters, mediaVoice, mediaChat);
                                    };
                                    raStopMonitorChat.Validation = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            // Validates the merged context under StopMonitorChat.
                                            bool ret = Validation(contextDictionary, "StopMonitorChat");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };

                                    list.Add(raStopMonitorChat);

                                    // Stop item for coach-mode chat-only auto monitoring, the last
                                    // of the six combinations.
                                    RequestedAction raStopCoachChat = new RequestedAction();
                                    raStopCoachChat.Type = "teamlead";
                                    raStopCoachChat.NameId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoachChat";
                                    raStopCoachChat.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoachChat";
                                    raStopCoachChat.TooltipId = "TeamLead.TeamLeadMenuAction.MenuItemStopCoachChat";
                                    raStopCoachChat.Order = 0;
                                    raStopCoachChat.Group = "StopTeamLead";
                                    raStopCoachChat.GroupOrder = 30;
                                    raStopCoachChat.IsPossible = true;
                                    // Coach mode with chat only.
                                    raStopCoachChat.IsPossibleCondition = (employeeId, availableMedia) =>
                                    {
                                        string agentEmployeeId = employeeId as string;
                                        if (string.IsNullOrEmpty(agentEmployeeId))
                                            return false;

                                        ITeamLeadConfig teamLeadConfig = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
                                        var monitoredList = teamLeadConfig.GetListObjectMonitored();
                                        foreach (ITeamLeadObject dto in monitoredList)
                                        {
                                            // Matches Coach entries with chat and without voice,
                                            // completing the split of mode by media.
                                            if (dto.IsAutoMonitor && agentEmployeeId == dto.Name && dto.MonitoringStartMode == SupervisionVisibility.Coach && dto.IsMonitoredChat && (!dto.IsMonitoredVoice))
                                            {
                                                return true;
                                            }
                                        }
                                        return false;
                                    }; // check the list of monitored agents of teamlead manager
                                    raStopCoachChat.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                    raStopCoachChat.RoutingBaseAction = "StopCoachChat";
                                    raStopCoachChat.ActionParam = (contextParameters) =>
                                    {
                                        return ActionStopMonitor(contextParameters, mediaVoice, mediaChat);
                                    };
                                    raStopCoachChat.Validation = (contextParameters) =>
                                    {
                                        IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                        if (dictionary != null)
                                        {
                                            // Copy new parameters in source dictionary
                                            foreach (string key in dictionary.Keys)
                                            {
                                                contextDictionary[key] = dictionary[key];
                                            }

                                            // Validates the merged context under StopCoachChat.
                                            bool ret = Validation(contextDictionary, "StopCoachChat");
                                            if (ret)
                                            {
                                                // Update source
                                                UpdateContext(contextDictionary, dictionary);
                                                return true;
                                            }
                                        }
                                        return false;
                                    };
                                    list.Add(raStopCoachChat);

                                    // The manual monitor menu exists only when there is a current
                                    // voice call or chat to intrude on. Its own action and
                                    // validation do nothing, and the work is done by its submenu
                                    // items.
                                    if (canStopMonitoringVoiceInteraction || canStopMonitoringChatInt)
                                    {
                                        // Menu Manual Interaction Monitor
                                        RequestedAction raMonitorManual = new RequestedAction();
                                        // No TooltipId is set for this parent, unlike the start
                                        // and stop items.
                                        raMonitorManual.Type = "teamlead";
                                        raMonitorManual.NameId = "TeamLead.TeamLeadMenuAction.MenuItemMonitor";
                                        raMonitorManual.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemMonitor";
                                        // Order 1002 places it after the two start items and
                                        // before the coach menu at 1003.
                                        raMonitorManual.Order = 1002;
                                        raMonitorManual.Group = "ManualTeamLead";
                                        raMonitorManual.GroupOrder = 10;
                                        raMonitorManual.IsPossible = true;
                                        raMonitorManual.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                        // The parent and every manual submenu entry share the
                                        // action name ManualMonitor.
                                        raMonitorManual.RoutingBaseAction = "ManualMonitor";
                                        raMonitorManual.ActionParam = (contextParameters) =>
                                        {
                                            // always valid...
                                            return true;
                                        };
                                        raMonitorManual.Validation = (contextParameters) =>
                                        {
                                            // always valid...
                                            return true;
                                        };

                                        // The list is created before the parent is added. The
                                        // parent is added by reference, so entries appended to
                                        // SubActions below still appear under it.
                                        raMonitorManual.SubActions = new List<RequestedAction>();
                                        list.Add(raMonitorManual);

                                        // The submenu repeats "monitor next interactions" so that
                                        // it stays reachable when the parent item is hidden
                                        // because it is possible only as a default action.
                                        if (canAutoMonitorVoice || canAutoMonitorChat)
                                        {
                                            // Monitor - Next interactions
                                            RequestedAction raSubMonitorNext = new RequestedAction();
                                            // The label differs from the top-level item, and no
                                            // ImageId is set.
                                            raSubMonitorNext.Type = "teamlead";
                                            raSubMonitorNext.NameId = "TeamLead.TeamLeadMenuAction.MenuItemMonitor.NextInteractions";
                                            raSubMonitorNext.Order = 1000;
                                            raSubMonitorNext.Group = "StartTeamLead";
                                            raSubMonitorNext.GroupOrder = 10;
                                            // Fixed at true, because the enclosing check already
                                            // required one of the auto-monitor flags.
                                            raSubMonitorNext.IsPossible = true;
                                            raSubMonitorNext.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                            raSubMonitorNext.RoutingBaseAction = "MonitorAll";
                                            raSubMonitorNext.ActionParam = (contextParameters) =>
                                            {
                                                IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                dictionary["DestinationDN"] = destinationDN;
                                                dictionary["LocationDestinationDN"] = location;
                                                // Add throws when the key is present, so the
                                                // parameters reaching this action must not already
                                                // hold MonitorMode. The same holds for the media
                                                // keys added below.
                                                dictionary.Add("MonitorMode", SupervisionVisibility.Mute);

                                                if (canAutoMonitorVoice)
                                                    dictionary.Add("MediaVoiceParameter", mediaVoice);

                                                if (canAutoMonitorChat)
                                                    dictionary.Add("MediaChatParameter", mediaChat);

                                                return ActionMonitorAllInteractions(dictionary);
                                            };
                                            // Same merge-and-validate sequence as the top-level
                                            // monitor-next item.
                                            raSubMonitorNext.Validation = (contextParameters) =>
                                            {
                                                IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                if (dictionary != null)
                                                {
                                                    // Copy new parameters in source dictionary
                                                    foreach (string key in dictionary.Keys)
                                                    {
                                                        contextDictionary[key] = dictionary[key];
                                                    }

                                                    bool ret = Validation(contextDictionary, "MonitorAll");
                                                    if (ret)
                                                    {
                                                        // Update source
                                                        UpdateContext(contextDictionary, dictionary);
                                                        return true;
                                                    }
                                                }
                                                return false;
                                            };
                                            raMonitorManual.SubActions.Add(raSubMonitorNext);
                                        }

                                        if (canStopMonitoringVoiceInteraction)
                                        {
                                            // The single voice entry. The supervisor can intrude
                                            // on only the agent's one live call, found through
                                            // presence.
                                            RequestedAction raInt = new RequestedAction();
                                            raInt.Type = "teamlead";
                                            // Order 1004 places voice ahead of the chat entries,
                                            // which start at 1006.
                                            raInt.Order = 1004;
                                            raInt.Group = "ManualTeamLead";
                                            raInt.GroupOrder = 10;
                                            raInt.IsPossible = true;
                                            raInt.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                            raInt.RoutingBaseAction = "ManualMonitor";
                                            raInt.ActionParam = (contextParameters) =>
                                            {
                                                IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                dictionary["DestinationDN"] = destinationDN;
                                                dictionary["LocationDestinationDN"] = location;
                                                dictionary.Add("MonitorMode", SupervisionVisibility.Mute);
                                                // The voice media is passed unconditionally here,
                                                // since reaching this item requires a live voice
                                                // call that can be monitored.
                                                dictionary.Add("MediaVoiceParameter", mediaVoice);

                                                // Runs the current-voice intrusion chain with the
                                                // DN, location, mode and voice media set above.
                                                return ActionMonitorCurrentVoiceInteraction(dictionary);
                                            };
                                            // No validation: intrusion into the live call needs no
                                            // further parameters.
                                            raInt.Validation = (contextParameters) =>
                                            {
                                                // always valid...
                                                return true;
                                            };
                                            // The entry sets no NameId. The menu item object in
                                            // MyMenu stands in its place.
                                            raInt.MyMenu = new MonitorCurrentInteractionMenuItem("Voice");
                                            raMonitorManual.SubActions.Add(raInt);
                                        }

                                        if (canStopMonitoringChatInt)
                                        {
                                            // Each active chat gets its own submenu entry, ordered
                                            // 1006, 1007, and so on in dictionary enumeration
                                            // order. The coach menu starts at 1016, so its entries
                                            // sort after the monitor menu's.
                                            int i = 0;
                                            // For example, with two active chats the first key
                                            // gets Order 1006 and the second 1007, since i is
                                            // incremented after it is read.
                                            foreach (string key in dicOfActiveInteractions.Keys)
                                            {
                                                RequestedAction raInt = new RequestedAction();
                                                raInt.Type = "teamlead";
                                                raInt.Order = 1006 + i++;
                                                raInt.Group = "ManualTeamLead";
                                                raInt.GroupOrder = 10;
                                                raInt.IsPossible = true;
                                                raInt.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                                raInt.RoutingBaseAction = "ManualMonitor";

                                                // The chat is carried in the item's Parameters
                                                // instead of a captured variable. The action reads
                                                // it back from the context it receives, and without
                                                // that key it does nothing and returns false.
                                                raInt.Parameters = new Dictionary<string, object>();
                                                // The value comes from the same dictionary lookup as
                                                // the MyMenu item below, so the entry and its action
                                                // refer to one chat.
                                                raInt.Parameters.Add("MonitoredInteraction", dicOfActiveInteractions[key]);

                                                raInt.ActionParam = (contextParameters) =>
                                                {
                                                    IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                    if (dictionary != null && dictionary.ContainsKey("MonitoredInteraction"))
                                                    {
                                                        // A value of another type gives null through as, and
                                                        // the action returns false without calling the
                                                        // chain.
                                                        IMonitoredInteraction monitoredInteraction = dictionary["MonitoredInteraction"]
                                                            as IMonitoredInteraction;
                                                        if (monitoredInteraction != null)
                                                        {
                                                            // agentEmployeeID is captured from the enclosing
                                                            // call. The interaction id comes from the chosen
                                                            // chat.
                                                            dictionary["AgentEmployeeId"] = agentEmployeeID;
                                                            // The chain receives the selected agent and the
                                                            // chat's interaction id, so it intrudes on that chat
                                                            // alone.
                                                            dictionary["InteractionId"] = monitoredInteraction.InteractionId;
                                                            dictionary.Add("MonitorMode", SupervisionVisibility.Mute);
                                                            // mediaChat is non-null here, because the
                                                            // active-chat dictionary is fetched only when the
                                                            // supervisor has chat media.
                                                            dictionary.Add("MediaChatParameter", mediaChat);

                                                            // Returns the helper's result, which is true here
                                                            // because the dictionary already holds several keys.
                                                            return ActionMonitorCurrentChatInteraction(dictionary);
                                                        }

                                                    }
                                                    return false;
                                                };

                                                raInt.Validation = (contextParameters) =>
                                                {
                                                    // Nothing to do (particular case for monitoring a selected interaction in the possible submenu)
                                                    return true;
                                                };

                                                // Built from the monitored interaction and the
                                                // container, and used as this entry's menu item.
                                                raInt.MyMenu = new MonitorCurrentInteractionMenuItem(dicOfActiveInteractions[key], container);
                                                raMonitorManual.SubActions.Add(raInt);
                                            }
                                        }
                                    }

                                    // Coach counterpart of the manual monitor menu, gated by the
                                    // coach-current flags.
                                    if (canStopCoachingVoiceInteraction || canStopCoachingChatInt)
                                    {
                                        // Menu Manual Interaction Coach
                                        RequestedAction raCoachManual = new RequestedAction();
                                        // Coach version of the manual menu, with the same group
                                        // and the next Order, 1003.
                                        raCoachManual.Type = "teamlead";
                                        raCoachManual.NameId = "TeamLead.TeamLeadMenuAction.MenuItemCoach";
                                        raCoachManual.ImageId = "TeamLead.TeamLeadMenuAction.MenuItemCoach";
                                        raCoachManual.Order = 1003;
                                        raCoachManual.Group = "ManualTeamLead";
                                        raCoachManual.GroupOrder = 10;
                                        raCoachManual.IsPossible = true;
                                        raCoachManual.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                        // Shares ManualMonitor with the monitor menu. The Coach
                                        // mode set in each submenu action is what differs.
                                        raCoachManual.RoutingBaseAction = "ManualMonitor";
                                        raCoachManual.ActionParam = (contextParameters) =>
                                        {
                                            // always valid...
                                            return true;
                                        };
                                        raCoachManual.Validation = (contextParameters) =>
                                        {
                                            // always valid...
                                            return true;
                                        };

                                        // Created before the parent is added, as with the monitor
                                        // menu, so the entries appended below appear under it.
                                        raCoachManual.SubActions = new List<RequestedAction>();
                                        list.Add(raCoachManual);

                                        if (canAutoCoachChat || canAutoCoachVoice)
                                        {
                                            // Coach - Next Interactions
                                            RequestedAction raSubCoachNext = new RequestedAction();
                                            raSubCoachNext.Type = "teamlead";
                                            // This reuses the "monitor next" label while running
                                            // CoachAll in Coach mode.
                                            raSubCoachNext.NameId = "TeamLead.TeamLeadMenuAction.MenuItemMonitor.NextInteractions";
                                            // Order 1001 matches the top-level coach-next item.
                                            raSubCoachNext.Order = 1001;
                                            raSubCoachNext.Group = "StartTeamLead";
                                            raSubCoachNext.GroupOrder = 10;
                                            raSubCoachNext.IsPossible = true;
                                            raSubCoachNext.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                            // Coach mode runs through the same TeamLeadMonitorAll
                                            // chain as monitoring.
                                            raSubCoachNext.RoutingBaseAction = "CoachAll";
                                            raSubCoachNext.ActionParam = (contextParameters) =>
                                            {
                                                IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                dictionary["DestinationDN"] = destinationDN;
                                                dictionary["LocationDestinationDN"] = location;
                                                dictionary.Add("MonitorMode", SupervisionVisibility.Coach);

                                                if (canAutoCoachVoice)
                                                    dictionary.Add("MediaVoiceParameter", mediaVoice);

                                                if (canAutoCoachChat)
                                                    dictionary.Add("MediaChatParameter", mediaChat);

                                                return ActionMonitorAllInteractions(dictionary);
                                            };
                                            // Merges and validates under CoachAll, as the
                                            // top-level coach-next item does.
                                            raSubCoachNext.Validation = (contextParameters) =>
                                            {
                                                IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                if (dictionary != null)
                                                {
                                                    // Copy new parameters in source dictionary
                                                    foreach (string key in dictionary.Keys)
                                                    {
                                                        contextDictionary[key] = dictionary[key];
                                                    }

                                                    bool ret = Validation(contextDictionary, "CoachAll");
                                                    if (ret)
                                                    {
                                                        // Update source
                                                        UpdateContext(contextDictionary, dictionary);
                                                        return true;
                                                    }
                                                }
                                                return false;
                                            };
                                            raCoachManual.SubActions.Add(raSubCoachNext);
                                        }

                                        if (canStopCoachingVoiceInteraction)
                                        {
                                            // Order 1005 follows the monitor voice entry at 1004.
                                            RequestedAction raInt = new RequestedAction();
                                            raInt.Type = "teamlead";
                                            raInt.Order = 1005;
                                            raInt.Group = "ManualTeamLead";
                                            raInt.GroupOrder = 10;
                                            raInt.IsPossible = true;
                                            raInt.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                            raInt.RoutingBaseAction = "ManualMonitor";
                                            raInt.ActionParam = (contextParameters) =>
                                            {
                                                IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                dictionary["DestinationDN"] = destinationDN;
                                                dictionary["LocationDestinationDN"] = location;
                                                // Same intrusion chain as the monitor voice entry,
                                                // in Coach mode.
                                                dictionary.Add("MonitorMode", SupervisionVisibility.Coach);
                                                // Voice media is added without condition, as in the
                                                // monitor voice entry.
                                                dictionary.Add("MediaVoiceParameter", mediaVoice);

                                                return ActionMonitorCurrentVoiceInteraction(dictionary);
                                            };
                                            raInt.Validation = (contextParameters) =>
                                            {
                                                // always valid...
                                                return true;
                                            };
                                            raInt.MyMenu = new MonitorCurrentInteractionMenuItem("Voice");
                                            raCoachManual.SubActions.Add(raInt);
                                        }

                                        if (canStopCoachingChatInt)
                                        {
                                            // The counter restarts for the coach menu, so its
                                            // entries count up from their own base.
                                            int i = 0;
                                            foreach (string key in dicOfActiveInteractions.Keys)
                                            {
                                                RequestedAction raInt = new RequestedAction();
                                                raInt.Type = "teamlead";
                                                // Coach chat entries are numbered from 1016 so they
                                                // never collide with the monitor entries' 1006 base,
                                                // as long as there are fewer than ten active chats.
                                                raInt.Order = 1016 + i++;
                                                raInt.Group = "ManualTeamLead";
                                                raInt.GroupOrder = 10;
                                                raInt.IsPossible = true;
                                                raInt.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                                raInt.RoutingBaseAction = "ManualMonitor";

                                                raInt.Parameters = new Dictionary<string, object>();
                                                // Each coach entry carries its own chat, as the
                                                // monitor entries do.
                                                raInt.Parameters.Add("MonitoredInteraction", dicOfActiveInteractions[key]);

                                                raInt.ActionParam = (contextParameters) =>
                                                {
                                                    IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
                                                    if (dictionary != null && dictionary.ContainsKey("MonitoredInteraction"))
                                                    {
                                                        IMonitoredInteraction monitoredInteraction = dictionary["MonitoredInteraction"]
                                                            as IMonitoredInteraction;
                                                        if (monitoredInteraction != null)
                                                        {
                                                            // The same agent id and chat id as a monitor entry,
                                                            // with the mode changed to Coach.
                                                            dictionary["AgentEmployeeId"] = agentEmployeeID;
                                                            dictionary["InteractionId"] = monitoredInteraction.InteractionId;
                                                            dictionary.Add("MonitorMode", SupervisionVisibility.Coach);
                                                            // mediaChat is non-null here for the same reason as
                                                            // in the monitor chat entries.
                                                            dictionary.Add("MediaChatParameter", mediaChat);

                                                            return ActionMonitorCurrentChatInteraction(dictionary);
                                                        }

                                                    }
                                                    return false;
                                                };

                                                raInt.Validation = (contextParameters) =>
                                                {
                                                    // Nothing to do (particular case for monitoring a selected interaction in the possible submenu)
                                                    return true;
                                                };

                                                // Each coach entry gets its own menu item built from
                                                // its chat.
                                                raInt.MyMenu = new MonitorCurrentInteractionMenuItem(dicOfActiveInteractions[key], container);
                                                raCoachManual.SubActions.Add(raInt);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Targets not listed above contribute nothing.
                    default:
                        break;
                }
            }

            // The Interaction branch holds at most two start items, six stop items and two manual
            // menus with their submenus.
            return list;
        }

        /// <summary>
        /// Fills the ref outputs used to build the agent menu. The result is true when chat or
        /// voice monitoring is possible. destinationDN is reset on every call. A null id, the
        /// supervisor's own id, or an agent outside the team lead's list returns false before any
        /// media check, leaving the other outputs unchanged.
        /// </summary>
        private bool IsPossibleToMonitor(string employeeId, List<string> availableMediaForSelectedTarget, IMediaVoice mediaVoice, IMediaOpenMedia mediaChat, 
            ref bool canMonitorVoice, ref bool canMonitorChat, ref string destinationDN, ref string location, ref bool activeVoiceInteraction)
        {
            log.Debug("IsPossibleToMonitor");

            // Reset first, so no DN from an earlier value is reused, even on the early returns
            // below.
            destinationDN = "";

            if (employeeId == null)
            {
                return false;
            }

            // Check if the selected agent is not me
            if (agent.ConfPerson.EmployeeID == employeeId)
            {
                log.Debug("Can't monitor me");
                return false;
            }

            // Check if the agent is inside the list of monitored agent for the selected teamlead
            log.DebugFormat("Check if the agent {0} is part of the list of agents that could be monitored by this TeamLead", employeeId);
            // The service decides the team membership. Agents outside it get no start actions.
            if (!teamLeadService.IsItPossibleToMonitor(employeeId))
            {
                log.Debug("This agent is not part of the list of agents that could be monitored by this TeamLead");
                return false;
            }
            log.Debug("This agent belongs to the list of agents that could be monitored by this TeamLead");

            bool canNotMonitorVoice = false;
            // Resolved by name on each call. The monitored list reflects the current supervision
            // state.
            ITeamLeadConfig config = container.Resolve<ITeamLeadConfig>("TeamLeadConfig");
            var list = config.GetListObjectMonitored();
            // Order matters. An auto entry for this agent returns false at once, even if an
            // earlier entry had already set canNotMonitorVoice. For example, with entries [E2
            // voice, E1 auto], checking E1 sets the flag on E2 and then returns at E1.
            foreach (ITeamLeadObject dto in list)
            {
                // Auto-monitoring is already set up for this agent, so the "next interactions"
                // start actions are refused. The stop actions cover this agent instead.
                if (employeeId == dto.Name && dto.IsAutoMonitor)
                {
                    return false;
                }
                // Any monitored entry with voice enabled, for any agent, blocks starting voice
                // monitoring here. A team lead can follow only one agent in voice at a time.
                if (dto.IsMonitoredVoice != false)
                {
                    log.Debug("The teamlead is already monitoring an agent in voice. It's not possible to monitor several agents in voice.");
                    canNotMonitorVoice = true;
                }
            }

            CfgPerson agentEntity = null;
            location = "";
            if (availableMediaForSelectedTarget != null)
            {
                if (mediaVoice != null)
                {
                    // Any one of the four voice options allows the voice check. With all four off,
                    // canMonitorVoice keeps the value passed in.
                    if (TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoMonitorVoice"] ||
                        TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canMonitorCurrentVoice"] ||
                        TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoCoachVoice"] ||
                        TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachCurrentVoice"])
                    {
                        // The agent's call number is resolved only when voice is not already taken
                        // by another monitored agent and the target lists "voice" among its media.
                        // GetAgentCallNumber also fills destinationDN and location.
                        if (!canNotMonitorVoice && availableMediaForSelectedTarget.Contains("voice"))
                        {
                            IRoutingBasedVoice rbGlobal = container.Resolve<IRoutingBasedVoice>();
                            // The boolean from GetAgentCallNumber becomes canMonitorVoice. Its out
                            // parameters overwrite destinationDN and location with the agent's
                            // number and site for "voice".
                            canMonitorVoice = rbGlobal.GetAgentCallNumber(out destinationDN, out location, out agentEntity, mediaVoice, null, employeeId, null, "voice", null);
                        }
                    }
                }

                // Chat monitoring depends only on the target listing "chat" among its media. It is
                // checked again below against the agent's live presence.
                if (mediaChat != null)
                {
                    if (TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoMonitorChat"] ||
                        TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canMonitorCurrentChat"])
                    {
                        // Set from whether "chat" is listed, when either monitor-chat option is
                        // on.
                        canMonitorChat = availableMediaForSelectedTarget.Contains("chat");
                    }

                    if (TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canAutoCoachChat"] ||
                        TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachCurrentChat"])
                    {
                        // Repeats the same test for the coach options, so the result still equals
                        // whether "chat" is listed. With all four chat options off, canMonitorChat
                        // keeps the value passed in.
                        canMonitorChat = availableMediaForSelectedTarget.Contains("chat");
                    }
                }
            }

            // Presence is queried only when some medium passed the configuration checks, which
            // avoids a server call for agents who cannot be monitored. It is also skipped when
            // availableMediaForSelectedTarget is null, because both flags then stay false.
            if (canMonitorChat || canMonitorVoice)
            {
                // One presence query per call, using the working tenant credentials.
                IMonitorAgentStatus status = presenceService.GetAgentStatus(employeeId, configurationService.WorkingTenantName, configurationService.WorkingTenantPassword);
                // A null status or status map leaves both flags as configuration set them and
                // leaves activeVoiceInteraction unchanged.
                if (status != null && status.MediaStatuses != null)
                {
                    if ( canMonitorChat )
                    {
                        // The agent must currently report a chat media status. Being configured
                        // for chat is not enough.
                        canMonitorChat = status.MediaStatuses.ContainsKey("chat");
                    }

                    if (canMonitorVoice && !string.IsNullOrEmpty(destinationDN) && !string.IsNullOrEmpty(location))
                    {
                        // The presence service keys voice media statuses as "DN@location". For
                        // example, DN "5001" at location "SiteA" is looked up as "5001@SiteA".
                        // Without both parts this lookup is skipped and activeVoiceInteraction
                        // keeps its incoming value.
                        string key = destinationDN + "@" + location;
                        if (status.MediaStatuses.ContainsKey(key))
                        {
                            IMonitorMediaStatus vsMedia = status.MediaStatuses[key];
                            // Active, Dialing, Held and PendingConference count as a live voice
                            // call. Only a live call enables the manual "monitor/coach current
                            // voice" entries further down.
                            activeVoiceInteraction = (vsMedia.Status == MediaStatus.Active) || (vsMedia.Status == MediaStatus.Dialing) ||
                                (vsMedia.Status == MediaStatus.Held) || (vsMedia.Status == MediaStatus.PendingConference);
                        }
                    }
                }
            }

            // True when either medium survived the configuration and presence checks.
            return (canMonitorChat || canMonitorVoice );
        }

        /// <summary>
        /// Returns true when the supervisor holds no monitored voice interaction in any of the five
        /// listed states. The manual voice entries are then offered only when this holds.
        /// </summary>
        private bool NotEngagedInLiveMonitoringVoice()
        {
            // Resolved on each call so that the current cases are scanned.
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            // With no manager or no cases, there is no monitored call to block on, and the method
            // returns true.
            if (interactionManager != null && interactionManager.Cases != null && interactionManager.Cases.Count > 0)
            {
                foreach (ICase cases in interactionManager.Cases)
                {
                    if (cases.Interactions != null && cases.Interactions.Count > 0)
                    {
                        foreach (IInteraction interaction in cases.Interactions)
                        {
                            IInteractionVoice vInteraction = interaction as IInteractionVoice;
                            // Only voice interactions monitored by the supervisor count. Other
                            // agents' calls and chats are ignored.
                            if (vInteraction != null && vInteraction.IsMonitoredByMe)
                            {
                                // TeamLead can only participate to one monitoring voice interaction
                                log.Debug("Supervisor already engaged in the monitoring of a voice interaction - State of this voice interaction is " + vInteraction.State);
                                // This is a voice interaction the supervisor monitors. If it is in
                                // one of these states (connected, conferencing, active, held,
                                // conference pending), the method returns false. Once one such
                                // interaction is found, the remaining interactions are not
                                // checked.
                                if ((vInteraction.State == InteractionStateType.Connected)||
                                    (vInteraction.State == InteractionStateType.PartyConferencing)||
                                    (vInteraction.State == InteractionStateType.PartyActive)||
                                    (vInteraction.State == InteractionStateType.Held)||
                                    (vInteraction.State == InteractionStateType.ConferencePending))
                                {
                                    // If one interaction managed by the teamLead has not been released - return false
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // Reached when no monitored voice interaction was in a blocking state. States outside
            // the five listed do not block.
            return true;
        }

        /// <summary>
        /// Runs the "next interactions" chain. An empty or null dictionary returns false without
        /// running it. The chain is resolved by name and run without a null check, so it must be
        /// registered.
        /// </summary>
        private bool ActionMonitorAllInteractions(IDictionary<string, object> dictionary)
        {
            // The delegates above always add DestinationDN, location and mode before calling, so
            // the size check passes for them.
            if (dictionary != null && dictionary.Count >= 1)
            {
                // Resolved from the container here, while the coach delegates use the injected
                // field.
                ICommandManager commandManager = container.Resolve<ICommandManager>();
                commandManager.GetChainOfCommandByName("TeamLeadMonitorAll").Execute(dictionary);
                // Returns true once Execute returns. The chain's outcome is not inspected.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Intrudes into one chosen chat. Same preconditions as ActionMonitorAllInteractions.
        /// </summary>
        private bool ActionMonitorCurrentChatInteraction(IDictionary<string, object> dictionary)
        {
            // The chat entries call this only after adding the agent id, interaction id, mode and
            // chat media.
            if (dictionary != null && dictionary.Count >= 1)
            {
                ICommandManager commandManager = container.Resolve<ICommandManager>();
                // Runs the chain by name, with no null check, just as ActionMonitorAllInteractions
                // does.
                commandManager.GetChainOfCommandByName("TeamLeadIntrudeCurrentChat").Execute(dictionary);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Intrudes into the agent's live voice call. Same preconditions as
        /// ActionMonitorAllInteractions.
        /// </summary>
        private bool ActionMonitorCurrentVoiceInteraction(IDictionary<string, object> dictionary)
        {
            // The voice entries call this after adding DN, location, mode and voice media.
            if (dictionary != null && dictionary.Count >= 1)
            {
                ICommandManager commandManager = container.Resolve<ICommandManager>();
                commandManager.GetChainOfCommandByName("TeamLeadIntrudeCurrentVoice").Execute(dictionary);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds both media, null or not, and runs the shared stop chain. The chain works out what
        /// to stop from the rest of the context.
        /// </summary>
        private bool ActionStopMonitor(object contextParameters, IMediaVoice mediaVoice, IMediaOpenMedia mediaChat)
        {
            // Unlike the other helpers, this checks only for a non-null dictionary, since it adds
            // the media keys itself.
            IDictionary<string, object> dictionary = contextParameters as IDictionary<string, object>;
            if (dictionary != null)
            {
                // Add throws when either media key is already present, so the parameters must not
                // carry MediaVoiceParameter or MediaChatParameter.
                dictionary.Add("MediaVoiceParameter", mediaVoice);
                dictionary.Add("MediaChatParameter", mediaChat);

                ICommandManager commandManager = container.Resolve<ICommandManager>();
                // Returns true after the chain runs. The chain uses RoutingBaseAction data from
                // the context to pick what to stop.
                commandManager.GetChainOfCommandByName("TeamLeadStopMonitor").Execute(dictionary);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends only the chat interaction to the coach chain, in a fresh dictionary. Nothing
        /// happens if no coachable chat was stored or the chain is not registered.
        /// </summary>
        private void CoachChat(IDictionary<string, object> contextDictionary)
        {
            // Reads the chat stored in the context copy by the bundle loop. That loop stores the
            // last coachable chat.
            IInteractionChat interChat = contextDictionary.TryGetValue("MediaChatParameter") as IInteractionChat;
            
            IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

            if (interChat != null)
            {
                IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("TeamLeadSetSupervisorCoachChat");
                if (chainOfCommand != null)
                {
                    // A fresh dictionary, so Bundle, BundleParty and Case from the context copy do
                    // not reach the coach-chat chain.
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary["MediaChatParameter"] = interChat;
                    chainOfCommand.Execute(dictionary);
                }
            }
        }

        /// <summary>
        /// No case data is added to the history when an interaction is created.
        /// </summary>
        public override void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData)
        {
        }

        /// <summary>
        /// No case data is added to the history when an interaction is updated.
        /// </summary>
        public override void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
        }

        /// <summary>
        /// Routes only the team-lead action type to this extension.
        /// </summary>
        public IList<string> SupportedMedia
        {
            // A new one-element list is built on every read, so a caller that changes it does not
            // affect later reads.
            get { return new List<string>(new string[] { TeamLeadConstants.ActionType }); }
        }

        #endregion

        /// <summary>
        /// No close command is supplied.
        /// </summary>
        public string CloseInteractionCommand
        {
            get { return ""; }
        }

        /// <summary>
        /// No command is supplied to test whether closing is allowed.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
            get { return ""; }
        }
    }
}
