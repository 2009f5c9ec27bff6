/*
 * Connects chat interactions to the desktop UI. It decides whether a chat gets a control, then
 * builds the chat view and its toolbar inside a bundle view or an interaction bar, and removes
 * them again by the same interaction id and regions. It also builds a tooltip view, supplies chat
 * icons and image keys, and turns interaction state into a localized label. RequestActions builds
 * the chat menu actions; each one captures a private copy of the context, which its Validation
 * fills before its Action runs. For monitored or consultation chats it rewrites the Origin and
 * MonitoringMode case data entries. The view manager, command manager, logger and the base
 * container are shared by all these methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView
{
	/// <summary>
	/// Chat interaction control extension.
	/// </summary>
	internal class InteractionChatControlExtension : InteractionControlExtension, IInteractionControlExtension
	{
		#region Members

		/// <summary>
		/// The order action chat.
		/// </summary>
		private const int OrderActionChat = 30;

		/// <summary>
		/// The view manager.
		/// </summary>
		private readonly IViewManager viewManager;

		/// <summary>
		/// The command manager.
		/// </summary>
		private readonly ICommandManager commandManager;

		/// <summary>
		/// The log.
		/// </summary>
		private ILogger log;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionChatControlExtension"/> class.
		/// </summary>
		/// <param name="container">
		/// The container.
		/// </param>
		/// <param name="viewManager">
		/// The view manager.
		/// </param>
		/// <param name="commandManager">
		/// The command manager.
		/// </param>
		/// <param name="log">
		/// The log.
		/// </param>
		public InteractionChatControlExtension(
			IUnityContainer container, IViewManager viewManager, ICommandManager commandManager, ILogger log)
			: base(container)
		{
			this.viewManager = viewManager;
			this.commandManager = commandManager;
			// The field keeps a child logger named for this class, while the debug check and
			// message just below use the logger that was passed in.
			this.log = log.CreateChildLogger("InteractionChatControlExtension");
			if (log.IsDebugEnabled)
			{
				log.Debug("InteractionChatControlExtension");
			}
		}

		#endregion

		#region Methods
		
		/// <summary>
		/// Only "InteractionChat" interactions can get a control now; any other type gives false.
		/// Internal conference invites are refused, and so are pending or idle chats.
		/// </summary>
		public bool CanCreateInteractionControlNow(IInteraction interaction)
		{
			if (interaction.Type == "InteractionChat")
			{
				// When there is no current enterprise interaction, the subtype test is skipped and
				// the answer depends only on the pending and idle flags.
				if (interaction.EntrepriseInteractionCurrent != null
					&& interaction.EntrepriseInteractionCurrent.IdType.Subtype == "InternalConferenceInvite")
				{
					return false;
				}

				// If the Interaction is in pending, inactive (wrapup, idle) state, don't display the Interaction
				return (!interaction.IsPending && !interaction.IsIdle);
			}

			return false;
		}

		/// <summary>
		/// Tries the BundleView entry of the context first, then the InteractionBarInteractionView
		/// entry. If the bundle path throws, the error is logged and the interaction bar path is
		/// still tried. Returns true as soon as one path has built its views, and false for
		/// non-chat types or when neither path succeeds.
		/// </summary>
		public bool CreateInteractionControl(IInteraction interaction, object context)
		{
			if (interaction.Type == "InteractionChat")
			{
				var contextDictionary = context as IDictionary<string, object>;

				var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
				if (bundleView != null)
				{
					try
					{
						// A chat that is not the main interaction asks the expander group opener
						// for a height of 200 on the bundle view; the main interaction leaves the
						// height as it is.
						if (!this.container.Resolve<IInteractionManager>().IsMainInteraction(interaction))
						{
							var expanderGroupOpener =
								contextDictionary.TryGetValue("ExpanderGroupOpener") as IExpanderGroupOpener;
							if (expanderGroupOpener != null)
							{
								expanderGroupOpener.RequestHeight(bundleView as FrameworkElement, 200, false);
							}
						}

						// The bundle view's context is copied, so setting "Interaction" below
						// changes only this copy and not the bundle's own dictionary.
						var viewContext =
							new Dictionary<string, object>(bundleView.Context as IDictionary<string, object>);
						if (viewContext != null)
						{
							viewContext["Interaction"] = interaction;
						}

						// Both views are named by interaction.InteractionId in their regions.
						// RemoveInteractionControl relies on that name and on these region names
						// to find them again.
						var interactionChatView = this.viewManager.InstantiateDynamicViewInRegion(
						   bundleView, "InteractionsBundleRegion", "ChatView", interaction.InteractionId, viewContext).View;
						var interactionChatViewToolbarView = this.viewManager.InstantiateDynamicViewInRegion(
							bundleView, "BundleToolbarContainerRegion", "InteractionChatToolbarView", interaction.InteractionId, viewContext).View;
						// The chat view is stored on the interaction under "InteractionView", so
						// code holding only the interaction can reach its view.
						interaction.UserData["InteractionView"] = interactionChatView;

						// The event carries the chat view, the toolbar view, the bundle view and
						// the copied context together, so listeners get the whole set from one
						// call.
						this.OnEventInteractionViewCreated(
							new InteractionViewEventArgs(
								interaction, interactionChatView, interactionChatViewToolbarView, bundleView, viewContext));

						return true;
					}
					catch (Exception e)
					{
						this.log.Error(
							"AddInteraction, ChatView " + interaction.InteractionId + ", Exception", e);
					}
				}

				// Reached when there is no bundle view or the bundle path failed. Only the toolbar
				// is built here, and it receives a copy of the whole incoming context.
				var interactionBarInteractionView =contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
				if (interactionBarInteractionView != null)
				{
					try
					{
						var interactionChatToolbarView =
							this.viewManager.InstantiateDynamicViewInRegion(
								interactionBarInteractionView,
								"BundleToolbarContainerRegion",
								"InteractionChatToolbarView",
								interaction.InteractionId,
								new Dictionary<string, object>(context as IDictionary<string, object>)).View;
						// True once the toolbar view has been created in the interaction bar.
						return true;
					}
					catch (Exception e)
					{
						this.log.Error(
							"AddInteraction, InteractionBarBundleView " + interactionBarInteractionView +
							", Exception", e);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Mirrors CreateInteractionControl. With a bundle view, it removes the toolbar and chat
		/// views by interaction id and returns, so the interaction bar is not touched. Otherwise it
		/// removes only the toolbar from the interaction bar view.
		/// </summary>
		public void RemoveInteractionControl(IInteraction interaction, object context)
		{
			if (interaction.Type == "InteractionChat")
			{
				var contextDictionary = context as IDictionary<string, object>;

				var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
				if (bundleView != null)
				{
					this.viewManager.RemoveViewInRegion(
						bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
					this.viewManager.RemoveViewInRegion(
						bundleView, "InteractionsBundleRegion", interaction.InteractionId);
					return;
				}
				
				var interactionBarInteractionView = contextDictionary.TryGetValue("InteractionBarInteractionView") as IView;
				if (interactionBarInteractionView != null)
				{
					this.viewManager.RemoveViewInRegion(
						interactionBarInteractionView, "BundleToolbarContainerRegion", interaction.InteractionId);
				}
			}
		}
		/// <summary>
		/// Needs both a "View" and a non-empty "Region" in the context, otherwise it returns false.
		/// The view name prefixes the id, so for id "abc" it is "ChatMouseOverDetailabc". That
		/// keeps it apart from the names used in the bundle regions. Exceptions are logged and give
		/// false.
		/// </summary>
		public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
		{
			if (interaction.Type == "InteractionChat")
			{
				var contextDictionary = context as IDictionary<string, object>;

				try
				{
					var view = contextDictionary.TryGetValue("View") as IView;
					var region = contextDictionary.TryGetValue("Region") as string;
					if (view != null && !string.IsNullOrEmpty(region))
					{
						var interactionChatMouseOverDetailView = this.viewManager.InstantiateDynamicViewInRegion(
							view,
							region,
							"ChatMouseOverDetailView",
							"ChatMouseOverDetail" + interaction.InteractionId,
							new Dictionary<string, object>(context as IDictionary<string, object>)).View;
						return true;
					}
				}
				catch (Exception e)
				{
					this.log.Error(
						"CreateInteractionToolTipViewInRegion, InteractionChat " + interaction.InteractionId + ", Exception", e);
				}
			}

			return false;
		}
		/// <summary>
		/// Chat supplies no recorded silent monitoring icon.
		/// </summary>
		public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
		{
			return null;
		}
		/// <summary>
		/// Uses an interface check rather than the Type string test used above; any interaction
		/// that is not a chat gets null.
		/// </summary>
		public override string GetImageDefinitionKey(IInteraction interaction)
		{
			if (interaction is IInteractionChat)
			{
				return "Common.Images.Media.Chat";
			}
			
			return null;
		}
		#endregion

		/// <summary>
		/// The get interaction media icon.
		/// </summary>
		/// <param name="interaction">
		/// The interaction.
		/// </param>
		/// <param name="source"> the source</param>
		/// <returns>
		/// The <see cref="ImageSource"/>.
		/// </returns>
		public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
		{
			// Both branches read the same "Common.Images.Media.Chat" entry. The Archive source
			// uses its "Ico" value through BitmapFrame, and every other source uses its "ImageUrl"
			// value through BitmapImage.
			if (interaction is IInteractionChat)
			{
				if (source.Equals(InteractionMediaIconSource.Archive))
				{
					return BitmapFrame.Create(
						new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Chat", "Ico"), UriKind.RelativeOrAbsolute));
				}

				var imageChat = new BitmapImage();
				// WPF BitmapImage requires UriSource to be set between BeginInit and EndInit; the
				// image is set up from the URI when EndInit is called.
				imageChat.BeginInit();
				imageChat.UriSource = new Uri(
					LanguageDictionary.Current.Translate<string>("Common.Images.Media.Chat", "ImageUrl"), UriKind.RelativeOrAbsolute);
				imageChat.EndInit();
				return imageChat;
			}

			return null;
		}

		/// <summary>
		/// The get interaction media responce icon.
		/// </summary>
		/// <param name="interaction">
		/// The interaction.
		/// </param>
		/// <returns>
		/// The <see cref="ImageSource"/>.
		/// </returns>
		public override ImageSource GetInteractionMediaResponceIcon(IInteraction interaction)
		{
			// The response icon is a fixed pack URI into the WPFCommon assembly resources, built
			// with the same BeginInit/EndInit sequence.
			if (interaction is IInteractionChat)
			{
				var imageChat = new BitmapImage();
				imageChat.BeginInit();
				imageChat.UriSource = new Uri(
					"/Torravan.Desktop.WPFCommon;component/Images/Media/chatResponce.png", UriKind.RelativeOrAbsolute);
				imageChat.EndInit();
				return imageChat;
			}

			return null;
		}

		/// <summary>
		/// The get interaction image responce definition key.
		/// </summary>
		/// <param name="interaction">
		/// The interaction.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		public override string GetImageResponceDefinitionKey(IInteraction interaction)
		{
			if (interaction is IInteractionChat)
			{
				// Key of the response image definition, returned only for chat interactions.
				return "Common.Images.Interaction.Chat.Responce";
			}

			return null;
		}

		/// <summary>
		/// Gets the interaction silent monitoring media icon.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns></returns>
		public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
		{
			// Unlike the other icon getters, this one does no type check and builds the same
			// silent monitoring icon for any argument.
			var imageChat = new BitmapImage();
			imageChat.BeginInit();
			imageChat.UriSource = new Uri(
				"/Torravan.Desktop.WPFCommon;component/Images/Media/silentmonitoringchat.png", UriKind.RelativeOrAbsolute);
			imageChat.EndInit();
			return imageChat;
		}

		/// <summary>
		/// Gets the interaction silent monitoring media icon definition key.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns></returns>
		public override string GetInteractionSilentMonitoringMediaIconDefinitionKey(IInteraction interaction)
		{
			// Constant key, whatever the interaction is.
			return "Common.Images.Media.Chat.SilentMonitoring";
		}

		/// <summary>
		/// Get interaction media drawing icon (used in notify icon)
		/// </summary>
		/// <param name="interaction">
		/// The interaction.
		/// </param>
		/// <returns>
		/// The <see cref="Icon"/>.
		/// </returns>
		public Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
		{
			// Returns a System.Drawing Icon rather than a WPF ImageSource, loaded from the chat
			// .ico resource through Utils.GetIcon.
			if (interaction is IInteractionChat)
			{
				return Utils.GetIcon(
					new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/chat.ico", UriKind.RelativeOrAbsolute));
			}

			return null;
		}

		/// <summary>
		/// The get interaction state label.
		/// </summary>
		/// <param name="interaction">
		/// The interaction.
		/// </param>
		/// <param name="bundleParty">
		/// The bundle party.
		/// </param>
		/// <returns>
		/// The <see cref="string"/>.
		/// </returns>
		public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
		{
			// A null interaction, an interaction that is not a chat, or one without a current
			// enterprise interaction reads as NotConnected. Otherwise the state is mapped to a
			// resource key and translated through its "Text" entry.
			var text = string.Empty;

			if (interaction == null || !(interaction is IInteractionChat))
			{
				return LanguageDictionary.Current.Translate<string>(
					"State.Interaction.NotConnected",
					"Text");
			}

			if (interaction.EntrepriseInteractionCurrent == null)
			{
				return LanguageDictionary.Current.Translate<string>(
					"State.Interaction.NotConnected",
					"Text");
			}

			IInteractionChat chatIxn = interaction as IInteractionChat;

			switch (interaction.State)
			{
				// Accepted is refined by the chat flags, with disconnection checked first. For
				// example, Accepted with IsDisconnected and IsTransferring both true gives
				// Disconnected, not Transferring.
				case InteractionStateType.Accepted:

					if (!chatIxn.IsDisconnected)
					{
						if (chatIxn.IsTransferring)
						{
							text = "State.Interaction.Transferring";
						}
						else
						{
							text = "State.Interaction.Connected";
						}
					}
					else
					{
						text = "State.Interaction.Disconnected";
					}

					break;
				case InteractionStateType.Alerting:
				case InteractionStateType.Offered:
					text = "State.Interaction.Presented";
					break;
				case InteractionStateType.EstablishingOnHold:
				case InteractionStateType.InitiatingOnHold:
					text = "State.Interaction.HeldPresented";
					break;
				// StartingIVR shares the Connected label with an accepted, live chat.
				case InteractionStateType.StartingIVR:
					text = "State.Interaction.Connected";
					break;
				case InteractionStateType.Completing:
				case InteractionStateType.Completed:
					text = "State.Interaction.Ended";
					break;
				case InteractionStateType.TransferingConferencing:
					text = "State.Interaction.Redirected";
					break;
				case InteractionStateType.Queued:
					text = "State.Interaction.Queued";
					break;
				case InteractionStateType.Dropped:
					text = "State.Interaction.Dropped";
					break;
				case InteractionStateType.Busy:
					text = "State.Interaction.Busy";
					break;
				// Any state not listed above gets the Unknown label.
				default:
					text = "State.Interaction.Unknown";
					break;
			}

			return LanguageDictionary.Current.Translate<string>(text, "Text");
		}

		#region Implementation of IInteractionControlExtension

		/// <summary>
		/// Gets the before close command.
		/// </summary>
		/// <value>
		/// The before close command.
		/// </value>
		public string BeforeCloseCommand
		{
			// Same chain name as CloseInteractionCommand.
			get { return "InteractionChatWorkflow"; }
		}

		/// <summary>
		/// Chat leaves the case view context unchanged.
		/// </summary>
		public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
		{
		}

		/// <summary>
		/// Requests the actions.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		/// <param name="target">The target.</param>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
		{
			// Builds at most one action, chosen by the target; any target not handled below
			// returns an empty list.
			var requestedActions = new List<RequestedAction>();
			// The context is cast to the concrete Dictionary type and copied. The lambdas below
			// capture this copy, so writes made during Validation do not reach the caller's
			// dictionary.
			var contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);

			switch (target)
			{
				case ActionTarget.BundleChatChildInteractionEntry:
					{
						// The release action is possible only when the context holds an IChatParty
						// that may be released from the conference.
						var interactionParty = contextDictionary.TryGetValue("InteractionParty") as IChatParty;

						var action = new RequestedAction
						{
							Type = "chat",
							NameId = "Windows.ChatView.MenuItemPartyDeleteFromConference",
							ImageId = "Windows.ChatView.MenuItemPartyDeleteFromConference",
							TooltipId = "Windows.ChatView.MenuItemPartyDeleteFromConference",
							Order = OrderActionChat,
							IsPossible = interactionParty != null && interactionParty.IsItPossibleToReleasePartyFromConference,
							Action = () =>
								{
									// The command chain is looked up when the menu item runs, not
									// when the action is built. It runs asynchronously with the
									// party as its CommandParameter.
									var command1 = this.commandManager.GetChainOfCommandByName(
										"InteractionChatReleasePartyFromConference");
									Utils.ExecuteAsynchronousCommand(
										command1,
										new Dictionary<string, object>
										{
											{ "CommandParameter", interactionParty }
										});
								}
						};
						requestedActions.Add(action);
						break;
					}
				case ActionTarget.Bundle:
					{
						// Takes the first chat in the bundle. If the bundle is missing or holds no
						// chat, interactionChat stays null and the action is marked not possible.
						var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

						IInteractionChat interactionChat = null;
						if (bundle != null)
						{
							foreach (var interaction in bundle.Interactions)
							{
								interactionChat = interaction as IInteractionChat;
								if (interactionChat != null)
								{
									break;
								}
							}
						}

						// Transfer is possible when a one-step transfer is allowed or an active
						// consultation can be completed as a transfer.
						var action = new RequestedAction
						{
							Type = "chat",
							NameId = "Windows.ChatView.MenuItemOneStepTransferDialer",
							ImageId = "Windows.ChatView.MenuItemOneStepTransferDialer",
							TooltipId = "Windows.ChatView.MenuItemOneStepTransferDialer",
							Order = OrderActionChat,
							PossibleTarget = new[]
								{
								   RoutingBasedTarget.Agent,
								   RoutingBasedTarget.InteractionQueue,
								   RoutingBasedTarget.RoutingPoint,
								   RoutingBasedTarget.Team
								},
							IsPossible = interactionChat != null && (interactionChat.IsItPossibleToOneStepTransfer || interactionChat.IsItPossibleToCompleteTransferActiveConsultation),
							RoutingBaseAction = "OneStepTransfer", 
							Action = () => this.ExcecuteRoutingBaseAction(contextDictionary), 
							Validation = contextParameters =>
								{
									// Parameters that are not a dictionary fail validation.
									// Otherwise the chosen target's parameters overwrite matching
									// keys in the captured context, and the base adds the command
									// parameter interaction and validates for "OneStepTransfer".
									// The caller's parameters are updated only on success, so
									// Action later runs with the merged context.
									var parametes = contextParameters as IDictionary<string, object>;

									if (parametes == null)
									{
										return false;
									}

									foreach (var key in parametes.Keys)
									{
										contextDictionary[key] = parametes[key];
									}

									AddCommandParameterInteraction(contextDictionary);

									var isValid = Validation(contextDictionary, "OneStepTransfer");

									if (isValid)
									{
										UpdateContext(contextDictionary, parametes);
										return true;
									}

									return false;
								}
						};
						requestedActions.Add(action);
						break;
					}

				case ActionTarget.BundleConference:
					{
						// Same bundle lookup as the transfer case: the first chat found, or null.
						var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

						IInteractionChat interactionChat = null;
						if (bundle != null)
						{
							foreach (var interaction in bundle.Interactions)
							{
								interactionChat = interaction as IInteractionChat;
								if (interactionChat != null)
								{
									break;
								}
							}
						}

						// Conference is possible when a one-step conference is allowed or an
						// active consultation can be completed as a conference.
						var action = new RequestedAction
						{
							Type = "chat",
							NameId = "Windows.ChatView.MenuItemOneStepConferenceDialer",
							ImageId = "Windows.ChatView.MenuItemOneStepConferenceDialer",
							TooltipId = "Windows.ChatView.MenuItemOneStepConferenceDialer",
							Order = OrderActionChat,
							PossibleTarget = new[]
								{
								   RoutingBasedTarget.Agent,
								   RoutingBasedTarget.InteractionQueue,
								   RoutingBasedTarget.RoutingPoint,
								   RoutingBasedTarget.Team
								},
							IsPossible = interactionChat != null && (interactionChat.IsItPossibleToOneStepConference || interactionChat.IsItPossibleToCompleteConferenceActiveConsultation),
							RoutingBaseAction = "OneStepConference",
							Action = () => this.ExcecuteRoutingBaseAction(contextDictionary),
							Validation = contextParameters =>
								{
									// Same merge-then-validate sequence as the transfer case, but
									// checked against "OneStepConference".
									var parametes = contextParameters as IDictionary<string, object>;

									if (parametes == null)
									{
										return false;
									}

									foreach (var key in parametes.Keys)
									{
										contextDictionary[key] = parametes[key];
									}

									AddCommandParameterInteraction(contextDictionary);

									var isValid = Validation(contextDictionary, "OneStepConference");

									if (isValid)
									{
										UpdateContext(contextDictionary, parametes);
										return true;
									}

									return false;
								}
						};
						requestedActions.Add(action);
						break;
					}
				case ActionTarget.Interaction:
					{
						// Unlike the two cases above, the chat found is also stored under
						// "Interaction" in the captured context, so the later Validation and
						// Action calls carry it.
						var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;

						IInteractionChat interactionChat = null;
						if (bundle != null)
						{
							foreach (var interaction in bundle.Interactions)
							{
								interactionChat = interaction as IInteractionChat;
								if (interactionChat != null)
								{
									contextDictionary["Interaction"] = interactionChat;
									break;
								}
							}
						}

						// Consultation is possible when the chat allows either starting a
						// conference or starting a transfer.
						var action = new RequestedAction
						{
							Type = "chat",
							NameId = "Windows.ChatView.MenuItemInitiateConsultationDialer",
							ImageId = "Windows.ChatView.MenuItemInitiateConsultationDialer",
							TooltipId = "Windows.ChatView.MenuItemInitiateConsultationDialer",
							Order = OrderActionChat,
							PossibleTarget = new[]
								{
								   RoutingBasedTarget.Agent,
								   RoutingBasedTarget.InteractionQueue,
								   RoutingBasedTarget.RoutingPoint,
								   RoutingBasedTarget.Team
								},
							
							IsPossible = interactionChat != null && (interactionChat.IsItPossibleToInitConference || interactionChat.IsItPossibleToInitTransfer),
							RoutingBaseAction = "InitConsultation",
							Action = () => this.ExcecuteRoutingBaseAction(contextDictionary),
							Validation = contextParameters =>
								{
									// Same merge-then-validate sequence, checked against
									// "InitConsultation".
									var parametes = contextParameters as IDictionary<string, object>;

									if (parametes == null)
									{
										return false;
									}

									foreach (var key in parametes.Keys)
									{
										contextDictionary[key] = parametes[key];
									}

									AddCommandParameterInteraction(contextDictionary);

									var isValid = Validation(contextDictionary, "InitConsultation");

									if (isValid)
									{
										UpdateContext(contextDictionary, parametes);
										return true;
									}

									return false;
								}
						};
						requestedActions.Add(action);
						break;
					}
			}

			return requestedActions;
		}

		public override void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData)
		{
			// Chat adds nothing here and defers entirely to the base.
			base.InteractionCreateCaseDataHistoric(interaction, caseData);
		}
		
		/// <summary>
		/// Interactions the update case data historic.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <param name="caseDatas">The case datas.</param>
		public override void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
		{
			var entrepriseInteraction = interaction.EntrepriseInteractionCurrent;
			var chat = interaction as IInteractionChat;
			// A non-chat interaction is only logged, and the case data is left as it was.
			if (chat == null)
			{
				this.log.Warn("Could not update case data - interaction is not a IInteractionChat.");
				return;
			}

			// Three paths: a chat monitored by this user rewrites Origin and MonitoringMode; a
			// consultation chat rewrites Origin; any other chat uses the base behaviour.
			if (chat.IsMonitoredByMe)
			{
				// The LINQ queries below expect caseDatas to be an ObservableCollection.
				var caseDataObservableCollection = caseDatas as ObservableCollection<CaseData>;
				var originCaseData =
					from caseData in caseDataObservableCollection.Cast<CaseData>()
					where caseData.Key == "Origin"
					select caseData;

				// Only the first "Origin" entry is changed.
				var caseDataOrigin = originCaseData.FirstOrDefault();

				if (caseDataOrigin != null)
				{
					var customerDNAddress = string.Empty;
					var agentDNAddress = string.Empty;
					
					// With at least two parties, the first and second parties' formatted strings
					// fill the two slots, and a missing one shows the translated "Unidentified"
					// text. For example, parties "5551" and "7001" in coaching mode give the
					// CoachingChat format filled with 5551 and 7001.
					if (chat.InteractionParties != null && chat.InteractionParties.Count > 1)
					{
						if (chat.InteractionParties[0].FormattedObject != null)
						{
							customerDNAddress = chat.InteractionParties[0].FormattedObject.FormattedString;
						}

						if (chat.InteractionParties.Count > 1 && chat.InteractionParties[1].FormattedObject != null)
						{
							agentDNAddress = chat.InteractionParties[1].FormattedObject.FormattedString;
						}

						var monitoredDnUnidentified =
							LanguageDictionary.Current.Translate<string>(
								"Windows.CaseDataView.TextUnidentified",
								"Text");
						var labelText ="Windows.CaseDataView.MonitoringChat";
						// Coaching gets its own label; every other monitoring mode uses the
						// MonitoringChat text.
						if (chat.MonitoringMode == SupervisorMode.Coaching)
						{
							labelText = "Windows.CaseDataView.CoachingChat";
						}

						// The translated text is the format string here, with the first party's
						// address in slot {0} and the second party's in slot {1}.
						caseDataOrigin.DataValue = string.Format(
							CultureInfo.InvariantCulture, 
							LanguageDictionary.Current.Translate<string>(
								labelText,
								"Text"),
							(string.IsNullOrEmpty(customerDNAddress) ? monitoredDnUnidentified : string.Format(CultureInfo.InvariantCulture, "{0}", customerDNAddress)),
							(string.IsNullOrEmpty(agentDNAddress) ? monitoredDnUnidentified : string.Format(CultureInfo.InvariantCulture, "{0}", agentDNAddress)));
					}
					else
					{
						// With fewer than two parties, or no party list, a fixed NoParties text is
						// used, chosen by whether the mode is coaching.
						if (chat.MonitoringMode == SupervisorMode.Coaching)
						{
							caseDataOrigin.DataValue = string.Format(
							CultureInfo.InvariantCulture,
							LanguageDictionary.Current.Translate<string>(
								"Windows.CaseDataView.CoachingChatNoParties",
								"Text"));
						}
						else
						{

							caseDataOrigin.DataValue = string.Format(
							CultureInfo.InvariantCulture,
							LanguageDictionary.Current.Translate<string>(
								"Windows.CaseDataView.MonitoringChatNoParties",
								"Text"));
						}
					}

					// The Origin entry is shown once it has been filled.
					caseDataOrigin.Visibility = Visibility.Visible;

				}

				var monitoringModeCaseData =
					from caseData in caseDataObservableCollection.Cast<CaseData>()
					where caseData.Key == "MonitoringMode"
					select caseData;

				// Only the first "MonitoringMode" entry is changed.
				var caseDataMonitoringMode = monitoringModeCaseData.FirstOrDefault();

				if (caseDataMonitoringMode != null)
				{
					var monitoringModeUnidentified =
						LanguageDictionary.Current.Translate<string>(
							"Windows.CaseDataView.TextUnidentified",
							"Text");

					// Each listed mode replaces the default with its own translated label; any
					// other mode keeps the "Unidentified" text.
					switch (chat.MonitoringMode)
					{
						case SupervisorMode.NotMonitored:
							monitoringModeUnidentified =
						LanguageDictionary.Current.Translate<string>(
							"Windows.CaseDataView.MonitoringModeNotMonitored",
							"Text");
							break;
						case SupervisorMode.SilentMonitoring:
							monitoringModeUnidentified =
						LanguageDictionary.Current.Translate<string>(
							"Windows.CaseDataView.MonitoringModeSilentMonitoring",
							"Text");
							break;
						case SupervisorMode.Coaching:
							monitoringModeUnidentified =
						LanguageDictionary.Current.Translate<string>(
							"Windows.CaseDataView.MonitoringModeCoaching",
							"Text");
							break;
						case SupervisorMode.BargeIn:
							monitoringModeUnidentified =
						LanguageDictionary.Current.Translate<string>(
							"Windows.CaseDataView.MonitoringModeBargeIn",
							"Text");
							break;

					}

					caseDataMonitoringMode.DataValue = monitoringModeUnidentified;

					caseDataMonitoringMode.Visibility = Visibility.Visible;
				}
			}

			else if (chat.MyVisibility == Torravan.Enterprise.Model.ComponentModel.Visibility.Consultation)
			{
				// The media display name comes from the media controller for the chat's media
				// type.
				var mediaName = this.container.Resolve<IMediaController>().GetMediaDisplayName(chat.MediaType);

				var caseDataOriginDisplayName =
					LanguageDictionary.Current.Translate<string>(
						"Windows.CaseDataView.KeyDisplayNameOrigin", "Text");

				var caseDataCollection = caseDatas as ObservableCollection<CaseData>;
				var consultationCaseData =
					from caseData in caseDataCollection.Cast<CaseData>()
					where caseData.Key == "Origin"
					select caseData;

				var originCaseData = consultationCaseData.FirstOrDefault();
				// The Origin entry is shown, relabelled with the translated Origin display name,
				// and its value is the translated consultation text with the media display name in
				// slot {0}.
				if (originCaseData != null)
				{
					originCaseData.Visibility = Visibility.Visible;
					originCaseData.DisplayName = caseDataOriginDisplayName;
					var textConsultationAddress = LanguageDictionary.Current.Translate<string>(
							"Windows.CaseDataView.TextConsultation", "Text");
					originCaseData.DataValue = string.Format(
						CultureInfo.InvariantCulture, textConsultationAddress, string.Format("{0}", mediaName));
				}
			}
			else
			{
				// A chat that is neither monitored by this user nor a consultation gets the base
				// case data handling.
				base.InteractionUpdateCaseDataHistoric(interaction, caseDatas);
			}
		}
		
		/// <summary>
		/// Gets the supported media.
		/// </summary>
		/// <value>
		/// The supported media.
		/// </value>
		public IList<string> SupportedMedia
		{
			// A new list is built on every call, so a caller may change it without affecting any
			// other caller.
			get { return new List<string>(new[] { "chat" }); }
		}

		/// <summary>
		/// Gets the close interaction command.
		/// </summary>
		/// <value>
		/// The close interaction command.
		/// </value>
		public string CloseInteractionCommand
		{
			// Same chain name as BeforeCloseCommand.
			get { return "InteractionChatWorkflow"; }
		}

		/// <summary>
		/// Gets the possible to close interaction command.
		/// </summary>
		/// <value>
		/// The possible to close interaction command.
		/// </value>
		public string PossibleToCloseInteractionCommand
		{
			// Name of the command chain that decides whether the chat may be closed.
			get { return "InteractionChatIsPossibleToClose"; }
		}

		#endregion
	}
}
