/*
 * Builds the context-menu items that add advanced-search criteria to the contact history view, and
 * keeps each criterion consistent as the user adds, removes or retargets it. A menu item carries a
 * StructActionMenuCondition in its DataContext. Its click handler reads that object, looks up
 * group, field and comparator lists through Model.GetInteractionContactAttributes(), wraps them in
 * three SelectorListString instances inside a new AdvancedSearchContact, and appends it to
 * _ConditionToSearchValueList and the grouped list. Focus moves to the new row indirectly:
 * handlers store a control name in PutFocusToControl, and Control_Loaded consumes it when that
 * control loads. After a change, UpdateGroup, UpdateOperator and
 * UpdateSearchAdvancedToListIfOperatorEqualStatus run in that order to resync name lists,
 * comparator lists and values.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView.xaml
    /// </summary>
    public partial class ContactHistoryView : UserControl,
        IMyContactHistoryView,
        IView,
        ISubRoom
        , IMin
        , INotifyPropertyChanged
        , ISortableItem
    {

		/// <summary>
		/// Creates a menu item whose click adds a criterion covering a whole attribute group, named
		/// by the conditionId of the object stored as its DataContext. The icon is added only when
		/// UriImage is non-null, and the string must be an absolute URI because it goes through the
		/// single-argument Uri constructor.
		/// </summary>
		private MenuItem CreateMenuItemCriteriaGroupAction(string HeaderDisplay, string UriImage, object sActionContact)
		{
			MenuItem menuitem = new MenuItem();

			menuitem.Header = HeaderDisplay;

			if (UriImage != null)
			{
				BitmapImage image = new BitmapImage(new Uri(UriImage));
				Image myImage1 = new Image();
				myImage1.Height = 16;
				myImage1.Width = 16;
				myImage1.Stretch = System.Windows.Media.Stretch.UniformToFill;
				myImage1.Source = image;
				menuitem.Icon = (Image)myImage1;
			}

			// The click handler reads this object back and casts it to StructActionMenuCondition,
			// so a payload of any other type makes the click do nothing.
			menuitem.DataContext = sActionContact;

			menuitem.Click += OnClickContextMenuGrouppedCriteriaAction;

			return (menuitem);
		}

		/// <summary>
		/// Same construction as CreateMenuItemCriteriaGroupAction, except that the click adds a
		/// single-field criterion through OnClickContextMenuCriteriaAction.
		/// </summary>
		private MenuItem CreateMenuItemCriteriaAction(string HeaderDisplay, string UriImage, object sActionContact)
		{
			MenuItem menuitem = new MenuItem();

			menuitem.Header = HeaderDisplay;

			if (UriImage != null)
			{
				BitmapImage image = new BitmapImage(new Uri(UriImage));
				Image myImage1 = new Image();
				myImage1.Height = 16;
				myImage1.Width = 16;
				myImage1.Stretch = System.Windows.Media.Stretch.UniformToFill;
				myImage1.Source = image;
				menuitem.Icon = (Image)myImage1;
			}

			menuitem.DataContext = sActionContact;

			menuitem.Click += OnClickContextMenuCriteriaAction;

			return (menuitem);
		}

		/// <summary>
		/// Performs a one-shot focus handoff for a newly added criterion row. PutFocusToControl
		/// holds the name of the control to focus, and the first ComboBox, DatePicker or TextBox
		/// that loads with that name takes keyboard focus. The name is then cleared, so controls
		/// with the same name loaded later in other rows do not take focus. Any other sender type
		/// is ignored.
		/// </summary>
		private void Control_Loaded(object sender, RoutedEventArgs e)
		{
			ComboBox cbx = sender as ComboBox;

			TextBox txt = sender as TextBox;

			DatePicker dtp = sender as DatePicker;

			if ((cbx != null) && (PutFocusToControl != null))
			{
				if (cbx.Name == PutFocusToControl)
				{
					Keyboard.Focus(cbx);
					PutFocusToControl = null;
				}
			}
			else if ((dtp != null) && (PutFocusToControl != null))
			{
				if (dtp.Name == PutFocusToControl)
				{
					Keyboard.Focus(dtp);
					PutFocusToControl = null;
				}
			}
			else if ((txt != null) && (PutFocusToControl != null))
			{
				if (txt.Name == PutFocusToControl)
				{
					Keyboard.Focus(txt);
					PutFocusToControl = null;
				}
			}
		}

		/// <summary>
		/// Adds one criterion for the group named in the item's conditionId, preselecting that
		/// group's first attribute, the first general comparator and an empty value.
		/// </summary>
		private void OnClickContextMenuGrouppedCriteriaAction(object sender, RoutedEventArgs args)
		{
			MenuItem menu = sender as MenuItem;

			if(menu != null)
			{
				// An item with children only opens its submenu, so clicking it must not add a
				// criterion.
				if( menu.HasItems )
				{
					return;
				}

				try
				{
					StructActionMenuCondition structMenu = menu.DataContext as StructActionMenuCondition;
					if(structMenu == null)
					{
						return;
					}

					string groupName = structMenu.conditionId;

					InteractionContactAttributes interactionContactAttribute = Model.GetInteractionContactAttributes() as InteractionContactAttributes;

					// Index 0 is read from groupField2s and comparators below, so an empty array
					// throws and ends up in the catch, which adds nothing.
					IContactAttributeField groupField1     = interactionContactAttribute.AttributeGroups.GetGroupFromName(groupName);
					IContactAttributeField[] groupField2s  = interactionContactAttribute.AttributeGroups.GetGroupAttributeFields(groupName);
					IContactAttributeField[] groupFields   = interactionContactAttribute.AttributeGroups.GetValidGroups();
					IContactAttributeField[] comparators   = Model.GetInteractionContactAttributes().GetValidHistorySearchTypes();
					IContactAttributeField   groupFieldDefault = container.Resolve<IContactAttributeField>();

					if ((groupField1 != null) &&
					    (groupField2s  != null) &&
					    (_ConditionToSearchValueList != null))
					{
						AdvancedSearchContact           advancedSearchContact = new AdvancedSearchContact();
						SelectorListString            searchChoiceName      = new SelectorListString();
						SelectorListString            searchChoiceGroup     = new SelectorListString();
						SelectorListString            searchChoiceCompare   = new SelectorListString();

						searchChoiceName.Init    ( groupField2s[0], groupField2s );
						searchChoiceGroup.Init    ( groupField1, groupFields );
						searchChoiceCompare.Init( comparators[0], comparators );

						advancedSearchContact.Init( searchChoiceGroup   /*Group*/,
													searchChoiceName    /*Name*/,
													searchChoiceCompare /*Compare*/,
													""                  /*value*/);

						// The criterion is stored both in the flat list and under its group.
						// UpdateAdvancedSearchContact then runs because the row count changed, and
						// that count drives the OnlyOnceFieldExisting flags.
						_ConditionToSearchValueList.Add(advancedSearchContact);
                        AddCriteriaToGrouppedList(groupField1, advancedSearchContact);

                        UpdateMinSizeView();
						UpdateAdvancedSearchContact();
	
						// Consumed by Control_Loaded when the new row's value list control is
						// created.
						PutFocusToControl = ControlContactHistory.SearchAdvancedToList;
					}
				}
				catch (Exception e)
				{
					// Not visual component on this time
					log.Debug("OnClickContextMenuCriteriaAction Exception:\n" + e.ToString());
				}
			}

		}

		/// <summary>
		/// Adds one criterion for the field whose FieldName equals the item's conditionId. The
		/// candidate field list comes from the first source that applies: the parent menu item's
		/// group, then the AdvancedSearchContactGroup carried in the payload's data, then the
		/// "Interaction_Remaining" group, then the first valid group that has fields. If no
		/// candidate matches conditionId, the method returns without adding anything and without
		/// running the resync calls at its end.
		/// </summary>
		private void OnClickContextMenuCriteriaAction(object sender, RoutedEventArgs args)
		{
			MenuItem menu = sender as MenuItem;

			if(menu == null)
			{
				return;
			}

			AdvancedSearchContactGroup advancedSearchContactGroup = null;
			IContactAttributeField groupFieldCondition = null;
			StructActionMenuCondition structMenu = menu.DataContext as StructActionMenuCondition;
			if(structMenu != null)
				advancedSearchContactGroup = structMenu.data as AdvancedSearchContactGroup;

			MenuItem menuParent = menu.Parent as MenuItem;

			try
			{
				IContactAttributeField[] fieldNames = Model.GetInteractionContactAttributes().GetValidHistorySearchAttributes(); // Name of associate group

				if(menuParent != null)
				{
					// The parent's DataContext is cast directly, so a parent carrying another type
					// throws InvalidCastException, which the catch logs.
					fieldNames =
					(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
					.AttributeGroups
					.GetGroupAttributeFields(((StructActionMenuCondition)menuParent.DataContext).conditionId);
				}
				else if(advancedSearchContactGroup != null)
				{
					fieldNames =
					(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
					.AttributeGroups
					.GetGroupAttributeFields(advancedSearchContactGroup.Group.FieldName);
				}
				else
				{
					IContactAttributeField[] fieldGroupValid = null;
					fieldNames =
						(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
						.AttributeGroups
						.GetGroupAttributeFields("Interaction_Remaining");

                    // The fallback runs only when "Interaction_Remaining" returns null, not when
                    // it returns an empty array. The scan keeps the first valid group with at
                    // least one field and remembers it in groupFieldCondition as the new
                    // criterion's group. Example: groups A (no fields) and B (two fields) give
                    // fieldNames = B's two fields and groupFieldCondition = B.
                    if (fieldNames == null)
                    {
                        fieldGroupValid = (Model.GetInteractionContactAttributes() as InteractionContactAttributes)
                        .AttributeGroups
                        .GetValidGroups();
                    }

					if (fieldGroupValid != null)
					{
						foreach (IContactAttributeField validGroupField in fieldGroupValid)
						{
							fieldNames =
							(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
							.AttributeGroups
							.GetGroupAttributeFields( validGroupField.FieldName );

							// If no group qualifies, fieldNames keeps the last group's result. A
							// null there makes the foreach below throw, and the catch handles it.
							if((fieldNames != null) && (fieldNames.Length > 0))
							{
								groupFieldCondition = validGroupField;
								break;
							}
						}
					}
				}

				IContactAttributeField[] comparators = Model.GetInteractionContactAttributes().GetValidHistorySearchTypes();
				IContactAttributeField   fieldName   = container.Resolve<IContactAttributeField>();

				bool findField = false;
				// With no payload (structMenu null) nothing can match, so the method takes the
				// not-found return.
				foreach (IContactAttributeField fieldItemName in fieldNames)
				{
					if((structMenu != null) && (fieldItemName.FieldName == structMenu.conditionId))
					{
						fieldName = fieldItemName;
						findField = true;
						break;
					}
				}

				if(!findField)
				{
					if (log.IsDebugEnabled && structMenu != null)
					{
						log.DebugFormat("{0} {1} {2} {3}",
						"OnClickContextMenuCriteriaAction"
						, "Field"
						, structMenu.conditionId
						, "not found");
					}
					return;
				}

				AdvancedSearchContact          advancedSearchContact = new AdvancedSearchContact();
				SelectorListString           searchChoiceName      = new SelectorListString();
				SelectorListString           searchChoiceGroup     = new SelectorListString();
				SelectorListString           searchChoiceCompare   = new SelectorListString();

				searchChoiceName.Init( fieldName, fieldNames );

				IContactAttributeField[] fieldSearchCustomTypes=null;
				IContactAttributeField groupField = null;

				if ((comparators != null) &&
				    (searchChoiceCompare != null) &&
				    (_ConditionToSearchValueList != null) &&
					(advancedSearchContact != null))
				{
					searchChoiceCompare.Init( comparators[0], comparators );

					// The group is resolved by the same priority as the field list, so the group
					// selector and the name selector describe the same group.
					if(menuParent!=null)
					{
						groupField = 
						(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
						.AttributeGroups
						.GetGroupFromName(((StructActionMenuCondition)menuParent.DataContext).conditionId);
					}
					else
					if(advancedSearchContactGroup!=null)
					{
						groupField = advancedSearchContactGroup.Group;
					}
					else
					if(groupFieldCondition != null)
					{
						groupField = groupFieldCondition;
					}
					else
					{
						groupField = (Model.GetInteractionContactAttributes() as InteractionContactAttributes)
						.AttributeGroups
						.GetGroupFromName("Interaction_Remaining");
					}

					// Without a resolved group the row is not placed in the grouped list either
					// (see the check further down).
					if (groupField != null)
					{
						if (menuParent != null)
						{
							// Custom search types come from the same group source. When they exist
							// for a plain field, none of the focus branches at the end applies, so
							// no focus request is made.
							fieldSearchCustomTypes =
								(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
								.GetValidHistoryCustomSearchTypes(((StructActionMenuCondition)menuParent.DataContext).conditionId);
						}
						else
						if(advancedSearchContactGroup!=null)
						{
							fieldSearchCustomTypes =
							(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
							.GetValidHistoryCustomSearchTypes(advancedSearchContactGroup.Group.FieldName);
						}
						else
						{
							fieldSearchCustomTypes =
								(Model.GetInteractionContactAttributes() as InteractionContactAttributes)
								.GetValidHistoryCustomSearchTypes("Interaction_Remaining");
						}

						searchChoiceGroup.Init( groupField, (Model.GetInteractionContactAttributes() as InteractionContactAttributes)
						.AttributeGroups
						.GetValidGroups());

						advancedSearchContact.Init( searchChoiceGroup  /*Group*/,
													searchChoiceName   /*Name*/,
													searchChoiceCompare/*Compare*/,
													""                 /*value*/);
					}

					_ConditionToSearchValueList.Add(advancedSearchContact);

					if (groupField != null)
					{
						AddCriteriaToGrouppedList(groupField, advancedSearchContact);
					}

					UpdateMinSizeView();
					UpdateAdvancedSearchContact();

					// Focus goes to the control the user edits next. Enum and "Status" fields go
					// to the operator selector, Date fields to the single date picker, and other
					// fields without custom types to the value list.
					if (advancedSearchContact.NameField.Selection.IsEnum || (advancedSearchContact.NameField.Selection.FieldName.Equals("Status")))
					{
						PutFocusToControl = ControlContactHistory.Operator;
					}
					else if (advancedSearchContact.NameField.Selection.SearchType== AttributeSearchType.Date)
					{
						PutFocusToControl = ControlContactHistory.DatePickerSingle;
					}
					else if (fieldSearchCustomTypes == null)
					{
						PutFocusToControl = ControlContactHistory.SearchAdvancedToList;
					}
				}
			}
			catch (Exception e)
			{
				// Not visual component on this time
				log.Debug("OnClickContextMenuCriteriaAction Exception:\n" + e.ToString());
			}

			// These also run after an exception has been caught, so comparator lists and mirrored
			// values are resynced even when adding failed partway.
			UpdateOperator();
			UpdateSearchAdvancedToListIfOperatorEqualStatus();

		}

		/// <summary>
		/// Fills the condition-group menu before the combo box handles the mouse press. The key
		/// handler below does the same for keyboard users.
		/// </summary>
		private void ComboBoxConditionGroup_PreviewMouseLeftButtonDown(
			object sender, MouseButtonEventArgs e)
		{
			LoadSplitButtonMoreCriteriaGroupAction(sender, TypeMenuCondition.ComboBox);
		}

		/// <summary>
		/// Same lazy menu fill for single-field conditions, triggered by a mouse press before the
		/// combo box handles it.
		/// </summary>
		private void ComboBoxCondition_PreviewMouseLeftButtonDown(
			object sender, MouseButtonEventArgs e)
		{
			LoadSplitButtonMoreCriteriaAction(sender, TypeMenuCondition.ComboBox);
		}

		private void ComboBoxConditionGroup_PreviewKeyDown(
			object sender, KeyEventArgs e)
		{
			LoadSplitButtonMoreCriteriaGroupAction(sender, TypeMenuCondition.ComboBox);
		}

		private void ComboBoxCondition_PreviewKeyDown(
			object sender, KeyEventArgs e)
		{
			LoadSplitButtonMoreCriteriaAction(sender, TypeMenuCondition.ComboBox);
		}

		/// <summary>
		/// Status and custom-type fields copy the chosen comparator into their value, so the value
		/// must be refreshed whenever the operator changes.
		/// </summary>
		private void Operator_SelectionChanged(
			object sender, SelectionChangedEventArgs e)
		{
			UpdateSearchAdvancedToListIfOperatorEqualStatus();
		}

		/// <summary>
		/// A change where either the removed or the added set is empty is an initial assignment or
		/// a clearing, not a switch between groups, so it is ignored. A sender that is not a
		/// ComboBox always triggers the refresh.
		/// </summary>
		private void GroupValue_SelectionChanged(
			object sender, SelectionChangedEventArgs e)
		{
			ComboBox selectorItem = sender as ComboBox;

			if (selectorItem != null)
			{
				string	text = selectorItem.SelectedValue as string;

				System.Collections.IList list1 = e.RemovedItems;
				System.Collections.IList list2 = e.AddedItems;

				if ((list1.Count == 0) ||
				    (list2.Count == 0))
				{
					return;
				}
			}

			// UpdateGroup runs first so that UpdateOperator sees each row's refreshed name field,
			// and the value mirror runs last so it uses the new comparator.
			UpdateGroup();
			UpdateOperator();
			UpdateSearchAdvancedToListIfOperatorEqualStatus();
		}

		/// <summary>
		/// Changing a row's field discards its value, since that value belonged to the previous
		/// field. Selecting the special "RemoveCondition" entry deletes the first row whose name
		/// selection has that FieldName, then moves focus to the neighbouring row's Value combo
		/// box.
		/// </summary>
		private void ConditionValue_SelectionChanged(
			object sender, SelectionChangedEventArgs e)
		{
			ComboBox selectorItem = sender as ComboBox;

			if (selectorItem != null)
			{
				AdvancedSearchContact itemContext = selectorItem.DataContext as AdvancedSearchContact;
				if (itemContext != null)
				{
					itemContext.ValueField = string.Empty;
				}

				IContactAttributeField item = selectorItem.SelectedValue as IContactAttributeField;

				if ((item != null) && (item.FieldName == "RemoveCondition"))
				{
					int index = -1;

					ObservableCollection<IAdvancedSearchContact> collection = ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;
					if (collection != null)
					{
						IAdvancedSearchContact condition = null;
						for (int i = 0; i < collection.Count; i++)
						{
							condition = collection[i];

							if ((condition != null) &&
						    	(condition.NameField != null))
							{
								IContactAttributeField groupField = condition.NameField.Selection;
								if ((groupField != null) && (groupField.FieldName == item.FieldName))
								{
									// After the break, condition still refers to the matched row,
									// and the grouped-list removal below relies on that.
									index = i;
									break;
								}
							}
						}

						if(index != -1)
						{
							if ((condition != null) &&
								(condition.GroupField != null) &&
								(condition.GroupField.Selection != null))
							{
								RemoveCriteriaFromGrouppedList(condition.GroupField.Selection, condition);
							}

							collection.RemoveAt(index);

							OnPropertyChanged("ListConditionToSearch");

							if(ListViewConditionToSearch.Items.Count > 0)
							{
								int indexFind = 0;

								// Focus goes to the row before the removed one, or to the new
								// first row. Example: removing index 2 of 4 rows focuses index 1,
								// and removing index 0 focuses the row that moved into index 0.
								if(index > 0)
								{
									indexFind = index-1;
								}

								// ContainerFromIndex returns null when the row's container has not
								// been generated, and the null check below then skips focusing.
								ContentPresenter contentPresenter = (ContentPresenter)ListViewConditionToSearch
									.ItemContainerGenerator.ContainerFromIndex(indexFind);

								DataTemplateKey key = new DataTemplateKey(typeof(AdvancedSearchContact));
								if(key != null)
								{
									// The row template is looked up by its data-type key so that
									// FindName can locate the "Value" element inside that row's
									// presenter.
									DataTemplate dataTemplate = this.FindResource(key) as DataTemplate;

									if((dataTemplate != null) && (contentPresenter != null))
									{
										ComboBox comboBox = dataTemplate.FindName("Value", contentPresenter) as ComboBox;

										if(comboBox != null)
										{
											Keyboard.Focus(comboBox);
										}
									}
								}
							}
							else
							if(SplitButtonMoreCriteriaAction != null)
							{
								// With no rows left, focus returns to the split button only when
								// its focus scope already reports a focused element.
								IInputElement currentFocus = FocusManager.GetFocusedElement(SplitButtonMoreCriteriaAction);
								if(currentFocus != null)
								{
									Keyboard.Focus(SplitButtonMoreCriteriaAction);
								}
							}

							UpdateAdvancedSearchContact();
						}
					}
				}
			}

			UpdateOperator();
			UpdateSearchAdvancedToListIfOperatorEqualStatus();
		}

		/// <summary>
		/// In the visual-impairment profile, the drop-down opens the first time the combo box
		/// receives keyboard focus. The handler then unsubscribes itself, so later focus changes do
		/// not reopen it.
		/// </summary>
		private void ComboBox_GotKeyboardFocus (object sender, RoutedEventArgs e)
		{
			if(WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
			{
				ComboBox comboBox = sender as ComboBox;

				if (comboBox != null)
				{
					// Open only when selected
					comboBox.IsDropDownOpen = true;

					comboBox.GotKeyboardFocus -= ComboBox_GotKeyboardFocus;
				}
			}
		}

		/// <summary>
		/// In the same profile, closing the drop-down returns keyboard focus to the combo box.
		/// </summary>
		private void ComboBox_OnDropDownClosed(object sender, EventArgs e)
		{
			if(WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
			{
				ComboBox comboBox = sender as ComboBox;

				if (comboBox != null)
				{
					Keyboard.Focus(comboBox);
				}
			}
		}

		/// <summary>
		/// Sets OnlyOnceFieldExisting on every row, true exactly when the list holds a single row.
		/// Example: with two rows both are false, and after one is deleted the remaining row
		/// becomes true.
		/// </summary>
		private void UpdateAdvancedSearchContact()
		{
			ObservableCollection<IAdvancedSearchContact> collection = ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;

			if (collection != null)
			{
				int itemCount = collection.Count;
				for (int i = 0; i < collection.Count; i++)
				{
					IAdvancedSearchContact item = collection[i];
					if (item != null)
					{
						if (itemCount > 1)
						{
							item.OnlyOnceFieldExisting = false;
						}
						else
						{
							item.OnlyOnceFieldExisting = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// A sole remaining row only has its value cleared, so this button never removes the last
		/// criterion. Otherwise the row is found by reference, released, taken out of the grouped
		/// list and the flat list, and the layout and flags are refreshed.
		/// </summary>
		private void ButtonDeleteFieldAdvancedSearch_Click(
			object sender, RoutedEventArgs e)
		{
			Button btnCtrl = sender as Button;

			if (btnCtrl == null)
			{
				return;
			}

			object context = btnCtrl.DataContext;

			IAdvancedSearchContact model = btnCtrl.DataContext as IAdvancedSearchContact;

			if (model != null)
			{
				if(model.OnlyOnceFieldExisting)
				{
					model.ClearValueField();
				}
				else
				{
				int index = -1;
				ObservableCollection<IAdvancedSearchContact> collection = ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;
				if (collection != null)
				{
					for (int i = 0; i < collection.Count; i++)
					{
						IAdvancedSearchContact itemSearch = collection[i];
						if (model == itemSearch)
						{
							index = i;
							break;
						}
					}

					if (index != -1)
					{
						model.Release();

						if ((model.GroupField != null) &&
							(model.GroupField.Selection != null))
						{
							RemoveCriteriaFromGrouppedList(model.GroupField.Selection, model);
						}

						collection.RemoveAt(index);

						OnPropertyChanged("ListConditionToSearch");

						DataTemplateKey key = new DataTemplateKey(typeof(AdvancedSearchContact));

						UpdateMinSizeView();
	    				UpdateAdvancedSearchContact();
					}
				}
				}
			}		
		}

		/// <summary>
		/// For each row whose field is "Status" or has group-level custom search types, the value
		/// shows the selected comparator's FieldName. The value typed earlier is kept in
		/// ValueFieldMemo, and only the first time, so repeated calls do not overwrite it. When the
		/// row no longer needs mirroring, the memo is restored and cleared. Example: value "abc",
		/// then switching to Status with comparator X gives memo "abc" and value "X", and switching
		/// back gives "abc" with a null memo.
		/// </summary>
		private void UpdateSearchAdvancedToListIfOperatorEqualStatus()
		{
			int count = _ConditionToSearchValueList.Count;
			for (int i = 0; i < count; i++)
			{
				try
				{
					IAdvancedSearchContact item = _ConditionToSearchValueList[i];
					// Rows without a selected comparator are left untouched. Each row has its own
					// try, so one failing row does not stop the others.
					if (item.Comparator.Selection == null)
					{
						continue;
					}

					string fieldApplication = item.NameField.Selection.FieldName;
                    // Unlike UpdateOperator, this does not fall back to the custom-attribute
                    // lookup.
                    IContactAttributeField[] fieldSearchCustomTypes = (Model.GetInteractionContactAttributes() as InteractionContactAttributes).GetValidHistoryCustomSearchTypes(fieldApplication);
			
					if ((item.NameField.Selection.FieldName.Equals("Status")) || (fieldSearchCustomTypes != null))
					{
						// Memorize
						if(item.ValueFieldMemo == null)
						{
							item.ValueFieldMemo = item.ValueField;
						}

						item.ValueField = item.Comparator.Selection.FieldName;
					}
					else
					{
						if(item.ValueFieldMemo != null)
						{
							item.ValueField = item.ValueFieldMemo;

							item.ValueFieldMemo = null;
						}
					}
				}
				catch (Exception e)
				{
					// Not visual component on this time
					log.Debug("UpdateSearchAdvancedToListIfOperatorEqualStatus Exception:\n" + e.ToString());
				}
			}
		}

		/// <summary>
		/// Compares two arrays as sets, checking Contains in both directions, so order and repeat
		/// counts are ignored: [a, a, b] equals [b, a]. Two nulls are equal, and exactly one null
		/// is unequal.
		/// </summary>
		private bool isCollectionEqual(IContactAttributeField[] first, IContactAttributeField[] second)
		{
			if (first == null && second == null)
				return true;
			// Fail if only one of them is null
			if (first != null && second == null || first == null && second != null)
				return false;
			foreach (IContactAttributeField fieldItem in first)
			{
				if (!second.Contains(fieldItem))
					return false;
			}

			foreach (IContactAttributeField fieldItem in second)
			{
				if (!first.Contains(fieldItem))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Rebuilds each row's field choices from its currently selected group. If the group's
		/// fields differ from the row's choices, the current field is kept when the group still
		/// contains it, otherwise the first field is taken. An empty field array leaves the choices
		/// cleared with no selection. If they are equal, the selection is reassigned unchanged. A
		/// single try wraps the loop, so an exception skips the remaining rows.
		/// </summary>
		private void UpdateGroup()
		{
			try
			{
				InteractionContactAttributes interactionContactAttribute = Model.GetInteractionContactAttributes() as InteractionContactAttributes;

				IContactAttributeField[] groupFields = interactionContactAttribute.AttributeGroups.GetValidGroups();

				if (groupFields != null)
				{
					int count = _ConditionToSearchValueList.Count;

					for (int i = 0; i < count; i++)
					{
						IAdvancedSearchContact advancevSearchContact = _ConditionToSearchValueList[i];

						IContactAttributeField groupField = advancevSearchContact.GroupField.Selection;
						IContactAttributeField nameField = advancevSearchContact.NameField.Selection;

						IContactAttributeField[] fieldNames =
                        interactionContactAttribute.AttributeGroups
							    .GetGroupAttributeFields(groupField.FieldName);

						if (fieldNames != null &&
						    !this.isCollectionEqual(fieldNames, advancevSearchContact.NameField.ListChoice.ToArray()))
						{
							advancevSearchContact.NameField.ListChoice.Clear();

							if ((nameField != null) &&
							    (fieldNames.Contains(nameField)))
							{
								advancevSearchContact.NameField.Init(nameField, fieldNames);
							}
							else
							{
								if (fieldNames.Length > 0)
								{
									advancevSearchContact.NameField.Init(fieldNames[0], fieldNames);
								}
							}
    						OnPropertyChanged("ListConditionToSearch");
                        }
						else
						{
							advancevSearchContact.NameField.Selection = nameField;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Not visual component on this time
				log.Debug("UpdateGroup Exception:\n" + e.ToString());
			}
		}

		/// <summary>
		/// Picks each row's comparator list. Names containing "Date" (case-sensitive) use the date
		/// list, "Status" uses the status list, and fields with custom types use those. All other
		/// fields use the general list and keep their current comparator when it is still a member.
		/// SaveRecentAdvancedSearchFields runs before any row changes.
		/// </summary>
		private void UpdateOperator()
		{
			SaveRecentAdvancedSearchFields();

			IContactAttributeField[] comparators     = Model.GetInteractionContactAttributes().GetValidHistorySearchTypes();
			IContactAttributeField[] comparatorsDate = Model.GetInteractionContactAttributes().GetValidHistoryDateSearchTypes();
			IContactAttributeField[] comparatorsStatus = Model.GetInteractionContactAttributes().GetValidHistoryStatusSearchTypes();

			int count = _ConditionToSearchValueList.Count;
			for (int i = 0; i < count; i++)
			{
				try
				{
					IAdvancedSearchContact item = _ConditionToSearchValueList[i];

					IContactAttributeField[] fieldSearchCustomTypes = null;

					// A row already on the date or status list is recognised by its first choice
					// being the same element as that list's first entry, and is skipped. An empty
					// ListChoice throws here, and the per-row catch handles it.
					if ((item.NameField.Selection.FieldName.Contains("Date")) && (item.Comparator.ListChoice[0]== comparatorsDate[0] ))
					{
						continue;
					}

					if ((item.NameField.Selection.FieldName.Equals("Status")) && ( item.Comparator.ListChoice[0] == comparatorsStatus[0]))
					{
						continue;
					}

					string fieldApplication = item.NameField.Selection.FieldName;
                    // Group-level custom types are tried first, then custom-attribute types.
                    // Because this lookup comes before the date and status branches, custom types
                    // win when a Date or Status row has to be reinitialised.
                    fieldSearchCustomTypes = (Model.GetInteractionContactAttributes() as InteractionContactAttributes).GetValidHistoryCustomSearchTypes(fieldApplication);
                    if (fieldSearchCustomTypes == null)
                    {
                        fieldSearchCustomTypes = (Model.GetInteractionContactAttributes() as InteractionContactAttributes).GetValidHistoryCustomSearchTypesForCustomAttributes(fieldApplication);
                    }
					if (fieldSearchCustomTypes != null)
					{
						// When From a == "A"
						//           To a == "B"
						//
						// When From a == "B"
						//           To a == "A"
						if(checkSelection(item.Comparator.Selection.FieldName, fieldSearchCustomTypes))
						{
							continue;
						}

						item.Comparator.ListChoice.Clear();

						item.Comparator.Init(fieldSearchCustomTypes[0], fieldSearchCustomTypes);
						((AdvancedSearchContact)item).OnPropertyChanged("Comparator");

						continue;
					}

					IContactAttributeField comparator = item.Comparator.Selection;

					item.Comparator.ListChoice.Clear();

					if ((item.NameField.Selection.FieldName.Contains("Date")))
					{
						item.Comparator.Init(comparatorsDate[0], comparatorsDate);
						((AdvancedSearchContact)item).OnPropertyChanged("Comparator");
					}
					else
					if ((item.NameField.Selection.FieldName.Equals("Status")))
					{
						item.Comparator.Init(comparatorsStatus[0], comparatorsStatus);
						((AdvancedSearchContact)item).OnPropertyChanged("Comparator");
					}
					else
					{
						// Example: a plain field whose comparator is missing from the general list
						// falls back to comparators[0].
						if (comparator == null || !comparators.Contains(comparator))
						{
							comparator = comparators[0];
						}
						item.Comparator.Init(comparator, comparators);
						((AdvancedSearchContact)item).OnPropertyChanged("Comparator");
					}
				}
				catch (Exception)
				{
					log.Debug("Exception");
				}
			}
		}

		// WhEN From a == "A"
		//          To a == "B"
		//
		//	When From a == "B"
		//          To a == "A"
		private bool checkSelection(string input, IContactAttributeField[] list)
		{
			// Compares FieldName with ordinal string equality and returns true on the first match.
			// An empty list gives false, and a null list throws.
			foreach(IContactAttributeField itemList in list)
			{
				if(itemList.FieldName == input)
				{
					return true;
				}
			}

			return false;
		}
    }
}
