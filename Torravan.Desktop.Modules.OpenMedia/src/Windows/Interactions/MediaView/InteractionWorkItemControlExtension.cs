/*
 * Builds the user-interface pieces and action lists for the "InteractionWorkItem" interaction
 * type. View construction goes through the view manager into named regions of either a bundle view
 * or an interaction-bar view, always keyed by the interaction id so the matching remove call can
 * find them again. Icons and image keys come from localized dictionary entries keyed by the work
 * item's media type, falling back to a "Default" entry and then to built-in pack URIs.
 * RequestActions turns a context dictionary into menu actions for one-step transfer, workbin open
 * and mark-done, and pull from contact history. Those actions capture values at request time and
 * run chain-of-commands later.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
    /// <summary>
    /// Plugs work-item interactions into the interaction control extension mechanism, sharing the
    /// container and helper methods of InteractionControlExtension.
    /// </summary>
    internal class InteractionWorkItemControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        /// <summary>
        /// Relative pack path used when no localized ImageUrl exists or the localized one fails to
        /// load.
        /// </summary>
        private const string DefaultImageUrl = "/Torravan.Desktop.WPFCommon;component/Images/Media/workitem.png";
        /// <summary>
        /// Absolute pack URI of the fallback .ico, used both for WPF icons and for System.Drawing
        /// icons.
        /// </summary>
        private const string DefaultIco = "pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/workitem.ico";
        /// <summary>
        /// Base sort order of the actions built here; each added action gets this plus the number
        /// already in the list.
        /// </summary>
        private const int OrderActionWorkItem = 100;

        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private IConfigManager configManager;
        private ILogger log;
        /// <summary>
        /// Dictionary key pattern for per-media-type images; for a MediaType of "mytype" it yields
        /// "InteractionWorkItem.Image.mytype", and "Default" fills it for the fallback entry.
        /// </summary>
        private string Format = "InteractionWorkItem.Image.{0}";

        public InteractionWorkItemControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, IConfigManager configManager, ILogger log)
            : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.configManager = configManager;
            // Child logger so messages from this extension carry its own name.
            this.log = log.CreateChildLogger("InteractionWorkItemControlExtension");
        }

        /// <summary>
        /// A control may be created only for a work item that is not pending and has not ended;
        /// other interaction types are always refused.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            return interaction.Type == "InteractionWorkItem" && !interaction.IsPending && interaction.State != InteractionStateType.Ended;
        }

        /// <summary>
        /// Tries the bundle view first, then the interaction bar, and returns true on the first
        /// path that builds its views. Returns false for other types, or when neither view is in
        /// the context, or when both attempts throw.
        /// </summary>
        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionWorkItem")
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;
                // The "as" cast yields null when the entry is not a bundle view, which sends
                // control on to the interaction-bar path.
                IBundleView bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    try
                    {
                        // Copies the bundle view's context, so adding "Interaction" below does not
                        // change the dictionary the bundle view itself holds.
                        IDictionary<string, object> viewContext = new Dictionary<string, object>(((IView)bundleView).Context as IDictionary<string, object>);
                        if (viewContext != null)
                        {
                            viewContext["Interaction"] = interaction;
                        }
                        // Both views are registered under the interaction id as their view name;
                        // RemoveInteractionControl relies on that id to remove them from the same
                        // two regions.
                        object interactionView = viewManager.InstantiateDynamicViewInRegion(bundleView, "InteractionsBundleRegion", "WorkItemView", interaction.InteractionId, viewContext).View;
                        object toolbarView = viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionWorkItemToolbarView", interaction.InteractionId, viewContext).View;
                        ((IDictionary<string, object>)interaction.UserData)["InteractionView"] = interactionView;
                        // Listeners receive the work-item view, its toolbar, the bundle view and
                        // the context copy together, after the view has been stored in the
                        // interaction's UserData.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, interactionView, toolbarView, bundleView, viewContext));
                        return true;
                    }
                    catch (Exception exception)
                    {
                        log.Error("CreateInteractionControl " + interaction + ",  Exception", exception);
                    }
                }

                // Reached both when no bundle view was supplied and when building the bundle views
                // threw. In the second case only the toolbar is then attempted on the interaction
                // bar.
                IView interactionBarView = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                if (interactionBarView != null)
                {
                    try
                    {
                        // The interaction bar gets the toolbar view only, not the work-item
                        // content view, and it receives a copy of the caller's context.
                        viewManager.InstantiateDynamicViewInRegion(interactionBarView, "BundleToolbarContainerRegion", "InteractionWorkItemToolbarView", interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>));
                        return true;
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine("AddInteraction, InteractionBarBundleView " + interactionBarView + ", Exception", exception);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors CreateInteractionControl: a bundle view in the context wins, and the interaction
        /// bar is cleaned up only when no bundle view is present.
        /// </summary>
        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionWorkItem")
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;
                IBundleView bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    // Removes by the interaction id used as the view name at creation, first the
                    // toolbar and then the content view.
                    viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    viewManager.RemoveViewInRegion(bundleView, "InteractionsBundleRegion", interaction.InteractionId);
                    return;
                }
                IView interactionBarView = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                if (interactionBarView != null)
                {
                    viewManager.RemoveViewInRegion(interactionBarView, "BundleToolbarContainerRegion", interaction.InteractionId);
                }
            }
        }

        /// <summary>
        /// Builds the mouse-over detail view in the region the caller names. Returns false if the
        /// context lacks a view or a non-empty region, or if instantiation throws.
        /// </summary>
        public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionWorkItem")
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;
                try
                {
                    IView view = contextDictionary.TryGetValue("View") as IView;
                    string region = contextDictionary.TryGetValue("Region") as string;
                    if (view != null && !string.IsNullOrEmpty(region))
                    {
                        // The view name is the view type plus the id, so for id "00A1" it is
                        // "InteractionWorkItemMouseOverDetailView00A1", distinct from the plain-id
                        // name used for the content view.
                        viewManager.InstantiateDynamicViewInRegion(view, region, "InteractionWorkItemMouseOverDetailView", "InteractionWorkItemMouseOverDetailView" + interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>));
                        return true;
                    }
                }
                catch (Exception exception)
                {
                    log.Error("CreateInteractionToolTipViewInRegion, InteractionWorkItem " + interaction.InteractionId + ", Exception", exception);
                }
            }
            return false;
        }

        /// <summary>
        /// Work items supply no recorded silent-monitoring icon.
        /// </summary>
        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Returns the dictionary key callers use to look up the work item's image, or null when
        /// the interaction is not a work item.
        /// </summary>
        public override string GetImageDefinitionKey(IInteraction interaction)
        {
            IInteractionWorkItem workItem = interaction as IInteractionWorkItem;
            if (workItem != null)
            {
                string key = string.Format(Format, workItem.MediaType);
                string imageUrl = LanguageDictionary.Current.Translate<string>(key, "ImageUrl");
                string resourceKey = LanguageDictionary.Current.Translate<string>(key, "ResourceKey");
                // The media-specific key counts as defined if it has either an ImageUrl or a
                // ResourceKey; only when both are empty does the "Default" key get returned.
                if (!string.IsNullOrEmpty(imageUrl) || !string.IsNullOrEmpty(resourceKey))
                {
                    return key;
                }
                return string.Format(Format, "Default");
            }
            return null;
        }

        /// <summary>
        /// Resolves a WPF image for a work item, choosing the "Ico" or "ImageUrl" dictionary
        /// property according to source. Falls back from the media-type entry to the "Default"
        /// entry to the built-in constant, and to the constant again if loading throws.
        /// </summary>
        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            IInteractionWorkItem workItem = interaction as IInteractionWorkItem;
            if (workItem == null)
            {
                return null;
            }

            // Any source other than Ico is treated as an ordinary image URL.
            bool isIco = source.Equals(InteractionMediaIconSource.Ico);
            string imagePath = "";
            string property = isIco ? "Ico" : "ImageUrl";
            try
            {
                // Errors from the dictionary lookups are swallowed, leaving imagePath at whatever
                // was last assigned, which may be empty; the empty case is handled below.
                imagePath = LanguageDictionary.Current.Translate<string>(string.Format(Format, workItem.MediaType), property);
                if (string.IsNullOrEmpty(imagePath))
                {
                    imagePath = LanguageDictionary.Current.Translate<string>(string.Format(Format, "Default"), property);
                }
            }
            catch
            {
            }

            ImageSource result;
            // Images are loaded as BitmapImage from a relative-or-absolute URI; icons are loaded
            // below with BitmapFrame.
            if (!isIco)
            {
                if (string.IsNullOrEmpty(imagePath))
                {
                    imagePath = DefaultImageUrl;
                }
                try
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
                    image.EndInit();
                    // BeginInit/EndInit must bracket the UriSource assignment; EndInit is where
                    // the image is created from the URI, so a bad path surfaces there and is
                    // caught below.
                    result = image;
                }
                catch (Exception exception)
                {
                    // A failed load is logged as a warning and replaced with the built-in image;
                    // the replacement is not guarded, so a failure there propagates.
                    log.Warn("GetInteractionMediaIcon " + interaction + ",Exception", exception);
                    BitmapImage defaultImage = new BitmapImage();
                    defaultImage.BeginInit();
                    defaultImage.UriSource = new Uri(DefaultImageUrl, UriKind.RelativeOrAbsolute);
                    defaultImage.EndInit();
                    result = defaultImage;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(imagePath))
                {
                    imagePath = DefaultIco;
                }
                try
                {
                    // For example, with no dictionary entry for either the media type or
                    // "Default", imagePath becomes DefaultIco and the frame is created from that
                    // pack URI.
                    result = BitmapFrame.Create(new Uri(imagePath, UriKind.RelativeOrAbsolute));
                }
                catch (Exception exception)
                {
                    log.Warn("GetInteractionMediaIcon " + interaction + ",Exception", exception);
                    result = BitmapFrame.Create(new Uri(DefaultIco, UriKind.RelativeOrAbsolute));
                }
            }
            return result;
        }

        /// <summary>
        /// Work items supply no silent-monitoring icon.
        /// </summary>
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Same lookup chain as the Ico branch of GetInteractionMediaIcon, but produces a
        /// System.Drawing.Icon through WPFCommon.Utils.GetIcon.
        /// </summary>
        public System.Drawing.Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            IInteractionWorkItem workItem = interaction as IInteractionWorkItem;
            if (workItem == null)
            {
                return null;
            }

            string iconPath = "";
            string format = "InteractionWorkItem.Image.{0}";
            string property = "Ico";
            try
            {
                // The local format string duplicates the Format field, so both icon methods read
                // the same dictionary entries.
                iconPath = LanguageDictionary.Current.Translate<string>(string.Format(format, workItem.MediaType), property);
                if (string.IsNullOrEmpty(iconPath))
                {
                    iconPath = LanguageDictionary.Current.Translate<string>(string.Format(format, "Default"), property);
                }
            }
            catch
            {
            }

            System.Drawing.Icon icon;
            try
            {
                // No DefaultIco substitution happens before this call when both lookups are empty;
                // only an exception here switches to the built-in icon.
                icon = WPFCommon.Utils.GetIcon(new Uri(iconPath, UriKind.RelativeOrAbsolute));
            }
            catch (Exception exception)
            {
                log.Warn("GetInteractionMediaDrawingIcon " + interaction + ",Exception", exception);
                icon = WPFCommon.Utils.GetIcon(new Uri(DefaultIco, UriKind.RelativeOrAbsolute));
            }
            return icon;
        }

        /// <summary>
        /// Maps the interaction state to a localized "Text" label. A null interaction, one without
        /// a current enterprise interaction, or one that is not open media all get the
        /// "NotConnected" label.
        /// </summary>
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            string key = "";
            if (interaction == null)
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
            }
            if (interaction.EntrepriseInteractionCurrent == null)
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
            }
            IInteractionOpenMedia openMedia = interaction as IInteractionOpenMedia;
            if (openMedia == null)
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
            }
            switch (interaction.State)
            {
                // An established interaction shows "Transferring" while a transfer is in progress
                // and "Connected" otherwise.
                case InteractionStateType.Established:
                    if (openMedia.IsTransferring)
                    {
                        key = "State.Interaction.Transferring";
                    }
                    else
                    {
                        key = "State.Interaction.Connected";
                    }
                    break;
                case InteractionStateType.Dialing:
                case InteractionStateType.Ringing:
                    key = "State.Interaction.Presented";
                    break;
                case InteractionStateType.HeldDialing:
                case InteractionStateType.HeldRinging:
                    key = "State.Interaction.HeldPresented";
                    break;
                // A held work item is labelled the same as a connected one.
                case InteractionStateType.Held:
                    key = "State.Interaction.Connected";
                    break;
                case InteractionStateType.Ended:
                    key = "State.Interaction.Ended";
                    break;
                case InteractionStateType.Abandonned:
                    key = "State.Interaction.Abandonned";
                    break;
                case InteractionStateType.Redirected:
                    key = "State.Interaction.Redirected";
                    break;
                case InteractionStateType.Queued:
                    key = "State.Interaction.Queued";
                    break;
                case InteractionStateType.Dropped:
                    key = "State.Interaction.Dropped";
                    break;
                case InteractionStateType.Busy:
                    key = "State.Interaction.Busy";
                    break;
                // Any state not listed, including ones added to the enum later, gets the "Unknown"
                // label.
                default:
                    key = "State.Interaction.Unknown";
                    break;
            }
            return LanguageDictionary.Current.Translate<string>(key, "Text");
        }

        /// <summary>
        /// Name of the command run before the interaction is closed.
        /// </summary>
        public string BeforeCloseCommand
        {
            get { return "InteractionOpenMediaWorkflow"; }
        }

        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
        }

        /// <summary>
        /// Returns the actions this extension offers for the given target, possibly an empty list.
        /// Each action's delegates capture the context and values gathered here and use them when
        /// invoked later.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // Works on a copy of the caller's dictionary, so values merged by the validation
            // delegate below never reach the caller's context.
            Dictionary<string, object> contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);
            List<RequestedAction> actions = new List<RequestedAction>();

            switch (target)
            {
                case ActionTarget.RoutingBase:
                {
                    // One-step transfer: looks through the bundle for an open-media interaction
                    // whose Type equals the requested capacity, breaking at the first match.
                    IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
                    IInteractionOpenMedia currentInteraction = contextDictionary.TryGetValue("Interaction") as IInteractionOpenMedia;
                    IInteractionOpenMedia openMedia = null;
                    if (bundle != null)
                    {
                        foreach (IInteraction interaction in bundle.Interactions)
                        {
                            openMedia = interaction as IInteractionOpenMedia;
                            if (openMedia != null && openMedia.Type == capacity)
                            {
                                break;
                            }
                        }
                    }
                    // No candidate interaction means no transfer action is offered.
                    if (openMedia == null)
                    {
                        return actions;
                    }

                    RequestedAction requestedAction = new RequestedAction();
                    requestedAction.Type = null;
                    requestedAction.NameId = "Windows.ToolbarWorkitemView.MenuItemOneStepTransferDialer";
                    requestedAction.ImageId = "Windows.ToolbarWorkitemView.MenuItemOneStepTransferDialer";
                    requestedAction.TooltipId = "Windows.ToolbarWorkitemView.MenuItemOneStepTransferDialer";

                    // The generic dialer keys set above stay in place unless a media-specific key
                    // has a translation. For MediaType "mytype" the key tried is
                    // "Windows.ToolbarWorkitemView.MenuItemOneStepTransferDialer.mytype", checked
                    // separately for Text, Tooltip and ImageUrl or ResourceKey.
                    requestedAction.Type = openMedia.MediaType;
                    string mediaKeyFormat = "Windows.ToolbarWorkitemView.MenuItemOneStepTransferDialer.{0}";
                    string mediaKey = string.Format(mediaKeyFormat, openMedia.MediaType);
                    string translation = LanguageDictionary.Current.Translate<string>(mediaKey, "Text");
                    if (!string.IsNullOrEmpty(translation))
                    {
                        requestedAction.NameId = mediaKey;
                    }
                    translation = LanguageDictionary.Current.Translate<string>(mediaKey, "Tooltip");
                    if (!string.IsNullOrEmpty(translation))
                    {
                        requestedAction.TooltipId = mediaKey;
                    }
                    translation = LanguageDictionary.Current.Translate<string>(mediaKey, "ImageUrl");
                    string resourceKey = LanguageDictionary.Current.Translate<string>(mediaKey, "ResourceKey");
                    if (!string.IsNullOrEmpty(translation) || !string.IsNullOrEmpty(resourceKey))
                    {
                        requestedAction.ImageId = mediaKey;
                    }

                    // The list is still empty here, so the transfer action's order is 100.
                    requestedAction.Order = OrderActionWorkItem + actions.Count;
                    // The transfer may target an agent, an agent group, a skill or an interaction
                    // queue.
                    requestedAction.PossibleTarget = new RoutingBasedTarget[]
                    {
                        RoutingBasedTarget.Agent,
                        RoutingBasedTarget.AgentGroup,
                        RoutingBasedTarget.Skill,
                        RoutingBasedTarget.InteractionQueue
                    };
                    // Read once when actions are requested; a later change on the interaction does
                    // not update this flag.
                    requestedAction.IsPossible = openMedia.IsItPossibleToOneStepTransfer;
                    requestedAction.RoutingBaseAction = "OneStepTransfer";
                    // Runs with contextDictionary as it stands at invocation, including any keys
                    // merged in by a previous Validation call, because both delegates share the
                    // same dictionary.
                    requestedAction.Action = () => ExcecuteRoutingBaseAction(contextDictionary);
                    // Validation rejects anything that is not a string-keyed dictionary. Otherwise
                    // it overwrites same-named keys in the captured context with the caller's
                    // parameters, adds the command parameter interaction, and validates for
                    // "OneStepTransfer". The caller's parameters are updated through UpdateContext
                    // only when validation passes.
                    requestedAction.Validation = contextParameters =>
                    {
                        IDictionary<string, object> parameters = contextParameters as IDictionary<string, object>;
                        if (parameters == null)
                        {
                            return false;
                        }
                        foreach (string key in parameters.Keys)
                        {
                            contextDictionary[key] = parameters[key];
                        }
                        AddCommandParameterInteraction(contextDictionary);
                        if (Validation(contextDictionary, "OneStepTransfer"))
                        {
                            UpdateContext(contextDictionary, parameters);
                            return true;
                        }
                        return false;
                    };
                    actions.Add(requestedAction);
                    break;
                }
                // Workbin actions are offered only for work-item media types; items with no media
                // type or with "email", "chat" or "voice" are left to other handlers.
                case ActionTarget.Workbin:
                {
                    string mediaType = contextDictionary.TryGetValue("mediaType") as string;
                    WorkbinInteraction workbinInteraction = contextDictionary.TryGetValue("interaction") as WorkbinInteraction;
                    if (workbinInteraction != null)
                    {
                        // When a workbin interaction object is present its own MediaType is
                        // checked, and the separate "mediaType" entry is then not checked at all.
                        if (string.IsNullOrEmpty(workbinInteraction.MediaType) || workbinInteraction.MediaType == "email" || workbinInteraction.MediaType == "chat" || workbinInteraction.MediaType == "voice")
                        {
                            break;
                        }
                    }
                    else if (string.IsNullOrEmpty(mediaType) || mediaType == "email" || mediaType == "chat" || mediaType == "voice")
                    {
                        break;
                    }

                    // The three lists are filled in parallel, so index i of each describes the
                    // same selected interaction.
                    int nbInteractions = 0;
                    List<string> interactionsIdsList = new List<string>();
                    List<string> interactionsMediaTypesList = new List<string>();
                    List<string> parentIdsList = new List<string>();
                    if (contextDictionary.ContainsKey("nbInteractions"))
                    {
                        // With nbInteractions 2 this reads "interactionId0", "mediaType0",
                        // "parentId0" and then the same keys ending in 1. The value must be a
                        // boxed int or the cast throws.
                        nbInteractions = (int)contextDictionary.TryGetValue("nbInteractions");
                        for (int index = 0; index < nbInteractions; index++)
                        {
                            interactionsIdsList.Add(contextDictionary.TryGetValue("interactionId" + index) as string);
                            interactionsMediaTypesList.Add(contextDictionary.TryGetValue("mediaType" + index) as string);
                            parentIdsList.Add(contextDictionary.TryGetValue("parentId" + index) as string);
                        }
                    }
                    else
                    {
                        // A single selection uses the unsuffixed keys and the shared mediaType;
                        // without an interaction id no workbin actions are offered.
                        string interactionId = contextDictionary.TryGetValue("interactionId") as string;
                        if (string.IsNullOrEmpty(interactionId))
                        {
                            break;
                        }
                        nbInteractions = 1;
                        interactionsIdsList.Add(interactionId);
                        interactionsMediaTypesList.Add(mediaType);
                        parentIdsList.Add(contextDictionary.TryGetValue("parentId") as string);
                    }

                    // An nbInteractions of 0 leaves both lists empty, so neither workbin action is
                    // added.
                    if (interactionsIdsList.Count > 0 && interactionsMediaTypesList.Count > 0)
                    {
                        string workbinId = contextDictionary.TryGetValue("workbinId") as string;
                        string workbinParam = contextDictionary.TryGetValue("workbinParam") as string;

                        RequestedAction requestedActionOpen = new RequestedAction();
                        requestedActionOpen.Type = mediaType;
                        requestedActionOpen.NameId = "Windows.WorkbinWorkItemView.MenuItemInteractionActionFromWorkbinOpen";
                        requestedActionOpen.TooltipId = "Windows.WorkbinWorkItemView.MenuItemInteractionActionFromWorkbinOpen";
                        requestedActionOpen.ImageId = "Windows.WorkbinWorkItemView.MenuItemInteractionActionFromWorkbinOpen";
                        // Open is first in the list and gets order 100; mark-done follows with
                        // 101.
                        requestedActionOpen.Order = OrderActionWorkItem + actions.Count;
                        requestedActionOpen.IsPossible = true;
                        requestedActionOpen.IsPossibleOnMultipleInteractions = false;
                        requestedActionOpen.IsDefault = true;
                        // Open applies to one interaction only and is the default action. It runs
                        // the multi-interaction workbin chain with
                        // "InteractionOpenMediaPullFromWorkbinById" as the per-item command.
                        requestedActionOpen.Action = () =>
                        {
                            Dictionary<string, object> parameters = new Dictionary<string, object>
                            {
                                { "WorkbinId", workbinId },
                                { "WorkbinParameter", workbinParam },
                                { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                            };
                            // NameId is read when the action runs, not when it is built.
                            parameters.Add("BasicActionNameDicoId", requestedActionOpen.NameId);
                            parameters.Add("SingleActionChainOfCommandName", "InteractionOpenMediaPullFromWorkbinById");
                            // Rebuilds the indexed interactionId/mediaType keys from the captured
                            // lists, in the layout read above; parent ids are collected but not
                            // passed on.
                            parameters.Add("nbInteractions", nbInteractions);
                            for (int index = 0; index < nbInteractions; index++)
                            {
                                parameters.Add("interactionId" + index, interactionsIdsList[index]);
                                parameters.Add("mediaType" + index, interactionsMediaTypesList[index]);
                            }
                            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                            WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, parameters, null);
                        };
                        actions.Add(requestedActionOpen);

                        RequestedAction requestedActionMarkDone = new RequestedAction();
                        requestedActionMarkDone.Type = mediaType;
                        requestedActionMarkDone.NameId = "Workbins.Workitem.MenuItemInteractionActionFromWorkbinMarkDone";
                        requestedActionMarkDone.TooltipId = "Workbins.Workitem.MenuItemInteractionActionFromWorkbinMarkDone";
                        requestedActionMarkDone.ImageId = "Workbins.Workitem.MenuItemInteractionActionFromWorkbinMarkDone";
                        requestedActionMarkDone.Order = OrderActionWorkItem + actions.Count;
                        // Whether mark-done is allowed comes from the
                        // "InteractionWorkspace.WorkItem.canMarkDone" task option, and the action
                        // may apply to several interactions at once.
                        requestedActionMarkDone.IsPossible = OpenMediaOptions.Default.Task["InteractionWorkspace.WorkItem.canMarkDone"];
                        requestedActionMarkDone.IsPossibleOnMultipleInteractions = true;
                        requestedActionMarkDone.BasicName = "MarkDone";
                        requestedActionMarkDone.IsDefault = false;
                        requestedActionMarkDone.Action = () =>
                        {
                            string confirmMessage = null;
                            // The singular confirmation text is used for exactly one interaction,
                            // the plural text for any other count.
                            if (nbInteractions == 1)
                            {
                                confirmMessage = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Workbins.Workitem.MessageBoxConfirmMarkDone", "String", "Are you sure you want to Mark this interaction as Done?", typeof(string)) as string;
                            }
                            else
                            {
                                confirmMessage = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.InteractionManagement.MessageBoxConfirmMultipleMarkDone", "String", "Are you sure you want to Mark all selected interactions Done?", typeof(string)) as string;
                            }
                            // The parent window from the context is passed along for the
                            // confirmation, together with the same workbin id, parameter and alert
                            // section as the open action.
                            Dictionary<string, object> parameters = new Dictionary<string, object>
                            {
                                { "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window },
                                { "WorkbinId", workbinId },
                                { "WorkbinParameter", workbinParam },
                                { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                            };
                            parameters.Add("BasicActionNameDicoId", requestedActionMarkDone.NameId);
                            parameters.Add("SingleActionChainOfCommandName", "InteractionManagementMarkDone");
                            parameters.Add("ConfirmMessageText", confirmMessage);
                            parameters.Add("nbInteractions", nbInteractions);
                            for (int index = 0; index < nbInteractions; index++)
                            {
                                parameters.Add("interactionId" + index, interactionsIdsList[index]);
                                parameters.Add("mediaType" + index, interactionsMediaTypesList[index]);
                            }
                            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                            WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, parameters, null);
                        };
                        actions.Add(requestedActionMarkDone);
                    }
                    break;
                }
                // Pull from contact history is offered only for a non-empty, non-email media type
                // that the options enable for pulling, and only with a non-empty interaction id.
                case ActionTarget.InteractionActionFromContactHistory:
                {
                    string mediaType = contextDictionary.TryGetValue("mediaType") as string;
                    if (!string.IsNullOrEmpty(mediaType) && "email" != mediaType && OpenMediaOptions.Default.WorkItemPullFromHistoryIsEnabled(mediaType))
                    {
                        string interactionId = contextDictionary.TryGetValue("interactionId") as string;
                        if (!string.IsNullOrEmpty(interactionId))
                        {
                            // Without a supplied alert section, warnings from the pull go to
                            // "ContactHistory".
                            string alertSection = contextDictionary.TryGetValue("AlertSection") as string;
                            if (string.IsNullOrEmpty(alertSection))
                            {
                                alertSection = "ContactHistory";
                                log.Warn("RequestActions()InteractionActionFromContactHistory: AlertSection is null or empty - setting to ContactHistory.");
                            }
                            OpenMediaOptions.CreateNewInstance(configManager);

                            RequestedAction pullAction = null;
                            string caseUid = null;
                            bool sameMedia = false;
                            // The pulled interaction is attached to the current case unless that
                            // case already holds an open-media interaction of the same media type;
                            // in that case no case id is sent.
                            ICase currentCase = contextDictionary.TryGetValue("Case") as ICase;
                            if (currentCase != null)
                            {
                                caseUid = currentCase.CaseId;
                                sameMedia = IsSameMedia(currentCase.Interactions, mediaType);
                                if (sameMedia)
                                {
                                    caseUid = null;
                                }
                            }

                            string bundleUid = null;
                            // A bundle view in the context supplies the bundle id. Otherwise the
                            // case's main bundle is used, but only when the case has no
                            // interaction of the same media type.
                            IBundleView bundleView = contextDictionary.TryGetValue("Bundle") as IBundleView;
                            if (bundleView != null)
                            {
                                bundleUid = bundleView.Model.Bundle.BundleId;
                            }
                            else if (currentCase != null && currentCase.MainInteractionsBundle != null && !sameMedia)
                            {
                                bundleUid = currentCase.MainInteractionsBundle.BundleId;
                            }

                            // Asks the "InteractionOpenMediaCanPullInteraction" chain whether
                            // pulling is allowed. The answer is read back from the "result" entry
                            // of the parameter dictionary, and a missing entry counts as not
                            // allowed.
                            IDictionary<string, object> canPullParameters = new Dictionary<string, object>();
                            IChainOfCommand canPullCommand = commandManager.GetChainOfCommandByName("InteractionOpenMediaCanPullInteraction");
                            bool canPull = false;
                            canPullParameters.Add("CommandParameter", contextDictionary);
                            canPullCommand.Execute(canPullParameters);
                            if (canPullParameters.ContainsKey("result"))
                            {
                                canPull = (bool)canPullParameters["result"];
                            }

                            // Nothing is added when pulling is not allowed.
                            if (canPull)
                            {
                                // The pull action is still listed when the UCS connection is not
                                // open, but with IsPossible set to false.
                                IUcsConnectionState ucsConnectionState = container.Resolve<IUcsConnectionState>();
                                bool ucsConnected = false;
                                if (ucsConnectionState != null && ucsConnectionState.IsUcsConnectionOpened)
                                {
                                    ucsConnected = true;
                                }
                                string sourceId = contextDictionary.TryGetValue("SourceId") as string;
                                string sourceType = contextDictionary.TryGetValue("SourceType") as string;

                                pullAction = new RequestedAction();
                                pullAction.Type = mediaType;
                                pullAction.NameId = "Windows.WorkitemView.MenuItemInteractionActionPull";
                                pullAction.TooltipId = "Windows.WorkitemView.MenuItemInteractionActionPull";
                                pullAction.ImageId = "Windows.WorkitemView.MenuItemInteractionActionPull";
                                pullAction.Order = OrderActionWorkItem + actions.Count;
                                pullAction.IsPossible = ucsConnected;
                                // Runs "InteractionOpenMediaPullById" asynchronously with the
                                // interaction id, its source, the alert section and the case and
                                // bundle ids chosen above, any of which may be null.
                                pullAction.Action = () =>
                                {
                                    IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("InteractionOpenMediaPullById");
                                    WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, new Dictionary<string, object>
                                    {
                                        { "CommandParameter", interactionId },
                                        { "SourceId", sourceId },
                                        { "SourceType", sourceType },
                                        { "WarningMessageTarget", alertSection },
                                        { "CaseUid", caseUid },
                                        { "BundleUid", bundleUid }
                                    }, null);
                                };
                            }
                            if (pullAction != null)
                            {
                                actions.Add(pullAction);
                            }
                        }
                    }
                    break;
                }
            }
            return actions;
        }

        /// <summary>
        /// Returns null rather than a list of media names.
        /// </summary>
        public IList<string> SupportedMedia
        {
            get { return null; }
        }

        /// <summary>
        /// Name of the command used to close the interaction.
        /// </summary>
        public string CloseInteractionCommand
        {
            get { return "InteractionWorkItemSearchAndMoveToWorkbin"; }
        }

        /// <summary>
        /// Name of the command that checks whether the interaction may be closed.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
            get { return "InteractionWorkItemPossibleToMoveToWorkbin"; }
        }

        /// <summary>
        /// True when any open-media interaction in the list has exactly this MediaType, using the
        /// case-sensitive string comparison of ==. Non-open-media entries are ignored, and an empty
        /// list gives false.
        /// </summary>
        private bool IsSameMedia(IList<IInteraction> interactions, string mediaType)
        {
            foreach (IInteraction interaction in interactions)
            {
                IInteractionOpenMedia openMedia = interaction as IInteractionOpenMedia;
                if (openMedia != null && openMedia.MediaType == mediaType)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
