/*
 * Adds SMS support to the interaction desktop for interactions whose type string is
 * "InteractionSms": it builds and removes the SMS view and toolbar in a bundle view or interaction
 * bar, creates hover tool tips, and supplies media icons and translated state labels.
 * RequestActions builds menu actions for a new outbound SMS, a one-step transfer and an SMS to a
 * contact's phone numbers. For each request, the Action and Validation delegates share one copied
 * context dictionary, so an Action sees whatever an earlier Validation or setup step merged into
 * it. CreateInteractionControl also stores the new view in the interaction's UserData and raises
 * the base-class view-created event. InteractionUpdateCaseDataHistoric rewrites the "Origin" case
 * data row to show the direction and the SMS mode.
 */
using System.Diagnostics.CodeAnalysis;
using System; 
using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.Windows; 
using System.Windows.Media; 
using System.Windows.Media.Imaging; 
using System.IO; 

using Torravan.Desktop.Infrastructure; 
using Torravan.Desktop.Infrastructure.ViewManager; 

using Torravan.Desktop.Modules.Core.Model.Agents; 
using Torravan.Desktop.Modules.Core.Model.Interactions; 
using Torravan.Desktop.Modules.Core.Model.RoutingBase; 
using Torravan.Desktop.Modules.Windows.Interactions; 
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView; 
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView; 
using Torravan.Enterprise.Model.Interaction;

using Microsoft.Practices.Unity; 

using Torravan.Desktop.Modules.OpenMedia.Model.Agents; 
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions; 
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms; 
using Torravan.Enterprise.Model.Protocol; 
using Tomers.WPF.Localization; 
using Torravan.Desktop.Infrastructure.Commands; 

using Torravan.Platform.Commons.Logging; 
using System.Drawing;
using System.Linq;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Windows;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using Visibility = System.Windows.Visibility;



namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
    /// <summary>
    /// Resolves shared services such as IInteractionManager and IAgent from the container held by
    /// the base class at call time, and keeps only the view manager, command manager and logger as
    /// fields.
    /// </summary>
    class InteractionSmsControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        /// <summary>
        /// Default sort position for every SMS action built here. A primary contact number uses 69
        /// instead, one less than this value.
        /// </summary>
        private const int OrderActionSms = 70;

        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        /// <summary>
        /// Child logger named after this class, so its entries can be told apart from other
        /// extensions' entries.
        /// </summary>
        private ILogger log;

        public InteractionSmsControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, ILogger log)
            : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.log = log.CreateChildLogger("InteractionSmsControlExtension");
        }

        /// <summary>
        /// Returns true if can create the control now.
        /// It's useful to handle when the interaction is changed some property on you extension.
        /// </summary>
        /// <param name="interaction">The interaction</param>
        /// <returns>Returns true if can create the control now</returns>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            // All three conditions must hold: SMS type, not pending and not idle. A pending or
            // idle SMS interaction makes the caller wait.
            return
                interaction.Type == "InteractionSms" &&
                !interaction.IsPending &&
                !interaction.IsIdle;
        }

        /// <summary>
        /// Create the specific Sms control view
        /// </summary>
        /// <param name="interaction">The interaction</param>
        /// <param name="context">The context</param>
        /// <returns>Returns true if create the control</returns>         
        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            // Only SMS interactions are handled. Any other type skips every branch and returns
            // false.
            if (interaction.Type == "InteractionSms")
            {
                // The context is expected to be a string-keyed dictionary. The as-casts below
                // yield null when an entry is absent or has another type, and that choice selects
                // which host gets the views.
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;
                IBundleView bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    try
                    {
                        // Only an interaction that is not the main one asks its expander group for
                        // a fixed height of 200. The final false argument is passed as the opener
                        // expects.
                        if (!container.Resolve<IInteractionManager>().IsMainInteraction(interaction))
                        {
                            var expanderGroupOpener = contextDictionary.TryGetValue("ExpanderGroupOpener") as IExpanderGroupOpener;
                            if (expanderGroupOpener != null)
                            {
                                expanderGroupOpener.RequestHeight(bundleView as UIElement, 200, false);
                            }
                        }

                        // The bundle view's own context dictionary is shared with the new views.
                        // Setting "Interaction" on it before instantiation lets both views read
                        // the interaction they belong to.
                        IDictionary<string, object> additionnalContext = ((IView)bundleView).Context as IDictionary<string, object>;
                        if (additionnalContext != null)
                        {
                            additionnalContext["Interaction"] = interaction;
                        }

                        // Both views are keyed by InteractionId in their regions.
                        // RemoveInteractionControl removes them later with that same id, so the
                        // two methods must keep using matching region names.
                        object viewControl = viewManager.InstantiateDynamicViewInRegion(bundleView, "InteractionsBundleRegion", "SmsView", interaction.InteractionId, additionnalContext).View;
                        object toolbarControl = viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionSmsToolbarView", interaction.InteractionId, additionnalContext).View;

                        ((IDictionary<string, object>)interaction.UserData)["InteractionView"] = viewControl;

                        // Raised only after both the main view and the toolbar exist, so handlers
                        // receive both controls together with the bundle view and shared context.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, viewControl, toolbarControl, bundleView, additionnalContext));
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // After a failure the method does not return. It falls through and tries
                        // the interaction bar host below, and returns false if that host is absent
                        // too.
                        log.Error("CreateInteractionControl " + interaction + ",  Exception", ex);
                    }

                }

                // Reached when there is no bundle view or its creation threw. The interaction bar
                // gets only the SMS toolbar, not the main SMS view.
                IView intreactionBarView = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                if (intreactionBarView != null)
                {

                    try
                    {
                        // The toolbar receives a new dictionary copied from the caller's context,
                        // so entries added to that copy do not reach the caller's dictionary.
                        object toolbarControl = viewManager.InstantiateDynamicViewInRegion(intreactionBarView, "BundleToolbarContainerRegion", "InteractionSmsToolbarView", interaction.InteractionId, new Dictionary<string, object>(context as IDictionary<string, object>)).View;
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // A failure here is written to the console rather than the logger, and
                        // control falls through to return false.
                        Console.WriteLine("AddInteraction, InteractionBarBundleView " + intreactionBarView + ", Exception", ex);
                    }
                }

            }
            // False covers a non-SMS type, the absence of both hosts, and a failure in every host
            // tried.
            return false;
        }
        /// <summary>
        /// Removes the interaction control.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="context">The context.</param>         
        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
            // Removal mirrors creation: the same type check, the same context keys and the same
            // region names, with InteractionId as the view key.
            if (interaction.Type == "InteractionSms")
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;
                IBundleView bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                // When a bundle view is present, the interaction bar entry is never checked,
                // matching the order used at creation.
                if (bundleView != null)
                {
                    // Remove view.
                    viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    // The main view is removed after the toolbar. Both were created in the bundle
                    // path under the same InteractionId.
                    viewManager.RemoveViewInRegion(bundleView, "InteractionsBundleRegion", interaction.InteractionId);
                }
                else
                {
                    IView intreactionBarView = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                    if (intreactionBarView != null)
                    {
                        // Only the toolbar is removed here, because the interaction bar path
                        // creates nothing else.
                        viewManager.RemoveViewInRegion(intreactionBarView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    }
                }
            }
        }

        /// <summary>
        /// Create the tool tip extension based in the mouse over container control
        /// </summary>
        /// <param name="interaction">The interaction</param>
        /// <param name="context">The context</param> 
        /// <returns>True if sucess otherwise false</returns>
        public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
        {
            // Builds the hover detail view only for SMS interactions. The context must carry both
            // the hovered container ("View") and a non-empty region name ("Region").
            if (interaction.Type == "InteractionSms")
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;
                try
                {
                    IView mouseOverContainerControl = contextDictionary.TryGetValue("View") as IView;
                    string regionName = contextDictionary.TryGetValue("Region") as string;
                    if ((mouseOverContainerControl != null) && (!string.IsNullOrEmpty(regionName)))
                    {
                        // The view key is the view name followed by the InteractionId, so it
                        // differs from the bare InteractionId keys used for the bundle views. The
                        // context passed in is a copy of the caller's.
                        viewManager.InstantiateDynamicViewInRegion(mouseOverContainerControl, regionName, "InteractionSmsMouseOverDetailView", "InteractionSmsMouseOverDetailView" + interaction.InteractionId, new Dictionary<string, object>((IDictionary<string, object>)context));
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and the method returns false, the same result as a
                    // missing view or region.
                    log.Error("CreateInteractionToolTipViewInRegion, InteractionSms " + interaction.InteractionId + ", Exception", ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null for every interaction, so no recorded silent-monitoring icon is supplied
        /// for SMS.
        /// </summary>
        public ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        #region Media Icon
        /// <summary>
        /// Resource key of the SMS image for SMS interactions. Any other interaction gets null,
        /// leaving the key to other extensions.
        /// </summary>
        public override string GetImageDefinitionKey(IInteraction interaction)
        {
            if (interaction is IInteractionSms)
            {
                return "Common.Images.Media.SMS";
            }
            return null;
        }

        /// <summary>
        /// Builds the icon from translated resource entries: the "ImageUrl" entry for every source
        /// except Icon, and the "Ico" entry for Icon. Non-SMS interactions get null.
        /// </summary>
        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            if (interaction is IInteractionSms)
            {
                if (!source.Equals(InteractionMediaIconSource.Icon))
                {
                    // A BitmapImage accepts UriSource only between BeginInit and EndInit, so the
                    // three calls must stay in this order before the image is returned.
                    BitmapSource icon = new BitmapImage();
                    ((BitmapImage)icon).BeginInit();
                    ((BitmapImage)icon).UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.SMS", "ImageUrl"), UriKind.RelativeOrAbsolute);
                    ((BitmapImage)icon).EndInit();
                    return icon;
                }
                // For the Icon source the same resource key's "Ico" entry is loaded as a
                // BitmapFrame instead of a BitmapImage.
                return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.SMS", "Ico"), UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        /// <summary>
        /// Returns null for every interaction, so no silent-monitoring icon is supplied for SMS.
        /// </summary>
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Returns a System.Drawing Icon built by Utils.GetIcon from the same "Ico" entry used by
        /// the Icon source above, or null when the interaction is not an SMS.
        /// </summary>
        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            if (interaction is IInteractionSms)
            {
                return Utils.GetIcon(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.SMS", "Ico"), UriKind.RelativeOrAbsolute));
            }
            return null;
        }
        #endregion

        #region State
        /// <summary>
        /// Chooses a resource key and translates its "Text" entry. Page-mode media (sms, mms) is
        /// labelled from transfer status and subtype, and every other media type is labelled from
        /// the interaction State.
        /// </summary>
        public string GetInteractionStateLabel(IInteraction interaction, Torravan.Desktop.Modules.Core.Model.Interactions.BundleParty bundleParty)
        {

            // An empty key means no label has been chosen yet. The page-mode branch tests for this
            // to apply its fallback.
            string stateKey = "";
            // A null or non-SMS interaction and one with no enterprise interaction both give the
            // "not connected" label before any cast is made.
            if (interaction == null || !(interaction is IInteractionSms))
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
            }
            if (interaction.EntrepriseInteractionCurrent == null)
            {
                return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
            }
            IInteractionSms interactionSms = (IInteractionSms)(interaction as IInteractionSms);
            // Example: an mms that is not transferring and whose subtype is "OutboundNew" gets
            // "Type.Interaction.Outbound". Transferring is checked first, so it takes priority
            // over the subtype.
            if (interactionSms.MediaType == "sms" || interactionSms.MediaType == "mms")
            {
                if (interactionSms.EntrepriseSmsInteractionCurrent != null)
                {
                    if (interactionSms.IsTransferring)
                    {
                        stateKey = "State.Interaction.Transferring";
                    }
                    else if (interactionSms.EntrepriseSmsInteractionCurrent.IdType.Subtype == "InboundNew")
                    {
                        stateKey = "Type.Interaction.Inbound";
                    }
                    else if (interactionSms.EntrepriseSmsInteractionCurrent.IdType.Subtype == "OutboundNew")
                    {
                        stateKey = "Type.Interaction.Outbound";
                    }
                }
                // Any other subtype, or a missing SMS enterprise interaction, leaves the key empty
                // and falls back to the unknown label.
                if (String.IsNullOrEmpty(stateKey))
                {
                    stateKey = "State.Interaction.Unknown";
                }
            }
            else
            {
                // Reached for media types other than sms and mms, such as "smssession", where the
                // label follows the generic interaction state.
                switch (interaction.State)
                {
                    case InteractionStateType.Connected:
                        // A Connected interaction whose SMS session is disconnected is labelled
                        // Disconnected. Otherwise transferring takes priority over Connected.
                        if (!interactionSms.IsDisconnectedSmsSession)
                        {
                            if (interactionSms.IsTransferring)
                            {
                                stateKey = "State.Interaction.Transferring";
                            }
                            else
                            {
                                stateKey = "State.Interaction.Connected";
                            }
                        }
                        else
                        {
                            stateKey = "State.Interaction.Disconnected";
                        }
                        break;
                    case InteractionStateType.Presented:
                    case InteractionStateType.Planned:
                        stateKey = "State.Interaction.Presented";
                        break;
                    case InteractionStateType.OnHoldRinging:
                    case InteractionStateType.OnHold:
                        stateKey = "State.Interaction.HeldPresented";
                        break;
                    // A held interaction in OnHoldConnect is shown with the Connected label, not
                    // the held one.
                    case InteractionStateType.OnHoldConnect:
                        stateKey = "State.Interaction.Connected";
                        break;
                    case InteractionStateType.Done:
                    case InteractionStateType.Completed:
                        stateKey = "State.Interaction.Ended";
                        break;
                    case InteractionStateType.Redirected:
                        stateKey = "State.Interaction.Redirected";
                        break;
                    case InteractionStateType.Queued:
                        stateKey = "State.Interaction.Queued";
                        break;
                    case InteractionStateType.Dropped:
                        stateKey = "State.Interaction.Dropped";
                        break;
                    case InteractionStateType.Busy:
                        stateKey = "State.Interaction.Busy";
                        break;
                    default:
                        stateKey = "State.Interaction.Unknown";
                        break;
                }
            }
            // Every branch above leaves a non-empty key, so a translation is always requested.
            return LanguageDictionary.Current.Translate<string>(stateKey, "Text");
        }
        #endregion

        #region Actions management
        /// <summary>
        /// Requests the actions.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        /// <param name="target">The target.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // Any target other than the three handled below returns this list empty.
            List<RequestedAction> caseActions = new List<RequestedAction>();

            // All delegates created in this call capture this copy. Their later writes change the
            // copy and not the caller's dictionary, and each call to RequestActions gets a new
            // copy.
            Dictionary<string, object> contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);

            if (contextDictionary == null)
            {
                log.Warn("Returning empty actions list - context is not a Dictionary.");
                return caseActions;
            }

            switch (target)
            {
                case ActionTarget.MainDialer:
                    {
                        // The new-outbound action is offered only when the agent has SMS media
                        // capacity and the "InteractionWorkspace.SMS.canCreate" task option is on.
                        if (container.Resolve<IAgent>().HasMediaCapacity("sms") && OpenMediaOptions.Default.Task["InteractionWorkspace.SMS.canCreate"])
                        {

                            RequestedAction newOutboundSmsAction = new RequestedAction();

                            newOutboundSmsAction.Type = "sms";
                            newOutboundSmsAction.NameId = "Windows.SmsView.MenuItemMainDialerNewOutboundSms";
                            newOutboundSmsAction.ImageId = "Windows.SmsView.MenuItemMainDialerNewOutboundSms";
                            newOutboundSmsAction.TooltipId = "Windows.SmsView.MenuItemMainDialerNewOutboundSms";
                            newOutboundSmsAction.Order = OrderActionSms;
                            newOutboundSmsAction.IsPossible = true;
                            newOutboundSmsAction.PossibleTarget = new RoutingBasedTarget[] { RoutingBasedTarget.MainDialer, RoutingBasedTarget.MainFloatingDialer };
                            newOutboundSmsAction.RoutingBaseAction = "CreateNewOutboundPageSms";
                            // Written into the shared copy now, so the routing action later sees
                            // the outbound subtype.
                            contextDictionary["Subtype"] = "OutboundNew";

                            // The action only runs the routing action on the shared copy. The
                            // command parameter and the caller's values reach that copy through
                            // Validation.
                            newOutboundSmsAction.Action = () => ExcecuteRoutingBaseAction(contextDictionary);
                            // Returns false when the caller's parameters are not a dictionary.
                            // Otherwise it fills the shared copy and validates it against
                            // "CreateNewOutboundPageSms", and on success calls UpdateContext.
                            newOutboundSmsAction.Validation = (contextParameters) =>
                            {
                                IDictionary<string, object> contextParams = contextParameters as IDictionary<string, object>;

                                if (contextParams == null)
                                {
                                    return false;
                                }

                                // The media parameter is added before the caller's values are
                                // copied in, so a "CommandParameter" supplied by the caller
                                // replaces the media found here.
                                this.AddCommandParameterMedia(contextDictionary);

                                // Caller entries overwrite entries with the same key in the shared
                                // copy, including the "Subtype" set when the action was built.
                                foreach (string contextKey in contextParams.Keys)
                                {
                                    contextDictionary[contextKey] = contextParams[contextKey];
                                }

                                if (this.Validation(contextDictionary, "CreateNewOutboundPageSms"))
                                {
                                    UpdateContext(contextDictionary, contextParams);
                                    return true;
                                }

                                return false;
                            };

                            caseActions.Add(newOutboundSmsAction);
                        }
                        break;
                    }
                case ActionTarget.OneStepTransferDialer:
                    // Finds the first SMS interaction in the bundle, if any, to decide whether a
                    // transfer is possible.
                    IInteractionsBundle bundleToTransfer = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
                    IInteractionSms targetInteraction = null;

                    if (bundleToTransfer != null)
                    {
                        foreach (IInteraction interaction in bundleToTransfer.Interactions)
                        {
                            targetInteraction = interaction as IInteractionSms;
                            if (targetInteraction != null)
                            {
                                break;
                            }
                        }
                    }
                    // The transfer action is always added for this target. Only IsPossible
                    // reflects whether a transfer can happen.
                    RequestedAction smsTransfertAction = new RequestedAction();

                    smsTransfertAction.Type = "sms";
                    smsTransfertAction.NameId = "Windows.SmsView.MenuItemOneStepTransferDialer";
                    smsTransfertAction.ImageId = "Windows.SmsView.MenuItemOneStepTransferDialer";
                    smsTransfertAction.TooltipId = "Windows.SmsView.MenuItemOneStepTransferDialer";
                    smsTransfertAction.Order = OrderActionSms;
                    smsTransfertAction.PossibleTarget = new RoutingBasedTarget[] { RoutingBasedTarget.PhoneNumber, RoutingBasedTarget.ContactManagerProfile, RoutingBasedTarget.ContactManagerSearch, RoutingBasedTarget.QuickInteractionView };
                    // False when the bundle has no SMS interaction or that interaction reports it
                    // cannot be transferred in one step.
                    smsTransfertAction.IsPossible = (null != targetInteraction && targetInteraction.IsItPossibleToOneStepTransfer);
                    smsTransfertAction.RoutingBaseAction = "OneStepTransfer";

                    smsTransfertAction.Action = () => ExcecuteRoutingBaseAction(contextDictionary);
                    smsTransfertAction.Validation = (contextParameters) =>
                    {
                        IDictionary<string, object> contextParams = contextParameters as IDictionary<string, object>;

                        if (contextParams == null)
                        {
                            return false;
                        }

                        // Here the caller's values are merged first and the interaction command
                        // parameter is added afterwards, so the value set by
                        // AddCommandParameterInteraction is the one that remains.
                        foreach (string contextKey in contextParams.Keys)
                        {
                            contextDictionary[contextKey] = contextParams[contextKey];
                        }

                        this.AddCommandParameterInteraction(contextDictionary);

                        if (this.Validation(contextDictionary, "OneStepTransfer"))
                        {
                            UpdateContext(contextDictionary, contextParams);
                            return true;
                        }

                        return false;
                    };
                    caseActions.Add(smsTransfertAction);
                    break;
                case ActionTarget.CaseViewMenu:
                    // Needs the same capacity and option check as the main dialer. Actions are
                    // then added only when the bundle has no SMS interaction yet and the first
                    // related party with an interaction is of the Main type.
                    if (container.Resolve<IAgent>().HasMediaCapacity("sms") && OpenMediaOptions.Default.Task["InteractionWorkspace.SMS.canCreate"])
                    {
                        IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
                        bool existingInteractionSms = false;
                        foreach (IInteraction interaction in bundle.Interactions)
                        {
                            if (interaction is IInteractionSms)
                            {
                                existingInteractionSms = true;
                                break;
                            }
                        }

                        if (!existingInteractionSms && this.IsPossibleToCallCustomParty(contextDictionary))
                        {
                            this.AddCustomerCallNumber(contextDictionary, caseActions);
                        }
                    }
                    break;
            }
            return caseActions;
        }

        /// <summary>
        /// Adds the customer call number.
        /// </summary>
        /// <param name="contextDictionary">The context dictionary.</param>
        /// <param name="result">The result.</param>
        private void AddCustomerCallNumber(IDictionary<string, object> contextDictionary, List<RequestedAction> result)
        {
            // Reads the bundle party and bundle from the same context copy used by RequestActions,
            // so the actions below write into that copy.
            BundleParty bundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;
            IInteractionsBundle bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
            IInteractionParty mainVoiceInteraction = null;
            // Takes the first related party that has a related interaction. Later parties are
            // ignored even if they also qualify.
            if (bundleParty.RelatedInteractionParties.Count > 0)
            {
                foreach (IInteractionParty related in bundleParty.RelatedInteractionParties)
                {
                    if (related.RelatedInteraction != null)
                    {
                        mainVoiceInteraction = related;
                        break;
                    }
                }
            }
            if (mainVoiceInteraction != null)
            {
                IDictionary<string, string> attributes = mainVoiceInteraction.RelatedInteraction.UserData.TryGetValue("Contact.Attribute") as IDictionary<string, string>;
                // No actions are added when that interaction has no contact attributes or no
                // non-empty "Contact.PhoneNumber" attribute.
                if (attributes == null || (string.IsNullOrEmpty(attributes.TryGetValue("Contact.PhoneNumber"))))
                {
                    return;
                }
            }
            // The contact object is read only when a related party was found. Without a contact,
            // nothing is added.
            IIWContact mainContact = (mainVoiceInteraction != null) ? mainVoiceInteraction.RelatedInteraction.UserData.TryGetValue("Contact.Object") as IIWContact : null;
            if (mainContact != null)
            {
                // Only the first property named "PhoneNumber" is used, because the loop breaks
                // right after handling it.
                foreach (IDataContact property in mainContact.ListDataContact)
                {
                    if (property.Name == "PhoneNumber")
                    {
                        RoutingBasedTarget[] possibleTarget = new RoutingBasedTarget[] { RoutingBasedTarget.MainDialer };
                        List<InteractionPartyType> possibleInteractionParty = new List<InteractionPartyType>() { InteractionPartyType.Main };
                        if (property.attributeInfo != null)
                        {
                            // Counts only values that produce an action and becomes the SubOrder.
                            // Example: three values where the second is null give SubOrders 0 and
                            // 1.
                            int order = 0;
                            foreach (IContactAttributeInfo v in property.attributeInfo)
                            {
                                if (v.Value != null)
                                {
                                    RequestedAction requestedAction = new RequestedAction();
                                    requestedAction.Type = "sms";
                                    requestedAction.NameId = FormatMenuSms(v.DisplayNameOfDescription, v.Value);
                                    requestedAction.ImageId = "Windows.SmsView.MenuItemPartyNewOutboundSms";
                                    requestedAction.TooltipId = "Windows.SmsView.MenuItemPartyNewOutboundSms";
                                    requestedAction.Order = OrderActionSms;
                                    if (v.IsPrimary)
                                    {
                                        // A primary number uses 69 instead of the default 70, so
                                        // its Order differs from the other numbers while SubOrder
                                        // still follows list position.
                                        requestedAction.Order = 69;
                                    }
                                    requestedAction.SubOrder = order++;
                                    requestedAction.IsPossible = true;
                                    requestedAction.PossibleTarget = possibleTarget;
                                    requestedAction.PossibleInteractionParty = possibleInteractionParty;
                                    // Copied into a local inside the loop, so each action's
                                    // closure keeps its own number.
                                    string phoneCall = v.Value.ToString();
                                    requestedAction.RoutingBaseAction = "CreateNewOutboundPageSms";
                                    // Each action writes its own number and the case id into the
                                    // shared dictionary, adds the media parameter and runs
                                    // validation. The validation result is not checked before the
                                    // routing action runs.
                                    requestedAction.Action = requestedAction.Action = () =>
                                    {
                                        contextDictionary["Destination"] = phoneCall;
                                        contextDictionary["AlertSection"] = bundle.CaseId;
                                        AddCommandParameterMedia(contextDictionary);

                                        this.Validation(contextDictionary, "CreateNewOutboundPageSms");
                                        ExcecuteRoutingBaseAction(contextDictionary);
                                    };

                                    result.Add(requestedAction);
                                }
                            }
                        }

                        // Runs once, after all numbers are processed and only if an action was
                        // added. The target, contact id, shared main information and user data it
                        // writes are then present for every action's later run.
                        if (result.Count > 0)
                        {
                            contextDictionary.Add("TargetType", RoutingBasedTarget.MainDialer);
                            contextDictionary.Add("TargetId", mainVoiceInteraction.RelatedInteraction.UserData.TryGetValue("Contact.Id") as string);
                            this.ShareMainInformationForOpenMediaInteraction(contextDictionary);
                            KeyValueCollection userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
                            if (userData == null)
                            {
                                userData = new KeyValueCollection();
                                contextDictionary.Add("UserData", userData);
                            }
                            // The case and bundle ids are stored in the user data collection,
                            // which is created and added to the context first when it is missing.
                            userData["IW_CaseUid"] = bundle.CaseId;
                            userData["IW_BundleUid"] = bundle.BundleId;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Formats the menu sms.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="number">The number.</param>
        /// <returns></returns>
        private string FormatMenuSms(string description, object number)
        {
            // Builds the menu text as the translated label followed by the number. Example:
            // description "Mobile" and number 12345 give the label, a space, then "Mobile
            // (12345)", and an empty description gives the label followed by "12345".
            string key = LanguageDictionary.Current.Translate<string>("Windows.SmsView.MenuItemPartyNewOutboundSms", "Text");
            if (number != null)
            {
                var format = "{0} {1}";
                var value = "";
                if (String.IsNullOrEmpty(description))
                {
                    value = number.ToString();
                }
                else
                {
                    value = description + " (" + number.ToString() + ")";
                }
                return string.Format(format, key, value);
            }
            // With a null number the untranslated resource key itself is returned. The only caller
            // here passes non-null values.
            return "Windows.SmsView.MenuItemPartyNewOutboundSms";
        }
        /// <summary>
        /// Determines whether possible to call custom party from the specified context dictionary.
        /// </summary>
        /// <param name="contextDictionary">The context dictionary.</param>
        /// <returns></returns>
        private bool IsPossibleToCallCustomParty(IDictionary<string, object> contextDictionary)
        {
            // Uses the same first-related-party-with-interaction rule as AddCustomerCallNumber, so
            // both methods look at the same party.
            BundleParty bundleParty = contextDictionary.TryGetValue("BundleParty") as BundleParty;

            if (bundleParty.RelatedInteractionParties.Count > 0)
            {
                IInteractionParty mainVoiceInteraction = null;
                foreach (IInteractionParty related in bundleParty.RelatedInteractionParties)
                {
                    if (related.RelatedInteraction != null)
                    {
                        mainVoiceInteraction = related;
                        break;
                    }
                }

                if (mainVoiceInteraction != null)
                {
                    InteractionPartyType interactionType = mainVoiceInteraction.InteractionPartyType;
                    // True only when that party's type is Main. When there are no related parties
                    // or none has an interaction, the result is false.
                    if (interactionType == InteractionPartyType.Main)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the command parameter media.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        private void AddCommandParameterMedia(IDictionary<string, object> parameters)
        {
            // Takes the first available SMS media and asks it, as an open-media bundle, for its
            // "sms" media.
            IList<IMedia> medias = container.Resolve<IAgent>().GetAvailableMedia("sms");

            if (medias.Count > 0)
            {
                IMediaBundleOpenMedia mediaBundle = medias.First() as IMediaBundleOpenMedia;

                IMedia mediaToUse = mediaBundle.GetMedia("sms");

                // When no media is found, "CommandParameter" is left as it was, so an earlier
                // value stays in place.
                if (mediaToUse != null)
                {
                    parameters["CommandParameter"] = mediaToUse;
                }
            }
        }
        #endregion

        #region Workflow Process
        /// <summary>
        /// Names the workflow command run before closing. It is the same command as
        /// CloseInteractionCommand.
        /// </summary>
        public string BeforeCloseCommand
        {
            get
            {
                return "InteractionSmsWorkflow";
            }
        }

        /// <summary>
        /// Makes no change to the case view context before the case view is created.
        /// </summary>
        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
        }



        public string CloseInteractionCommand
        {
            get
            {
                return "InteractionSmsWorkflow";
            }
        }

        /// <summary>
        /// Names the separate command that decides whether an SMS interaction may be closed.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
            get
            {
                return "InteractionSmsIsPossibleToClose";
            }
        }
        #endregion

        /// <summary>
        /// Rewrites the "Origin" row of the case data so it shows whether the SMS was internal,
        /// inbound or outbound, and whether it is in page or session mode.
        /// </summary>
        public override void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
            IInteractionOpenMedia interactionOpenMedia = interaction as IInteractionOpenMedia;
            if (interactionOpenMedia == null)
            {
                // Interactions that are not open media are logged and skipped, and no case data is
                // changed.
                log.WarnFormat("Interaction is not an IInteractionOpenMedia: {0}. Cannot update case data.", interaction.ToString());
                return;
            }

            Torravan.Enterprise.Model.Interaction.IInteraction interactionCurrent = interaction.EntrepriseInteractionCurrent;
            interactionCurrent = interaction.EntrepriseInteractionCurrent;
            if (interactionCurrent != null)
            {
                // The page-mode label is used for sms and mms, the session-mode label for
                // smssession, and an empty string for any other media type.
                string mediaTypeLabelKey = "";
                if (interactionOpenMedia.MediaType == "sms"  ||  interactionOpenMedia.MediaType == "mms")
                {
                    mediaTypeLabelKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.Sms.PageMode", "Text");
                }
                else if (interactionOpenMedia.MediaType == "smssession")
                {
                    mediaTypeLabelKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.Sms.SessionMode", "Text");
                }

                string originDisplayName = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");

                // The case data list is expected to be an ObservableCollection, and the first row
                // whose key is "Origin" is the one updated.
                ObservableCollection<CaseData> interactionCaseDatas = caseDatas as ObservableCollection<CaseData>;

                CaseData originData = interactionCaseDatas.Cast<CaseData>()
                                   .Where(caseData => caseData.Key == "Origin")
                                   .FirstOrDefault();

                if (originData != null)
                {
                    originData.Visibility = Visibility.Visible; // Origin should be always visible (we want to know if I receive a sms because i did an outbound or is an inbound sms)
                    originData.DisplayName = originDisplayName;
                    // When Internal has no value, the row is made visible and renamed but its
                    // value is left as it was. Internal true takes priority over direction.
                    if (interactionCurrent.IdType.Internal != null)
                    {
                        if (interactionCurrent.IdType.Internal.Value)
                        {
                            string format = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternal", "Text");
                            // The translated format receives the media label as its single
                            // argument. Example: an inbound sms fills the inbound format with the
                            // page-mode label.
                            originData.DataValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, string.Format("{0}", mediaTypeLabelKey));
                        }
                        else if (interactionCurrent.IdType.Direction == MediaDirectionType.Inbound)
                        {
                            string format = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInbound", "Text");
                            originData.DataValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, string.Format("{0}", mediaTypeLabelKey));
                        }
                        else if (interactionCurrent.IdType.Direction == MediaDirectionType.Outbound)
                        {
                            string format = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextOutbound", "Text");
                            originData.DataValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, format, string.Format("{0}", mediaTypeLabelKey));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Media types this extension handles. A new list is built on every read, so callers cannot
        /// change a shared instance.
        /// </summary>
        public IList<string> SupportedMedia
        {
            get
            {
                return new List<string> { "sms", "smssession", "mms" };
            }
        }
    }
}
