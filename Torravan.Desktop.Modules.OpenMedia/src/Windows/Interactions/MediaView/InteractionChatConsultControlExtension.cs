/*
 * Plugs chat-consultation interactions into the desktop's interaction views. It decides when a
 * control may be created, places a chat view and a consult toolbar into bundle regions of a host
 * view taken from a context dictionary, and removes them again by interaction id. It also builds a
 * mouse-over detail view, supplies chat icons and a translated state label, and offers one
 * party-release menu action. The view methods first match the type string
 * "InteractionChatConsult", then look up host views under the keys "BundleView" and
 * "InteractionBarInteractionView". Removal must use the same region names and interaction id that
 * creation used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Visibility = Torravan.Enterprise.Model.ComponentModel.Visibility;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
    #region Enterprise


    /// <summary>
    /// Extension for consult chats, built with the Unity container (passed to the base), the view
    /// manager used for every region operation, the command manager used by the menu action, and a
    /// logger.
    /// </summary>
    internal class InteractionChatConsultControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        #region Constants
        /// <summary>
        /// Passed as Order on the release-party menu action that RequestActions builds.
        /// </summary>
        private const int OrderActionChatConsultation = 40;
        #endregion

        #region Variables

        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private readonly ILogger log;
        #endregion

        #region Constructor

        public InteractionChatConsultControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, ILogger log)
            : base(container)
        {
            // A child logger tagged with the class name, so error entries from the catch blocks
            // below can be told apart.
            this.log = log.CreateChildLogger("InteractionChatConsultControlExtension");
            this.viewManager = viewManager;
            this.commandManager = commandManager;
        }
        #endregion

        #region IInteractionControlExtension Members

        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            // The type must match exactly and the interaction must no longer be pending;
            // CreateInteractionControl itself does not check IsPending.
            return interaction.Type == "InteractionChatConsult" && !interaction.IsPending;
        }

        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionChatConsult")
            {
                
                //// Case 1 - Displaying IBundleView
                var dictionaryContext = context as IDictionary<string, object>;
                // Case 1: the host is a bundle view, which receives both the chat view and the
                // toolbar.
                var bundleView = dictionaryContext.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    try
                    {
                        // Copies the host's context so that adding "Interaction" leaves the shared
                        // host dictionary unchanged; if the host context is not a string-object
                        // dictionary, the copy constructor throws and the catch below handles it.
                        var localContext = new Dictionary<string, object>(((IView)bundleView).Context as IDictionary<string, object>);
                        //  Filling the new context for the new views first
                        if (localContext != null)
                        {
                            // Views created from this context find the interaction under the key
                            // "Interaction".
                            localContext["Interaction"] = interaction;
                        }

                        // Both views are registered under the interaction id, in
                        // "InteractionsBundleRegion" and "BundleToolbarContainerRegion";
                        // RemoveInteractionControl removes them with the same pair of values.
                        var interactionViewContent = viewManager.InstantiateDynamicViewInRegion(bundleView, "InteractionsBundleRegion", "ChatView", interaction.InteractionId, localContext).View;
                        var interactionToolbarViewContent = viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionChatConsultToolbarView", interaction.InteractionId, localContext).View;

                        // Keeps the chat view on the interaction under "InteractionView" so code
                        // holding only the interaction can reach it.
                        interaction.UserData["InteractionView"] = interactionViewContent;
                        // The event carries the toolbar view rather than the chat view, together
                        // with the bundle host and the enriched context.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, interactionToolbarViewContent, null, bundleView, localContext));
                        // On success case 2 is skipped, even when the context also holds an
                        // interaction-bar view.
                        return true;
                    } catch (Exception ex)
                    {
                        // A failure is only logged; control falls through to case 2 instead of
                        // returning.
                        log.Error("CreateInteractionControl , BundleView " + bundleView + ", Exception", ex);
                    }
                }

                ///  Case 2 - Displaying IBundleView in the CollapsibleView
                var interactionBarBundleView = dictionaryContext.TryGetValue("InteractionBarInteractionView") as IView;
                // Case 2 adds only the toolbar; no chat view, UserData entry or event is produced
                // here, and the copied context gets no "Interaction" entry.
                if (interactionBarBundleView != null)
                {
                    try
                    {
                        var localContext = new Dictionary<string, object>(interactionBarBundleView.Context as IDictionary<string, object>);
                        var interactionToolbarViewContent = viewManager.InstantiateDynamicViewInRegion(interactionBarBundleView, "BundleToolbarContainerRegion", "InteractionChatConsultToolbarView", interaction.InteractionId, localContext).View;

                        return true;
                    } catch (Exception ex)
                    {
                        log.Error("AddInteraction, InteractionBarBundleView " + interactionBarBundleView + ", Exception", ex);
                    }
                }
            }
            // Reached for another interaction type, when neither host view is present, or when
            // each attempt threw.
            return false;
        }

        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionChatConsult")
            {
                var dictionaryContext = context as IDictionary<string, object>;
                // Both host keys are checked independently, so a single call clears whichever
                // hosts are present.
                var bundleView = dictionaryContext.TryGetValue("BundleView") as IBundleView;

                if (bundleView != null)
                {
                    // Removes the toolbar and then the chat view, each by the interaction id used
                    // at creation.
                    viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    viewManager.RemoveViewInRegion(bundleView, "InteractionsBundleRegion", interaction.InteractionId);
                }
                
                var interactionBarBundleView = dictionaryContext.TryGetValue("InteractionBarInteractionView") as IView;
                if (interactionBarBundleView != null)
                {
                    // The interaction-bar host only ever received the toolbar, so that is the only
                    // view removed from it.
                    viewManager.RemoveViewInRegion(interactionBarBundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                }
            }
        }


        public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionChatConsult")
            {
                var dictionaryContext = context as IDictionary<string, object>;
                try
                {
                    // The caller supplies the parent view under "View" and the target region name
                    // under "Region".
                    var parentView = dictionaryContext.TryGetValue("View") as IView;
                    var regionName = dictionaryContext.TryGetValue("Region") as string;

                    // If either value is missing or the region name is empty, the method returns
                    // false without logging.
                    if (parentView != null && !string.IsNullOrEmpty(regionName))
                    {
                        // The id is prefixed with "ChatMouseOverDetail", which keeps it apart from
                        // the bare interaction id used by the chat and toolbar views; the view
                        // gets a copy of the whole caller context.
                        var interactionViewContent = viewManager.InstantiateDynamicViewInRegion(parentView, regionName, "ChatMouseOverDetailView", "ChatMouseOverDetail" + interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>)).View;
                        return true;
                    }
                } catch (Exception ex)
                {
                    log.Error("CreateInteractionToolTipViewInRegion, InteractionChatConsult " + interaction.InteractionId + ", Exception", ex);
                }
            }
            return false;
        }


        public override string GetImageDefinitionKey(IInteraction interaction)
        {
            // Any IInteractionChatConsult gets the chat image key; every other interaction gets
            // null.
            if (interaction as IInteractionChatConsult != null)
            {
                return "Common.Images.Media.Chat";
            }
            return null;
        }

        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            if (interaction as IInteractionChatConsult != null)
            {
                // Every source except ToolTip gets a BitmapImage from the translated "ImageUrl"
                // value; ToolTip gets a frame decoded from the translated "Ico" value.
                if (!source.Equals(InteractionMediaIconSource.ToolTip))
                {
                    var imageSource = new System.Windows.Media.Imaging.BitmapImage();
                    // WPF requires UriSource to be set between BeginInit and EndInit.
                    imageSource.BeginInit();
                    imageSource.UriSource = new Uri(LanguageDictionary.Current.Translate<String>("Common.Images.Media.Chat", "ImageUrl"), UriKind.RelativeOrAbsolute);
                    imageSource.EndInit();
                    return imageSource;
                }
                return System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<String>("Common.Images.Media.Chat", "Ico"), UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        /// <summary>
        /// No recorded silent-monitoring icon is provided for this media.
        /// </summary>
        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// No silent-monitoring icon is provided for this media.
        /// </summary>
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }


        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            // This test uses IInteractionChat, so any chat interaction gets the chat.ico resource
            // from the WPFCommon assembly via a pack URI.
            if (interaction as IInteractionChat != null)
            {
                return Utils.GetIcon(new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/chat.ico", UriKind.RelativeOrAbsolute));
            }
            return null;

        }

        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            // Every path below assigns a key before the translation call, so this initial value is
            // never translated.
            string labelKey = "";
            // A null interaction, or one with no current enterprise interaction, is labelled as
            // not connected before any state is read.
            if (interaction == null)
            {
                return LanguageDictionary.Current.Translate<String>("State.Interaction.NotConnected", "Text");
            }
            else if (interaction.EntrepriseInteractionCurrent == null)
            {
                return LanguageDictionary.Current.Translate<String>("State.Interaction.NotConnected", "Text");
            }


            IInteractionParty[] arrayParties = null;
            if (bundleParty != null)
            {
                // Copies the parties under the collection's SyncRoot, so the scan below runs on a
                // snapshot without holding the lock.
                lock (((ICollection)bundleParty.RelatedInteractionParties).SyncRoot)
                {
                    arrayParties = new IInteractionParty[bundleParty.RelatedInteractionParties.Count];
                    bundleParty.RelatedInteractionParties.CopyTo(arrayParties, 0);
                }
            }

            var isPartyInCoachingInteraction = false;

            if (arrayParties != null)
            {
                // Only the first party whose RelatedInteraction is this same object is examined;
                // the loop breaks there whether or not that party qualifies.
                foreach (IInteractionParty interactionParty in arrayParties)
                {
                    if (interactionParty.RelatedInteraction == interaction)
                    {
                        // A local supervisor party marks the user as the one coaching this
                        // consultation.
                        if (interactionParty.Visibility == Visibility.Local && interactionParty.IsSupervisor)
                        {
                            isPartyInCoachingInteraction = true;
                        }
                        break;
                    }
                }
            }

            // Example for Active: with a local supervisor party found and a main interaction not
            // monitored by me, the label is Coaching; once the main interaction is monitored by
            // me, the label is Coached whatever the party flag says.
            switch (interaction.State)
            {
                case InteractionStateType.Active:
                    // MainInteraction is reachable only through IInteractionChatConsult; for any
                    // other type it stays null, so Coached cannot be chosen in the Active case.
                    var interactionChatConsult = interaction as IInteractionChatConsult;
                    IInteraction mainInteraction = null;
                    if (interactionChatConsult != null)
                    {
                        mainInteraction = interactionChatConsult.MainInteraction;
                    }

                    if (isPartyInCoachingInteraction)
                    {
                        if (mainInteraction != null && mainInteraction.IsMonitoredByMe)
                        {
                            labelKey = "State.Interaction.Coached";
                        }
                        else
                        {
                            labelKey = "State.Interaction.Coaching";
                        }
                    }
                    else
                    {
                        if (mainInteraction != null && mainInteraction.IsMonitoredByMe)
                        {
                            labelKey = "State.Interaction.Coached";
                        }
                        else
                        {
                            labelKey = "State.Interaction.Connected";
                        }
                    }
                    break;


                // An interaction that is new or held is labelled Presented.
                case InteractionStateType.New:
                case InteractionStateType.Held:
                    labelKey = "State.Interaction.Presented";
                    break;

                case InteractionStateType.HeldActive:
                case InteractionStateType.HeldNew:
                    labelKey = "State.Interaction.HeldPresented";
                    break;

                // For Monitored only IsMonitoredByMe decides; the party scan above has no effect
                // here.
                case InteractionStateType.Monitored:
                    if (interaction.IsMonitoredByMe)
                    {
                        labelKey = "State.Interaction.Coached";
                    }
                    else
                    {
                        labelKey = "State.Interaction.Coaching";
                    }
                    break;
                case InteractionStateType.Finished:
                case InteractionStateType.Canceled:
                    labelKey = "State.Interaction.Ended";
                    break;
                case InteractionStateType.Redirected:
                    labelKey = "State.Interaction.Redirected";
                    break;
                case InteractionStateType.Queued:
                    labelKey = "State.Interaction.Queued";
                    break;
                case InteractionStateType.Abandonned:
                    labelKey = "State.Interaction.Dropped";
                    break;
                case InteractionStateType.Busy:
                    labelKey = "State.Interaction.Busy";
                    break;
                // Any state not listed, including values added to the enum later, falls back to
                // the Unknown label.
                default:
                    labelKey = "State.Interaction.Unknown";
                    break;
            }

            // Every key is resolved through its "Text" property in the current language
            // dictionary.
            return LanguageDictionary.Current.Translate<String>(labelKey, "Text");
        }

        public string BeforeCloseCommand
        {
            get
            {
                // No command is supplied to run before closing.
                return null;
            }
        }

        /// <summary>
        /// Consult chats make no change to the case-view context.
        /// </summary>
        public void UpdateCaseViewContextBeforeCreateCaseView(Object context, IInteraction interaction)
        {
        }

        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // The context must be a Dictionary<string, object> itself; with any other type the
            // cast gives null and the copy constructor throws, and nothing here catches that.
            var localContext = new Dictionary<string, object>(context as Dictionary<string, object>);
            var actions = new List<RequestedAction>();
            switch (target)
            {
                case ActionTarget.Menu:
                    {
                        var interactionParty = localContext.TryGetValue("InteractionParty") as IChatParty;
                        var interaction = localContext.TryGetValue("Interaction") as IInteractionChatConsult;
                        // The release entry is offered only for a non-supervisor party in a
                        // consultation whose own visibility is not Local.
                        if (interaction != null 
                            && interactionParty != null 
                            && !interactionParty.IsSupervisor
                            && interaction.MyVisibility != Visibility.Local )
                        {
                            // Whether the item is enabled comes from the party; the lambda
                            // captures that party and, when invoked, runs the
                            // "InteractionChatReleasePartyFromConsult" chain asynchronously with
                            // the party as CommandParameter.
                            actions.Add(new RequestedAction
                            {
                                Type = "chat",
                                NameId = "Windows.ChatView.MenuItemPartyDeleteFromConsult",
                                ImageId = "Windows.ChatView.MenuItemPartyDeleteFromConsult",
                                TooltipId = "Windows.ChatView.MenuItemPartyDeleteFromConsult",
                                Order = OrderActionChatConsultation,
                                IsPossible = interactionParty.IsItPossibleToReleasePartyFromConference,
                                Action = () =>
                                {
                                    var chainOfCommand = commandManager.GetChainOfCommandByName("InteractionChatReleasePartyFromConsult");
                                    Utils.ExecuteAsynchronousCommand(chainOfCommand, new Dictionary<string, object> { { "CommandParameter", interactionParty } }, null);
                                }
                            });
                        }
                        break;
                    }


                // Each of these targets adds nothing, so the caller gets an empty list.
                case ActionTarget.ConferenceConsultation:
                    break;
                case ActionTarget.DropDownButtonCreateConsult:
                    break;
                case ActionTarget.OneActionButtonConferenceConsultation:
                    break;
                case ActionTarget.BottomButton:
                    break;
                case ActionTarget.MouseOver:
                    break;
            }
            return actions;
        }

        public IList<string> SupportedMedia
        {
            get
            {
                // Builds a new one-item list on each read, so callers may change it without
                // affecting later reads.
                return new List<string>(new[] { "chat" });
            }
        }

        public string CloseInteractionCommand
        {
            get
            {
                // Returns an empty string rather than null for the close command.
                return "";
            }
        }

        public string PossibleToCloseInteractionCommand
        {
            get
            {
                // Returns an empty string rather than null for the close-possibility command.
                return "";
            }
        }

        #endregion
    }

    #endregion
}
