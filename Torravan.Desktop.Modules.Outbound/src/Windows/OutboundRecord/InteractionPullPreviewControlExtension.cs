/*
 * Connects the pull-preview outbound interaction type to the interaction window framework.
 * CreateInteractionControl and RemoveInteractionControl add or remove a toolbar view for one
 * interaction in the "BundleToolbarContainerRegion". The region belongs to either a bundle view or
 * an interaction-bar view, taken from the context dictionary. The icon and image-key methods
 * return the pull-preview image. The exception is a bundle of two or more interactions that holds
 * a voice interaction with an outbound chain record. GetInteractionStateLabel turns the preview
 * flags into localized state text, and the case-data historic hooks fill the "Origin" entry with
 * the number being called.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;

using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;

using Tomers.WPF.Localization;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.WPFCommon;


namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord
{
    using Utils = Torravan.Desktop.WPFCommon.Utils;

	internal class InteractionPullPreviewControlExtension : Torravan.Desktop.Modules.Windows.Interactions.InteractionControlExtension, Torravan.Desktop.Modules.Windows.Interactions.IInteractionControlExtension
	{
		/// <summary>
		/// Every type check in this class compares Interaction.Type against this value to decide
		/// whether an interaction belongs to this extension.
		/// </summary>
		private const string INTERACTION_PULL_PREVIEW_MEDIA_TYPE = "InteractionPullPreview";

		private readonly IViewManager viewManager;
		private readonly ICommandManager commandManager;
		private IConfigManager configManager;
		private readonly IInteractionManager interactionManager;
		private ILogger log;

		public InteractionPullPreviewControlExtension(IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, IConfigManager configManager, ILogger log, IInteractionManager interactionManager) : base(container)
		{
			this.viewManager = viewManager;
			this.commandManager = commandManager;
			this.configManager = configManager;
			this.interactionManager = interactionManager;
			// The child logger is named after the class, so its entries can be told apart from
			// other extensions' entries.
			this.log = log.CreateChildLogger("InteractionPullPreviewControlExtension");
		}

		/// <summary>
		/// Uses the same test that guards CreateInteractionControl, so an interaction without an
		/// outbound chain record is not handled by this extension.
		/// </summary>
		public bool CanCreateInteractionControlNow(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction)
		{
			return interaction.Type == INTERACTION_PULL_PREVIEW_MEDIA_TYPE && interaction.OutboundChainRecord != null;
		}

		public bool CreateInteractionControl(IInteraction interaction, object context)
		{
			if (interaction.Type == INTERACTION_PULL_PREVIEW_MEDIA_TYPE && interaction.OutboundChainRecord != null)
			{
				var contextDictionary = context as IDictionary<string, object>;
				// A missing entry or a value that is not an IBundleView leaves bundleView null,
				// and the interaction-bar view below is tried instead.
				var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
				if (bundleView != null)
				{
					try
					{
						var bundleContext = bundleView.Context as IDictionary<string, object>;
						if (bundleContext != null)
						{
							// The interaction is written into the bundle view's own context
							// dictionary, which is also passed to the new toolbar view, so the
							// toolbar can read it under the "Interaction" key.
							bundleContext["Interaction"] = interaction;
						}
						// The view name carries the interaction id, so each interaction gets its
						// own toolbar in the shared region. For an id of 42, the name is
						// "InteractionPreviewToolbarView42", and RemoveInteractionControl builds
						// the same name to remove it.
						object interactionView = viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionPreviewToolbarView", "InteractionPreviewToolbarView" + interaction.InteractionId, bundleContext).View;
						((IDictionary<string, object>)interaction.UserData)["InteractionView"] = interactionView;
						// Only the bundle-view path raises the view-created event; the
						// interaction-bar path below stores the view without raising it.
						OnEventInteractionViewCreated(new Torravan.Desktop.Modules.Windows.Interactions.InteractionViewEventArgs(interaction, null, interactionView, bundleView, bundleContext));
						return true;
					}
					catch (Exception ex)
					{
						// A failure here is only written to the console, and control falls through
						// to try the interaction-bar view.
						Console.WriteLine("CreateInteractionControl exception.", ex);
					}
				}
				var interactionBarContext = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
				if (interactionBarContext != null)
				{
					try
					{ // toolbarView
						// The interaction bar's context is copied into a new dictionary, so
						// entries the toolbar adds do not change the bar's own context.
						object toolbarView = viewManager.InstantiateDynamicViewInRegion(interactionBarContext, "BundleToolbarContainerRegion", "InteractionPreviewToolbarView", "InteractionPreviewToolbarView" + interaction.InteractionId, new Dictionary<string, object>(interactionBarContext.Context as IDictionary<string, object>)).View;
						((IDictionary<string, object>)interaction.UserData)["InteractionView"] = toolbarView;
						return true;
					}
					catch (Exception ex)
					{
						Console.WriteLine("AddInteraction, InteractionBarBundleView " + interactionBarContext + ", Exception", ex);
					}
				}
			}
			// Reached when the type or chain record does not match, when neither view is in the
			// context, or when every attempted instantiation threw.
			return false;
		}

		public void RemoveInteractionControl(IInteraction interaction, object context)
		{
			// Removal checks only the type, not the outbound chain record that creation requires.
			if (interaction.Type == INTERACTION_PULL_PREVIEW_MEDIA_TYPE)
			{
				var contextDictionary = context as IDictionary<string, object>;
				var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
				// The bundle view takes precedence, which mirrors the order used in
				// CreateInteractionControl.
				if (bundleView != null)
				{
					viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", "InteractionPreviewToolbarView" + interaction.InteractionId);
				}
				else
				{
					if( contextDictionary.TryGetValue( "InteractionBarInteractionView") is IView interactionBarContext )
					{
						viewManager.RemoveViewInRegion(interactionBarContext, "BundleToolbarContainerRegion", "InteractionPreviewToolbarView" + interaction.InteractionId);
					}
				}
			}
		}

		/// <summary>
		/// Pull-preview interactions have no recorded or silent-monitoring icons, so these
		/// overrides return null.
		/// </summary>
		public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
		{
			return null;
		}

		public override ImageSource GetInteractionMediaIconRecorded(IInteraction interaction, Torravan.Desktop.Modules.Windows.Interactions.InteractionMediaIconSource source)
		{
			return null;
		}

		/// <summary>
		/// Returns false only when the bundle has at least two interactions and one of them is a
		/// voice interaction with an outbound chain record. It returns true when there is no bundle
		/// id, no bundle is found, or the bundle is smaller.
		/// </summary>
		private bool Condition(IInteractionPullPreview interaction)
		{
			if (!string.IsNullOrEmpty(interaction.BundleId))
			{
				var b = interactionManager.GetBundleById(interaction.BundleId);
				if (b != null && b.Interactions != null && b.Interactions.Count >= 2)
				{
					foreach (var it in b.Interactions)
					{
						if (it is IInteractionVoice && it.HasOutboundChainRecord)
						{
							return false;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// A null key means no image is shown, for non-pull-preview interactions and when Condition
		/// fails.
		/// </summary>
		public override string GetImageDefinitionKey(IInteraction interaction)
		{
			if (interaction is IInteractionPullPreview)
			{
				if (!Condition(interaction as IInteractionPullPreview))
				{
					return null;
				}

				return "Common.Images.Interaction.Outbound.PullPreview.Image";
			}
			return null;
		}
		public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
		{
			if (interaction is IInteractionPullPreview)
			{
				if (!Condition(interaction as IInteractionPullPreview))
				{
					return null;
				}

				// The log list gets a BitmapFrame built from the "Ico" entry of the localized
				// image definition; every other source gets a BitmapImage from the "ImageUrl"
				// entry.
				if (source.Equals(InteractionMediaIconSource.LogList))
				{
					return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>(@"Common.Images.Interaction.Outbound.PullPreview.Image", "Ico"), UriKind.RelativeOrAbsolute));
				}
				else
				{
					// The UriSource must be set between BeginInit and EndInit for the BitmapImage
					// to load from it.
					var bitmapImage = new BitmapImage();
					bitmapImage.BeginInit();
					bitmapImage.UriSource = new Uri(LanguageDictionary.Current.Translate<string>(@"Common.Images.Interaction.Outbound.PullPreview.Image", "ImageUrl"), UriKind.RelativeOrAbsolute);
					bitmapImage.EndInit();
					return bitmapImage;
				}
			}
			return null;
		}
		public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
		{
			return null;
		}

		public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
		{
			if (interaction is IInteractionPullPreview)
			{
				// Repeats the Condition test inline. When it matches, the voice icon is returned
				// instead of null, so the drawing icon switches to voice rather than disappearing.
				if (!string.IsNullOrEmpty(interaction.BundleId))
				{
					var b = interactionManager.GetBundleById(interaction.BundleId);
					if (b != null && b.Interactions != null && b.Interactions.Count >= 2)
					{
						foreach (var it in b.Interactions)
						{
							if (it is IInteractionVoice && it.HasOutboundChainRecord)
							{
								return Utils.GetIcon(new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/voice.ico", UriKind.RelativeOrAbsolute));
							}
						}
					}
				}
				return Utils.GetIcon(new Uri("/Torravan.Desktop.Modules.Outbound;component/Resources/OutboundPreview.ico", UriKind.RelativeOrAbsolute));
			}
			return null;
		}

		public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
		{
			// Interactions that are not previews fall straight through to the "ready to call"
			// label.
			var interactionPreview = interaction as IInteractionPreview;
			if (interactionPreview != null)
			{
				// The checks run in priority order: reschedule, then adding a phone number, then a
				// record that cannot be called ("Ended"), then an auto-dial countdown. A callable
				// record without a countdown ends at "ready to call".
				if (interactionPreview.IsRecordRescheduled || interactionPreview.IsRecordRescheduleInProgress)
				{
					return LanguageDictionary.Current.Translate<string>("State.Interaction.Preview.CallRescheduled", "Text");
				}
				if (interactionPreview.IsAddNewPhoneNumberInProgress)
				{
					return LanguageDictionary.Current.Translate<string>("State.Interaction.Preview.AddingNewPhoneNumber", "Text");
				}
				if (!interactionPreview.IsItPossibleToCallRecord)
				{
					return LanguageDictionary.Current.Translate<string>("State.Interaction.Ended", "Text");
				}
				else
				{
					if (interactionPreview.AutoDialTimerDuration > 0)
					{
						// The seconds left, for example 75, become a TimeSpan that
						// TimeSpanConverter formats with two two-digit fields. The result is
						// inserted into the localized "calling in" text.
						return string.Format((string)LanguageDictionary.Current.Translate("Outbound.State.CallingIn", "Text", "Calling in {0}", typeof(string)),
							new TimeSpanConverter().Convert(TimeSpan.FromSeconds(interactionPreview.AutoDialTimeLeft), null,
							"{1:D2}:{2:D2}", null) as string);
					}
				}
			}
			return LanguageDictionary.Current.Translate<string>("Outbound.State.ReadyToCall", "Text");
		}

		public string BeforeCloseCommand
		{
			get
			{
				// Same command name as CloseInteractionCommand.
				return "ClosePullPreviewRecord";
			}
		}

		public void UpdateCaseViewContextBeforeCreateCaseView(object context, Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction)
		{
		}

		public IList<Torravan.Desktop.Modules.Windows.Interactions.RequestedAction> RequestActions(string capacity, Torravan.Desktop.Modules.Windows.Interactions.ActionTarget target, object context)
		{
			// This extension offers no requested actions, so an empty list is returned rather than
			// null.
			return new List<Torravan.Desktop.Modules.Windows.Interactions.RequestedAction>();
		}
		/// <summary>
		/// Sets the "Origin" case-data entry to a localized "call to" text containing the dialled
		/// number. Any exception is logged and swallowed, so case-data building continues.
		/// </summary>
		private void AddOriginInformation(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction, IList<CaseData> caseDatas)
		{
			try
			{
				log.Debug("AddOriginInformation");
				var interactionPullPreview = interaction as IInteractionPullPreview;
				if (interactionPullPreview != null)
				{
					string labelUnidentified = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");

					var labelOrigin = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");
					var collection = caseDatas as ObservableCollection<CaseData>;
					// The Origin entry is found by its key in the collection; when it is absent,
					// only the reschedule bookkeeping below is skipped.
					CaseData caseDataC = collection
						.Cast<CaseData>()
						.FirstOrDefault(caseData => caseData.Key == "Origin");
					string phoneNumber = "";
					var isScheduled = false;
					// The number comes from the preview's own outbound record if there is one;
					// otherwise it comes from the first record of the chain. A personal callback
					// mode marks the call as scheduled.
					if (((IInteractionPreview)interactionPullPreview).OutboundRecord != null)
					{
						phoneNumber = ((IInteractionPreview)interactionPullPreview).OutboundRecord.PhoneNumber;
						isScheduled = ((IInteractionPreview)interactionPullPreview).OutboundRecord.ScheduledMode == CallBackType.Personal;
					}
					else
					{
						if (interactionPullPreview.OutboundChainRecord != null && interactionPullPreview.OutboundChainRecord.Records != null && interactionPullPreview.OutboundChainRecord.Records.Count > 0)
						{
							// The Count > 0 check above ensures that MoveNext lands on a first
							// record before Current is read.
							var e = interactionPullPreview.OutboundChainRecord.Records.GetEnumerator();
							e.MoveNext();
							phoneNumber = e.Current.PhoneNumber;
							isScheduled = e.Current.ScheduledMode == CallBackType.Personal;
						}
					}

					if (caseDataC != null)
					{
						caseDataC.Visibility = Visibility.Visible;
						caseDataC.DisplayName = labelOrigin;
						string labelOutboundCallTo = "";
						if (interactionPullPreview.IsRescheduled)
						{
							if (isScheduled)
							{
								labelOutboundCallTo = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledPersonalCallTo", "Text");
							}
							else
							{
								labelOutboundCallTo = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.RescheduledCampaignCallTo", "Text");
							}
							// The flag is set before the call, so the main party is initialized
							// once per interaction even though this method runs on both create and
							// update.
							if (!string.IsNullOrEmpty(phoneNumber) && !interactionPullPreview.CaseDataOriginInitializedForScheduledCall)
							{
								log.Debug("[.outbound.reschedule.] AddOriginInformation calls InitFormattedInteractionPullPreviewMainParty !");
								interactionPullPreview.CaseDataOriginInitializedForScheduledCall = true;
								interactionPullPreview.InitFormattedInteractionPullPreviewMainParty(phoneNumber);
							}
							else
							{
								log.Debug("[.outbound.reschedule.] AddOriginInformation ALREADY DONE or no dnis found!");
							}

						}
						else
						{
							labelOutboundCallTo = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.OutboundCampaignCallTo", "Text");
						}
						// labelOutboundCallTo is a format string whose {0} receives the number. An
						// empty number shows the localized "unidentified" text instead.
						caseDataC.DataValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, labelOutboundCallTo, (string.IsNullOrEmpty(phoneNumber)) ? labelUnidentified : string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", phoneNumber));
					}
				}
			}
			catch (System.Exception ex)
			{
				log.Error("Exception in AddOriginInformation. Exception is ", ex);
			}
		}
		/// <summary>
		/// The base entries are built first, so the Origin entry they create can then be filled in.
		/// </summary>
		public override void InteractionCreateCaseDataHistoric(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction, IList<CaseData> caseDatas)
		{
			log.Debug("InteractionCreateCaseDataHistoric");
			base.InteractionCreateCaseDataHistoric(interaction, caseDatas);
			AddOriginInformation(interaction, caseDatas);
		}

		/// <summary>
		/// Update skips the base class and only re-applies the Origin text, for example after a
		/// reschedule changes the label.
		/// </summary>
		public virtual void InteractionUpdateCaseDataHistoric(Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction, IList<CaseData> caseDatas)
		{
			log.Debug("InteractionUpdateCaseDataHistoric");
			AddOriginInformation(interaction, caseDatas);
		}
		public IList<string> SupportedMedia
		{
			get
			{
				// Returns null rather than a list of media.
				return null;
			}
		}

		public string CloseInteractionCommand
		{
			get
			{
				return "ClosePullPreviewRecord";
			}
		}

		public string PossibleToCloseInteractionCommand
		{
			get
			{
				// Names the command used to ask whether the pull-preview interaction may be
				// closed.
				return "PossibleToClosePullPreview";
			}
		}
	}
}
