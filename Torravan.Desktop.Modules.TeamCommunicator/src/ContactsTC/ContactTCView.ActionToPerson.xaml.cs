/*
 * Turns a chosen contact (ObjectTC) into one concrete action: a call, an IM, an outbound e-mail, a
 * transfer or conference, a favorite change, or a media request sent through the current
 * interaction. The public entry points build a StructActionContact with GetDefaultAction, from
 * personNoFound or a given person, and hand it to the private ActionToPerson. That method resolves
 * the raw phone and e-mail target from the contact's concrete type. It then takes the routing path
 * when the action is a MediaInfo and GetInteraction returns null, and the interaction path
 * otherwise. The favorite edits instantiate a "ContainerView" shell, load it through
 * GenericViewEvent, show it modally and then remove it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Desktop.Modules.TeamCommunicator.Common;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.Commons.Logging;
using System.Windows.Documents;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Composite.Wpf.Events;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
	/// <summary>
	/// Interaction logic for ContactTCView.xaml
	/// </summary>
	public partial class ContactTCView : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// To select the Media according the default media and the action contact .
		/// </summary>
		/// <returns>TRUE = media possible, FALSE = media not possible.</returns>
		///
		private bool ProcessActionToDefaultMedia(ObjectTC person)
		{
			// A null person returns false with no action. Any non-null person returns true
			// whatever ActionToPerson then does, so true means only that an action was attempted.
			if (person != null)
			{
				// The MainDialer context passes a null consultation. Every other context is forced
				// to InteractionDialer and passes ActiveConsultation, so consultation state only
				// affects non-main dialers.
				if (ContextContactTC == eContextContactTC.MainDialer)
				{
					ActionToPerson(new StructActionContact(GetDefaultAction(person, person.DefaultMedia,
							 eContextContactTC.MainDialer, person.Favorite, InteractionCurrent, null, TCActionTarget), person));
				}
				else
				{
					ActionToPerson(new StructActionContact(GetDefaultAction(person, person.DefaultMedia,
							eContextContactTC.InteractionDialer, person.Favorite, InteractionCurrent, ActiveConsultation, TCActionTarget), person));
				}
				return true;
			}
			return false;
		}

		/// <summary>
		///  methode pour forcer l'action au Default media.
		/// </summary>

		public void ProcessActionbyDefault()
		{
			// The boolean result is discarded, so a null personNoFound makes this call silently do
			// nothing.
			ProcessActionToDefaultMedia(personNoFound);
		}

		public void ActionToPerson()
		{
			// Unlike ProcessActionbyDefault there is no null check here. It reads
			// personNoFound.DefaultMedia directly, passes the current ContextContactTC unchanged
			// and never passes ActiveConsultation.
			ActionToPerson(new StructActionContact(GetDefaultAction(personNoFound, personNoFound.DefaultMedia,
				ContextContactTC, personNoFound.Favorite, InteractionCurrent, null, TCActionTarget), personNoFound));
		}

		private void ActionToPerson(StructActionContact structActionContact)
		{
			if (structActionContact == null)
			{
				return;
			}

			string target = "";
			string email = "";

			// The casts are tried in the order Contact, Agent, CustomContact, and the first that
			// succeeds supplies the phone number and e-mail. If none match, target and email stay
			// empty strings.
			Contact contact = structActionContact.objectTC as Contact;
			ITeamCommunicatorViewModel contactViewModel = GetModel();
			Agent agent = structActionContact.objectTC as Agent;
			CustomContact agentCustom = structActionContact.objectTC as CustomContact;
			if (contact != null)
			{
				target = contact.PhoneNumber;
				email = contact.EmailAddress;
			}
			else if (agent != null)
			{
				target = agent.PhoneNumber;
				email = agent.EmailAddress;
			}
			else if (agentCustom != null)
			{
				target = agentCustom.PhoneNumber;
				email = agentCustom.EmailAddress;
			}

			// Only an object whose runtime type is exactly named "ObjectTC", not a subclass, uses
			// DisplayName as the target. That replaces any phone number picked above.
			Type typeObject = structActionContact.objectTC.GetType();
			if (typeObject.Name == "ObjectTC")
			{
				target = structActionContact.objectTC.DisplayName;
			}

			// displayedTarget is the text shown to the agent in alerts. It prefers the formatted display
			// string, while target stays the raw address used for routing.
			string displayedTarget = target;
			if (structActionContact.objectTC.DisplayObject != null)
			{
				displayedTarget = structActionContact.objectTC.DisplayObject.FormattedString;
			}


			// A MediaInfo action combined with an open interaction falls into the else branch.
			// There action stays None, so it ends up in the media-request loop instead of routing.
			MediaInfo mediaInfo = structActionContact.action as MediaInfo;
			TeamCommunicatorAction action = TeamCommunicatorAction.None;

			if (mediaInfo != null && GetInteraction() == null)
			{
				IMedia media = null;
				// Each known media type needs the agent's first media of that kind, and a missing
				// one raises an alert and stops. A media type not listed leaves action None and
				// media null and still reaches DoRoutingBaseAction.
				switch (mediaInfo.MediaType)
				{
					case eMedia.IM:
						action = TeamCommunicatorAction.MakeIM;
						if (contactViewModel != null && contactViewModel.Agent != null)
						{
							media = contactViewModel.Agent.FirstMediaIM;
						}
						if (media == null)
						{
							if (log != null)
							{
								// The IM alert is tagged with the current interaction's CaseId
								// when there is one, otherwise with the ContactTCView section
								// name.
								string caseId = TeamCommunicatorAlertSection.ContactTCView;
								if (contactViewModel != null && contactViewModel.Interaction != null)
								{
									caseId = contactViewModel.Interaction.CaseId;
								}
								eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(caseId)
								{
									Id = "RoutingBased.ActionFailed.AgentStatPlace.MakeIM",
									Target = "Text",
									Parameters = new object[] { displayedTarget }
								});
								if (log != null)
								{
									log.Error("Make IM impossible, not found Media IM");
								}
							}
							return;
						}
						break;

					case eMedia.Voice:
						action = TeamCommunicatorAction.MakeCall;
						if (contactViewModel != null && contactViewModel.Agent != null)
						{
							media = contactViewModel.Agent.FirstMediaVoice;
						}
						if (media == null)
						{
							if (log != null)
							{
								// Unlike the IM case, the voice alert is always tagged with the
								// section name, never a case id.
								eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(TeamCommunicatorAlertSection.ContactTCView)
								{
									Id = "RoutingBased.ActionFailed.AgentStatPlace.MakeCall",
									Target = "Text",
									Parameters = new object[] { displayedTarget }
								});
								if (log != null)
								{
									log.Error("Make Call impossible, not found Media Voice");
								}
							}
							return;
						}
						break;

					case eMedia.Email:
						action = TeamCommunicatorAction.CreateNewOutboundEmail;
						if (contactViewModel != null && contactViewModel.Agent != null)
						{
							media = contactViewModel.Agent.FirstMediaEmail;
						}

						// E-mail routes to the address rather than the phone number. displayedTarget still
						// holds the display text, so the alert names the contact as seen.
						target = email;

						if (media == null)
						{
							if (log != null)
							{
								eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(TeamCommunicatorAlertSection.ContactTCView)
								{
									Id = "RoutingBased.ActionFailed.AgentStatPlace.CreateNewOutboundEmail",
									Target = "Text",
									Parameters = new object[] { displayedTarget }
								});
								if (log != null)
								{
									log.Error("Using email impossible, not found Media Email");
								}
							}
							return;
						}
						break;
				}

				// Success clears the search filter. Failure just falls out of the method with no
				// alert of its own.
				if (DoRoutingBaseAction(target, action, structActionContact.objectTC, media))
				{
					ClearSearchFilter();
					return;
				}
			}
			else
			{
				// The interaction may be null here when the action is a TeamCommunicatorAction
				// rather than a MediaInfo.
				IInteraction interaction = GetInteraction();

				// Any other action object leaves action as None, which selects the media-request
				// case below.
				if (structActionContact.action is TeamCommunicatorAction)
				{
					action = (TeamCommunicatorAction)structActionContact.action;
				}

				LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

				switch (action)
				{
					case TeamCommunicatorAction.MakeIM:
					case TeamCommunicatorAction.InitTransfer:
					case TeamCommunicatorAction.SingleStepTransfer:
					case TeamCommunicatorAction.InitConference:
					case TeamCommunicatorAction.SingleStepConference:

						// Transfers and conferences query voice. Only MakeIM switches to IM and
						// first requires the agent to own IM media.
						eMedia numberQuery = eMedia.Voice;

						if (TeamCommunicatorAction.MakeIM.Equals(action))
						{
							IMedia im = null;
							numberQuery = eMedia.IM;
							if (contactViewModel != null && contactViewModel.Agent != null)
							{
								im = contactViewModel.Agent.FirstMediaIM;
							}
							if (im == null)
							{
								// In this branch the case id falls back to an empty string, not
								// the section name used in the routing branch.
								string caseId = "";
								if (contactViewModel != null && contactViewModel.Interaction != null)
								{
									caseId = contactViewModel.Interaction.CaseId;
								}
								eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(caseId)
								{
									Id = "RoutingBased.ActionFailed.AgentStatPlace.MakeIM",
									Target = "Text",
									Parameters = new object[] { displayedTarget }
								});
								if (log != null)
								{
									log.Error("Make IM from interaction impossible, not found Media IM");
								}
								return;
							}
						}

						// This overwrites the person's DefaultMedia. For a Contact with
						// PhoneNumber "5551234" and InitTransfer, it becomes
						// MediaInfo("PhoneNumber", "5551234", Voice), which later default actions
						// will use.
						structActionContact.objectTC.DefaultMedia = new MediaInfo("PhoneNumber", target, numberQuery);
						// Here the interaction is passed to DoRoutingBaseAction, where the routing
						// branch passes the agent media.
						if (DoRoutingBaseAction(target, action, structActionContact.objectTC, interaction))
						{
							ClearSearchFilter();
							return;
						}
						break;

					case TeamCommunicatorAction.RemoveFromFavorites:
						// Both favorite options must be enabled; if either is false the action is
						// ignored.
						if (structActionContact.objectTC != null && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"] && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
						{
							String sMessage = ld.Translate("TeamCommunicator.TeamCommunicatorView.MessageBoxConfirmRemoveFavorite", "String", "Are you sure you want to remove this favorite?") as string;
							IViewManager OViewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();

							Window offsetWindow = ParentWindow ?? Application.Current.MainWindow;

							// DestroyBoxResult is called on both the Yes and No branches once Show
							// returns.
							if (IWMessageBoxView.Show(offsetWindow, sMessage, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question) == IWMessageBoxResult.Yes)
							{
								IWMessageBoxView.DestroyBoxResult();

								structActionContact.objectTC.Favorite = eFavoritePerson.NoFavorite;

								if (structActionContact.objectTC.Categories != null)
								{
									// A non-corporate contact is removed from the favorites store
									// entirely. For a corporate one only the matching category
									// entry is dropped, and the contact is updated instead.
									if (structActionContact.objectTC.Categories.IsNoCorporate())
									{
										contactBaseFavorites.RemoveContact(structActionContact.objectTC);
									}
									else
									{
										ObjectTC o = structActionContact.objectTC;

										int iIndex = 0;
										// The loop finds the first category whose key equals the
										// current selection and whose Value is false. With
										// [A(true), B(false)] and selection B, iIndex ends at 1
										// and B is removed. If no entry matches, iIndex equals
										// Count and nothing is removed.
										foreach (Category collectionCategory in o.Categories)
										{
											if (collectionCategory.Selection.Key.Equals(o.Category.Selection))
											{
												if (collectionCategory.Selection.Value == false)
												{
													break;
												}
											}
											++iIndex;
										}
										if (iIndex < o.Categories.Count())
										{
											o.Categories.RemoveAt(iIndex);
										}
										// The current category is reset to an empty selector
										// before the contact is stored.
										o.Category = new SelectorListString("");
										contactBaseFavorites.UpdateContact(o);
									}
								}
								else
								{
									contactBaseFavorites.RemoveContact(structActionContact.objectTC);
								}
								SearchFilter = SearchFilter;

								return;
							}
							else
							{
								IWMessageBoxView.DestroyBoxResult();
							}
						}
						break;

					case TeamCommunicatorAction.AddToFavorites:
						if (structActionContact.objectTC != null && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"] && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
						{
							IViewManager OViewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();

							// The shell exists from this point, so every exit below must call
							// RemoveShell("ContainerView"): the cancel path does it, and so does
							// the end of the block.
							Window window = OViewManager.InstantiateShell("RootContainerFavoriteViewRegion", "ContainerView", "ContainerView", Context).View as Window;

							String[] arSavedXPaths = null;

							// When GetEditableField asks to cancel, the shell instantiated above
							// is removed before the method returns.
							bool needCancel = GetEditableField(structActionContact.objectTC, out arSavedXPaths);
							if (needCancel)
							{
								OViewManager.RemoveShell("ContainerView");
								return;
							}

							// If the shell's view is not a Window, no dialog is shown, but the
							// shell is still removed below.
							if (window != null)
							{
								Window offsetWindow = ParentWindow ?? Application.Current.MainWindow;
								window.Owner = offsetWindow;

								ITeamCommunicatorManager favoritesManager = ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
								// The category list is only refreshed when the favorites base
								// exists. The modify case below uses contactBaseFavorites without
								// this check.
								if (contactBaseFavorites != null)
								{
									structActionContact.objectTC.Category.SetListChoice(contactBaseFavorites.ListCategories);
								}

								// The keys "ObjectTC", "EditableField" and "TitleDialog" are what
								// the LoadContact action receives as its first parameter.
								Dictionary<String, Object> oDictionary = new Dictionary<string, Object>
								{
									{"ObjectTC", structActionContact.objectTC},
									{"EditableField",arSavedXPaths},
									{"TitleDialog", ld.Translate("TeamCommunicator.ContainerView.TitleNewContact", "Title", "New Favorite") as string}
								};

								// With the popup view present, the presenter becomes
								// TeamCommunicatorManager and the current search text is kept in
								// LastSearch. Otherwise LastSearch is cleared.
								string namePresenter = "ContactTCView";
								ITeamCommunicatorManager vm = ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
								vm.LastSearch = "";
								if (tcPopupInteractionView != null)
								{
									namePresenter = "TeamCommunicatorManager";
									vm.LastSearch = searchTextBox.Text;
								}

								eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
								{
									SourceId = namePresenter,
									Target = "FavoriteView",
									Context = Context.ToString(),
									TargetId = null,
									Action = new GenericAction[]
									{
												new GenericAction()
												{
												Action="LoadContact",
												Parameters=new object[] {oDictionary, namePresenter}}
									}
								});

								// ShowDialog blocks until the favorite window closes, so
								// RemoveShell below runs only after the dialog is done.
								window.ShowDialog();
							}

							OViewManager.RemoveShell("ContainerView");
						}
						break;

					case TeamCommunicatorAction.ModifyToFavorites:
						if (structActionContact.objectTC != null && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"] && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
						{
							IViewManager OViewManager = ContainerAccessPoint.Container.Resolve<IViewManager>();

							// This follows the same shell, dictionary, event and dialog sequence
							// as AddToFavorites; only the dialog title differs.
							Window window = OViewManager.InstantiateShell("RootContainerFavoriteViewRegion", "ContainerView", "ContainerView", Context).View as Window;

							String[] arSavedXPaths = null;
							bool needCancel = GetEditableField(structActionContact.objectTC, out arSavedXPaths);
							if (needCancel)
							{
								OViewManager.RemoveShell("ContainerView");
								return;
							}

							if (window != null)
							{
								Window offsetWindow = ParentWindow ?? Application.Current.MainWindow;
								window.Owner = offsetWindow;
								// No null check on contactBaseFavorites here, unlike the add case.
								structActionContact.objectTC.Category.SetListChoice(contactBaseFavorites.ListCategories);

								Dictionary<String, Object> oDictionary = new Dictionary<string, Object>
								{
									{"ObjectTC", structActionContact.objectTC},
									{"EditableField",arSavedXPaths},
									{"TitleDialog", ld.Translate("TeamCommunicator.ContainerView.TitleModifyContact", "Title", "Modify Favorite") as string}
								};

								string namePresenter = "ContactTCView";
								ITeamCommunicatorManager vm = ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
								vm.LastSearch = "";
								if (tcPopupInteractionView != null)
								{
									namePresenter = "TeamCommunicatorManager";
									vm.LastSearch = searchTextBox.Text;
								}

								eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
								{
									SourceId = namePresenter,
									Target = "FavoriteView",
									Context = Context.ToString(),
									TargetId = null,
									Action = new GenericAction[]
									{
											new GenericAction()
											{
											Action="LoadContact",
											Parameters=new object[] {oDictionary, namePresenter}}
									}
								});

								window.ShowDialog();
							}

							OViewManager.RemoveShell("ContainerView");
						}
						break;

					case TeamCommunicatorAction.None:
						// action not found, by MediaInfo and send interaction
						List<Torravan.Desktop.Modules.Windows.Interactions.RequestedAction> requestedActions = GetAllActionsMediaPossible(structActionContact.objectTC);
						// Requested actions are tried in order, and each one's free media targets
						// in order. The first media that passes the target, busy and presence
						// checks is dispatched and the method returns. If none qualifies, nothing
						// happens.
						foreach (RequestedAction requestedAction in requestedActions)
						{
							if (requestedAction != null && !string.IsNullOrEmpty(requestedAction.Type))
							{
								ObservableCollection<MediaInfo> medias = UtilObjectTC.ListMediaTargetFree(structActionContact.objectTC, requestedAction.Type);
								foreach (MediaInfo mi in medias)
								{
									// This check does not depend on the media, so for a given
									// requested action it has the same outcome for every media in
									// the list.
									if (IsPossibleTarget(requestedAction.PossibleTarget, structActionContact.objectTC.TypeTC.ToNameString()))
									{
										// Busy media are skipped only while consultations exist
										// and the action target is ConsultationInteraction.
										if (ActiveConsultation != null && ActiveConsultation.ListActiveConsultations != null && ActiveConsultation.ListActiveConsultations.Count > 0
											&& (ActionTarget)TCActionTarget == ActionTarget.ConsultationInteraction)
										{
											List<eMedia> listmediabusy = ActiveConsultation.WhatMediaIsBusy(structActionContact.objectTC);
											if (listmediabusy != null && listmediabusy.Contains(mi.MediaType))
											{
												continue;
											}
										}

										// agent is the contact cast to Agent, so presence
										// filtering applies only to agent contacts, and only when
										// EvaluatePresence is on.
										if (PresenceOptions.Default != null && agent != null && PresenceOptions.Default.EvaluatePresence)
										{
											if (!agent.HasMediaAvailable(mi))
											{
												continue;
											}
										}

										ProcessRequestAction(requestedAction, new StructActionCall(mi, structActionContact.objectTC));
										// In this path clearing the search box depends on an
										// option, whereas the routing paths always clear it.
										if (TeamCommunicatorOptions.Default.AlwaysClearTextboxOnInteraction)
										{
											ClearSearchFilter();
										}
										return;
									}
								}
							}
						}
						break;

				}
			}
		}

		/// <summary>
		/// Asks FavoriteView to close its dialog. The SourceId is always "ContactTCView", even when
		/// the load was published under "TeamCommunicatorManager".
		/// </summary>
		private void CloseFavoriteView()
		{
			eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
			{
				SourceId = "ContactTCView",
				Target = "FavoriteView",
				Context = Context.ToString(),
				TargetId = null,
				Action = new GenericAction[]
				{
							new GenericAction()
							{
								Action="CloseFavoriteDialog",
								Parameters=null
							}
				}
			});
		}
	}
}
