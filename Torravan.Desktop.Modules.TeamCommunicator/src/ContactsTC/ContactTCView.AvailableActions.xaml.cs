/*
 * Decides which team-communicator entries are shown, which routing actions can be offered for a
 * selected entry, and builds a split button's context menu from those actions plus favorites
 * items. PreCreateSplitButtonContextMenu takes the view model from whichever host view is set and
 * calls GetAllActionsMediaPossible. That method uses GetInteraction, GetInteractionId and ContextI
 * to choose an interaction type. It then describes the target in a dictionary and collects
 * RequestedAction lists from IInteractionControlExtension registrations. Almost every method
 * reassigns the shared teamCommunicatorViewModel field from a host view. IsObjectShown adds keys
 * to the shared filterIndex. Static helpers check the agent's media capacities and task options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation;
using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    /// <summary>
    /// Interaction logic for ContactTCView.xaml
    /// </summary>
    public partial class ContactTCView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// IsObjectShown is use to display TeamComm objects.
        /// Version 9 we display doublon and use another property to entitle it 
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public bool IsObjectShown(object o)
        {
            // Items that are not ObjectTC, including null, are never shown.
            if (!(o is ObjectTC))
            {
                return false;
            }

            ObjectTC oObjectToShow = o as ObjectTC;


            // quick workaround to use this opportunity to change the Skill icon and show their corporate flag.
            // meanwhile, the context is chage: because we are on merging the search and use the TeamCommunicatorVM, 
            // the ouput is not any more the DataContext.CollectionTeamComView, instead it's DataContextFound onle available in this class

            ObservableCollection<ObjectTC> MyCol = DataContextFound as ObservableCollection<ObjectTC>;
            // str becomes the entry's key: its runtime type followed by its Id. The same Id under
            // two different classes therefore gives two different keys, and only entries of the
            // same class and Id are treated as duplicates.
            String str = ""; //value to compare
            String strC = ""; //value compare
            // boolean to know if we filter flag corpo or not corpo
            bool bEqual = false;



            // When DataContextFound is not an ObservableCollection<ObjectTC>, MyCol is null and
            // every entry is hidden.
            if (oObjectToShow != null && MyCol != null)
            {
                str = oObjectToShow.GetType() + oObjectToShow.Id;
                // bEqual marks an entry as corporate: either it is displayed under a corporate
                // category, or it has categories that are not the no-corporate kind.
                if (oObjectToShow.Categories.Count > 0 &&
                    !string.IsNullOrEmpty(oObjectToShow.DisplayCategory) &&
                    oObjectToShow.Categories.IsCorporate(oObjectToShow.DisplayCategory))
                {
                        bEqual = true;
                    
                    }
                else if (oObjectToShow.Categories.Count > 0 && !oObjectToShow.Categories.IsNoCorporate())
                {
                    bEqual = true;
                }

                // Non-corporate path: the entry is hidden when the result collection holds an
                // entry with the same key whose categories are not the no-corporate kind, so a
                // corporate copy displaces the personal one. Otherwise the entry is shown.
                if (!bEqual)
                {
                    foreach (ObjectTC oRefTC in MyCol)
                    {
                        strC = oRefTC.GetType() + oRefTC.Id;
                        if (str.Equals(strC) && (!oRefTC.Categories.IsNoCorporate()))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                // not the same displaycategory
                foreach (ObjectTC oRefTC in MyCol)
                {
                    strC = oRefTC.GetType() + oRefTC.Id;
                    if (
                        //le flag
                        oRefTC.DisplayCategory != null &&
                        oObjectToShow.DisplayCategory != null &&
                         // la meme classe et le meme id
                        (str.Equals(strC))
                        // le meme flag
                        && oRefTC.DisplayCategory.Equals(oObjectToShow.DisplayCategory)
                        && (!filterIndex.ContainsKey(str))
                        )
                    {
                        filterIndex.Add(str, oObjectToShow);
                        return true;
                    }
                }
                // A corporate entry with no matching collection item, or whose key is already in
                // filterIndex, is hidden.
                return false;
            }

            return false;
        }



        /// <summary>
        /// Gets the interaction if any (see GetInteractionId()).
        /// </summary>
        /// <returns></returns>
        public IInteraction GetInteraction()
        {
            // The main view takes precedence, and the popup view is consulted only when
            // teamCommunicatorView is null. As a side effect, the teamCommunicatorViewModel field
            // is overwritten with the model of the view that was checked.
            if (teamCommunicatorView != null)
            {
                teamCommunicatorViewModel = teamCommunicatorView.Model as TeamCommunicatorViewModel;
                if (teamCommunicatorViewModel != null &&
                    teamCommunicatorViewModel.Interaction != null)
                {
                    return teamCommunicatorViewModel.Interaction;
                }
            }

            else if (tcPopupInteractionView != null)
            {
                teamCommunicatorViewModel = tcPopupInteractionView.Model as TeamCommunicatorViewModel;
                if (teamCommunicatorViewModel != null)
                {
                    // In the popup, the plain Interaction is returned only when no bundle is
                    // attached.
                    if (teamCommunicatorViewModel.Interaction != null && teamCommunicatorViewModel.InteractionsBundle == null)
                    {
                        return teamCommunicatorViewModel.Interaction;
                    }
                    if (teamCommunicatorViewModel.InteractionsBundle != null)
                    {

                        // With a bundle, an "Interaction" entry in ContextI wins over the bundle's
                        // MainInteraction. MainInteraction is used only when the bundle's
                        // Interactions list is also non-null, and null is returned otherwise.
                        if (ContextI != null)
                        {
                            var ix = ContextI.TryGetValue("Interaction") as IInteraction;
                            if (ix != null)
                            {
                                return ix;
                            }
                        }

                        if (teamCommunicatorViewModel.InteractionsBundle.Interactions != null &&
                            teamCommunicatorViewModel.InteractionsBundle.MainInteraction != null)
                        {
                            return teamCommunicatorViewModel.InteractionsBundle.MainInteraction;
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the interaction id if any (see GetInteraction()).
        /// </summary>
        /// <returns></returns>
        public String GetInteractionId()
        {
            // Uses the same precedence as GetInteraction and also reassigns
            // teamCommunicatorViewModel. It returns null when neither view is set or the chosen
            // model has no id.
            if (teamCommunicatorView != null)
            {
                teamCommunicatorViewModel = teamCommunicatorView.Model as TeamCommunicatorViewModel;
                if (teamCommunicatorViewModel != null &&
                     teamCommunicatorViewModel.InteractionId != null)
                {
                    return teamCommunicatorViewModel.InteractionId;
                }
            }
            else if (tcPopupInteractionView != null)
            {
                teamCommunicatorViewModel = tcPopupInteractionView.Model as TeamCommunicatorViewModel;
                if (teamCommunicatorViewModel != null &&
                     teamCommunicatorViewModel.InteractionId != null)
                {
                    return teamCommunicatorViewModel.InteractionId;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true only when a consultations object exists and its busy list for this object
        /// contains the media. A null busy list counts as not busy.
        /// </summary>
        private static bool IsInListBusy(ActiveConsultations meActiveConsultation, object objectTC, eMedia media)
        {
            if (meActiveConsultation != null)
            {
                List<eMedia> liste = meActiveConsultation.WhatMediaIsBusy(objectTC as ObjectTC);
                if (liste != null)
                {
                    return liste.Contains(media);
                }
            }
            return false;
        }

        /// <summary>
        /// Gets all actions media possible.
        /// </summary>
        /// <returns></returns>
        public List<RequestedAction> GetAllActionsMediaPossible()
        {
            // With a null object, no type cast matches, so the target falls to the custom-contact
            // branch and no DestinationDisplayName is added.
            return GetAllActionsMediaPossible(null);
        }

        /// <summary>
        /// Gets all actions media possible.
        /// </summary>
        /// <param name="objectTC">The object TC.</param>
        /// <returns></returns>
        public List<RequestedAction> GetAllActionsMediaPossible(IObjectTC objectTC)
        {
            // The result stays null when neither host view is set or the view model cannot be
            // obtained, so callers must check for null.
            List<RequestedAction> LRequestedActionsList = null;

            if (teamCommunicatorView != null || tcPopupInteractionView != null)
            {
                if (teamCommunicatorView != null)
                {
                    teamCommunicatorViewModel = teamCommunicatorView.Model as TeamCommunicatorViewModel;
                }
                // When both views are set, the popup's model wins here. This is the opposite of
                // GetInteraction, which runs next and reassigns the field from the main view.
                if (tcPopupInteractionView != null)
                {
                    teamCommunicatorViewModel = tcPopupInteractionView.Model as TeamCommunicatorViewModel;
                }

                // interactionType selects the extension query below. A non-empty value resolves
                // one extension by that name, and an empty value asks every registered extension
                // with "*".
                string interactionType = "";
                if (teamCommunicatorViewModel != null)
                {
                    // Cases are tried in order. With an interaction, its type is used, except for
                    // the Management target. With only an id, the type stays empty. With neither
                    // and a null target, the target becomes MainDialer. For the Popup target,
                    // "InteractionSearch" is used. Example: Popup target, no interaction and no id
                    // gives "InteractionSearch".
                    if (GetInteraction() != null)
                    {
                        interactionType = InteractionCurrent.Type;
                        if (ActionTarget.Management.Equals(TCActionTarget))
                        {
                            interactionType = "";
                        }
                    }
                    else if (!string.IsNullOrEmpty(GetInteractionId()))
                    {
                        if (ActionTarget.InteractionSummaries.Equals(TCActionTarget) ||
                            ActionTarget.InteractionQueues.Equals(TCActionTarget))
                        {
                            interactionType = "";
                        }
                    }
                    else if (TCActionTarget == null)
                    {
                        TCActionTarget = ActionTarget.MainDialer;
                    }
                    else if (ActionTarget.Popup.Equals(TCActionTarget))
                    {
                        interactionType = "InteractionSearch"; 
                    }

                    Dictionary<string, object> dir;
                    
                    // The context is copied so that additions do not write into ContextI. Indexer
                    // writes overwrite existing entries, but dir.Add throws ArgumentException if
                    // the copied context already holds that key.
                    IDictionary<string, object> dir2 = ContextI;
                    if (dir2 != null)
                    {
                        dir = new Dictionary<string, object>(dir2);
                    }
                    else
                    {
                        dir = new Dictionary<string, object>();
                    }

                    // These are as-casts, and the first matching branch below wins, in this order:
                    // Contact, Skill, AgentGroup, ACDQueue, InteractionQueue, RoutingPoint, agent,
                    // External.
                    IAgentTC oAgentTC = objectTC as IAgentTC;
                    Contact oContact = objectTC as Contact;
                    Skill oSkill = objectTC as Skill;
                    AgentGroup oAgentGroup = objectTC as AgentGroup;
                    RoutingPoint oRoutingPoint = objectTC as RoutingPoint;

                    InteractionQueue routingQ = objectTC as InteractionQueue;
                    ACDQueue oacdQueue = objectTC as ACDQueue;
                    ExternalTC oExternalTC = objectTC as ExternalTC;

                    // PossibleTargetAttributes : can be used by routing rules
                    // TypeDestination, TypeAgent,TypeAgentGroup,TypeSkill,TypeACDQueue,TypeInteractionQueue,TypeRoutingPoint,TypeContact,TypeCustomContact,TypeExternal                    
                    //   ObjectValue; object value (instance)
                    // AdditionalTargetInformation; contains additionnal information
                    //   ContactName;  contact name
                    //  Dbids contact dbids, agent dbids (array of string)

                    RoutingBasedTarget targetType = RoutingBasedTarget.TypeDestination;
                    if (oContact != null)
                    {
                        targetType = RoutingBasedTarget.Contact;

                        // attached data
                        if (oContact.TeamComDataContacts != null && oContact.TeamComDataContacts.Count != 0)
                        {
                            // A routing-information object is resolved from the container on each
                            // call and carries the contact's data under "DataContact".
                            IRoutingBaseInformation routingBaseInformation = container.Resolve<IRoutingBaseInformation>();
                            routingBaseInformation.Context["DataContact"] = oContact.TeamComDataContacts;
                            dir["AdditionalTargetInformation"] = routingBaseInformation;
                        }
  
                        if (ActionTarget.Popup.Equals(TCActionTarget))
                        {
                            dir.Add("ContactName",  oContact.DisplayName);
                            // Dbids holds the contact Id without its first three characters.
                            // Substring throws ArgumentOutOfRangeException for an Id shorter than
                            // three characters.
                            dir.Add("Dbids", new string[] { oContact.Id.Substring(3)});
                        }                    
                        dir.Add("DestinationDisplayName", objectTC.DisplayName);
                    }
                    else if (oSkill != null)
                    {
                        targetType = RoutingBasedTarget.Skill;
                    }
                    else if (oAgentGroup != null)
                    {
                        targetType = RoutingBasedTarget.AgentGroup;
                        dir.Add("TargetValue", oAgentGroup.Name);
                    }
                    else if (oacdQueue != null)
                    {
                        targetType = RoutingBasedTarget.ACDQueue;
                    }
                    else if (routingQ != null)
                    {
                        targetType = RoutingBasedTarget.InteractionQueue;
                    }
                    else if (oRoutingPoint != null)
                    {
                        targetType = RoutingBasedTarget.RoutingPoint;
                    }
                    else if (oAgentTC != null)
                    {
                        // Agents pass their employee id, consultation media and display name to
                        // the extensions. Dbids is added only for the Popup target.
                        dir.Add("Destination", oAgentTC.EmployeeId);
                        dir.Add("AvailableMedia", ((Agent) oAgentTC).AvailableMediaForConsultationCall);
                        dir.Add("AgentName", GetAgentName(oAgentTC));
                        if (ActionTarget.Popup.Equals(TCActionTarget))
                        {
                            dir.Add("Dbids", new string[] { oAgentTC.Id});
                        }
                        targetType = RoutingBasedTarget.Agent;
                    }
                    else if (oExternalTC != null)
                    {
                        targetType = RoutingBasedTarget.External;
                    }
                    else
                    {
                        // Any object not matched above, including null, is treated as a custom
                        // contact.
                        targetType = RoutingBasedTarget.TypeCustomContact;
                        if (objectTC != null)
                        {
                            dir.Add("DestinationDisplayName", objectTC.DisplayName);
                        }
                    }
                    // TargetType is always set and overwrites any value that came from the
                    // context.
                    dir["TargetType"] = targetType;

                    IList<RequestedAction> testRequestedActions = new List<RequestedAction>();

                    if (!string.IsNullOrEmpty(interactionType))
                    {
                        // The extension is resolved by name through ContainerAccessPoint. A null
                        // result from RequestActions keeps the empty list.
                        var extentsions = ContainerAccessPoint.Container.Resolve<IInteractionControlExtension>(interactionType);
                        if (extentsions != null)
                        {
                            testRequestedActions = extentsions.RequestActions(interactionType, (ActionTarget)TCActionTarget, dir) ?? testRequestedActions;
                        } 
                    }
                    else
                    {
                        // Every registered extension is asked, and their lists are concatenated in
                        // resolution order. Null results are skipped.
                        IList<IInteractionControlExtension> extentsions = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
                        foreach (var extentsion in extentsions)
                        {
                            var listeResult = extentsion.RequestActions("*", (ActionTarget)TCActionTarget, dir);
                            if (listeResult != null)
                            {
                                testRequestedActions.AddRange(listeResult);
                            }
                        }
                    }
                   
                    // Removal happens on a copy while the original is enumerated, so the
                    // enumeration is not disturbed. Example: [A possible, B not possible, C
                    // possible] leaves [A, C], which is then sorted.
                    LRequestedActionsList = new List<RequestedAction>(testRequestedActions);
                    foreach (RequestedAction item in testRequestedActions)
                    {
                        if (!item.IsPossible)
                        {
                            LRequestedActionsList.Remove(item);
                        }
                    }
                    // The list is sorted by RequestedAction's own ordering.
                    LRequestedActionsList.Sort();
                }
            }

            return LRequestedActionsList;
        }

        /// <summary>
        /// Opennings the context menu custom.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void PreCreateSplitButtonContextMenu(object sender)
        {
            // Only SplitButton senders get a menu.
            SplitButton oSplitButton = sender as SplitButton;
            if (oSplitButton == null)
            {
                return;
            }

            // TCContextMenuOpening is raised before the menu is rebuilt, and the menu is anchored
            // below its button.
            TCContextMenuOpening = true;
            ContextMenuService.SetPlacement(oSplitButton, PlacementMode.Bottom);
            oSplitButton.ContextMenu.PlacementTarget = oSplitButton;
            oSplitButton.ContextMenu.Placement = PlacementMode.Bottom;
            ObjectTC oContactSelected = oSplitButton.DataContext as ObjectTC;
          
            oSplitButton.ContextMenu.SetValue(AutomationProperties.AutomationIdProperty, "MenuTeamCommunicator"); 
            oSplitButton.ContextMenu.IsKeyboardFocusWithinChanged += ContextMenu_IsKeyboardFocusWithinChanged;
            // Items are cleared and rebuilt each time the menu is prepared.
            oSplitButton.ContextMenu.Items.Clear();
            if (teamCommunicatorView != null || tcPopupInteractionView != null)
            {
                if (teamCommunicatorView != null)
                {
                    teamCommunicatorViewModel = teamCommunicatorView.Model as TeamCommunicatorViewModel;
                }
                if (tcPopupInteractionView != null)
                {
                    teamCommunicatorViewModel = tcPopupInteractionView.Model as TeamCommunicatorViewModel;
                }

                if (teamCommunicatorViewModel != null)
                {
                    List<RequestedAction> LRequestedActionsList = GetAllActionsMediaPossible(oContactSelected);

                    if (LRequestedActionsList != null && LRequestedActionsList.Count > 0 && oSplitButton.ContextMenu.Items.Count > 0)
                    {
                        oSplitButton.ContextMenu.Items.Add(new Separator());
                    }
                    // The wait cursor is shown while AskPrimaryMedia runs and is reset to the
                    // arrow afterwards.
                    this.Cursor = Cursors.Wait;
                    AskPrimaryMedia(sender);
                    this.Cursor = Cursors.Arrow;
                    // Action items are generated only when the button's DataContext is an
                    // ObjectTC.
                    if (oContactSelected != null)
                    {
                        GeneratePartyMenuItem(oSplitButton.ContextMenu, LRequestedActionsList, oContactSelected);
                    }
                }
                #region Favorites
                // Favorites section: external entries that are not managed as favorites get no
                // favorites items.
                ExternalTC oExternalTC = oContactSelected as ExternalTC;
                if (oExternalTC != null && !oExternalTC.IsManagedFavorit)
                {
                    return;
                }

                // to detect if it's a search 
                VirtualizingStackPanel vsp = Utils.FindParent<VirtualizingStackPanel>(oSplitButton);
                // Entries displayed under a corporate category get no favorites items.
                if (oContactSelected != null &&
                    oContactSelected.Categories != null &&
                    !string.IsNullOrEmpty(oContactSelected.DisplayCategory) &&
                    oContactSelected.Categories.IsCorporate(oContactSelected.DisplayCategory)
                    )
                {
                    return;
                }

                // && binds tighter than ||, so this reads: default mode, OR favorites mode with no
                // panel ancestor, OR historic mode. In those cases, entries whose categories are
                // not the no-corporate kind get no favorites items. Example: favorites mode inside
                // a panel skips this check.
                if (ShowMode == ModeTeamCommunicator.defaultMode || (vsp  == null && ShowMode == ModeTeamCommunicator.showFavorites || ShowMode == ModeTeamCommunicator.showHistoric))
                {
                    if (oContactSelected != null &&
                    oContactSelected.Categories != null &&
                     !oContactSelected.Categories.IsNoCorporate())
                    {
                        return;
                    }
                }


                // Favorites items appear only when both the manage and the view options are
                // enabled.
                if (TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canManageFavorites"] &&
                    TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"])
                {
                    // its okay, give to user the possibility to see (as a user preference feature) the favorites in TC search screen without the categories
                    // the minus is : we can see corporate and pesonal objects, and we can't add to favorites corporate item!

                    // create an action : to remove , to add or to edit favorites
                    if (!oSplitButton.ContextMenu.Items.IsEmpty)
                    {
                        oSplitButton.ContextMenu.Items.Add(new Separator());
                    }
                    // A favorite gets Remove, plus Modify unless its runtime type name is exactly
                    // ObjectTC (compared case-insensitively). Any other entry gets Add.
                    if (oContactSelected != null &&
                        (oContactSelected.Favorite == eFavoritePerson.Favorite))
                    {
                        oSplitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemRemoveFromFavorites, null, "TeamCommunicator.Images.Favorite.Remove",
                            new StructActionContact(TeamCommunicatorAction.RemoveFromFavorites, oContactSelected, null)));
                        if (string.Compare(oContactSelected.GetType().Name, "ObjectTC", true) != 0)
                        {
                            oSplitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemModifyFavorites, null, "TeamCommunicator.Images.Favorite.Edit",
                                new StructActionContact(TeamCommunicatorAction.ModifyToFavorites, oContactSelected, null)));
                        }
                    }
                    else
                    {
                        // no possibility to add favorite to corporate
                        oSplitButton.ContextMenu.Items.Add(CreateMenuItem(LabelMenuItemAddToFavorites, null, "TeamCommunicator.Images.Favorite.Add",
                            new StructActionContact(TeamCommunicatorAction.AddToFavorites, oContactSelected, null)));
                    }
                }
                #endregion
            }
        }

        #region WhatMediaIsBusy and IsAllowThisMedia

        /// <summary>
        /// Whats the media is busy.
        /// </summary>
        /// <param name="oAgent">The o agent.</param>
        /// <returns></returns>
        public static List<eMedia> WhatMediaIsBusy(ObjectTC oAgent)
        {
            List<eMedia> liste = new List<eMedia>();
            var objAgent = ContainerAccessPoint.Container.Resolve<IAgent>();

            return liste;
        }


        /// <summary>
        /// Determines whether [is allow this media] [the specified type media].
        /// </summary>
        /// <param name="typeMedia">The type media.</param>
        /// <returns></returns>
        public static bool IsAllowThisMedia(eMedia typeMedia)
        {
            // Each of voice, IM, email and chat needs the matching capacity string on the agent. A
            // null agent refuses all four.
            var objAgent = ContainerAccessPoint.Container.Resolve<IAgent>();


            if (typeMedia == eMedia.Voice)
            {
                if ((objAgent == null || !objAgent.HasMediaCapacity("voice")))
                {
                    return false;
                }
            }
            if (typeMedia == eMedia.IM)
            {
                if ((objAgent == null || !objAgent.HasMediaCapacity("im")))
                {
                    return false;
                }
            }
            if (typeMedia == eMedia.Email)
            {
                if ((objAgent == null || !objAgent.HasMediaCapacity("email")))
                {
                    return false;
                }
            }

            if (typeMedia == eMedia.Chat)
            {
                if ((objAgent == null || !objAgent.HasMediaCapacity("chat")))
                {
                    return false;
                }
            }

            // Video is never allowed.
            if (typeMedia == eMedia.Video)
            {
                return false;
            }

            // A second gate applies: voice also needs the canMakeCall option, and IM needs the
            // canMakeIM option. Other media pass both gates. Example: Email with an "email"
            // capacity returns true whatever the options are.
            if (typeMedia == eMedia.Voice && (WindowsOptions.Default == null || !((Options)WindowsOptions.Default).Task["InteractionWorkspace.Voice.canMakeCall"]) ||
                typeMedia == eMedia.IM && (WindowsOptions.Default == null || !TeamCommunicatorOptions.Default.Task["InteractionWorkspace.IM.canMakeIM"]))
            {
                return false;
            }

            return true;
        }
        #endregion


        #region Custom ContextMenu Method

        /// <summary>
        /// Builds the menu item.
        /// </summary>
        /// <param name="Header">The header.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <param name="UriImage">The image.</param>
        /// <param name="sActionContact">The action and its contact.</param>
        /// <returns></returns>
        private MenuItem CreateMenuItem(string Header, string tooltip, string UriImage, StructActionContact sActionContact)
        {
            MenuItem oMItem = new MenuItem();

            oMItem.Header = Header;
            // The icon is a 16x16 image whose Source is the UriImage key.
            MagicImageUidByImageUrl image = new MagicImageUidByImageUrl();
            image.Height = 16;
            image.Width = 16;
            image.Stretch = Stretch.UniformToFill;
            image.Source = UriImage;
            oMItem.Icon = image;

            // Tag carries the action and its contact, and every item built here sends its Click to
            // OnClickContextMenu.
            oMItem.Tag = sActionContact;

            // A null or empty tooltip leaves the item without one.
            if (!string.IsNullOrEmpty(tooltip))
            {
                oMItem.ToolTip = tooltip;
            }

            oMItem.Click += OnClickContextMenu;
            return oMItem;
        }
        #endregion



        /// <summary>
        /// Determines whether [is possible target] [the specified tab routing based target].
        /// </summary>
        /// <param name="tabRoutingBasedTarget">The tab routing based target.</param>
        /// <param name="typeObject">The type object.</param>
        /// <returns>
        /// 	<c>true</c> if [is possible target] [the specified tab routing based target]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPossibleTarget(IList<RoutingBasedTarget> tabRoutingBasedTarget, string typeObject)
        {
            // A null list allows no target.
            if (tabRoutingBasedTarget == null)
            {
                return false;
            }

            // The count is read once into i before the loop.
            for (int i = tabRoutingBasedTarget.Count, j = 0; j < i; ++j)
            {
                // Enum names are compared as strings. TypeDestination also acts as a wildcard, but
                // only for ObjectTC, CustomContact and ActiveVoiceConsultation. Example:
                // [TypeDestination] accepts "CustomContact" but rejects "Skill", while [Skill]
                // accepts "Skill".
                if (tabRoutingBasedTarget[j].ToString() == typeObject ||
                    (typeObject == "ObjectTC" && tabRoutingBasedTarget[j].ToString() == "TypeDestination" ||
                    typeObject == "CustomContact" &&  tabRoutingBasedTarget[j].ToString() == "TypeDestination" ||
                    typeObject == "ActiveVoiceConsultation" && tabRoutingBasedTarget[j].ToString() == "TypeDestination"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether [is possible external target] [the specified possible external target].
        /// </summary>
        /// <param name="possibleExternalTarget">The possible external target.</param>
        /// <param name="externalTC">The external TC.</param>
        /// <returns>
        /// 	<c>true</c> if [is possible external target] [the specified possible external target]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPossibleExternalTarget(IList<string> possibleExternalTarget, ExternalTC externalTC)
        {
            // A null list, a null entry or a null SubType yields false, so an entry qualifies only
            // when its SubType is listed.
            if (possibleExternalTarget == null)
            {
                return false;
            }

            if (externalTC == null)
            {
                return false;
            }

            if (externalTC.SubType == null)
            {
                return false;
            }

            //  It's now case sensitive.
            if (!possibleExternalTarget.Contains(externalTC.SubType))
            {
                return false;
            }

            return true;
        }
    }
}
