/*
 * Connects instant-message interactions to the desktop's interaction framework. Several members
 * first check that the interaction is of type "InteractionIM" or implements IInteractionIM, and
 * otherwise return false or null or do nothing. Views are created and removed through the view
 * manager under the interaction id, so removal must get the same kind of context (bundle view or
 * interaction bar view) that creation got. RequestActions builds menu entries whose Action and
 * Validation closures share a private copy of the caller's context; the routing helpers later turn
 * that copy into command parameters and run the command the routing manager returns. The case-data
 * methods first add four hidden rows, then fill in and reveal them from the enterprise
 * interaction's direction, profile and queues.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Action = System.Action;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView
{
	/// <summary>
	/// Helpers such as Validation, UpdateContext, ShareInformation, SetConsultationCallType,
	/// SetCoachingCallType, Agent and container are called here without being declared, so they
	/// come from InteractionControlExtension.
	/// </summary>
	internal class InteractionIMControlExtension : InteractionControlExtension, IInteractionControlExtension
	{
		#region Constants

		/// <summary>
		/// Sort position given to the IM entry in each of the three menus that RequestActions
		/// builds.
		/// </summary>
		private const int OrderActionIM = 20;

		#endregion

		#region Attributes

		private readonly IViewManager viewManager;
		/// <summary>
		/// Set once in the constructor to a child logger; used for the warnings and errors in the
		/// tooltip and case-data methods.
		/// </summary>
		private ILogger log;

		#endregion

		#region Constructors

		public InteractionIMControlExtension(IUnityContainer container, IViewManager viewManager, ILogger log)
			: base(container)
		{
			this.viewManager = viewManager;
			// The child logger is named after the runtime type, so its messages can be told apart
			// from those of other extensions.
			this.log = log.CreateChildLogger(GetType().Name);
		}

		#endregion

		#region IInteractionControlExtension Members

		/// <summary>
		/// Returns true for an IM that has no enterprise interaction yet, or for one whose
		/// enterprise interaction is not Scheduled and that is not idle. A Scheduled (preview) IM
		/// always gets false, so no control is built for it yet. An idle IM also gets false. Any
		/// other interaction type gets false.
		/// </summary>
		public bool CanCreateInteractionControlNow(IInteraction interaction)
		{
			if (interaction.Type == "InteractionIM")
			{
				if (interaction.EntrepriseInteractionCurrent != null)
				{
					if (interaction.EntrepriseInteractionCurrent.State == InteractionStateType.Scheduled)
					{
						return false;
					}
					if (!interaction.IsIdle)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		public bool CreateInteractionControl(IInteraction interaction, object context)
		{
			if (interaction.Type == "InteractionIM")
			{
				// The context is read as a string-keyed dictionary. Whether it carries a
				// "BundleView" or an "InteractionBarInteractionView" decides which of the two
				// paths below runs.
				var contextDictionary = context as IDictionary<string, object>;
				var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
				if (bundleView != null)
				{
					// Only an interaction that is not the bundle's main one asks its expander
					// group for a height of 200 on the bundle view. The main interaction keeps its
					// current size.
					if (!container.Resolve<Core.Model.Interactions.IInteractionManager>().IsMainInteraction(interaction))
					{
						var expanderGroupOpener = contextDictionary.TryGetValue("ExpanderGroupOpener") as IExpanderGroupOpener;
						if (expanderGroupOpener != null)
						{
							expanderGroupOpener.RequestHeight(bundleView as FrameworkElement, 200, false);
						}
					}

					// The bundle's context is copied so that adding "Interaction" below does not
					// change the bundle view's own dictionary. If Context is not a string-keyed
					// dictionary, the copy constructor gets null and throws ArgumentNullException.
					var extractContext = new Dictionary<string, object>(bundleView.Context as IDictionary<string, object>);
					
					//add interaction informations
					if (extractContext != null)
					{
						extractContext["Interaction"] = interaction;
					}
					
					// Both views are keyed by the interaction id in two different regions.
					// RemoveInteractionControl uses that same id to take them out again.
					string containerViewKey = interaction.InteractionId;

					var containerView = viewManager.InstantiateDynamicViewInRegion(bundleView, "BundleToolbarContainerRegion",
						"InteractionIMToolbarView", containerViewKey, extractContext).View;

					var view = viewManager.InstantiateDynamicViewInRegion(bundleView, "InteractionsBundleRegion",
						"IMView", containerViewKey, extractContext).View;

					(interaction.UserData)["InteractionView"] = view;

					// Raised only after both the toolbar view and the IM view exist, and only on
					// the bundle-view path.
					OnEventInteractionViewCreated(
						new InteractionViewEventArgs(interaction, view, containerView, bundleView, extractContext));
					return true;
				}
				else
				{
					// Interaction-bar path: only the toolbar view is created. No IM view is made,
					// nothing is stored in UserData and no event is raised.
					var interactionBarInteractionView = contextDictionary.TryGetValue("InteractionBarInteractionView")
						as IView;

					if (interactionBarInteractionView != null)
					{
						var extractContext = new Dictionary<string, object>(context as IDictionary<string, object>);

						var containerView = viewManager.InstantiateDynamicViewInRegion(interactionBarInteractionView,
							"BundleToolbarContainerRegion", "InteractionIMToolbarView", interaction.InteractionId,
							extractContext).View;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors CreateInteractionControl. With a bundle view it removes both regions' views by
		/// interaction id. With an interaction bar view it removes only the toolbar view.
		/// </summary>
		public void RemoveInteractionControl(IInteraction interaction, object context)
		{
			if (interaction.Type == "InteractionIM")
			{
				var contextDictionary = context as IDictionary<string, object>;
				var bundleView = contextDictionary.TryGetValue("BundleView") as IBundleView;
				if (bundleView != null)
				{
					viewManager.RemoveViewInRegion(bundleView, "BundleToolbarContainerRegion", interaction.InteractionId);
					viewManager.RemoveViewInRegion(bundleView, "InteractionsBundleRegion", interaction.InteractionId);
					return;
				}
				else
				{
					var interactionBarInteractionView = contextDictionary.TryGetValue("InteractionBarInteractionView")
						as IView;

					if (interactionBarInteractionView != null)
					{
						viewManager.RemoveViewInRegion(interactionBarInteractionView,
							"BundleToolbarContainerRegion", interaction.InteractionId);
					}
				}
			}
		}

		/// <summary>
		/// Creates the hover detail view in the region named by the context. The key is prefixed
		/// with the view name so it cannot clash with the views keyed by the bare interaction id.
		/// If the view or the region is missing, or if creation throws, it returns false; a thrown
		/// exception is also logged.
		/// </summary>
		public override bool CreateInteractionToolTipViewInRegion(IInteraction interaction, object context)
		{
			if (interaction.Type == "InteractionIM")
			{
				var contextDictionary = context as IDictionary<string, object>;
				try
				{
					var bundleView = contextDictionary.TryGetValue("View") as IView;
					var region = contextDictionary.TryGetValue("Region") as string;

					if (bundleView != null && !string.IsNullOrEmpty(region))
					{
						var toolTipView = viewManager.InstantiateDynamicViewInRegion(bundleView, region,
							"InteractionIMMouseOverDetailView", "InteractionIMMouseOverDetailView" + interaction.InteractionId,
							new Dictionary<string, object>(context as IDictionary<string, object>)).View;
						return true;
					}
				}
				catch (Exception exc)
				{
					log.Error("CreateInteractionToolTipViewInRegion, InteractionIM " + interaction.InteractionId + ", Exception", exc);
				}
			}

			return false;
		}

		/// <summary>
		/// A Scheduled IM gets the preview image key; every other IM state gets the plain IM media
		/// key. Returns null for anything else so another extension can answer.
		/// </summary>
		public override string GetImageDefinitionKey(IInteraction interaction)
		{
			if (interaction is Model.Interactions.IInteractionIM)
			{
				if (InteractionStateType.Scheduled.Equals(interaction.State))
				{
					return "Common.Images.Interaction.IM.Preview";
				}
				else
				{
					return "Common.Images.Media.IM";
				}
			}

			return null;
		}

		/// <summary>
		/// A Scheduled IM always gets the preview image, whatever source is asked for. Otherwise
		/// the Ico source loads the "Ico" entry of the IM image definition through BitmapFrame, and
		/// every other source loads its "ImageUrl" entry into a BitmapImage. The Uris are
		/// RelativeOrAbsolute, so translated entries may be pack or relative paths.
		/// </summary>
		public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source)
		{
			if (interaction is Model.Interactions.IInteractionIM)
			{
				if (InteractionStateType.Scheduled.Equals(interaction.State))
				{
					var bitmapImage = new BitmapImage();
					bitmapImage.BeginInit();
					bitmapImage.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Interaction.IM.Preview", "ImageUrl"), UriKind.RelativeOrAbsolute);
					bitmapImage.EndInit();

					return bitmapImage;
				}

				if (!source.Equals(InteractionMediaIconSource.Ico))
				{
					var bitmapImage = new BitmapImage();
					bitmapImage.BeginInit();
					bitmapImage.UriSource = new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.IM", "ImageUrl"), UriKind.RelativeOrAbsolute);
					bitmapImage.EndInit();

					return bitmapImage;
				}
				else
				{
					return BitmapFrame.Create(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.IM", "Ico"), UriKind.RelativeOrAbsolute));
				}
			}

			return null;
		}

		/// <summary>
		/// IM has no silent-monitoring icon, so this always returns null.
		/// </summary>
		public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction)
		{
			return null;
		}

		public override ImageSource GetInteractionSilentMonitoringMediaIconRecorded(IInteraction interaction)
		{
			return null;
		}

		/// <summary>
		/// Uses a fixed pack URI into the WPFCommon assembly rather than a translated image entry.
		/// </summary>
		public System.Drawing.Icon GetInteractionMediaDrawingIcon(IInteraction interaction)
		{
			if (interaction is Model.Interactions.IInteractionIM)
			{
				return Utils.GetIcon(new Uri("/Torravan.Desktop.WPFCommon;component/Images/Media/IM.ico", UriKind.RelativeOrAbsolute));
			}

			return null;
		}

		/// <summary>
		/// A null interaction and an IM without an enterprise interaction both show "not
		/// connected". Otherwise the state is mapped to a label key. For example, Alerting and
		/// Ringing both give Presented, and Held shows the same Connected label as Connected. Any
		/// state not listed, Scheduled included, falls to Unknown.
		/// </summary>
		public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty)
		{
			string stateKey = "";
			if (interaction == null)
			{
				return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
			}

			if (interaction.EntrepriseInteractionCurrent == null)
			{
				return LanguageDictionary.Current.Translate<string>("State.Interaction.NotConnected", "Text");
			}

			switch (interaction.State)
			{
				case InteractionStateType.Connected:
					stateKey = "State.Interaction.Connected";
					break;
				case InteractionStateType.Ringing:
				case InteractionStateType.Alerting:
					stateKey = "State.Interaction.Presented";
					break;
				case InteractionStateType.HeldPresentedNew:
				case InteractionStateType.HeldPresentedOld:
					stateKey = "State.Interaction.HeldPresented";
					break;
				case InteractionStateType.Held:
					stateKey = "State.Interaction.Connected";
					break;
				case InteractionStateType.Release:
				case InteractionStateType.Finished:
					stateKey = "State.Interaction.Ended";
					break;
				case InteractionStateType.Redirected:
					stateKey = "State.Interaction.Redirected";
					break;
				case InteractionStateType.Queued:
					stateKey = "State.Interaction.Queued";
					break;
				case InteractionStateType.NotReachable:
					stateKey = "State.Interaction.Dropped";
					break;
				case InteractionStateType.Busy:
					stateKey = "State.Interaction.Busy";
					break;
				default:
					stateKey = "State.Interaction.Unknown";
					break;
			}

			return LanguageDictionary.Current.Translate<string>(stateKey, "Text");
		}

		/// <summary>
		/// Empty, so no command runs before an IM closes.
		/// </summary>
		public string BeforeCloseCommand
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Changes the case-view context only for an interaction that was presented to this agent.
		/// The window opens minimized unless IM auto-answer is on with an auto-answer timer of 0
		/// for "im". For example, auto-answer on with timer 0 leaves it normal, while auto-answer
		/// on with timer 5 minimizes it.
		/// </summary>
		public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction)
		{
			var vOptions = VoiceOptions.CreateNewInstance(interaction.ContextualConfigManager);
			var workspaceOptions = CoreOptions.GetContextualInstance(interaction);
			var ctxt = context as IDictionary<string, object>;
			if (ctxt != null) 
			{
				if(interaction.HasBeenPresentedIn)
				{
					if(!vOptions.IMAutoAnswer || workspaceOptions.MediaTypeAutoAnswerTimer("im") > 0)
					{
						ctxt["WindowState"] = WindowState.Minimized;
						(interaction.UserData)["Minimized"] = true;
						// Creates the quick-access dictionary when it is missing. An existing
						// entry that is not a string-keyed dictionary is left as it is.
						if (!ctxt.ContainsKey(QuickAccessConst.ContextQuickAccess))
						{
							ctxt[QuickAccessConst.ContextQuickAccess] = new Dictionary<string, object>
								{
									{ "Minimized", true }
								};
						}
						else
						{
							var quickDic = ctxt[QuickAccessConst.ContextQuickAccess] as IDictionary<string, object>;
							if(quickDic != null)
							{
								quickDic["Minimized"] = true;
							}
						}
						((interaction.UserData)["Minimized"]) = true;
					}
				}
			}
		}

		/// <summary>
		/// Builds at most one IM entry for the bundle party, consultation dialer and queue party
		/// menus, and none for the contact menu. Each entry is built only when the agent has "im"
		/// capacity and the canMakeIM option is set.
		/// </summary>
		public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
		{
			var result = new List<RequestedAction>();
			// The context must be a concrete Dictionary<string, object>; otherwise the cast yields
			// null and the copy constructor throws. Every closure below captures this one copy, so
			// values written during Validation are still there when the Action runs.
			var contextDictionary = new Dictionary<string, object>(context as Dictionary<string, object>);

			switch (target)
			{
				case ActionTarget.BundlePartyMenu:
					if (container.Resolve<IAgent>().HasMediaCapacity("im") && VoiceOptions.Default.Task["InteractionWorkspace.IM.canMakeIM"])
					{
						var actionToDo = new RequestedAction { Type = "im" };
						var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
						var party = contextDictionary.TryGetValue("BundleParty") as BundleParty;
						var currentCase = contextDictionary.TryGetValue("Case") as ICase;
						bool IsRequestTeamLeadAction = false;
						// This is a team-lead case when the menu belongs to the case's main
						// bundle, the main interaction is being monitored by this agent, and the
						// clicked party is an agent. IsTeamLeadUseCase then decides.
						if (currentCase != null && currentCase.MainInteractionsBundle == bundle && currentCase.MainInteraction != null && currentCase.MainInteraction.IsMonitoredByMe && party.PartyType == InteractionPartyType.Agent)
						{
							IsRequestTeamLeadAction = IsTeamLeadUseCase(party);
						}
						// A team lead without the coach-IM option gets an empty list, so no IM
						// entry appears at all, not even a disabled one.
						if (IsRequestTeamLeadAction && !CoreOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachIM"])
						{
							return result;
						}

						if (!IsRequestTeamLeadAction)
						{
							// With a single party the entry reads as a plain new IM; with more
							// parties it reads as a consultation IM.
							if (bundle.Parties.Count == 1)
							{
								actionToDo.NameId = "Windows.IMView.MenuItemPartyMakeIM";
								actionToDo.ImageId = "Windows.IMView.MenuItemPartyMakeIM";
								actionToDo.TooltipId = "Windows.IMView.MenuItemPartyMakeIM";
							}
							else
							{
								actionToDo.NameId = "Windows.IMView.MenuItemConsultationDialerConsultationIM";
								actionToDo.ImageId = "Windows.IMView.MenuItemConsultationDialerConsultationIM";
								actionToDo.TooltipId = "Windows.IMView.MenuItemConsultationDialerConsultationIM";
							}
						}
						else
						{
							actionToDo.NameId = "Windows.IMView.MenuItemPartyCoachingIM";
							actionToDo.ImageId = "Windows.IMView.MenuItemPartyCoachingIM";
							actionToDo.TooltipId = "Windows.IMView.MenuItemPartyCoachingIM";
						}

						actionToDo.Order = OrderActionIM;
						actionToDo.PossibleTarget = new List<RoutingBasedTarget>
							{
								RoutingBasedTarget.Dn, 
								RoutingBasedTarget.ACDQueue, 
								RoutingBasedTarget.Contact,
								RoutingBasedTarget.User,
								RoutingBasedTarget.Place
							};
						actionToDo.PossibleInteractionParty = new List<InteractionPartyType>() { InteractionPartyType.Agent };
						actionToDo.IsPossible = true;
						// The entry starts enabled and is switched off by the checks below. With
						// no bundle it is always disabled.
						if (bundle != null)
						{
							// Only one live IM is allowed per bundle: any IInteractionIM in the
							// bundle that is not idle disables the entry.
							foreach (IInteraction interaction in bundle.Interactions)
							{
								if (interaction is IInteractionIM && !interaction.IsIdle)
								{
									actionToDo.IsPossible = false;
									break;
								}
							}

							if (actionToDo.IsPossible)
							{
								// Without a bundle party there is no one to send the message to,
								// so the entry is disabled.
								if (party != null)
								{
									if (party.RelatedInteractionParties.Count > 0)
									{
										var interactionPartyType = party.RelatedInteractionParties[0];
										if (!actionToDo.PossibleInteractionParty.Contains(interactionPartyType.InteractionPartyType))
										{
											actionToDo.IsPossible = false;
											break;
										}
									}
								}
								else
								{
									actionToDo.IsPossible = false;
								}
							}
						}
						else
						{
							actionToDo.IsPossible = false;
						}

						actionToDo.RoutingBaseAction = "MakeIM";
						if (!IsRequestTeamLeadAction)
						{
							// Team-lead entries run the coaching path; the others run the plain
							// path. Both read the shared context copy when the menu item is
							// clicked.
							actionToDo.Action = () => MakeRoutingBaseAction(contextDictionary);
						}
						else
						{
							actionToDo.Action = () => MakeCoachingRoutingBaseAction(contextDictionary);
						}
						result.Add(actionToDo);
					}
					break;

				// Unlike the bundle party menu, this entry also accepts Agent targets. It is
				// enabled only when the agent's place has a voice media with "im" capacity that is
				// neither out of service nor logged off.
				case ActionTarget.ConsultationDialer:
					if (container.Resolve<IAgent>().HasMediaCapacity("im") && VoiceOptions.Default.Task["InteractionWorkspace.IM.canMakeIM"])
					{
						var actionToDo = new RequestedAction { Type = "im" };
						
						actionToDo.NameId = "Windows.IMView.MenuItemConsultationDialerConsultationIM";
						actionToDo.ImageId = "Windows.IMView.MenuItemConsultationDialerConsultationIM";
						actionToDo.TooltipId = "Windows.IMView.MenuItemConsultationDialerConsultationIM";
						actionToDo.Order = OrderActionIM;
						actionToDo.PossibleTarget = new List<RoutingBasedTarget>
						{
							RoutingBasedTarget.Dn, 
							RoutingBasedTarget.ACDQueue, 
							RoutingBasedTarget.Contact,
							RoutingBasedTarget.User,
							RoutingBasedTarget.Place,
							RoutingBasedTarget.Agent
						};
						actionToDo.IsPossible = false;		
						
						foreach(IMedia media in container.Resolve<IAgent>().Place.ListOfMedia)
						{
							if("MediaVoice" == media.Type && media.IsMediaCapacity("im") && !media.IsOutOfService && !media.IsLogOff)
							{
								actionToDo.IsPossible = true;
								break;
							}
						}
						
						actionToDo.RoutingBaseAction = "MakeIM";
						
						actionToDo.Action = actionToDo.Action = actionToDo.Action = () => ExcecuteRoutingBaseAction(contextDictionary);

						// Validation fills in the media, shared information, consultation type and
						// parent bundle id first, and then copies the caller's parameters over
						// them. A caller value under the same key therefore wins. Only if the base
						// Validation passes for "MakeIM" is the context updated and true returned.
						// A non-dictionary argument gives false at once.
						actionToDo.Validation = (contextParameters) =>
						{
							var parameters = contextParameters as IDictionary<string, object>;
							if (parameters == null) { return false; }
								
							AddCommdParameterMedia(contextDictionary);

							ShareInformation(contextDictionary);

							SetConsultationCallType(contextDictionary);

							if (contextDictionary != null)
							{
								var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
								if (bundle != null)
								{
									contextDictionary["IW_ParentBundleUid"] = bundle.BundleId;

								}
							}

							foreach (var item in parameters.Keys)
							{
								contextDictionary[item] = parameters[item];
							}
							

							if (Validation(contextDictionary, "MakeIM"))
							{
								UpdateContext(contextDictionary, parameters);
								return true;
							}
							return false;
						};
						result.Add(actionToDo);
					}
					break;

				case ActionTarget.QueuePartyMenu:
					// Same media check as the dialer. Its Validation skips the shared-information,
					// consultation-type and parent-bundle steps and only adds the media before
					// overlaying the caller's parameters.
					if (container.Resolve<IAgent>().HasMediaCapacity("im") && VoiceOptions.Default.Task["InteractionWorkspace.IM.canMakeIM"])
					{
						var actionToDo = new RequestedAction { Type = "im" };
						actionToDo.NameId = "Windows.IMView.MenuItemPartyMakeIM";
						actionToDo.ImageId = "Windows.IMView.MenuItemPartyMakeIM";
						actionToDo.TooltipId = "Windows.IMView.MenuItemPartyMakeIM";
						actionToDo.Order = OrderActionIM;
						actionToDo.PossibleTarget = new List<RoutingBasedTarget>
							{
								RoutingBasedTarget.Dn, 
								RoutingBasedTarget.ACDQueue, 
								RoutingBasedTarget.Contact,
								RoutingBasedTarget.User,
								RoutingBasedTarget.Place,
								RoutingBasedTarget.Agent
							};

						actionToDo.IsPossible = false;
						foreach( IMedia media in container.Resolve<IAgent>().Place.ListOfMedia)
						{
							if( "MediaVoice" == media.Type && media.IsMediaCapacity("im") && !media.IsOutOfService && !media.IsLogOff )
							{
								actionToDo.IsPossible = true;
								break;
							}
						}
						
						actionToDo.RoutingBaseAction = "MakeIM";
						actionToDo.Action = actionToDo.Action = actionToDo.Action = () => ExcecuteRoutingBaseAction(contextDictionary);

						actionToDo.Validation = (contextParameters) =>
											   {
												   var parameters = contextParameters as IDictionary<string, object>;
												   if (parameters == null) { return false; }
												   
												   AddCommdParameterMedia(contextDictionary);

												   foreach (var item in parameters.Keys)
												   {
													   contextDictionary[item] = parameters[item];
												   }

												   if (Validation(contextDictionary, "MakeIM"))
												   {
													   UpdateContext(contextDictionary, parameters);
													   return true;
												   }
												   return false;
											   };
						result.Add(actionToDo);
					}
					break;
				// No IM entry is offered from the contact menu.
				case ActionTarget.ContactMenu:
					break;
			}

			return result;
		}

		/// <summary>
		/// Stores the first voice media on the place that has "im" capacity and is in service and
		/// logged on. If there is none, "CommandParameter" keeps whatever value it already had.
		/// </summary>
		private void AddCommdParameterMedia(IDictionary<string,object> parameters)
		{			
			foreach(IMedia media in container.Resolve<IAgent>().Place.ListOfMedia)
			{
				if("MediaVoice" == media.Type && media.IsMediaCapacity("im") && !media.IsOutOfService && !media.IsLogOff)
				{
					parameters["CommandParameter"] = media;
					break;
				}
			}
		}
		
		/// <summary>
		/// Runs when a bundle-party menu entry that is not a team-lead one is clicked. Without a
		/// bundle party it does nothing. Only the first related interaction party is used to choose
		/// the routing target and to build the command parameters.
		/// </summary>
		private void MakeRoutingBaseAction(IDictionary<string, object> contextDictionary)
		{
			var party = contextDictionary.TryGetValue("BundleParty") as BundleParty;
			var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
			string action = "MakeIM";
			// Dn is kept as the target for agent parties; the Customer and default branches below
			// replace it.
			RoutingBasedTarget target = RoutingBasedTarget.Dn;
			if (party == null)
			{
				return;
			}

			if (party.RelatedInteractionParties.Count > 0)
			{
				var interactionParty = party.RelatedInteractionParties[0];
				var tmpCfgPerson = interactionParty.AssociatedAgent;
				IDictionary<string, object> commandParams = new Dictionary<string, object>();
				foreach (var media in container.Resolve<IAgent>().Place.ListOfMedia)
				{
					if ("MediaVoice" == media.Type && media.IsMediaCapacity("im") &&
					    !media.IsOutOfService && !media.IsLogOff)
					{
						// Add rather than the indexer: the dictionary is new here, and the loop
						// stops after the first match.
						commandParams.Add("CommandParameter", media);
						break;
					}
				}
				
				commandParams["BundleParty"] = party;

				commandParams.Add("OwnerId", Agent.ConfPerson.EmployeeID);

				switch (interactionParty.InteractionPartyType)
				{
					case InteractionPartyType.Agent:
						commandParams.Add("TargetValue", tmpCfgPerson.EmployeeID);
						commandParams.Add("TargetId", tmpCfgPerson.EmployeeID);
						break;

					case InteractionPartyType.Customer:
						string destination = null;
						// For a customer the destination is the contact's phone number from the
						// "Contact.Attribute" dictionary. If that number is missing or empty, for
						// example when the attributes hold no "Contact.PhoneNumber", the party's
						// display name is used instead.
						target = RoutingBasedTarget.ContactNumber;
						var dic =
							interactionParty.RelatedInteraction.UserData.TryGetValue("Contact.Attribute") as
							IDictionary<string, string>;
						if (dic != null)
						{
							destination = dic.TryGetValue("Contact.PhoneNumber");
						}
						if (String.IsNullOrEmpty(destination))
						{
							destination = interactionParty.Name;
						}

						commandParams.Add("TargetId",
						                  interactionParty.RelatedInteraction.UserData.TryGetValue("Contact.Id") as
						                  string);
						commandParams.Add("Destination", destination);
						commandParams.Add("TargetValue", destination);
						break;
					default:
						// Parties that are neither agents nor customers are addressed as an
						// external target by their name.
						target = RoutingBasedTarget.External;
						commandParams.Add("Destination", interactionParty.Name);
						commandParams.Add("TargetValue", interactionParty.Name);
						break;
				}
				commandParams.Add("DisplayObject", party.FormattedObject);

				// ShareInformation runs before the UserData is read, so whatever it writes into
				// the context is part of the UserData used below.
				ShareInformation(contextDictionary);

				SetConsultationCallType(contextDictionary);

				// The context must hold its "UserData" as a KeyValueCollection. It is changed in
				// place and then handed to the routing manager.
				var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
				userData["IW_CaseUid"] = bundle.GetExternalCaseId();

				// With a single party this IM starts a new exchange rather than a consultation, so
				// any "IW_CallType" is removed. The bundle id is stamped, and the UserData nested
				// under "SharedInformation" is merged into the top level before that key is
				// dropped.
				if (bundle.Parties.Count == 1)
				{
					if (userData.ContainsKey("IW_CallType"))
					{
						userData.Remove("IW_CallType");
					}

					userData["IW_BundleUid"] = bundle.GetExternalBundleId();

					var sharredInformation = userData.GetAsKeyValueCollection("SharedInformation");
					if (sharredInformation != null)
					{
						var sharredUserData = sharredInformation.GetAsKeyValueCollection("UserData");
						userData.Add(sharredUserData);
						userData.Remove("SharedInformation");
					}
				}

				commandParams.Add("UserData", userData);
				commandParams.Add("AlertSection", bundle.CaseId);

				// RequestToDo may put a "RoutingBaseCommand" with its own
				// "RoutingBaseCommandParameters" into commandParams. That command runs only when
				// RequestToDo returns true and the command is an IChainOfCommand.
				if (container.Resolve<Torravan.Desktop.Modules.Core.Model.RoutingBase.IRoutingBasedManager>()
				             .RequestToDo(action, target, commandParams))
				{
					if (commandParams.ContainsKey("RoutingBaseCommand"))
					{
						var cmd = commandParams["RoutingBaseCommand"] as IChainOfCommand;
						if (cmd != null)
						{
							Dictionary<string, object> dicCommand = commandParams["RoutingBaseCommandParameters"] as Dictionary<string, object>;
							cmd.Execute(dicCommand);
						}
					}
				}
			}
		}

		/// <summary>
		/// Coaching version of MakeRoutingBaseAction with the same target selection. It differs in
		/// calling SetCoachingCallType instead of ShareInformation and SetConsultationCallType. For
		/// a single-party bundle it also stamps bundle.BundleId instead of the external bundle id.
		/// </summary>
		private void MakeCoachingRoutingBaseAction(IDictionary<string, object> contextDictionary)
		{
			var party = contextDictionary.TryGetValue("BundleParty") as BundleParty;
			var bundle = contextDictionary.TryGetValue("Bundle") as IInteractionsBundle;
			string action = "MakeIM";
			RoutingBasedTarget target = RoutingBasedTarget.Dn;
			if (party == null)
			{
				return;
			}

			if (party.RelatedInteractionParties.Count > 0)
			{
				var interactionParty = party.RelatedInteractionParties[0];
				var tmpCfgPerson = interactionParty.AssociatedAgent;
				IDictionary<string, object> commandParams = new Dictionary<string, object>();
				foreach (var media in container.Resolve<IAgent>().Place.ListOfMedia)
				{
					if ("MediaVoice" == media.Type && media.IsMediaCapacity("im") &&
					    !media.IsOutOfService && !media.IsLogOff)
					{
						commandParams.Add("CommandParameter", media);
						break;
					}
				}

				commandParams["BundleParty"] = party;

				commandParams.Add("OwnerId", Agent.ConfPerson.EmployeeID);

				switch (interactionParty.InteractionPartyType)
				{
					case InteractionPartyType.Agent:
						commandParams.Add("TargetValue", tmpCfgPerson.EmployeeID);
						commandParams.Add("TargetId", tmpCfgPerson.EmployeeID);
						break;

					case InteractionPartyType.Customer:
						string destination = null;
						target = RoutingBasedTarget.ContactNumber;
						var dic =
							interactionParty.RelatedInteraction.UserData.TryGetValue("Contact.Attribute") as
							IDictionary<string, string>;
						if (dic != null)
						{
							destination = dic.TryGetValue("Contact.PhoneNumber");
						}
						if (String.IsNullOrEmpty(destination))
						{
							destination = interactionParty.Name;
						}

						commandParams.Add("TargetId",
						                  interactionParty.RelatedInteraction.UserData.TryGetValue("Contact.Id") as
						                  string);
						commandParams.Add("Destination", destination);
						commandParams.Add("TargetValue", destination);
						break;
					default:
						target = RoutingBasedTarget.External;
						commandParams.Add("Destination", interactionParty.Name);
						commandParams.Add("TargetValue", interactionParty.Name);
						break;
				}
				commandParams.Add("DisplayObject", party.FormattedObject);

				SetCoachingCallType(contextDictionary);

				var userData = contextDictionary.TryGetValue("UserData") as KeyValueCollection;
				userData["IW_CaseUid"] = bundle.GetExternalCaseId();

				if (bundle.Parties.Count == 1)
				{
					if (userData.ContainsKey("IW_CallType"))
					{
						userData.Remove("IW_CallType");
					}

					userData["IW_BundleUid"] = bundle.BundleId;

					var sharredInformation = userData.GetAsKeyValueCollection("SharedInformation");
					if (sharredInformation != null)
					{
						var sharredUserData = sharredInformation.GetAsKeyValueCollection("UserData");
						userData.Add(sharredUserData);
						userData.Remove("SharedInformation");
					}
				}

				commandParams.Add("UserData", userData);
				commandParams.Add("AlertSection", bundle.CaseId);

				if (container.Resolve<Torravan.Desktop.Modules.Core.Model.RoutingBase.IRoutingBasedManager>()
				             .RequestToDo(action, target, commandParams))
				{
					if (commandParams.ContainsKey("RoutingBaseCommand"))
					{
						var cmd = commandParams["RoutingBaseCommand"] as IChainOfCommand;
						if (cmd != null)
						{
							Dictionary<string, object> dicCommand = commandParams["RoutingBaseCommandParameters"] as Dictionary<string, object>;
							cmd.Execute(dicCommand);
						}
					}
				}
			}
		}

	#endregion

		#region methods

		/// <summary>
		/// Adds the Origin, Consult, TransferringReason and Queue rows, all hidden, read-only and
		/// not attached data. InteractionUpdateCaseDataHistoric finds them by these keys and
		/// reveals them. Only Origin starts with a value, the "unidentified" text. A null list only
		/// logs a warning.
		/// </summary>
		public override void InteractionCreateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseData)
		{
			if (interaction.Type == "InteractionIM")
			{
				if (caseData == null)
				{
					if (log.IsWarnEnabled)
					{
						log.WarnFormat("InteractionCreateCaseDataHistoric CaseData is null, {0}", interaction);
					}

					return;
				}
				
				string originDisplayName = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");
				string originKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");

				string queueKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameQueue", "Text");
				string consultKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameConsult", "Text");
				string transferKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransfer", "Text");
				string transferringReasonKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameTransferringReason", "Text");
				
				caseData.Add(new CaseData
				             {
				             	Key = "Origin",
				             	DisplayName = originKey,
				             	IsAttachedData = false,
				             	DataValue = originDisplayName,
				             	ReadOnly = true,
				             	Visibility = Visibility.Collapsed
				             });

				caseData.Add(new CaseData
				             {
				             	Key = "Consult",
				             	DisplayName = consultKey,
				             	IsAttachedData = false,
				             	DataValue = "",
				             	ReadOnly = true,
				             	Visibility = Visibility.Collapsed
				             });

				caseData.Add(new CaseData
				             {
				             	Key = "TransferringReason",
				             	DisplayName = transferringReasonKey,
				             	IsAttachedData = false,
				             	DataValue = "",
				             	ReadOnly = true,
				             	Visibility = Visibility.Collapsed
				             });

				caseData.Add(new CaseData
				             {
				             	Key = "Queue",
				             	DisplayName = queueKey,
				             	IsAttachedData = false,
				             	DataValue = "",
				             	ReadOnly = true,
				             	Visibility = Visibility.Collapsed
				             });
			}
		}

		#endregion

		#region methods

		/// <summary>
		/// Works only when the interaction has a current enterprise interaction. The list must be
		/// an ObservableCollection&lt;CaseData&gt;, because the rows are looked up through that
		/// cast.
		/// </summary>
		public override void InteractionUpdateCaseDataHistoric(IInteraction interaction, IList<CaseData> caseDatas)
		{
			var entrepriseInteraction = interaction.EntrepriseInteractionCurrent;
			entrepriseInteraction = interaction.EntrepriseInteractionCurrent;
			if (entrepriseInteraction != null)
			{
				if (caseDatas == null)
				{
					if (log.IsWarnEnabled)
					{
						log.WarnFormat("InteractionUpdateCaseDataHistoric CaseData is null, {0}", interaction);
					}

					return;
				}
				
				// The display names are translated again on each update, so the row headers follow
				// the current language.
				string originKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameOrigin", "Text");

				string queueKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameQueue", "Text");
				string consultKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameConsult", "Text");
				string transferKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransfer", "Text");
				string transferringReasonKey = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.KeyDisplayNameTransferringReason", "Text");

				
				string originLocation = null;

				var collection = caseDatas as ObservableCollection<CaseData>;
				if (interaction.Type == "InteractionIM")
				{
					originLocation = interaction.EntrepriseLastInteractionEvent["OtherDN"] as string;
					originLocation = interaction.EntrepriseLastInteractionEvent["DNIS"] as string;
				}

				string originDisplayName = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");

				// Each row is looked up by its key. A row that is missing is skipped, and its part
				// of the update is dropped.
				CaseData caseData = collection.Cast<CaseData>().Where(caseDate => caseDate.Key == "Origin").FirstOrDefault();
				if (caseData != null)
				{
					caseData.DisplayName = originKey;
				}

				CaseData consultKeyDate = collection.Cast<CaseData>().Where(caseDate => caseDate.Key == "Consult").FirstOrDefault();
				if (consultKeyDate != null)
				{
					consultKeyDate.DisplayName = consultKey;
				}

				CaseData transferringReasonKeyData = collection.Cast<CaseData>().Where(caseDate => caseDate.Key == "TransferringReason").FirstOrDefault();
				if (transferringReasonKeyData != null)
				{
					transferringReasonKeyData.DisplayName = transferringReasonKey;
				}

                var queueKeyData = collection.Cast<CaseData>().Where(caseDate => caseDate.Key == "Queue").FirstOrDefault();
                if (queueKeyData != null)
                {
                	queueKeyData.DisplayName = queueKey;
                }

				// Internal interaction. For inbound, the text is picked in this order:
				// internal-from, then consultation-from if the IM is marked as a consultation,
				// then the preview text if it is Scheduled, each one overriding the one before.
				if (entrepriseInteraction.IdType.Internal.HasValue && entrepriseInteraction.IdType.Internal.Value)
				{
					if (entrepriseInteraction.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.Inbound)
					{
						var formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalInstantMessagingFrom", "Text");
						if (interaction.IsMarkedConsultation)
						{
							formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConsultationInstantMessagingFrom", "Text");
						}

						if( entrepriseInteraction.State == InteractionStateType.Scheduled )
                        {
                            formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalPreview", "Text");
                        }


                        // The Origin value comes from the row's Tag when it is an
                        // IFormattedDisplayLabel. Otherwise the old value is kept, but the row is
                        // still shown.
                        if (caseData != null )
						{
							var formattedObject = caseData.Tag as IFormattedDisplayLabel;
							if (formattedObject != null)
							{
								caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", (formattedObject).FormattedString));
							}
							caseData.Visibility = Visibility.Visible;

							// A Consult profile replaces the text set just above with the
							// consultation-call wording, or the preview text when the IM is
							// Scheduled.
							if (entrepriseInteraction.Profile == ProfileType.Consult)
							{
								var formatTextCall = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConsultationCallFrom", "Text");

								if (entrepriseInteraction.State == InteractionStateType.Scheduled)
								{
									formatTextCall = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalPreview", "Text");
								}
								
								if (formattedObject != null)
								{
									caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatTextCall, string.Format("{0}", (formattedObject).FormattedString));
								}
								caseData.Visibility = Visibility.Visible;
							}
						}
					}
					else if (entrepriseInteraction.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.Outbound && caseData != null)
					{
						// Outbound internal IM: if the Tag is not a formatted label, the text is
						// filled with an empty name rather than left unchanged.
						var formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalInstantMessagingTo", "Text");
						if (interaction.IsMarkedConsultation)
						{
							formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConsultationInstantMessagingTo", "Text");
						}
						string formattedObjectString = "";
						var formattedObject = caseData.Tag as IFormattedDisplayLabel;
						if (formattedObject != null)
						{
							formattedObjectString = formattedObject.FormattedString;
						}

						caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", formattedObjectString));
						caseData.Visibility = Visibility.Visible;
					}
				}
				else if (entrepriseInteraction.IdType.Internal.HasValue)
				{
					if (entrepriseInteraction.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.Inbound)
					{
						var formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalInstantMessagingFrom", "Text");

						if (entrepriseInteraction.State == InteractionStateType.Scheduled)
						{
							formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalPreview", "Text");
						}

						if (caseData != null)
						{
							caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.IsNullOrEmpty(originLocation) ? originDisplayName : string.Format(CultureInfo.InvariantCulture, "{0}", originLocation));
							caseData.Visibility = Visibility.Visible;
						}
					}
					else if (entrepriseInteraction.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.Outbound && caseData != null)
					{
						var formatText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextInternalInstantMessagingTo", "Text");
						var formattedObject = caseData.Tag as IFormattedDisplayLabel;
						if (formattedObject != null)
						{
							caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", formattedObject.FormattedString));
						}
						caseData.Visibility = Visibility.Visible;
					}
				}
				if (consultKeyDate != null)
				{
					// The Consult row is shown only for Transfer or Conference profiles and is
					// hidden for every other profile.
					if (entrepriseInteraction.Profile == ProfileType.Transfer || entrepriseInteraction.Profile == ProfileType.Conference)
					{
						var formatTextTransfer = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransferredCall", "Text");
						if (entrepriseInteraction.Profile == ProfileType.Conference)
						{
							formatTextTransfer = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextConferencedCall", "Text");
						}
						
						// A known target is preferred and switches the text to the transferred-to
						// wording, even for a conference. Otherwise the originator is used. With
						// neither, the text is filled with the "unidentified" label.
						if (entrepriseInteraction.Target != null)
						{
							formatTextTransfer = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextTransferredCallTo", "Text");

							EvalutePartyThread(consultKeyDate, formatTextTransfer, interaction, entrepriseInteraction.Target);
						}
						else if (entrepriseInteraction.Originator != null)
						{
							EvalutePartyThread(consultKeyDate, formatTextTransfer, interaction, entrepriseInteraction.Originator);
						}
						else
						{
							consultKeyDate.DataValue = string.Format(CultureInfo.InvariantCulture, formatTextTransfer, string.Format("{0}", originDisplayName));
						}

						consultKeyDate.Visibility = Visibility.Visible;
					}
					else
					{
						consultKeyDate.Visibility = Visibility.Collapsed;
					}
				}
				
				// The queues are joined with commas, for example ["A", "B"] gives "A,B". The row
				// is hidden when the list is null or the joined text is empty.
				if (queueKeyData != null)
				{
					if (entrepriseInteraction.Queue != null)
					{
						string queueValueString = "";
						foreach (var queue in entrepriseInteraction.Queue)
						{
							if (!string.IsNullOrEmpty(queueValueString))
							{
								queueValueString += ",";
							}
							queueValueString += queue;
						}

						if (!string.IsNullOrEmpty(queueValueString))
						{
							queueKeyData.DataValue = queueValueString;
							queueKeyData.Visibility = Visibility.Visible;
						}
						else
						{
							queueKeyData.Visibility = Visibility.Collapsed;
						}
					}
					else
					{
						queueKeyData.Visibility = Visibility.Collapsed;
					}
				}
			}			
		}
		
		/// <summary>
		/// Builds a new list on each call. Its only entry is "voice".
		/// </summary>
		public IList<string> SupportedMedia
		{
			get
			{	
				return new List<string>(){"voice"};
			}
		}
		
		/// <summary>
		/// Fills a case-data row with a party's name. For an identified party it first shows
		/// DisplayName and sets Tag to Name. It then runs EvaluateParty on a new thread and writes
		/// the formatted result through the application dispatcher's Invoke, so the row is changed
		/// on the UI thread. If Application.Current is null at that point, the result is dropped.
		/// Any other party is evaluated at once on the calling thread.
		/// </summary>
		private void EvalutePartyThread(CaseData caseData, string formatText, IInteraction interaction, IParty party)
		{
			if (caseData != null && interaction != null)
			{
				if (interaction.EntrepriseInteractionCurrent != null && party != null && party.IsIdentified)
				{
					caseData.Tag = party.Name;
					caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", party.DisplayName));

					ThreadStart dispatchLongThreadStart = delegate
					                                      {
					                                      	
					                                      		var formattedObject = interaction.EvaluateParty(party);
					                                      		if (Application.Current != null)
					                                      		{
					                                      			Dispatcher dispatcher = Application.Current.Dispatcher;
					                                      			dispatcher.Invoke(
					                                      				() =>
					                                      				caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", (formattedObject).FormattedString)));
					                                      		}
					                                      	
					                                      };

					var thread = new Thread(dispatchLongThreadStart);
					thread.Start();
				}
				else
				{
					caseData.DataValue = string.Format(CultureInfo.InvariantCulture, formatText, string.Format("{0}", interaction.EvaluateParty(party).FormattedString));
				}
			}
		}

		/// <summary>
		/// Command name used to close an IM interaction.
		/// </summary>
		public string CloseInteractionCommand
		{
			get
			{
				return "InteractionIMClose";
			}
		}


        /// <summary>
        /// Command name used to ask whether an IM interaction may be closed now.
        /// </summary>
        public string PossibleToCloseInteractionCommand
        {
        	get { return "InteractionIMIsPossibleToClose"; }
        }

		#endregion

	}
}
