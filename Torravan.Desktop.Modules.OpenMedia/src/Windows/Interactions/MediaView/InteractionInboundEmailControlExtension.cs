/*
 * Connects inbound e-mail interactions to the desktop's interaction framework. It creates and
 * removes the e-mail and toolbar views in a bundle or the interaction bar, and supplies tooltips,
 * icons, state labels and command names for this media. RequestActions builds the context-menu
 * actions for routing-based transfer and forward, address picking, workbin items and contact
 * history. Each action is a RequestedAction whose lambdas capture values read while the menu is
 * built. The optional Validation merges the caller's parameters into a captured dictionary before
 * Action reads it. Most actions end by running a named chain of commands with a parameter
 * dictionary. Multiple interactions are passed as indexed keys such as interactionId0, mediaType0,
 * interactionId1.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using System.Windows.Documents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Infrastructure;
using System.Windows.Media;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Enterprise.Interaction;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Modules.Contacts;
using Tomers.WPF.Localization;
using System.Windows.Threading;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailForwardView;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

#pragma warning disable 1591

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
	/// <summary>
	/// The container used by every Resolve call in this class is handed to the base class by the
	/// constructor. Services such as the agent, the UCS connection state and the contact services
	/// are therefore looked up at the moment each method runs, not stored in fields.
	/// </summary>
	class InteractionInboundEmailControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        /// <summary>
        /// Base sort order for every menu action built here. Most actions add the number of actions
        /// already in the list, so their Order values follow the order in which they are added:
        /// Reply 50, Reply All 51, Open 52.
        /// </summary>
        private const int OrderActionEmailInbound = 50;
        /// <summary>
        /// Used to create views in named regions and to remove them again with the same region
        /// names and keys.
        /// </summary>
        private readonly IViewManager viewManager;
        /// <summary>
        /// Looks up chains of commands by name. Nearly every menu action ends by fetching a chain
        /// here and running it with a parameter dictionary.
        /// </summary>
        private readonly ICommandManager commandManager;
        /// <summary>
        /// Only read in the history branch of RequestActions, where it builds a fresh
        /// OpenMediaOptions instance whose task flags govern Reply, Reply All and in-line forward.
        /// </summary>
        private IConfigManager configManager;

        /// <summary>
        /// Child logger named after this class. Errors caught while creating views, tooltips or
        /// Print actions are written here and then swallowed, so the caller only sees a false
        /// result or a shorter action list.
        /// </summary>
        private ILogger log;

        #region Constructors
        /// <summary>
        /// All dependencies come in through the constructor. Only configManager is not readonly,
        /// but nothing else in the class assigns it.
        /// </summary>
        public InteractionInboundEmailControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, IConfigManager configManager, ILogger log)
            : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.configManager = configManager;
            // The child logger name tags every message from this extension, which helps tell its
            // log lines apart from other interaction extensions.
            this.log = log.CreateChildLogger("InteractionInboundEmailControlExtension");
        }
        #endregion

        #region IInteractionControlExtension Members
        /// <summary>
        /// The type test comes first and short-circuits, so IsPending and State are read only for
        /// interactions of type "InteractionInboundEmail". An e-mail in any state other than
        /// Replied qualifies once it is no longer pending.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            // Panels are created only for inbound e-mails that are not pending and not in the
            // Replied state.
            return
                (interaction.Type == "InteractionInboundEmail")
                && !interaction.IsPending
                && interaction.State != Torravan.Enterprise.Model.Interaction.InteractionStateType.Replied;
        }

        /// <summary>
        /// Returns true as soon as one view set is created. The bundle view is tried first, then
        /// the interaction bar view. It returns false when the type does not match, when the
        /// context holds neither view, or when every attempt throws.
        /// </summary>
        public bool CreateInteractionControl(IInteraction interaction, Object context)
        {
            // An exact, case-sensitive comparison with the interaction's type string, the same
            // test used by the other view methods of this class.
            if (interaction.Type == "InteractionInboundEmail")
            {
                // The as-cast gives null when the caller's context is not a string-keyed
                // dictionary, so callers must pass their context in that form.
                var contextDictionary = context as IDictionary<string, Object>;
                // A bundle view takes priority. If creating the bundle panels throws, the error is
                // logged and the interaction bar path is still tried.
                var view = contextDictionary.TryGetValue("BundleView") as IBundleView;
                // Only an IBundleView under the "BundleView" key selects the bundle path. Another
                // object under that key yields null and falls through to the interaction bar path.
                if (view != null)
                {
                    try
                    {
                        // A copy of the bundle context with the interaction added, so the view
                        // gets its own dictionary and the bundle context is not changed.
                        var controlContext = new Dictionary<string, object>(view.Context as IDictionary<string, object>);
                        // Setting "Interaction" overwrites any value copied from the bundle
                        // context, so the new views always see the interaction being added, not
                        // one left over from an earlier call.
                        if (controlContext != null) controlContext["Interaction"] = interaction;

                        // Both views are keyed by the interaction id. RemoveInteractionControl
                        // uses the same keys to remove them.
                        var emailInteractionView = viewManager.InstantiateDynamicViewInRegion(view, "InteractionsBundleRegion", "InboundEmailView", interaction.InteractionId, controlContext).View;
                        // The toolbar receives the same controlContext instance as the e-mail
                        // view, so both read the same "Interaction" entry and any later change to
                        // that dictionary is visible to both.
                        var toolbarView = viewManager.InstantiateDynamicViewInRegion(view, "BundleToolbarContainerRegion", "InteractionInboundEmailToolbarView", interaction.InteractionId, controlContext).View;
                        // The e-mail view is stored on the interaction so that other code can find
                        // it through UserData.
                        interaction.UserData["InteractionView"] = emailInteractionView;
                        // Raised only after both views exist and UserData holds the view. Handlers
                        // can therefore look up the view through the interaction. They also
                        // receive the bundle view and the context that were used.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, emailInteractionView, toolbarView, view, controlContext));
                        // Returning here skips the interaction bar path, so a bundle-hosted e-mail
                        // never also gets an interaction bar toolbar.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // The interaction's string form is logged with the exception. The method
                        // then goes on to the interaction bar path rather than returning.
                        log.Error("CreateInteractionControl " + interaction + ",  Exception", ex);
                    }
                }

                // Read only when the bundle path is skipped or has thrown. The same context
                // dictionary is used for both lookups.
                var viewInInteractionBar = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                if (viewInInteractionBar != null)
                {
                    try
                    {
                        // In the interaction bar only the toolbar is created, from a plain copy of
                        // the caller's context without an "Interaction" entry. No e-mail view is
                        // stored in UserData and no view-created event is raised on this path.
                        var toolbarView = viewManager.InstantiateDynamicViewInRegion(viewInInteractionBar, "BundleToolbarContainerRegion", "InteractionInboundEmailToolbarView", interaction.InteractionId, new Dictionary<string, Object>(context as IDictionary<string, Object>)).View;
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("AddInteraction, InteractionBarBundleView " + viewInInteractionBar + ", Exception", ex);
                    }
                }
            }
            // Reached for other interaction types, when neither context view is present, or after
            // both attempts have thrown.
            return false;
        }

        /// <summary>
        /// Mirrors CreateInteractionControl with the same region names and ids. Unlike creation,
        /// the interaction bar is checked only when no bundle view is present, because the two
        /// hosts are handled as alternatives here.
        /// </summary>
        public void RemoveInteractionControl(IInteraction interaction, Object context)
        {
            if (interaction.Type == "InteractionInboundEmail")
            {
                var contextDictionary = context as IDictionary<string, Object>;
                var view = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (view != null)
                {
                    // The toolbar is removed before the e-mail view. Both use
                    // interaction.InteractionId as the view key, exactly as they were
                    // instantiated.
                    viewManager.RemoveViewInRegion(view, "BundleToolbarContainerRegion", interaction.InteractionId);
                    viewManager.RemoveViewInRegion(view, "InteractionsBundleRegion", interaction.InteractionId);
                    // Also removes the forward view, which is keyed by its view name, not by the
                    // interaction id.
                    viewManager.RemoveViewInRegion(view, "InteractionsBundleRegion", "InteractionInboundEmailForwardView");
                }
				else
				{
                    // Only the toolbar is removed here, because it is the only view the
                    // interaction bar path creates.
                    var viewInInteractionBar = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                    if (viewInInteractionBar != null)
                    {
                        viewManager.RemoveViewInRegion(viewInInteractionBar, "BundleToolbarContainerRegion", interaction.InteractionId);
                    }
				}
            }
        }

        /// <summary>
        /// Creates the mouse-over detail view inside a region named by the caller. Returns true
        /// only when the view was created. A missing view, a missing region name, a type mismatch
        /// or a thrown exception all give false.
        /// </summary>
        public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
        {
            if (interaction.Type == "InteractionInboundEmail")
            {
                var contextDictionary = context as IDictionary<string, Object>;
                try
                {
                    // "View" is the host view that owns the tooltip region. Without it nothing is
                    // created and false is returned.
                    var viewInToolTip = contextDictionary.TryGetValue("View") as IView;
                    // "Region" holds the name of the region inside the host view where the detail
                    // view is placed, not a view name.
                    var viewNameInToolTip = contextDictionary.TryGetValue("Region") as string;
                    if (viewInToolTip != null && !string.IsNullOrEmpty(viewNameInToolTip))
                    {
                        // The tooltip view id is the view name plus the interaction id, so each
                        // e-mail gets its own tooltip view in the region.
                        var toolTipView = viewManager.InstantiateDynamicViewInRegion(viewInToolTip, viewNameInToolTip, "InteractionInboundEmailMouseOverDetailView", "InteractionInboundEmailMouseOverDetailView" + interaction.InteractionId, new Dictionary<string, Object>(context as IDictionary<string, Object>)).View;
                        // The created view is not kept here. Callers learn only whether creation
                        // succeeded.
                        return true;
                    }
                }
                catch (Exception exc)
                {
                    // Unlike the bundle path, the log text holds the interaction id rather than
                    // the interaction's string form.
                    log.Error("CreateInteractionToolTipViewInRegion, InteractionInboundEmail " + interaction.InteractionId + ", Exception", exc);
                }
            }
            return false;
        }

        /// <summary>
        /// No recorded silent-monitoring icon is supplied for inbound e-mail, whatever interaction
        /// is passed.
        /// </summary>
        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Inbound e-mails map to the shared e-mail image key. Any other interaction, including
        /// null, returns null.
        /// </summary>
        public override string GetImageDefinitionKey(IInteraction interaction)
        {
            if (interaction as IInteractionInboundEmail != null)
            {
                return "Common.Images.Media.Email";
            }
            return null;
        }

        /// <summary>
        /// Builds a new image on every call from localized resources under the
        /// "Common.Images.Media.Email" key. The source decides which resource is used. Non-inbound
        /// interactions get null.
        /// </summary>
        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            if (interaction as IInteractionInboundEmail != null)
            {
                // Every source except the window icon gets a bitmap from the localized "ImageUrl".
                // The window icon is built from the localized "Ico" resource.
                if (!source.Equals(InteractionMediaIconSource.WindowIcon))
                {
                    // A BitmapImage must have its properties set between BeginInit and EndInit.
                    // Setting UriSource outside that pair would not be applied to the image.
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // UriKind.RelativeOrAbsolute lets the translated "ImageUrl" value be either an
                    // absolute URI or a relative pack path.
                    bitmapImage.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Email", "ImageUrl"), UriKind.RelativeOrAbsolute);
                    bitmapImage.EndInit();
                    return bitmapImage;
                }
                // The window icon is taken from the "Ico" resource through BitmapFrame.Create,
                // which builds a frame directly from the URI instead of a BitmapImage.
                return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Email", "Ico"), UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        /// <summary>
        /// No silent-monitoring media icon is supplied for any interaction.
        /// </summary>
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Unlike the WPF icons above, this System.Drawing icon comes from a fixed pack URI in the
        /// WPFCommon assembly and is not looked up through the language dictionary.
        /// </summary>
        public System.Drawing.Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            if (interaction as IInteractionInboundEmail != null)
            {
                return Utils.GetIcon(new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/email.ico", UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        /// <summary>
        /// Resolves the label in this order: a null interaction or a missing current enterprise
        /// interaction gives Unknown, a forwarding e-mail gives Forward, any other inbound e-mail
        /// gives the Inbound type label.
        /// </summary>
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            // Stays empty unless the interaction is an inbound e-mail that is not forwarding.
            var stateLabelId = "";
            // A null interaction, or one without a current enterprise interaction, gets the
            // Unknown state label.
            if (interaction == null)
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.Unknown", "Text");
            }

            if (interaction.EntrepriseInteractionCurrent == null)
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.Unknown", "Text");
            }

            if (interaction as IInteractionInboundEmail != null)
            {
                // The cast repeats the test above, so i is non-null here whenever this block runs.
                var i = interaction as IInteractionInboundEmail;
                // A forwarding e-mail is labelled Forward. Other inbound e-mails get the Inbound
                // type label.
                if (i != null && i.IsForwarding)
                {
                    return LanguageDictionary.Current.Translate<string>("State.Interaction.Forward", "Text");
                }
                // The Inbound type label is used for every non-forwarding inbound e-mail, whatever
                // its interaction state.
                stateLabelId = "Type.Interaction.Inbound";
            }
            // A non-inbound-e-mail interaction reaches here with an empty resource id.
            return LanguageDictionary.Current.Translate<string>(stateLabelId, "Text");
        }

        /// <summary>
        /// Name of the chain of commands used before an inbound e-mail is closed. It is a fixed
        /// value for every interaction.
        /// </summary>
        public String BeforeCloseCommand
        {
            get
            {
                return "InteractionEmailWorkflow";
            }
        }

        /// <summary>
        /// Inbound e-mails add nothing to the case view context, so the context reaches the case
        /// view unchanged.
        /// </summary>
        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {

        }

        /// <summary>
        /// Builds the menu actions for one target. Each case fills RequestedAction objects whose
        /// Action lambdas capture locals read now, so a click later acts on the values seen when
        /// the menu was built. A target not listed in the switch returns an empty list.
        /// </summary>
        public IList<RequestedAction> RequestActions(String capacity, ActionTarget target, object context)
        {
            // Actions are appended in display order. Several Order values are computed from this
            // list's count at the moment each action is built.
            var requestedActions = new List<RequestedAction>();

            // UCS connection state is read once, when the menu is requested. Actions gated on it
            // keep that value even if the connection changes before the user clicks.
            var ucsState = container.Resolve<IUcsConnectionState>();
            // Stays false when the connection state service resolves to null. Every action gated
            // on the UCS connection is then offered disabled.
            bool isUcsConnectionOpened = false;
            if (ucsState != null)
            {
                if (ucsState.IsUcsConnectionOpened)
                {
                    isUcsConnectionOpened = true;
                }
            }

            // A copy of the caller's context. Every action lambda built in this call captures this
            // same copy, so values merged in by one validation are seen by the following Action
            // call and the caller's own dictionary is not changed.
            var contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);

            // Each case reads its own keys from the context copy. The Workbin and history cases
            // only produce actions when media type and direction match exactly.
            switch (target)
            {
                // Offers a one-step transfer of the bundle's inbound e-mail to a routing target
                // chosen by the user.
                case ActionTarget.RightClickMouseOnInteractionInWorkbin:
                    {
                        if (contextDictionary != null)
                        {
                            // Here "Bundle" is an IInteractionsBundle model. In the history branch
                            // the same key is read as an IBundleView.
                            var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

                            IInteractionInboundEmail email = null;

                            if (bundle != null)
                            {
                                // Only the first inbound e-mail in the bundle decides whether the
                                // transfer is offered. Later interactions are not looked at.
                                foreach (var i in bundle.Interactions)
                                {
                                    email = i as IInteractionInboundEmail;
                                    if (email != null) break;
                                }
                            }

                            // One action is built for this target, so its Order works out to 50.
                            var action = new RequestedAction();

                            // The same resource id is used for the name, image and tooltip.
                            action.Type = "email";
                            action.NameId = "Windows.EmailView.MenuItemOneStepTransferDialer";
                            action.ImageId = "Windows.EmailView.MenuItemOneStepTransferDialer";
                            action.TooltipId = "Windows.EmailView.MenuItemOneStepTransferDialer";
                            // Order is 50 plus the number of actions already in the list, so the
                            // actions keep their insertion order. The first gets 50, the third 52.
                            action.Order = OrderActionEmailInbound + requestedActions.Count;
                            // These routing targets are the sources the user may pick the transfer
                            // destination from: a consulted user, the last dialed number, favorite
                            // numbers and the dial plan.
                            action.PossibleTarget = new RoutingBasedTarget[]{RoutingBasedTarget.ConsultUser,
                                                                            RoutingBasedTarget.LastNumberDialed,
                                                                            RoutingBasedTarget.FavoritesNumbers,
                                                                            RoutingBasedTarget.DialPlan};
                            // Without an inbound e-mail in the bundle the action is still
                            // returned, but disabled.
                            action.IsPossible = email != null ? ((IInteractionOpenMedia)email).IsItPossibleToOneStepTransfer : false;
                            // The same "OneStepTransfer" string is passed to Validation below.
                            // Both must name the same routing action.
                            action.RoutingBaseAction = "OneStepTransfer";
                            // Runs with contextDictionary as it stands when clicked, that is,
                            // after Validation has merged the routing parameters and the added
                            // interaction parameters into it.
                            action.Action = () =>
                            {
                                this.ExcecuteRoutingBaseAction(contextDictionary);
                            };
                            // Merges the routing parameters into the shared context copy before
                            // validating. Keys already present are overwritten, and
                            // AddCommandParameterInteraction then adds its own entries to the same
                            // dictionary. Returns false when the parameters are not a string-keyed
                            // dictionary.
                            action.Validation = (contextParameters) =>
                            {
                                // Anything other than a string-keyed dictionary, including null,
                                // fails validation before contextDictionary is touched.
                                var contextParams = contextParameters as IDictionary<string, object>;
                                if (contextParams == null)
                                    return false;

                                //Add the content of contextParameters to contextDictionary
                                foreach (var key in contextParams.Keys) contextDictionary[key] = contextParams[key];

                                //Add another parameters to contextDictionary
                                this.AddCommandParameterInteraction(contextDictionary);
                                
								//Make the validation on this interaction
                                var isValid = this.Validation(contextDictionary, "OneStepTransfer");

                                // Only a valid result makes Validation return true. The merged
                                // values stay in contextDictionary in both cases.
                                if (isValid)
                                {
                                    // The context is updated only after a successful validation. A
                                    // failed validation leaves the merged keys in
                                    // contextDictionary, but the context is not updated.
                                    this.UpdateContext(contextDictionary, contextParams);
                                    return true;
                                }
                                return false;
                            };
                            // Added even when IsPossible is false, so the menu can show the entry
                            // as disabled.
                            requestedActions.Add(action);
                        }
                    }
                    // Leaves the switch with at most one action in the list.
                    break;

                // Offers forwarding the bundle's inbound e-mail to an e-mail address taken from
                // favorites or the directory.
                case ActionTarget.MouseClickOnInteractionInWorkbin:
                    {
                        var action = new RequestedAction();

                        action.Type = "email";
                        action.NameId = "Windows.EmailView.MenuItemEmailForwardDialer";
                        action.ImageId = "Windows.EmailView.MenuItemEmailForwardDialer";
                        action.TooltipId = "Windows.EmailView.MenuItemEmailForwardDialer";
                        // Nothing is in the list yet for this target, so the Order works out to
                        // 50.
                        action.Order = OrderActionEmailInbound + requestedActions.Count;
                        // The destination can be picked from favorite e-mail addresses or from the
                        // directory.
                        action.PossibleTarget = new RoutingBasedTarget[]{RoutingBasedTarget.FavoritesEmail,
                                                                         RoutingBasedTarget.DirectoryEmail
                                                                        };

                        // No null check on contextDictionary is made here, unlike the right-click
                        // case, because it is always a freshly built dictionary.
                        var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

                        IInteractionInboundEmail email = null;

                        if (bundle != null)
                        {
                            foreach (var i in bundle.Interactions)
                            {
                                email = i as IInteractionInboundEmail;
                                if (email != null) break;
                            }
                        }

                        // Same rule as the transfer action: the first inbound e-mail in the bundle
                        // decides, and with none the action is disabled.
                        action.IsPossible = email != null ? email.IsItPossibleToForward : false;
                        // "EmailForward" must match the name passed to Validation below.
                        action.RoutingBaseAction = "EmailForward";
                        // Runs the routing action on the context merged by Validation, exactly as
                        // the transfer action does.
                        action.Action = () =>
                        {
                            this.ExcecuteRoutingBaseAction(contextDictionary);
                        };
                        // Same merge, add, validate and update sequence as the transfer action,
                        // applied to the forward routing action.
                        action.Validation = (contextParameters) =>
                        {
                            var contextParams = contextParameters as IDictionary<string, object>;
                            if (contextParams == null)
                                return false;

                            //Add the content of contextParameters to contextDictionary
                            foreach (var key in contextParams.Keys) contextDictionary[key] = contextParams[key];

                            //Add another parameters to contextDictionary
                            this.AddCommandParameterInteraction(contextDictionary);
                            
                            //Make the validation on this interaction
                            var isValid = this.Validation(contextDictionary, "EmailForward");

                            if (isValid)
                            {
                                this.UpdateContext(contextDictionary, contextParams);
                                return true;
                            }
                            return false;
                        };
                        // Added whether or not forwarding is possible, so a disabled entry still
                        // appears.
                        requestedActions.Add(action);
                    }
                    break;

                // Lets the user pick an address from favorites or the directory and insert it into
                // the forward view's To or Cc field.
                case ActionTarget.MouseClickOnInteractionInWorkbinArea:
                    {
                        var action = new RequestedAction();

                        action.Type = "email";
                        action.NameId = "Windows.EmailView.SelectEmailAddress";
                        action.ImageId = "Windows.EmailView.SelectEmailAddress";
                        action.TooltipId = "Windows.EmailView.SelectEmailAddress";
                        // A fixed order, not offset by the count, because this branch only ever
                        // adds this one action.
                        action.Order = OrderActionEmailInbound;
                        action.PossibleTarget = new RoutingBasedTarget[]{RoutingBasedTarget.FavoritesEmail,
                                                                         RoutingBasedTarget.DirectoryEmail
                                                                        };
                        // Picking an address is enabled only while the UCS connection was open
                        // when the menu was requested.
                        action.IsPossible = isUcsConnectionOpened;
                        action.RoutingBaseAction = "SelectEmailAddress";
                        // The click writes into the forward view model through
                        // AddEmailAddressAction. That method marshals to the UI thread when it is
                        // called from another thread.
                        action.Action = () =>
                        {
                            this.AddEmailAddressAction(contextDictionary);
                        };
                        // Validation only merges the picked address and its target field into
                        // contextDictionary, which the Action reads next.
                        action.Validation = (contextParameters) =>
                        {
                            return this.ValidateAddEmailAddressAction(contextParameters, contextDictionary);
                        };
                        requestedActions.Add(action);
                    }
                    break;

                // Builds the workbin item menu: Reply, Reply All and Open, then Print and Mark
                // Done when their task options are set.
                case ActionTarget.Workbin:
                    {
                        // Workbin actions need the agent to have the e-mail media capacity. The
                        // context must also say media "email" and direction "Inbound", each
                        // compared exactly and case-sensitively.
                        if (container.Resolve<IAgent>().HasMediaCapacity("email") && contextDictionary != null)
                        {
                            // The same exact "email" test is used by the history case, so "Email"
                            // or "EMAIL" yields no workbin actions.
                            var mediaType = contextDictionary.TryGetValue("mediaType") as string;
                            // "!(x != y)" is equivalent to x == y, so this is an exact,
                            // case-sensitive match on "email".
                            if (!string.IsNullOrEmpty(mediaType) && !(mediaType != "email"))
                            {
                                // Direction is compared exactly here, while the history case trims
                                // and lower-cases its direction value.
                                var mediaDirectionType = contextDictionary.TryGetValue("mediaDirectionType") as string;
                                if (!string.IsNullOrEmpty(mediaDirectionType) && !(mediaDirectionType != "Inbound"))
                                {
                                    // The three lists are parallel: index i in each belongs to the
                                    // same selected interaction, and every Action lambda below
                                    // writes them back by index.
                                    var nbInteractions = 0;
                                    var interactionsIdsList = new List<string>();
                                    var interactionsMediaTypesList = new List<string>();
                                    var parentIdsList = new List<string>();

                                    // Multiple selection arrives as indexed keys. With
                                    // nbInteractions 2 the context holds interactionId0,
                                    // interactionId1, mediaType0, mediaType1, parentId0 and
                                    // parentId1. A missing indexed key adds a null entry instead
                                    // of shortening the lists. The value must be a boxed int, or
                                    // the cast throws.
                                    if (contextDictionary.ContainsKey("nbInteractions"))
                                    {
                                        // A negative count skips the loop and leaves all lists
                                        // empty, so no workbin actions are added.
                                        nbInteractions = (int)contextDictionary.TryGetValue("nbInteractions");
                                        for (var i = 0; i < nbInteractions; i++)
                                        {
                                            interactionsIdsList.Add(contextDictionary.TryGetValue("interactionId" + i) as string);
                                            interactionsMediaTypesList.Add(contextDictionary.TryGetValue("mediaType" + i) as string);
                                            parentIdsList.Add(contextDictionary.TryGetValue("parentId" + i) as string);
                                        }
                                    }
                                    else
                                    {
                                        // A single selection uses the unindexed keys. Its media
                                        // type is the already checked "email", and its parent id
                                        // may be null.
                                        var interactionId = contextDictionary.TryGetValue("interactionId") as string;
                                        // A missing or empty single interaction id ends the whole
                                        // Workbin case with an empty list.
                                        if (string.IsNullOrEmpty(interactionId))
                                        {
                                            // Leaves the whole switch: with no interaction id, no
                                            // workbin action is returned.
                                            break;
                                        }
                                        // A single selection is handled as a multiple selection of
                                        // one, so all actions below use the same indexed parameter
                                        // form.
                                        nbInteractions = 1;
                                        interactionsIdsList.Add(interactionId);
                                        // For a single selection this is the already checked
                                        // "email", since there is no per-item media type key.
                                        interactionsMediaTypesList.Add(mediaType);
                                        parentIdsList.Add(contextDictionary.TryGetValue("parentId") as string);
                                    }

                                    // With nbInteractions 0, both lists are empty and no actions
                                    // are added.
                                    if (interactionsIdsList.Count > 0 && interactionsMediaTypesList.Count > 0)
                                    {
                                        // Only the first selected interaction's parent id is kept.
                                        // It is used by the Open action, which is not offered for
                                        // multiple interactions.
                                        var parentId = parentIdsList[0];
                                        // workbinId and workbinParam are captured by every workbin
                                        // action and sent as WorkbinId and WorkbinParameter.
                                        var workbinId = contextDictionary.TryGetValue("workbinId") as string;
                                        var workbinParam = contextDictionary.TryGetValue("workbinParam") as string;
                                        // The WorkbinInteraction object is passed on only when
                                        // exactly one interaction is selected.
                                        var wbInteraction = contextDictionary.TryGetValue("interaction") as WorkbinInteraction;
                                        // The display name, history view model and workbins view
                                        // are optional. Reply and Reply All pass each one on only
                                        // when it is present.
                                        var defaultContactDisplayName = contextDictionary.TryGetValue("DefaultContactDisplayName") as string;
                                        var model = contextDictionary.TryGetValue("IContactHistoryViewModel") as IContactHistoryViewModel;
                                        var workbinView = contextDictionary.TryGetValue("WorkbinsView") as IWorkbinsView;

                                        // Reply is added first, so its Order is 50.
                                        var requestedActionReply = new RequestedAction();

                                        requestedActionReply.Type = "email";
                                        requestedActionReply.NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReply";
                                        requestedActionReply.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReply";
                                        requestedActionReply.ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReply";
                                        requestedActionReply.Order = OrderActionEmailInbound + requestedActions.Count;
                                        // Starts disabled and is enabled only by the agent check
                                        // below. Marked as not usable on multiple interactions and
                                        // not the default.
                                        requestedActionReply.IsPossible = false;
                                        requestedActionReply.IsPossibleOnMultipleInteractions = false;
                                        requestedActionReply.IsDefault = false;

                                        // An agent without an e-mail media leaves Reply disabled,
                                        // whatever the UCS state and task option.
                                        if (container.Resolve<IAgent>().FirstMediaEmail != null)
                                        {
                                            // Reply is enabled only if the agent has an e-mail
                                            // media, UCS was connected when the menu was built,
                                            // and the canReply task option is set. Otherwise it
                                            // stays disabled but is still listed.
                                            requestedActionReply.IsPossible = isUcsConnectionOpened && OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canReply"];
                                        }

                                        // Parameters are built at click time from values captured
                                        // when the menu was built, not read again from the
                                        // context.
                                        requestedActionReply.Action = () =>
                                        {
                                            // The warning target routes any warning raised by the
                                            // command to the workbins view's alert section.
                                            var cmdParameters = new Dictionary<string, Object>
                                            {
                                                { "WorkbinId", workbinId },
                                                { "WorkbinParameter", workbinParam },
                                                { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                                            };
                                            // Empty or missing display names are left out instead
                                            // of being sent as empty values.
                                            if (!string.IsNullOrEmpty(defaultContactDisplayName))
                                            {
                                                cmdParameters.Add("DefaultContactDisplayName", defaultContactDisplayName);
                                            }

                                            if (model != null)
                                            {
                                                cmdParameters.Add("IContactHistoryViewModel", model);
                                            }

                                            if (workbinView != null)
                                            {
                                                cmdParameters.Add("WorkbinsView", workbinView);
                                            }

                                            // The menu item's resource id travels with the
                                            // command, so the multi-interaction command can name
                                            // the action it runs.
                                            cmdParameters.Add("BasicActionNameDicoId", requestedActionReply.NameId);
                                            // The shared multi-interaction command runs the chain
                                            // named here once for each indexed interaction. The
                                            // list-wide chain below receives everything in one
                                            // parameter dictionary.
                                            cmdParameters.Add("SingleActionChainOfCommandName", "InteractionEmailReplyById");
                                            // Written as a boxed int, matching the cast used when
                                            // the count is read from a workbin context.
                                            cmdParameters.Add("nbInteractions", nbInteractions);
                                            // Keys written here mirror the indexed form read
                                            // above, interactionId0..n-1 and mediaType0..n-1, so
                                            // the command side must use the same naming.
                                            for (var i = 0; i < nbInteractions; i++)
                                            {
                                                // The lists hold exactly nbInteractions entries, so
                                                // these indexes are always in range.
                                                cmdParameters.Add("interactionId" + i, interactionsIdsList[i]);
                                                cmdParameters.Add("mediaType" + i, interactionsMediaTypesList[i]);
                                            }
                                            // The workbin interaction object is passed only for a
                                            // single selection, as it describes one interaction.
                                            if (nbInteractions == 1)
                                            {
                                                cmdParameters.Add("interaction", wbInteraction);
                                            }

                                            // Every workbin action runs through this same chain.
                                            // The per-interaction chain named in
                                            // SingleActionChainOfCommandName is what makes Reply,
                                            // Reply All, Open and Mark Done differ.
                                            var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                                            Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                        };
                                        // Added even when disabled, so the menu can still list
                                        // Reply.
                                        requestedActions.Add(requestedActionReply);

                                        // Reply All is built like Reply. Its Order is one higher
                                        // and it uses its own task option and menu resource.
                                        var requestedActionReplyAll = new RequestedAction();

                                        requestedActionReplyAll.Type = "email";
                                        requestedActionReplyAll.NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReplyAll";
                                        requestedActionReplyAll.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReplyAll";
                                        requestedActionReplyAll.ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReplyAll";
                                        // With Reply already in the list this works out to 51.
                                        requestedActionReplyAll.Order = OrderActionEmailInbound + requestedActions.Count;
                                        requestedActionReplyAll.IsPossible = false;
                                        requestedActionReplyAll.IsDefault = false;

                                        if (container.Resolve<IAgent>().FirstMediaEmail != null)
                                        {
                                            // Uses the canReplyAll task option, read from
                                            // OpenMediaOptions.Default like every workbin option.
                                            requestedActionReplyAll.IsPossible = isUcsConnectionOpened && OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canReplyAll"];
                                        }

                                        requestedActionReplyAll.IsPossibleOnMultipleInteractions = false;
                                        requestedActionReplyAll.Action = () =>
                                        {
                                            // "ReplyAll" is passed as the string "true", not a
                                            // bool. It is the only parameter difference from Reply
                                            // besides the action name.
                                            var cmdParameters = new Dictionary<string, Object>
                                            {
                                                { "WorkbinId", workbinId },
                                                { "WorkbinParameter", workbinParam },
                                                { "ReplyAll", "true" },
                                                { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                                            };
                                            if (!string.IsNullOrEmpty(defaultContactDisplayName))
                                            {
                                                cmdParameters.Add("DefaultContactDisplayName", defaultContactDisplayName);
                                            }

                                            if (model != null)
                                            {
                                                cmdParameters.Add("IContactHistoryViewModel", model);
                                            }

                                            if (workbinView != null)
                                            {
                                                cmdParameters.Add("WorkbinsView", workbinView);
                                            }

                                            // Reply All's own resource id, so the command names
                                            // the action correctly.
                                            cmdParameters.Add("BasicActionNameDicoId", requestedActionReplyAll.NameId);
                                            // Reply All uses the same per-interaction reply chain
                                            // as Reply. The ReplyAll entry above is what tells
                                            // them apart.
                                            cmdParameters.Add("SingleActionChainOfCommandName", "InteractionEmailReplyById");
                                            cmdParameters.Add("nbInteractions", nbInteractions);
                                            for (var i = 0; i < nbInteractions; i++)
                                            {
                                                cmdParameters.Add("interactionId" + i, interactionsIdsList[i]);
                                                cmdParameters.Add("mediaType" + i, interactionsMediaTypesList[i]);
                                            }
                                            if (nbInteractions == 1)
                                            {
                                                cmdParameters.Add("interaction", wbInteraction);
                                            }

                                            var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                                            Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                        };
                                        requestedActions.Add(requestedActionReplyAll);

                                        // Open pulls the selected interaction from the workbin
                                        // through its own per-interaction chain.
                                        var requestedActionOpen = new RequestedAction();

                                        // Type takes the media type from the context, which this
                                        // branch has already checked to be "email".
                                        requestedActionOpen.Type = mediaType;
                                        requestedActionOpen.NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinOpen";
                                        requestedActionOpen.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinOpen";
                                        requestedActionOpen.ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinOpen";
                                        // With Reply and Reply All already added this works out to
                                        // 52.
                                        requestedActionOpen.Order = OrderActionEmailInbound + requestedActions.Count;
                                        // Open depends only on the UCS connection. No task option
                                        // or agent media is checked.
                                        requestedActionOpen.IsPossible = isUcsConnectionOpened;
                                        requestedActionOpen.IsPossibleOnMultipleInteractions = false;
                                        // Open is the default action, the one marked default for
                                        // this workbin item.
                                        requestedActionOpen.IsDefault = true;
                                        // Open sends no contact display name, history model,
                                        // workbins view or workbin interaction object, only ids
                                        // and the first parent id.
                                        requestedActionOpen.Action = () =>
                                        {
                                            // ParentId is the first selection's parent id captured
                                            // above. It may be null.
                                            var cmdParameters = new Dictionary<string, Object>
                                            {
                                                { "WorkbinId", workbinId },
                                                { "WorkbinParameter", workbinParam },
                                                { "ParentId", parentId },
                                                { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                                            };

                                            cmdParameters.Add("BasicActionNameDicoId", requestedActionOpen.NameId);
                                            // Each selected id is handed to the workbin pull
                                            // chain.
                                            cmdParameters.Add("SingleActionChainOfCommandName", "InteractionEmailActionFromWorkbinPullById");
                                            cmdParameters.Add("nbInteractions", nbInteractions);
                                            for (var i = 0; i < nbInteractions; i++)
                                            {
                                                cmdParameters.Add("interactionId" + i, interactionsIdsList[i]);
                                                cmdParameters.Add("mediaType" + i, interactionsMediaTypesList[i]);
                                            }

                                            var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                                            Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                        };
                                        // Open is added before Print and Mark Done, so it keeps
                                        // Order 52 whatever options are set.
                                        requestedActions.Add(requestedActionOpen);

                                        // Print is added only when the canPrint task option is
                                        // set. A failure while building it is logged and the
                                        // remaining actions are still added.
                                        if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canPrint"])
                                        {
                                            try
                                            {
                                                // Read as a WorkbinInteraction here, while the
                                                // history branch reads the same "interaction" key as
                                                // an IWInteraction. PrintInboundEmail accepts both
                                                // types.
                                                var iwinteraction = contextDictionary.TryGetValue("interaction") as WorkbinInteraction;
                                                var requestedActionPrintEmail = new RequestedAction();

                                                requestedActionPrintEmail.Type = mediaType;
                                                requestedActionPrintEmail.NameId = "Windows.EmailView.MenuItemInteractionActionPrint";
                                                requestedActionPrintEmail.TooltipId = "Windows.EmailView.MenuItemInteractionActionPrint";
                                                requestedActionPrintEmail.ImageId = "Windows.EmailView.MenuItemInteractionActionPrint";
                                                // Follows Open, so it works out to 53 when added.
                                                requestedActionPrintEmail.Order = OrderActionEmailInbound + requestedActions.Count;
                                                requestedActionPrintEmail.IsPossible = isUcsConnectionOpened;
                                                requestedActionPrintEmail.IsDefault = true;
                                                // The item is captured at menu build time. The print
                                                // itself runs only when the user clicks.
                                                requestedActionPrintEmail.Action = () =>
                                                {
                                                    // Printing reads its content from the shared print
                                                    // context, not from this menu's context. See
                                                    // PrintInboundEmail.
                                                    PrintInboundEmail(iwinteraction);
                                                };
                                                requestedActions.Add(requestedActionPrintEmail);
                                            }
                                            catch (Exception ex)
                                            {
                                                // The full exception text is logged, and Mark Done
                                                // below is still considered.
                                                log.Error("Adding Print action exception: " + ex.ToString());
                                            }
                                        }

                                        // Mark Done is the only workbin action allowed on multiple
                                        // interactions.
                                        if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canMarkDone"])
                                        {
                                            // Mark Done closes the selected interactions through
                                            // the generic interaction management chain after a
                                            // confirmation.
                                            var requestedActionMarkDone = new RequestedAction();
                                            requestedActionMarkDone.Type = "email";
                                            requestedActionMarkDone.NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinMarkDone";
                                            requestedActionMarkDone.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinMarkDone";
                                            requestedActionMarkDone.ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinMarkDone";
                                            // 53 when Print was skipped, 54 when Print was added.
                                            requestedActionMarkDone.Order = OrderActionEmailInbound + requestedActions.Count;
                                            requestedActionMarkDone.IsPossible = isUcsConnectionOpened;
                                            // The only workbin action flagged as usable on several
                                            // interactions at once.
                                            requestedActionMarkDone.IsPossibleOnMultipleInteractions = true;
                                            // BasicName is set only on the Mark Done actions in
                                            // this class.
                                            requestedActionMarkDone.BasicName = "MarkDone";
                                            requestedActionMarkDone.IsDefault = false;
                                            requestedActionMarkDone.Action = () =>
                                            {
                                                // The parent window is read from the captured
                                                // context at click time. A value that is not a
                                                // Window becomes null.
                                                var cmdParameters = new Dictionary<string, Object>
                                                {
                                                    { "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window },
                                                    { "WorkbinId", workbinId },
                                                    { "WorkbinParameter", workbinParam },
                                                    { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                                                };

                                                // The confirmation text is resolved at click time,
                                                // in the culture current when the user clicks.
                                                string confirmMesgString = null;
                                                // One interaction gets the e-mail-specific
                                                // confirmation text, several get the generic
                                                // multi-selection text. The English strings are
                                                // fallbacks used when the dictionary has no entry.
                                                if (nbInteractions == 1)
                                                {
                                                    // The e-mail-specific text is used only when exactly
                                                    // one interaction was selected.
                                                    confirmMesgString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmMarkDoneEmail", "String", "Are you sure you want to Mark this E-mail as Done?", typeof(string)) as string;
                                                }
                                                else
                                                {
                                                    confirmMesgString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.InteractionManagement.MessageBoxConfirmMultipleMarkDone", "String", "Are you sure you want to Mark all selected interactions as Done?", typeof(string)) as string;
                                                }
                                                cmdParameters.Add("BasicActionNameDicoId", requestedActionMarkDone.NameId);
                                                // Unlike Reply and Open, Mark Done uses the generic
                                                // interaction management chain for each interaction.
                                                cmdParameters.Add("SingleActionChainOfCommandName", "InteractionManagementMarkDone");
                                                // The command receives the text to show, so the
                                                // wording decided above is what the user is asked.
                                                cmdParameters.Add("ConfirmMessageText", confirmMesgString);

                                                cmdParameters.Add("nbInteractions", nbInteractions);
                                                for (var i = 0; i < nbInteractions; i++)
                                                {
                                                    cmdParameters.Add("interactionId" + i, interactionsIdsList[i]);
                                                    cmdParameters.Add("mediaType" + i, interactionsMediaTypesList[i]);
                                                }
                                                // Same multi-interaction chain as the other workbin
                                                // actions.
                                                var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                                                Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                            };
                                            requestedActions.Add(requestedActionMarkDone);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Leaves the switch with the workbin actions built so far.
                    break;

                // Builds the contact history menu for one inbound e-mail: Reply, Reply All,
                // in-line forward, Pull, Print and Mark Done, each gated on its own condition.
                case ActionTarget.InteractionActionFromContactHistory:
                    {
                        // Media type is matched exactly, as in the Workbin case.
                        string mediaType = contextDictionary.TryGetValue("mediaType") as string;
                        if (!string.IsNullOrEmpty(mediaType) && !(mediaType != "email"))
                        {
                            // Unlike mediaType, the direction here is compared after trimming and
                            // lower-casing, so "Inbound" and " INBOUND " both match.
                            string Type = contextDictionary.TryGetValue("Type") as string;
                            if (!string.IsNullOrEmpty(Type) && !(Type.ToLower().Trim() != "inbound"))
                            {
                                // The agent is resolved once, checked for null, and captured by
                                // the in-line forward action for its MediaEmail parameter.
                                var agent = container.Resolve<IAgent>();
                                if (agent == null)
                                {
                                    log.Error("RequestActions : agent is null");
                                    // Without a resolved agent, no history actions are returned.
                                    break;
                                }

                                // Without e-mail media capacity the case adds no actions.
                                if (agent.HasMediaCapacity("email"))
                                {
                                    // A missing or empty interaction id also ends the case with no
                                    // actions.
                                    var interactionId = contextDictionary.TryGetValue("interactionId") as string;
                                    if (!string.IsNullOrEmpty(interactionId))
                                    {
                                        // "Main" unless the history interaction is an
                                        // IWInteraction from the archive data source. The same
                                        // value later selects which store the content is read
                                        // from.
                                        var dataSourceType = "Main";
                                        // The "interaction" key holds the history IWInteraction.
                                        // It decides the data source here and supplies the Status
                                        // used for in-line forward.
                                        var w = contextDictionary.TryGetValue("interaction") as IWInteraction;
                                        if (w != null && w.dataSourceType.Equals(Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Archive))
                                        {
                                            dataSourceType = "Archive";
                                        }

                                        // Only logged here. It is passed to the Reply and Reply
                                        // All commands as "interactionEsdk" even when null.
                                        var esdkOpenMediaInteraction = contextDictionary.TryGetValue("interactionEsdk") as Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction;
                                        if (esdkOpenMediaInteraction != null)
                                            log.Debug("[.override.] requestActions... interactionEsdk as IOpenMediaInteraction found in contextDictionary... ");

                                        // Warnings from these actions go to the section named in
                                        // the context, or to "ContactHistory" if none is given.
                                        var alertSection = contextDictionary.TryGetValue("AlertSection") as string;
                                        // Every history action sends this value as
                                        // WarningMessageTarget, so the fallback applies to all of
                                        // them.
                                        if (string.IsNullOrEmpty(alertSection))
                                        {
                                            alertSection = "ContactHistory";
                                            log.Warn("RequestActions()InteractionActionFromContactHistory: AlertSection is null or empty - setting to ContactHistory.");
                                        }

                                        // Optional values passed on only by Reply and Reply All,
                                        // and in one case by in-line forward.
                                        var defaultContactDisplayName = contextDictionary.TryGetValue("DefaultContactDisplayName") as string;
                                        var model = contextDictionary.TryGetValue("IContactHistoryViewModel") as IContactHistoryViewModel;
                                        var workbinView = contextDictionary.TryGetValue("WorkbinsView") as IWorkbinsView;

                                        // In history the workbin id arrives under the "queue" key
                                        // rather than "workbinId".
                                        var workbinId = contextDictionary.TryGetValue("queue") as string;
                                        // The null start is immediately replaced by the agentId
                                        // lookup below.
                                        string workbinParam = null;
                                        // The workbin owner is the first non-empty value in this
                                        // order: agentId, agentGroupId, placeGroupId, placeId. If
                                        // all are empty it stays null or empty.
                                        workbinParam = contextDictionary.TryGetValue("agentId") as string;
                                        // Each later key is tried only while the value found so
                                        // far is null or empty.
                                        if (string.IsNullOrEmpty(workbinParam))
                                        {
                                            workbinParam = contextDictionary.TryGetValue("agentGroupId") as string;
                                        }
                                        if (string.IsNullOrEmpty(workbinParam))
                                        {
                                            workbinParam = contextDictionary.TryGetValue("placeGroupId") as string;
                                        }
                                        if (string.IsNullOrEmpty(workbinParam))
                                        {
                                            workbinParam = contextDictionary.TryGetValue("placeId") as string;
                                        }

                                        // History actions always handle exactly one interaction.
                                        // The loops below therefore write only interactionId0 and
                                        // mediaType0.
                                        var nbInteractions = 1;

                                        // Case and bundle ids are used only by the Pull action.
                                        // Both stay null when the context lacks the matching
                                        // objects.
                                        var caseUid = null as string;
                                        var isSameMedia = false;
                                        // A case found under "Case" supplies its id and, unless
                                        // e-mail media matches, its main bundle.
                                        var cse = contextDictionary.TryGetValue("Case") as ICase;
                                        if (cse != null)
                                        {
                                            // Taken first and cleared again below when any case
                                            // interaction has the e-mail capacity.
                                            caseUid = cse.CaseId;

                                            // If any interaction in the case has the e-mail media
                                            // capacity, the case id is dropped and the case's main
                                            // bundle is not used for the pull. An empty case
                                            // counts as not matching.
                                            isSameMedia = this.isSameMedia(cse.Interactions);
                                            if (isSameMedia)
                                            {
                                                caseUid = null;
                                            }
                                        }

                                        var bundleUid = null as string;
                                        // A bundle view in the context takes priority over the
                                        // case's main bundle.
                                        var bundle = contextDictionary.TryGetValue("Bundle") as IBundleView;
                                        // A bundle view in the context always supplies the bundle
                                        // id, even when the case's interactions matched e-mail
                                        // media.
                                        if (bundle != null)
                                        {
                                            // The id is read through the view's model and bundle,
                                            // so all three must be present or this line throws.
                                            bundleUid = bundle.Model.Bundle.BundleId;
                                        }
                                        else if (cse != null && cse.MainInteractionsBundle != null && !isSameMedia)
                                        {
                                            bundleUid = cse.MainInteractionsBundle.BundleId;
                                        }

                                        // Only logged. No action below depends on this value.
                                        var interactionState = contextDictionary.TryGetValue("interactionState") as string;
                                        log.Debug("[.deleteDoneFromHisto.] RequestActions... interactionState from contextDictionary = " + interactionState);

                                        // All three flags start false. Only the marker key or the
                                        // pull-check chain can set them.
                                        bool canPullInteraction = false;
                                        bool canPullForOtherAction = false;
                                        bool interactionIsDone = false;

                                        // An interaction marked with this key is treated as done
                                        // without asking the pull command. This skips the remote
                                        // check and leaves both pull flags false.
                                        if (contextDictionary != null &&
                                            contextDictionary.ContainsKey("UnknownInteractionIdentifierSpecified"))
                                        {
                                            interactionIsDone = true;
                                        }
                                        else
                                        {
                                            // A fresh dictionary that carries the context in and
                                            // the chain's results back out.
                                            var parameters = new Dictionary<string, object>();
                                            // The chain writes its results back into the
                                            // parameters dictionary. Any result key it does not
                                            // set leaves the matching flag false. A value that is
                                            // not a bool makes the cast throw.
                                            var chainOfCommand = commandManager.GetChainOfCommandByName("InteractionOpenMediaCanPullInteraction");
                                            // The whole context copy goes to the chain as its
                                            // CommandParameter.
                                            parameters.Add("CommandParameter", contextDictionary);
                                            // The flags are read right after Execute returns, so
                                            // the chain's results must be in parameters by then
                                            // for them to take effect.
                                            chainOfCommand.Execute(parameters);
                                            if (parameters.ContainsKey("result"))
                                                canPullInteraction = (bool)parameters["result"];
                                            if (parameters.ContainsKey("canPullForOtherAction"))
                                                canPullForOtherAction = (bool)parameters["canPullForOtherAction"];
                                            if (parameters.ContainsKey("interactionIsDone"))
                                                interactionIsDone = (bool)parameters["interactionIsDone"];
                                        }

                                        // Logs the three flags that decide which history actions
                                        // appear.
                                        log.Debug("[.deleteDoneFromHisto.] RequestActions... canPullInteraction from InteractionOpenMediaCanPullInteraction = " + canPullInteraction + ", canPullForOtherAction = " + canPullForOtherAction + ", interactionIsDone = " + interactionIsDone);

                                        // A fresh options instance built from the config manager.
                                        // Reply, Reply All and forward read their task flags from
                                        // it, while pull, print and Mark Done below read
                                        // OpenMediaOptions.Default.
                                        var ov = OpenMediaOptions.CreateNewInstance(configManager);

                                        // Reply and Reply All from history are offered only for an
                                        // interaction that is done or can be pulled for another
                                        // action. Otherwise neither appears in the menu.
                                        if (interactionIsDone || canPullForOtherAction)
                                        {
                                            // Reply from history is built like the workbin Reply.
                                            // It also carries the opened-interaction command, the
                                            // alert section and the data source.
                                            var requestedActionReply = new RequestedAction();

                                            requestedActionReply.Type = "email";
                                            requestedActionReply.NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReply";
                                            requestedActionReply.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReply";
                                            requestedActionReply.ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReply";

                                            // The first history action, so its Order works out to
                                            // 50.
                                            requestedActionReply.Order = OrderActionEmailInbound + requestedActions.Count;
                                            requestedActionReply.IsPossible = false;
                                            requestedActionReply.IsPossibleOnMultipleInteractions = false;

                                            // Reuses the agent resolved above. Without an e-mail
                                            // media Reply stays disabled.
                                            if (agent.FirstMediaEmail != null)
                                            {
                                                requestedActionReply.IsPossible = isUcsConnectionOpened && ov.Task["InteractionWorkspace.Email.canReply"];
                                            }

                                            // The interaction id is captured at menu build time
                                            // and the per-interaction chain runs at click time.
                                            requestedActionReply.Action = () =>
                                            {
                                                // "OpenedInteractionCommand" and "DataSourceType"
                                                // are sent only by history actions. DataSourceType
                                                // tells the command whether to read from the main or
                                                // the archive store.
                                                var cmdParameters = new Dictionary<string, Object>
                                                {
                                                    { "WorkbinId", workbinId },
                                                    { "WorkbinParameter", workbinParam },
                                                    { "OpenedInteractionCommand", "InteractionEmailReply" },
                                                    { "WarningMessageTarget", alertSection },
                                                    { "DataSourceType", dataSourceType }
                                                };
                                                if (!string.IsNullOrEmpty(defaultContactDisplayName))
                                                {
                                                    cmdParameters.Add("DefaultContactDisplayName", defaultContactDisplayName);
                                                }

                                                if (model != null)
                                                {
                                                    cmdParameters.Add("IContactHistoryViewModel", model);
                                                }

                                                if (workbinView != null)
                                                {
                                                    cmdParameters.Add("WorkbinsView", workbinView);
                                                }

                                                cmdParameters.Add("BasicActionNameDicoId", requestedActionReply.NameId);
                                                cmdParameters.Add("SingleActionChainOfCommandName", "InteractionEmailReplyById");
                                                cmdParameters.Add("nbInteractions", nbInteractions);
                                                for (var i = 0; i < nbInteractions; i++)
                                                {
                                                    // There is a single id, so index 0 is the only key
                                                    // written. The media type is fixed to "email".
                                                    cmdParameters.Add("interactionId" + i, interactionId);
                                                    cmdParameters.Add("mediaType" + i, "email");
                                                }
                                                if (nbInteractions == 1)
                                                {
                                                    // The Enterprise SDK interaction from the context,
                                                    // if any, is passed along. It may be null.
                                                    cmdParameters.Add("interactionEsdk", esdkOpenMediaInteraction);
                                                    log.Debug("[.override.] requestActions... interactionEsdk found in contextDictionary added to cmdParameters... ");
                                                }

                                                // History actions use their own multi-interaction
                                                // chain, not the workbin one.
                                                var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromHistoryById");
                                                Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                            };
                                            requestedActions.Add(requestedActionReply);
                                        }

                                        // The same test as Reply, so Reply and Reply All always
                                        // appear together or not at all.
                                        if (interactionIsDone || canPullForOtherAction)
                                        {
                                            // Reply All from history differs from Reply only in
                                            // its resource id, its task option and the ReplyAll
                                            // flag.
                                            var requestedActionReplyAll = new RequestedAction();

                                            requestedActionReplyAll.Type = "email";
                                            requestedActionReplyAll.NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReplyAll";
                                            requestedActionReplyAll.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReplyAll";
                                            requestedActionReplyAll.ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinReplyAll";

                                            // Follows Reply, so it works out to 51 when both are
                                            // present.
                                            requestedActionReplyAll.Order = OrderActionEmailInbound + requestedActions.Count;
                                            requestedActionReplyAll.IsPossible = false;

                                            if (agent.FirstMediaEmail != null)
                                            {
                                                requestedActionReplyAll.IsPossible = isUcsConnectionOpened && ov.Task["InteractionWorkspace.Email.canReplyAll"];
                                            }

                                            requestedActionReplyAll.IsPossibleOnMultipleInteractions = false;

                                            // Same parameters as the history Reply plus "ReplyAll"
                                            // set to the string "true".
                                            requestedActionReplyAll.Action = () =>
                                            {
                                                var cmdParameters = new Dictionary<string, Object>
                                                {
                                                    { "WorkbinId", workbinId },
                                                    { "WorkbinParameter", workbinParam },
                                                    { "OpenedInteractionCommand", "InteractionEmailReply" },
                                                    { "ReplyAll", "true" },
                                                    { "WarningMessageTarget", alertSection },
                                                    { "DataSourceType", dataSourceType }
                                                };
                                                if (!string.IsNullOrEmpty(defaultContactDisplayName))
                                                {
                                                    cmdParameters.Add("DefaultContactDisplayName", defaultContactDisplayName);
                                                }

                                                if (model != null)
                                                {
                                                    cmdParameters.Add("IContactHistoryViewModel", model);
                                                }

                                                if (workbinView != null)
                                                {
                                                    cmdParameters.Add("WorkbinsView", workbinView);
                                                }

                                                cmdParameters.Add("BasicActionNameDicoId", requestedActionReplyAll.NameId);
                                                cmdParameters.Add("SingleActionChainOfCommandName", "InteractionEmailReplyById");
                                                cmdParameters.Add("nbInteractions", nbInteractions);
                                                for (var i = 0; i < nbInteractions; i++)
                                                {
                                                    cmdParameters.Add("interactionId" + i, interactionId);
                                                    cmdParameters.Add("mediaType" + i, "email");
                                                }
                                                if (nbInteractions == 1)
                                                {
                                                    cmdParameters.Add("interactionEsdk", esdkOpenMediaInteraction);
                                                    log.Debug("[.override.] requestActions... interactionEsdk found in contextDictionary added to cmdParameters... ");
                                                }

                                                var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromHistoryById");
                                                Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                            };
                                            requestedActions.Add(requestedActionReplyAll);
                                        }

                                        // Reads the interaction content from the contact server in
                                        // the current thread every time this menu is built, before
                                        // the forward rule below can be checked.
                                        IEnterpriseServiceProvider serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
                                        serviceProvider.Resolve<IEmailService>("emailService");
                                        // The enterprise contact service reads the interaction
                                        // content and attachments. The UCS contact service below
                                        // only supplies the application used to register the
                                        // channel.
                                        var contactService = serviceProvider.Resolve<Torravan.Enterprise.Services.IContactService>("contactService");
                                        var ucsContactService = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
                                        var channelManager = container.Resolve<IChannelManager>();
                                        // The channel is registered for the UCS application under
                                        // the client name "IW@ContactService". The same channel is
                                        // passed to every content read below.
                                        var channel = channelManager.Register(ucsContactService.UCSApp, "IW@ContactService");

                                        // Remains null only if the content read returns null, in
                                        // which case no forward data is gathered.
                                        Torravan.Enterprise.Model.Interaction.IInteraction interaction = null;
                                        // Archived interactions must be read with the Archive data
                                        // source. The plain overload is used for the main store.
                                        if (dataSourceType.Equals("Archive"))
                                        {
                                            // The archive overload is needed for interactions
                                            // found in the archive store. The main store is read
                                            // without a data source argument.
                                            interaction = contactService.GetInteractionContent(channel, interactionId, Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Archive);
                                        }
                                        else
                                        {
                                            interaction = contactService.GetInteractionContent(channel, interactionId);
                                        }

                                        // Content that is not an EmailInteraction leaves
                                        // statusValue at -1, so the in-line forward action is not
                                        // offered.
                                        var emailInteraction = interaction as EmailInteraction;

                                        Torravan.Platform.Commons.Collections.KeyValueCollection userParam = null;
                                        // Only an empty or non-numeric status clears this flag.
                                        // The in-line forward then stays hidden even when other
                                        // checks pass.
                                        bool isEmailCompatible = true;
                                        // The in-line forward is offered only when this becomes
                                        // exactly 3.
                                        int statusValue = -1;
                                        // An empty list, not null, so the forward command always
                                        // gets a collection even when attachments are not read.
                                        ICollection<IAttachment> attachments = new List<IAttachment>();
                                        Torravan.Platform.Commons.Collections.KeyValueCollection userData = null;

                                        if (emailInteraction != null)
                                        {
                                            // Holds the e-mail attributes, with the full set under
                                            // "AllAttributes".
                                            var kvListAttributes = emailInteraction.getInteractionAttributes();

                                            // All e-mail attributes become the user parameters
                                            // carried by the forward. ContactId is copied from the
                                            // top-level attributes only when the converted set
                                            // lacks it. With no attributes, userParam stays null.
                                            if (kvListAttributes != null && kvListAttributes.ContainsKey("AllAttributes"))
                                            {
                                                // A value that is not a KeyValueCollection, or an
                                                // empty one, leaves userParam null.
                                                var kvcAttributes = kvListAttributes["AllAttributes"] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                                                if (kvcAttributes != null && kvcAttributes.Count > 0)
                                                {
                                                    // The attributes are converted to the enterprise
                                                    // collection type used for the forward's user data.
                                                    userParam = Torravan.Enterprise.Commons.Collections.KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(kvcAttributes);
                                                }

                                                if (userParam != null &&
                                                    !userParam.ContainsKey("ContactId") &&
                                                    kvListAttributes.ContainsKey("ContactId"))
                                                {
                                                    // ContactId is added as a string, so the forward can
                                                    // stay linked to the same contact.
                                                    userParam.Add("ContactId", kvListAttributes.GetAsString("ContactId"));
                                                }
                                            }

                                            // The history item supplies the Status data item that
                                            // gates the in-line forward.
                                            var wbInteraction = contextDictionary.TryGetValue("interaction") as IWInteraction;
                                            if (wbInteraction != null)
                                            {
                                                // Stays empty when no data item is named "Status",
                                                // which then disables the forward.
                                                var strStatus = "";
                                                // The first data item named exactly "Status"
                                                // (case-sensitive) wins.
                                                foreach (var iwDataInteraction in wbInteraction.ListDataInteraction)
                                                {
                                                    if (string.Compare("Status", iwDataInteraction.Name) == 0)
                                                    {
                                                        strStatus = iwDataInteraction.Value;
                                                        break;
                                                    }
                                                }
                                                // A missing status disables forwarding. Without a
                                                // history IWInteraction in the context, the status
                                                // is never read and stays -1.
                                                if (string.IsNullOrEmpty(strStatus))
                                                {
                                                    // Logged at error level even though this only hides
                                                    // the forward action.
                                                    log.ErrorFormat("RequestActions: status is null or empty. Not allowing Resend/Forward action.");
                                                    isEmailCompatible = false;
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        // Only status 3 allows the in-line forward. A
                                                        // non-numeric status is caught below and also
                                                        // disables it.
                                                        statusValue = System.Convert.ToInt32(strStatus);
                                                        if (isEmailCompatible && statusValue == 3)
                                                        {
                                                            // Attachments and the user data copy are read only
                                                            // when the forward will be offered.
                                                            attachments = contactService.GetAttachments(emailInteraction);
                                                            if (userParam != null)
                                                            {
                                                                // A copy, so the recipient fields cleared below do
                                                                // not change userParam.
                                                                userData = new Torravan.Platform.Commons.Collections.KeyValueCollection(userParam);
                                                            }
                                                            else
                                                            {
                                                                userData = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                                                            }
                                                        }
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // The exception itself is not logged, only the bad
                                                        // status text.
                                                        log.ErrorFormat("RequestActions: not a valid int [{0}]. Not allowing Resend/Forward action.", strStatus);
                                                        isEmailCompatible = false;
                                                    }
                                                }
                                            }
                                        }

                                        // Both conditions hold only for an e-mail content with a
                                        // readable status of 3.
                                        if (isEmailCompatible && statusValue == 3)
                                        {
                                            // The in-line forward lets the agent forward a history
                                            // e-mail to an external resource.
                                            var requestedActionInLineForward = new RequestedAction();
                                            requestedActionInLineForward.Type = "email";
                                            requestedActionInLineForward.NameId = "Windows.EmailView.MenuItemInteractionActionFromHistoryInLineForward";
                                            requestedActionInLineForward.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromHistoryInLineForward";
                                            requestedActionInLineForward.ImageId = "Windows.EmailView.MenuItemInteractionActionFromHistoryInLineForward";
                                            // Its place depends on whether Reply and Reply All
                                            // were added: 50 without them, 52 with them.
                                            requestedActionInLineForward.Order = OrderActionEmailInbound + requestedActions.Count;
                                            requestedActionInLineForward.IsPossible = false;
                                            requestedActionInLineForward.IsPossibleOnMultipleInteractions = false;

                                            if (agent.FirstMediaEmail != null)
                                            {
                                                // Gated by the canInLineForwardToExtResource option
                                                // read from the fresh options instance.
                                                requestedActionInLineForward.IsPossible = isUcsConnectionOpened && ov.Task["InteractionWorkspace.Email.canInLineForwardToExtResource"];
                                            }

                                            // Never null at this point when status is 3, but kept
                                            // as a guard before the indexer writes.
                                            if (userData == null)
                                            {
                                                userData = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                                            }
                                            // Blank To, Cc and Bcc so the forward does not carry
                                            // the original recipients. The agent fills them in the
                                            // forward view.
                                            userData[Torravan.Enterprise.Interaction.EmailInteraction.MAIL_TO] = "";
                                            userData[Torravan.Enterprise.Interaction.EmailInteraction.MAIL_CC] = "";
                                            userData[Torravan.Enterprise.Interaction.EmailInteraction.MAIL_BCC] = "";

                                            // The lambda captures userData and attachments built
                                            // above, so the command receives the exact objects
                                            // prepared when the menu was built.
                                            requestedActionInLineForward.Action = () =>
                                            {
                                                // Unlike the other history actions, the forward runs
                                                // its own per-interaction chain directly, not
                                                // through the multi-interaction chain.
                                                var singleCommand = commandManager.GetChainOfCommandByName("InteractionEmailActionFromHistoryInLineForwardById");

                                                // CommandParameter is the bare interaction id, and
                                                // no nbInteractions or workbin keys are sent.
                                                // MediaEmail is null when the agent's first e-mail
                                                // media is not an IMediaOpenMedia.
                                                var cmdParameters = new Dictionary<string, Object>
                                                {
                                                    { "CommandParameter", interactionId },
                                                    { "MediaEmail", agent.FirstMediaEmail as IMediaOpenMedia },
                                                    { "WarningMessageTarget", alertSection },
                                                    { "BasicActionNameDicoId", requestedActionInLineForward.NameId },
                                                    { "DoNotCheckForParentId", "true" },
                                                    { "UserData", userData },
                                                    { "Attachments", attachments },
                                                    { "DefaultContactDisplayName", defaultContactDisplayName },
                                                    { "IContactHistoryViewModel", model },
                                                    { "DataSourceType", dataSourceType }
                                                };

                                                // The parameter dictionary is the only input the
                                                // forward command receives.
                                                Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                            };
                                            requestedActions.Add(requestedActionInLineForward);
                                        }

                                        // Pull from history needs the pull check result and the
                                        // pull-from-history option. Pull is the default history
                                        // action when offered.
                                        if (canPullInteraction && OpenMediaOptions.Default.EmailPullFromHistoryIsEnabled)
                                        {
                                            // Source and parent values are read from the context
                                            // now and sent unchanged to the pull command.
                                            var sourceId = contextDictionary.TryGetValue("SourceId") as string;
                                            var sourceType = contextDictionary.TryGetValue("SourceType") as string;
                                            var parentId = contextDictionary.TryGetValue("parentId") as string;

                                            var requestedActionInLinePull = new RequestedAction();
                                            // Uses the checked media type, which is "email" here.
                                            requestedActionInLinePull.Type = mediaType;
                                            requestedActionInLinePull.NameId = "Windows.EmailView.MenuItemInteractionActionPull";
                                            requestedActionInLinePull.TooltipId = "Windows.EmailView.MenuItemInteractionActionPull";
                                            requestedActionInLinePull.ImageId = "Windows.EmailView.MenuItemInteractionActionPull";

                                            // Follows whichever of Reply, Reply All and forward
                                            // were added.
                                            requestedActionInLinePull.Order = OrderActionEmailInbound + requestedActions.Count;
                                            requestedActionInLinePull.IsPossible = isUcsConnectionOpened;
                                            requestedActionInLinePull.IsPossibleOnMultipleInteractions = false;
                                            requestedActionInLinePull.IsDefault = true;
                                            // Only Pull sends the case and bundle ids worked out
                                            // above.
                                            requestedActionInLinePull.Action = () =>
                                            {
                                                // CaseUid is null when the case's interactions
                                                // matched e-mail media. BundleUid then comes only
                                                // from a bundle view in the context.
                                                var cmdParameters = new Dictionary<string, Object>
                                                {
                                                    { "WorkbinId", workbinId },
                                                    { "WorkbinParameter", workbinParam },
                                                    { "ParentId", parentId },
                                                    { "SourceId", sourceId },
                                                    { "SourceType", sourceType },
                                                    { "WarningMessageTarget", alertSection },
                                                    { "CaseUid", caseUid },
                                                    { "BundleUid", bundleUid }
                                                };

                                                cmdParameters.Add("BasicActionNameDicoId", requestedActionInLinePull.NameId);
                                                // Each interaction is pulled through the generic
                                                // open-media pull chain.
                                                cmdParameters.Add("SingleActionChainOfCommandName", "InteractionOpenMediaPullById");
                                                cmdParameters.Add("nbInteractions", nbInteractions);
                                                for (var i = 0; i < nbInteractions; i++)
                                                {
                                                    cmdParameters.Add("interactionId" + i, interactionId);
                                                    cmdParameters.Add("mediaType" + i, "email");
                                                }

                                                var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromHistoryById");
                                                Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                            };
                                            requestedActions.Add(requestedActionInLinePull);
                                        }

                                        if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canPrint"])
                                        {
                                            try
                                            {
                                                // Read as an IWInteraction here, unlike the
                                                // WorkbinInteraction read in the workbin branch.
                                                // PrintInboundEmail handles both.
                                                var iwinteraction = contextDictionary.TryGetValue("interaction") as IWInteraction;
                                                var requestedActionPrintEmail = new RequestedAction();

                                                requestedActionPrintEmail.Type = mediaType;
                                                requestedActionPrintEmail.NameId = "Windows.EmailView.MenuItemInteractionActionPrint";
                                                requestedActionPrintEmail.TooltipId = "Windows.EmailView.MenuItemInteractionActionPrint";
                                                requestedActionPrintEmail.ImageId = "Windows.EmailView.MenuItemInteractionActionPrint";
                                                // Follows the actions already added, so its number
                                                // depends on which of them were offered.
                                                requestedActionPrintEmail.Order = OrderActionEmailInbound + requestedActions.Count;
                                                requestedActionPrintEmail.IsPossible = isUcsConnectionOpened;
                                                requestedActionPrintEmail.IsDefault = true;
                                                requestedActionPrintEmail.Action = () =>
                                                {
                                                    PrintInboundEmail(iwinteraction);
                                                };
                                                requestedActions.Add(requestedActionPrintEmail);
                                            }
                                            catch (Exception ex)
                                            {
                                                log.Error("Adding Print action exception: " + ex.ToString());
                                            }
                                        }

                                        if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canMarkDone"])
                                        {
                                            // In history, Mark Done is offered only when the chain
                                            // reports the interaction can be pulled for another
                                            // action, and always for one interaction.
                                            if (canPullForOtherAction)
                                            {
                                                // Mark Done from history uses an e-mail-specific
                                                // chain rather than the generic interaction
                                                // management one.
                                                var requestedActionMarkDone = new RequestedAction();
                                                requestedActionMarkDone.Type = "email";
                                                requestedActionMarkDone.NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinMarkDone";
                                                requestedActionMarkDone.TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinMarkDone";
                                                requestedActionMarkDone.ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinMarkDone";
                                                requestedActionMarkDone.Order = OrderActionEmailInbound + requestedActions.Count;
                                                requestedActionMarkDone.IsPossible = isUcsConnectionOpened;
                                                // History always acts on one interaction, so this
                                                // action is not offered for multiple selection.
                                                requestedActionMarkDone.IsPossibleOnMultipleInteractions = false;
                                                requestedActionMarkDone.BasicName = "MarkDone";
                                                requestedActionMarkDone.IsDefault = false;
                                                requestedActionMarkDone.Action = () =>
                                                {
                                                    // Workbin keys and the interaction entries are added
                                                    // below, after the confirmation text.
                                                    var cmdParameters = new Dictionary<string, Object>
                                                    {
                                                        { "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window },
                                                        { "WarningMessageTarget", alertSection }
                                                    };

                                                    string confirmMesgString = null;
                                                    // Only the single e-mail text is used, because
                                                    // history handles one interaction.
                                                    confirmMesgString = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmMarkDoneEmail", "String", "Are you sure you want to Mark this E-mail as Done?", typeof(string)) as string;
                                                    cmdParameters.Add("BasicActionNameDicoId", requestedActionMarkDone.NameId);
                                                    // The per-interaction chain for marking an e-mail
                                                    // done from history.
                                                    cmdParameters.Add("SingleActionChainOfCommandName", "InteractionEmailActionFromHistoryMarkDoneById");
                                                    cmdParameters.Add("ConfirmMessageText", confirmMesgString);
                                                    cmdParameters.Add("nbInteractions", nbInteractions);
                                                    // The workbin owner found through the agent, group
                                                    // or place keys is passed so the command knows which
                                                    // workbin the item sits in.
                                                    cmdParameters.Add("WorkbinId", workbinId);
                                                    cmdParameters.Add("WorkbinParameter", workbinParam);
                                                    for (var i = 0; i < nbInteractions; i++)
                                                    {
                                                        cmdParameters.Add("interactionId" + i, interactionId);
                                                        cmdParameters.Add("mediaType" + i, "email");
                                                    }
                                                    // Same history chain used by Reply, Reply All and
                                                    // Pull.
                                                    var singleCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromHistoryById");
                                                    Utils.ExecuteAsynchronousCommand(singleCommand, cmdParameters);
                                                };
                                                requestedActions.Add(requestedActionMarkDone);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // Possibly empty. Disabled actions stay in the list with IsPossible false.
            return requestedActions;
        }

        /// <summary>
        /// A new list on each read, so callers cannot change the supported media of this extension.
        /// </summary>
        public IList<string> SupportedMedia
        {
            get
            {
				// This extension reports "email" as its only supported media.
				return new List<string> { "email" };
            }
        }

        /// <summary>
        /// Chain name used to close an inbound e-mail, which searches for and moves it to a
        /// workbin.
        /// </summary>
        public string CloseInteractionCommand
        {
            get { return "InteractionInboundEmailSearchAndMoveToWorkbin"; }
        }

        /// <summary>
        /// Chain name used to check whether the inbound e-mail can be moved to a workbin before
        /// closing.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
            get { return "InteractionInboundEmailPossibleToMoveToWorkbin"; }
        }

        /// <summary>
        /// True as soon as any interaction in the list has the e-mail media capacity. An empty list
        /// gives false. A null list or a null media throws.
        /// </summary>
        private bool isSameMedia(IList<IInteraction> interactions)
        {
            // Stops at the first match, so later interactions are not examined.
            foreach(var interaction in interactions)
            {
                // The capacity name is compared through the media's own IsMediaCapacity check with
                // the string "email".
                if (interaction.Media.IsMediaCapacity("email"))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Prints one interaction by id. It uses the body editor and content stored under the
        /// "DetailContentForPrint" context, so that context must hold the matching interaction's
        /// detail before this runs. Types other than IWInteraction or WorkbinInteraction leave the
        /// id empty.
        /// </summary>
        public void PrintInboundEmail(Object interacion)
        {
            // Stays empty for a null argument or any other type, and the empty id is still sent to
            // the print command.
            var interactionID = "";
            // Both types expose an Id, but they share no interface here, so each is tested
            // separately.
            if (interacion is IWInteraction)
            {
                interactionID = (interacion as IWInteraction).Id;
            }
            else if (interacion is WorkbinInteraction)
            {
                interactionID = (interacion as WorkbinInteraction).Id;
            }

            // Print content is taken from the context manager, not from the clicked menu's
            // context.
            var contextManager = container.Resolve<IContextManager>();
            // A missing entry or one of another type gives null. The print command then receives
            // null content.
            var IWcontent = contextManager.GetContext("DetailContentForPrint", "InteractionContent") as IIWInteractionContent;
            var editorBodyRichTextBox = contextManager.GetContext("DetailContentForPrint", "Editor") as EditorBox;

            // A fresh inbound e-mail object is resolved and used only to carry the id and print
            // inputs to the print command.
            var emailIntecaction = container.Resolve<IInteractionInboundEmail>();
            // Initialize runs before the properties are set, so it cannot overwrite them.
            // UserData.Add assumes the keys are not already present.
            emailIntecaction.Initialize();
            // The interaction id is the only value that ties this object to the item clicked,
            // since the content comes from the shared print context.
            emailIntecaction.InteractionId = interactionID;
            emailIntecaction.MediaType = "email";
            emailIntecaction.UserData.Add("EmailBodyRichTextBox", editorBodyRichTextBox);
            emailIntecaction.UserData.Add("EmailInteractionContent", IWcontent);

            // The print command receives the prepared e-mail object as its CommandParameter.
            var chainOfCommand = commandManager.GetChainOfCommandByName("InteractionEmailPrint");
            Utils.ExecuteAsynchronousCommand(chainOfCommand, new Dictionary<string, Object>() { { "CommandParameter", emailIntecaction } });
        }

        /// <summary>
        /// BeginInvoke needs a delegate type. This one matches AddEmailAddressAction exactly, so
        /// the method can queue itself on the dispatcher.
        /// </summary>
        private delegate void AddEmailAddressActionDelegate(Dictionary<string, object> contextDictionary);
        /// <summary>
        /// Writes a picked address into the To or Cc field of the forward view model. It does this
        /// only when the context holds a non-empty "Destination", a "Model" and a non-empty
        /// "PropertyToUpdate". If any of these is missing, it only logs at debug level and returns.
        /// </summary>
        private void AddEmailAddressAction(Dictionary<string, object> contextDictionary)
        {
            // Without a WPF application there is no dispatcher to marshal to, so the call does
            // nothing.
            if (Application.Current == null)
                return;

            // Model and text box changes must run on the UI thread. From any other thread the
            // method re-queues itself and returns at once, so the change happens later, not before
            // the caller continues.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // Send is the highest dispatcher priority, so the queued call runs ahead of
                // pending input and rendering work. The same dictionary instance is passed
                // through, so later changes to it before the call runs are seen.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new AddEmailAddressActionDelegate(this.AddEmailAddressAction), contextDictionary);
            }
            else
            {
                // Reached only on the UI thread, or when no dispatcher is available to check
                // against.
                log.Debug("AddEmailAddressAction");

                // A missing "Destination" ends the method silently, without even a debug line.
                if (contextDictionary != null &&
                    contextDictionary.ContainsKey("Destination"))
                {
                    // Read before the key checks below, so a null here only matters once the
                    // property checks pass. It is reported by the "view model is null" branch.
                    var model = contextDictionary.TryGetValue("Model") as
                                InteractionInboundEmailForwardViewModel;

                    
					// The indexer is used because ContainsKey was checked above. A value that is
					// not a string becomes null and goes to the empty branch.
					var emailAddress = contextDictionary["Destination"] as string;

                    // An empty or non-string destination is logged at debug level and nothing is
                    // changed.
                    if (!string.IsNullOrEmpty(emailAddress))
                    {
                        log.DebugFormat("AddEmailAddressAction - EmailAddressSelected = {0}",
                                        emailAddress);

                        // A missing "Model" or "PropertyToUpdate" key ends the method here without
                        // a log line.
                        if (contextDictionary.ContainsKey("Model") &&
                        contextDictionary.ContainsKey("PropertyToUpdate"))
                        {
                            var emailAddressProperty =
                                contextDictionary["PropertyToUpdate"] as string;
                            // An empty property name is logged and nothing is changed.
                            if (!string.IsNullOrEmpty(emailAddressProperty))
                            {
                                log.DebugFormat("AddEmailAddressAction - PropertyToUpdate = {0}", emailAddressProperty);

                                
                                // The view is optional. Without it the address is still written to
                                // the model, only the caret is not moved.
                                InteractionInboundEmailForwardView view = null;
                                // A "Parent" value of another type leaves view null, so only the
                                // caret handling is skipped.
                                if (contextDictionary.ContainsKey("Parent"))
                                {
                                    view = contextDictionary["Parent"] as
                                                   InteractionInboundEmailForwardView;
                                }

                                if (model != null)
                                {
                                    // Text before and after the insertion point. A missing or
                                    // non-string value counts as empty in AddEmailAddress.
                                    var firstEmailAddresses = contextDictionary.TryGetValue("FirstEmailAddresses") as string;
                                    var lastEmailAddresses = contextDictionary.TryGetValue("LastEmailAddresses") as string;

                                    // Matched after lower-casing and trimming, so " TO " and "Cc"
                                    // both work. Any value other than to or cc, including "bcc",
                                    // is logged above but changes nothing.
                                    switch (emailAddressProperty.ToLower().Trim())
                                    {
                                        case "to":
                                            {
                                                // Only logged. The previous To value is not used to
                                                // build the new one.
                                                if (model.To != null)
                                                {
                                                    log.Debug("To property = " + model.To);
                                                }
                                                
                                                log.DebugFormat("AddEmailAddressAction - Add the email address {0} to the \"To\" list (FirstEmailAddresses={1} - LastEmailAddresses={2})", emailAddress, firstEmailAddresses != null ? firstEmailAddresses : "", lastEmailAddresses != null ? lastEmailAddresses : "");
                                                // This replaces the whole To value with first +
                                                // address + last. The caller must send the full
                                                // surrounding text in FirstEmailAddresses and
                                                // LastEmailAddresses, or any existing addresses are
                                                // lost.
                                                model.To = AddEmailAddress(emailAddress, firstEmailAddresses, lastEmailAddresses);
                                                // Focus and caret handling run only when the forward
                                                // view was supplied.
                                                if (view != null)
                                                {
                                                    log.DebugFormat("AddEmailAddressAction - Set the cursor to the end of the textbox which contains {0}", model.To);
                                                    // Logical focus first, then the caret is placed,
                                                    // then keyboard focus is set.
                                                    view.toTextBox.Focus();
                                                    // Places the caret after the last character, with no
                                                    // selection, so the next typed or picked address
                                                    // continues at the end.
                                                    view.toTextBox.Select(view.toTextBox.Text.Length, 0);
                                                    // Also sets keyboard focus, in addition to logical
                                                    // focus, so typing goes straight into the box.
                                                    Keyboard.Focus(view.toTextBox);
                                                }
                                            }
                                            break;
                                        case "cc":
                                            {
                                                if (model.Cc != null)
                                                {
                                                    log.Debug("Cc property = " + model.Cc);
                                                }
                                                log.DebugFormat("AddEmailAddressAction - Add the email address {0} to the \"Cc\" list (FirstEmailAddresses={1} - LastEmailAddresses={2})", emailAddress, firstEmailAddresses != null ? firstEmailAddresses : "", lastEmailAddresses != null ? lastEmailAddresses : "");
                                                // Same replace-whole-value rule as To: Cc becomes
                                                // first + address + last.
                                                model.Cc = AddEmailAddress(emailAddress, firstEmailAddresses, lastEmailAddresses);
                                                if (view != null)
                                                {
                                                    log.DebugFormat("AddEmailAddressAction - Set the cursor to the end of the textbox which contains {0}", model.Cc);
                                                    // The Cc box gets the same focus, caret and
                                                    // keyboard-focus sequence as the To box.
                                                    view.ccTextBox.Focus();
                                                    view.ccTextBox.Select(view.ccTextBox.Text.Length, 0);
                                                    Keyboard.Focus(view.ccTextBox);
                                                }
                                            }
                                            break;
                                        // Any other property name, such as "bcc", falls here and
                                        // leaves the model unchanged.
                                        default:
                                            {
                                                //Nothing to do
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    // Reported only after the address and property checks have
                                    // passed.
                                    log.Debug("AddEmailAddressAction - InteractionInboundEmailForwardViewModel is null");
                                }
                            }
                            else
                            {
                                log.Debug("AddEmailAddressAction - PropertyToUpdate is empty");
                            }
                        }
                    }
                    else
                    {
                        log.Debug("AddEmailAddressAction - EmailAddressSelected is empty");
                    }
                }
            }
        }

        /// <summary>
        /// Joins the text before the insertion point, the new address with a "; " separator, and
        /// the text after it. No separator is added between first and the address, so first must
        /// already end with its own separator. Example: "a@x; " + "b@y" + "c@z; " gives "a@x; b@y;
        /// c@z; ".
        /// </summary>
        private string AddEmailAddress(string emailAddressToAdd, string firstEmailAddresses, string lastEmailAddresses)
        {
            // Null and empty count the same for both surrounding parts, so a missing key in the
            // context behaves like an empty field.
            if (string.IsNullOrEmpty(firstEmailAddresses) && string.IsNullOrEmpty(lastEmailAddresses))
            {
                // Example: adding "b@y" to an empty field gives "b@y; ".
                return emailAddressToAdd + "; ";
            }
            else
            {
                // Reached only when last holds text.
                if (string.IsNullOrEmpty(firstEmailAddresses))
                {
                    // Nothing before the caret: the address goes first, and the rest follows after
                    // its "; " separator.
                    return emailAddressToAdd + "; " + 
                           lastEmailAddresses;
                }
                else
                {
                    // Example: first "a@x; " and address "b@y" give "a@x; b@y; ".
                    if (string.IsNullOrEmpty(lastEmailAddresses))
                    {
                        // Nothing after the caret: the address is appended to the end and keeps
                        // its trailing "; ", ready for the next pick.
                        return firstEmailAddresses + emailAddressToAdd + "; ";
                    }
                    else
                    {
                        // Both sides hold text, so the address is inserted in the middle with its
                        // separator after it.
                        return firstEmailAddresses + emailAddressToAdd + "; " + lastEmailAddresses;
                    }
                }
            }
        }

        /// <summary>
        /// Validation for the address-picking action. It copies every incoming parameter into the
        /// dictionary captured by the action, overwriting keys of the same name, so the later
        /// Action call reads them, such as Destination, Model and PropertyToUpdate. Returns false
        /// only when the parameters are not a string-keyed dictionary. Nothing else is checked.
        /// </summary>
        private bool ValidateAddEmailAddressAction(object contextParameters, Dictionary<string, object> contextDictionary)
        {
            // A null or non-dictionary parameter fails without changing contextDictionary.
            var contextParams = contextParameters as IDictionary<string, object>;
            if (contextParams == null)
                return false;

            //Add the content of contextParameters to contextDictionary
            foreach (string key in contextParams.Keys) contextDictionary[key] = contextParams[key];

            // Returns true even when no keys were copied, for example an empty parameter
            // dictionary.
            return true;
        }
        #endregion
    }
}
