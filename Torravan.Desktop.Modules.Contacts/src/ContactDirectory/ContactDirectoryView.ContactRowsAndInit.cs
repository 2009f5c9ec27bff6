using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

#if USE_PROTOCOL_REQUEST

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Protocols;

#else

using Torravan.Enterprise.Model;

#endif


using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;


using Microsoft.Practices.Composite.Wpf.Commands;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

using IWContact = Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.Common;

using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon;

using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Contacts.Search;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
	/// <summary>
	/// Interaction logic for ContactDirectoryView.xaml
	/// </summary>
	public partial class ContactDirectoryView : UserControl, IContactDirectoryView, IView, ISubRoom, IMin, INotifyPropertyChanged
	{
		private void UpdateContextMenuMoreAction(IWContact.IIWContact wContact)
		{
			Cursor = Cursors.Arrow;
			GridViewContact.IsEnabled = true;
			if (wContact == null)
			{
				return;
			}

			if (contextMenuSelected != null)
			{
				bool HaveMergeId = !string.IsNullOrEmpty(wContact.MergeId);
				List<string> ContactAttributeToPermorfom = new List<string>();
				ContactAttributeToPermorfom.Add("PhoneNumber");
				ContactAttributeToPermorfom.Add("EmailAddress");
				// traitement particulier SMS : save des infos SMS pour generer un menu par NumberSMS
				List<SmsInformationContextMenu> listSmsInformationContextMenu = new List<SmsInformationContextMenu>();
				
				foreach (string strContactAttribut in ContactAttributeToPermorfom)
				{
					foreach (IDataContact dc in wContact.ListDataContact)
					{
						if (strContactAttribut == dc.Name)
						{
							switch (dc.Name)
							{
								case "PhoneNumber":
								case "SmsNumber":
									if (WindowsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"]) // Check global declaration in configuration
									{
										if (CanMakeCallVoice == Visibility.Visible)
										{
											foreach (IContactAttributeInfo ain in dc.attributeInfo)
											{
												if (ain.Value != null)
												{
													/* PhoneNumber, //EmailAddress SmsNumber */
													MediaInfo mediaInfo = new MediaInfo();
													mediaInfo.InitMediaInfo(ain.Value.ToString(), ain.Value.ToString(), eMedia.PhoneCall);

													StructActionContact structActionContact = new StructActionContact(mediaInfo, contextMenuSelected.graphicContact, mediaInfo.Media.ToString());
													contextMenuSelected.contextMenu.Items.Add(
														CreateMenuItemMagicImageUidByImageUrl(LabelMenuItemCall + " " + UpdateContextMenuMoreAction(ain), @"Contact.Images.Media.Voice", structActionContact));
												}
											}

										}
									}
									if (WindowsOptions.Default.Task["InteractionWorkspace.SMS.canCreate"]) // Check global declaration in configuration
									{
										if (CanMakeCallSms == Visibility.Visible)
										{
											foreach (IContactAttributeInfo ain in dc.attributeInfo)
											{

												if (ain.Value != null)
												{
													/* PhoneNumber, //EmailAddress SmsNumber */
													MediaInfo mediaInfoSms = new MediaInfo();
													mediaInfoSms.InitMediaInfo(ain.Value.ToString(), ain.Value.ToString(), eMedia.Sms);
													StructActionContact structActionContactSms = new StructActionContact(mediaInfoSms, contextMenuSelected.graphicContact, mediaInfoSms.Media.ToString());
													listSmsInformationContextMenu.Add(new SmsInformationContextMenu {StructActionContact = structActionContactSms, ContactAttributInfo = ain});
												}
											}
										}
									}
									
									break; // Check global
								case "EmailAddress":
									if (CanMakeNewEmail == Visibility.Visible)
									{
										
										foreach (IContactAttributeInfo ain in dc.attributeInfo)
										{
											string findfAttribute = null;
											if (ain.Value != null)
											{
												findfAttribute = ain.Value.ToString();
											}

											if (!String.IsNullOrEmpty(findfAttribute))
											{
												MediaInfo UriAttributeMail = new MediaInfo();
                                                UriAttributeMail.InitMediaInfo(findfAttribute, findfAttribute, eMedia.Email);
                                                StructActionContact structActionContactMail = new StructActionContact(UriAttributeMail, contextMenuSelected.graphicContact, findfAttribute);
												contextMenuSelected.contextMenu.Items.Add(
													CreateMenuItemMagicImageUidByImageUrl(LabelMenuItemNewEmail + " " + UpdateContextMenuMoreAction(ain), @"Contact.Images.Media.Email", structActionContactMail));
											}
										}
									}
									break;
								default:
									break;
							}

						}						
					}
				}

			   // traitement particulier des menus "Envoyer un SMS à..."
				foreach (SmsInformationContextMenu smsInfo in listSmsInformationContextMenu)
				{
					contextMenuSelected.contextMenu.Items.Add(
												CreateMenuItemMagicImageUidByImageUrl(LabelMenuItemNewSms + " " + UpdateContextMenuMoreAction(smsInfo.ContactAttributInfo), @"Contact.Images.Media.SMS", smsInfo.StructActionContact));
				}

				#region More Action Mode

				if (contextMenuSelected.MoreActionMenu)
				{
					if (contextMenuSelected.contextMenu.Items.IsEmpty == false)
					{
						if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeContact"] ||
                            ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUndoMergeContact"])
						{
							contextMenuSelected.contextMenu.Items.Add(new Separator());
						}
					}
					if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeContact"])
					{
						contextMenuSelected.contextMenu.Items.Add(
		                    CreateMenuItem2(LabelMenuItemMerge, @"Contact.Images.Common.Merge",
	                        new StructActionContact(ActionMenuContact.MergeContact, contextMenuSelected.graphicContact, null)));//To insert data
					}
					if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUndoMergeContact"])
					{
						MenuItem UndoMerge = CreateMenuItem2(LabelMenuItemUndoMerge, @"Contact.Images.Common.Merge.Undo",
							new StructActionContact(ActionMenuContact.UndoMergeContact, contextMenuSelected.graphicContact, null));
						UndoMerge.IsEnabled = HaveMergeId;
						contextMenuSelected.contextMenu.Items.Add(UndoMerge);
					}
				}

				#endregion More Action Mode

				contextMenuSelected.contextMenu.IsOpen = true;
				contextMenuSelected.contextMenu.Closed -= ContextMenu_Closed;

				if (contextMenuSelected.contextMenu.Items.Count == 0)
				{
					contextMenuSelected.contextMenu = null;
				}
				contextMenuSelected.Clear();
				contextMenuSelected = null;
			}
			string contactIDToTransform = wContact.Id;
			ObjectContactUpdated(contactIDToTransform, wContact);
			MustBeSelect("ObjectUpdated", contactIDToTransform);
		}

        private void SelectContactID(string contactID)
        {
            GridViewContact.DataContext = tbl.DefaultView;
            ListViewDataContext = _ListViewContactGraphic;
            if (ListViewContact.Visibility == Visibility.Visible)
            {
                if (!string.IsNullOrEmpty(contactID) && HasTab.ContainsKey(contactID)) //in board
                {
                    IGraphicContact gc = HasTab[contactID] as IGraphicContact;
                    ListViewContact.SelectedItem = gc;
                }
                else //not in board
                {
                    ListViewContact.SelectedItem = null;
                }
                return;
            }
            if (GridViewContact.Visibility == Visibility.Visible)
            {
                if (!string.IsNullOrEmpty(contactID))
                {
                    foreach (DataRowView searchRow in GridViewContact.Items)
                    {
                        if (searchRow.Row.ItemArray[0] != null)
                        {
                            if (searchRow.Row.ItemArray[0].ToString() == contactID)
                            {
                                GridViewContact.SelectedItem = searchRow;
                                return;
                            }
                        }
                    }
                }
                GridViewContact.SelectedItem = null;
                return;
            }
        }

		private void ObjectContactUpdated(string contactID, IWContact.IIWContact wContact)
		{
			ColumnInfo[] displayFieldContactsInGrid = GetDisplayFieldContactsInGrid();
			string idWContact = wContact.Id;
			
			DataView linkDataContext_GridViewContact = GridViewContact.DataContext as DataView;
			if (linkDataContext_GridViewContact != null)
			{
				foreach (DataRow row in linkDataContext_GridViewContact.Table.Rows)
				{
					if (row[0].ToString() == contactID)
					{
						var listOfDataContact = wContact.ListDataContact;
						string HasMediaCall = "false";
						for (int iTableRowIndex = 0; iTableRowIndex < displayFieldContactsInGrid.Length; iTableRowIndex++)
						{
							string nameColumn = displayFieldContactsInGrid[iTableRowIndex].Name;
							string valueCol = "";
							if (nameColumn != DefaultMedia)
							{

								foreach (IDataContact dc in listOfDataContact)
								{
									if (dc.Name == "PhoneNumber" && !String.IsNullOrEmpty(dc.PrimaryValue))
									{
										HasMediaCall = "true";
									}
									if (nameColumn == dc.Name)
									{
										valueCol = dc.PrimaryValue;
										break;
									}
								}
								row[iTableRowIndex] = valueCol;
							}
						}
						if (row.ItemArray.Length > 0)
						{
							row[row.ItemArray.Length - 1] = HasMediaCall;
						}
						Trace.WriteLine(string.Format(@"Updated contact ""{0}"" element(s) in ContactDirectory", contactID.ToString()));
						break;
					}
				}
			}
			// Graphique
			foreach (IGraphicContact gc in _ListViewContactGraphic)
			{
				if (gc != null)
				{
					if (gc.Id == contactID)
					{
						if (wContact.ListDataContact == null)
						{
							break;
						}
						if (HasTab.ContainsKey(wContact.Id))
						{
							gc.WContact = wContact;
							HasTab[wContact.Id] = gc;
						}
						LoadGraphicContact(gc, wContact);
						break;
					}
				}
			}
		}

		private void ObjectContactCreated(string contactID, IWContact.IIWContact wContact)
		{
			ColumnInfo[] displayFieldContactsInGrid = GetDisplayFieldContactsInGrid();
			string idWContact = wContact.Id;
			bool isEnabled = true;
			ObservableCollection<IDataContact> listOfDataContact = wContact.ListDataContact;
			List<string> row = new List<string>();
			string HasMediaCall = "false";
			for (int iTableRowIndex = 0; iTableRowIndex < displayFieldContactsInGrid.Length; iTableRowIndex++)
			{
				string nameColumn = displayFieldContactsInGrid[iTableRowIndex].Name;
				string valueCol = "";
				if (nameColumn == DefaultMedia)
				{
					valueCol = wContact.Id;
					
				}
				else
				{
					foreach (IDataContact dc in listOfDataContact)
					{
						if (dc.Name == "PhoneNumber" && !String.IsNullOrEmpty(dc.PrimaryValue))
						{
							HasMediaCall = "true";
						}
						if (nameColumn == dc.Name)
						{
							valueCol = dc.PrimaryValue;
							break;
						}
					}
				}
				row.Add(valueCol);
			}
			// add last element false content media otherwise true
			row.Add(HasMediaCall);
			string[] rowString = new string[row.Count];
			for (int iRow = 0; iRow < row.Count; iRow++)
			{
				rowString[iRow] = row[iRow];
			}
			tbl.Rows.Add(rowString);
			// Graphique
			IGraphicContact gConctact = container.Resolve<IGraphicContact>();
			gConctact.Id = wContact.Id;
			gConctact.Enabled = isEnabled;
			LoadGraphicContact(gConctact, wContact);
			HasTab.Add(wContact.Id, gConctact);
			_ListViewContactGraphic.Add(gConctact);
		}

		private void ObjectContactDeleted(string contactID)
		{
			// Graphique
			foreach (IGraphicContact gc in _ListViewContactGraphic)
			{
				if (gc != null)
				{
					if (gc.Id == contactID)
					{
						if (ListViewContact.SelectedItems != null && ListViewContact.SelectedItems.Count == 1)
						{
							IGraphicContact gcDelete = ListViewContact.SelectedItems[0] as IGraphicContact;
							if (gcDelete != null && gcDelete.Id == contactID)
							{
								ClearInformationView(true);
							}
						}
						HasTab.Remove(gc.Id);
						if (gc != null)
						{
							gc.Destroy();
						}
						_ListViewContactGraphic.Remove(gc);
						Trace.WriteLine(string.Format(@"Deleted contact id={0} element(s) in ListView", contactID));
						break;
					}
				}
			}
			// Gestion du ClearInformation
			if (GridViewContact.SelectedItems != null && GridViewContact.SelectedItems.Count == 1)
			{
				DataRowView gcDelete = GridViewContact.SelectedItems[0] as DataRowView;
				string idContactDeleted = gcDelete.Row.ItemArray[0] as string;

				if (idContactDeleted == contactID)
				{
					ClearInformationView(true);
				}
			}

			DataView linkDataContext_GridViewContact = GridViewContact.DataContext as DataView;
			if (linkDataContext_GridViewContact != null)
			{
				foreach (DataRow row in linkDataContext_GridViewContact.Table.Rows)
				{
					if (row[0].ToString() == contactID)
					{
						linkDataContext_GridViewContact.Table.Rows.Remove(row);
						Trace.WriteLine(string.Format(@"Deleted contact id={0} element(s) in GridView ContactDirectory", contactID));
						break;
					}
				}
			}
		}

		private void ObjectContactIdChanged(string oldContactID, string newContactID, IWContact.IIWContact newContact)
		{
			ColumnInfo[] displayFieldContactsInGrid = GetDisplayFieldContactsInGrid();
			var val = HasTab[oldContactID];
			DataView linkDataContext_GridViewContact = GridViewContact.DataContext as DataView;
			if (linkDataContext_GridViewContact != null)
			{
				foreach (DataRow row in linkDataContext_GridViewContact.Table.Rows)
				{
					if (row[0].ToString() == oldContactID)
					{
						var listOfDataContact = newContact.ListDataContact;
						string HasMediaCall = "false";
						for (int iTableRowIndex = 0; iTableRowIndex < displayFieldContactsInGrid.Length; iTableRowIndex++)
						{
							string nameColumn = displayFieldContactsInGrid[iTableRowIndex].Name;
							string valueCol = "";
							if (nameColumn != DefaultMedia)
							{
								foreach (IDataContact dc in listOfDataContact)
								{
									if (dc.Name == "PhoneNumber" && !String.IsNullOrEmpty(dc.PrimaryValue))
									{
										HasMediaCall = "true";
									}
									if (nameColumn == dc.Name)
									{
										valueCol = dc.PrimaryValue;
										break;
									}
								}
								row[iTableRowIndex] = valueCol;
							}
						}
						
						row[0] = newContactID;
						if (row.ItemArray.Length > 0)
						{
							row[row.ItemArray.Length - 1] = HasMediaCall;
						}
						Trace.WriteLine(string.Format(@"Merge contact:   contact Id=""{0}"" become  contact Id=""{1}"" ContactDirectory", oldContactID.ToString(), newContactID.ToString()));
						break;
					}
				}
			}
			// Graphique
			foreach (IGraphicContact gc in _ListViewContactGraphic)
			{
				if (gc != null)
				{
					if (gc.Id == oldContactID)
					{
						if (HasTab.ContainsKey(oldContactID))
						{
							HasTab.Remove(oldContactID);
						}
						gc.Id = newContact.Id;
						LoadGraphicContact(gc, newContact);
						HasTab.Add(newContactID, gc);
						break;
					}
				}
			}
		}

		private void LoadGraphicContact(IGraphicContact graphicContact, IWContact.IIWContact wContact)
		{
			graphicContact.ClearMedia();
			graphicContact.FirstName = "";
			graphicContact.LastName = "";
			graphicContact.WContact = wContact;
			bool haveMediaCall = false;
			foreach (IDataContact dc in wContact.ListDataContact) // optimisation envisageable
			{
				switch (dc.Name)
				{
					case DefaultMedia:
						break;
					case "FirstName":
						graphicContact.FirstName = dc.PrimaryValue;
						break;
					case "LastName":
						graphicContact.LastName = dc.PrimaryValue;
						break;
					case "PhoneNumber":
						graphicContact.AddMedia(eMedia.PhoneCall, "PhoneNumber", null, dc.PrimaryValue, dc.attributeInfo);
                        if (!String.IsNullOrEmpty(dc.PrimaryValue))
						{
							haveMediaCall = true;
						}
						break;
					case "EmailAddress":
						graphicContact.AddMedia(eMedia.Email, "EmailAddress", null, dc.PrimaryValue, dc.attributeInfo);
						if (!String.IsNullOrEmpty(dc.PrimaryValue))
						{
							haveMediaCall = true;
						}
						break;
					default:
						graphicContact.SetCustomContactAttribute(dc.Name, dc.PrimaryValue);
						break;
				}
			}
			graphicContact.Enabled = haveMediaCall;
		}

		private void GridViewContact_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (!IsContinueAction())
			{
				e.Handled = true;
			}
		}

		private void ListViewContact_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (!IsContinueAction())
			{
				e.Handled = true;
			}
		}
		
		// summary: The ContactDirectoryView is unique "Backoffice", so this method can not be used, but it always returns yes.
		public bool IsContinueAction()
		{
			CreateNewContactActived = false;
			EnabledButtonCreateAndDelete();
			return true;
		}

		// summary : close the MergeDialog when we change the SubRoom
		protected void CloseMergeDialog(string ValueSubRoom)
		{
			string gestContext = GestDictionnary.GetContextId(Context);
			GenericEvent myGenericEvent = new GenericEvent
			{
                SourceId = "ContactDirectory",
				Target = "ContactMerge",
				Context = gestContext,
				TargetId = ValueSubRoom,
				Action = new[]
				{
					new GenericAction
					{
						Action = "CloseMergeDialog",
						Parameters = null
					}
				}
			};
			aggregator.GetEvent<GenericViewEvent>().Publish(myGenericEvent);
		}

