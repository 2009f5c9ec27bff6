/*
 * Maintains the advanced-search criteria of the contact history view, sets the view up from
 * configuration options, and reacts to events sent to it. Criteria live in a flat list
 * (_ConditionToSearchValueList) and, when attribute groups are configured, also in a grouped list
 * (_ConditionGroupToSearchValueList). Groups in that list are matched by the group's FieldName.
 * Init fills both lists with default criteria through AddCriteriaToGrouppedList, and
 * RemoveCriteriaFromGrouppedList later removes a criterion and moves keyboard focus through
 * SetFocusOnRemoveCriteria. ActionEventHandler reads one GenericEvent in three separate passes:
 * connection and place state from two source ids, application actions on interactions and history
 * loading, and container-view action start and completion for the alert section.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView.xaml
    /// </summary>
    public partial class ContactHistoryView : System.Windows.Controls.UserControl, IMyContactHistoryView
    {
        #region CODE FOR ADVANCED SEARCH - CRITERIA LISTING
        #region GROUPING OF ADVANCED SEARCH CRITERIA -> xamlAddCriteriaToGrouppedList/xamlRemoveCriteriaFromGrouppedList

        /// <summary>
        /// Gets the list of adv. search criteria if a AdvSearchContactGroup for a given group is available.
        /// Used as helper funtion to add new criteria at the right place or to add a new AdvSearchContactGroup.
        /// </summary>
        /// <param name="group">The group whose adv. search criteria are of interest.</param>
        /// <returns>Null or the list of adv. search criteria.</returns>
        private ObservableCollection<IAdvancedSearchContact> GetAdvancedGroupAvailable(IContactAttributeField group)
        {
            // Groups are matched by FieldName string equality, not by object identity, so the
            // first group whose field name matches wins. AddCriteriaToGrouppedList creates the
            // list before it calls this helper.
            foreach (IAdvancedSearchContactGroup asCriteriaGroup in _ConditionGroupToSearchValueList)
            {
                if (asCriteriaGroup.Group.FieldName == group.FieldName)
                {
                    return asCriteriaGroup.GroupContent;
                }
            }
            // Null means no group with that field name exists yet. AddCriteriaToGrouppedList only
            // calls this after IsAdvancedGroupAvailable returned true, so in that path the result
            // is not null.
            return null;
        }

        /// <summary>
        /// Answers the questions if a AdvSearchContactGroup for a given group is available.
        /// Used as helper funtion to add new criteria at the right place or to add a new AdvSearchContactGroup.
        /// </summary>
        /// <param name="group">The group whose adv. search criteria are of interest.</param>
        /// <returns>True if the a AdvSearchContactGroup for the given group is available.</returns>
        private bool IsAdvancedGroupAvailable(IContactAttributeField group)
        {
            // Uses the same FieldName lookup as GetAdvancedGroupAvailable, but only reports
            // whether a match exists.
            foreach (IAdvancedSearchContactGroup asCriteriaGroup in _ConditionGroupToSearchValueList)
            {
                if (asCriteriaGroup.Group.FieldName == group.FieldName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a new adv. search criteria. If a AdvSearchContactGroup for the given group is not available, generate one.
        /// </summary>
        /// <param name="group">The given group for the criteria.</param>
        /// <param name="search">The new adv. search criteria to add.</param>
        private void AddCriteriaToGrouppedList(IContactAttributeField group, IAdvancedSearchContact search)
        {
            bool showGroupName = true;
            IOrganizedAttributes organizedAttributes = Model.GetInteractionContactAttributes().AttributeGroups;
            // Group headers are hidden only when exactly one valid group exists: a count of 1
            // gives false, while 3 groups, 0 groups or a null organizedAttributes leave it true.
            if (organizedAttributes != null && organizedAttributes.GetValidGroups().Length == 1) // if only one group don't show the group names
                showGroupName = false;

            // Created on first use, so the first default criterion that Init adds also creates the
            // grouped list.
            if (_ConditionGroupToSearchValueList == null)
            {
                _ConditionGroupToSearchValueList = new ObservableCollection<IAdvancedSearchContactGroup>();
            }
            // A new group starts with this criterion as its only item. Its showGroupName value is
            // fixed when the group is built, so later changes in the number of groups don't affect
            // groups that already exist.
            if (IsAdvancedGroupAvailable(group) == false)
            {
                ObservableCollection<IAdvancedSearchContact> criteriaGroup = new ObservableCollection<IAdvancedSearchContact>();
                criteriaGroup.Add(search);
                _ConditionGroupToSearchValueList.Add(new AdvancedSearchContactGroup(showGroupName, group, criteriaGroup));
            }
            else
            {
                // The criterion is appended at the end of the existing group's content, so its
                // position reflects the order in which it was added.
                GetAdvancedGroupAvailable(group).Add(search);
            }
        }

        /// <summary>
        /// Removes an adv. search criteria.
        /// If the adv. search criteria were the last criteria in the group, the group will be removed as well.
        /// </summary>
        /// <param name="group">The group of the adv. search criteria</param>
        /// <param name="search">The adv. search criteria to remove.</param>
        private void RemoveCriteriaFromGrouppedList(IContactAttributeField group, IAdvancedSearchContact search)
        {
            IAdvancedSearchContactGroup asCriteriaGroupMatchingin = null;
            int deleteCriteriaIndex = -1;
            int groupIndex = -1;
            // Defaults to 0, so if the first criterion of a group is deleted, focus goes to the
            // item at index 0, which after the removal is the one that followed it.
            int focusCriteriaIndex = 0;

            foreach (IAdvancedSearchContactGroup asCriteriaGroup in _ConditionGroupToSearchValueList)
            {
                // Both conditions must hold: same group field name, and the exact criterion must
                // be in that group's content. Only the first matching group is changed.
                if (asCriteriaGroup.Group.FieldName == group.FieldName && asCriteriaGroup.GroupContent.Contains(search))
                {
                    asCriteriaGroupMatchingin = asCriteriaGroup;
                    groupIndex = _ConditionGroupToSearchValueList.IndexOf(asCriteriaGroup);
                    deleteCriteriaIndex = asCriteriaGroup.GroupContent.IndexOf(search);
                    groupIndex = _ConditionGroupToSearchValueList.IndexOf(asCriteriaGroup);
                    deleteCriteriaIndex = asCriteriaGroup.GroupContent.IndexOf(search);
                    // The indices are captured before the removal, so they still describe where
                    // the removed criterion sat.
                    asCriteriaGroup.GroupContent.Remove(search);
                    OnPropertyChanged("ListConditionGroupToSearch");
                    // Only the inner GroupContent is changed inside the loop, and the loop stops
                    // right after, so the outer list is never changed while it is being
                    // enumerated.
                    break;
                }
            }
            if (asCriteriaGroupMatchingin != null)
            {
                // Looks the group up again by field name to find out whether the removal left it
                // empty.
                ObservableCollection<IAdvancedSearchContact> listAdvancedSearchContact = GetAdvancedGroupAvailable(group);
                if (listAdvancedSearchContact != null && listAdvancedSearchContact.Count==0)
                {
                    // An empty group is dropped from the grouped list entirely, and focus moves to
                    // the more-criteria button because the group's own controls are gone.
                    _ConditionGroupToSearchValueList.Remove(asCriteriaGroupMatchingin);
                    SplitButtonMoreCriteriaAction.Focus();
                    Keyboard.Focus(SplitButtonMoreCriteriaAction);
                }
            }
            // Counts the group rows still displayed. Any remaining row means focus is moved to a
            // neighbouring criterion instead of the more-criteria button.
            if (ListViewConditionToSearch.Items.Count > 0)
            {
                if (deleteCriteriaIndex > 0) // normal case
                {
                    // Focus goes to the previous criterion. For example, deleting index 2 focuses
                    // index 1, while deleting index 0 keeps focusCriteriaIndex at 0.
                    focusCriteriaIndex = deleteCriteriaIndex - 1;
                }
			    
				try
                {
                    // Any exception raised while locating containers or templates is logged at
                    // debug level and swallowed, so a removal never fails because of focus
                    // handling.
                    SetFocusOnRemoveCriteria(groupIndex, focusCriteriaIndex, group);
                }
                catch (Exception ex)
                {
                    log.Debug("Delete Criteria Exception:"+ex.Message);
                }
                
            }
            else // if there is no criteria/group anymore, set the focus on the more-criteria button
            {
                // Focus is moved only when the focus scope of the more-criteria button reports a
                // focused element.
                var focusedElement = FocusManager.GetFocusedElement(SplitButtonMoreCriteriaAction); 
                if (focusedElement != null) // if CriteriumAction doesn't have the focus = mouse-usage = don't set the focus
                {                    
                    SplitButtonMoreCriteriaAction.Focus();
                    Keyboard.Focus(SplitButtonMoreCriteriaAction);                    
                }                       
            }
        }

        /// <summary>
        /// Sets focus on items "after" delete of an AdvSearchContactGroup.
        /// </summary>        
        /// <param name="groupIndex">The index of the deleted AdvSearchContactGroup</param>
        /// <param name="criteriaIndex">The index of the deleted advSearchContact</param>
        /// <param name="group">The group of the adv. search criteria</param>
        private void SetFocusOnRemoveCriteria(int groupIndex, int criteriaIndex, IContactAttributeField group)
        {              
            // Fetched before the template lookups, and null when the group was removed from the
            // grouped list.
            ObservableCollection<IAdvancedSearchContact> listAdvancedSearchContact = GetAdvancedGroupAvailable(group);
            
            // These lookups run outside the local try, so their exceptions reach the caller's
            // catch. They find the "Criteria" ItemsControl that the AdvancedSearchContactGroup
            // data template creates inside the group row at groupIndex.
            ContentPresenter container = (ContentPresenter)ListViewConditionToSearch.ItemContainerGenerator.ContainerFromIndex(groupIndex);
            DataTemplateKey templateKey = new DataTemplateKey(typeof(AdvancedSearchContactGroup));
            DataTemplate template = this.FindResource(templateKey) as DataTemplate;
            ItemsControl theItemsControl = template.FindName("Criteria", container) as ItemsControl;
            
            try
            {              
                // The container of the criterion that should take focus, looked up by its index
                // within the group's ItemsControl.
                ContentPresenter containerCriteria = (ContentPresenter)theItemsControl.ItemContainerGenerator.ContainerFromIndex(criteriaIndex);                                
                
                DataTemplateKey templateKeyCriteria = new DataTemplateKey(typeof(AdvancedSearchContact));
                DataTemplate templateCriteria = this.FindResource(templateKeyCriteria) as DataTemplate;
                                
                // With at most one group row and at most one criterion left in this group, the
                // more-criteria button takes focus. A null list fails this test and falls through
                // to the delete-button branch.
                if (ListViewConditionToSearch.Items.Count <= 1 && listAdvancedSearchContact != null && listAdvancedSearchContact.Count <= 1)
                {                    
                    SplitButtonMoreCriteriaAction.Focus();
                    Keyboard.Focus(SplitButtonMoreCriteriaAction);
                }
                else
                {                    
                    // Finds the "ButtonDelete" element of the AdvancedSearchContact template
                    // inside the neighbouring criterion's container and gives it both logical and
                    // keyboard focus.
                    Button buttonAdvSearchContactGroup = templateCriteria.FindName("ButtonDelete", containerCriteria) as Button;
                    buttonAdvSearchContactGroup.Focus();
                    Keyboard.Focus(buttonAdvSearchContactGroup);
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text rather than only the message, unlike the caller's
                // catch.
                log.Debug("Template Not Found Exception:\n" + ex.ToString());
            }
        }

        #endregion GROUPING OF ADVANCED SEARCH CRITERIA -> xamlAddCriteriaToGrouppedList/xamlRemoveCriteriaFromGrouppedList
        #endregion CODE FOR ADVANCED SEARCH - CRITERIA LISTING

        #region Init ContactHistoryView

        /// <summary>
        /// Sets up the view in a fixed order. Filters, page size and collections come first, then
        /// the default criteria, then the bound lists and handlers. ListConditionToSearch's
        /// CollectionChanged handler is attached last, so the criteria added during Init never
        /// trigger SaveRecentAdvancedSearchFields.
        /// </summary>
        public void Init()
        {
            // Every new view starts in match-all mode, with match-any off.
            MatchAllCondition = true;
            MatchAnyCondition = false;

			// set the default time filter
            if (ContactMode != "InteractionSearch")
            {
                // The default period depends on mode. InteractionSearch mode uses the global
                // default. Otherwise, the owner-id scope uses the "my history" default and any
                // other scope uses the history default.
                if (Model.IsContactOwnerIdScope)
                {
                    PeriodTimeSearch = ContactsOptions.Default.MyHistoryDefaultTimeFilterMain;
                }
                else
                {
                    PeriodTimeSearch = ContactsOptions.Default.HistoryDefaultTimeFilterMain;
                }
            }
            else
            {
                PeriodTimeSearch = ContactsOptions.Default.GlobalDefaultTimeFilterMain;
            }
            // The slider is given the period enum as an integer, so the enum's numeric values must
            // fit the slider range.
            SliderPeriod.Value = (int)PeriodTimeSearch;

			
            TotalContactFound = 0;

            string[] possibleValuesMaxRows = ContactsOptions.Default.ListMaxRows;
            MaxRows = ContactsOptions.Default.MaxRows;
            ComboBoxMaxRows = new SelectorListStr();
            // The max-rows selector is built from the configured list of choices, with the
            // configured MaxRows as the current value. For example, MaxRows 50 selects "50".
            ComboBoxMaxRows.Init(MaxRows.ToString(), possibleValuesMaxRows);
            ComboNbRows.SelectedValue = MaxRows.ToString();
            // set the page maxsise in global model
            Model.PageMaxSize = int.Parse(ComboNbRows.SelectedValue.ToString());

            // Fixed value of LabelEmtpyForId.
            LabelEmtpyForId = "MediaTypeId";

			// grid view (list view) for the 3 columns (id, from, subject) : 
			//    build a model for the items (= rows) : ObservableCollectionContactDirectory
            ObservableCollectionContactDirectory = new ObservableCollection<IIWInteraction>();

			// tree view for one column(from), subject below it :
			//    build a model for the items : ObservableCollectionContactDirectoryTree
		    Model.InteractionItems = new SortableObservableCollection<IInteractionItemViewModel>();
			Model.InteractionItemsConstruction = new SortableObservableCollection<IInteractionItemViewModel>();

            // build the list of columns to display in the history list
            Model.GetInteractionContactAttributes().GetValidHistoryDisplayedColumns(Model.GetHistoryContext());

            // Configured attribute lists used below: searchable fields, default advanced fields,
            // generic match operators, date operators and status operators.
            IContactAttributeField[] possibleBasicAndAdvancedSearchFilter = Model.GetInteractionContactAttributes().GetValidHistorySearchAttributes();
            IContactAttributeField[] possibleAdvancedDefaultSearchFilter = Model.GetInteractionContactAttributes().GetValidHistoryAdvancedDefaultSearchAttributes();
            IContactAttributeField[] possibleMatchFilter = Model.GetInteractionContactAttributes().GetValidHistorySearchTypes();            
            IContactAttributeField[] possiblePeriodicityFilter = Model.GetInteractionContactAttributes().GetValidHistoryDateSearchTypes();
            IContactAttributeField[] possibleStatusFilter = Model.GetInteractionContactAttributes().GetValidHistoryStatusSearchTypes();
            IContactAttributeField[] possibleGroups = null;
            // Casts to the concrete InteractionContactAttributes to reach AttributeGroups. When it
            // is null, every default criterion is built without a group.
            IOrganizedAttributes organizedAttributes = ((InteractionContactAttributes)Model.GetInteractionContactAttributes()).AttributeGroups;
            if (organizedAttributes != null)
            {
                possibleGroups = organizedAttributes.GetValidGroups();
            }
			

            // Default view mode
            TypeContactDirectory = TypeContactHistoryView.ListAndBasicSearch;

			
			// listingContactHistoryView : Specifies the source collection.
			// It's combined with a GridView for list view and a HierarchicalDataTemplate for the tree view.
            listingContactHistoryView = (CollectionViewSource)this.Resources["listingContactHistoryView"];

            // Initialise the search conditions from the configuration options selectable by users.
            if (possibleBasicAndAdvancedSearchFilter != null && possibleAdvancedDefaultSearchFilter != null)
            {
                // One default criterion is built for each configured default advanced field, in
                // configured order. Fields that are not also in the searchable list are skipped.
                for (int j = 0; j < possibleAdvancedDefaultSearchFilter.Length; j++)
                {

                    IContactAttributeField fieldAdvSearchAttribute = possibleAdvancedDefaultSearchFilter[j];

                    // A field-specific operator list is tried first, then the custom-attribute
                    // variant. Null from both means the operator list is chosen below from the
                    // field name.
                    IContactAttributeField[] possibleFilter = ((InteractionContactAttributes)Model.GetInteractionContactAttributes()).GetValidHistoryCustomSearchTypes(possibleAdvancedDefaultSearchFilter[j].FieldName);
                    if (possibleFilter == null)
                    {
                        possibleFilter = ((InteractionContactAttributes)Model.GetInteractionContactAttributes()).GetValidHistoryCustomSearchTypesForCustomAttributes(possibleAdvancedDefaultSearchFilter[j].FieldName);
                    }

                    bool isInListBasicAndAdvanced = false;

                    // Linear search by FieldName. A match lets this field become a default
                    // criterion.
                    for (int i = 0; i < possibleBasicAndAdvancedSearchFilter.Length; i++)
                    {
                        if (possibleBasicAndAdvancedSearchFilter[i].FieldName == possibleAdvancedDefaultSearchFilter[j].FieldName)
                        {
                            isInListBasicAndAdvanced = true;
                            break;
                        }
                    }


                    if (isInListBasicAndAdvanced == true)
                    {
                        AdvancedSearchContact advancedSearchContact = new AdvancedSearchContact();
                        IContactAttributeField[] possibleGroup = null;
                        IContactAttributeField comboField = null;
                        SelectorListString selectorGroupSearchAttribute = null;
                        IContactAttributeField[] possibleGroupAttribute = null;
                        IContactAttributeField currentField = null;
                        try
                        {
                            if (organizedAttributes != null && possibleGroups != null)
                            {
                                // Only the first group the field belongs to is used. The group
                                // selector offers all valid groups, with that first group
                                // preselected.
                                possibleGroup = organizedAttributes.GetGroups(fieldAdvSearchAttribute);
                                if (possibleGroup != null && possibleGroup.Length > 0)
                                {
                                    selectorGroupSearchAttribute = new SelectorListString();
                                    possibleGroupAttribute = organizedAttributes.GetGroupAttributeFields(possibleGroup[0].FieldName);
                                    currentField = organizedAttributes.GetAttributeForGroupFromName(possibleGroupAttribute, fieldAdvSearchAttribute.FieldName);
                                    selectorGroupSearchAttribute.Init(possibleGroup[0], possibleGroups);
                                    comboField = possibleGroup[0];
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while resolving groups is logged. The criterion is then
                            // built without a group selector, because selectorGroupSearchAttribute
                            // or currentField stays null.
                            log.Debug("Group Search Exception:\n" + ex.ToString());
                        }

                        SelectorListString selectorSearchAttribute = new SelectorListString();
						// we know the default field name, but we still need to index in the list of possibleFilter
                        if (selectorGroupSearchAttribute != null && possibleGroupAttribute != null && currentField != null)
                        {
                            selectorSearchAttribute.Init(currentField, possibleGroupAttribute);
                        }
                        else
                        {
                            selectorSearchAttribute.Init(fieldAdvSearchAttribute, possibleBasicAndAdvancedSearchFilter);
                        }

                        SelectorListString selectorMatchAttribute = new SelectorListString();
                        // Operator lists are chosen in priority order: field-specific, then any
                        // field name containing "Date" (so "StartDate" gets date operators), then
                        // exactly "Status", then the generic match list. The first entry of the
                        // chosen list is always the default selection.
                        if (possibleFilter != null)
                        {
                            // Advanced Search : initialize the selector 
                            selectorMatchAttribute.Init(possibleFilter[0], possibleFilter);
                        }
                        else if (possibleAdvancedDefaultSearchFilter[j].FieldName.Contains("Date"))
                        {
                            // Advanced Search Date : initialize the selector (Eg: on, after, before)
                            selectorMatchAttribute.Init(possiblePeriodicityFilter[0], possiblePeriodicityFilter);
                        }
                        else if (possibleAdvancedDefaultSearchFilter[j].FieldName.Equals("Status"))
                        {
                            // Advanced Search Status : initialize the selector (Eg: started, closed)
                            selectorMatchAttribute.Init(possibleStatusFilter[0], possibleStatusFilter);
                        }
                        else
                        {
                            // Advanced Search : initialize the selector (Eg: Starts with, Equals, Not Equals)
                            selectorMatchAttribute.Init(possibleMatchFilter[0], possibleMatchFilter);
                        }

                        if (selectorGroupSearchAttribute != null)
                        {
                            // Picks the Init overload with or without a group selector. The search
                            // value always starts empty.
                            advancedSearchContact.Init(selectorGroupSearchAttribute, selectorSearchAttribute, selectorMatchAttribute, "");
                        }
                        else
                        {
                            advancedSearchContact.Init(selectorSearchAttribute, selectorMatchAttribute, "");
                        }
                        // Keeps a copy of the starting value in ValueFieldMemo.
                        advancedSearchContact.ValueFieldMemo = advancedSearchContact.ValueField;

                        // advancedSearchContact is added to the list [_ConditionToSearchValueList].
						// ListConditionToSearch is for Customize list of fields to search.
                        _ConditionToSearchValueList.Add(advancedSearchContact);
                        // comboField is set only when a group resolved, so ungrouped criteria
                        // appear only in the flat list.
                        if (comboField != null && advancedSearchContact != null)
                        {
                            AddCriteriaToGrouppedList(comboField, advancedSearchContact); // comboField is the group the advancedSearchContact is added
                        }
                    }
                }
            }
		
        	// Publishes the two lists through the properties the view binds to.
        	ListConditionToSearch = _ConditionToSearchValueList;
        	ListConditionGroupToSearch = _ConditionGroupToSearchValueList;

            // These handlers are attached to the collection instances created above. A collection
            // replaced later would not carry them.
            ObservableCollectionContactDirectory.CollectionChanged += new NotifyCollectionChangedEventHandler(ObservableCollectionContactDirectory_CollectionChanged);
            Model.InteractionItemsConstruction.CollectionChanged += new NotifyCollectionChangedEventHandler(ObservableCollectionContactDirectoryTree_CollectionChanged);

        	// for whatever senario the selector changed, need to reset myContactHitory new advanced search
            UpdateAdvancedSearchContact();

            // update the search field list when a change happend
            ((ObservableCollection<IAdvancedSearchContact>)ListConditionToSearch).CollectionChanged += ContactHistoryView_CollectionChanged;
        }


        /// <summary>
        /// Any add, remove or replace in ListConditionToSearch saves the current advanced-search
        /// fields as the recent ones.
        /// </summary>
        void ContactHistoryView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("ConditionList Changed");
            }
            SaveRecentAdvancedSearchFields();
        }
	
        /// <summary>
        /// Handles the SelectionChanged event of the ComboNbRows control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void ComboNbRows_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised before the control is loaded are ignored, so no search
            // starts then. Once loaded, every change restarts the search, and a null selection
            // keeps the previous page size.
            if(IsLoaded)
            {
                if(ComboNbRows.SelectedValue!=null)
                {
                    // int.Parse requires the selected value to be numeric text, for example "100"
                    // gives a page size of 100.
                    Model.PageMaxSize = int.Parse(ComboNbRows.SelectedValue.ToString());
                }                 
                // refresh the list
                StartSearch();
            }
        }

        #endregion Init ContactHistoryView


        #region ActionEventHandler

        /// <summary>
        /// Returns early while there is no Model. Objects that are not GenericEvent pass through
        /// all three passes without effect. The same event can act in more than one pass, because
        /// each pass filters on its own rules.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            if (Model == null)
            {
                return;
            }
            var genericEvent = EventObject as GenericEvent;
            string contextID = GestDictionnary.GetContextId(Context);
            // Platform Event...

            #region Connection
			if (genericEvent != null)
			{
                // Only events from these two sources update the connection state and the action
                // buttons.
                if (genericEvent.SourceId == ("ContactHandling") ||genericEvent.SourceId == "AgentMultimedia")
                {
	                foreach (object actionItem in genericEvent.Action)
	                {
	                    GenericAction genericAction = actionItem as GenericAction;
	                    if (genericAction != null)
	                    {
	                        string action = genericAction.Action as string;
	                        object[] actionParameters = genericAction.Parameters;
	
	                        if (action != null)
	                        {
	                            switch (action)
	                            {
	                                case "UCSConnection":
	                                {
	                                    // Either exit goes on to the next action. A non-bool value
	                                    // leaves UCSConnectionOn unchanged.
	                                    if (actionParameters == null || actionParameters.Length != 1)
	                                        continue;
	                                    object firstActionParameters = actionParameters[0];
                                        if (!(firstActionParameters is bool))
	                                        break;
	                                    UCSConnectionOn = (bool)firstActionParameters;
                                        RefreshInteractionActionButtons();
	                                    continue;
	                                }
	                                // All three place states only refresh the interaction action
	                                // buttons, and only when exactly one bool parameter is
	                                // present.
	                                case "PlaceLoggedOn":
	                                case "PlaceLoggedOff":
	                                case "PlaceOutOfService":
	                                {
	                                    if (actionParameters == null || actionParameters.Length != 1 || !(actionParameters[0] is bool))
	                                        break;
	                                    RefreshInteractionActionButtons();
	                                    break;
									}
	                            }
	                        }
	                    }
	  				}
	 			}
			}
            #endregion
            // Application Event...
			if (genericEvent != null)
			{
				// Second pass over the same actions. Here an action is handled only when it passes
				// the routing test below.
				foreach (object actionItem in genericEvent.Action)
				{
					GenericAction genericAction = actionItem as GenericAction;
					if (genericAction != null)
					{
						string action =genericAction.Action as string;
                        object[] actionParameters= genericAction.Parameters;
                        if (action != null)
						{
							// && binds tighter than ||, so the four interaction actions (created,
							// updated, deleted, UpdateContactDetailView) are handled from any
							// context. Other actions need a non-empty matching context id, a
							// target of ContactHistory or null, and TargetId equal to SubRoom. For
							// example, ClearHistoryView from another context is ignored.
							if ((genericEvent.Context != null && !string.IsNullOrEmpty(contextID) && genericEvent.Context == contextID ) && ((genericEvent.Target == "ContactHistory" || genericEvent.Target == null) && genericEvent.TargetId == SubRoom) || action == "InteractionCreated" || action == "InteractionUpdated" || action.Equals("UpdateContactDetailView") || action == "InteractionDeleted")
							{
								switch (action)
								{
									case "ClearHistoryView":
									{			
										// Clears both the detail area and the result list with its
										// counter.
										ClearInformationView();
										ClearListOrGridViewAndCounter();
										break;
									}

									case "SetAssignSearchMode":
                                    {
										if (actionParameters.Length <= 0)
											continue;
										// The first parameter is cast straight to bool. When it is
										// false nothing else happens; when true, the displayed
										// contact is dropped and the detail view cleared.
										Model.isSearchingAssignContact = (bool)actionParameters[0]; // flag used as a trigger for loading history view
										if (!Model.isSearchingAssignContact)
											continue;
										Model.DisplayedContactOfInteraction = null;
										ClearInformationView();
										break;
                                    }

									// Parameters are positional: index 0 is the contact and index
									// 1 the current interaction. Missing or mistyped entries
									// become null, and a null contact loads the history with a
									// null id.
									case "LoadHistoryView":// this action is an Invoke, used by InteractionWorkspace.
										if (actionParameters != null)
										{
											IIWContact iWContact = null;
											if (actionParameters.Length > 0)
												iWContact = actionParameters[0] as IIWContact;
											Model.DisplayedContactOfInteraction = iWContact;

											if (actionParameters.Length > 1)
												caseCurrentInteraction = actionParameters[1] as IInteraction;
											if(iWContact==null)
											{
												LoadHistoryView(null);
											}
											else
											{
												// When the view isn't loaded yet, ReAskLoading is
												// set so the load can be requested again later.
												if (IsLoaded == false)
													ReAskLoading = true;
												LoadHistoryView(iWContact.Id);
											}
											//Specific modif for PM
											IContactDetailView Panel = GetPanel("Torravan.Desktop.Modules.Contacts.ContactDetail.IContactDetailView", false) as IContactDetailView;
											if(Panel != null)
											{
												ICaseView caseView =Extensions.TryGetValue<string, object>(((IView)Panel).Context as IDictionary<string, object>, "CaseView") as ICaseView;
												if(caseView !=null)
												{
													IDictionary<string, object> dico = ((IView)caseView).Context as IDictionary<string, object>;
													if(dico != null)
														dico["ContactObject"] = iWContact;
												}
											}
											//End Specific modif for PM
										}
										else //If contact detail view is not opened, the parameters are null
										{
											Model.DisplayedContactOfInteraction = null;
											caseCurrentInteraction = null;
											LoadHistoryView(null);
										}
										break;

									case "ClearInteractionInformation":
										ClearInfoDetail();
										break;

									case "LoadInteractionInformation"://this action is an Invoke, used by InteractionWorkspace.
										// Requires exactly one parameter. A value that is not
										// IWInteractionContent reaches LoadInteractionDetail as
										// null.
										if (actionParameters != null && actionParameters.Length == 1)
										{
											var iwic = actionParameters[0] as IWInteractionContent;
											LoadInteractionDetail(iwic);
										}
										break;


									case "ShowHidePanelRight":
										// The first parameter must be a Visibility value, because
										// it is cast directly.
										VisibilityPanel2 = (Visibility)actionParameters[0];
										break;

									case "ActivedThisPanel":
										// Passes the first parameter through unchanged.
										ActivedByProgrammThisPanel(actionParameters[0]);
										break;

									case "InteractionDeleted":
										{
											if (actionParameters == null || actionParameters.Length < 1)
												continue;

											//Update ObservableCollectionContactDirectory...
											log.Debug("ActionEventHandler...  GeneralAction.InteractionDeleted received... delete corresponding interaction in contact history list.");

											// The id to delete is read from the
											// "InteractionIdToDelete" entry of the dictionary
											// passed as parameter 0.
											string interactionId = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "InteractionIdToDelete") as string;
											var message = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "HistoricMessage");
											string fromContactId;
											string toContactId;
											if(message !=null)
											{
												var msgInt = Extensions.TryGetValue<string, object>(message as IDictionary<string, object>, "HistoricMessage");
												fromContactId =	Extensions.TryGetValue<string, object>(message as IDictionary<string, object>, "FromContactId") as string;
												toContactId=	Extensions.TryGetValue<string, object>(message as IDictionary<string, object>, "ToContactId") as string;
											}

											// Removes the row, updates the selection and refreshes
											// the open, mark-done and print buttons. Finally, a
											// flag marks the cached history for refresh.
											ObjectInteractionDeleted(interactionId);
                                            MustBeSelect("InteractionDeleted", interactionId);
                                            EnabledButtonOpenMarkDonePrint();
                                            
											//mark interaction to be refreshed
											interactionDeletedCachAsToBeRefreshed = true;
											
											
											break;
										}

									case "InteractionUpdated":
										{
											if (actionParameters == null || actionParameters.Length < 1)
												continue;

											// All values come from the dictionary in parameter 0.
											// The nested "HistoricMessage" dictionary carries the
											// request type and the from and to contact ids.
											var updatedInteraction = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "ObjectInteractionToUpdate");
											var updateData = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "ObjectInteractionAttributes");
											string interactionId = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "InteractionIdToUpdate") as string;
											var message = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "HistoricMessage");
											string fromContactId=null;
											string toContactId=null;



											object msgInt=null;
											if(message !=null)
											{msgInt= Extensions.TryGetValue<string, object>(message as IDictionary<string, object>, "HistoricMessage");
											fromContactId =	Extensions.TryGetValue<string, object>(message as IDictionary<string, object>, "FromContactId") as string;
											toContactId=	Extensions.TryGetValue<string, object>(message as IDictionary<string, object>, "ToContactId") as string;
											}

											//Update ObservableCollectionContactDirectory...
											IHistoryContext hc = Model.GetHistoryContext();
											IIWInteractionContent iWInteractionContent = Model.GetInteractionContentCurrent();
											string idInteractionCurrentlySelected=null;
											if (iWInteractionContent != null && iWInteractionContent.InteractionAttributes != null)
												idInteractionCurrentlySelected = iWInteractionContent.InteractionAttributes.Id;

											// Case-move scenario: a manage-case request moved the
											// interaction away from the contact currently shown,
											// outside contact mode, while the interaction
											// workspace uses it. The history is then reloaded for
											// the destination contact.
											if (msgInt != null && msgInt is RequestType && (RequestType)msgInt == RequestType.RequestManageCaseInteraction && hc.value.ToString() == fromContactId && !GestDictionnary.IsContactMode(Context) && IsUsedByInteractionWorkspace(interactionId))
											{
												LoadHistoryView(toContactId);
											}
											else
											{
												// The same move in contact mode, or when the
												// workspace doesn't use the interaction, with a
												// different destination and outside owner scope.
												// Here the interaction is removed from the list as
												// if it were deleted.
												if (msgInt != null && msgInt is RequestType && (RequestType)msgInt == RequestType.RequestManageCaseInteraction && hc.value.ToString() == fromContactId && hc.value.ToString() != toContactId
													&& (GestDictionnary.IsContactMode(Context) || !IsUsedByInteractionWorkspace(interactionId)) && !Model.IsContactOwnerIdScope)
												{
													ObjectInteractionDeleted(interactionId);
													MustBeSelect("InteractionDeleted", interactionId);
													EnabledButtonOpenMarkDonePrint();
												}
												else if ((msgInt != null && msgInt.ToString() == "MarkDone") || ((msgInt is RequestType && (RequestType)msgInt == RequestType.RequestManageCaseInteraction) && Model != null && Model.IsContactOwnerIdScope))
												{
													var moditem= updatedInteraction as IIWInteractionContent ;
													var att = updateData as InteractionAttributes;
													if (moditem != null)
														ObjectInteractionUpdated(interactionId, moditem);
													else if (att != null)
														ObjectInteractionUpdated(interactionId, att);
													else
														ObjectInteractionUpdated(interactionId, (IIWInteractionContent)null);
												}

											}

											// Runs after every branch above, so selection and
											// buttons reflect the new list.
											MustBeSelect("InteractionUpdated", interactionId);
											EnabledButtonOpenMarkDonePrint();
											

                                            // Update interaction Content to perform actions for this interaction: see toolbar on top right of contact details
                                            RefreshInteractionActionButtons();
                                            

                                            // The detail is re-fetched only when the grid is
                                            // visible and its selected row is a DataRowView. The
                                            // row's first column must also be a string equal to
                                            // the current content's id.
                                            if (iWInteractionContent == null || GridViewContact.Visibility != Visibility.Visible || GridViewContact.SelectedItem == null)
											 	break;
												
                                            var selectedRow = GridViewContact.SelectedItem as DataRowView;
                                            if (selectedRow == null)
                                                break;
												
											object selIteID = selectedRow.Row.ItemArray.GetValue(0);
											if (iWInteractionContent.InteractionAttributes != null && iWInteractionContent.InteractionAttributes.Id != null && selIteID is string && iWInteractionContent.InteractionAttributes.Id.ToString() == selIteID.ToString())
												Model.GetInteractionContent(selIteID.ToString());

											break;
										}

									case "InteractionCreated":
										{
											if (actionParameters == null || actionParameters.Length < 1)
												continue;

											// The id and the interaction object are both required,
											// or the action is skipped. When attributes are
											// present, the attribute overload is used instead of
											// the object overload.
											string interactionId = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "InteractionIdToCreate") as string;
											var objectInteraction = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "ObjectInteractionToCreate") as IIWInteraction;
                                            var interactionViewModel = Extensions.TryGetValue<string, object>(actionParameters[0] as IDictionary<string, object>, "ObjectInteractionAttributes") as InteractionAttributes;
                                            
                                            if (interactionId == null || objectInteraction == null)
											    continue;
										    if (interactionViewModel == null)
                                                ObjectInteractionCreated(interactionId, objectInteraction);
                                            else
                                            {
                                                ObjectInteractionCreated(interactionId, interactionViewModel);
                                                continue;
											}
											break;
										}

									case "UpdateContactDetailView":
										{
											if (actionParameters == null || actionParameters.Length <= 0)
												continue;

											string interactionId = actionParameters[0] as string;
											// The detail is refreshed only when the id matches the
											// selected interaction. Otherwise a warning names both
											// ids, or "null selectedInteraction".
											if (!string.IsNullOrEmpty(interactionId) && selectedInteraction != null && interactionId.Equals(selectedInteraction.Id))
											{
												Model.GetInteractionContent(interactionId);
												RefreshInteractionActionButtons();
											}
											else
											{
												log.WarnFormat("Could not update detail information as interaction to update [{0}] is different from the current selected interaction [{1}]", interactionId, selectedInteraction == null ? (object)"null selectedInteraction" : selectedInteraction.Id);
											}
											break;
										}

									default:
										break;
								}
								continue;
							}
						}
					}
				}
			}
            // ... Application or 'Interaction Container View' Event
			if (genericEvent != null && genericEvent.Target == "ContainerView")
			{
				// Third pass, only for container-view events aimed at this view's alert section.
				// Others just log the mismatched ids.
				if (genericEvent.TargetId == GetAlertSection())
				{
                    log.Debug("[.MultiSelect.] ActionEventHandler... contactEvent.TargetId == GetAlertSection() !");
					foreach (object actionItem in genericEvent.Action)
					{
						GenericAction genericAction = actionItem as GenericAction;
						if (genericAction != null)
						{
							string action = genericAction.Action as string;
							switch (action)
							{
								case "ActionStarted":
									{
										ActionStarted();
										break;
									}
								case "ActionCompleted"://  Need this event because, there is a multi selction on dico with origin tab + order case (for bulk usage)
									{
										if (genericAction.Parameters != null && genericAction.Parameters.Length > 0 && this.IsVisible)
										{
											string selectedCategory = ((object[])genericAction.Parameters)[0] as string;
											// Parameters are positional: category, origin tab,
											// origin case and multi-select. Entries of the wrong
											// type default to 0 or false, so {"Cat", 2, null,
											// true} gives tab 2, case 0 and multi-select true.
											// Handled only while the view is visible.
											int bulkOrigintab = (((object[])genericAction.Parameters)[1] as int?) ?? 0;
											int bulkOrigincase = (((object[])genericAction.Parameters)[2] as int?) ?? 0;
                                            bool multiSelect = (((object[])genericAction.Parameters)[3] as bool?) ?? false;
											ActionCompleted(selectedCategory, bulkOrigintab, bulkOrigincase, multiSelect);
										}
										break;
									}
							}
						}
					}
				}
                else
                    log.Debug("[.MultiSelect.] ActionEventHandler... contactEvent.TargetId "+ genericEvent.TargetId +" != GetAlertSection()" + GetAlertSection() + " !");
			}
        }

        #endregion ActionEventHandler
    }
}
