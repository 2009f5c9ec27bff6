/*
 * Supplies the voice-specific behavior for interactions. It decides when a voice toolbar may
 * exist, places and removes that toolbar, chooses image keys and icons, turns server state and
 * party lists into a localized state label, and builds the voice menu and dialer actions.
 * RequestActions copies the caller's context once, and the delegates it creates share that copy;
 * for most dialer targets the Validation delegate merges the dialer's parameters into it before
 * Action routes the call. The routing helpers hand a parameter dictionary to the routing manager
 * and run any command it returns. Two case-data methods create hidden rows and refresh them on
 * each server event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Party = Torravan.Desktop.Modules.Voice.Model.Interactions.Party;
using Visibility = System.Windows.Visibility;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView
{
    /// <summary>
    /// Voice implementation of the interaction control, tooltip and visual-state extension points.
    /// Every public entry point acts only when the interaction is voice, by Type string or by
    /// IInteractionVoice, and otherwise returns false, null or does nothing, so other media
    /// extensions can answer instead.
    /// </summary>
    internal class InteractionVoiceControlExtension : InteractionControlExtension, IInteractionControlExtension, IVisualStateExtension
    {
        /// <summary>
        /// Default Order for voice actions. Primary customer numbers use 9 to come first, and the
        /// follow-up items use 11, 12 and 13. A make-call item therefore sits ahead of transfer,
        /// conference, disconnect or reconnect in the same menu.
        /// </summary>
        private const int OrderActionVoice = 10;
        private readonly ICommandManager commandManager;
        private readonly IViewManager viewManager;
        private IChainOfCommand isItPossibleToMonitor;
        /// <summary>
        /// Runs the party evaluation of EvalutePartyThread through a delegate instead of inline.
        /// The constructor creates one publisher per extension instance, and it serves every case
        /// data update that instance handles.
        /// </summary>
        private AsyncDelegatePublisher asyncDelegatePublisher;
        /// <summary>
        /// Child logger named after this class. It records failures of the bundle toolbar path and
        /// of tooltip creation; both are caught and turned into a false return.
        /// </summary>
        private ILogger log;
        /// <summary>
        /// Sticky flag for the monitored-call origin row. It starts false and is only ever set
        /// inside InteractionUpdateCaseDataHistoric. No shown code clears it, so it covers every
        /// interaction this instance updates.
        /// </summary>
        private bool areBothPartiesIdentified;
        /// <summary>
        /// Counterpart of areBothPartiesIdentified for external calls. It turns true the first time
        /// an update carries a non-empty DNIS, and like that flag it belongs to the instance, not
        /// to one interaction.
        /// </summary>
        private bool isSinglePartyIdentified;

        /// <summary>
        /// The Unity container goes to the base class and is reached later as this.container. The
        /// agent, the interaction manager, the routing manager and the media lists are resolved
        /// from it at each call rather than stored, so they reflect the state at the moment an
        /// action is built or run.
        /// </summary>
        public InteractionVoiceControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, ILogger log)
            : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.log = log.CreateChildLogger("InteractionVoiceControlExtension");
            // Created here, so EvalutePartyThread can hand work to it without checking for null.
            this.asyncDelegatePublisher = new AsyncDelegatePublisher();
        }

        /// <summary>
        /// A voice control can be created for a child interaction that is not idle, or for any
        /// interaction that is neither pending nor idle.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            // For example, a non-child call that is pending and not idle gives false || false, so
            // no control is created yet; the same call marked as a child gives true. An idle call
            // gives false in both terms. Only the exact Type string InteractionVoice passes; any
            // other media drops to the final false.
            if (interaction.Type == "InteractionVoice")
            {
                // A pending child interaction still qualifies, because the pending check applies
                // only to non-child interactions.
                return (interaction.IsChildInteraction && !interaction.IsIdle) || (!interaction.IsPending && !interaction.IsIdle);
            }
            return false;
        }

        /// <summary>
        /// Tries the bundle view host first, then the interaction bar host. Returns true once a
        /// toolbar view is placed. A failure in the bundle path falls through to the interaction
        /// bar path.
        /// </summary>
        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionVoice")
            {
                // Both possible hosts are read from this one context dictionary by key: BundleView
                // first, then InteractionBarInteractionView. The caller picks the host by the key
                // it supplies.
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;

                IBundleView bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    try
                    {
                        // The bundle context is copied, so adding the interaction does not change
                        // the bundle view's own dictionary.
                        var hostContext = new Dictionary<string, object>(bundleView.Context as IDictionary<string, object>);
                        if (hostContext != null)
                        {
                            // The toolbar view receives the interaction it controls through the
                            // Interaction key of its own context.
                            hostContext["Interaction"] = interaction;
                        }

                        // The view is registered in BundleToolbarContainerRegion under the bare
                        // InteractionId. RemoveInteractionControl removes it with the same region
                        // name and id, so a change to either here needs the same change there.
                        object view = this.viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionVoiceToolbarView", interaction.InteractionId, hostContext).View;
                        ((IDictionary<string, object>)interaction.UserData)["InteractionView"] = view;
                        // The view was stored under InteractionView in the interaction's user data
                        // on the line before, so a handler of this event that reads that entry
                        // already finds the new view. The event also carries the bundle view and
                        // the host context used to build the toolbar.
                        this.OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, null, view, bundleView, hostContext));

                        // Returning here keeps the interaction bar path from creating a second
                        // toolbar for the same interaction.
                        return true;
                    }
                    catch (Exception exception)
                    {
                        // The exception is logged, not rethrown. Control goes on to the
                        // interaction bar check below, so a context that also holds
                        // InteractionBarInteractionView can still get a toolbar.
                        this.log.Error(string.Format("AddInteraction , BundleView {0}, Exception", bundleView), exception);
                    }
                }

                // Fallback host. Unlike the bundle path, it passes a copy of the caller's whole
                // context. It does not add the Interaction key, does not store the view in user
                // data and raises no created event.
                IView interactionView = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                if (interactionView != null)
                {
                    try
                    {
                        // Uses the same region and view name as the bundle path, so removal can
                        // address both hosts the same way.
                        object controlInfo = this.viewManager.InstantiateDynamicViewInRegion(interactionView, "BundleToolbarContainerRegion", "InteractionVoiceToolbarView", interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>)).View;
                        return true;
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine("AddInteraction, InteractionBarBundleView " + interactionView + ", Exception", exception);
                    }
                }
            }

            // False covers a non-voice interaction, a context with neither host key, and the case
            // where every host present threw.
            return false;
        }

        /// <summary>
        /// Removal mirrors creation. Only one host is tried, and the bundle view wins whenever it
        /// is present in the context.
        /// </summary>
        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionVoice")
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;

                // The bundle view is checked first, as in CreateInteractionControl.
                IBundleView bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    // Removes the toolbar that creation registered under InteractionId in this
                    // region.
                    this.viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                }
                else
                {
                    // Consulted only when the context has no bundle view. With neither key, the
                    // call does nothing.
                    IView interactionView = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                    if (interactionView != null)
                    {
                        this.viewManager.RemoveViewInRegion(interactionView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    }
                }
            }
        }

        /// <summary>
        /// Places the mouse-over detail view for a voice interaction in a region the caller names.
        /// The host view comes from the View key and the region name from the Region key. Both must
        /// be present and the region name non-empty; otherwise the method returns false without
        /// trying.
        /// </summary>
        public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionVoice")
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;

                try
                {
                    IView Userview = contextDictionary.TryGetValue("View") as IView;
                    string regionName = contextDictionary.TryGetValue("Region") as string;
                    if (Userview != null && !string.IsNullOrEmpty(regionName))
                    {
                        // The view id is prefixed with the view name, so it does not clash with
                        // the toolbar view registered under the bare interaction id in the same
                        // host.
                        var view = this.viewManager.InstantiateDynamicViewInRegion(Userview, regionName, "InteractionVoiceMouseOverDetailView", "InteractionVoiceMouseOverDetailView" + interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>)).View;

                        return true;
                    }
                }
                catch (Exception exception)
                {
                    // Failures are logged with the interaction id and end in false, so the caller
                    // can treat the tooltip as unavailable.
                    this.log.Error("CreateInteractionToolTipViewInRegion, InteractionVoice " + interaction.InteractionId + ", Exception", exception);
                }
            }
            return false;
        }

        /// <summary>
        /// Dialing, which is treated as preview, gets the preview image. Every other voice state
        /// gets the generic voice image, the same as GetImageDefinitionKey.
        /// </summary>
        public override string GetImageRecordedDefinitionKey(IInteraction interaction)
        {
            // This test uses the IInteractionVoice interface, not the Type string used by the
            // control methods, so any object that implements the interface is handled here.
            if (interaction is IInteractionVoice)
            {
                if (InteractionStateType.Dialing.Equals(interaction.State))
                {
                    return "Common.Images.Interaction.Voice.Preview";
                }
                else
                {
                    return "Common.Images.Media.Voice";
                }
            }
            return null;

        }
        
        /// <summary>
        /// Image key for the voice media itself. Dialing maps to the preview image and every other
        /// state to the generic voice image. Non-voice interactions get null so another extension
        /// can answer. GetVisualStateImageDefinitionKey falls back to this method.
        /// </summary>
        public override string GetImageDefinitionKey(IInteraction interaction)
        {
            if (interaction is IInteractionVoice)
            {
                if (InteractionStateType.Dialing.Equals(interaction.State))
                {
                    return "Common.Images.Interaction.Voice.Preview";
                }
                else
                {
                    return "Common.Images.Media.Voice";
                }
            }
            return null;

        }

        /// <summary>
        /// The visual state overrides the image only for Suspended, Conference, Held and Idle. Any
        /// other or empty state falls back to the state-based key.
        /// </summary>
        public string GetVisualStateImageDefinitionKey(IInteraction interaction)
        {
            if (interaction is IInteractionVoice)
            {
                // For example, VisualState Held gives the Hold key and Idle gives the Ended key.
                // Any other visual state goes to GetImageDefinitionKey, which gives the preview
                // key only while the state is Dialing. The comparisons are exact and
                // case-sensitive, so held in lower case also falls through.
                if (!string.IsNullOrEmpty(interaction.VisualState))
                {
                    if (interaction.VisualState == "Suspended")
                    {
                        return "Common.Images.Media.Voice.Conference.Suspended";
                    }
                    if (interaction.VisualState == "Conference")
                    {
                        return "Common.Images.Media.Voice.Conference";
                    }
                    if (interaction.VisualState == "Held")
                    {
                        return "Common.Images.Media.Voice.Hold";
                    }
                    if (interaction.VisualState == "Idle")
                    {
                        return "Common.Images.Media.Voice.Ended";
                    }
                }
                return GetImageDefinitionKey(interaction);
            }

            return null;
        }

        /// <summary>
        /// Dialing always uses the preview URL image. Otherwise ImageEnum selects the .ico resource
        /// through BitmapFrame, and any other source selects the URL image.
        /// </summary>
        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            if (interaction is IInteractionVoice)
            {
                // A new BitmapImage is built on every call; no image is cached between calls.
                var imageSource = new BitmapImage();

                if (InteractionStateType.Dialing.Equals(interaction.State))
                {
                    // BitmapImage reads UriSource when EndInit runs, so the URI has to be set
                    // between BeginInit and EndInit.
                    imageSource.BeginInit();
                    // The path comes from the ImageUrl attribute of the translated resource entry,
                    // so a language dictionary can point to a different file. RelativeOrAbsolute
                    // accepts either kind of path.
                    imageSource.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Interaction.Voice.Preview", "ImageUrl"), UriKind.RelativeOrAbsolute);
                    imageSource.EndInit();
                    return imageSource;
                }
                else
                {
                    // Only the Ico value of source takes the BitmapFrame path below. Every other
                    // value, whatever its name, gives the URL image.
                    if (!source.Equals(InteractionMediaIconSource.Ico))
                    {
                        imageSource.BeginInit();
                        imageSource.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Voice", "ImageUrl"), UriKind.RelativeOrAbsolute);
                        imageSource.EndInit();
                        return imageSource;
                    }
                    else
                    {
                        // BitmapFrame.Create loads the file named by the Ico attribute of the same
                        // resource entry, so the icon and the URL image can be different files.
                        return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Voice", "Ico"), UriKind.RelativeOrAbsolute));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetInteractionMediaIcon, there is no voice test here. Any interaction passed in
        /// receives the silent monitoring image, and the Dialing state makes no difference.
        /// </summary>
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            var imageSource = new BitmapImage();

            imageSource.BeginInit();
            imageSource.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Voice.SilentMonitoring", "ImageUrl"), UriKind.RelativeOrAbsolute);
            imageSource.EndInit();
            return imageSource;
        }

        /// <summary>
        /// A fixed key, whatever the interaction or its state.
        /// </summary>
        public override string GetInteractionSilentMonitoringMediaIconDefinitionKey(IInteraction interaction)
        {
            return "Common.Images.Media.Voice.SilentMonitoring";
        }

        /// <summary>
        /// A fixed key for the recorded variant of the silent monitoring image, whatever the
        /// interaction.
        /// </summary>
        public override string GetInteractionSilentMonitoringMediaIconRecordedDefinitionKey(IInteraction interaction)
        {
            return "Common.Images.Media.Voice.SilentMonitoring.Recording";
        }

        /// <summary>
        /// Drawing icon for the voice media, loaded through Utils.GetIcon from the Ico attribute
        /// that GetInteractionMediaIcon also uses. Unlike that method, the Dialing state does not
        /// switch to the preview image here.
        /// </summary>
        public System.Drawing.Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            if (interaction is IInteractionVoice)
            {
                return Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Voice", "Ico"), UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        /// <summary>
        /// Maps the server state to a label key. It then adjusts the key for monitoring or
        /// coaching, and lastly for a suspended party. The order matters: each later step can
        /// overwrite the earlier key.
        /// </summary>
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            // Every branch of the switch below assigns key, default included, so the empty start
            // value never reaches the translation.
            string key = string.Empty;
            bool isTerminated = false;

            // The state is read once and kept, so the Completed check near the end uses the same
            // value as the switch.
            var entrepriseInteractionState = interaction.State;

            // For example, Offered and Ringing both give Presented, and Alerting and Invited give
            // HeldPresented. Dialing has no case of its own, so it falls to default and gives
            // Unknown unless a later step replaces it.
            switch (entrepriseInteractionState)
            {
                case InteractionStateType.Connected:
                    {
                        key = "State.Interaction.Connected";
                    }
                    break;
                case InteractionStateType.Offered:
                case InteractionStateType.Ringing:
                    {
                        key = "State.Interaction.Presented";
                    }
                    break;
                case InteractionStateType.Alerting:
                case InteractionStateType.Invited:
                    {
                        key = "State.Interaction.HeldPresented";
                    }
                    break;
                case InteractionStateType.Held:
                    {
                        key = "State.Interaction.Held";
                    }
                    break;
                case InteractionStateType.Completed:
                    {
                        // Terminated states skip the coaching and monitoring adjustments below, so
                        // an ended call never shows as coached.
                        isTerminated = true;
                        key = "State.Interaction.Ended";
                    }
                    break;
                // Abandonned is marked terminated like Completed and Dropped, which blocks the
                // monitoring adjustments. Unlike Completed, it can still be overridden by the
                // suspended check below.
                case InteractionStateType.Abandonned:
                    {
                        isTerminated = true;
                        key = "State.Interaction.Abandonned";
                    }
                    break;
                case InteractionStateType.Redirected:
                    {
                        key = "State.Interaction.Redirected";
                    }
                    break;
                case InteractionStateType.Queued:
                    {
                        key = "State.Interaction.Queued";
                    }
                    break;
                case InteractionStateType.Dropped:
                    {
                        isTerminated = true;
                        key = "State.Interaction.Dropped";
                    }
                    break;
                case InteractionStateType.Busy:
                    {
                        key = "State.Interaction.Busy";
                    } break;
                case InteractionStateType.InvalidDestination:
                    {
                        key = "State.Interaction.InvalidDestination";
                    } break;
                // Any state not listed above lands here, Dialing among them.
                default:
                    {
                        key = "State.Interaction.Unknown";
                    }
                    break;
            }

            // Non-voice interactions keep the plain state key; only the suspended check below can
            // still change it.
            IInteractionVoice interactionVoice = interaction as IInteractionVoice;

            if (!isTerminated && interactionVoice != null)
            {
                // The two branches exclude each other: a supervisor monitoring this call takes the
                // first one, every other viewer the second. A monitoring mode other than Coaching
                // leaves the state key untouched.
                if (interactionVoice.IsMonitoredByMe)
                {
                    // A supervisor coaching the call sees "Connected", or "Coached" when the call
                    // has more parties than the agent, the customer and an optional record party.
                    if (interactionVoice.MonitoringMode == SupervisorMode.Coaching)
                    {
                        // Coaching replaces any non-terminated state key, so a Held or Queued call
                        // shows Connected to the coaching supervisor.
                        key = "State.Interaction.Connected";
                        // Without a bundle party, with a party that is not an agent, or when
                        // IsTeamLeadUseCase returns false, the label stays Connected.
                        if (bundleParty != null)
                        {
                            if (bundleParty.PartyType == InteractionPartyType.Agent && IsTeamLeadUseCase(bundleParty))
                            {
                                // Agent and Customer
                                int minimumParties = 2;

                                // If bundle has recordParties, up to three parties might be expected
                                if (interaction.EntrepriseInteractionCurrent != null && interaction.EntrepriseInteractionCurrent.Parties != null)
                                {
                                    // The loop does not stop at the record party. All parties are
                                    // scanned, but only the threshold change matters.
                                    foreach (var party in interaction.EntrepriseInteractionCurrent.Parties)
                                    {
                                        // The gcti::record party counts as an expected
                                        // participant. Its presence raises the threshold from 2 to
                                        // 3, so a recorded two-way call is not taken for a coached
                                        // one.
                                        if (party.Name == "gcti::record")
                                        {
                                            minimumParties = 3;
                                        }
                                    }

                                    // For example, agent, customer and supervisor make 3 parties,
                                    // which is more than 2, so the label is "Coached". With the
                                    // record party present, the call needs 4 parties.
                                    if (interaction.EntrepriseInteractionCurrent.Parties.Length > minimumParties)
                                    {
                                        key = "State.Interaction.Coached";
                                    }
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Only an agent bundle party can receive the Coaching label; any other party
                    // keeps the state key.
                    if (bundleParty != null && bundleParty.PartyType == InteractionPartyType.Agent)
                    {
                        bool isMonitored = false;

                        // Detects when Coach joins the conversation
                        if (interactionVoice.EntrepriseInteractionCurrent != null && interactionVoice.EntrepriseInteractionCurrent.Parties != null)
                        {
                            // Agent and Customer
                            int minimumParties = 2;
                            // The party whose name matches the bundle party is tested for silent
                            // visibility, and every party is tested for the record name. One pass
                            // therefore yields both the flag and the threshold.
                            foreach (var party in interactionVoice.EntrepriseInteractionCurrent.Parties)
                            {
                                // The agent's own party is treated as silently monitored when it
                                // is a routing party, or has a supervisor role, with Silent
                                // visibility.
                                if (party.Name == bundleParty.Name && ((IRoleable)party).Role != null)
                                {
                                    // For example, the agent's own party as a routing party with
                                    // Silent visibility sets isMonitored. The same party with any
                                    // visibility other than Silent leaves it false.
                                    if (party.PartyType == PartyInfoType.Routing || ((IRoleable)party).Role.RoleProfile == Torravan.Enterprise.Model.ComponentModel.PartyType.Supervisor)
                                    {
                                        if (((IRoleable)party).Role.Visibility == Torravan.Enterprise.Model.ComponentModel.Visibility.Silent)
                                        {
                                            isMonitored = true;
                                        }
                                    }
                                }

                                if (party.Name == "gcti::record")
                                {
                                    minimumParties = 3;
                                }
                            }

                            // With no party beyond the expected minimum, no coach is present, so
                            // the silent flag is cleared.
                            if (interactionVoice.EntrepriseInteractionCurrent.Parties.Length <= minimumParties)
                            {
                                isMonitored = false;
                            }
                        }

                        // For example, an agent, a customer and a silent supervisor make 3
                        // parties, more than 2, so the label becomes Coaching. With a record party
                        // the threshold is 3, so 4 parties are needed.
                        if (isMonitored)
                        {
                            key = "State.Interaction.Coaching";
                        }
                    }
                }
            }
            

            // Show
            {
                string suspendedLabel = "";

                // A suspended related party overrides every earlier key, unless the call is
                // Completed.
                if (bundleParty != null && entrepriseInteractionState != InteractionStateType.Completed)
                {
                    // Only parties related to this bundle party are checked, and the loop stops at
                    // the first one that is listen-disconnected.
                    foreach (IInteractionParty interactionParty in bundleParty.RelatedInteractionParties)
                    {
                        // Only the voice model Party type carries ListenDisconnected; related
                        // parties of other types are skipped.
                        Party party = interactionParty as Party;
                        if (party != null)
                        {
                            if (party.ListenDisconnected)
                            {
                                // For example, a Dropped call with a listen-disconnected related
                                // party shows Suspended, because only Completed is excluded from
                                // this override. Abandonned and Dropped are not excluded.
                                key = "State.InteractionVoice.Suspended";
                                break;
                            }
                        }
                    }
                }
                
                // suspendedLabel is always empty here, so the result is only the translated key
                // text.
                return LanguageDictionary.Current.Translate<string>(key, "Text") + suspendedLabel;
            }
        }

        /// <summary>
        /// Name of the chain of command run before closing a voice interaction. Only the fixed name
        /// is supplied here.
        /// </summary>
        public string BeforeCloseCommand
        {
            get
            {
                return "InteractionVoiceBeforeClose";
            }
        }

        /// <summary>
        /// Voice adds nothing to the case view context and leaves it as passed.
        /// </summary>
        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
        }

        /// <summary>
        /// Builds the voice menu actions for one UI target. Targets are checked independently. Each
        /// action's IsPossible drives enabling, and the Action delegate runs on click.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // The list is returned even when no target matches, so callers always get a list,
            // possibly an empty one.
            List<RequestedAction> result = new List<RequestedAction>();
            // The context is copied, so keys added while building actions or running them do not
            // leak into the caller's dictionary. The delegates share this copy.
            Dictionary<string, object> contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);
            if (contextDictionary == null)
            {
                return result;
            }

            // Clicked On Bundle (Customer,ServiceProvider)
            if (target == ActionTarget.Bundle)
            {
                // Voice items for a bundle are built only when the agent has voice media capacity
                // at the moment the menu is requested.
                if (this.container.Resolve<IAgent>().HasMediaCapacity("voice"))
                {
                    // IsPossibleToCallCustomParty fills this with the first related party that has
                    // an interaction, whatever its type.
                    IInteractionParty relatedCustomerInteractionParty = null;
                    // The branch below runs only for parties whose first related party is not a
                    // Customer. Customers go to AddCustomerCallNumber.
                    if (!IsPossibleToCallCustomParty(contextDictionary, out relatedCustomerInteractionParty))
                    {
                        // Non-customer parties get voice items only if such a related party exists
                        // and is not an auxiliary party. Otherwise the Bundle target adds nothing.
                        if (relatedCustomerInteractionParty != null
                           && relatedCustomerInteractionParty.InteractionPartyType != InteractionPartyType.AuxiliaryParty)
                        {
                            bool isPossibleToMakeCall = false;
                            // Bundle, BundleParty and Case are read from the copied context and
                            // may be absent. A missing case rules out the coach call, and a
                            // missing bundle disables the plain make call.
                            var currentService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
                            var currentParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
                            var currentCase = contextDictionary.TryGetValue("Case") as ICase;
                            // A coach call is offered only to a team lead on an agent party in the
                            // case's main bundle. That bundle must hold a chat that the current
                            // user monitors.
                            if (((Torravan.Desktop.Infrastructure.Configuration.Options)CoreOptions.Default).Task["InteractionWorkspace.TeamLead.canUse"]
                                && ((Torravan.Desktop.Infrastructure.Configuration.Options)CoreOptions.Default).Task["InteractionWorkspace.TeamLead.canCoachVoice"]
                                && currentParty != null && currentParty.PartyType == InteractionPartyType.Agent && currentCase != null && currentCase.MainInteractionsBundle == currentService)
                            {
                                // ToList takes a snapshot, so changes to the bundle during the
                                // loop do not affect it. The loop does not stop at the first
                                // match: every monitored chat calls IsTeamLeadUseCase again with
                                // the same party, and the last result is kept.
                                var interactions = currentService.Interactions.ToList();
                                foreach (var interaction in interactions)
                                {
                                    if (interaction.IsMonitoredByMe && interaction.Type == "InteractionChat")
                                    {
                                        isPossibleToMakeCall = IsTeamLeadUseCase(currentParty);
                                    }
                                }
                            }
                            if (isPossibleToMakeCall)
                            {
                                // Make Call
                                RequestedAction action = new RequestedAction();
                                action.Type = "voice";
                                action.NameId = "Windows.VoiceView.MenuItemPartyMakeCallCoach";
                                action.ImageId = "Windows.VoiceView.MenuItemPartyMakeCallCoach";
                                action.TooltipId = "Windows.VoiceView.MenuItemPartyMakeCallCoach";
                                action.Order = OrderActionVoice;
                                // The coach call accepts any of these routing target kinds, but
                                // its party list below limits it to agent parties.
                                action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber };
                                action.PossibleInteractionParty = new List<InteractionPartyType>() { InteractionPartyType.Agent };
                                // Starts enabled; the bundle scan below can only turn it off.
                                action.IsPossible = true;

                                if (currentService != null)
                                {
                                    var interactions = new List<IInteraction>(currentService.Interactions);
                                    foreach (IInteraction interaction in interactions)
                                    {
                                        IInteractionVoice interactionVoice = interaction as IInteractionVoice;
                                        if (interactionVoice != null)
                                        {
                                            // Any non-idle voice interaction in the bundle
                                            // disables the call, because a bundle carries one
                                            // active call at a time.
                                            if (!interaction.IsIdle)
                                            {
                                                action.IsPossible = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    action.IsPossible = false;
                                }

                                //Check if Interaction has Userdata Parent UCSI
                                var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                                // A missing UserData entry is created and stored in the copied
                                // context. The delegate below and the routing helper then read the
                                // same collection that receives the parent UCS id.
                                if (userData == null)
                                {
                                    userData = new KeyValueCollection();
                                    contextDictionary.Add("UserData", userData);
                                }
                                // The parent UCS id is taken from the bundle's main interaction.
                                // When that entry is absent or empty, UserData stays without
                                // IW_ParentInteractionsUCS.
                                if (currentService != null && ((IDictionary<string, object>)currentService.MainInteraction.UserData).ContainsKey("Contact.InteractionUCSId"))
                                { 
                                    var parentUcsi = ((IDictionary<string, object>)currentService.MainInteraction.UserData)["Contact.InteractionUCSId"] as string;
                                    if (!String.IsNullOrEmpty(parentUcsi))
                                    {
                                        userData["IW_ParentInteractionsUCS"] = parentUcsi;
                                    }
                                }

                                action.RoutingBaseAction = "MakeCall";
                                // A coach call that is not possible, or that the canMakeCall
                                // option does not allow, is left out of the menu entirely rather
                                // than shown disabled.
                                if (action.IsPossible && VoiceOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                                {
                                    action.Action = delegate()
                                    {
                                        // No phone number is passed.
                                        // MakeRoutingBaseActionCoachForParty reads that argument
                                        // only for a Customer target, and Customer parties never
                                        // reach this branch.
                                        this.MakeRoutingBaseActionCoachForParty("MakeCall", contextDictionary, null);
                                    };
                                    result.Add(action);
                                }
                            }
                            else
                            {
                                // isChatInteraction is set for every agent party, whatever media
                                // the bundle holds, and it sends that party to the consultation
                                // branch below. isVoiceInteraction records whether that bundle
                                // already has a non-idle voice call.
                                bool isChatInteraction = false;
                                bool isVoiceInteraction = false;
                                // Agent parties in non-coaching bundles take the consultation path
                                // below. Other parties get a plain make call.
                                if (currentParty != null && currentParty.PartyType == InteractionPartyType.Agent)
                                {
                                    isChatInteraction = true;
                                    if (currentService != null)
                                    {
                                        var interactions = new List<IInteraction>(currentService.Interactions);
                                        foreach (IInteraction interaction in interactions)
                                        {
                                            IInteractionVoice interactionVoice = interaction as IInteractionVoice;
                                            if (interactionVoice != null)
                                            {
                                                if (!interaction.IsIdle)
                                                {
                                                    isVoiceInteraction = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Non-agent parties, or a missing bundle party, get the plain make
                                // call.
                                if (!isChatInteraction)
                                {
                                    {
                                        // Make Call
                                        RequestedAction action = new RequestedAction();
                                        action.Type = "voice";
                                        action.NameId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                        action.ImageId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                        action.TooltipId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                        action.Order = OrderActionVoice;
                                        action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber };
                                        // The plain call is offered for external, agent and
                                        // customer parties.
                                        action.PossibleInteractionParty = new List<InteractionPartyType>() { InteractionPartyType.External, InteractionPartyType.Agent, InteractionPartyType.Customer };
                                        action.IsPossible = true;

                                        // For example, a bundle holding an idle voice interaction
                                        // and an active chat leaves IsPossible true. A second,
                                        // non-idle voice interaction turns it false, and so does a
                                        // missing bundle.
                                        if (currentService != null)
                                        {
                                            var interactions = new List<IInteraction>(currentService.Interactions);
                                            foreach (IInteraction interaction in interactions)
                                            {
                                                IInteractionVoice interactionVoice = interaction as IInteractionVoice;
                                                if (interactionVoice != null)
                                                {
                                                    if (!interaction.IsIdle)
                                                    {
                                                        action.IsPossible = false;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            action.IsPossible = false;
                                        }

                                        //Check if Interaction has Userdata Parent UCSI
                                        var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                                        if (userData == null)
                                        {
                                            userData = new KeyValueCollection();
                                            contextDictionary.Add("UserData", userData);
                                        }
                                        if (currentService != null && ((IDictionary<string, object>)currentService.MainInteraction.UserData).ContainsKey("Contact.InteractionUCSId"))
                                        {
                                            var parentUcsi = ((IDictionary<string, object>)currentService.MainInteraction.UserData)["Contact.InteractionUCSId"] as string;
                                            if (!String.IsNullOrEmpty(parentUcsi))
                                            {
                                                userData["IW_ParentInteractionsUCS"] = parentUcsi;
                                            }
                                        }

                                        action.RoutingBaseAction = "MakeCall";
                                        // As with the coach call, an impossible or disallowed
                                        // plain call is omitted, not shown disabled.
                                        if (action.IsPossible && VoiceOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                                        {
                                            action.Action = delegate()
                                            {
                                                // The phone number is null because
                                                // MakeRoutingBaseActionForParty reads it only for a
                                                // Customer target, which this branch never has.
                                                this.MakeRoutingBaseActionForParty("MakeCall", contextDictionary, null);
                                            };
                                            result.Add(action);
                                        }
                                    }
                                }
                                else
                                {
                                    // An agent party in a bundle that already has an active call
                                    // gets no voice actions.
                                    if (isVoiceInteraction)
                                    {
                                        return result;
                                    }
                                    IInteractionsBundle destinationBundle = null;
                                    IInteractionsBundle monitoredBundle = null;

                                    // Prefer the parent bundle, then the main bundle of the case
                                    string parentBundleId = currentService != null ? currentService.ParentBundleId : "";
                                    // For example, a bundle whose ParentBundleId is P uses bundle
                                    // P when the interaction manager knows it. Otherwise the
                                    // case's main bundle is used if it differs from the current
                                    // bundle, and failing both, the current bundle itself.
                                    if (!string.IsNullOrEmpty(parentBundleId))
                                    {
                                        // A parent id that does not resolve leaves monitoredBundle
                                        // null, so the case's main bundle is tried next.
                                        destinationBundle = this.container.Resolve<IInteractionManager>().GetBundleById(parentBundleId);
                                        if (destinationBundle != null)
                                        {
                                            monitoredBundle = destinationBundle;
                                        }
                                    }

                                    if (monitoredBundle == null && currentCase != null && currentCase.MainInteractionsBundle != null && currentService != currentCase.MainInteractionsBundle)
                                    {
                                        monitoredBundle = currentCase.MainInteractionsBundle;
                                    }
                                    if (monitoredBundle == null)
                                    {
                                        monitoredBundle = currentService;
                                    }

                                    bool isPossibleToCall = false;
                                    bool isPossibleToMonitoringCall = false;
                                    IInteractionVoice monitoringInteractionVoice = null;

                                    // A medium counts as usable only when it is of type
                                    // MediaVoice, has voice capacity, and is neither out of
                                    // service nor logged off. The same test picks the
                                    // CommandParameter medium in the helpers below that choose
                                    // one.
                                    foreach (var media in container.Resolve<IAgent>().GetAvailableMedia("voice"))
                                    {
                                        if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") && !media.IsOutOfService && !media.IsLogOff)
                                        {
                                            isPossibleToCall = true;
                                            break;
                                        }
                                    }

                                    // Look for interactions on destination Bundle                                
                                    if (monitoredBundle != null)
                                    {
                                        // Only the first non-idle voice interaction of the
                                        // monitored bundle counts. It decides both flags and
                                        // becomes the Interaction in the shared context.
                                        foreach (IInteraction tmpInteraction in monitoredBundle.Interactions)
                                        {
                                            IInteractionVoice tmpInteractionVoice = tmpInteraction as IInteractionVoice;
                                            if (tmpInteractionVoice != null)
                                            {
                                                // An active call on the monitored bundle replaces a
                                                // new call with transfer or conference on that call.
                                                // Transfer or conference stays offered only when the
                                                // call is being silently monitored.
                                                if (!tmpInteraction.IsIdle)
                                                {
                                                    isPossibleToMonitoringCall = true;
                                                    isPossibleToCall = false;
                                                    if (tmpInteractionVoice.MonitoringMode != SupervisorMode.SilentMonitoring)
                                                    {
                                                        isPossibleToMonitoringCall = false;
                                                    }
                                                    monitoringInteractionVoice = tmpInteractionVoice;
                                                    // Storing the active call under Interaction leaves
                                                    // it in the shared context that the transfer and
                                                    // conference delegates below pass on when they
                                                    // route.
                                                    contextDictionary["Interaction"] = monitoringInteractionVoice;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // When neither item will be offered, the context keeps its
                                    // original Bundle and no TargetBundleId is written.
                                    if (isPossibleToCall || isPossibleToMonitoringCall)
                                    {
                                        // Bundle is replaced by the monitored bundle, so
                                        // MakeRoutingBaseActionForAgentParty takes IW_CaseUid from
                                        // it. TargetBundleId keeps the external id of the bundle
                                        // the menu was opened on. For example, with parent P and
                                        // current bundle C, the case id comes from P and the
                                        // bundle id from C.
                                        contextDictionary["Bundle"] = monitoredBundle;
                                        // TargetBundleId is what
                                        // MakeRoutingBaseActionForAgentParty later writes to
                                        // IW_BundleUid.
                                        contextDictionary["TargetBundleId"] = currentService.GetExternalBundleId();
                                    }
                                    // Make Call
                                    if (isPossibleToCall && VoiceOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                                    {
                                        // This make call is added only when the agent has a usable
                                        // voice medium, the monitored bundle has no active voice
                                        // call, and the canMakeCall option allows it. When added,
                                        // it is always enabled.
                                        RequestedAction action = new RequestedAction();
                                        action.Type = "voice";
                                        action.NameId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                        action.ImageId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                        action.TooltipId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                        // Define UserData context
                                        var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                                        if (userData == null)
                                        {
                                            userData = new KeyValueCollection();
                                            contextDictionary.Add("UserData", userData);
                                        }
                                        // Pass ParentUCSI (bundled interaction) as userdatat context
                                        if (((IDictionary<string, object>)monitoredBundle.MainInteraction.UserData).ContainsKey("Contact.InteractionUCSId")
                                            && ((IDictionary<string, object>)currentService.MainInteraction.UserData).ContainsKey("Contact.InteractionUCSId")
                                            )
                                        {
                                            // Both main interactions must carry a UCS id, but the
                                            // value written comes from the current bundle, not
                                            // from the monitored one.
                                            var parentUcsi = ((IDictionary<string, object>)currentService.MainInteraction.UserData)["Contact.InteractionUCSId"] as string;
                                            if (!String.IsNullOrEmpty(parentUcsi))
                                            {
                                                userData["IW_ParentInteractionsUCS"] = parentUcsi;
                                            }
                                        }

                                        action.Order = OrderActionVoice;
                                        // Agent targets and agent parties only, since this path
                                        // starts from an agent party.
                                        action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Agent };
                                        action.PossibleInteractionParty = new List<InteractionPartyType>() { InteractionPartyType.Agent };
                                        action.IsPossible = true;
                                        // The order inside the delegate matters. The call type and
                                        // the voice medium go into the shared context first,
                                        // because MakeRoutingBaseActionForAgentParty passes that
                                        // same dictionary to the routing manager.
                                        action.Action = delegate()
                                        {
                                            SetConsultationCallType(contextDictionary);
                                            AddCommandParameterMedia(contextDictionary);
                                            this.MakeRoutingBaseActionForAgentParty("MakeCall", contextDictionary);
                                        };

                                        result.Add(action);
                                    }
                                    // Initialize transfer and/or conference
                                    if (isPossibleToMonitoringCall)
                                    {
                                        // Initialize transfer
                                        {
                                            RequestedAction action = new RequestedAction();
                                            action.Type = "voice";
                                            // The option changes only the label; both variants
                                            // route InitTransfer. With conferences disabled, the
                                            // item reads as a make call while it still routes
                                            // InitTransfer on the active call.
                                            if (VoiceOptions.Default.EnableInitConference)
                                            {
                                                action.NameId = "Windows.VoiceView.MenuItemPartyInitTransfer";
                                                action.ImageId = "Windows.VoiceView.MenuItemPartyInitTransfer";
                                                action.TooltipId = "Windows.VoiceView.MenuItemPartyInitTransfer";
                                            }
                                            else
                                            {
                                                action.NameId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                                action.ImageId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                                action.TooltipId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                            }
                                            action.Order = 11;
                                            action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Agent };
                                            // Enabled only when an active call was found and that
                                            // call allows a consult call. The same test governs
                                            // the conference item.
                                            action.IsPossible = (monitoringInteractionVoice != null) && monitoringInteractionVoice.IsItPossibleToConsultCall;
                                            action.RoutingBaseAction = "InitTransfer";
                                            action.Action = delegate()
                                            {
                                                // AddCommandParameterInteraction runs on the shared
                                                // context before routing. The Interaction key was
                                                // already set to the active call while the menu was
                                                // built.
                                                AddCommandParameterInteraction(contextDictionary);
                                                this.MakeRoutingBaseActionForAgentParty("InitTransfer", contextDictionary);
                                            };

                                            result.Add(action);
                                        }

                                        // The conference item exists only when
                                        // EnableInitConference is on. Otherwise the transfer item
                                        // above is the only follow-up action.
                                        if (VoiceOptions.Default.EnableInitConference)
                                        {
                                            // Initialiaze Conference
                                            {
                                                RequestedAction action = new RequestedAction();
                                                action.Type = "voice";
                                                action.NameId = "Windows.VoiceView.MenuItemPartyInitConference";
                                                action.ImageId = "Windows.VoiceView.MenuItemPartyInitConference";
                                                action.TooltipId = "Windows.VoiceView.MenuItemPartyInitConference";
                                                // Order 12 places the conference item after the
                                                // transfer item at 11.
                                                action.Order = 12;
                                                action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Agent };
                                                action.IsPossible = (monitoringInteractionVoice != null) && monitoringInteractionVoice.IsItPossibleToConsultCall;
                                                action.RoutingBaseAction = "InitConference";
                                                action.Action = delegate()
                                                {
                                                    // ConsultUserData is set to "separate" so the
                                                    // consult leg keeps its own user data.
                                                    KeyValueCollection extensions = contextDictionary.TryGetValue("Extensions") as KeyValueCollection;
                                                    // An existing Extensions collection in the context
                                                    // is reused, so values already there are kept and
                                                    // only ConsultUserData is set.
                                                    if (extensions == null)
                                                    {
                                                        extensions = new KeyValueCollection();
                                                        contextDictionary["Extensions"] = extensions;
                                                    }
                                                    extensions["ConsultUserData"] = "separate";

                                                    AddCommandParameterInteraction(contextDictionary);
                                                    this.MakeRoutingBaseActionForAgentParty("InitConference", contextDictionary);
                                                };

                                                result.Add(action);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Customer Case Element
                    else
                    {
                        // Reached only when the first related party with an interaction is a
                        // Customer. AddCustomerCallNumber then lists that contact's phone numbers.
                        this.AddCustomerCallNumber(contextDictionary, result);
                    }
                }
            }

            // Party target: when voice capacity exists, the three items below are always added,
            // and each party flag only enables or disables its own item.
            if (target == ActionTarget.Party)
            {
                if (this.container.Resolve<IAgent>().HasMediaCapacity("voice"))
                {
                    // A party of any other type gives null here, which disables all three items.
                    Party interactionParty = contextDictionary.TryGetValue("InteractionParty") as Party;
                    // Kick From Conference
                    {
                        RequestedAction action = new RequestedAction();
                        action.Type = "voice";
                        action.NameId = "Windows.VoiceView.MenuItemPartyDeleteFromConference";
                        action.ImageId = "Windows.VoiceView.MenuItemPartyDeleteFromConference";
                        action.TooltipId = "Windows.VoiceView.MenuItemPartyDeleteFromConference";
                        action.Order = OrderActionVoice;
                        action.IsPossible = (interactionParty != null) && interactionParty.IsItPossibleToDeleteFromConference;
                        action.Action = delegate()
                        {
                            // The chain is looked up by name when the item is clicked and run
                            // asynchronously, with the party as its only parameter. The copied
                            // context is not used.
                            IChainOfCommand command = this.commandManager.GetChainOfCommandByName("InteractionVoiceDeleteFromConference");
                            Utils.ExecuteAsynchronousCommand(command, new Dictionary<string, object> { { "CommandParameter", interactionParty } }, null);
                        };

                        result.Add(action);
                    }
                    // Disconnect
                    {
                        RequestedAction action = new RequestedAction();
                        action.Type = "voice";
                        action.NameId = "Windows.VoiceView.MenuItemPartyListenDisconnect";
                        action.ImageId = "Windows.VoiceView.MenuItemPartyListenDisconnect";
                        action.TooltipId = "Windows.VoiceView.MenuItemPartyListenDisconnect";
                        // Disconnect uses Order 11 and reconnect 13, so both follow the delete
                        // item at 10.
                        action.Order = 11;
                        action.IsPossible = (interactionParty != null) && interactionParty.IsItPossibleToListenDisconnect;
                        action.Action = delegate()
                        {
                            IChainOfCommand command = this.commandManager.GetChainOfCommandByName("InteractionVoiceListenDisconnect");
                            Utils.ExecuteAsynchronousCommand(command, new Dictionary<string, object> { { "CommandParameter", interactionParty } }, null);
                        };

                        result.Add(action);
                    }
                    // Reconnect
                    {
                        RequestedAction action = new RequestedAction();
                        action.Type = "voice";
                        action.NameId = "Windows.VoiceView.MenuItemPartyListenReconnect";
                        action.ImageId = "Windows.VoiceView.MenuItemPartyListenReconnect";
                        action.TooltipId = "Windows.VoiceView.MenuItemPartyListenReconnect";
                        action.Order = 13;
                        action.IsPossible = (interactionParty != null) && interactionParty.IsItPossibleToListenReconnect;
                        action.Action = delegate()
                        {
                            IChainOfCommand command = this.commandManager.GetChainOfCommandByName("InteractionVoiceListenReconnect");
                            Utils.ExecuteAsynchronousCommand(command, new Dictionary<string, object> { { "CommandParameter", interactionParty } }, null);
                        };
                        result.Add(action);
                    }
                }
            }

            // MainDialer: the make call is added only with voice capacity and the canMakeCall
            // option. The limit on simultaneous calls only disables it.
            if (target == ActionTarget.MainDialer)
            {
                // Make Call
                if (this.container.Resolve<IAgent>().HasMediaCapacity("voice") && VoiceOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                {
                    bool possible = true;

                    // A value of 0 or less means there is no limit on simultaneous calls.
                    if (VoiceOptions.Default.NbMaxIndependentCalls > 0)
                    {
                        // Check simultaneous calls
                        var iManager = container.Resolve<IInteractionManager>();


                        // nbCalls counts bundles, and listCallid holds the bundle ids already
                        // counted.
                        int nbCalls = 0;
                        List<string> listCallid = new List<string>();
                        // With no cases, nbCalls stays 0 and the limit check below is skipped, so
                        // the item stays enabled.
                        if (iManager != null && iManager.Cases != null && iManager.Cases.Count > 0)
                        {
                            foreach (var curCase in iManager.Cases)
                            {
                                if (curCase.Interactions != null && curCase.Interactions.Count > 0)
                                {
                                    foreach (var curInteraction in curCase.Interactions)
                                    {
                                        // The idle test uses EntrepriseInteractionCurrent.IsIdle,
                                        // not the interaction's own IsIdle. Voice interactions
                                        // without a BundleId are not counted.
                                        var curInteractionVoice = curInteraction as IInteractionVoice;
                                        // Calls are counted by distinct BundleId. Several non-idle
                                        // voice interactions in one bundle, for example consult
                                        // legs, count as one call.
                                        if (curInteractionVoice != null && !curInteractionVoice.EntrepriseInteractionCurrent.IsIdle() && !string.IsNullOrEmpty(curInteractionVoice.BundleId))
                                        {
                                            if (!listCallid.Contains(curInteractionVoice.BundleId))
                                            {
                                                listCallid.Add(curInteractionVoice.BundleId);
                                                nbCalls++;
                                            }
                                        }
                                    }
                                }
                            }

                            // For example, with a limit of 2 and two bundles on active calls, 2 >=
                            // 2, so the toolbar make call is disabled.
                            if (nbCalls >= VoiceOptions.Default.NbMaxIndependentCalls)
                            {
                                possible = false;
                            }
                        }
                    }

                    // The item is added whether or not the limit was reached; possible decides
                    // only whether it is enabled.
                    RequestedAction action = new RequestedAction();
                    action.Type = "voice";
                    action.NameId = "Windows.VoiceView.MenuItemMainDialerMakeCall";
                    action.ImageId = "Windows.VoiceView.MenuItemMainDialerMakeCall";
                    action.TooltipId = "Windows.VoiceView.MenuItemMainDialerMakeCall";
                    action.Order = OrderActionVoice;
                    // Place is accepted in addition to the targets allowed for party calls.
                    action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.Place };
                    action.IsPossible = possible;
                    // Action runs with the shared context as the last Validation left it, passed
                    // or failed. The dialer's destination reaches Action only through that merge.
                    action.Action = delegate()
                    {
                        ExcecuteRoutingBaseAction(contextDictionary);
                    };
                    action.RoutingBaseAction = "MakeCall";
                    // Validation merges the dialer parameters into the shared context before
                    // checking it. Any later Action therefore runs with the last validated target.
                    action.Validation = delegate(object contextParameters)
                    {
                        // A parameter object that is not a dictionary fails validation and leaves
                        // the shared context untouched.
                        IDictionary<string, object> contextParametersDictionary = contextParameters as IDictionary<string, object>;
                        if (contextParametersDictionary == null)
                        {
                            return false;
                        }
                        // The voice medium is set before the dialer's keys are copied in, so a
                        // CommandParameter supplied by the dialer replaces it.
                        AddCommandParameterMedia(contextDictionary);
                        // Keys are copied one by one with the indexer. A dialer key overwrites a
                        // context key of the same name, and all other context keys remain.
                        foreach (string key in contextParametersDictionary.Keys)
                        {
                            contextDictionary[key] = contextParametersDictionary[key];
                        }
                        // Validation and UpdateContext come from the base class. UpdateContext
                        // runs only after a successful check, but the merged keys stay in the
                        // context either way.
                        if (Validation(contextDictionary, "MakeCall"))
                        {
                            UpdateContext(contextDictionary, contextParametersDictionary);
                            return true;
                        }
                        return false;
                    };
                    result.Add(action);
                }
            }

            // One-step transfer: unlike MainDialer, this item does not depend on voice capacity or
            // on the canMakeCall option. It is added even when the context holds no bundle, and
            // then it is disabled.
            if (target == ActionTarget.OneStepTransferDialer)
            {
                var currentService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

                IInteractionVoice interactionVoice = null;
                if (currentService != null)
                {
                    // If no voice call is active, the last voice interaction found remains
                    // selected, and it may be idle.
                    foreach (IInteraction interaction in currentService.Interactions)
                    {
                        interactionVoice = interaction as IInteractionVoice;
                        if (interactionVoice != null)
                        {
                            if (!interaction.IsIdle)
                            {
                                break;
                            }
                        }
                    }
                }

                {
                    RequestedAction action = new RequestedAction();
                    action.Type = "voice";
                    action.NameId = "Windows.VoiceView.MenuItemOneStepTransferDialer";
                    action.ImageId = "Windows.VoiceView.MenuItemOneStepTransferDialer";
                    action.TooltipId = "Windows.VoiceView.MenuItemOneStepTransferDialer";
                    action.Order = OrderActionVoice;
                    action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.Place };
                    // Either ability of the selected voice interaction is enough: a one-step
                    // transfer, or completing a transfer on an active consultation.
                    action.IsPossible = (interactionVoice != null) && (interactionVoice.IsItPossibleToCompleteTransferActiveConsultation || interactionVoice.IsItPossibleToOneStepTransfer);
                    action.RoutingBaseAction = "OneStepTransfer";
                    action.Action = delegate()
                    {
                        ExcecuteRoutingBaseAction(contextDictionary);
                    };
                    action.Validation = delegate(object contextParameters)
                    {
                        IDictionary<string, object> contextParametersDictionary = contextParameters as IDictionary<string, object>;
                        if (contextParametersDictionary == null)
                        {
                            return false;
                        }
                        // The interaction parameter is prepared here, instead of the voice medium
                        // used by MainDialer, before the dialer keys are merged.
                        AddCommandParameterInteraction(contextDictionary);
                        foreach (string key in contextParametersDictionary.Keys)
                        {
                            contextDictionary[key] = contextParametersDictionary[key];
                        }
                        if (Validation(contextDictionary, "OneStepTransfer"))
                        {
                            UpdateContext(contextDictionary, contextParametersDictionary);
                            return true;
                        }
                        return false;
                    };
                    result.Add(action);
                }
            }

            // Conference dialer: same selection and validation shape as the one-step transfer, but
            // enabled by the single-step conference or complete-conference flags and routed as
            // OneStepConference.
            if (target == ActionTarget.Conference)
            {
                var currentService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

                IInteractionVoice interactionVoice = null;
                if (currentService != null)
                {
                    // Same scan as the transfer target: the first non-idle voice interaction, or
                    // else the last voice interaction seen, which may be idle.
                    foreach (IInteraction interaction in currentService.Interactions)
                    {
                        interactionVoice = interaction as IInteractionVoice;
                        if (interactionVoice != null)
                        {
                            if (!interaction.IsIdle)
                            {
                                break;
                            }
                        }
                    }
                }

                RequestedAction action = new RequestedAction();
                action.Type = "voice";
                action.NameId = "Windows.VoiceView.MenuItemOneStepConferenceDialer";
                action.ImageId = "Windows.VoiceView.MenuItemOneStepConferenceDialer";
                action.TooltipId = "Windows.VoiceView.MenuItemOneStepConferenceDialer";
                action.Order = OrderActionVoice;
                action.IsPossible = (interactionVoice != null) && (interactionVoice.IsItPossibleToSingleStepConference || interactionVoice.IsItPossibleToCompleteConferenceActiveConsultation);
                action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.Place };
                action.RoutingBaseAction = "OneStepConference";
                action.Action = delegate()
                {
                    ExcecuteRoutingBaseAction(contextDictionary);
                };
                action.Validation = delegate(object contextParameters)
                {
                    IDictionary<string, object> contextParametersDictionary = contextParameters as IDictionary<string, object>;
                    if (contextParametersDictionary == null)
                    {
                        return false;
                    }
                    // As in the transfer item, the interaction parameter goes in before the dialer
                    // keys, which then overwrite any key of the same name.
                    AddCommandParameterInteraction(contextDictionary);
                    foreach (string key in contextParametersDictionary.Keys)
                    {
                        contextDictionary[key] = contextParametersDictionary[key];
                    }
                    if (Validation(contextDictionary, "OneStepConference"))
                    {
                        UpdateContext(contextDictionary, contextParametersDictionary);
                        return true;
                    }
                    return false;
                };
                result.Add(action);
            }
            
            // Consultation dialer: with voice capacity, a make-call item is always added. It is
            // followed by one consult item or by separate transfer and conference items, depending
            // on EnableInitConference.
            if (target == ActionTarget.Consultation)
            {
                ActionWithParam makeCallPossibilityValidation = null;
                ActionWithParam initTransferPossibilityValidation = null;

                if (this.container.Resolve<IAgent>().HasMediaCapacity("voice"))
                {
                    var currentService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

                    IInteractionVoice interactionVoice = null;
                    if (currentService != null)
                    {
                        foreach (IInteraction interaction in currentService.Interactions)
                        {
                            interactionVoice = interaction as IInteractionVoice;
                            if (interactionVoice != null)
                            {
                                if (!interaction.IsIdle)
                                {
                                    // Only an active voice call is kept. An idle one is reset to
                                    // null, so the make-call action below can become possible.
                                    contextDictionary["Interaction"] = interactionVoice;
                                    break;
                                }
                                else
                                {
                                    interactionVoice = null;
                                }
                            }
                        }
                    }

                    {
                        RequestedAction action = new RequestedAction();
                        action.Type = "voice";
                        action.NameId = "Windows.VoiceView.MenuItemConsultationDialerConsultCall";
                        action.ImageId = "Windows.VoiceView.MenuItemConsultationDialerConsultCall";
                        action.TooltipId = "Windows.VoiceView.MenuItemConsultationDialerConsultCall";
                        action.Order = OrderActionVoice;
                        action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.Place };
                        // Starts disabled and becomes possible only under the conditions checked
                        // next. This is the reverse of the transfer items, which need an active
                        // call.
                        action.IsPossible = false;
                        // A new consult call is offered only when no call is active and the place
                        // has a usable voice medium.
                        if (VoiceOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"] && interactionVoice == null)
                        {
                            // This check reads Place.ListOfMedia, while the Bundle target reads
                            // GetAvailableMedia; both apply the same usable-medium test.
                            foreach (var media in container.Resolve<IAgent>().Place.ListOfMedia)
                            {
                                if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") && !media.IsOutOfService && !media.IsLogOff)
                                {
                                    action.IsPossible = true;
                                    break;
                                }
                            }
                        }

                        action.RoutingBaseAction = "MakeCall";
                        // At click time the parent bundle id is set from the bundle the menu was
                        // built for, and then the routing runs on the shared context. The transfer
                        // and conference items set it during a successful validation instead.
                        action.Action = delegate()
                        {
                            SetParentBundeId(contextDictionary, currentService);
                            ExcecuteRoutingBaseAction(contextDictionary);
                        };

                        makeCallPossibilityValidation = delegate(object contextParameters)
                        {
                            IDictionary<string, object> contextParametersDictionary = contextParameters as IDictionary<string, object>;
                            if (contextParametersDictionary == null)
                            {
                                return false;
                            }
                            // Preparation order: voice medium, shared information, consultation
                            // call type, then the dialer's own keys. Any key the dialer also sends
                            // therefore ends with the dialer's value.
                            AddCommandParameterMedia(contextDictionary);
                            ShareInformation(contextDictionary);
                            SetConsultationCallType(contextDictionary);
                            foreach (string key in contextParametersDictionary.Keys)
                            {
                                contextDictionary[key] = contextParametersDictionary[key];
                            }
                            if (Validation(contextDictionary, "MakeCall"))
                            {
                                UpdateContext(contextDictionary, contextParametersDictionary);
                                return true;
                            }
                            return false;
                        };

                        action.Validation = makeCallPossibilityValidation;
                        result.Add(action);
                    }
                    // With EnableInitConference off, a single consult item routes InitTransfer
                    // under the same label as the make-call item above. With it on, transfer and
                    // conference are separate items.
                    if (!VoiceOptions.Default.EnableInitConference)
                    {
                        // Voice transfer
                        {
                            RequestedAction action = new RequestedAction();
                            action.Type = "voice";
                            action.NameId = "Windows.VoiceView.MenuItemConsultationDialerConsultCall";
                            action.ImageId = "Windows.VoiceView.MenuItemConsultationDialerConsultCall";
                            action.TooltipId = "Windows.VoiceView.MenuItemConsultationDialerConsultCall";
                            action.Order = 11;
                            action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.Place };
                            // This variant is enabled by IsItPossibleToConsultCall; the separate
                            // transfer item uses IsItPossibleToInitTransfer.
                            action.IsPossible = (interactionVoice != null) && (interactionVoice.IsItPossibleToConsultCall);
                            action.RoutingBaseAction = "InitTransfer";
                            action.Action = delegate()
                            {
                                ExcecuteRoutingBaseAction(contextDictionary);
                            };
                            initTransferPossibilityValidation = delegate(object contextParameters)
                            {
                                IDictionary<string, object> contextParametersDictionary = contextParameters as IDictionary<string, object>;
                                if (contextParametersDictionary == null)
                                {
                                    return false;
                                }
                                // Unlike the make-call validation, no consultation call type is
                                // set here.
                                AddCommandParameterInteraction(contextDictionary);
                                ShareInformation(contextDictionary);
                                foreach (string key in contextParametersDictionary.Keys)
                                {
                                    contextDictionary[key] = contextParametersDictionary[key];
                                }
                                if (Validation(contextDictionary, "InitTransfer"))
                                {
                                    // The parent bundle id is set only after validation succeeds.
                                    SetParentBundeId(contextDictionary, currentService);
                                    UpdateContext(contextDictionary, contextParametersDictionary);
                                    return true;
                                }
                                return false;
                            };

                            action.Validation = initTransferPossibilityValidation;
                            result.Add(action);
                        }
                    }
                    else
                    {
                        // Transfer
                        {
                            RequestedAction action = new RequestedAction();
                            action.Type = "voice";
                            action.NameId = "Windows.VoiceView.MenuItemConsultationDialerInitTransfer";
                            action.ImageId = "Windows.VoiceView.MenuItemConsultationDialerInitTransfer";
                            action.TooltipId = "Windows.VoiceView.MenuItemConsultationDialerInitTransfer";
                            action.Order = 11;
                            action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.Place };
                            action.IsPossible = (interactionVoice != null) && (interactionVoice.IsItPossibleToInitTransfer);
                            action.RoutingBaseAction = "InitTransfer";
                            action.Action = delegate()
                            {
                                ExcecuteRoutingBaseAction(contextDictionary);
                            };
                            initTransferPossibilityValidation = delegate(object contextParameters)
                            {
                                IDictionary<string, object> contextParametersDictionary = contextParameters as IDictionary<string, object>;
                                if (contextParametersDictionary == null)
                                {
                                    return false;
                                }
                                AddCommandParameterInteraction(contextDictionary);
                                ShareInformation(contextDictionary);
                                foreach (string key in contextParametersDictionary.Keys)
                                {
                                    contextDictionary[key] = contextParametersDictionary[key];
                                }
                                if (Validation(contextDictionary, "InitTransfer"))
                                {
                                    SetParentBundeId(contextDictionary, currentService);
                                    UpdateContext(contextDictionary, contextParametersDictionary);
                                    return true;
                                }
                                return false;
                            };

                            action.Validation = initTransferPossibilityValidation;
                            result.Add(action);
                        }
                        // Conference
                        {
                            RequestedAction action = new RequestedAction();
                            action.Type = "voice";
                            action.NameId = "Windows.VoiceView.MenuItemConsultationDialerInitConference";
                            action.ImageId = "Windows.VoiceView.MenuItemConsultationDialerInitConference";
                            action.TooltipId = "Windows.VoiceView.MenuItemConsultationDialerInitConference";
                            action.Order = 12;
                            // Enabled by IsItPossibleToInitConference on the active call found
                            // above.
                            action.IsPossible = (interactionVoice != null) && (interactionVoice.IsItPossibleToInitConference);
                            action.PossibleTarget = new List<RoutingBasedTarget>() { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.Place };
                            action.RoutingBaseAction = "InitConference";
                            action.Action = delegate()
                            {
                                ExcecuteRoutingBaseAction(contextDictionary);
                            };
                            action.Validation = delegate(object contextParameters)
                            {
                                IDictionary<string, object> contextParametersDictionary = contextParameters as IDictionary<string, object>;
                                if (contextParametersDictionary == null)
                                {
                                    return false;
                                }

                                AddCommandParameterInteraction(contextDictionary);
                                ShareInformation(contextDictionary);
                                foreach (string key in contextParametersDictionary.Keys)
                                {
                                    contextDictionary[key] = contextParametersDictionary[key];
                                }
                                if (Validation(contextDictionary, "InitConference"))
                                {
                                    // The parent bundle id and the context update happen only on
                                    // success. A failed check still leaves the merged dialer keys
                                    // in the shared context.
                                    SetParentBundeId(contextDictionary, currentService);
                                    UpdateContext(contextDictionary, contextParametersDictionary);
                                    return true;
                                }
                                return false;
                            };
                            result.Add(action);
                        }
                    }
                }
            }

            // Click-to-dial: capacity must be exactly voice and the canMakeCall option must be on;
            // voice media capacity is checked next.
            if (target == ActionTarget.Dial)
            {
                if (VoiceOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"] && capacity == "voice")
                {
                    if (container.Resolve<IAgent>().HasMediaCapacity("voice"))
                    {
                        RequestedAction action = new RequestedAction();
                        action.Type = "voice";
                        action.NameId = "RequestAction.ClickTo.Dial";
                        action.Order = OrderActionVoice;
                        action.IsPossible = true;
                        action.RoutingBaseAction = "MakeCall";
                        // This Action calls Validation for MakeCall itself before executing, so it
                        // adds the medium without relying on the Validation delegate having run
                        // first.
                        action.Action = delegate()
                        {
                            AddCommandParameterMedia(contextDictionary);
                            Validation(contextDictionary, "MakeCall");
                            ExcecuteRoutingBaseAction(contextDictionary);
                        };
                        action.Validation = delegate(object contextParameters)
                        {
                            // The Dial validation expects a Dictionary that carries "BundleId".
                            // BundleId itself is not copied into the context.
                            var bundleParams = contextParameters as Dictionary<string, object>;
                            // The parameters must be a Dictionary carrying BundleId. That id
                            // selects the bundle to check and is kept out of the shared context.
                            var targetBundleId = bundleParams["BundleId"] as string;
                            foreach (string key in bundleParams.Keys)
                            {
                                if (key != "BundleId")
                                {
                                    contextDictionary[key] = bundleParams[key];
                                }
                            }

                            IInteractionsBundle targetBundle = this.container.Resolve<IInteractionManager>().GetBundleById(targetBundleId);
                            // The dial is refused while the target bundle has a non-idle voice
                            // call.
                            foreach (IInteraction interaction in targetBundle.Interactions)
                            {
                                // The test uses the InteractionVoice class, not the
                                // IInteractionVoice interface used elsewhere in this method.
                                if (interaction is InteractionVoice && !interaction.IsIdle)
                                {
                                    return false;
                                }
                            }
                            return true;
                        };
                        result.Add(action);
                    }
                }
            }

            // Each target block appends to the same list. Since target holds a single value, the
            // list holds the items of the block that matched.
            return result;
        }

        /// <summary>
        /// Adds one make-call action per phone number of a customer contact. Nothing is added when
        /// the contact has no Contact.PhoneNumber attribute.
        /// </summary>
        private void AddCustomerCallNumber(IDictionary<string, object> contextDictionary, List<RequestedAction> result)
        {
            // Expects a BundleParty under BundleParty. RequestActions calls this only after
            // IsPossibleToCallCustomParty has read the same key.
            BundleParty currentBundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
            if (currentBundleParty.RelatedInteractionParties.Count > 0)
            {
                IInteractionParty customerParty = null;
                // Picks the first related party that has an interaction, the same rule
                // IsPossibleToCallCustomParty applies. Coming from RequestActions, this is the
                // Customer party.
                foreach (IInteractionParty relatedCustomerInteractionParty in currentBundleParty.RelatedInteractionParties)
                {
                    if (relatedCustomerInteractionParty.RelatedInteraction != null)
                    {
                        customerParty = relatedCustomerInteractionParty;
                        break;
                    }
                }
                
                // Not Possible to call Account
                if (customerParty != null)
                {
                    // For example, a contact whose Contact.Attribute lacks Contact.PhoneNumber, or
                    // holds it empty, returns here before any user data is touched.
                    IDictionary<string, string> customerAttributes = ((IDictionary<string, object>)customerParty.RelatedInteraction.UserData).TryGetValue("Contact.Attribute") as IDictionary<string, string>;
                    if (customerAttributes == null || string.IsNullOrEmpty(customerAttributes.TryGetValue("Contact.PhoneNumber")))
                    {
                        return;
                    }
                }

                // The bundle from the context supplies both the parent UCS id and the active-call
                // check below.
                IInteractionsBundle caseService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

                //Check if Interaction has Userdata Parent UCSI
                if (caseService != null && ((IDictionary<string, object>)caseService.MainInteraction.UserData).ContainsKey("Contact.InteractionUCSId"))
                {
                    var parentUcsi = ((IDictionary<string, object>)caseService.MainInteraction.UserData)["Contact.InteractionUCSId"] as string;
                    if (!String.IsNullOrEmpty(parentUcsi))
                    {
                        // Here UserData is created only when there is a parent UCS id to write,
                        // unlike the party branches of RequestActions, which create it first.
                        var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                        if (userData == null)
                        {
                            userData = new KeyValueCollection();
                            contextDictionary.Add("UserData", userData);
                        }

                        userData["IW_ParentInteractionsUCS"] = parentUcsi;                                
                    }
                }

                if (customerParty != null)
                {
                    // Not Possible to call Contact
                    switch (customerParty.InteractionPartyType)
                    {
                        case InteractionPartyType.Customer:
                            {
                                // The contact object under Contact.Object in the customer
                                // interaction's user data supplies the numbers; without it no item
                                // is added.
                                IIWContact contactCustomer = ((IDictionary<string, object>)customerParty.RelatedInteraction.UserData).TryGetValue("Contact.Object") as IIWContact;
                                if (contactCustomer != null)
                                {
                                    // The target array and party list are built once and shared by
                                    // every action created in this call.
                                    RoutingBasedTarget[] possibleTarget = { RoutingBasedTarget.Dn, RoutingBasedTarget.Agent, RoutingBasedTarget.ACDQueue, RoutingBasedTarget.Registrar, RoutingBasedTarget.RoutingPoint, RoutingBasedTarget.Skill, RoutingBasedTarget.PhoneNumber };
                                    List<InteractionPartyType> possibleInteractionParty = new List<InteractionPartyType>() { InteractionPartyType.External, InteractionPartyType.Agent, InteractionPartyType.Customer };
                                    

                                    // Computed once for all numbers: any non-idle voice
                                    // interaction in the bundle, or no bundle at all, disables
                                    // every number item together.
                                    bool isPossible = true;
                                    if (caseService != null)
                                    {
                                        var interactions = new List<IInteraction>(caseService.Interactions);
                                        foreach (IInteraction interaction in interactions)
                                        {
                                            IInteractionVoice interactionVoice = interaction as IInteractionVoice;
                                            if (interactionVoice != null)
                                            {
                                                if (!interaction.IsIdle)
                                                {
                                                    isPossible = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        isPossible = false;
                                    }

                                    // With canMakeCall off, no number items are added at all.
                                    if (VoiceOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                                    {
                                        // Only the first data contact named PhoneNumber is used;
                                        // later entries with that name are ignored.
                                        foreach (IDataContact dataContact in contactCustomer.ListDataContact)
                                        {
                                            if (dataContact.Name == "PhoneNumber")
                                            {
                                                if (dataContact.attributeInfo == null)
                                                {
                                                    // The loop stops at the first PhoneNumber entry. An
                                                    // entry with no attribute list produces no actions.
                                                    break;
                                                }

                                                // For example, values null, A and B, with B primary,
                                                // give A Order 10 and SubOrder 0, and B Order 9 and
                                                // SubOrder 1. A null value creates no item and does
                                                // not advance the counter.
                                                int order = 0;
                                                foreach (IContactAttributeInfo attributeInfo in dataContact.attributeInfo)
                                                {
                                                    if (attributeInfo.Value != null)
                                                    {
                                                        RequestedAction action = new RequestedAction();
                                                        action.Type = "voice";
                                                        // NameId receives the formatted menu text from
                                                        // FormatMenuCall, not a resource key as in the other
                                                        // actions.
                                                        action.NameId = FormatMenuCall(attributeInfo.DisplayNameOfDescription, attributeInfo.Value);
                                                        action.ImageId = "Windows.VoiceView.MenuItemPartyMakeCall";
                                                        action.TooltipId = "Windows.VoiceView.MenuItemPartyMakeCall";

                                                        action.Order = OrderActionVoice;
                                                        // Primary numbers sort before the other voice
                                                        // actions: order 9 against 10. SubOrder keeps the
                                                        // contact's number order.
                                                        if (attributeInfo.IsPrimary)
                                                        {
                                                            action.Order = 9;
                                                        }
                                                        action.SubOrder = order++;
                                                        action.PossibleTarget = possibleTarget;
                                                        action.PossibleInteractionParty = possibleInteractionParty;
                                                        action.IsPossible = isPossible;
                                                        action.RoutingBaseAction = "MakeCall";
                                                        // The number is captured per iteration, so each
                                                        // action dials its own value.
                                                        string phoneCall = attributeInfo.Value.ToString();
                                                        action.Action = delegate()
                                                        {
                                                            // The captured number becomes Destination and
                                                            // TargetValue in MakeRoutingBaseActionForParty,
                                                            // which selects the PhoneNumber target for a
                                                            // Customer party.
                                                            this.MakeRoutingBaseActionForParty("MakeCall", contextDictionary, phoneCall);
                                                        };

                                                        result.Add(action);
                                                    }
                                                }
                                                // DataContact with attribute Name = PhoneNumber found, process done.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Menu text for a number. For example, with the prefix "Call", "Mobile" and 555 give "Call
        /// Mobile (555)", and an empty description gives "Call 555". A null number returns the raw
        /// resource key.
        /// </summary>
        private string FormatMenuCall(string description, object number)
        {
            // The prefix is the translated text of the plain make-call item, so each number line
            // starts with the same wording.
            string prefix = LanguageDictionary.Current.Translate<string>("Windows.VoiceView.MenuItemPartyMakeCall", "Text");
            if (number != null)
            {
                string format = "{0} {1}";
                string temp = "";
                if (string.IsNullOrEmpty(description))
                {
                    temp = number.ToString();
                }
                else
                {
                    // Description and number are combined as description (number). The number's
                    // ToString is used as is, with no formatting.
                    temp = description + " (" + number.ToString() + ")";
                }
                return string.Format(format, prefix, temp);
            }
            else
            {
                // A null number gives the resource key itself, not translated text.
                // AddCustomerCallNumber skips null values, so it never passes one.
                return "Windows.VoiceView.MenuItemPartyMakeCall";
            }
        }

        /// <summary>
        /// Returns true only when the first related party that has an interaction is a Customer.
        /// That party is returned in any case, or null when there is none.
        /// </summary>
        private bool IsPossibleToCallCustomParty(IDictionary<string, object> contextDictionary, out IInteractionParty interactionParty)
        {
            // Reads BundleParty from the context. A bundle party with no related parties returns
            // false with a null party.
            BundleParty currentBundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
            interactionParty = null;
            if (currentBundleParty.RelatedInteractionParties.Count > 0)
            {            
                foreach (IInteractionParty relatedCustomerInteractionParty in currentBundleParty.RelatedInteractionParties)
                {
                    if (relatedCustomerInteractionParty.RelatedInteraction != null)
                    {
                        interactionParty = relatedCustomerInteractionParty;
                        break;
                    }
                }

                if (interactionParty != null)
                {
                    // For example, a first related party of type Agent returns false, and
                    // RequestActions then checks that it is not auxiliary before offering calls.
                    switch (interactionParty.InteractionPartyType)
                    {
                        case InteractionPartyType.Customer:
                            return true;
                        default:
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds routing parameters for the first related party that has an interaction. It
        /// resolves a target by party type and hands the request to the routing manager. The
        /// routing manager may return a command, which is then executed at once.
        /// </summary>
        private void MakeRoutingBaseActionForParty(string routingBaseAction, IDictionary<string, object> contextDictionary, string customerPhoneNumber)
        {
            // BundleParty and Bundle are read at click time from the shared copy built in
            // RequestActions.
            BundleParty currentBundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
            IInteractionsBundle currentService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

            // Agent is the default target kind; the switch below changes it for customer parties
            // and other parties.
            RoutingBasedTarget routingBasedTarget = RoutingBasedTarget.Agent;
            if (currentBundleParty == null)
            {
                return;
            }

            // A bundle party with no related parties, or none with an interaction, results in no
            // routing request.
            if (currentBundleParty.RelatedInteractionParties.Count > 0)
            {
                IInteractionParty targetInteractionParty = null;
                foreach (IInteractionParty relatedInteractionParty in currentBundleParty.RelatedInteractionParties)
                {
                    if (relatedInteractionParty.RelatedInteraction != null)
                    {
                        targetInteractionParty = relatedInteractionParty;
                        break;
                    }
                }
                if (targetInteractionParty == null)
                {
                    return;
                }

                // The associated agent record is used only in the Agent case.
                CfgPerson personConfigurationToCall = targetInteractionParty.AssociatedAgent;
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // Only this variant passes the BundleParty to the routing manager; the coach
                // variant leaves it out.
                parameters["BundleParty"] = currentBundleParty;
                // If no usable voice medium exists, CommandParameter is simply absent from the
                // parameters.
                foreach (var media in container.Resolve<IAgent>().Place.ListOfMedia)
                {
                    if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") && !media.IsOutOfService && !media.IsLogOff)
                    {
                        parameters.Add("CommandParameter", media);
                        break;
                    }
                }

                // OwnerId carries the EmployeeID from Agent.ConfPerson for every target type.
                parameters.Add("OwnerId", Agent.ConfPerson.EmployeeID); 

                // For example, an Agent party becomes an Agent target with its EmployeeID as
                // TargetValue and TargetId. A Customer party becomes a PhoneNumber target that
                // dials the given number, with TargetId from Contact.Id. Any other party becomes a
                // Dn target named by the party.
                switch (targetInteractionParty.InteractionPartyType)
                {
                    case InteractionPartyType.Agent:
                        {
                            parameters.Add("TargetValue", personConfigurationToCall.EmployeeID);
                            parameters.Add("TargetId", personConfigurationToCall.EmployeeID);
                        }
                        break;
                    case InteractionPartyType.Customer:
                        {
                            routingBasedTarget = RoutingBasedTarget.PhoneNumber;
                            parameters.Add("TargetId", ((IDictionary<string, object>)targetInteractionParty.RelatedInteraction.UserData).TryGetValue("Contact.Id") as string);
                            parameters.Add("Destination", customerPhoneNumber);
                            parameters.Add("TargetValue", customerPhoneNumber);
                        }
                        break;
                    default:
                        {
                            routingBasedTarget = RoutingBasedTarget.Dn;
                            parameters.Add("Destination", targetInteractionParty.Name);
                            parameters.Add("TargetValue", targetInteractionParty.Name);
                        }
                        break;
                }

                // DisplayObject carries the bundle party's formatted object with the request.
                if (currentBundleParty != null)
                    parameters.Add("DisplayObject", currentBundleParty.FormattedObject);

                // ShareInformation runs on the context before UserData is read from it, so the
                // collection read next reflects any change it made there.
                ShareInformation(contextDictionary);

                var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;

                // A call to a customer, or from a single-party bundle, creates a new interaction.
                // In that case technical call type data is dropped, shared user data is flattened
                // into the top level, and the bundle id is set.
                if (targetInteractionParty.InteractionPartyType == InteractionPartyType.Customer || currentService.Parties.Count == 1)
                {
                    // Remove Technical data if create a new interaction
                    if (userData.ContainsKey("IW_CallType"))
                    {
                        // IW_CallType is removed only in this new-interaction case; for other
                        // targets an existing call type stays.
                        userData.Remove("IW_CallType");
                    }

                    // For example, SharedInformation holding a UserData collection with key K puts
                    // K at the top level of the user data, and then the SharedInformation entry is
                    // dropped.
                    var sharedUserData = userData.GetAsKeyValueCollection("SharedInformation");
                    if (sharedUserData != null)
                    {
                        var shared = sharedUserData.GetAsKeyValueCollection("UserData");
                        userData.Add(shared);
                        userData.Remove("SharedInformation");
                    }
                    // IW_BundleUid uses the internal BundleId here, while
                    // MakeRoutingBaseActionForAgentParty writes an external id.
                    userData["IW_BundleUid"] = currentService.BundleId;
                }
                // IW_CaseUid and AlertSection are set for every target, both from the bundle's
                // CaseId.
                userData["IW_CaseUid"] = currentService.CaseId;
                parameters.Add("UserData", userData);
                parameters.Add("AlertSection",currentService.CaseId);
                
                // The same dictionary is checked after RequestToDo returns true: a command found
                // under RoutingBaseCommand is run with the dictionary under
                // RoutingBaseCommandParameters.
                bool result = container.Resolve<IRoutingBasedManager>().RequestToDo(routingBaseAction, routingBasedTarget, parameters);
                if (result && parameters.ContainsKey("RoutingBaseCommand"))
                {
                    IChainOfCommand command = parameters["RoutingBaseCommand"] as IChainOfCommand;
                    if (command != null)
                    {
                        Dictionary<string,object> commandParameters = parameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                        // The command is executed directly with the parameter dictionary returned
                        // next to it.
                        command.Execute(commandParameters);
                    }
                }
            }
        }

        /// <summary>
        /// Coach variant of MakeRoutingBaseActionForParty. It omits ShareInformation and the bundle
        /// user data, and it marks the parameters as a coaching call before routing.
        /// </summary>
        private void MakeRoutingBaseActionCoachForParty(string routingBaseAction, IDictionary<string, object> contextDictionary, string customerPhoneNumber)
        {
            BundleParty currentBundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
            IInteractionsBundle currentService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;


            RoutingBasedTarget routingBasedTarget = RoutingBasedTarget.Agent;
            if (currentBundleParty == null)
            {
                return;
            }

            if (currentBundleParty.RelatedInteractionParties.Count > 0)
            {
                IInteractionParty targetInteractionParty = null;
                foreach (IInteractionParty relatedInteractionParty in currentBundleParty.RelatedInteractionParties)
                {
                    if (relatedInteractionParty.RelatedInteraction != null)
                    {
                        targetInteractionParty = relatedInteractionParty;
                        break;
                    }
                }
                if (targetInteractionParty == null)
                {
                    return;
                }

                CfgPerson personConfigurationToCall = targetInteractionParty.AssociatedAgent;
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                foreach (var media in container.Resolve<IAgent>().Place.ListOfMedia)
                {
                    if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") && !media.IsOutOfService && !media.IsLogOff)
                    {
                        parameters.Add("CommandParameter", media);
                        break;
                    }
                }

                parameters.Add("OwnerId", Agent.ConfPerson.EmployeeID); 

                switch (targetInteractionParty.InteractionPartyType)
                {
                    case InteractionPartyType.Agent:
                        {
                            parameters.Add("TargetValue", personConfigurationToCall.EmployeeID);
                            parameters.Add("TargetId", personConfigurationToCall.EmployeeID);
                        }
                        break;
                    case InteractionPartyType.Customer:
                        {
                            routingBasedTarget = RoutingBasedTarget.PhoneNumber;
                            parameters.Add("TargetId", ((IDictionary<string, object>)targetInteractionParty.RelatedInteraction.UserData).TryGetValue("Contact.Id") as string);
                            parameters.Add("Destination", customerPhoneNumber);
                            parameters.Add("TargetValue", customerPhoneNumber);
                        }
                        break;
                    default:
                        {
                            routingBasedTarget = RoutingBasedTarget.Dn;
                            parameters.Add("Destination", targetInteractionParty.Name);
                            parameters.Add("TargetValue", targetInteractionParty.Name);
                        }
                        break;
                }

                if (currentBundleParty != null)
                    parameters.Add("DisplayObject", currentBundleParty.FormattedObject);

                // The user data is used as found, without the new-interaction cleanup of the plain
                // variant. IW_CaseUid is the only key added here.
                KeyValueCollection userData = (contextDictionary.TryGetValue("UserData") as KeyValueCollection);

                userData["IW_CaseUid"] = currentService.CaseId;
                parameters.Add("UserData", userData);
                parameters.Add("AlertSection", currentService.CaseId);

                // SetCoachingCallType runs on the finished parameters just before the request, so
                // it sees every key set above.
                SetCoachingCallType(parameters);
                bool result = container.Resolve<IRoutingBasedManager>().RequestToDo(routingBaseAction, routingBasedTarget, parameters);
                if (result && parameters.ContainsKey("RoutingBaseCommand"))
                {
                    IChainOfCommand command = parameters["RoutingBaseCommand"] as IChainOfCommand;
                    if (command != null)
                    {
                        Dictionary<string, object> commandParameters = parameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                        command.Execute(commandParameters);
                    }
                }

            }
        }

        /// <summary>
        /// Unlike the other helpers, this one writes the routing keys into the shared context
        /// itself. It relies on TargetBundleId having been set while the actions were built.
        /// </summary>
        private void MakeRoutingBaseActionForAgentParty(string routingBaseAction, IDictionary<string, object> contextDictionary)
        {
            // Bundle here is the monitored bundle that RequestActions stored, which can differ
            // from the bundle the menu was opened on.
            BundleParty currentBundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
            IInteractionsBundle currentService = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

            RoutingBasedTarget routingBasedTarget = RoutingBasedTarget.Agent;

            if (currentBundleParty.RelatedInteractionParties.Count > 0)
            {
                IInteractionParty targetInteractionParty = null;
                foreach (IInteractionParty relatedInteractionParty in currentBundleParty.RelatedInteractionParties)
                {
                    if (relatedInteractionParty.RelatedInteraction != null)
                    {
                        targetInteractionParty = relatedInteractionParty;
                        break;
                    }
                }

                if (targetInteractionParty == null)
                {
                    return;
                }

                CfgPerson personConfigurationToCall = targetInteractionParty.AssociatedAgent;

                // ShareInformation runs on the context before UserData is read, as in
                // MakeRoutingBaseActionForParty.
                ShareInformation(contextDictionary);

                var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                if (userData == null)
                {
                    userData = new KeyValueCollection();
                }

                IIdTranslator idTranslator = container.Resolve<IIdTranslator>();

                // TargetBundleId holds the external id of the bundle the menu was opened on.
                userData["IW_BundleUid"] = contextDictionary["TargetBundleId"] as string;

                // The external case id of the monitored bundle is used here, while the other
                // helpers use the internal CaseId.
                userData["IW_CaseUid"] = currentService.GetExternalCaseId();

                // Add throws on a duplicate key, so each context copy supports only one execution
                // of this helper.
                contextDictionary.Add("OwnerId", Agent.ConfPerson.EmployeeID); 

                // Only an Agent party adds TargetValue and TargetId. Other party types route with
                // the Agent target and no target keys.
                switch (targetInteractionParty.InteractionPartyType)
                {
                    case InteractionPartyType.Agent:
                        contextDictionary.Add("TargetValue", personConfigurationToCall.EmployeeID);
                        contextDictionary.Add("TargetId", personConfigurationToCall.EmployeeID);
                        break;
                }

                contextDictionary.Add("DisplayObject", currentBundleParty.FormattedObject);
                // The shared context itself is the parameter set, so every key gathered while the
                // action was built and run reaches the routing manager, including Bundle,
                // Interaction and CommandParameter when present.
                bool result = container.Resolve<IRoutingBasedManager>().RequestToDo(routingBaseAction, routingBasedTarget, contextDictionary);
                if (result && contextDictionary.ContainsKey("RoutingBaseCommand"))
                {
                    IChainOfCommand command = contextDictionary["RoutingBaseCommand"] as IChainOfCommand;
                    if (command != null)
                    {
                        Dictionary<string, object> commandParameters = contextDictionary["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                        command.Execute(commandParameters);
                    }
                }

            }
        }

        /// <summary>
        /// Uses the indexer, so it can run more than once on a context and replaces any earlier
        /// CommandParameter. When no usable voice medium exists, the context is left unchanged.
        /// </summary>
        private void AddCommandParameterMedia(IDictionary<string, object> parameters)
        {
            foreach (var media in container.Resolve<IAgent>().Place.ListOfMedia)
            {
                if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") && !media.IsOutOfService && !media.IsLogOff)
                {
                    parameters["CommandParameter"] = media;
                    break;
                }
            }
        }

        /// <summary>
        /// Routes an action to the Destination string in the context. Only IW_CaseUid is carried,
        /// in fresh user data.
        /// </summary>
        private void MakeRoutingBaseActionForInteraction(string routingBaseAction, IDictionary<string, object> contextDictionary)
        {
            // Routes only when Interaction holds a voice interaction; otherwise nothing happens.
            IInteractionVoice voiceInteraction = contextDictionary.TryGetValue("Interaction") as IInteractionVoice;
            if (voiceInteraction != null)
            {
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                foreach (var media in container.Resolve<IAgent>().Place.ListOfMedia)
                {
                    if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") && !media.IsOutOfService && !media.IsLogOff)
                    {
                        parameters.Add("CommandParameter", media);
                        break;
                    }
                }

                // Destination may be absent, and then a null destination is sent with the Dn
                // target.
                var targetDestination = contextDictionary.TryGetValue("Destination") as string;
                RoutingBasedTarget routingBasedTarget = RoutingBasedTarget.Dn;
                parameters.Add("Destination", targetDestination);

                if (voiceInteraction != null)
                    parameters.Add("DisplayObject", voiceInteraction.FormattedObject);

                
                // Fresh user data, so nothing from the context's UserData reaches this request.
                var userData = new KeyValueCollection();
                userData.Add("IW_CaseUid", voiceInteraction.CaseId);
                parameters.Add("UserData", userData);
                parameters.Add("AlertSection", voiceInteraction.CaseId);
                bool result = container.Resolve<IRoutingBasedManager>().RequestToDo(routingBaseAction, routingBasedTarget, parameters);
                if (result && parameters.ContainsKey("RoutingBaseCommand"))
                {
                    IChainOfCommand command = parameters["RoutingBaseCommand"] as IChainOfCommand;
                    if (command != null)
                    {
                        Dictionary<string, object> commandParameters = parameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                        command.Execute(commandParameters);
                    }
                }
            }
        }

        private class IContactAttributeInfoComparer : IComparer<IContactAttributeInfo>
        {
            public int Compare(IContactAttributeInfo x, IContactAttributeInfo y)
            {
                // Every pair compares equal, so a sort through this comparer keeps no meaningful
                // order.
                return 0;
            }
        }

        /// <summary>
        /// Creates the four voice rows, with keys Origin, Consult, TransferringReason and Queue,
        /// all collapsed and read-only. InteractionUpdateCaseDataHistoric finds these rows by key,
        /// so the key strings must match there.
        /// </summary>
        public override void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData)
        {
            if (interaction.Type == "InteractionVoice")
            {
                var unidentifiedLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
                var originLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");
                var queueLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameQueue", "Text");
                var consultLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameConsult", "Text");
                var transferIndicationLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransfer", "Text");
                var transferringReasonLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameTransferringReason", "Text");

                // Origin alone starts with the unidentified text. The other rows start empty and
                // become visible only when an update gives them a value.
                caseData.Add(new CaseData
                {
                    Key = "Origin",
                    DisplayName = originLabel,
                    IsAttachedData = false,
                    DataValue = unidentifiedLabel,
                    ReadOnly = true,
                    Visibility = Visibility.Collapsed
                });
                caseData.Add(new CaseData
                {
                    Key = "Consult",
                    DisplayName = consultLabel,
                    IsAttachedData = false,
                    DataValue = "",
                    ReadOnly = true,
                    Visibility = Visibility.Collapsed
                });
                caseData.Add(new CaseData
                {
                    Key = "TransferringReason",
                    DisplayName = transferringReasonLabel,
                    IsAttachedData = false,
                    DataValue = "",
                    ReadOnly = true,
                    Visibility = Visibility.Collapsed
                });
                caseData.Add(new CaseData
                {
                    Key = "Queue",
                    DisplayName = queueLabel,
                    IsAttachedData = false,
                    DataValue = "",
                    ReadOnly = true,
                    Visibility = Visibility.Collapsed
                });
            }
        }

        /// <summary>
        /// Refreshes labels and values of the rows created in InteractionCreateCaseDataHistoric
        /// from the latest server event. Nothing happens when there is no current server
        /// interaction.
        /// </summary>
        public override void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
            // Event id 52 is handled as the "interaction monitored" event, and such an event
            // leaves the case data rows unchanged.
            const int interactionMonitoredEventId = 52;
            // All refresh work depends on the current server interaction. Its IdType, Profile,
            // Target, Originator and Queue drive the rows below.
            var serverInteraction = interaction.EntrepriseInteractionCurrent;
            if (serverInteraction != null)
            {
                // This early return keeps the origin, consult, transferring reason and queue rows
                // exactly as the previous event left them.
                if (interaction.EntrepriseLastInteractionEvent.Id == interactionMonitoredEventId)
                {
                    return;
                }
                // Labels are translated again on each update, so the display names follow the
                // current language.
                var originLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");
                var queueLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameQueue", "Text");
                var consultLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameConsult", "Text");
                var transferIndicationLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransfer", "Text");
                var transferringReasonLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameTransferringReason", "Text");

                string dnis = null;
                // The rows are looked up through the ObservableCollection view of caseDatas.
                var collectionCaseData = caseDatas as ObservableCollection<CaseData>;

                // DNIS and the outbound fallback are gathered only for voice; for other types dnis
                // stays null.
                if (interaction.Type == "InteractionVoice")
                {
                    string otherDN = interaction.EntrepriseLastInteractionEvent["OtherDN"] as string;

                    // DNIS is read from the last event. If it is empty, an outbound ASM call with
                    // a chain record falls back to IW_Outbound_PhoneNumber in user data, and then
                    // to the first chain record's phone number.
                    dnis = interaction.EntrepriseLastInteractionEvent["DNIS"] as string;

                    // Outbound ASM special case
                    if (string.IsNullOrEmpty(dnis) && interaction.IsOutboundASM && interaction.HasOutboundChainRecord)
                    {
                        if (interaction.UserData != null && ((IDictionary<string, object>)interaction.UserData).ContainsKey("IW_Outbound_PhoneNumber"))
                        {
                            dnis = ((IDictionary<string, object>)interaction.UserData)["IW_Outbound_PhoneNumber"] as string;
                        }
                        else
                        {
                            if (interaction.OutboundChainRecord != null && interaction.OutboundChainRecord.Records != null && interaction.OutboundChainRecord.Records.Count > 0)
                            {
                                // Records is only enumerated, so the first record is reached
                                // through MoveNext. The Count > 0 guard above makes sure MoveNext
                                // lands on an element.
                                var first_record = interaction.OutboundChainRecord.Records.GetEnumerator();
                                first_record.MoveNext();
                                dnis = first_record.Current.PhoneNumber;
                            }
                        }
                    }
                }

                var noLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");

                // Rows are found by key. A missing row gives null and its update is skipped, so a
                // list without these rows is left as it is.
                var originCaseData = collectionCaseData.Cast<CaseData>().Where(caseData => caseData.Key == "Origin").FirstOrDefault();
                if (originCaseData != null)
                {
                    originCaseData.DisplayName = originLabel;
                }
                var consultCaseData = collectionCaseData.Cast<CaseData>().Where(caseData => caseData.Key == "Consult").FirstOrDefault();
                if (consultCaseData != null)
                {
                    consultCaseData.DisplayName = consultLabel;
                }
                var transferringReasonCaseData = collectionCaseData.Cast<CaseData>().Where(caseData => caseData.Key == "TransferringReason").FirstOrDefault();
                if (transferringReasonCaseData != null)
                {
                    transferringReasonCaseData.DisplayName = transferringReasonLabel;
                }
                var queueCaseData = collectionCaseData.Cast<CaseData>().Where(caseData => caseData.Key == "Queue").FirstOrDefault();
                if (queueCaseData != null)
                {
                    queueCaseData.DisplayName = queueLabel;
                }

                var interactionVoice = interaction as IInteractionVoice;

                // The monitoring or coaching display takes precedence over the internal and
                // external origin texts.
                if (interactionVoice != null && interactionVoice.IsMonitoredByMe)
                {
                    // Monitored or Coached case display
                    string firstParty = "";
                    string secondParty = "";

                    if (interactionVoice.InteractionParties != null && interactionVoice.InteractionParties.Count > 0)
                    {
                        // The first two entries of InteractionParties feed the two slots of the
                        // monitoring text, in list order.
                        firstParty = interactionVoice.InteractionParties[0].Name;
                        if (interactionVoice.InteractionParties.Count > 1)
                        {
                            secondParty = interactionVoice.InteractionParties[1].Name;
                        }
                    }

                    // This flag is sticky per extension instance, not per interaction. Once any
                    // monitored update has seen both parties named, it stays true, and later
                    // updates that lack a name no longer overwrite the origin row.
                    if (!areBothPartiesIdentified)
                    {
                        areBothPartiesIdentified = !string.IsNullOrEmpty(firstParty) && !string.IsNullOrEmpty(secondParty);
                    }

                    // Monitored by default, fallback to Coaching is approriate
                    string monitoringLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.MonitoringCall", "Text");
                    // Coaching switches to the coaching text; any other mode keeps the monitoring
                    // text.
                    if (interactionVoice.MonitoringMode == SupervisorMode.Coaching)
                    {
                        monitoringLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.CoachingCall", "Text");
                    }

                    if (originCaseData != null)
                    {
                        // The first update writes the row, with "unidentified" for any missing
                        // party. After both parties have been seen, only updates that still name
                        // both parties rewrite it. A party dropping out therefore does not turn
                        // the row back to "unidentified".
                        if (!areBothPartiesIdentified || (!string.IsNullOrEmpty(firstParty) && !string.IsNullOrEmpty(secondParty)))
                        {
                            // The translated text serves as the composite format and receives two
                            // arguments. For example, first party A with no second party gives the
                            // format applied to A and the unidentified text.
                            originCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, monitoringLabel, string.IsNullOrEmpty(firstParty) ? noLabel : string.Format(CultureInfo.InvariantCulture, "{0}", firstParty), string.IsNullOrEmpty(secondParty) ? noLabel : string.Format(CultureInfo.InvariantCulture, "{0}", secondParty));
                        }
                        // Visibility is set even when the value was not rewritten.
                        originCaseData.Visibility = Visibility.Visible;
                    }
                }
                else if (serverInteraction.IdType.Internal != null)
                {
                    // Internal is nullable; a null value leaves the origin row as it was.
                    if (serverInteraction.IdType.Internal.Value)
                    {
                        // Inbound internal call: the label text depends on consultation and on
                        // Dialing, and the destination comes from Tag.
                        if (serverInteraction.IdType.Direction == MediaDirectionType.In)
                        {
                            var originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalCallFrom", "Text");
                            if (interaction.IsMarkedConsultation)
                            {
                                originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConsultationCallFrom", "Text");
                            }
                            // Dialing takes precedence over the consultation label because it is
                            // checked last.
                            if (serverInteraction.State.Equals(InteractionStateType.Dialing))
                            {
                                originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalPreview", "Text");
                            }

                            if (originCaseData != null)
                            {
                                // The origin text reads its destination from a formatted label
                                // that something else has placed in Tag. When Tag holds no
                                // IFormattedDisplayLabel, the value is left as it was and only
                                // visibility changes.
                                var shortDNLabel = originCaseData.Tag as IFormattedDisplayLabel;
                                if (shortDNLabel != null)
                                {
                                    // For example, with a Tag label formatted as 1234, the value
                                    // becomes the internal-call-from text applied to 1234.
                                    originCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, originLabelText, string.Format("{0}", shortDNLabel.FormattedString));
                                }
                                originCaseData.Visibility = Visibility.Visible;

                                // Mandatory when called during consultation through One Step
                                if (serverInteraction.Profile == ProfileType.OneStepOutboundConferenceCall)
                                {
                                    // A one-step outbound conference call rewrites the value with
                                    // the consultation text, replacing what was written just
                                    // above; Dialing still switches to the preview text.
                                    var consultLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConsultationCallFrom", "Text");
                                    if (serverInteraction.State.Equals(InteractionStateType.Dialing))
                                    {
                                        consultLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalPreview", "Text");
                                    }

                                    if (shortDNLabel != null)
                                    {
                                        originCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, consultLabelText, string.Format("{0}", shortDNLabel.FormattedString));
                                    }
                                    originCaseData.Visibility = Visibility.Visible;
                                }
                            }
                        }
                        else if (serverInteraction.IdType.Direction == MediaDirectionType.Out && originCaseData != null)
                        {
                            // Outbound internal call: the value is always written, with an empty
                            // destination when Tag holds no formatted label.
                            var originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalCallTo", "Text");
                            if (interaction.IsMarkedConsultation)
                            {
                                originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConsultationCallTo", "Text");
                            }
                            var destinationName = "";
                            var shortDNLabel = originCaseData.Tag as IFormattedDisplayLabel;
                            if (shortDNLabel != null)
                            {
                                destinationName = shortDNLabel.FormattedString;
                            }

                            originCaseData.DataValue = string.Format(CultureInfo.InvariantCulture , originLabelText, string.Format("{0}", destinationName));
                            originCaseData.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // This is the same sticky pattern as areBothPartiesIdentified. After a
                        // DNIS has been seen once, an event without DNIS no longer replaces the
                        // shown number with "unidentified".
                        if (!isSinglePartyIdentified)
                        {
                            isSinglePartyIdentified = !string.IsNullOrEmpty(dnis);
                        }

                        // External call: the inbound text is applied to the DNIS, and the outbound
                        // text to the Tag label.
                        if (serverInteraction.IdType.Direction == MediaDirectionType.In)
                        {
                            var originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInboundCallTo", "Text");
                            if (serverInteraction.State.Equals(InteractionStateType.Dialing))
                            {
                                originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalPreview", "Text");
                            }

                            if (originCaseData != null)
                            {
                                // Write the row while no DNIS has been seen yet, or whenever this
                                // event carries one.
                                if (!isSinglePartyIdentified || !string.IsNullOrEmpty(dnis))
                                {
                                    // For example, a first event without DNIS writes the inbound
                                    // text with the unidentified label, and a later event with
                                    // 5550 rewrites it. A further event without DNIS then leaves
                                    // 5550 shown.
                                    originCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, originLabelText, string.IsNullOrEmpty(dnis) ? noLabel : string.Format(CultureInfo.InvariantCulture, "{0}", dnis));
                                }
                                originCaseData.Visibility = Visibility.Visible;
                            }
                        }
                        else if (serverInteraction.IdType.Direction == MediaDirectionType.Out && originCaseData != null)
                        {
                            var originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextOutboundCallTo", "Text");
                            // Campaign wording needs a non-empty chain record list; without one
                            // the plain outbound text remains.
                            if (interaction.OutboundChainRecord != null && interaction.OutboundChainRecord.Records != null && interaction.OutboundChainRecord.Records.Count > 0)
                            {
                                if (interaction.IsRescheduled)
                                {
                                    // Records is guarded non-empty above, so Current is the first
                                    // record. Its ScheduledMode decides between the personal and
                                    // the campaign rescheduled label.
                                    var first_record = interaction.OutboundChainRecord.Records.GetEnumerator();
                                    first_record.MoveNext();

                                    // A personal callback gets the personal rescheduled text;
                                    // every other scheduled mode gets the campaign one.
                                    bool isPersonalCallback = first_record.Current.ScheduledMode == CallBackType.Personal;
                                    if (isPersonalCallback)
                                    {
                                        originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledPersonalCallTo", "Text");
                                    }
                                    else
                                    {
                                        originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledCampaignCallTo", "Text");
                                    }
                                }
                                else
                                {
                                    originLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.OutboundCampaignCallTo", "Text");
                                }
                            }

                            var shortDNLabel = originCaseData.Tag as IFormattedDisplayLabel;
                            if (shortDNLabel != null)
                            {
                                originCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, originLabelText, string.Format("{0}", shortDNLabel.FormattedString));
                            }
                            originCaseData.Visibility = Visibility.Visible;
                        }
                    }
                }

                if (consultCaseData != null)
                {
                    // Only blind transfer and one-step conference calls show the consult row; any
                    // other profile collapses it.
                    if (serverInteraction.Profile == ProfileType.BlindTransfer || serverInteraction.Profile == ProfileType.OneStepConferenceCall)
                    {
                        var otherThreadLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransferredCall", "Text");
                        if (serverInteraction.Profile == ProfileType.OneStepConferenceCall)
                        {
                            // OneStepConferenceCall normally shows "conferenced". The
                            // "transferred" wording is kept only for a monitored or silently
                            // monitored voice interaction that has a non-null party list with
                            // fewer than 2 entries.
                            if (interactionVoice == null || (!interactionVoice.IsMonitored && !interactionVoice.IsSilentMonitoring) || interaction.InteractionParties == null || interaction.InteractionParties.Count >= 2)
                            {
                                // Conferenced call
                                otherThreadLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConferencedCall", "Text");
                            }
                        }
                        // A known target overrides both wordings with "transferred to". Otherwise
                        // the originator is shown with the wording chosen above.
                        if (serverInteraction.Target != null)
                        {
                            otherThreadLabelText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransferredCallTo", "Text");
                            // EvalutePartyThread writes the value, for an identified party once at
                            // once and again after evaluation.
                            EvalutePartyThread(consultCaseData, otherThreadLabelText, interaction, serverInteraction.Target);
                        }
                        else if (serverInteraction.Originator != null)
                        {
                            // Without a target, the originator is shown with the transferred or
                            // conferenced text chosen above.
                            EvalutePartyThread(consultCaseData, otherThreadLabelText, interaction, serverInteraction.Originator);
                        }
                        else
                        {
                            // With neither party known, the unidentified text fills the format.
                            consultCaseData.DataValue = string.Format(CultureInfo.InvariantCulture, otherThreadLabelText, string.Format("{0}", noLabel));
                        }
                        consultCaseData.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        consultCaseData.Visibility = Visibility.Collapsed;
                    }
                }

                if (transferringReasonCaseData != null)
                {
                    var consultLine = "";
                    if (interaction.Type == "InteractionVoice")
                    {
                        // The consult line is attached data under CaseDataKeys.ConsultCallKey.
                        // Non-voice interactions leave it empty, which collapses the row.
                        consultLine = interaction.GetAttachedData(CaseDataKeys.ConsultCallKey) as string;
                    }
                    if (!string.IsNullOrEmpty(consultLine))
                    {
                        transferringReasonCaseData.DataValue = consultLine;
                        transferringReasonCaseData.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        transferringReasonCaseData.Visibility = Visibility.Collapsed;
                    }
                }

                if (queueCaseData != null)
                {
                    // A null queue list collapses the row as well.
                    if (serverInteraction.Queue != null)
                    {
                        var queueInfo = "";
                        // The queue names are joined with commas, with no leading separator. For
                        // example, queues "Q1" and "Q2" give "Q1,Q2". An empty or all-empty list
                        // collapses the row.
                        foreach (string queue in serverInteraction.Queue)
                        {
                            if (!string.IsNullOrEmpty(queueInfo))
                            {
                                queueInfo = queueInfo + "," + queue;
                            }
                            else
                            {
                                queueInfo = queueInfo + queue;
                            }
                        }

                        if (!string.IsNullOrEmpty(queueInfo))
                        {
                            queueCaseData.DataValue = queueInfo;
                            queueCaseData.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            queueCaseData.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        queueCaseData.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a case data row with formatText applied to a party name. For an identified party
        /// it writes DisplayName at once. It then resolves the formatted name in the background and
        /// posts the result to the UI thread.
        /// </summary>
        private void EvalutePartyThread(CaseData caseData, string formatText, IInteraction interaction, IParty party)
        {
            if (caseData != null && interaction != null)
            {
                IFormattedObject formattedObject;
                // The deferred path needs a current server interaction and an identified party;
                // every other case takes the inline path below.
                if (interaction.EntrepriseInteractionCurrent != null && party != null && party.IsIdentified)
                {
                    // The raw party name is stored in Tag so the row keeps the party identity
                    // while the asynchronous evaluation runs.
                    caseData.Tag = party.Name;
                    // DisplayName is shown at once, so the row has a value before the deferred
                    // evaluation finishes.
                    caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", party.DisplayName));
                    asyncDelegatePublisher.Handle(() =>
                      {
                          // EvaluateParty is called inside the delegate handed to the publisher,
                          // and the dispatcher callback below captures its result from there.
                          formattedObject = interaction.EvaluateParty(party);
                          // WPF objects bound to case data must be updated on the dispatcher
                          // thread. Application.Current can be null during shutdown, and then the
                          // update is skipped.
                          Application.Current?.Dispatcher.Invoke(() =>
                          {
                              // Exceptions from the late update are swallowed, so the row keeps
                              // the DisplayName text written synchronously.
                              try
                              {
                                  caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", formattedObject.FormattedString));
                                  // The formatted object is released once its string has been
                                  // copied into the row.
                                  formattedObject.Release();
                              }
                              catch
                              {}
                          });
                      });
                }
                else
                {
                    // An unidentified party, or no server interaction, is evaluated synchronously
                    // on the calling thread.
                    formattedObject = interaction.EvaluateParty(party);
                    // As in the deferred path, Release follows as soon as the string has been
                    // written into the row.
                    caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", formattedObject.FormattedString));
                    formattedObject.Release();
                } 
            }
        }

        /// <summary>
        /// A new list is returned on each read, so a caller can change it without affecting later
        /// reads.
        /// </summary>
        public IList<string> SupportedMedia
        {
            get { return new List<string> { "voice" }; }
        }

        /// <summary>
        /// Name of the chain of command used to close a voice interaction when that is possible.
        /// </summary>
        public string CloseInteractionCommand
        {
            get
            {
                return "InteractionVoiceIfPossibleCloseInteraction";
            }
        }

        /// <summary>
        /// Name of the chain of command that is asked whether a voice interaction can be closed.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
            get
            {
                return "InteractionVoiceIsPossibleToClose";
            }
        }
    }
}
