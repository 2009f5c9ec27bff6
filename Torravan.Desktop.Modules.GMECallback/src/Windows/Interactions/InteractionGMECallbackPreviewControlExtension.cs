/*
 * Supplies the interaction framework with UI pieces for interactions whose Type equals the GME
 * callback preview string. It places a preview toolbar view into the toolbar region of either a
 * bundle view or an interaction-bar view, stores it on the interaction, and later removes it by
 * the same per-interaction view name. It also picks icons and fills the Origin case-data row.
 * Creation and removal must build the name from the same fixed prefix plus InteractionId, because
 * removal finds the view only by that name. The icon methods look up the interaction's bundle
 * through the interaction manager; when that bundle holds two or more interactions and one is
 * voice, the GME callback image is withheld or swapped for a voice icon.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
#endregion

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions
{
    
    internal class InteractionGMECallbackPreviewControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        #region Constants

        /// <summary>
        /// Compared with IInteraction.Type in the can-create, create and remove methods; only
        /// interactions whose Type equals this exact string get a toolbar view.
        /// </summary>
        private const string INTERACTION_GME_CALLBACK_PREVIEW_MEDIA_TYPE = "InteractionGMECallbackPreview";
        
        #endregion

        #region Variables

        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private IConfigManager configManager;
        /// <summary>
        /// Used to fetch an interaction's bundle by BundleId when choosing which icon to show.
        /// </summary>
        private readonly IInteractionManager interactionManager;
	    private ILogger log;

        #endregion

        #region Constructors

        public InteractionGMECallbackPreviewControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, IConfigManager configManager, ILogger log,
                                                         IInteractionManager interactionManager)
            : base(container)
        {
            this.viewManager = viewManager;
            this.commandManager = commandManager;
            this.configManager = configManager;
            this.interactionManager = interactionManager;
            this.log = log.CreateChildLogger("InteractionGMECallbackPreviewControlExtension");
        }

        #endregion

        #region IInteractionControlExtension interface
        /// <summary>
        /// Decides from Type alone and looks at no context, so CreateInteractionControl can still
        /// return false when the context holds neither expected view.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction)
        {
            return interaction.Type == INTERACTION_GME_CALLBACK_PREVIEW_MEDIA_TYPE;
        }

        /// <summary>
        /// Tries the bundle view first and falls back to the interaction-bar view. Returns true
        /// once a toolbar view is placed and stored in UserData under InteractionView. Returns
        /// false for other types, when neither host is present, or when every placement attempt
        /// threw.
        /// </summary>
        public bool CreateInteractionControl(IInteraction interaction, object context)
        {

            if (interaction.Type == INTERACTION_GME_CALLBACK_PREVIEW_MEDIA_TYPE)
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;

                // The as cast gives null for a value that is not an IBundleView, which sends
                // control to the interaction-bar path.
                var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    try
                    {
                        var contextView = bundleView.Context as IDictionary<string, object>;
                        if (contextView != null)
                        {
                            // Writes the interaction into the bundle's own context dictionary, the
                            // same object and not a copy, so the toolbar view created next can
                            // read it.
                            contextView["Interaction"] = interaction;
                        }

                        // The view name is the fixed prefix plus InteractionId, e.g. interaction
                        // 42 gives InteractionPreviewToolbarView42; RemoveInteractionControl
                        // rebuilds exactly this name.
                        var view = this.viewManager
                                 .InstantiateDynamicViewInRegion(bundleView,
                                                                 "BundleToolbarContainerRegion",
                                                                 "InteractionPreviewToolbarView",
                                                                 "InteractionPreviewToolbarView" +
                                                                 interaction.InteractionId, contextView).View;

                        // Keeps the created view on the interaction so other code can reach it
                        // through the InteractionView key.
                        interaction.UserData["InteractionView"] = view;
                        // Only the bundle path raises the view-created event; the interaction-bar
                        // path below does not.
                        OnEventInteractionViewCreated(new InteractionViewEventArgs(interaction, null, view,
                                                                        bundleView,
                                                                           contextView));
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // After a failure here, execution falls through and tries the
                        // interaction-bar view if the context also has one.
                        Console.WriteLine("CreateInteractionControl exception.", ex);
                    }
                }

                var view1 = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                if (view1 != null)
                {
                    try
                    {
                        // The region receives a new dictionary copied from the bar view's context,
                        // so the bar view's own context stays unchanged, unlike the bundle path
                        // above.
                        var control =
                            this.viewManager
                                .InstantiateDynamicViewInRegion(view1,
                                                                "BundleToolbarContainerRegion",
                                                                "InteractionPreviewToolbarView",
                                                                "InteractionPreviewToolbarView" +
                                                                interaction.InteractionId,
                                                                new Dictionary<string, object>(view1.Context as IDictionary<string,
                                                                                                                            object>)).View;

                        interaction.UserData["InteractionView"] = control;
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("AddInteraction, InteractionBarBundleView " + view1 + ", Exception", ex);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors creation: removes by the same name from the bundle view if one is present,
        /// otherwise from the interaction-bar view. Interactions of other types are ignored.
        /// </summary>
        public void RemoveInteractionControl(IInteraction interaction, object context)
        {
            if (interaction.Type == INTERACTION_GME_CALLBACK_PREVIEW_MEDIA_TYPE)
            {
                IDictionary<string, object> contextDictionary = context as IDictionary<string, object>;

                var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
                if (bundleView != null)
                {
                    this.viewManager.RemoveViewInRegion(bundleView,
                                                        "BundleToolbarContainerRegion",
                                                        "InteractionPreviewToolbarView" +
                                                        interaction.InteractionId);
                    // Returning here means the interaction-bar view is not touched whenever a
                    // bundle view exists.
                    return;
                }

                var view1 = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
                if (view1 != null)
                {
                    this.viewManager.RemoveViewInRegion(view1, "BundleToolbarContainerRegion",
                                                        "InteractionPreviewToolbarView" +
                                                        interaction.InteractionId);
                }
            }
        }

        /// <summary>
        /// No recorded or silent-monitoring icons are given for this media; null is returned.
        /// </summary>
        public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
        {
            return null;
        }

        public override ImageSource GetInteractionMediaIconRecorded(IInteraction interaction, InteractionMediaIconSource source)
        {
            return null;
        }

	    /// <summary>
	    /// Returns false only when the interaction's bundle has at least two interactions and one
	    /// of them is voice. An empty BundleId, an unknown bundle or a single-member bundle all
	    /// give true. For example, a bundle holding this preview plus a voice call gives false, so
	    /// the callers return no GME callback image.
	    /// </summary>
	    private bool Condition(IInteractionGMECallbackPreview interaction)
	    {
			if (!string.IsNullOrEmpty(interaction.BundleId))
				{
					IInteractionsBundle bundle = interactionManager.GetBundleById(interaction.BundleId);

					if ((bundle != null) && (bundle.Interactions != null) && (bundle.Interactions.Count >= 2))
						{
							foreach (IInteraction item in bundle.Interactions)
							{
								if (item is IInteractionVoice)
									{
										return false;
									}
							}
						}
				}

			return true;
	    }

        /// <summary>
        /// The key is null for other interaction kinds and for previews that Condition rejects
        /// because they share a bundle with voice.
        /// </summary>
        public override string GetImageDefinitionKey(IInteraction interaction)
        {
			if (interaction is IInteractionGMECallbackPreview)
			{
				if (!Condition(interaction as IInteractionGMECallbackPreview)) {return null;}
				return "Common.Images.Media.GMECallBack";
			}
            return null;
        }

        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
        {
            if (interaction is IInteractionGMECallbackPreview)
            {
				if (!Condition(interaction as IInteractionGMECallbackPreview)) {return null;}
				
				// Case history gets the image from the Ico entry through BitmapFrame; every other
				// source gets the ImageUrl entry through a BitmapImage.
				if (!source.Equals(InteractionMediaIconSource.InteractionMediaIconSourceCaseHistory))
                {
                    // A BitmapImage's properties must be set between BeginInit and EndInit; the
                    // URI is loaded only when EndInit is called.
                    var bmi = new BitmapImage();
                    bmi.BeginInit();
                    bmi.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.GMECallBack", "ImageUrl"),
                                          UriKind.RelativeOrAbsolute);
                    bmi.EndInit();
                    return bmi;
                }
                return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.GMECallBack", "Ico"),
                                                  UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
        {
            return null;
        }

        /// <summary>
        /// Repeats the bundle test from Condition, but a preview paired with voice gets the shared
        /// voice icon instead of null. Every other preview gets the module's own GMECallback icon,
        /// and non-preview interactions get null.
        /// </summary>
        public System.Drawing.Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
        {
            if (interaction is IInteractionGMECallbackPreview)
            {
                if (!string.IsNullOrEmpty(interaction.BundleId))
                {
                    IInteractionsBundle bundle = interactionManager.GetBundleById(interaction.BundleId);

					if ((bundle != null) && (bundle.Interactions != null) && (bundle.Interactions.Count >= 2))
                    {
                        foreach (IInteraction item in bundle.Interactions)
                        {
                            if (item is IInteractionVoice)
                            {
                                return Utils.GetIcon(new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/voice.ico",
                                     UriKind.RelativeOrAbsolute));
							}
                        }
                    }
                }

                return Utils.GetIcon(new Uri("/Torravan.Desktop.Modules.GMECallback;component/Resources/GMECallback.ico",
                                    UriKind.RelativeOrAbsolute));
            }
            return null;
        }

        ///<summary>
        /// Provides a state label for the provided interaction.
        ///</summary>
        ///<param name="interaction">The target interaction</param>
        ///<param name="bundleParty"></param>
        ///<returns>The label of the interaction state.</returns>
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
        {
            // Both branches translate the same Outbound.State.ReadyToCall key, so every
            // interaction, preview or not, gets the ready-to-call label.
            InteractionGMECallbackPreview interactionPreview = interaction as InteractionGMECallbackPreview;
            if (interactionPreview != null)
            {
                    return LanguageDictionary.Current.Translate<string>("Outbound.State.ReadyToCall", "Text");
            }
            return LanguageDictionary.Current.Translate<string>("Outbound.State.ReadyToCall", "Text");
        }

        public string BeforeCloseCommand
        {
            get { return ""; }
        }

        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
        {
            
        }

        /// <summary>
        /// Always returns an empty list, so no actions are requested for any capacity or target.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            return new List<RequestedAction>();
        }


        /// <summary>
        /// Rewrites the existing Origin row in place and never adds one; when the list has no
        /// Origin entry, nothing changes. Any exception is logged and not rethrown, so building the
        /// case data goes on.
        /// </summary>
        private void AddOriginInformation(IInteraction interaction, IList<CaseData> caseDatas)
        {
            try
            {

                log.Debug("[.GMECallback.] AddOriginInformation");
                IInteractionGMECallbackPreview interactionOutbound = interaction as IInteractionGMECallbackPreview;

                if (interactionOutbound != null)
                {
                    string unIdentified = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
                    string keyDisplayName = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");
                    ObservableCollection<CaseData> dataCase = caseDatas as ObservableCollection<CaseData>;
                    // Takes the first entry whose Key is exactly Origin; any later duplicates are
                    // left as they are.
                    CaseData caseData = dataCase.Cast<CaseData>().Where(item => item.Key == "Origin").FirstOrDefault();
                    string origin = string.Empty;
                    bool isAgentOriginated = false;


                    if (caseData != null)
                    {
                        caseData.Visibility = Visibility.Visible;
                        caseData.DisplayName = keyDisplayName;
                        // Holds a format string whose {0} slot receives the origin text.
                        string guiValueDisplayedWithStringFormat = "";
                        // Rescheduled calls choose between personal and campaign wording by
                        // isAgentOriginated. It is set to false above, so the campaign text is
                        // chosen here.
                        if (interactionOutbound.IsRescheduled)
                        {
                            if (isAgentOriginated)
                            {
                                guiValueDisplayedWithStringFormat = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledPersonalCallTo", "Text");
                            }
                            else
                            {
                                guiValueDisplayedWithStringFormat = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledCampaignCallTo", "Text");
                            }
                        }
                        else
                        {
                            guiValueDisplayedWithStringFormat = "GME Callback Invitation... to {0}";
                        }
                        // When origin is empty, the slot gets the translated unidentified text;
                        // e.g. a non-rescheduled call shows "GME Callback Invitation... to "
                        // followed by that text.
                        caseData.DataValue = String.Format(CultureInfo.InvariantCulture, guiValueDisplayedWithStringFormat, String.IsNullOrEmpty(origin)? unIdentified : String.Format(CultureInfo.InvariantCulture, "{0}", origin));
					
                        
                    }
                }
            }
            catch (Exception e)
            {
				log.Error("Exception in AddOriginInformation. Exception is ", e);
            }
        }

        /// <summary>
        /// The base handling runs first, then the Origin row is rewritten, so this module's Origin
        /// text is applied last.
        /// </summary>
        public override void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
            log.Debug("[.GMECallback.] InteractionCreateCaseDataHistoric... ");
            base.InteractionCreateCaseDataHistoric(interaction, caseDatas);
			AddOriginInformation(interaction, caseDatas);
        }

        /// <summary>
        /// Unlike creation, an update skips the base call and only rewrites the Origin row.
        /// </summary>
        public virtual void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
        {
            log.Debug("[.GMECallback.] InteractionUpdateCaseDataHistoric...");
            AddOriginInformation(interaction, caseDatas);
        }

        /// <summary>
        /// Returns null instead of a list of media names.
        /// </summary>
        public IList<string> SupportedMedia
        {
            get { return null; }
        }

        public string CloseInteractionCommand
        {
            get { return ""; }
        }

        public string PossibleToCloseInteractionCommand
        {
            get
            {
                return "";
            }
        }

        #endregion
    }
}
