/*
 * Builds the context-menu entries offered for one team-communicator contact and carries out the
 * action chosen from them. GeneratePartyMenuItem turns each RequestedAction into a MenuItem whose
 * Tag pairs the action with a StructActionCall (chosen media plus target). Click reads that Tag
 * back, either from the MenuItem or from the MagicAction inside a SplitButton, and routes to
 * ProcessRequestAction, ProcessResquestActionParam or ActionToPerson. ProcessRequestAction loads
 * routing data, validates it, may ask the user to confirm when the target agent is busy or not
 * ready, then runs the action on a new thread and clears the search box or hides the popup.
 * Tree-walking helpers find the hosting popup, search box and views, and the fields they set are
 * what the clearing methods later rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.TeamCommunicator.Magic;
using Torravan.Desktop.Modules.TeamCommunicator.TCManager;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Logging;


namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    public partial class ContactTCView : UserControl
    {
		/// <summary>
		/// GeneratePartyMenuItem adds one menu item per requested action available for the target
		/// </summary>
		/// <param name="menu"></param>
		/// <param name="requestedActionList"></param>
		/// <param name="objectTC"></param>
		private void GeneratePartyMenuItem(ContextMenu menu, IList<RequestedAction> requestedActionList,
		                                   ObjectTC objectTC)
		{
            // Null for targets that are not agents; only agents go through the presence filter
            // below.
            IAgentTC agentTC = objectTC as IAgentTC;
            // Collects each action group name at most once, as grouped actions are added at the
            // top level.
            List<string> listTC = new List<string>();


			// Actions with no Type are skipped and produce no menu entry at all.
			foreach (var g in requestedActionList)
			{
                if (g.Type == null) continue;

                # region Case of menu without sub menu
                // Actions without a Group are listed flat; actions with a Group go to the sub-menu
                // branches further down.
                if (g.Group == null)
                {
                    // One menu item is produced for each entry of medias that passes the presence,
                    // target-type and consultation filters below.
                    var medias = UtilObjectTC.ListMediaTargetFree(objectTC, g.Type);
                	// When the action can run without media, this per-media branch is bypassed
                	// even if media exist, and the media-less branch below adds a single item
                	// instead.
                	if ((medias != null) && (medias.Count > 0) && !(g.IsPossibleWithoutMedia))
                	{
                        foreach (var m in medias)
                        {
                            string media = "" ;

                            // The media value is appended only when the target has more than one
                            // media and only for voice, email or SMS; for example a translated
                            // header "Call" with media "1001" becomes "Call (1001)".
                            if (medias.Count > 1)
                            {
                                if ((m.MediaType == eMedia.Voice) || (m.MediaType == eMedia.Email) || (m.MediaType == eMedia.Sms))
                                {
                                    media = " (" + m.Media.ToString() + ")";                                   
                                }
                            }

							// The presence filter applies only to agents, only when presence
							// evaluation is enabled, and never to the SelectSearchedAgent action.
							if (agentTC != null && PresenceOptions.Default.EvaluatePresence && g.RoutingBaseAction != "SelectSearchedAgent")
							{
								if (!agentTC.HasMediaAvailable(m))
								{
									// For a media the agent has no availability on, the agent's
									// state for the action type decides; a Busy agent is dropped
									// unless "busy" appears in ReachableStatusList.
									var agentStateByMedia = agentTC.GetAgentStateByMedia(g.Type);

									if (!TeamCommunicatorOptions.Default.ReachableStatusList.Contains("busy"))
									{
										if (agentStateByMedia != null && agentStateByMedia == IWMediaStatus.Busy)
											continue;
									}

									// This check is skipped when the agent is busy and "busy" is
									// allowed; any other unavailable media stays listed only when
									// "loggedoff" is also in the reachable-status list.
									if (agentStateByMedia != IWMediaStatus.Busy && !TeamCommunicatorOptions.Default.ReachableStatusList.Contains("loggedoff"))
										continue;
								}
							}


                            // External contacts are matched against the External target name and
                            // every other contact against its own TypeTC name; entries whose
                            // PossibleTarget does not allow it are skipped.
                            if (objectTC is IExternalTC)
                            {
                                if (!IsPossibleTarget(g.PossibleTarget, RoutingBasedTarget.External.ToString()))
                                    continue;
                            }
                            else
                            {
                                if (!IsPossibleTarget(g.PossibleTarget, objectTC.TypeTC.ToNameString()))
                                    continue;
                            }

							// While consultations are active and the menu targets a consultation,
							// media already busy in a consultation with this same target are left
							// out.
							if (ActiveConsultation != null && ActiveConsultation.ListActiveConsultations != null &&
								ActiveConsultation.ListActiveConsultations.Count > 0 &&
								(ActionTarget)TCActionTarget == ActionTarget.Consultation)
							{
								var listmedia = ActiveConsultation.WhatMediaIsBusy(objectTC);
								if (listmedia != null && listmedia.Contains(m.MediaType))
									continue;
							}


                            var mi = new MenuItem();

                            // Without a NameId the raw Text is shown and the media suffix is not
                            // appended; with one, the translated "Text" is followed by the suffix.
                            if (String.IsNullOrEmpty(g.NameId))
                            {
                                mi.Header = g.Text;
                            }
                            else
                            {
                                mi.Header = (LanguageDictionary.Current.Translate<string>(g.NameId, "Text")) + media;

                            }

                            // In this branch ImageId is used directly as the image source, whereas
                            // the grouped branches resolve it through LanguageDictionary first.
                            var mymage = new MagicImageUidByImageUrl();
                            mymage.Height = 16;
                            mymage.Width = 16;
                            mymage.Stretch = System.Windows.Media.Stretch.UniformToFill;
                            mymage.Source = g.ImageId;
                            mi.Icon = mymage; 


                            // Actions that are not possible are still listed, only disabled.
                            mi.IsEnabled = g.IsPossible;
                            mi.Click += Click;
                            // Click reads this Tag back as ActionGeneric, so the media and target
                            // chosen here are exactly what the action later receives.
                            mi.Tag = new ActionGeneric(g, new StructActionCall(m, objectTC));

                            menu.Items.Add(mi);
                        }
                        
                        // Skips the media-less branch once the media loop has run, so the same
                        // action is not listed twice.
                        continue;
                	}

					// Reached when there are no media or the action works without media; when
					// there are no media and the action needs one, nothing is added.
					if (g.IsPossibleWithoutMedia)
					{
						// External targets must also match PossibleExternalTarget, not just the
						// External target type.
						if (objectTC is ExternalTC)
						{
							if (!IsPossibleTarget(g.PossibleTarget, RoutingBasedTarget.External.ToString())
								|| !IsPossibleExternalTarget(g.PossibleExternalTarget, (objectTC as ExternalTC)))
								continue;
						}
						else
						{
							if (!IsPossibleTarget(g.PossibleTarget, objectTC.TypeTC.ToNameString()))
								continue;
						}


						var mi = new MenuItem();

						if (String.IsNullOrEmpty(g.NameId))
						{
							mi.Header = g.Text;
						}
						else
						{
							mi.Header = (LanguageDictionary.Current.Translate<string>(g.NameId, "Text"));
						}

						var mymage = new MagicImageUidByImageUrl();
						mymage.Height = 16;
						mymage.Width = 16;
						mymage.Stretch = System.Windows.Media.Stretch.UniformToFill;
						mymage.Source = g.ImageId;
						mi.Icon = mymage;

						mi.IsEnabled = g.IsPossible;
						mi.Click += Click;
						// A null media is recorded here, so ProcessRequestAction later passes no
						// media to LoadDataRoutingBaseAction.
						mi.Tag = new ActionGeneric(g, new StructActionCall(null, objectTC));

						menu.Items.Add(mi);
					}
					continue;
				}


				#endregion

                #region Case of sub menu that have sub menus
                #region first level menunu
                // A grouped action with SubActions becomes a parent item holding one child per
                // sub-action; the parent itself gets no Click handler.
                if (g.SubActions != null)
                {
                    var mi = new MenuItem();

                    if (String.IsNullOrEmpty(g.NameId))
                    {
                        mi.Header = g.Text;
                            }
                    else
                        {
                            mi.Header = (LanguageDictionary.Current.Translate<string>(g.NameId, "String"));
                        }
                    
					string lieu = "";
					string key = ""; 
					 
					// The icon is looked up by ResourceKey first; ImageUrl is tried only when no
					// key is found, and no icon is set when both are empty.
					if (!String.IsNullOrEmpty(g.ImageId))
					{
						key = LanguageDictionary.Current.Translate<string>(g.ImageId, "ResourceKey");
						if (String.IsNullOrEmpty(key)) 
						{
							lieu = LanguageDictionary.Current.Translate<string>(g.ImageId, "ImageUrl");
						}
                    }

                    if (!String.IsNullOrEmpty(lieu) || !String.IsNullOrEmpty(key))
					{
						var mymage = new MagicImage();
						mymage.Height = 16;
						mymage.Width = 16;
						mymage.Stretch = System.Windows.Media.Stretch.UniformToFill;
						mymage.Source = lieu;
						mymage.ResourceKey = key;
						mi.Icon = mymage;
                    }

                    mi.IsEnabled = g.IsPossible;

                    foreach (var h in g.SubActions)
                    {
						MenuItem subMenu;
						// A sub-action that carries its own prebuilt MyMenu is reused as is,
						// keeping its existing header and icon.
						if (h.MyMenu == null)
						{
							subMenu = new MenuItem();

							if (!String.IsNullOrEmpty(h.NameId))
							{
								subMenu.Header = (LanguageDictionary.Current.Translate<string>(h.NameId, "String"));
							}
							else
							{
								subMenu.Header = h.Text;
							}

							// lieu and key are reset so the parent's icon values do not carry over
							// to a child that has no ImageId.
							lieu = "";
							key = "";

							if (!String.IsNullOrEmpty(h.ImageId))
							{
								key = LanguageDictionary.Current.Translate<string>(h.ImageId, "ResourceKey");
								if (String.IsNullOrEmpty(key))
								{
									lieu = LanguageDictionary.Current.Translate<string>(h.ImageId, "ImageUrl");
								}
							}

							if (!String.IsNullOrEmpty(lieu) || !String.IsNullOrEmpty(key))
							{
								var mymage = new MagicImage();
								mymage.Height = 16;
								mymage.Width = 16;
								mymage.Stretch = System.Windows.Media.Stretch.UniformToFill;
								mymage.Source = lieu;
								mymage.ResourceKey = key;
								subMenu.Icon = mymage;
							}
						}
						else
							subMenu = h.MyMenu;

						// Child enablement follows the parent action's IsPossible, not the
						// sub-action's own value.
						subMenu.IsEnabled = g.IsPossible;
                            subMenu.Click += Click;
						// The Tag refers to the sub-action h, so clicking a child runs h's Action
						// or ActionParam rather than the parent's.
						subMenu.Tag = new ActionGeneric(h, new StructActionCall(null, objectTC));


						mi.Items.Add(subMenu);
					}
					menu.Items.Add(mi);
				}
				#endregion
				#region second level menu 
				else 
				{ 
					// A grouped action without sub-actions is added as a plain top-level item,
					// provided its PossibleTarget allows this target type.
					if (IsPossibleTarget(g.PossibleTarget, objectTC.TypeTC.ToNameString()))
					{
						var agentTarget = objectTC as Agent;
						// For Agent targets, IsPossibleCondition receives the employee id and
						// consultation media and can veto the entry; actions marked
						// IsPossibleOnlyAsDefaultAction are never listed for agents.
						if (agentTarget != null && g.IsPossibleCondition != null && !g.IsPossibleCondition(agentTarget.EmployeeId, agentTarget.AvailableMediaForConsultationCall))
							continue;

						if (agentTarget != null && g.IsPossibleOnlyAsDefaultAction)
							continue;

						if (!listTC.Contains(g.Group.ToString()))
							listTC.Add(g.Group.ToString());

						var mi = new MenuItem();

						if (String.IsNullOrEmpty(g.NameId))
						{
							mi.Header = g.Text;
						}
						else
						{
							mi.Header = (LanguageDictionary.Current.Translate<string>(g.NameId, "String"));
						}

						// Unlike the sub-menu branch, both ImageUrl and ResourceKey are always
						// looked up here and both are set on the image.
						var lieu = LanguageDictionary.Current.Translate<string>(g.ImageId, "ImageUrl");
						var key = LanguageDictionary.Current.Translate<string>(g.ImageId, "ResourceKey");
						
						if ( !String.IsNullOrEmpty(lieu) || !String.IsNullOrEmpty(key))
						{
							var mymage = new MagicImage();
							mymage.Height = 16;
							mymage.Width = 16;
							mymage.Stretch = System.Windows.Media.Stretch.UniformToFill;
							mymage.Source = lieu;
							mymage.ResourceKey = key;
							mi.Icon = mymage;
						}

						mi.IsEnabled = g.IsPossible;
						mi.Click += Click;
						mi.Tag = new ActionGeneric(g, new StructActionCall(null, objectTC));

						menu.Items.Add(mi);
					}
				}
				#endregion
                #endregion
            }
        }

        /// <summary>
        /// The wait cursor covers AskPrimaryMedia and the dispatch in Click; when the action is run
        /// on a separate thread, the arrow returns once that thread is started, not when it
        /// finishes.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;

            AskPrimaryMedia(sender);

            Click(sender, e);


            Cursor = Cursors.Arrow;
        }


		/// <summary>
		/// Resolves the action and its call data either from a MenuItem Tag or from the MagicAction
		/// named ImageSplitButton inside a SplitButton, then picks one of three processing paths.
		/// </summary>
		private void Click(object sender, RoutedEventArgs e)
		{
			var m = sender as MenuItem;
			var s = sender as SplitButton;

			RequestedAction requestedAction = null;
			StructActionCall structActionCall = null;
			StructActionContact structActionContact = null;
			if (m != null || s != null)
			{
			    if (m != null)
			    {
                    var actionGeneric = m.Tag as ActionGeneric;
                    if (actionGeneric != null)
                    {
                       requestedAction = actionGeneric.requestedAction;
                       structActionCall= actionGeneric.structAction as StructActionCall;
                    }
                }
			    
				if (s != null)
				{
					var _sfe = s.Content as FrameworkElement;
					if (_sfe == null)
						return;
                    MagicAction ma = Utils.FindVisualChildByName<MagicAction>(_sfe, "ImageSplitButton");
					if (ma != null)
					{
                        var actionGeneric = ma.Tag as ActionGeneric;
                        if (actionGeneric != null)
                        {
                            requestedAction = actionGeneric.requestedAction;
                            structActionCall= actionGeneric.structAction as StructActionCall;
                        }
                        // The split button's Tag may hold a StructActionContact instead of an
                        // ActionGeneric; the as casts leave whichever does not match as null.
                        structActionContact = ma.Tag as StructActionContact;
					}
				}
				
				// Precedence: an Action delegate wins over ActionParam, and the contact path is
				// used only when neither action path applies.
				if (requestedAction != null && requestedAction.Action != null && structActionCall != null)
				{
                    ProcessRequestAction(requestedAction, structActionCall);
				}
				else if (requestedAction != null && requestedAction.ActionParam != null && structActionCall != null && structActionCall.objectTC != null)
				{
					// nameId and nameType are added first and existing keys are never overwritten
					// by Parameters; for example Parameters {nameId: x, Mode: y} keeps the target
					// id and only adds Mode.
					IDictionary<string, object> dParam = new Dictionary<string, object>();
					dParam.Add("nameId", structActionCall.objectTC.Id.ToString());
					dParam.Add("nameType", structActionCall.objectTC.GetType().ToString());
					if (requestedAction.Parameters != null)
						foreach (string k in requestedAction.Parameters.Keys)
						{
							if (!dParam.ContainsKey(k))
								dParam.Add(k, requestedAction.Parameters[k]);
						}
					// For agents the indexer assigns the four agent keys, overwriting any
					// same-named entries copied from Parameters.
					var agentTC = structActionCall.objectTC as IAgentTC;
					if (agentTC != null)
					{
						dParam["Destination"] = agentTC.EmployeeId;
						// The cast requires the IAgentTC to be an Agent; any other implementation
						// throws InvalidCastException here.
						dParam["AvailableMedia"] = ((Agent)agentTC).AvailableMediaForConsultationCall;
						dParam["RecentIndex"] = agentTC;
                        dParam["AgentName"] = GetAgentName(agentTC);

					}
					ProcessResquestActionParam(requestedAction, dParam);
                }
                else if (structActionContact != null)
                {
                    ActionToPerson(structActionContact);
                }
            }
        }

        /// <summary>
        /// Returns the agent's formatted display string, which Click puts into dParam as AgentName.
        /// </summary>
        private string GetAgentName( IAgentTC agentTC)
        {
            return agentTC.DisplayObject.FormattedString;
        }


        /// <summary>
        /// Starts ActionParam on a new thread and clears the view right away without waiting; per
        /// AlwaysClearTextboxOnInteraction either the whole search text is cleared or only the
        /// results are closed.
        /// </summary>
        private void ProcessResquestActionParam(RequestedAction requestedAction, object parameters)
		{
            if (requestedAction != null)
            {
                if (requestedAction.ActionParam != null)
                {
					// The delegate runs off the UI thread, so it cannot touch WPF objects created
					// on the UI thread without going through their Dispatcher.
					var thread = new Thread(() => requestedAction.ActionParam(parameters));
                    thread.Start();

                    if (TeamCommunicatorOptions.Default.AlwaysClearTextboxOnInteraction)
                        ClearSearchFilter();
                    else
                        ClearResults();
                }
            }
        }

        /// <summary>
        /// Returns the TemplatedParent for either kind of framework element and null for any other
        /// DependencyObject.
        /// </summary>
        private static DependencyObject GetTemplatedParent(DependencyObject depObj)
        {
            // Check for FrameworkElement
            var fe = depObj as FrameworkElement;
            if (fe != null) { return fe.TemplatedParent; }

            // Check for FrameworkContentElement
            var fce = depObj as FrameworkContentElement;
            if (fce != null) { return fce.TemplatedParent; }

            return null;
        }

        /// <summary>
        /// Walks upward trying the visual, then logical, then templated parent at each step; the
        /// start object itself is never matched, and null is returned when the chain ends without a
        /// T.
        /// </summary>
        private static T FindAncestor2<T>(DependencyObject dependencyObject) where T : class
        {
            DependencyObject target = dependencyObject;
            do
            {
                DependencyObject parent = VisualTreeHelper.GetParent(target);


                if (parent == null) parent = LogicalTreeHelper.GetParent(target);
                if (parent == null) parent = GetTemplatedParent(target);

                target = parent;
            }
            while (target != null && !(target is T));

            return target as T;
        }

        /// <summary>
        /// Loads routing parameters for the target, stops with an alert on an unidentified target
        /// or an invalid email address, validates, optionally asks for confirmation, then runs the
        /// action on a new thread.
        /// </summary>
        private void ProcessRequestAction(RequestedAction requestedAction, StructActionCall structActionCall)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            object oMedia = null;
            if (structActionCall != null)
            {
                if (structActionCall.mediaInfo != null)
                    oMedia = structActionCall.mediaInfo.Media;
                // Media is passed only when it is a string; any other Media type arrives as null.
                // The out parameter replaces the empty dictionary created above.
                LoadDataRoutingBaseAction(oMedia as string, requestedAction.RoutingBaseAction, structActionCall.objectTC, null, out param);
                
                
                // If TargetType is missing or its cast fails, targetType keeps the default value
                // 0.
                RoutingBasedTarget targetType = 0;
                if (param.ContainsKey("TargetType"))
                {
                    try
                    {
                        targetType = (RoutingBasedTarget)param["TargetType"];
                    }
                    catch { }
                }

				// param must contain AlertSection here; the indexer throws KeyNotFoundException
				// when LoadDataRoutingBaseAction did not supply it.
				if (targetType == RoutingBasedTarget.Unknown)
				{
					var labelSection = param["AlertSection"] as string;
					container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(labelSection)
						{
							Id = "RoutingBased.AgentIdentificationFailed",
							Target = "Text", 
							Parameters = new object[] {structActionCall.objectTC.DisplayName}
						});
					log.ErrorFormat("RequestToDo(Agent): Impossible to retrieve infomration about {0}",
						structActionCall.objectTC.DisplayName);
					return;
				}

               // A new outbound email to an EmailAddress media is checked first, with commas
               // allowed as separators between addresses; an invalid address raises a warning and
               // stops.
               if( oMedia != null  &&  requestedAction.RoutingBaseAction == "CreateNewOutboundEmail"  &&  structActionCall.mediaInfo.MediaName == "EmailAddress")
               {
				   if (!MediaInfo.IsStringValidEmailAddress(structActionCall.mediaInfo.Media, new char[] { ',' }))
				   {
                       var labelSection = param["AlertSection"] as string;
                       container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(labelSection)
                       {
                           Id = "Warning.NewEmailActionAborted.WrongEmailAddressFormat",
                           Target = "Text",
                           Parameters = new object[] { structActionCall.mediaInfo.Media }
                       });
					   log.ErrorFormat("RequestToDo(Agent): Error wrong formatted address to CreateNewOutboundEmail to '{0}'", structActionCall.mediaInfo.Media);
					   return;
				   }
               }


			// When Validation rejects the parameters nothing is run and this method gives no
			// further feedback.
			if (requestedAction.Validation(param))
			{
			   bool bDoAction = true;
				// managing the information busy status
				Agent agentTC = structActionCall.objectTC as Agent;

				IWMediaStatus? iwMediaStatusTransf = null;

				if (agentTC != null)
				{
					iwMediaStatusTransf = agentTC.GetAgentStateByMedia(requestedAction.Type);
				}

				// The confirmation question is considered only for Agent targets whose state for
				// the action type is NotReady or Busy.
				if (iwMediaStatusTransf != null)
				{
					if (iwMediaStatusTransf == IWMediaStatus.NotReady || iwMediaStatusTransf == IWMediaStatus.Busy)
					{
						bool bRoutingBaseStrategy = false;
						// Values that are missing, not strings or not parseable as booleans count
						// as false.
						if (param.ContainsKey("RoutingBaseStrategy"))
							if (!bool.TryParse(param["RoutingBaseStrategy"] as string, out bRoutingBaseStrategy))
								bRoutingBaseStrategy = false;

						bool bIsCompleteAction = false;
						if (param.ContainsKey("IsCompleteAction"))
							if (!bool.TryParse(param["IsCompleteAction"] as string, out bIsCompleteAction))
								bIsCompleteAction = false;

						// we need a new call so no stategy routingpoint have to be raise we have to ask to the user...
						if (bIsCompleteAction && iwMediaStatusTransf != IWMediaStatus.Busy)
							bIsCompleteAction = false;


						// The user is asked only when neither a routing strategy nor a complete
						// action applies; IsCompleteAction counts only when the agent is Busy, so
						// a NotReady agent always reaches the question.
						if (!bRoutingBaseStrategy && !bIsCompleteAction)
						{
							// Only these five routing actions prompt; any other action runs
							// directly.
							switch (requestedAction.RoutingBaseAction)
							{
								case "OneStepTransfer":
								case "InitTransfer":
                                case "InitConference":
								case "OneStepConference":
                                case "EmailForward":
									{

										// When hosted in the popup interaction view,
										// KeepPopupReference is called before the modal box opens;
										// CleanPopupReference is called later only if the action
										// runs.
										if (tcPopupInteractionView != null)
										{
											var tcManager = ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
											if (tcManager != null)
												tcManager.KeepPopupReference();
										}

										{
											// Falls back to the application main window when the
											// view has no parent window to own the message box.
											var owner = ParentWindow;
											if (owner == null)
												owner = Application.Current.MainWindow;
											var mbxres = IWMessageBoxView.Show(owner, LanguageDictionary.Current.Translate<string>("TeamCommunicator.RoutingBaseAction.Message", "Text"),
												LanguageDictionary.Current.Translate<string>("TeamCommunicator.RoutingBaseAction.MessageCaption", "Text"),
												IWMessageBoxButtons.YesNo, MessageBoxIcon.None);

											// Yes cancels the action and refocuses the search box;
											// No lets it run. The box result is destroyed in both
											// cases.
											if (mbxres == IWMessageBoxResult.Yes)
											{
												IWMessageBoxView.DestroyBoxResult();
												
                                                if (teamCommunicatorView != null)
                                                    teamCommunicatorView.ActivateSearchTextBox();
                                                else if (tcPopupInteractionView != null)
                                                    tcPopupInteractionView.ActivateSearchTextBox();
                                                bDoAction = false;
                                                break;
											}
											else
											{
												IWMessageBoxView.DestroyBoxResult();
											}
                                        }

									}
									break;
							}
						}
					}
				}

				// The action runs on a new thread; the popup reference is cleaned and hidden, and
				// the search text is cleared only when the option is set, with no ClearResults
				// fallback here.
				if (bDoAction)
				{
					var thread = new Thread(() => requestedAction.Action());
					thread.Start();

					if (tcPopupInteractionView != null)
					{
						var tcManager = ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
						if (tcManager != null)
						{
							if ( tcPopupInteractionView != null)
							{
                                tcManager.CleanPopupReference();
								tcManager.HiddenPopup();
							}
						}
					}

					if (TeamCommunicatorOptions.Default.AlwaysClearTextboxOnInteraction)
						ClearSearchFilter();
				}
			}
            }
                }

        /// <summary>
        /// Detaches Click from each top-level item when the menu closes, so a reused MenuItem such
        /// as a MyMenu does not fire Click twice next time; sub-menu children keep their handler.
        /// </summary>
        private void DropDownButton_Closed(object sender, RoutedEventArgs e)
        {
             ContextMenu cm = sender as ContextMenu;
            if( cm != null)
                foreach (var c in cm.Items)
                {
                    MenuItem m = c as MenuItem;
                    if (m != null)
                        m.Click -= Click;
                }
        }


        /// <summary>
        /// Returns false only when both values are ActionTarget and differ; for example
        /// (Consultation, Transfer) gives false, while a null or non-ActionTarget argument gives
        /// true.
        /// </summary>
        private static bool IsActionTarget(object actionType, object  toCompare)
        {
            if (actionType != null)
                if (actionType is ActionTarget)
                    if (toCompare != null)
                        if (toCompare is ActionTarget)
                        {
                            if ((ActionTarget)actionType == (ActionTarget)toCompare)
                                return true;
                            else
                                return false;
                        }
            return true;
        }

        /// <summary>
        /// Returns either the MediaInfo itself, a TeamCommunicatorAction, or null, depending on the
        /// context the contact is shown in.
        /// </summary>
        public static object GetDefaultAction(ObjectTC objectTC, MediaInfo mediaInfo, eContextContactTC enumContextContactTC,
                                         eFavoritePerson enumFavoritePerson, IInteraction interactionCurrent, object oActiveConsultation, object actionTarget)
        {



                // In a search result (the main dialer's list too), voice and IM media default to the media itself; other media
                // default to the favourites toggle when both favourite rights are granted.
                if (enumContextContactTC == eContextContactTC.SearchFilter || enumContextContactTC == eContextContactTC.MainDialer)
                {
                    if (mediaInfo != null)
                    {
                        switch (mediaInfo.MediaType)
                        {
                            case eMedia.Voice:
                            case eMedia.IM:
                                return mediaInfo;
                            default:
                                if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"] &&
                                    TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                                {
                                    if (enumFavoritePerson == eFavoritePerson.Favorite)
                                        return TeamCommunicatorAction.RemoveFromFavorites;
                                    else
                                        return TeamCommunicatorAction.AddToFavorites;
                                }
                                // Without both favourite rights, other media fall through to
                                // return null.
                                break;
                        }
                    }
                    return null;
                }
                else if (enumContextContactTC == eContextContactTC.InteractionDialer)
                {
                    // In an interaction dialer during a voice interaction, MakeIM is the default
                    // when the agent can do IM, IM is allowed and not already busy in a
                    // consultation with this target, and the target is an agent, skill, group,
                    // queue or routing point.
                    ActiveConsultations activeConsultation = oActiveConsultation as ActiveConsultations;
                    if (interactionCurrent != null)
                        if (interactionCurrent.Type == "InteractionVoice")
                            if (agent != null)
                                if (agent.HasMediaCapacity("im"))
                                    if (TeamCommunicatorOptions.Default != null)
                                        if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.IM.canMakeIM"] &&
                                            (!IsInListBusy(activeConsultation, objectTC, eMedia.IM)))
                                            
                                        if ((objectTC is Agent) || (objectTC is Skill) || (objectTC is AgentGroup) || (objectTC is ACDQueue) || (objectTC is RoutingPoint))
                                                return TeamCommunicatorAction.MakeIM;
                    // Otherwise a voice media defaults to the favourites toggle when both
                    // favourite rights are granted.
                    if (mediaInfo != null)
                        if (mediaInfo.MediaType == eMedia.Voice)
                            if (TeamCommunicatorOptions.Default != null)
                                if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"] &&
                                    TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                                {
                                    if (enumFavoritePerson == eFavoritePerson.Favorite)
                                        return TeamCommunicatorAction.RemoveFromFavorites;
                                    else
                                        return TeamCommunicatorAction.AddToFavorites;
                                }
                }

            // Any other context, or no rule matching, gives no default action.
            return null;
        }


        /// <summary>
        /// Besides its out values, sets the tcPopupInteractionView and bModelInteraction fields;
        /// returns true only when a search box was found.
        /// </summary>
        protected bool GetUserControlComboBoxExt(out SearchTextBox oSearchTextBox, out TeamCommunicatorView oTeamCommunicatorView)
        {
            oSearchTextBox = null;
            var popup = FindParent<Popup>(this);
            tcPopupInteractionView = FindParent<TCPopupInteractionView>(this);
            
            if (tcPopupInteractionView == null)
            {
                // FindParent returns null for a null argument, so a missing popup or search box
                // yields null views instead of throwing.
                oSearchTextBox = FindParent<SearchTextBox>(popup);

                oTeamCommunicatorView = FindParent<TeamCommunicatorView>(oSearchTextBox);
                bModelInteraction = false;
            }
            else
            {
                oSearchTextBox = tcPopupInteractionView.SearchTextBox;
                oTeamCommunicatorView = null;
                bModelInteraction = true;
            }
            if (oSearchTextBox != null)
                    return true;
            return false;
        }

        /// <summary>
        /// Checks the visual parent first, then FrameworkElement.Parent, recursing until a T is
        /// found; the child itself is never returned, and a child that is not a FrameworkElement
        /// and has no visual parent throws NullReferenceException.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            if (child == null)
                return null;

            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) parentObject = (child as FrameworkElement).Parent;
            if (parentObject == null) return null;

            //we've reached the end of the tree
            if (parentObject is T)
                return parentObject as T;
            else
                return FindParent<T>(parentObject);
        }

        /// <summary>
        /// Clears the text through the search box in the main view, or hides the popup in the popup
        /// view; SearchFilter is emptied in both cases.
        /// </summary>
        private void ClearSearchFilter()
        {
            if (teamCommunicatorView != null && searchTextBox != null)
            {
                searchTextBox.ClearTextWithoutActivatePopup();
                searchTextBox.ClosePopup();
            }
            else if (tcPopupInteractionView != null)
            {
                ITeamCommunicatorManager tcManager = ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
                if (tcManager != null)
                    tcManager.HiddenPopup();
            }
            SearchFilter = "";

        }

        /// <summary>
        /// The filter text is read before closing and written back afterwards, so SearchFilter ends
        /// with the value it had on entry.
        /// </summary>
        private void ClearResults()
        {
            var temp = SearchFilter;
            if (teamCommunicatorView != null && searchTextBox != null)
            {
                searchTextBox.ClosePopup();
            }
            else if (tcPopupInteractionView != null)
            {
                ITeamCommunicatorManager tcManager = ContainerAccessPoint.Container.Resolve<ITeamCommunicatorManager>();
                if (tcManager != null)
                    tcManager.HiddenPopup();
            }
            SearchFilter = temp;
        }

    }
}
