/*
 * Supplies outbound e-mail to the interaction framework. It decides when e-mail controls may be
 * built, puts the e-mail view and toolbar into a bundle or an interaction bar through the view
 * manager, removes them again, and provides icons, state labels and close-command names.
 * RequestActions is the main entry point. For each ActionTarget it builds RequestedAction menu
 * entries whose lambdas capture one private copy of the caller's context and, when run, call
 * chains of command by name through the command manager, mostly asynchronously. Helpers build one
 * entry per contact address, merge selector parameters into the context, insert a chosen address
 * into the To, Cc or Bcc text on the UI thread, and start printing through a temporary
 * inbound-email interaction.
 */
using System.Windows;
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Infrastructure.Configuration;
using System.Windows.Media;
using System.Collections.Generic;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using System.Collections;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Tomers.WPF.Localization;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Platform.Commons.Logging;
using System.Drawing;
using System.Globalization;
using System.Windows.Media.Imaging;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using InteractionStateType = Torravan.Enterprise.Model.Interaction.InteractionStateType;
using EmailInteraction = Torravan.Enterprise.Interaction.EmailInteraction;
using IAttachment = Torravan.Enterprise.Model.Contact.IAttachment;
using DataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.Utils;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView;
using IDevice = Torravan.Enterprise.Model.Device.IDevice;




namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView {
    /// <summary>
    /// Plugs outbound e-mail into the interaction framework. It builds and removes the bundle and
    /// toolbar views, supplies icons and labels, and returns the menu actions for each target.
    /// </summary>
    class InteractionOutboundEmailControlExtension : InteractionControlExtension, IInteractionControlExtension {

        #region Constructors

        /// <summary>
        /// This is the base sort order for every action here. Later entries add result.Count and
        /// primary addresses subtract 1.
        /// </summary>
        private const int OrderActionEmailOutbound = 60;
        /// <summary>
        /// Places dynamic views into named regions of a parent view and removes them by name. The
        /// creation, removal and tooltip methods use it with the interaction id as the view name.
        /// </summary>
        private readonly IViewManager viewManager;
        /// <summary>
        /// Looks up chains of command by name. Most menu actions resolve their chain inside the
        /// lambda, so the lookup happens when the agent picks the entry, not when the menu is
        /// built. The pull check in the history branch is the exception and runs while the menu is
        /// built.
        /// </summary>
        private readonly ICommandManager commandManager;
        private readonly IInteractionManager interactionManager;
        /// <summary>
        /// Used in one place only: the history branch builds a fresh OpenMediaOptions instance from
        /// it to read the canReply and in-line forward flags.
        /// </summary>
        private IConfigManager configManager;
        private ILogger log;

        /// <summary>
        /// Only the container goes to the base constructor. The other services are stored in this
        /// class's fields. The container member used by the many Resolve calls below is not
        /// assigned in this constructor.
        /// </summary>
        public InteractionOutboundEmailControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, IConfigManager configManager, ILogger log, IInteractionManager interactionManager)
            : base(container) {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.configManager = configManager;
            this.interactionManager = interactionManager;
            // A child logger is created so that every message from this class carries its own
            // name.
            this.log = log.CreateChildLogger("InteractionOutboundEmailControlExtension");
        }

        #endregion

        #region IInteractionControlExtension Members

        /// <summary>
        /// CreateInteractionControl below repeats only the type check and does not look at the
        /// pending or ended state, so that state is filtered only here.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction) {
            // Controls are built only for outbound e-mails that are neither pending nor ended.
            return interaction.Type == "InteractionOutboundEmail" && !interaction.IsPending && !(interaction.State == InteractionStateType.Ended);
        }

        /// <summary>
        /// Returns true once a view has been injected and false otherwise. The bundle path is tried
        /// first. If it throws, the error is logged and the interaction-bar path is still attempted
        /// with the same context.
        /// </summary>
        public bool CreateInteractionControl(IInteraction interaction, object context) {
            if (interaction.Type == "InteractionOutboundEmail") {
                // Email in a bundle
                IDictionary<string, object> initialContext = context as IDictionary<string, object>;
                // A bundle view in the context means the e-mail sits inside a bundle. Without one,
                // only a toolbar is added to the interaction bar view.
                IBundleView bundleView = initialContext.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null) {
                    try {
                        // Expand the group
                        if (!interactionManager.IsMainInteraction(interaction)) {
                            // Only a secondary interaction in the bundle asks the group opener for
                            // more room. It passes the bundle view with 250 and false. The main
                            // interaction skips this call entirely.
                            IExpanderGroupOpener groupOpener = initialContext.TryGetValue("ExpanderGroupOpener") as IExpanderGroupOpener;
                            if (groupOpener != null) {
                                FrameworkElement view = bundleView as FrameworkElement;
                                groupOpener.RequestHeight(view, 250, false);
                            }
                        }

                        // Inject the email interaction view into the bundle
                        Dictionary<string, object> newContextDictionary = new Dictionary<string, object>(((IView)bundleView).Context as IDictionary<string, object>);
                        // The dictionary is built from the bundle view's own context, not from the
                        // caller's context. Setting Interaction here therefore leaves the bundle
                        // view's dictionary unchanged, and both injected views receive this one
                        // copy.
                        if (newContextDictionary != null) {
                            newContextDictionary["Interaction"] = interaction;
                        }

                        // Both the main e-mail view and its toolbar are registered under the
                        // interaction id, each in its own region. Removal later looks them up by
                        // that same name in those two regions.
                        object view2 = viewManager.InstantiateDynamicViewInRegion(bundleView, "InteractionsBundleRegion", "OutboundEmailView", interaction.InteractionId, newContextDictionary).View;

                        // Inject the email toolbar into the bundles toolbar
                        object toolbarView = viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionOutboundEmailToolbarView", interaction.InteractionId, newContextDictionary).View;

                        // The created view is kept on the interaction so that later code can reach
                        // it.
                        interaction.UserData["InteractionView"] = view2;

                        // The event is raised only after both views exist and the main view has
                        // been stored in UserData. Listeners receive the interaction, the main
                        // view, the toolbar, the bundle view and the shared context copy together.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, view2, toolbarView, bundleView, newContextDictionary));

                        return true;
                    } catch (Exception ex) {
                        // A failure anywhere in the bundle path is logged here and does not
                        // return. Control falls through to the interaction-bar lookup below.
                        log.Error("CreateInteractionControl " + interaction + ",  Exception", ex);
                    }
                }

                // Email not in a bundle
                IView interactionBarBundleView = initialContext.TryGetValue("InteractionBarInteractionView") as IView;
                // The interaction-bar path adds only a toolbar. It gets a copy of the caller's
                // context rather than a view's context, so no Interaction key is added to it.
                if (interactionBarBundleView != null) {
                    try {
                        object toolbarEventView = viewManager.InstantiateDynamicViewInRegion(interactionBarBundleView, "BundleToolbarContainerRegion", "InteractionOutboundEmailToolbarView", interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>)).View;

                        return true;
                    } catch (Exception ex) {
                        // A failure here is written with Console.WriteLine, and the method then
                        // goes on to return false.
                        Console.WriteLine("AddInteraction, InteractionBarBundleView " + interactionBarBundleView + ", Exception", ex);
                    }
                }
            }

            // Reached for other interaction types, when the context holds neither view, or after
            // both paths have failed.
            return false;
        }

        /// <summary>
        /// Undoes CreateInteractionControl. The same context keys decide between the bundle and the
        /// interaction bar, and other interaction types are ignored.
        /// </summary>
        public void RemoveInteractionControl(IInteraction interaction, object context) {
            if (interaction.Type == "InteractionOutboundEmail") {
                IDictionary<string, object> initialContext = context as IDictionary<string, object>;
                IBundleView bundleView = initialContext.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null) {
                    // Removal uses the interaction id as the view name, matching the names used at
                    // creation.
                    viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    // The toolbar is removed before the main view. Both calls use the same
                    // interaction id, each in a different region of the bundle.
                    viewManager.RemoveViewInRegion(bundleView, "InteractionsBundleRegion", interaction.InteractionId);
                } else {
                    // Only a toolbar was injected on the interaction-bar path, so only that region
                    // is cleared.
                    IView interactionBarBundleView = initialContext.TryGetValue("InteractionBarInteractionView") as IView;
                    if (interactionBarBundleView != null) {
                        viewManager.RemoveViewInRegion(interactionBarBundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    }
                }
            }
        }

        #region InteractionControlCreated

        /// <summary>
        /// Adds a hover detail view into whatever view and region the tooltip context names. It
        /// returns false when the type differs, when either key is missing or empty, or when
        /// instantiation throws.
        /// </summary>
        public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context) {
            if (interaction.Type == "InteractionOutboundEmail") {
                IDictionary<string, object> tooltipContext = context as IDictionary<string, object>;

                try {
                    // The View and Region entries come from the caller's tooltip context. The
                    // whole context is copied again and passed on to the detail view.
                    IView view = tooltipContext.TryGetValue("View") as IView;
                    string region = tooltipContext.TryGetValue("Region") as string;

                    if (view != null && !string.IsNullOrEmpty(region)) {

                        // The tooltip view name is prefixed so it cannot clash with the main view,
                        // which uses the bare interaction id.
                        object toolbarEventView = viewManager.InstantiateDynamicViewInRegion(view, region, "InteractionOutboundEmailMouseOverDetailView", "InteractionOutboundEmailMouseOverDetailView" + interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>)).View;

                        // Success is reported as soon as the detail view has been instantiated.
                        // The created view object itself is not kept.
                        return true;
                    }
                } catch (Exception ex) {
                    log.Error("CreateInteractionToolTipViewInRegion, InteractionOutboundEmail " + interaction.InteractionId + ", Exception", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// No recorded silent-monitoring icon is supplied for outbound e-mail, so callers always
        /// get null from this override.
        /// </summary>
        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction) {
            return null;
        }

        #endregion

        #region InteractionMediaTypeChanged

        /// <summary>
        /// The returned key names a language-dictionary entry. GetInteractionMediaIcon reads the
        /// ImageUrl and Ico values of that same key.
        /// </summary>
        public override string GetImageDefinitionKey(IInteraction interaction) {
            if (interaction is IInteractionOutboundEmail) {
                return "Common.Images.Media.Email";
            }

            return null;
        }

        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source) {
            if (interaction is IInteractionOutboundEmail) {
                // The ribbon gets a frame decoded from the "Ico" resource. Every other source gets
                // the "ImageUrl" bitmap.
                if (!InteractionMediaIconSource.Ribbon.Equals(source)) {
                    // UriSource is set between BeginInit and EndInit because BitmapImage applies
                    // initialization properties only inside that bracket. The URI may be relative
                    // or absolute.
                    BitmapImage bmpImage = new BitmapImage();
                    bmpImage.BeginInit();
                    bmpImage.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Email", "ImageUrl"), UriKind.RelativeOrAbsolute);
                    bmpImage.EndInit();
                    return bmpImage;
                }
                // BitmapFrame.Create loads the image straight from the translated Ico URI and
                // returns it without a BeginInit block.
                return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Email", "Ico"), UriKind.RelativeOrAbsolute));
            }

            // Any other interaction kind gets null, whatever icon source is asked for.
            return null;
        }

        /// <summary>
        /// The interaction is not inspected. Every caller gets the same image, loaded from a fixed
        /// pack path in the WPFCommon assembly.
        /// </summary>
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction) {
            BitmapImage bmpImage = new BitmapImage();

            bmpImage.BeginInit();
            bmpImage.UriSource = new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/silentmonitoringemail.png",
                UriKind.RelativeOrAbsolute);
            bmpImage.EndInit();

            return bmpImage;
        }

        /// <summary>
        /// Returns the same dictionary key whatever interaction is passed.
        /// </summary>
        public override string GetInteractionSilentMonitoringMediaIconDefinitionKey(IInteraction interaction) {
            return "Common.Images.Media.Email.SilentMonitoring";
        }

        /// <summary>
        /// A System.Drawing icon is built from the fixed email.ico resource through the shared
        /// helper. Other interaction kinds get null.
        /// </summary>
        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction) {
            if (interaction is IInteractionOutboundEmail) {
                return WPFCommon.Utils.GetIcon(new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/email.ico", UriKind.RelativeOrAbsolute));
            }

            return null;
        }

        #endregion

        #region InteractionFilled
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty) {
            string stateText = "";
            // A null interaction, or one without an enterprise interaction, gives the "unknown"
            // text. A non-outbound type translates the empty key.
            if (interaction?.EntrepriseInteractionCurrent != null) {
                if (interaction is IInteractionOutboundEmail) {
                    stateText = "Type.Interaction.Outbound";
                }
            }
            else {
                // This early return translates the unknown-state key. The outbound key is reached
                // only when the enterprise interaction exists.
                return LanguageDictionary.Current.Translate<string>("State.Interaction.Unknown", "Text");
            }

            return LanguageDictionary.Current.Translate<string>(stateText, "Text"); ;
        }
        #endregion



        /// <summary>
        /// A fixed chain name. It does not depend on the interaction or its state.
        /// </summary>
        public string BeforeCloseCommand {
            get { return "InteractionEmailWorkflow"; }
        }

        #endregion

        /// <summary>
        /// Outbound e-mail adds nothing to the case view context, so this method is intentionally
        /// empty.
        /// </summary>
        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction) { }

        /// <summary>
        /// Builds the e-mail actions for one target. Each action captures its own copy of the
        /// context, and an unknown target gives an empty list.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context) {
            // Entries are appended in the order they are built. Several entries compute Order from
            // result.Count, so their position in this list feeds directly into their sort value.
            List<RequestedAction> result = new List<RequestedAction>();
            // This copies the context, so the keys added below stay out of the caller's
            // dictionary. The lambdas capture the copy, and anything they write is visible to
            // later calls on the same action. A context that is not a Dictionary makes this
            // constructor throw.
            Dictionary<string, object> contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);

            // Every action's IsPossible reflects whether the UCS connection was open when the
            // actions were requested. It is not re-read when the action runs.
            IUcsConnectionState ucsConnectionStateWrapper = container.Resolve<IUcsConnectionState>();
            // With no registered connection-state object, or with a closed connection, isPossible
            // stays false and every entry built in this call starts disabled.
            bool isPossible = false;
            if (ucsConnectionStateWrapper != null && ucsConnectionStateWrapper.IsUcsConnectionOpened) {
                isPossible = true;
            }

            // Each target builds its entries on its own. A break inside a target ends that
            // target's work, and the method returns whatever result holds at that point.
            switch (target) {
                case ActionTarget.View:
                    // The View target offers a single generic new-e-mail entry when the agent has
                    // e-mail capacity. Without that capacity, nothing is added.
                    if (container.Resolve<IAgent>().HasMediaCapacity("email")) {
                        RequestedAction newEmail = new RequestedAction() {
                            Type = "email",
                            NameId = "Windows.EmailView.MenuItemMainDialerNewOutboundEmail",
                            ImageId = "Windows.EmailView.MenuItemMainDialerNewOutboundEmail",
                            TooltipId = "Windows.EmailView.MenuItemMainDialerNewOutboundEmail",
                            Order = OrderActionEmailOutbound,
                            IsPossible = isPossible,
                            PossibleTarget = new[] { RoutingBasedTarget.Contact, RoutingBasedTarget.TypeDestination },
                            RoutingBaseAction = "CreateNewOutboundEmail",
                            Action = () => ExcecuteRoutingBaseAction(contextDictionary),
                            Validation = (contextParameters) => {
                                // Validation sets the agent's first e-mail media as the command
                                // parameter before the routing check. UpdateContext runs only when
                                // the check passes.
                                contextDictionary["CommandParameter"] = container.Resolve<IAgent>().FirstMediaEmail;
                                // The routing check sees a context that already holds the e-mail
                                // media. On success, UpdateContext merges the caller's parameters
                                // into the same captured dictionary that the Action later hands to
                                // ExcecuteRoutingBaseAction.
                                if (Validation(contextDictionary, "CreateNewOutboundEmail")) {
                                    UpdateContext(contextDictionary, contextParameters as IDictionary<string, object>);
                                    return true;
                                }
                                // A failed check still leaves CommandParameter set in the captured
                                // copy, so a later attempt on the same action starts from that
                                // state.
                                return false;
                            }
                        };
                        result.Add(newEmail);
                    }
                    break;
                case ActionTarget.Interaction:
                    if (container.Resolve<IAgent>().HasMediaCapacity("email")) {
                        // The bundle's Interactions list is used without a null check, so this
                        // target needs a Bundle entry of type IInteractionsBundle in the context.
                        IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

                        bool hasEmailInteractionInBundle = false;
                        // An agent or contact party gets no "new e-mail" entry while the bundle
                        // already holds an e-mail interaction.
                        foreach (IInteraction currentInteraction in bundle.Interactions) {
                            // The test is against the InteractionEmail type, so an interaction of
                            // that type or any derived type ends the scan.
                            if (currentInteraction is InteractionEmail) {
                                hasEmailInteractionInBundle = true;
                                break;
                            }
                        }
                        if (!hasEmailInteractionInBundle) {
                            List<InteractionPartyType> mediaparty;
                            // The same Agent and Customer list serves twice: as the set of allowed
                            // first-party types and as the generic entry's
                            // PossibleInteractionParty.
                            mediaparty = new List<InteractionPartyType>
                            { InteractionPartyType.Agent, InteractionPartyType.Customer };

                            // BundleParty is required as well, because its
                            // RelatedInteractionParties list is read directly.
                            BundleParty bundleparty = contextDictionary.TryGetValue("BundleParty") as BundleParty;

                            // Only the first related party decides. If it is neither Agent nor
                            // Contact, the break leaves the switch and nothing is added for this
                            // target.
                            if (bundleparty.RelatedInteractionParties.Count > 0) {
                                IInteractionParty relatedInteractionContent = bundleparty.RelatedInteractionParties[0];
                                if (!mediaparty.Contains(relatedInteractionContent.InteractionPartyType)) {
                                    break;
                                }
                            }
                            // For a contact with an e-mail-bearing related interaction, one entry
                            // per contact address is built instead of the single generic entry.
                            if (IsPossibleToCreateEmailCustomParty(contextDictionary)) {
                                // The custom-party path fills result and sets the target keys in
                                // the context itself, so the generic entry below is not built in
                                // that case.
                                AddCustomerCreateEmail(contextDictionary, result);
                            }
                            else {
                                RequestedAction newEmail = new RequestedAction() {
                                    Type = "email",
                                    NameId = "Windows.EmailView.MenuItemPartyNewOutboundEmailTo",
                                    ImageId = "Windows.EmailView.MenuItemMainDialerNewOutboundEmail",
                                    TooltipId = "Windows.EmailView.MenuItemMainDialerNewOutboundEmail",
                                    Order = OrderActionEmailOutbound,
                                    IsPossible = isPossible,
                                    PossibleTarget = new[] { RoutingBasedTarget.Agent, RoutingBasedTarget.Contact },
                                    PossibleInteractionParty = mediaparty
                                };

                                // emailAddress stays null unless the first related party is an
                                // agent, or a customer whose contact attributes carry an address.
                                // A null address makes the entry disappear further down.
                                string emailAddress = null;

                                if (bundleparty.RelatedInteractionParties.Count > 0) {
                                    IInteractionParty relatedInteractionContent = bundleparty.RelatedInteractionParties[0];

                                    switch (relatedInteractionContent.InteractionPartyType) {
                                        case InteractionPartyType.Agent:
                                            // For an agent, the employee id is both the target
                                            // value and the target id, and the agent's address is
                                            // the destination. These Add calls throw if the keys
                                            // already exist in the copied context.
                                            contextDictionary.Add("TargetValue", relatedInteractionContent.AssociatedAgent.EmployeeID);
                                            contextDictionary.Add("TargetId", relatedInteractionContent.AssociatedAgent.EmployeeID);
                                            emailAddress = relatedInteractionContent.AssociatedAgent.EmailAddress;
                                            contextDictionary.Add("Destination", relatedInteractionContent.AssociatedAgent.EmailAddress);
                                            contextDictionary.Add("TargetType", RoutingBasedTarget.Agent);
                                            break;
                                        case InteractionPartyType.Customer:
                                            // For a customer, the target type is added before the
                                            // address lookup. It is therefore written even when no
                                            // address is found and the entry is later dropped.
                                            contextDictionary.Add("TargetType", RoutingBasedTarget.Contact);
                                            IDictionary<string, string> contactAttributes = relatedInteractionContent.RelatedInteraction.UserData.TryGetValue("Contact.Attribute") as IDictionary<string, string>;
                                            if (contactAttributes != null) {
                                                emailAddress = contactAttributes.TryGetValue("Contact.EmailAddress");
                                            }
                                            // TargetId and Destination are added even when their
                                            // values are null, which still counts as an existing
                                            // key for any later Add.
                                            contextDictionary.Add("TargetId", relatedInteractionContent.RelatedInteraction.UserData.TryGetValue("Contact.Id") as string);
                                            contextDictionary.Add("Destination", emailAddress);
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                // Without an address, the entry is dropped entirely rather than
                                // offered as disabled.
                                if (!string.IsNullOrEmpty(emailAddress)) {
                                    // The Dictionary copy is shallow, so a UserData collection
                                    // already in the caller's context is the same object that
                                    // receives the keys below. A new collection is created only
                                    // when none is present.
                                    KeyValueCollection userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                                    if (userData == null) {
                                        userData = new KeyValueCollection();
                                        contextDictionary.Add("UserData", userData);
                                    }

                                    // The new e-mail is linked to the main interaction's UCS id
                                    // when one is known, so it becomes a reply-thread child of
                                    // that interaction.
                                    if (bundle.MainInteraction.UserData.ContainsKey("Contact.InteractionUCSId")) {
                                        string ucsId = bundle.MainInteraction.UserData["Contact.InteractionUCSId"] as string;
                                        if (!string.IsNullOrEmpty(ucsId)) {
                                            userData["ParentInteractionId"] = ucsId;
                                        }
                                    }
                                    // Add throws if the caller's UserData already holds these
                                    // keys. The custom-party path below uses the indexer and
                                    // overwrites them instead.
                                    userData.Add("IW_CaseUid", bundle.CaseId);
                                    userData.Add("IW_BundleUid", bundle.BundleId);

                                    // The main interaction's Subject attached data becomes the new
                                    // e-mail's Subject, but only when it is non-empty.
                                    string mainSubject = bundle.MainInteraction.GetAttachedData("Subject") as string;
                                    if (!string.IsNullOrEmpty(mainSubject)) {
                                        userData.Add("Subject", mainSubject);
                                    }
                                    newEmail.RoutingBaseAction = "CreateNewOutboundEmail";
                                    // The assignment is chained onto itself, and only the lambda
                                    // is stored.
                                    newEmail.Action = newEmail.Action = () => ExcecuteRoutingBaseAction(contextDictionary);
                                    // The entry reaches the menu only after the context has
                                    // received its target keys and its UserData.
                                    result.Add(newEmail);
                                }
                            }
                        }
                    }
                    break;
                case ActionTarget.OneStepTransferDialer:
                    // This context key is read as an IInteractionsBundle here. When it is missing
                    // or of another type, the transfer entry is still added, but disabled.
                    IInteractionsBundle bundleInteractionsBundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
                    IInteractionOutboundEmail interactionOpenMedia = null;
                    // The first outbound e-mail in the bundle decides whether one-step transfer is
                    // enabled. With no bundle or no outbound e-mail, the entry is still listed but
                    // disabled.
                    if (bundleInteractionsBundle != null) {
                        foreach (IInteraction currentInteraction in bundleInteractionsBundle.Interactions) {
                            interactionOpenMedia = currentInteraction as IInteractionOutboundEmail;
                            if (interactionOpenMedia != null) {
                                break;
                            }
                        }
                    }

                    // Order is the base value 60 because this is the only entry for this target.
                    RequestedAction oneStepTransferEmail = new RequestedAction() {
                        Type = "email",
                        NameId = "Windows.EmailView.MenuItemOneStepTransferDialer",
                        ImageId = "Windows.EmailView.MenuItemOneStepTransferDialer",
                        TooltipId = "Windows.EmailView.MenuItemOneStepTransferDialer",
                        Order = OrderActionEmailOutbound,
                        PossibleTarget = new[] { RoutingBasedTarget.Agent, RoutingBasedTarget.Place, RoutingBasedTarget.PlaceGroup, RoutingBasedTarget.AgentGroup },
                        IsPossible = isPossible && interactionOpenMedia != null && interactionOpenMedia.IsItPossibleToOneStepTransfer,
                        RoutingBaseAction = "OneStepTransfer",
                        Action = () => ExcecuteRoutingBaseAction(contextDictionary),
                        Validation = (contextParameters) => {
                            // Parameters that are not a dictionary refuse the transfer before
                            // anything is merged into the context.
                            IDictionary<string, object> parameterDictionary = contextParameters as IDictionary<string, object>;
                            if (parameterDictionary == null) {
                                return false;
                            }
                            // The routing parameters are merged over the context, overwriting keys
                            // with the same name, before the interaction is added as the command
                            // parameter.
                            foreach (string key in parameterDictionary.Keys) {
                                contextDictionary[key] = parameterDictionary[key];
                            }
                            // AddCommandParameterInteraction runs after the merge, so whatever it
                            // writes is not overwritten by the routing parameters.
                            AddCommandParameterInteraction(contextDictionary);
                            if (Validation(contextDictionary, "OneStepTransfer")) {
                                // UpdateContext receives the same parameter dictionary that was
                                // merged just above.
                                UpdateContext(contextDictionary, parameterDictionary);
                                return true;
                            }
                            return false;
                        }
                    };
                    result.Add(oneStepTransferEmail);
                    break;
                case ActionTarget.AddressSelector:

                                          // The address-selector entry is always added and is
                                          // enabled only by the connection state. Its Action
                                          // writes the chosen address into the compose view and
                                          // does not route anything.
                                          RequestedAction addNewEmailAddressAction = new RequestedAction() {
                        Type = "email",
                        NameId = "Windows.EmailView.SelectEmailAddress",
                        ImageId = "Windows.EmailView.SelectEmailAddress",
                        TooltipId = "Windows.EmailView.SelectEmailAddress",
                        Order = OrderActionEmailOutbound,
                        PossibleTarget = new[] { RoutingBasedTarget.Contact, RoutingBasedTarget.TypeDestination },
                        IsPossible = isPossible,
                        RoutingBaseAction = "SelectEmailAddress",
                        Action = () => AddEmailAddressAction(contextDictionary),
                        Validation = (contextParameters) => {
                            // All the work happens in ValidateAddEmailAddressAction, which fills
                            // the captured context that AddEmailAddressAction later reads.
                            return ValidateAddEmailAddressAction(contextParameters, contextDictionary);
                        }
                    };
                    result.Add(addNewEmailAddressAction);

                    break;

                case ActionTarget.ClickToAction:
                    // Click-to-e-mail requires the canUse option, a requested capacity of exactly
                    // "email", and e-mail capacity on the agent.
                    if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canUse"]) {
                        if (capacity == "email") {
                            if (container.Resolve<IAgent>().HasMediaCapacity("email")) {
                                RequestedAction clicktoEmail = new RequestedAction() {
                                    Type = "email",
                                    NameId = "RequestAction.ClickTo.Email",
                                    Order = OrderActionEmailOutbound,
                                    IsPossible = isPossible,
                                    PossibleTarget = new[] { RoutingBasedTarget.Contact },
                                    RoutingBaseAction = "CreateNewOutboundEmail",
                                    Action = () => ExcecuteRoutingBaseAction(contextDictionary),
                                    Validation = (contextParameters) => {
                                        // The validation needs a concrete Dictionary that holds a
                                        // CaseId key, because the Dictionary indexer throws
                                        // KeyNotFoundException when that key is absent.
                                        Dictionary<string, object> parameterDictionary = contextParameters as Dictionary<string, object>;

                                        // the case id is not copied into the context
                                        string caseUid = parameterDictionary["CaseId"] as string;

                                        foreach (string key in parameterDictionary.Keys) {
                                            if (key != "CaseId") {
                                                contextDictionary[key] = parameterDictionary[key];
                                            }
                                        }

                                        // if there's already an email interaction open for this case then don't allow to send a new email
                                        ICase caseInteraction;

                                        // The case is looked up through an interaction manager
                                        // resolved from the container when validation runs, not
                                        // through the injected field.
                                        caseInteraction = container.Resolve<IInteractionManager>().GetCaseById(caseUid);

                                        // The action is refused while the case already has an
                                        // e-mail interaction, so a case never gets a second e-mail
                                        // from here.
                                        foreach (IInteraction interaction in caseInteraction.Interactions) {
                                            if (interaction as InteractionEmail != null) {
                                                return false;
                                            }
                                        }
                                        // A case with no e-mail interaction lets the click-to
                                        // action go ahead, with every parameter except CaseId
                                        // already copied into the context.
                                        return true;
                                    }
                                };
                                result.Add(clicktoEmail);
                            }
                        }
                    }
                    break;
                // Workbin entries need the agent's e-mail capacity, an e-mail media type and an
                // outbound direction. Otherwise nothing is added for this target.
                case ActionTarget.Workbin:
                    if (container.Resolve<IAgent>().HasMediaCapacity("email")) {
                        string mediaEmail = contextDictionary.TryGetValue("mediaType") as string;
                        // The double negative means the media type must equal "email" exactly, and
                        // the direction below must equal "Outbound" exactly, with no case folding.
                        if (!string.IsNullOrEmpty(mediaEmail) && !(mediaEmail != "email")) {
                            string mediadirectionEmail = contextDictionary.TryGetValue("mediaDirectionType") as string;
                            if (!string.IsNullOrEmpty(mediadirectionEmail) && !(mediadirectionEmail != "Outbound")) {
                                int nbInteractions = 0;
                                List<string> interactionsIdsList = new List<string>();
                                List<string> interactionsMediaTypesList = new List<string>();

                                List<string> parentsIdList = new List<string>();

                                // A multi-selection arrives as nbInteractions plus indexed keys
                                // interactionId0, mediaType0, parentId0 and so on. A single
                                // selection uses the unindexed keys. A count of 0 gives empty
                                // lists, and no actions are added.
                                if (contextDictionary.ContainsKey("nbInteractions")) {
                                    // This unboxing throws if the count was stored as anything
                                    // other than an int.
                                    nbInteractions = (int)contextDictionary.TryGetValue("nbInteractions");
                                    // Worked example: with nbInteractions set to 2, the loop reads
                                    // interactionId0, interactionId1, mediaType0, mediaType1,
                                    // parentId0 and parentId1. Each index adds exactly one entry
                                    // to each list, so the three lists always keep the same
                                    // length.
                                    for (int i = 0; i < nbInteractions; i++) {
                                        interactionsIdsList.Add(contextDictionary.TryGetValue("interactionId" + i) as string);
                                        interactionsMediaTypesList.Add(contextDictionary.TryGetValue("mediaType" + i) as string);
                                        parentsIdList.Add(contextDictionary.TryGetValue("parentId" + i) as string);
                                    }
                                } else {
                                    string interactionId = contextDictionary.TryGetValue("interactionId") as string;
                                    if (string.IsNullOrEmpty(interactionId)) {
                                        // No interaction id
                                        break;
                                    }
                                    // The single-selection path records the context's media type,
                                    // which the checks above have already confirmed is email.
                                    nbInteractions = 1;
                                    interactionsIdsList.Add(interactionId);
                                    interactionsMediaTypesList.Add(mediaEmail);
                                    parentsIdList.Add(contextDictionary.TryGetValue("parentId") as string);
                                }

                                // Both lists always have the same count here, so this test simply
                                // requires at least one selected item.
                                if (interactionsIdsList.Count > 0 && interactionsMediaTypesList.Count > 0) {
                                    // The open action takes the parent id of the first selected
                                    // item only. It is not offered for multiple items in any case.
                                    string parentId = parentsIdList[0];
                                    // These workbin values are read once, while the menu is built,
                                    // and the open and delete lambdas capture them.
                                    string workbinId = contextDictionary.TryGetValue("workbinId") as string;
                                    string workbinParam = contextDictionary.TryGetValue("workbinParam") as string;
                                    string isCreatedFromResendAction = contextDictionary.TryGetValue("isCreatedFromResendAction") as string;
                                    string isCreatedFromInLineForwardAction = contextDictionary.TryGetValue("isCreatedFromInLineForwardAction") as string;
                                    // Type is mediaEmail, which equals "email" at this point.
                                    // Order is the base value 60 because this is always the first
                                    // workbin entry.
                                    RequestedAction openInteractionAction = new RequestedAction() {
                                        Type = mediaEmail,
                                        NameId = "Windows.WorkbinWorkItemView.MenuItemInteractionActionFromWorkbinOpen",
                                        TooltipId = "Windows.WorkbinWorkItemView.MenuItemInteractionActionFromWorkbinOpen",
                                        ImageId = "Windows.WorkbinWorkItemView.MenuItemInteractionActionFromWorkbinOpen",
                                        Order = OrderActionEmailOutbound,
                                        IsPossible = isPossible,
                                        IsPossibleOnMultipleInteractions = false,
                                        IsDefault = true,
                                        Action = () => {
                                            // The open command sends the first item's parent id,
                                            // even though the indexed ids of every selected item
                                            // are added below.
                                            Dictionary<string, object> commandParameters = new Dictionary<string, object> {
                                                                            { "WorkbinId", workbinId},
                                                                            { "WorkbinParameter", workbinParam},
                                                                            { "ParentId", parentId },
                                                                            { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                                                                        };
                                            // The resend and in-line forward flags are passed on
                                            // only when the context supplied them as non-empty
                                            // strings.
                                            if (!string.IsNullOrEmpty(isCreatedFromResendAction)) {
                                                commandParameters.Add("IsCreatedFromResendAction", isCreatedFromResendAction);
                                            }
                                            if (!string.IsNullOrEmpty(isCreatedFromInLineForwardAction)) {
                                                commandParameters.Add("IsCreatedFromInLineForwardAction", isCreatedFromInLineForwardAction);
                                            }
                                            commandParameters.Add("BasicActionNameDicoId", "Windows.WorkbinWorkItemView.MenuItemInteractionActionFromWorkbinOpen");
                                            commandParameters.Add("SingleActionChainOfCommandName", "InteractionEmailActionFromWorkbinPullById");
                                            // nbInteractions is passed as an int. For two items,
                                            // the dictionary also receives interactionId0,
                                            // mediaType0, interactionId1 and mediaType1.
                                            commandParameters.Add("nbInteractions", nbInteractions);
                                            // The indexed keys rebuild the same layout the workbin
                                            // sent, which is the layout the multiple-interactions
                                            // chain reads.
                                            for (int i = 0; i < nbInteractions; i++) {
                                                commandParameters.Add("interactionId" + i, interactionsIdsList[i]);
                                                commandParameters.Add("mediaType" + i, interactionsMediaTypesList[i]);
                                            }

                                            // Open and delete both run through this same
                                            // multiple-interactions chain. They differ in the
                                            // SingleActionChainOfCommandName they pass along with
                                            // it.
                                            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                                            WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, commandParameters, null);
                                        }
                                    };
                                    result.Add(openInteractionAction);

                                    // Delete is added only when the canDelete option is on. Its
                                    // Order is 60 plus the entries so far, which gives 61 after
                                    // the open entry.
                                    if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canDelete"]) {
                                        RequestedAction deleteInteractionAction = new RequestedAction() {
                                            Type = "email",
                                            NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete",
                                            TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete",
                                            ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete",
                                            Order = OrderActionEmailOutbound + result.Count,
                                            IsPossible = isPossible,
                                            IsPossibleOnMultipleInteractions = true,
                                            BasicName = "Delete",
                                            IsDefault = false,
                                            Action = () => {
                                                // The confirmation window is read from the captured
                                                // context when the action runs, not when the menu is
                                                // built.
                                                Dictionary<string, object> commandParameters = new Dictionary<string, object> {
                                                                                { "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window},
                                                                                { "WorkbinId", workbinId},
                                                                                { "WorkbinParameter", workbinParam},
                                                                                { "DoNotPullParentInbound", "true"},
                                                                                { "WarningMessageTarget", WorkbinsAlertSection.WorkbinsView }
                                                                            };

                                                String confirmMessageText = null;
                                                // A single item gets the singular confirmation text
                                                // and any other count gets the plural one. The
                                                // English strings are fallbacks used when the
                                                // dictionary has no entry.
                                                if (nbInteractions == 1) {
                                                    // Worked example: a single selected item gets the
                                                    // singular text, while two or more items get the
                                                    // plural text.
                                                    confirmMessageText = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmDeleteEmail", "String", "Are you sure you want to delete this E-mail?", typeof(string)) as string;
                                                } else {
                                                    confirmMessageText = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmMultipleDeleteEmail", "String", "Are you sure you want to delete all selected E-mails?", typeof(string)) as string;
                                                }
                                                commandParameters.Add("BasicActionNameDicoId", "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete");
                                                commandParameters.Add("SingleActionChainOfCommandName", "InteractionEmailActionFromWorkbinDeleteById");
                                                commandParameters.Add("ConfirmMessageText", confirmMessageText);
                                                // The count and the indexed keys use the same layout
                                                // as the open action, so both actions send the same
                                                // selection.
                                                commandParameters.Add("nbInteractions", nbInteractions);
                                                for (int i = 0; i < nbInteractions; i++) {
                                                    commandParameters.Add("interactionId" + i, interactionsIdsList[i]);
                                                    commandParameters.Add("mediaType" + i, interactionsMediaTypesList[i]);
                                                }

                                                IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromWorkbinById");
                                                WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, commandParameters, null);
                                            }
                                        };
                                        result.Add(deleteInteractionAction);
                                    }

                                    // Print action
                                    if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canPrint"]) {
                                        // A failure while building the print entry is logged and
                                        // loses only that entry. The workbin entries already in
                                        // result stay.
                                        try {
                                            // Print takes the workbin item object from the
                                            // context. The history branch reads the same key as an
                                            // IWInteraction, and PrintOutboundEmail accepts either
                                            // type.
                                            Modules.OpenMedia.Model.Workbins.WorkbinInteraction iwinteraction = contextDictionary.TryGetValue("interaction") as Modules.OpenMedia.Model.Workbins.WorkbinInteraction;
                                            // Order is 60 plus the current count: 62 when delete
                                            // was added and 61 when it was not.
                                            RequestedAction printInteractionAction = new RequestedAction() {
                                                Type = mediaEmail,
                                                NameId = "Windows.EmailView.MenuItemInteractionActionPrint",
                                                TooltipId = "Windows.EmailView.MenuItemInteractionActionPrint",
                                                ImageId = "Windows.EmailView.MenuItemInteractionActionPrint",
                                                Order = OrderActionEmailOutbound + result.Count,
                                                IsPossible = isPossible,
                                                IsDefault = true,
                                                Action = () => {
                                                    PrintOutboundEmail(iwinteraction);
                                                }
                                            };
                                            result.Add(printInteractionAction);
                                        } catch (Exception ex) {
                                            log.Error("Adding Print action exception: " + ex.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // The history target handles only outbound e-mail items that have an interaction
                // id. It can add pull, resend, in-line forward, delete and print entries, in that
                // order.
                case ActionTarget.InteractionActionFromContactHistory:
                    {
                        if (container.Resolve<IAgent>().HasMediaCapacity("email")) {
                            // As in the workbin branch, the media type must equal "email" exactly.
                            string mediaHisto = contextDictionary.TryGetValue("mediaType") as string;
                            if (!string.IsNullOrEmpty(mediaHisto) && !(mediaHisto != "email")) {
                                string typeHisto = contextDictionary.TryGetValue("Type") as string;
                                // Only items whose Type is "outbound" qualify. The check ignores
                                // case and surrounding spaces, so "Outbound " also passes.
                                if (string.IsNullOrEmpty(typeHisto) || typeHisto.ToLower().Trim() != "outbound") {
                                    break;
                                }

                                // An empty interaction id leaves this target with no entries at
                                // all.
                                string interactionId = contextDictionary.TryGetValue("interactionId") as string;
                                if (string.IsNullOrEmpty(interactionId)) {
                                    // No interaction id
                                    break;
                                }
                                // The parent id and the default contact display name are captured
                                // for the resend and forward commands.
                                string parentInteractionId = contextDictionary.TryGetValue("ParentInteractionId") as string;
                                string defaultContactDisplayName = contextDictionary.TryGetValue("DefaultContactDisplayName") as string;

                                // The "queue" value serves as the workbin id. The owner parameter
                                // is the first non-empty value among agentId, agentGroupId,
                                // placeGroupId and placeId, in that order.
                                string workbinId = contextDictionary.TryGetValue("queue") as string;
                                string workbinParam = null;
                                workbinParam = contextDictionary.TryGetValue("agentId") as string;
                                // Worked example: with agentId empty and agentGroupId set,
                                // agentGroupId becomes the owner parameter, and placeGroupId and
                                // placeId are not read.
                                if (string.IsNullOrEmpty(workbinParam)) {
                                    workbinParam = contextDictionary.TryGetValue("agentGroupId") as string;
                                }
                                if (string.IsNullOrEmpty(workbinParam)) {
                                    workbinParam = contextDictionary.TryGetValue("placeGroupId") as string;
                                }
                                if (string.IsNullOrEmpty(workbinParam)) {
                                    workbinParam = contextDictionary.TryGetValue("placeId") as string;
                                }

                                // History actions always act on the single selected item, so every
                                // multiple-interaction command built below gets a count of 1 and
                                // index 0.
                                int nbInteractions = 1;
                                // The fresh options instance supplies the canReply and in-line
                                // forward flags. The pull, delete and print checks in this branch
                                // read OpenMediaOptions.Default instead.
                                OpenMediaOptions omoptions = OpenMediaOptions.CreateNewInstance(configManager);

                                IAgent agent = container.Resolve<IAgent>();
                                // Without an agent or an agent e-mail media, no history action is
                                // produced at all, not even print.
                                if (agent == null) {
                                    log.Error("RequestActions : agent is null");
                                    break;
                                }
                                if (agent.FirstMediaEmail == null) {
                                    log.Error("RequestActions : no media email for the agent");
                                    break;
                                }
                                IDevice agentDevice = agent.FirstMediaEmail.Device;
                                IAgentMultimedia agentMultimedia = null;
                                IMediaOpenMedia openMedia = null;
                                // openMedia is the agent's first e-mail media viewed as
                                // IMediaOpenMedia. It is null when that cast fails, and the resend
                                // and forward commands pass it as InitialEmail and MediaEmail.
                                openMedia = agent.FirstMediaEmail as IMediaOpenMedia;
                                if (openMedia != null) {
                                    agentMultimedia = openMedia.AgentMultimedia;
                                    if (agentMultimedia != null) {
                                        IDevice agentDevicePlace = agentMultimedia.DevicePlace;
                                    }
                                }
                                // dataSourceType starts as Main and changes to Archive only for an
                                // archived history item below.
                                string dataSourceType = "Main";
                                IWInteraction interaction = contextDictionary.TryGetValue("interaction") as IWInteraction;
                                string interactionSubtypeId = "OutboundNew";

                                if (interaction != null) {
                                    // An archived item keeps dataSourceType "Archive". The content
                                    // fetch below and the resend and forward commands all use it,
                                    // so those actions read from the same store the item came
                                    // from.
                                    if (interaction.dataSourceType.Equals(DataSourceType.Archive)) {
                                        dataSourceType = "Archive";
                                    }
                                    if (interaction.ListDataInteraction != null) {
                                        log.Debug("[.Resend.] RequestActions... search for interaction SubtypeId ");
                                        // The first SubtypeId entry wins. If there is none, the
                                        // resend command gets "OutboundNew".
                                        foreach (IDataInteraction currentDataInteraction in interaction.ListDataInteraction) {
                                            if (string.Compare("SubtypeId", currentDataInteraction.Name) == 0) {
                                                interactionSubtypeId = currentDataInteraction.Value;
                                                log.Debug("[.Resend.] RequestActions... interaction SubtypeId found = " + interactionSubtypeId);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // The alert section is passed as WarningMessageTarget by the pull,
                                // resend, forward and delete commands, so their warnings appear
                                // where this value points.
                                string alertSection = contextDictionary.TryGetValue("AlertSection") as string;
                                if (string.IsNullOrEmpty(alertSection)) {
                                    alertSection = "ContactHistory";
                                    log.Warn("RequestActions()InteractionActionFromContactHistory: AlertSection is null or empty - setting to ContactHistory.");
                                }

                                string caseUid = null;
                                bool sameMedia = false;
                                // Inside a case that holds e-mail, caseUid is cleared so that the
                                // pulled item goes to a static bundle and is not attached to the
                                // case.
                                ICase caseInteraction = contextDictionary.TryGetValue("Case") as ICase;
                                if (caseInteraction != null) {
                                    caseUid = caseInteraction.CaseId;
                                    // isSameMedia returns true as soon as any interaction in the
                                    // list has e-mail capacity, and false for an empty list.
                                    sameMedia = isSameMedia(caseInteraction.Interactions);

                                    // if all the interactions are the same media, then caseId is set to null, it's a static bundle
                                    if (sameMedia) {
                                        caseUid = null;
                                    }
                                }

                                // A bundle view in the context takes precedence. Without one, the
                                // case's main bundle is used only when the case was not treated as
                                // same-media above.
                                string bundleUid = null;
                                // The Bundle key is read here as an IBundleView, while the
                                // Interaction target reads the same key as an IInteractionsBundle.
                                // An object of the other type gives null.
                                IBundleView bundleView = contextDictionary.TryGetValue("Bundle") as IBundleView;
                                if (bundleView != null) {
                                    bundleUid = bundleView.Model.Bundle.BundleId;
                                } else {
                                    // Worked example: for a case that holds an e-mail and has no
                                    // bundle view, caseUid and bundleUid both stay null. A case
                                    // without e-mail keeps its case id and its main bundle id.
                                    if (caseInteraction != null && caseInteraction.MainInteractionsBundle != null && !sameMedia) {
                                        bundleUid = caseInteraction.MainInteractionsBundle.BundleId;
                                    }
                                }

                                string state = contextDictionary.TryGetValue("interactionState") as string;
                                Dictionary<string, object> initialContext = new Dictionary<string, object>();
                                IChainOfCommand chainOfCommand;
                                // The pull check runs synchronously and reports through
                                // initialContext. A missing "result" or "canPullForOtherAction"
                                // key counts as false, which hides pull and delete respectively.
                                chainOfCommand = commandManager.GetChainOfCommandByName("InteractionOpenMediaCanPullInteraction");
                                bool canPullInteraction = false;
                                bool canPullForOtherAction = false;
                                // The whole captured context is handed to the pull-check chain as
                                // its CommandParameter.
                                initialContext.Add("CommandParameter", contextDictionary);
                                chainOfCommand.Execute(initialContext);
                                if (initialContext.ContainsKey("result")) {
                                    // These casts to bool throw if the chain stored a value of any
                                    // other type under either key.
                                    canPullInteraction = (bool)initialContext["result"];
                                }
                                if (initialContext.ContainsKey("canPullForOtherAction")) {
                                    canPullForOtherAction = (bool)initialContext["canPullForOtherAction"];
                                }

                                log.Debug("[.deleteDoneFromHisto.] RequestActions... canPullInteraction from InteractionOpenMediaCanPullInteraction = " + canPullInteraction
                                    + ", canPullForOtherAction = " + canPullForOtherAction);

                                // Pull needs both the chain's verdict and the global option that
                                // enables pulling from history.
                                if (canPullInteraction && OpenMediaOptions.Default.EmailPullFromHistoryIsEnabled) {
                                    // The source and parent ids are read once here and captured
                                    // for the pull command.
                                    string sourceId = contextDictionary.TryGetValue("SourceId") as string;
                                    string sourceType = contextDictionary.TryGetValue("SourceType") as string;
                                    string parentId = contextDictionary.TryGetValue("parentId") as string;
                                    // Pull is always the first history entry, so its Order is 60.
                                    RequestedAction openInteractionAction = new RequestedAction() {
                                        Type = mediaHisto,
                                        NameId = "Windows.EmailView.MenuItemInteractionActionPull",
                                        TooltipId = "Windows.EmailView.MenuItemInteractionActionPull",
                                        ImageId = "Windows.EmailView.MenuItemInteractionActionPull",
                                        Order = OrderActionEmailOutbound + result.Count,
                                        IsPossible = isPossible,
                                        IsPossibleOnMultipleInteractions = false,
                                        IsDefault = true,
                                        Action = () => {

                                            // CaseUid and BundleUid carry the values chosen above,
                                            // and either one may be null.
                                            Dictionary<string, object> commandParameters = new Dictionary<string, object> {
                                                                            { "SourceId", sourceId},
                                                                            { "SourceType", sourceType},
                                                                            { "WorkbinId", workbinId},
                                                                            { "WorkbinParameter", workbinParam},
                                                                            { "ParentId", parentId },
                                                                            { "WarningMessageTarget", alertSection},
                                                                            { "CaseUid", caseUid},
                                                                            { "BundleUid", bundleUid}
                                                                        };
                                            commandParameters.Add("BasicActionNameDicoId", "Windows.EmailView.MenuItemInteractionActionPull");
                                            commandParameters.Add("SingleActionChainOfCommandName", "InteractionOpenMediaPullById");
                                            commandParameters.Add("nbInteractions", nbInteractions);
                                            for (int i = 0; i < nbInteractions; i++) {
                                                commandParameters.Add("interactionId" + i, interactionId);
                                                commandParameters.Add("mediaType" + i, "email");
                                            }

                                            IChainOfCommand chainOfCommand2;
                                            // Pull uses the history variant of the
                                            // multiple-interactions chain, with a count of 1 and a
                                            // single index 0.
                                            chainOfCommand2 = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromHistoryById");
                                            WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand2, commandParameters, null);
                                        }
                                    };
                                    result.Add(openInteractionAction);
                                }

                                IEnterpriseServiceProvider enterpriseServiceProvider;
                                Torravan.Enterprise.Services.IEmailService emailService;
                                // Enterprise services come from a provider resolved from the
                                // container. contactService is the one that reads the item's
                                // content and attachments below.
                                enterpriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
                                emailService = enterpriseServiceProvider.Resolve<Torravan.Enterprise.Services.IEmailService>("emailService");
                                Torravan.Enterprise.Services.IContactService contactService = enterpriseServiceProvider.Resolve<Torravan.Enterprise.Services.IContactService>("contactService");

                                Torravan.Desktop.Modules.Core.SDK.Contact.IContactService contactServiceWrapper = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
                                Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager channelManager = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
                                Torravan.Enterprise.Model.Channel.IClientChannel channel = null;

                                // The contact-service channel is registered each time history
                                // actions are requested. The interaction content is then read from
                                // the archive or from the main data source, according to
                                // dataSourceType.
                                channel = channelManager.Register(contactServiceWrapper.UCSApp, "IW@ContactService");

                                Torravan.Enterprise.Model.Interaction.IInteraction mediaInteraction = null;
                                if (dataSourceType.Equals("Archive")) {
                                    // The archive overload is called only for archived items. Main
                                    // items use the overload without a data source.
                                    mediaInteraction = contactService.GetInteractionContent(channel, interactionId, Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType.Archive);
                                } else {
                                    mediaInteraction = contactService.GetInteractionContent(channel, interactionId);
                                }

                                EmailInteraction initialEmail;
                                // Content that is not an EmailInteraction leaves initialEmail
                                // null. That skips the status parsing, so no resend or forward
                                // entry can appear.
                                initialEmail = mediaInteraction as EmailInteraction;

                                KeyValueCollection moreUserDataAttributes = null;
                                bool canUseOpenResend = true;
                                // status stays at -1 unless a Status value parses, and only the
                                // value 3 enables resend and forward.
                                int status = -1;
                                ICollection<IAttachment> emailResendAttachments = new List<IAttachment>();
                                KeyValueCollection userDataResend = null;
                                if (initialEmail != null) {
                                    // The platform collection returned here holds AllAttributes,
                                    // whose contents become the base of the resend user data.
                                    Torravan.Platform.Commons.Collections.KeyValueCollection userData = initialEmail.getInteractionAttributes();
                                    // AllAttributes is taken from the item's attribute collection
                                    // and converted to the enterprise collection type. ContactId
                                    // is copied in from the outer collection only when the inner
                                    // one lacks it, so a value already present in AllAttributes is
                                    // kept.
                                    if (userData != null && userData.ContainsKey("AllAttributes")) {
                                        Torravan.Platform.Commons.Collections.KeyValueCollection allAttributes = userData["AllAttributes"] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                                        if (allAttributes != null && allAttributes.Count > 0) {
                                            moreUserDataAttributes = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(allAttributes);
                                        }

                                        if (moreUserDataAttributes != null && !moreUserDataAttributes.ContainsKey("ContactId") && userData.ContainsKey("ContactId")) {
                                            moreUserDataAttributes.Add("ContactId", userData.GetAsString("ContactId"));
                                        }
                                    }

                                    // The same interaction key is read again. Its first entry
                                    // named Status decides whether resend and forward are offered.
                                    IWInteraction wInteraction = contextDictionary.TryGetValue("interaction") as IWInteraction;
                                    if (wInteraction != null) {
                                        string statusStr = "";
                                        foreach (IDataInteraction dataInteraction in wInteraction.ListDataInteraction) {
                                            if (string.Compare("Status", dataInteraction.Name) == 0) {
                                                statusStr = dataInteraction.Value;
                                                break;
                                            }
                                        }
                                        if (string.IsNullOrEmpty(statusStr)) {
                                            log.ErrorFormat("RequestActions: status is null or empty. Not allowing Resend/Forward action.");
                                            canUseOpenResend = false;
                                        } else {
                                            try {
                                                // Convert.ToInt32 throws FormatException for text
                                                // that is not a number and OverflowException for
                                                // values beyond Int32; the catch below handles both.
                                                // For example, "3" parses to 3 and triggers the
                                                // fetch that follows.
                                                status = Convert.ToInt32(statusStr);

                                                // The attachments and a copy of the item's
                                                // attributes are fetched only when status is 3.
                                                // These are the values that the resend and in-line
                                                // forward actions below capture.
                                                if (canUseOpenResend && status == 3) {
                                                    // The attachments are fetched while the menu is
                                                    // built, and the resend and forward entries capture
                                                    // the same collection.
                                                    emailResendAttachments = contactService.GetAttachments(initialEmail);

                                                    if (moreUserDataAttributes != null) {
                                                        // The resend data is a copy, so the MAIL_TO, MAIL_CC
                                                        // and MAIL_BCC values written below do not change
                                                        // moreUserDataAttributes.
                                                        userDataResend = new KeyValueCollection(moreUserDataAttributes);
                                                    } else {
                                                        userDataResend = new KeyValueCollection();
                                                    }
                                                }
                                            }
                                            catch (Exception) {
                                                log.ErrorFormat("RequestActions: not a valid int [{0}]. Not allowing Resend/Forward action.", statusStr);
                                                canUseOpenResend = false;
                                            }
                                        }
                                    }


                                }

                                // Resend is offered only for a history item whose Status parses to
                                // 3, and only for the outbound subtypes listed below. Any other
                                // status, an empty status or a status that is not a number leaves
                                // canUseOpenResend false or status at -1, so no resend or forward
                                // is added.
                                if (canUseOpenResend && status == 3) {
                                    // initialEmail cannot be null here, because status becomes 3
                                    // only inside the block that requires initialEmail. The
                                    // subtype comparisons are exact and case-sensitive.
                                    if (initialEmail.InteractionSubtype.Equals("OutboundNew") ||
                                        initialEmail.InteractionSubtype.Equals("OutboundAcknowledgement") ||
                                        initialEmail.InteractionSubtype.Equals("OutboundNotification") ||
                                        initialEmail.InteractionSubtype.Equals("OutboundReply") ||
                                        initialEmail.InteractionSubtype.Equals("OutboundAutoResponse")) {
                                        RequestedAction resendInteractionAction = new RequestedAction() {
                                            Type = "email",
                                            NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinResend",
                                            TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinResend",
                                            ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinResend",
                                            Order = OrderActionEmailOutbound + result.Count,
                                            IsPossible = false,
                                            IsPossibleOnMultipleInteractions = false,
                                        };
                                        // Resend starts disabled and is enabled only when the
                                        // agent has an e-mail media, the connection is open and
                                        // canReply is set.
                                        IAgent isMediaEmail = container.Resolve<IAgent>();
                                        if (isMediaEmail.FirstMediaEmail != null) {
                                            resendInteractionAction.IsPossible = isPossible && omoptions.Task["InteractionWorkspace.Email.canReply"];
                                        }

                                        string[] toStrList = null;
                                        string[] ccStrList = null;
                                        string[] bccStrList = null;
                                        // Each builder puts ';' only between entries, never before
                                        // the first one. An empty or null list leaves an empty
                                        // string, so the To, Cc or Bcc key is still written, with
                                        // an empty value.
                                        StringBuilder strBuilderTo = new StringBuilder();
                                        StringBuilder strBuilderCc = new StringBuilder();
                                        StringBuilder strBuilderBcc = new StringBuilder();
                                        // This test always passes at this point. Each recipient
                                        // list is first joined with ';' and then converted to ','
                                        // just below.
                                        if (initialEmail != null) {
                                            toStrList = initialEmail.To;
                                            if (toStrList != null) {
                                                foreach (string toStr in toStrList) {
                                                    if (strBuilderTo.Length > 0) {
                                                        // Worked example: recipients A and B give "A;B" in
                                                        // the builder, and the replace step below turns that
                                                        // into "A,B".
                                                        strBuilderTo.AppendFormat(";{0}", toStr);
                                                    } else {
                                                        strBuilderTo.AppendFormat("{0}", toStr);
                                                    }
                                                }
                                            }
                                            ccStrList = initialEmail.Cc;
                                            if (ccStrList != null) {
                                                foreach (string ccStr in ccStrList) {
                                                    if (strBuilderCc.Length > 0) {
                                                        strBuilderCc.AppendFormat(";{0}", ccStr);
                                                    } else {
                                                        strBuilderCc.AppendFormat("{0}", ccStr);
                                                    }
                                                }
                                            }
                                            bccStrList = initialEmail.Bcc;
                                            if (bccStrList != null) {
                                                foreach (string bccStr in bccStrList) {
                                                    if (strBuilderBcc.Length > 0) {
                                                        strBuilderBcc.AppendFormat(";{0}", bccStr);
                                                    } else {
                                                        strBuilderBcc.AppendFormat("{0}", bccStr);
                                                    }
                                                }
                                            }
                                        }
                                        string emailAddressesStr = strBuilderTo.ToString();
                                        if (!string.IsNullOrEmpty(emailAddressesStr) && emailAddressesStr.Contains(';')) {
                                            emailAddressesStr = emailAddressesStr.Replace(';', ',');
                                        }
                                        string emailCcAddressesStr = strBuilderCc.ToString();
                                        if (!string.IsNullOrEmpty(emailCcAddressesStr) && emailCcAddressesStr.Contains(';')) {
                                            emailCcAddressesStr = emailCcAddressesStr.Replace(';', ',');
                                        }
                                        string emailBccAddressesStr = strBuilderBcc.ToString();
                                        if (!string.IsNullOrEmpty(emailBccAddressesStr) && emailBccAddressesStr.Contains(';')) {
                                            emailBccAddressesStr = emailBccAddressesStr.Replace(';', ',');
                                        }

                                        // userDataResend is non-null here, because it is always
                                        // created when canUseOpenResend holds and status is 3.
                                        userDataResend[EmailInteraction.MAIL_TO] = emailAddressesStr;
                                        userDataResend[EmailInteraction.MAIL_CC] = emailCcAddressesStr;
                                        userDataResend[EmailInteraction.MAIL_BCC] = emailBccAddressesStr;
                                        log.Debug("RequestActions... Resend... to set in UserData to call InteractionEmailResend chain of command = " + emailAddressesStr);

                                        // The action captures userDataResend, the attachments and
                                        // openMedia as they are now. The parent id is sent both as
                                        // CommandParameter and under its own ParentInteractionId
                                        // key.
                                        resendInteractionAction.Action = () => {
                                            IChainOfCommand chainOfCommand2;
                                            chainOfCommand2 = commandManager.GetChainOfCommandByName("InteractionEmailResend");
                                            WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand2, new Dictionary<string, object> {
                                                                                { "CommandParameter", parentInteractionId},
                                                                                { "InitialEmail", openMedia},
                                                                                { "InteractionSubtypeId", interactionSubtypeId},
                                                                                { "WarningMessageTarget", alertSection},
                                                                                { "BasicActionNameDicoId", "Windows.EmailView.MenuItemInteractionActionFromWorkbinResend"},
                                                                                { "ParentInteractionId", parentInteractionId},
                                                                                { "InitialEmailId", interactionId},
                                                                                { "DoNotCheckForParentId", "true"},
                                                                                { "UserData", userDataResend},
                                                                                { "Attachments", emailResendAttachments},
                                                                                { "DataSourceType", dataSourceType }
                                                                            }, null);
                                        };
                                        result.Add(resendInteractionAction);
                                    }
                                }
                                // In-line forward uses the same status-3 rule as resend but has no
                                // subtype filter, so it can appear for subtypes that get no resend
                                // entry.
                                if (canUseOpenResend && status == 3) {
                                    // Order counts the entries already added. For example, after
                                    // pull and resend this entry gets 62, and with neither of them
                                    // it gets 60.
                                    RequestedAction inLineForwardInteractionAction = new RequestedAction() {
                                        Type = "email",
                                        NameId = "Windows.EmailView.MenuItemInteractionActionFromHistoryInLineForward",
                                        TooltipId = "Windows.EmailView.MenuItemInteractionActionFromHistoryInLineForward",
                                        ImageId = "Windows.EmailView.MenuItemInteractionActionFromHistoryInLineForward",
                                        Order = OrderActionEmailOutbound + result.Count,
                                        IsPossible = false,
                                        IsPossibleOnMultipleInteractions = false,
                                    };
                                    // As with resend, a missing agent e-mail media leaves this
                                    // entry in the menu but disabled.
                                    IAgent isMediaEmail = container.Resolve<IAgent>();
                                    if (isMediaEmail.FirstMediaEmail != null) {
                                        // Forward is enabled only when the agent has an e-mail
                                        // media, the UCS connection is open and the external
                                        // in-line forward option is on.
                                        inLineForwardInteractionAction.IsPossible = isPossible && omoptions.Task["InteractionWorkspace.Email.canInLineForwardToExtResource"];
                                    }
                                    // The forward data starts as a copy of the resend data with
                                    // the three recipient lists cleared. The agent then chooses
                                    // the new recipients, and the resend data captured above keeps
                                    // its own addresses.
                                    KeyValueCollection userDataFwd = new KeyValueCollection(userDataResend);
                                    userDataFwd[EmailInteraction.MAIL_TO] = "";
                                    userDataFwd[EmailInteraction.MAIL_CC] = "";
                                    userDataFwd[EmailInteraction.MAIL_BCC] = "";

                                    // Forward sends the history item's own id as CommandParameter,
                                    // whereas resend sends the parent id.
                                    inLineForwardInteractionAction.Action = () => {
                                        IChainOfCommand chainOfCommand2;
                                        chainOfCommand2 = commandManager.GetChainOfCommandByName("InteractionEmailActionFromHistoryInLineForwardById");
                                        WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand2, new Dictionary<string, object> {
                                                                                { "CommandParameter", interactionId},
                                                                                { "MediaEmail", openMedia},
                                                                                { "WarningMessageTarget", alertSection},
                                                                                { "BasicActionNameDicoId", "Windows.EmailView.MenuItemInteractionActionFromHistoryInLineForward"},
                                                                                { "DoNotCheckForParentId", "true"},
                                                                                { "UserData", userDataFwd},
                                                                                { "Attachments", emailResendAttachments},
                                                                                { "DefaultContactDisplayName", defaultContactDisplayName},
                                                                                { "DataSourceType", dataSourceType }
                                                                            }, null);

                                    };
                                    result.Add(inLineForwardInteractionAction);
                                }
                                if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canDelete"]) {
                                    // Deleting from history depends on canPullForOtherAction, not
                                    // on canPullInteraction, so delete can be offered when pull is
                                    // not.
                                    if (canPullForOtherAction) {
                                        // Worked example: with pull, resend and forward all
                                        // present, delete gets Order 63.
                                        RequestedAction deleteInteractionAction = new RequestedAction() {
                                            Type = "email",
                                            NameId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete",
                                            TooltipId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete",
                                            ImageId = "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete",
                                            Order = OrderActionEmailOutbound + result.Count,
                                            IsPossible = isPossible,
                                            IsPossibleOnMultipleInteractions = false,
                                            BasicName = "Delete",
                                            IsDefault = false,
                                            Action = () => {
                                                Dictionary<string, object> commandParameters = new Dictionary<string, object> {
                                                            { "ConfirmParentWindow", contextDictionary.TryGetValue("parentWindow") as Window},
                                                                { "WarningMessageTarget", alertSection},
                                                                { "DoNotPullParentInbound", "true"}
                                                                            };

                                                String confirmMessageText = null;
                                                // History delete always uses the singular
                                                // confirmation text, because nbInteractions is fixed
                                                // at 1 here.
                                                confirmMessageText = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Windows.EmailView.MessageBoxConfirmDeleteEmail", "String", "Are you sure you want to delete this E-mail?", typeof(string)) as string;

                                                commandParameters.Add("BasicActionNameDicoId", "Windows.EmailView.MenuItemInteractionActionFromWorkbinDelete");
                                                commandParameters.Add("SingleActionChainOfCommandName", "InteractionEmailActionFromHistoryDeleteById");
                                                commandParameters.Add("ConfirmMessageText", confirmMessageText);
                                                commandParameters.Add("nbInteractions", nbInteractions);
                                                // WorkbinId and WorkbinParameter are the queue value
                                                // and the owner value chosen above.
                                                commandParameters.Add("WorkbinId", workbinId);
                                                commandParameters.Add("WorkbinParameter", workbinParam);
                                                for (int i = 0; i < nbInteractions; i++) {
                                                    commandParameters.Add("interactionId" + i, interactionId);
                                                    commandParameters.Add("mediaType" + i, "email");
                                                }

                                                IChainOfCommand chainOfCommand2 = commandManager.GetChainOfCommandByName("MultipleInteractionsActionFromHistoryById");
                                                WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand2, commandParameters, null);
                                            }
                                        };
                                        result.Add(deleteInteractionAction);
                                    }
                                }

                                // Print action
                                if (OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canPrint"]) {
                                    try {
                                        // The interaction key is read as an IWInteraction here.
                                        // When it is null, PrintOutboundEmail returns without
                                        // printing.
                                        IWInteraction iwinteraction = contextDictionary.TryGetValue("interaction") as IWInteraction;

                                        RequestedAction printInteractionAction = new RequestedAction() {
                                            Type = mediaHisto,
                                            NameId = "Windows.EmailView.MenuItemInteractionActionPrint",
                                            TooltipId = "Windows.EmailView.MenuItemInteractionActionPrint",
                                            ImageId = "Windows.EmailView.MenuItemInteractionActionPrint",
                                            Order = OrderActionEmailOutbound + result.Count,
                                            IsPossible = isPossible,
                                            IsDefault = true,
                                            Action = () => {
                                                PrintOutboundEmail(iwinteraction);
                                            }
                                        };
                                        result.Add(printInteractionAction);
                                    } catch (Exception ex) {
                                        log.Error("Adding Print action exception: " + ex.ToString());
                                    }
                                }

                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // result can be empty, for example for an unknown target or for an agent without
            // e-mail capacity.
            return result;
        }

        /// <summary>
        /// True only when the first party that has a related interaction is a Contact. An empty
        /// list, or parties with no related interaction, give false.
        /// </summary>
        private bool IsPossibleToCreateEmailCustomParty(IDictionary<string, object> contextDictionary) {
            BundleParty bundleparty = contextDictionary.TryGetValue("BundleParty") as BundleParty;

            if (bundleparty.RelatedInteractionParties.Count > 0) {
                IInteractionParty relatedInteractionContent = null;
                // Parties without a related interaction are skipped, and the first party that has
                // one decides. For example, an agent party without one followed by a customer
                // party with one gives true.
                foreach (IInteractionParty item in bundleparty.RelatedInteractionParties) {
                    if (item.RelatedInteraction != null) {
                        relatedInteractionContent = item;
                        break;
                    }
                }

                if (relatedInteractionContent != null) {
                    InteractionPartyType typeOfRelatedInteraction = relatedInteractionContent.InteractionPartyType;
                    if (typeOfRelatedInteraction == InteractionPartyType.Customer) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Worked example: with a translated title T, the description Home and an address value X,
        /// the result is "T Home (X)". With no description it is "T X".
        /// </summary>
        private string FormatMenuCreateEmail(string description, object emailAddress) {
            string menuTitle = LanguageDictionary.Current.Translate<string>("Windows.EmailView.MenuItemPartyNewOutboundEmailTo", "Text");

            if (emailAddress != null) {
                string pattern = "{0} {1}";
                string format = "";
                if (string.IsNullOrEmpty(description)) {
                    format = emailAddress.ToString();
                } else {
                    format = description + " ("+ emailAddress.ToString() +")";
                }
                return string.Format(pattern, menuTitle, format);

            }

            // The only caller passes a non-null value, so this fallback is not reached from
            // AddCustomerCreateEmail.
            return "Windows.EmailView.MenuItemPartyNewOutboundEmailTo";
        }

        /// <summary>
        /// Adds one entry for each address in the related contact's first EmailAddress data. Then,
        /// when result is non-empty, it writes the target, the shared main information and the case
        /// and bundle ids into the captured context, which every entry shares.
        /// </summary>
        private void AddCustomerCreateEmail(IDictionary<string, object> contextDictionary, List<RequestedAction> result) {
            BundleParty bundleparty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
            IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

            IInteractionParty relatedInteractionContent = null;
            if (bundleparty.RelatedInteractionParties.Count > 0) {
                foreach (IInteractionParty item in bundleparty.RelatedInteractionParties) {
                    if (item.RelatedInteraction != null) {
                        relatedInteractionContent = item;
                        break;
                    }
                }
            }
            // A related interaction without a contact e-mail attribute produces no entries. When
            // there is no related interaction at all, the method simply finds no contact object.
            if (relatedInteractionContent != null) {
                IDictionary<string, string> contactAttributes = null;
                contactAttributes = relatedInteractionContent.RelatedInteraction.UserData.TryGetValue("Contact.Attribute") as IDictionary<string, string>;
                if (contactAttributes == null || string.IsNullOrEmpty(contactAttributes.TryGetValue("Contact.EmailAddress"))) {
                    return;
                }
            }

            IIWContact iwcontact = null;
            if (relatedInteractionContent != null) {
                // The contact object comes from the related interaction's user data. Without it,
                // nothing is added and the context is left unchanged.
                iwcontact = relatedInteractionContent.RelatedInteraction.UserData.TryGetValue("Contact.Object") as IIWContact;
            }
            if (iwcontact != null) {
                RoutingBasedTarget[] possibleTarget = new[] { RoutingBasedTarget.Agent, RoutingBasedTarget.Contact };
                List<InteractionPartyType> mediaparty = new List<InteractionPartyType>
                            { InteractionPartyType.Agent, InteractionPartyType.Customer };

                // The connection state is read again here, so these entries reflect it as of this
                // call.
                IUcsConnectionState ucsConnectionStateWrapper = container.Resolve<IUcsConnectionState>();
                bool isPossible = false;
                if (ucsConnectionStateWrapper != null && ucsConnectionStateWrapper.IsUcsConnectionOpened) {
                    isPossible = true;
                }
                // Only the first EmailAddress entry is used. The break after the loop ignores any
                // later entry with the same name.
                foreach (IDataContact dataContact in iwcontact.ListDataContact) {
                    // Only data entries named exactly EmailAddress are considered, and each
                    // address comes from one of their attribute infos.
                    if (dataContact.Name == "EmailAddress") {
                        if (dataContact.attributeInfo != null) {
                            // A primary address gets order 59, so it sorts ahead of the others at
                            // 60. subOrder keeps the contact's own sequence within the same order,
                            // 0, 1, 2 and so on.
                            int subOrder = 0;
                            foreach (IContactAttributeInfo attrInfo in dataContact.attributeInfo) {
                                if (attrInfo.Value != null) {
                                    RequestedAction newEmail = new RequestedAction();
                                    newEmail.Type = "email";
                                    // NameId receives the already translated and formatted text,
                                    // not a dictionary key, so each entry shows its own address.
                                    newEmail.NameId = FormatMenuCreateEmail(attrInfo.DisplayNameOfDescription, attrInfo.Value);
                                    newEmail.ImageId = "Windows.EmailView.MenuItemMainDialerNewOutboundEmail";
                                    newEmail.TooltipId = "Windows.EmailView.MenuItemMainDialerNewOutboundEmail";
                                    newEmail.Order = OrderActionEmailOutbound;
                                    if (attrInfo.IsPrimary) {
                                        newEmail.Order = OrderActionEmailOutbound - 1;
                                    }
                                    // Worked example: three addresses where the second is primary
                                    // give orders 60, 59 and 60 and sub-orders 0, 1 and 2.
                                    newEmail.SubOrder = subOrder++;
                                    newEmail.IsPossible = isPossible;

                                    newEmail.PossibleTarget = possibleTarget;
                                    newEmail.PossibleInteractionParty = mediaparty;

                                    string emailAddress = null;
                                    if (attrInfo.Value != null) {
                                        emailAddress = attrInfo.Value.ToString();
                                    }
                                    // An attribute whose value renders as empty stops the loop, so
                                    // no later addresses of this entry are added.
                                    if (string.IsNullOrEmpty(emailAddress)) {
                                        break;
                                    }
                                    newEmail.RoutingBaseAction = "CreateNewOutboundEmail";
                                    // emailAddress is declared inside the loop body, so each
                                    // lambda keeps its own address rather than the last one.
                                    newEmail.Action = newEmail.Action = () => {
                                        // The address is checked only when the action runs. A
                                        // badly formed address logs an error and raises a warning
                                        // alert on the case when the bundle has a case id, and
                                        // nothing is sent.
                                        if (MediaInfo.IsStringValidEmailAddress(emailAddress)) {
                                            // Destination is written into the shared context only
                                            // when an entry runs, so the entry chosen last decides
                                            // the destination.
                                            contextDictionary["Destination"] = emailAddress;
                                            // The media is set as CommandParameter before the
                                            // routing validation and execution run against that
                                            // same context.
                                            AddCommandParameterMedia(contextDictionary);
                                            Validation(contextDictionary, "CreateNewOutboundEmail");
                                            ExcecuteRoutingBaseAction(contextDictionary);
                                        }
                                        else {
                                            log.ErrorFormat("RequestActions : can't create a new email with a wrong formatted address '{0}'", emailAddress);
                                            // When the bundle has no case id, no alert is
                                            // published and only the log entry remains.
                                            if (!string.IsNullOrEmpty(bundle.CaseId)) {
                                                AlertWarning alert = new AlertWarning(bundle.CaseId);
                                                alert.Id = "Warning.NewEmailActionAborted.WrongEmailAddressFormat";
                                                alert.Target = "Text";
                                                alert.Parameters = new object[] { emailAddress };
                                                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(alert);
                                            }
                                        }
                                    };
                                    result.Add(newEmail);
                                }
                            }
                        }
                        // result may already hold actions from the caller, so this also runs when
                        // this method added none. The Add calls throw if the context already has a
                        // target type or target id.
                        if (result.Count > 0) {
                            // set the new email to reply to in this case
                            contextDictionary.Add("TargetType", RoutingBasedTarget.Contact);
                            contextDictionary.Add("TargetId", relatedInteractionContent.RelatedInteraction.UserData.TryGetValue("Contact.Id") as string);
                            ShareMainInformationForOpenMediaInteraction(contextDictionary);
                            KeyValueCollection userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                            if (userData == null) {
                                userData = new KeyValueCollection();
                                contextDictionary.Add("UserData", userData);
                            }
                            userData["IW_CaseUid"] = bundle.CaseId;
                            userData["IW_BundleUid"] = bundle.BundleId;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Any CommandParameter already in the dictionary is replaced by the agent's first e-mail
        /// media.
        /// </summary>
        private void AddCommandParameterMedia(IDictionary<string, object> parameters) {
            // no interaction, only the visual part, we need to add the Media
            parameters["CommandParameter"] = container.Resolve<IAgent>().FirstMediaEmail;
        }

        private void AddEmailAddressAction(Dictionary<string, object> contextDictionary) {
            // Without a WPF application there is no dispatcher or view to update, so the call does
            // nothing.
            if (Application.Current == null) {
                return;
            }

            // Called off the UI thread, this re-posts itself to the dispatcher at Send priority
            // and returns, because the view model and text boxes must be touched on the UI thread.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess()) {
                // BeginInvoke passes contextDictionary as the delegate's single argument. The
                // re-entered call then runs on the UI thread and passes the CheckAccess test.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                    new AddEmailAddressActionDelegate(AddEmailAddressAction), contextDictionary);
                return;
            }
            log.Debug("AddEmailAddressAction");

            if (contextDictionary != null && contextDictionary.ContainsKey("Destination")) {
                string emailSelected = contextDictionary["Destination"] as string;
                if (!string.IsNullOrEmpty(emailSelected)) {
                    log.DebugFormat("AddEmailAddressAction - EmailAddressSelected = {0}", emailSelected);

                    if (contextDictionary.ContainsKey("Model") && contextDictionary.ContainsKey("PropertyToUpdate")) {
                        string propertyToUpdate = contextDictionary["PropertyToUpdate"] as string;
                        if (!string.IsNullOrEmpty(propertyToUpdate)) {
                            log.DebugFormat("AddEmailAddressAction - PropertyToUpdate = {0}", propertyToUpdate);

                            OutboundEmailView outboundEmailView = null;
                            if (contextDictionary.ContainsKey("Parent")) {
                                // The parent view is optional. Without it the model is still
                                // updated, but focus is not moved.
                                outboundEmailView = contextDictionary["Parent"] as OutboundEmailView;
                            }

                            var model = contextDictionary["Model"] as OutboundEmailViewModel;
                            if (model != null) {
                                // These two values are the text before and after the caret.
                                // AddEmailAddress joins them around the chosen address.
                                string firstEmailAddresses = contextDictionary.TryGetValue("FirstEmailAddresses") as string;
                                string lastEmailAddresses = contextDictionary.TryGetValue("LastEmailAddresses") as string;
                                // The property name is matched after lower-casing and trimming.
                                // Anything other than to, cc or bcc changes nothing.
                                switch (propertyToUpdate.ToLower().Trim()) {
                                    case "to":
                                        if (model.To != null) {
                                            log.Debug("To property = " + model.To);
                                        }
                                        log.DebugFormat("AddEmailAddressAction - Add the email address {0} to the \"To\" list (FirstEmailAddresses={1} - LastEmailAddresses={2})",
                                            emailSelected,
                                            firstEmailAddresses == null ? "" : firstEmailAddresses,
                                            lastEmailAddresses == null ? "" : lastEmailAddresses);

                                        // The whole To text is replaced by the rebuilt string.
                                        // Nothing is appended to the current model.To value.
                                        model.To = AddEmailAddress(emailSelected, firstEmailAddresses, lastEmailAddresses);
                                        if (outboundEmailView != null) {
                                            log.DebugFormat("AddEmailAddressAction - Set the cursor to the end of the textbox which contains {0}",
                                                model.To);

                                            outboundEmailView.toTextBox.Focus();
                                            // Focus is placed at the end of the rebuilt text so
                                            // the agent can keep typing after the "; ".
                                            outboundEmailView.toTextBox.Select(outboundEmailView.toTextBox.Text.Length, 0);
                                            // Keyboard.Focus is called after Focus so that the
                                            // text box also holds keyboard focus with the caret at
                                            // the end.
                                            Keyboard.Focus(outboundEmailView.toTextBox);
                                        }
                                        break;

                                    case "cc":
                                        if (model.Cc != null) {
                                            log.Debug("Cc property = " + model.Cc);
                                        }
                                        log.DebugFormat("AddEmailAddressAction - Add the email address {0} to the \"Cc\" list (FirstEmailAddresses={1} - LastEmailAddresses={2})",
                                            emailSelected,
                                            firstEmailAddresses == null ? "" : firstEmailAddresses,
                                            lastEmailAddresses == null ? "" : lastEmailAddresses);

                                        // Cc follows the same steps as To: the text is rebuilt,
                                        // then focus and the caret go to the end of the Cc box.
                                        model.Cc = AddEmailAddress(emailSelected, firstEmailAddresses, lastEmailAddresses);
                                        if (outboundEmailView != null) {
                                            log.DebugFormat("AddEmailAddressAction - Set the cursor to the end of the textbox which contains {0}",
                                                model.Cc);

                                            outboundEmailView.ccTextBox.Focus();
                                            outboundEmailView.ccTextBox.Select(outboundEmailView.ccTextBox.Text.Length, 0);
                                            Keyboard.Focus(outboundEmailView.ccTextBox);
                                        }
                                        break;

                                    case "bcc":
                                        if (model.Bcc != null) {
                                            log.Debug("Bcc property = " + model.Bcc);
                                        }
                                        log.DebugFormat("AddEmailAddressAction - Add the email address {0} to the \"Bcc\" list (FirstEmailAddresses={1} - LastEmailAddresses={2})",
                                            emailSelected,
                                            firstEmailAddresses == null ? "" : firstEmailAddresses,
                                            lastEmailAddresses == null ? "" : lastEmailAddresses);

                                        // Bcc follows the same steps, using the Bcc box.
                                        model.Bcc = AddEmailAddress(emailSelected, firstEmailAddresses, lastEmailAddresses);
                                        if (outboundEmailView != null) {
                                            log.DebugFormat("AddEmailAddressAction - Set the cursor to the end of the textbox which contains {0}",
                                                model.Bcc);

                                            outboundEmailView.bccTextBox.Focus();
                                            outboundEmailView.bccTextBox.Select(outboundEmailView.bccTextBox.Text.Length, 0);
                                            Keyboard.Focus(outboundEmailView.bccTextBox);
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                            else {
                                log.Debug("AddEmailAddressAction - OutboundEmailViewModel is null");
                            }
                        }
                        else {
                            log.Debug("AddEmailAddressAction - PropertyToUpdate is empty");
                        }
                    }
                }
                else {
                    log.Debug("AddEmailAddressAction - EmailAddressSelected is empty");
                }
            }
        }

        /// <summary>
        /// Worked example: both parts empty and address B give "B; ". Nothing before the caret and
        /// C after it give "B; C".
        /// </summary>
        private string AddEmailAddress(string emailAddressToAdd, string firstEmailAddresses, string lastEmailAddresses) {
            if (string.IsNullOrEmpty(firstEmailAddresses) && string.IsNullOrEmpty(lastEmailAddresses)) {
                return emailAddressToAdd + "; ";
            }

            // With nothing before the caret, the new address goes first and the existing text
            // follows after "; ".
            if (string.IsNullOrEmpty(firstEmailAddresses)) {
                return emailAddressToAdd + "; " + lastEmailAddresses;
            }

            // With nothing after the caret, the new address is appended and closed with "; ",
            // leaving the caret ready for another entry.
            if (string.IsNullOrEmpty(lastEmailAddresses)) {
                return firstEmailAddresses + emailAddressToAdd + "; ";
            }

            // Worked example: "A; " before the caret, address B and C after it give "A; B; C".
            return firstEmailAddresses + emailAddressToAdd + "; " + lastEmailAddresses;
        }

        /// <summary>
        /// This merges the selector's parameters into the context and adds the interaction. It
        /// refuses only when the parameters are not a dictionary.
        /// </summary>
        private bool ValidateAddEmailAddressAction(Object contextParameters, Dictionary<string, object> contextDictionary) {
            // Keys present in both dictionaries take the selector's value, so the selector can
            // overwrite Destination and similar keys.
            IDictionary<string, object> parameterDictionary = contextParameters as IDictionary<string, object>;
            if (parameterDictionary == null) {
                return false;
            }
            foreach (string key in parameterDictionary.Keys) {
                contextDictionary[key] = parameterDictionary[key];
            }
            AddCommandParameterInteraction(contextDictionary);
            return true;
        }

        #region ContextManager

        /// <summary>
        /// This interaction supports email media
        /// </summary>
        public IList<string> SupportedMedia {
            // A new list is returned on every read, so callers can change it without affecting
            // later reads.
            get { return new List<string> { "email" }; }
        }

        #endregion

        public string CloseInteractionCommand {
            get {
                // A fixed chain name used when the interaction is closed.
                // PossibleToCloseInteractionCommand below supplies the matching check chain.
                return "InteractionOutboundEmailSearchAndMoveToWorkbin";
            }
        }
        public string PossibleToCloseInteractionCommand {
            get {
                return "InteractionOutboundEmailPossibleToMoveToWorkbin";
            }
        }

        /// <summary>
        /// This returns true as soon as one interaction has e-mail capacity, and false for an empty
        /// list.
        /// </summary>
        private bool isSameMedia(IList<IInteraction> interactions) {
            foreach (IInteraction interaction in interactions) {
                // Each interaction's Media is read until the first match, so the scan stops early.
                if (interaction.Media.IsMediaCapacity("email")) return true;
            }
            return false;
        }
        #region Manage CaseDataView
        public override void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData) {
            // Creation adds nothing beyond what the base class does.
            base.InteractionCreateCaseDataHistoric(interaction, caseData);
        }
        public override void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas) {
            var entreprise = interaction.EntrepriseInteractionCurrent;
            IInteractionOutboundEmail iemail = interaction as IInteractionOutboundEmail;
            if (iemail == null) {
                log.Warn("Could not update case data - interaction is not a IInteractionOutboundEmail.");
                return;
            }

            // The base update runs before the Origin row is adjusted, so the value written below
            // is the one that stays.
            base.InteractionUpdateCaseDataHistoric(interaction, caseDatas);

            // The Origin row is filled only for an agent who is monitoring this e-mail. It shows
            // the original agent's display name, falls back to the employee id, and uses the
            // "unidentified" text when neither is known.
            if (iemail.IsSilentMonitoring && iemail.IsMonitoredByMe) {
                // The Origin lookup works only on an ObservableCollection, because the Cast and
                // Where calls run on cds.
                var cds = caseDatas as ObservableCollection<CaseData>;
                // Only the first Origin row is updated. If the collection is not an
                // ObservableCollection, cds is null.
                var qaReviewedCaseData = cds.Cast<CaseData>().Where(caseData => caseData.Key == "Origin").FirstOrDefault();
                if (qaReviewedCaseData != null) {
                    // use display name for original agent
                    string defaultOriginalAgent = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
                    string originalAgentId = iemail.GetAttachedData("IW_OriginalAgentEmployeeId") as string;
                    string originalAgent = originalAgentId;
                    IAgentDisplayNameManager agentDisplayNameManager = container.Resolve<IAgentDisplayNameManager>();
                    if (agentDisplayNameManager != null && !string.IsNullOrEmpty(originalAgentId)) {
                        // If the display-name manager returns an empty name, the unidentified text
                        // is used even though an employee id was present.
                        originalAgent = agentDisplayNameManager.GetAgentDisplayNameFromEmployeedId(originalAgentId);
                    }

                    // The translated QA review text is used as a format string, with the agent
                    // name as its single argument, under the invariant culture.
                    string qaReviewedBy =
                        string.Format(CultureInfo.InvariantCulture,
                        LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextQAReview", "Text"),
                        (string.IsNullOrEmpty(originalAgent) ? defaultOriginalAgent : string.Format(CultureInfo.InvariantCulture, "{0}", originalAgent)));

                    qaReviewedCaseData.DataValue = qaReviewedBy;
                    qaReviewedCaseData.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        /// <summary>
        /// Only a workbin item or a history item yields an id. Any other object, or an empty id,
        /// does nothing.
        /// </summary>
        public void PrintOutboundEmail(object interacion) {
            // Works for both workbin and history items. Each supplies only an Id, and that id is
            // all the print chain receives about the item.
            string interactionId = "";

            if (interacion is IWInteraction) {
                interactionId = (interacion as IWInteraction).Id;
            }
            else if (interacion is Modules.OpenMedia.Model.Workbins.WorkbinInteraction) {
                interactionId = (interacion as Modules.OpenMedia.Model.Workbins.WorkbinInteraction).Id;
            }

            if (string.IsNullOrEmpty(interactionId)) {
                return;
            }

            IContextManager contextManager = this.container.Resolve<IContextManager>();

            // The content and editor are read from the shared DetailContentForPrint context, so
            // printing uses whatever that context holds at that moment.
            IIWInteractionContent iWInteractionContentForPrint = contextManager.GetContext("DetailContentForPrint", "InteractionContent") as IIWInteractionContent;

            EditorBox editorBoxContentForPrint = contextManager.GetContext("DetailContentForPrint", "Editor") as EditorBox;

            // Print goes through an inbound-email interaction object that carries only the id, the
            // media and the shared print editor and content. ToBeReleased lets the print chain
            // dispose of it.
            IInteractionInboundEmail interactionForPrint = this.container.Resolve<IInteractionInboundEmail>();
            // Initialize runs before any property is set on the resolved interaction.
            interactionForPrint.Initialize();
            interactionForPrint.InteractionId = interactionId;
            interactionForPrint.MediaType = "email";

            interactionForPrint.UserData.Add("EmailBodyRichTextBox", editorBoxContentForPrint);
            interactionForPrint.UserData.Add("EmailInteractionContent", iWInteractionContentForPrint);

            IChainOfCommand chainOfCommand = this.commandManager.GetChainOfCommandByName("InteractionEmailPrint");
            // Printing runs asynchronously, so this method returns before the print has finished.
            WPFCommon.Utils.ExecuteAsynchronousCommand(chainOfCommand, new Dictionary<string, object> { { "CommandParameter", interactionForPrint }, { "ToBeReleased", true } }, null);
        }

        #region Delegates

        /// <summary>
        /// Matches AddEmailAddressAction's signature, so the dispatcher can call it back with the
        /// same context.
        /// </summary>
        private delegate void AddEmailAddressActionDelegate(Dictionary<string, object> contextDictionary);

        #endregion
    }
}
