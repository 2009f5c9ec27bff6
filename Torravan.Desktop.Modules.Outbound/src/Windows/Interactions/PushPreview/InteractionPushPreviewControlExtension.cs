/*
 * Plugs push preview interactions into the desktop's interaction UI. For interactions of type
 * InteractionPushPreview, it adds a preview toolbar view to a bundle view or, failing that, to an
 * interaction bar view, and removes it again later. It also supplies icons, state labels, close
 * command names and the Origin case data entry. Several members first check whether the
 * interaction's bundle also holds a voice interaction with an outbound chain record. If it does,
 * they give no push preview image or show the voice icon instead. All lookups go through the
 * injected view manager, interaction manager and container, and the class keeps no other state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.PushPreview
{
    using Utils = Torravan.Desktop.WPFCommon.Utils;

    class InteractionPushPreviewControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        /// <summary>
        /// Type string compared with interaction.Type in the create, remove and can-create methods.
        /// </summary>
        private const string INTERACTION_PUSH_PREVIEW_MEDIA_TYPE = "InteractionPushPreview";
        private const string INTERACTION_PUSH_PREVIEW_WORKFLOW = "InteractionPushPreviewWorkflow";
        private const string PossibleToClosePushPreview = "PossibleToClosePushPreview";
        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private IConfigManager configManager;
        private readonly IInteractionManager interactionManager;
        private ILogger log;
     
        public InteractionPushPreviewControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager , IConfigManager configManager, ILogger log, IInteractionManager interactionManager)
        : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.configManager = configManager;
            this.interactionManager = interactionManager;
            this.log = log.CreateChildLogger("InteractionPushPreviewControlExtension");
        }
        #region IInteractionControlExtension Members
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            // Only a push preview interaction that is neither pending nor idle gets a control now.
            // Either flag being set returns false.
            return interaction.Type == INTERACTION_PUSH_PREVIEW_MEDIA_TYPE && (!interaction.IsPending && !interaction.IsIdle);
        }

        public bool CreateInteractionControl(IInteraction interaction, object context)
        {
            if (log.IsDebugEnabled) log.Debug("CreateInteractionControl() interaction = " + interaction);
            if (interaction.Type == INTERACTION_PUSH_PREVIEW_MEDIA_TYPE)
            {
                // The context is expected to be a string-keyed dictionary. The bundle path is
                // tried first. The interaction bar path runs when there is no bundle view or when
                // the bundle path threw.
                var dataContext = context as IDictionary<String, object>;

                var bundleView = dataContext.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    try
                    {
                        var bundleContext = bundleView.Context as IDictionary<String, object>;
						// Putting the interaction into the bundle context before instantiating
						// lets the toolbar view find it in the context it receives.
						if(bundleContext != null)
							bundleContext["Interaction"] = interaction;
						// The toolbar view is keyed by the interaction id, which is the key
						// RemoveInteractionControl later uses to take it out of
						// BundleToolbarContainerRegion.
						var interactionView = viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionPreviewToolbarView",
																					interaction.InteractionId, bundleContext).View;

                        // Storing the view in the interaction's user data makes it reachable from
                        // the interaction itself.
                        interaction.UserData["InteractionView"] = interactionView;

                        if (log.IsDebugEnabled) log.Debug("CreateInteractionControl() call to OnEventInteractionViewCreated");
                        // The view-created event is raised only on this bundle path, after the
                        // view exists.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, null, interactionView, bundleView, bundleContext));
                        return true;
                    }
                    catch (Exception e)
                    {
                        // A failure is only logged at debug level, and control then drops to the
                        // interaction bar path below.
                        if (log.IsDebugEnabled) log.Debug("CreateInteractionControl() exception.", e);
                    }
                }
                else
                {
                    if (log.IsDebugEnabled) log.Debug("CreateInteractionControl()... bundleView not found in context >> OnEventInteractionViewCreated not called!");
                }
                {
                    var interactionBarInteractionView = dataContext.TryGetValue("InteractionBarInteractionView") as IView;
                    if (interactionBarInteractionView != null)
                    {
                        try
                        {
							// The context is copied into a new dictionary, so entries the toolbar
							// view adds do not land in the caller's dictionary. On this path no
							// event is raised and nothing is stored in user data.
							_ = viewManager.InstantiateDynamicViewInRegion(interactionBarInteractionView,
                                                                     "BundleToolbarContainerRegion",
                                                                     "InteractionPreviewToolbarView",
                                                                     interaction.InteractionId,
																	 new Dictionary<string, object>(context as IDictionary<string, object>)).View;
                            return true;
                        }
                        catch (Exception fex)
                        {
                            Console.WriteLine("AddInteraction, InteractionBarBundleView " + interactionBarInteractionView + ", Exception", fex);
                        }
                    }
                }
            }
            // Reached for other interaction types, or when neither the bundle view nor the
            // interaction bar view yielded a toolbar view.
            return false;
        }

        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == INTERACTION_PUSH_PREVIEW_MEDIA_TYPE)
            {
                var dataContext = context as IDictionary<String, object>;
                // Mirrors CreateInteractionControl: a bundle view in the context wins over an
                // interaction bar view.
                var bundleView = dataContext.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    this.viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
                    // The bundle path also removes the view with this interaction id from the
                    // bundle's interactions region. The interaction bar path below touches only
                    // the toolbar region.
                    this.viewManager.RemoveViewInRegion(bundleView, "InteractionsBundleRegion", interaction.InteractionId);
                    return;
                }
                {
                    var interactionBarInteractionView = dataContext.TryGetValue("InteractionBarInteractionView") as IView;
                    if (interactionBarInteractionView != null)
                    {
                        this.viewManager.RemoveViewInRegion(interactionBarInteractionView, "BundleToolbarContainerRegion", interaction.InteractionId);
                        return;
                    }
                }

            }
        }
        #endregion

        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        public override ImageSource GetInteractionMediaIconRecorded(IInteraction interaction, InteractionMediaIconSource source)
        {
            return null;
        }

        /// <summary>
        /// Returns false when the interaction's bundle has at least two interactions and one of
        /// them is a voice interaction with an outbound chain record. It returns true otherwise,
        /// including when there is no bundle id or the bundle is not found. For example, a bundle
        /// holding this push preview plus such a voice call gives false.
        /// </summary>
        private bool Condition(IInteractionPushPreview interaction)
        {
            if (!string.IsNullOrEmpty(interaction.BundleId))
            {
                var bundle = interactionManager.GetBundleById(interaction.BundleId);
                if (bundle != null && bundle.Interactions!=null && bundle.Interactions.Count >= 2)
                {
                    foreach (var interact in bundle.Interactions)
                    {
                        if (interact is IInteractionVoice && interact.HasOutboundChainRecord)
                            return false;
                    }
                }
            }
            return true;
        }
        public override string GetImageDefinitionKey(IInteraction interaction)
        {
            if (interaction is IInteractionPushPreview)
            {
                // When the bundle also carries an outbound voice chain call, no image key is
                // returned.
                if (!Condition(interaction as IInteractionPushPreview))
                    return null;
                return "Common.Images.Interaction.Outbound.PushPreview.Image";
            }
            return null;
        }

        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            if (interaction is IInteractionPushPreview)
            {
                if (!Condition(interaction as IInteractionPushPreview))
                    return null;
                // The bundle header takes the Ico resource through BitmapFrame, and every other
                // source takes the ImageUrl resource. Both URIs come from the localized entry for
                // the push preview image.
                if (!source.Equals(InteractionMediaIconSource.BundleHeader))
                {
                    // BitmapImage properties such as UriSource take effect only when set between
                    // BeginInit and EndInit.
                    var img = new System.Windows.Media.Imaging.BitmapImage();
                    img.BeginInit();
                    img.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Interaction.Outbound.PushPreview.Image", "ImageUrl"), UriKind.RelativeOrAbsolute);
                    img.EndInit();
                    return img;
                }
                else
                {
                    return System.Windows.Media.Imaging.BitmapFrame.Create(    new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Interaction.Outbound.PushPreview.Image", "Ico"), UriKind.RelativeOrAbsolute));
                }
            }
            return null;
        }

        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Repeats the bundle test of Condition inline. Instead of returning nothing, it returns
        /// the voice icon when an outbound voice chain call is in the bundle, and the outbound
        /// preview icon otherwise.
        /// </summary>
        public Icon GetInteractionMediaDrawingIcon(Modules.Core.Model.Interactions.IInteraction interaction)
        {
            if (interaction is IInteractionPushPreview)
            {
                if (!string.IsNullOrEmpty(interaction.BundleId))
                {
                    var bundle = interactionManager.GetBundleById(interaction.BundleId);
                    if (bundle != null && bundle.Interactions != null && bundle.Interactions.Count >= 2)
                    {
                        foreach (var interact in bundle.Interactions)
                        {
                            if (interact is IInteractionVoice && interact.HasOutboundChainRecord)
                                return Utils.GetIcon(new Uri(@"/Torravan.Desktop.WPFCommon;component/Images/Media/voice.ico", UriKind.RelativeOrAbsolute));
                        }
                    }
                }
                return Utils.GetIcon(new Uri(@"/Torravan.Desktop.Modules.Outbound;component/Resources/OutboundPreview.ico", UriKind.RelativeOrAbsolute));
            } 
            return null;
        }

        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            // Only preview interactions get the detailed states; any other interaction reads as
            // ready to call.
            IInteractionPreview interactionPreview = interaction as IInteractionPreview;
            if (interactionPreview != null)
            {
                // Checks run in this order, so a rescheduled record shows as rescheduled even
                // while a new number is being added or the record can no longer be called. The
                // countdown appears only when none of the earlier states apply and the auto-dial
                // duration is positive.
                if (interactionPreview.IsRecordRescheduled || interactionPreview.IsRecordRescheduleInProgress)
                {
                    return LanguageDictionary.Current.Translate<string>("State.Interaction.Preview.CallRescheduled", "Text");
                }
                else if (interactionPreview.IsAddNewPhoneNumberInProgress)
                {
                    return LanguageDictionary.Current.Translate<string>("State.Interaction.Preview.AddingNewPhoneNumber", "Text");
                }
                else if (!interactionPreview.IsItPossibleToCallRecord)
                {
                    return LanguageDictionary.Current.Translate<string>("State.Interaction.Ended", "Text");
                }
                else if (interactionPreview.AutoDialTimerDuration > 0)
                {
                    // The seconds left become a TimeSpan; for example, 75 becomes 1 minute 15
                    // seconds. The converter formats it with a two-field, two-digit pattern, and
                    // the result fills the localized Calling in text.
                    return string.Format((string)LanguageDictionary.Current.Translate("Outbound.State.CallingIn", "Text", "Calling in {0}", typeof(string)), 
                        new TimeSpanConverter().Convert(new TimeSpan(0, 0, interactionPreview.AutoDialTimeLeft), null, "{1:D2}:{2:D2}", null) as string);
                }
                else
                {
                    return LanguageDictionary.Current.Translate<string>("Outbound.State.ReadyToCall", "Text");
                }
            }
            else
            {
                return LanguageDictionary.Current.Translate<string>("Outbound.State.ReadyToCall", "Text");
            }
        }

        /// <summary>
        /// BeforeCloseCommand and CloseInteractionCommand both name the same workflow command.
        /// </summary>
        public string BeforeCloseCommand
        {
            get {return INTERACTION_PUSH_PREVIEW_WORKFLOW;}
        }

        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
        }

        /// <summary>
        /// No actions are requested, and each call returns a new empty list.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            return new List<RequestedAction>();
        }

        /// <summary>
        /// Fills the existing Origin case data entry with a localized text naming the call's phone
        /// number. Nothing is added when there is no Origin entry.
        /// </summary>
        private void AddOriginInformation(IInteraction interaction, IList<CaseData> caseDatas)
        {
            try
            {
                log.Debug("AddOriginInformation");
                IInteractionPushPreview interactionOutboundPreview = interaction as IInteractionPushPreview;
                if (interactionOutboundPreview != null)
                {
                    string phoneNumberLabelUnidentified = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
                    string scenarioIdLabel = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");
                    // Precondition: caseDatas must be an ObservableCollection of CaseData. With
                    // any other list the query below throws, and the exception goes to the logging
                    // catch at the end.
                    ObservableCollection<CaseData> caseDataCollection = caseDatas as ObservableCollection<CaseData>;
                    CaseData scenarioId = caseDataCollection.Cast<CaseData>().Where(
                        delegate(CaseData caseData) { return caseData.Key == "Origin"; }
                    ).FirstOrDefault();

                    string phoneNumber = "";
                    bool isScheduledToCallback = false;

                    // The phone number comes from the single outbound record when there is one.
                    // Otherwise it comes from the first record of the chain, if the chain has any;
                    // with neither, the number stays empty.
                    if (interactionOutboundPreview.OutboundRecord != null)
                    {
                        phoneNumber = interactionOutboundPreview.OutboundRecord.PhoneNumber;
                        isScheduledToCallback = interactionOutboundPreview.OutboundRecord.ScheduledMode == CallBackType.Personal;
                    }
                    else if(interactionOutboundPreview.OutboundChainRecord != null && interactionOutboundPreview.OutboundChainRecord.Records != null
                        && interactionOutboundPreview.OutboundChainRecord.Records.Count > 0)
                    {
                        var recordEnumerator = interactionOutboundPreview.OutboundChainRecord.Records.GetEnumerator();
                        // One MoveNext places the enumerator on the first record, and the Count
                        // check above guarantees there is one.
                        recordEnumerator.MoveNext();
                        phoneNumber = recordEnumerator.Current.PhoneNumber;
                        isScheduledToCallback = recordEnumerator.Current.ScheduledMode == CallBackType.Personal;
                    }

                    if (scenarioId != null)
                    {
                        scenarioId.Visibility = Visibility.Visible;
                        scenarioId.DisplayName = scenarioIdLabel;
                        string key = "";
                        // Rescheduled calls pick the personal or campaign template by the record's
                        // scheduled mode; all other calls use the plain campaign template.
                        if (interactionOutboundPreview.IsRescheduled)
                        {
                            if (isScheduledToCallback)
                                key = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledPersonalCallTo", "Text");
                            else
                                key = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledCampaignCallTo", "Text");
                        }
                        else
                        {
                            key = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.OutboundCampaignCallTo", "Text");
                        }
                        // The template's placeholder receives the phone number, or the localized
                        // unidentified text when the number is empty. For example, number 1234
                        // with a template Call to {0} gives Call to 1234.
                        scenarioId.DataValue = string.Format(CultureInfo.InvariantCulture, key, string.IsNullOrEmpty(phoneNumber) ? phoneNumberLabelUnidentified : string.Format(CultureInfo.InvariantCulture, "{0}", phoneNumber));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the historic case data update carries on
                // with whatever was set before the failure.
                log.Error("Exception in AddOriginInformation. Exception is ", ex);
            }
        }

        public virtual void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
            log.Debug("InteractionUpdateCaseDataHistoric");
            // The only step is rewriting the Origin entry, which happens on every historic case
            // data update.
            AddOriginInformation(interaction, caseDatas);
        }

        public IList<string> SupportedMedia
        {
            get
            {
                // The outbound service is resolved on every read. If resolving or reading fails,
                // null is returned instead of a list.
                try
                {
                    return container.Resolve<IWOutboundService>().PushPreviewMediaTypes;
                }
                catch
                {
                    return null;
                }
            }
        }
        public string CloseInteractionCommand => INTERACTION_PUSH_PREVIEW_WORKFLOW;

        /// <summary>
        /// Get the command used to check if it is possible to close an <see cref="IInteractionPushPreview"/>.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
            get { return PossibleToClosePushPreview; }
        }
    }
}