#region simpleSearch
		public void StartSimpleSearchEventHandler(string strSearch)
		{
			ValueBasicSearch.Text = strSearch;
			ModeListView = ModeListView.ListView;
			StartSearch();
			memoSearch = new MemoSearch();
			memoSearch.TextToSearch = strSearch;
		}
#endregion
		// this method is called by the base class when the event UserChanges is triggered by the presentermodel
		public void Init() 
		{

			MatchAllCondition = true;
			MatchAnyCondition = false;
			TotalContactFound = 0;
			string[] listMaxRows = ContactsOptions.Default.ListMaxRows;
			MaxRows = ContactsOptions.Default.MaxRows;

			ComboBoxMaxRows = new SelectorListStr();
			ComboBoxMaxRows.Init(MaxRows.ToString(), listMaxRows);
			ComboNbRows.SelectedValue = MaxRows.ToString();
			Model.PageMaxSize = Int32.Parse(ComboNbRows.SelectedValue.ToString()); // = MaxRows

			LabelEmtpyForId = DefaultMedia;
			
			ObservableCollectionContactDirectory = new ObservableCollection<IWContact.IIWContact>();

			IContactAttributeField[] columns = Model.GetContactAttributes().GetValidDirectoryDisplayedColumns();
			IContactAttributeField[] fields = Model.GetContactAttributes().GetValidDirectorySearchAttributes();
			IContactAttributeField[] advancedDefaultSearchFields = Model.GetContactAttributes().GetValidDirectoryAdvancedDefaultSearchAttributes();
			IContactAttributeField[] advancedDefaultTypeSearch = Model.GetContactAttributes().GetValidDirectorySearchTypes();

            TypeContactDirectory = TypeContactView.ListAndBasicSearch;

			listingContactDirectoryView = (CollectionViewSource)Resources["listingContactDirectoryView"];
			if (advancedDefaultSearchFields != null)
			{
				for (int iSchemaAdvancedSearch = 0; iSchemaAdvancedSearch < advancedDefaultSearchFields.Length; iSchemaAdvancedSearch++)
				{
					bool found = false;
					IContactAttributeField attribute=null;
					for (int iScemaSearch = 0; iScemaSearch < fields.Length; iScemaSearch++)
					{
						if (advancedDefaultSearchFields[iSchemaAdvancedSearch].FieldName == fields[iScemaSearch].FieldName)
						{
							attribute = fields[iScemaSearch];
							found = true;
							break;
						}
					}
					if (found)
					{
						AdvancedSearchContact advancedSearchContact = new AdvancedSearchContact();
						SelectorListString advancedSearchOfAttribute = new SelectorListString();
						advancedSearchOfAttribute.Init(attribute, fields);

						SelectorListString advanvedSearchType = new SelectorListString();
						advanvedSearchType.Init(advancedDefaultTypeSearch[0], advancedDefaultTypeSearch);
						advancedSearchContact.Init(advancedSearchOfAttribute, advanvedSearchType, "");
						_ConditionToSearchValueList.Add(advancedSearchContact);

					}
				}
			}
			ListConditionToSearch = _ConditionToSearchValueList;
			ObservableCollectionContactDirectory.CollectionChanged += new NotifyCollectionChangedEventHandler(ObservableCollectionContactDirectory_CollectionChanged);
			UpdateAdvancedSearchContact();
			((INotifyCollectionChanged)ListConditionToSearch).CollectionChanged += ContactDirectoryView_CollectionChanged;
		}
		
		private void ContactDirectoryView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(@"ConditionList Changed");
			}
			SaveAdvancedSearchAttributes();
		}
		
		public string LabelEmtpyForId
		{
			get
			{
				return (string)GetValue(LabelEmtpyForIdProperty);
			}
			set
			{
				SetValue(LabelEmtpyForIdProperty, value);
				OnPropertyChanged("LabelEmtpyForId");
			}
		}

		private void ComboNbRows_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.IsLoaded)
			{
				if (ComboNbRows.SelectedValue != null)
				{
					Model.PageMaxSize = Int32.Parse(ComboNbRows.SelectedValue.ToString());
				}
				if (DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Visible)
				{
					StartSearch();
				}
				else
				{
					if (!String.IsNullOrEmpty(Model.ValueToSearch))
					{
						StartSearch();
					}
				}
			}
		}

		private void ObservableCollectionContactDirectory_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (Application.Current.Dispatcher != null && (!Application.Current.Dispatcher.CheckAccess()))
			{

				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
					new NotifyCollectionChangedEventHandler(ObservableCollectionContactDirectory_CollectionChanged), sender, e
				);
				return;
			}
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				Trace.WriteLine(string.Format(@"Clear List/Grid View"));
				tbl.Rows.Clear();
				HasTab.Clear();
				DestroyGraphicContacts();
				_ListViewContactGraphic.Clear();
			}
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				IList newItems = e.NewItems;
				foreach (IWContact.IIWContact wContact in newItems)
				{
					ObjectContactCreated(wContact.Id, wContact);
				}
				if (ModeListView == ModeListView.GridView)
				{
                    GridViewContact.DataContext = tbl.DefaultView;
                    Trace.WriteLine(string.Format(@"Found {0} element(s) in GridView ContactDirectory", _ListViewContactGraphic.Count.ToString()));
				}

				if (ModeListView == ModeListView.ListView)
				{
					ListViewDataContext = _ListViewContactGraphic;
                    Trace.WriteLine(string.Format(@"Found {0} element(s) in ListView ContactDirectory", _ListViewContactGraphic.Count.ToString()));
				}
			}
		}

		private void InitRole()
		{
			if (Application.Current.Dispatcher != null && (!Application.Current.Dispatcher.CheckAccess()))
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
					new InitRoleDelegate(InitRole)
					);
				return;
			}
			if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeContact"])
			{
				CanMergeContact = Visibility.Visible;
			}
			else
			{
				CanMergeContact = Visibility.Collapsed;
			}

			if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canDeleteContact"] && !IsContactOwnerAssignInteraction()) // cpView // id áuto de ContactDirectoryView renvoit false => le bouton delete s'affiche
			{
				CanDeleteContact = Visibility.Visible;
			}
			else
			{
				CanDeleteContact = Visibility.Collapsed;
			}


			if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canCreateContact"])
			{
				CanCreateContact = Visibility.Visible;
			}
			else
			{
				CanCreateContact = Visibility.Collapsed;
			}
			if (CanCreateContact == Visibility.Visible && CanDeleteContact == Visibility.Visible)
			{
				ActionSeparatorVisibility = Visibility.Visible;
			}
			else
			{
				ActionSeparatorVisibility = Visibility.Collapsed;
			}


			if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeContact"] || ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUndoMergeContact"])
			{
				if (!IsContactOwnerAssignInteraction()) //ContactDirectoryView !IsContactOwnerAssignInteraction() not exist the Id is auto
				{
					CanShowSplitButtonMoreAction = Visibility.Visible;
				}
				else
				{
					CanShowSplitButtonMoreAction = Visibility.Collapsed;
				}
			}
			else
			{
				CanShowSplitButtonMoreAction = Visibility.Collapsed;
			}

			if (WindowsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
			{
				if (this.agent != null)
				{
					if (agent.HasMediaCapacity(VoiceMediaType.VOICEMEDIA))
					{
						CanMakeCallVoice = Visibility.Visible;
					}
					else
					{
						CanMakeCallVoice = Visibility.Hidden;
					}
				}
				else
				{
					CanMakeCallVoice = Visibility.Visible;
				}
			}
			else
			{
				CanMakeCallVoice = Visibility.Hidden;
			}

			if (WindowsOptions.Default.Task["InteractionWorkspace.SMS.canCreate"])
			{
				if (this.agent != null)
				{
					if (agent.HasMediaCapacity(VoiceMediaType.SMSMEDIA) ||
						agent.HasMediaCapacity(VoiceMediaType.MMSMEDIA))
					{
						CanMakeCallSms = Visibility.Visible;
					}
					else
					{
						CanMakeCallSms = Visibility.Hidden;
					}
				}
				else
				{
					CanMakeCallSms = Visibility.Hidden;
				}
			}
			else
			{
				CanMakeCallSms = Visibility.Hidden;
			}

			if (this.agent != null && agent.HasMediaCapacity(VoiceMediaType.EMAILMEDIA))
			{
				CanMakeNewEmail = Visibility.Visible;
			}
			else
			{
				CanMakeNewEmail = Visibility.Hidden;
			}
			if (!Model.AreAllowedActions)
			{
				CanMakeCallVoice = Visibility.Hidden;
				CanMakeCallSms = Visibility.Hidden;
				CanMakeNewEmail = Visibility.Hidden;
			}

			if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactInformation"] ||
                ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"])
			{
				if (!IsContactOwnerAssignInteraction())
				{
					CanShowSplitButtonShowHidePanel2 = Visibility.Visible;
				}
				else
				{
					CanShowSplitButtonShowHidePanel2 = Visibility.Collapsed;
				}
			}
			else
			{
				CanShowSplitButtonShowHidePanel2 = Visibility.Collapsed;
			}
		}

		private void ListViewConditionToSearch_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			Size newSize = e.NewSize;
			if (newSize.Width <= ConvertSizes(MinWrapPanelWidth))
			{
				VisibilityWidthScroll = ScrollBarVisibility.Visible; //True
				WrapPanelWidth = ConvertSizes(MinWrapPanelWidth);
				Space = Visibility.Visible; //1
			}
			else if (e.NewSize.Width >= ConvertSizes(MinWrapPanelWidth))
			{
				VisibilityWidthScroll = ScrollBarVisibility.Disabled; //False
				WrapPanelWidth = Double.NaN;
				Space = Visibility.Collapsed;
			}
			else
			{
				VisibilityWidthScroll = ScrollBarVisibility.Disabled; //False
				WrapPanelWidth = Double.NaN;
				Space = Visibility.Collapsed;
			}
			AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
		}

		public double calculatedAdvancedSearchMaxHeight()
		{
			double sizeAdvancedSearch = ((Panel1.ActualHeight - ErrorRegion.ActualHeight - Footer.ActualHeight - RegularSearch.ActualHeight - SearchControls_1.ActualHeight - Spacer.ActualHeight - SearchControls_2.ActualHeight - Toolbar_Copy.ActualHeight - GridViewContact.MinHeight) < 50) ? 50 :
				(Panel1.ActualHeight - ErrorRegion.ActualHeight - Footer.ActualHeight - RegularSearch.ActualHeight - SearchControls_1.ActualHeight - Spacer.ActualHeight - SearchControls_2.ActualHeight - Toolbar_Copy.ActualHeight - GridViewContact.MinHeight);
			sizeAdvancedSearch -= 50; // Overlap because it is external to GridContact
			return sizeAdvancedSearch;
		}
	}
}
