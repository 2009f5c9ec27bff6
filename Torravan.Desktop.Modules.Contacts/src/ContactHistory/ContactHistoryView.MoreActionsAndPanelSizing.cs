using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Data;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.ContactMerge;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.MainToolbarContainer;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
	/// <summary>
	/// Interaction logic for ContactHistoryView.xaml
	/// </summary>
	public partial class ContactHistoryView : IMyContactHistoryView
	{
		#region Private methods

		/// <summary>
		/// Execute an action chosen in the contact "more actions" menu
		/// </summary>
		/// <param name="structActionInteraction">The action and its graphic interaction</param>
		private void ActionToContactMenuMoreAction(StructActionInteraction structActionInteraction)
		{
			// A null action is ignored, so callers may pass whatever the menu produced without
			// checking it.
			if (structActionInteraction == null)
				return;

			// Only ActionMenuContact values are handled here; any other action type falls through
			// with no effect.
			if (structActionInteraction.action is ActionMenuContact)
			{
				ActionMenuContact action = (ActionMenuContact)structActionInteraction.action;
				switch (action)
				{
					case ActionMenuContact.MergeContact:
						IGraphicInteraction graphicInteraction = structActionInteraction.graphicInteraction;
						if (graphicInteraction != null)
						{
							// A fresh GUID gives each merge window its own room, so events
							// published for this merge reach only that window and not another open
							// merge.
							string tmpSubroom = Guid.NewGuid().ToString();
							
							string windowsId = tmpSubroom;
							
							// set new parameter in view
							IDictionary<string, object> parameters = new Dictionary<string, object>(Context as IDictionary<string, object>);
							
							parameters.Add("View", "MergeInteraction");
							parameters.Add("SubRoom", tmpSubroom);
							
							Window window = null;
							string context = Torravan.Desktop.Modules.Contacts.General.GestDictionnary.GetContextId(Context);
							// In ContactMain the bare GUID is the window id and "Case" names the
							// window. Anywhere else the id gets the "ContactMergeWindow" suffix,
							// and "SubRoom" is overwritten so the shell and the events below use
							// the same id.
							if (context == "ContactMain")
							{
								// ContactInformationMainMain
								parameters["Case"] = context + "ContactMergeWindow";
							}
							else
							{
								// ContactDirectory
								windowsId = tmpSubroom + "ContactMergeWindow";
								parameters["SubRoom"] = windowsId;
							}
							
							// The result is null if the shell's view is not a Window; then nothing
							// is published and no shell is removed.
							window = (viewManager.InstantiateShell("RootContactDirectoryViewRegion", "ContactMergeWindow", "ContactMergeWindow", parameters).View as Window);
							
							if (window != null)
							{
								// The owner is set before ShowDialog so the modal merge window
								// stays above the host window and is tied to it.
								window.Owner = (Window)PresentationSource.FromVisual(this).RootVisual;
								
								// Merge mode, room and event room are set before the events below
								// are published, so the window is already listening in its room
								// when they arrive.
								if (window is IContactMergeWindow)
								{
									((IContactMergeWindow)window).Model.MergeModeSelection = MergeMode.Interaction;
									((IContactMergeWindow)window).SubRoom = windowsId;
									((IContactMergeWindow)window).LoadEventRoom();
								}
								
								// hide the panel buttons
								aggregator.GetEvent<GenericViewEvent>().Publish(
									new GenericEvent()
									{
										SourceId = "ContactDirectory",
										Target = "ContactDirectory",
										Context = context,
										TargetId = windowsId,
										Action = new GenericAction[] { new GenericAction() { Action = "HideButton", Parameters = new object[] { "ButtonPanelHideOrShowLeftOrShowBottom", "StackPanelButtonActionContact" } } }
									});
								
								// show merge UI (with:
								// . merge action
								// . my original contact
								// . my interaction to merge
								aggregator.GetEvent<GenericViewEvent>().Publish(
									new GenericEvent()
									{
										SourceId = "ContactHistory",
										Target = "ContactDirectory",
										Context = context,
										TargetId = windowsId,
										Action = new GenericAction[] { new GenericAction() { Action = "MergingThis", Parameters = new object[] { graphicInteraction.Id, Model.GetHistoryContext().value } } }
									});
								
								// transfer contentData contact to merge to merge context
								aggregator.GetEvent<GenericViewEvent>().Publish(
									new GenericEvent()
									{
										SourceId = "ContactHistory",
										Target = "ContactMerge",
										Context = context,
										TargetId = windowsId,
										Action = new GenericAction[] { new GenericAction() { Action = "MergingThis", Parameters = new object[] { graphicInteraction.Id, Model.GetHistoryContext().value } } }
									});
								
								// ShowDialog blocks until the merge window closes, so
								// MergeActionIsOK below reflects what the user finally did.
								window.ShowDialog();
								
								// catch action contact has been merged ?
								IContactMergeWindow w = window as IContactMergeWindow;
								// The history is reloaded only after a successful merge and only
								// outside the contact-owner scope. The event targets this view's
								// own subRoom, not the merge window's id.
								if (w != null && w.MergeActionIsOK && !Model.IsContactOwnerIdScope)
								{
									// reload the history view
									aggregator.GetEvent<GenericViewEvent>().Publish(
										new GenericEvent()
										{
											SourceId = "ContactMerge",
											Target = "ContactHistory",
											Context = context,
											TargetId = subRoom,
											Action = new GenericAction[] { new GenericAction() { Action = "LoadHistoryView", Parameters = new object[] { Model.DisplayedContactOfInteraction } } }
										});
								}
								
								// clean up
								viewManager.RemoveShell("ContactMergeWindow");
							}
						}
						break;
					case ActionMenuContact.UndoMergeContact:
						break;
					case ActionMenuContact.MarkDone:
						IGraphicInteraction graphicInteractionMarkDone = structActionInteraction.graphicInteraction;
						// Marking done needs the interaction's WInteraction; a graphic item
						// without one is ignored with no prompt.
						if (graphicInteractionMarkDone != null && graphicInteractionMarkDone.WInteraction != null)
						{
							LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
							string messageBoxText = dictionary.Translate("Contacts.ContactHistoryView.MessageBoxConfirmMarkDoneInteraction", "String", "Do you want mark done this interaction?", typeof(string)) as string;
							
							// The confirmation is modal and owned by this view's root window.
							// DestroyBoxResult is called on both the Yes and the No paths, so the
							// message box's stored result never outlives this call.
							IWMessageBoxResult res = IWMessageBoxView.Show(container, viewManager, (Window)PresentationSource.FromVisual(this).RootVisual, messageBoxText, IWMessageBoxButtons.YesNo, MessageBoxIcon.None);
							
							if (res == IWMessageBoxResult.Yes)
							{
								log.Debug("MarkDone Interaction()");
								// be sure that global variable are destroyed
								IWMessageBoxView.DestroyBoxResult();
								
								// check we have right interaction selected
								IIWInteractionContent iWInteractionContentFromUserView = Model.GetInteractionContentCurrent();
								// Mark done goes ahead only if the interaction content currently
								// held by the model is the one chosen in the menu; otherwise an
								// alert is raised.
								bool bRightInteractionSelected = false;
								
								// check user choice is displayed in interaction workspace
								if (IsViewPanel2Visible)
								{
									if (iWInteractionContentFromUserView != null && iWInteractionContentFromUserView.InteractionAttributes.Id == graphicInteractionMarkDone.Id)
									{
										bRightInteractionSelected = true;
									}
								}
								else
								{
									bool interactionSelected = false;
									if (iWInteractionContentFromUserView != null && iWInteractionContentFromUserView.InteractionAttributes.Id == graphicInteractionMarkDone.Id)
									{
										interactionSelected = true;
										bRightInteractionSelected = true;
									}
									// With the detail panel hidden, the chosen interaction is
									// loaded synchronously when it is not already current, and the
									// current content is then read again.
									if (interactionSelected == false && Model.GetInteractionContentSyn(graphicInteractionMarkDone.Id))
									{
										iWInteractionContentFromUserView = Model.GetInteractionContentCurrent();
										if (iWInteractionContentFromUserView != null)
											bRightInteractionSelected = true;
									}
								}
								
								if (bRightInteractionSelected)
								{
									// The update message is sent only when StoppedInteractionUCS
									// reports success. A failure there ends the action silently,
									// with no alert.
									if (container.Resolve<IContactHistoric>().StoppedInteractionUCS(Model.GetInteractionContentCurrent()))
									{
										// The history message is nested inside the context
										// dictionary under "HistoricMessage", next to the id and
										// the content object to update.
										var dataHistorique = new Dictionary<string, object> { { "HistoricMessage", "MarkDone" }, { "InteractionIdToUpdate", iWInteractionContentFromUserView.InteractionAttributes.Id } };
										var dictionaryContext = new Dictionary<string, object>
										{
											{"InteractionIdToUpdate", graphicInteractionMarkDone.Id},
											{"ObjectInteractionToUpdate", iWInteractionContentFromUserView},
											{"HistoricMessage", dataHistorique}
										};
										SendMsgInteractionUpdated(graphicInteractionMarkDone.Id, dictionaryContext);
									}
								}
								else
								{
									log.InfoFormat("ActionMenuContact.MarkDone is not possible");
									AlertEvent alert = aggregator.GetEvent<AlertEvent>();
									AlertError a = new AlertError(Model.AlertSection);
									a.Id = "Contacts.ContactHistoryView.Error.MarkDone";
									a.Target = "Text";
									alert.Publish((Torravan.Desktop.Infrastructure.Events.Alert)a);
								}
							}
							else
							{
								// be sure that global variable is destroyed if user push 'No' button
								IWMessageBoxView.DestroyBoxResult();
							}
						}
						break;
					
					default:
						break;
				}
			}
		}
		
		#endregion

		#region Private methods

		/// <summary>
		/// SendMsgInteractionUpdated
		/// </summary>
		/// <param name="InteractionId"></param>
		/// <param name="dictionaryAction"></param>
		private void SendMsgInteractionUpdated(string InteractionId, object dictionaryAction)
		{
			// The update goes back to this same view type, in this view's SubRoom, so every copy
			// of the history panel in the room refreshes.
			string context = Torravan.Desktop.Modules.Contacts.General.GestDictionnary.GetContextId(Context);
			aggregator.GetEvent<GenericViewEvent>().Publish(
				new GenericEvent()
				{
					SourceId = "ContactHistory",
					Target = "ContactHistory",
					Context = context,
					TargetId = SubRoom,
					Action = new GenericAction[] { new GenericAction() { Action = "InteractionUpdated", Parameters = new object[] { dictionaryAction } } }
				});
		}

		/// <summary>
		/// The interaction is current used ?
		/// </summary>
		/// <param name="InteractionId">InteractionId</param>
		/// <returns>True or False</returns>
		private bool IsUsedByInteractionWorkspace(string InteractionId)
		{
			// Uses the Contains of CurrentInteractionUCS, so the result depends on that
			// collection's own matching.
			if (container.Resolve<IContactHistoric>().CurrentInteractionUCS.Contains(InteractionId))
				return true;
			
			return false;
		}
		
		/// <summary>
		/// Update one row "IdField" contact directory GridView
		/// </summary>
		/// <param name="graphicInteractionUpdated"></param>
		/// <param name="IdField"></param>
		/// <param name="newValueString"></param>
		/// <param name="newValueId"></param>
		private void UpdateRowSource(IGraphicInteraction graphicInteractionUpdated, string IdField, string newValueString, string newValueId)
		{
			// Nothing is updated when the grid is not bound to a DataView.
			DataView dataView = GridViewContact.DataContext as DataView;
			if (dataView != null)
			{
				string InteractionId = graphicInteractionUpdated.Id;
				log.Debug("[.deleteDoneFromHisto.] UpdateRowSource... InteractionID = " + InteractionId +
				          ", IdField = " + IdField +
				          ", newValueString = " + newValueString +
				          ", newValueId = " + newValueId);
				
				// update datarow
				foreach (DataRow dr in dataView.Table.Rows)
				{
					// Column 0 of each row holds the interaction id; the first matching row is
					// updated and the loop then stops.
					if (dr[0].ToString() == InteractionId)
					{
						// miss shifts the display field index to the table column index. TypeId
						// and SubtypeId appear in the display list but have no column of their
						// own, so each one passed moves later columns one to the left. Example:
						// fields {Id, TypeId, Status}; Status has i = 2 and miss = -1, so column 1
						// is written.
						int miss = 0;
						string[] ds = Model.GetDisplayFieldContactsInGrid();
						for (int i = 0; i < ds.Length; i++)
						{
							if (ds[i] == "TypeId")
							{
								miss--;
								continue;
							}
							if (ds[i] == "SubtypeId")
							{
								miss--;
								continue;
							}
							
							if (ds[i] == IdField)
							{
								// The grid cell gets the display text, while the matching
								// DataInteraction below gets the id value, so the grid and the
								// interaction object hold different forms of the same field.
								dr[i + miss] = newValueString;
	
								// update graphicInteractionUpdated to...
								foreach (DataInteraction ct in graphicInteractionUpdated.WInteraction.ListDataInteraction)
								{
									if (ct.Name == IdField)
									{
										// update graphicInteractionUpdated...
										ct.Value = newValueId;
										log.Debug("[.deleteDoneFromHisto.] UpdateRowSource... graphicInteractionUpdated.WInteraction.ListDataInteraction[status] updated to " + newValueId);
										break;
									}
								}
								break;
							}
						}
						break;
					}
				}
				
				Trace.WriteLine(string.Format("Updated Interaction id={0} element(s) in GridView ContactHistory", InteractionId));
			}
		}

		// update the interaction period search
		private void UpdatePeriod()
		{
			// The slider value is cast to eTimePeriod; search restarts only when the period
			// actually changes.
			if (Model.PeriodTimeSearch != (eTimePeriod)SliderPeriod.Value)
			{
				Model.PeriodTimeSearch = (eTimePeriod)SliderPeriod.Value;
				
				// Archive availability is set before the search starts, so the new search sees the
				// setting for the new period.
				SetArchiveSearchPossibility();
				
				StartSearch();
			}
		}

		private void GridViewContact_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
		}
		
		/// <summary>
		/// When searching and selecting a page, the text value doesn't recover its initial value, so we have to do it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PageNumber_LostFocus(object sender, RoutedEventArgs e)
		{
			// Restores the page box to the real page index, dropping any unfinished entry, once
			// focus leaves.
			PageNumber.Text = IndexPage.ToString();
		}

		/// <summary>
		/// Search a Value inside the list view. When nothing is enter the list return all.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValueBasicSearch_Search(object sender, RoutedEventArgs e)
		{
			// MWAL-136241
			SearchTextBox search = sender as SearchTextBox;
			if (search != null)
			{
				// The previous alert section is cleared first so an old error does not stay beside
				// the new results.
				this.container.Resolve<IAlertManager>().ResetSection(((IErrorViewModel)Model.LastAlertErrorViewModel).AlertSection);
				StartSearch();
			}
		}
		
		#endregion

		#region Private methods

		private void UpdateDetailInformationPanels()
		{
			// Update the Height of the advanced seacrh display
			AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
			
			ListMaxHeight = calculatedListMaxHeight();
			// With the detail panel visible, both rows share the height; otherwise only the list
			// row is bounded.
			if (VisibilityPanel2 == Visibility.Visible)
			{
				// Split the space between the 2 panels
				if (this.ActualHeight < RowDefinition1.ActualHeight + RowDefinition2.ActualHeight)
				{
					double height;
					// This can be negative when the first row alone is taller than the view; it is
					// then raised to the minimum panel height.
					height = this.ActualHeight - RowDefinition1.ActualHeight;
					if (height < GetMinRealPanelHeight())
						height = GetMinRealPanelHeight();
					
					RowDefinition1.Height = new GridLength(GetMinRealPanelHeight(), GridUnitType.Star);
					RowDefinition2.MinHeight = height;
					// In the vertical ContactMain layout the second row gets no upper bound and
					// MinSize is left alone, so the panel can grow and scroll instead of being
					// clamped.
					if (IsContactMainAndVertical() == false)
					{
						RowDefinition2.MaxHeight = height;
						RowDefinition2.Height = new GridLength(height, GridUnitType.Star);
						
						MinSize.Height = RowDefinition1.MinHeight + RowDefinition2.MinHeight;
					}
					OnPropertyChanged("MinSize");
				}
			}
			else
			{
				// Limit the list is necessary
				if (this.ActualHeight < RowDefinition1.ActualHeight)
				{
					double height;
					height = this.ActualHeight - RowDefinition1.ActualHeight;
					if (height < GetMinRealPanelHeight())
						height = GetMinRealPanelHeight();
					
					RowDefinition1.Height = new GridLength(GetMinRealPanelHeight(), GridUnitType.Star);
					if (IsContactMainAndVertical() == false)
					{
						MinSize.Height = RowDefinition1.MinHeight;
					}
				}
			}
		}

		/// <summary>
		/// the central scrollbar was modified
		/// </summary>
		/// <param name="sender">InteractionsScrollViewer</param>
		/// <param name="e">ScrollChangedEventArgs</param>
		private void ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Prevent recursive scroll
			if (e.VerticalChange == 0 && e.HorizontalChange == 0)
				return;
			
			if (sender == BottomSv)
			{
				// Compute the Width of icon scrollbar to compute padding
				if (BottomSv.ComputedVerticalScrollBarVisibility == Visibility.Visible && BottomSb != null)
				{
					// The header's right padding matches the body's vertical scrollbar width plus
					// the 2 used on the other sides, keeping header columns over their body
					// columns. Example: a 17-wide bar gives padding 19.
					double width = BottomSb.ActualWidth + 2;
					TopSv.Padding = new Thickness(2, 2, width, 2);
				}
				else
				{
					TopSv.Padding = new Thickness(2, 2, 2, 2);
				}
				
				// The header follows the body's horizontal offset; the reverse direction is never
				// synced.
				TopSv.ScrollToHorizontalOffset(e.HorizontalOffset);
			}
		}

		private void treeScrollViewerTop_Loaded(object sender, RoutedEventArgs e)
		{
			// if the item is null return nothing
			if (sender != null)
				TopSv = sender as ScrollViewer;
		}

		private void treeScrollViewer_Loaded(object sender, RoutedEventArgs e)
		{
			// if the item is null return nothing
			if (sender != null)
				BottomSv = sender as ScrollViewer;
			
			// Get the Height of ScrollBar
			if (BottomSv != null)
				BottomSb = BottomSv.Template.FindName("PART_VerticalScrollBar", BottomSv) as ScrollBar;
		}

		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (e != null)
			{
				traceHelperSize.DebugFormat("[ContactHistory] SizeChanged New Size:{0}, Previous Size:{1}", e.NewSize, e.PreviousSize);
				traceHelperSize.DebugFormat("[ContactHistory] SizeChanged MinHeight:{0}, Height:{1}, MaxHeight:{2}, ActualHeight:{3}", this.MinHeight, this.Height, this.MaxHeight, this.ActualHeight);
				traceHelperSize.DebugFormat("[ContactHistory] SizeChanged MinWidth:{0}, Width:{1}, MaxWidth:{2}, ActualWidth:{3}", this.MinWidth, this.Width, this.MaxWidth, this.ActualWidth);
			}
			
			// Do we resize the panel2 ?
			if (MoveSplitterGrid == true)
			{
				MoveSplitterGrid = false;
				LockHeightPanel1(RowDefinition2.ActualHeight);
			}
			
			// Update the Height of the advanced seacrh display
			AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
			ListMaxHeight = calculatedListMaxHeight();
			
			UpdateDetailInformationPanels();
		}

		// The gripper on the bottom Grid was move
		private void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
		{
			// Prevent to lock the min height
			MoveSplitterGrid = true;
			
			// Do we must unlock RowDefinition2 ?
			if (RowDefinition2.Height.Value != 0)
			{
				UnlockHeightPanel1();
			}
		}

		/// <summary>
		/// Lock the height of the panel 1 to prevent the splitter to resize the detail panel
		/// </summary>
		/// <param name="oldColHeight1">Height of the detail panel</param>
		private void LockHeightPanel1(double oldColHeight1)
		{
			// Lock detail panel resizing by GridSplitter
			RowDefinition2.MinHeight = oldColHeight1;
			if (IsContactMainAndVertical() == false)
			{
				// Lock min-max of Width of column
				RowDefinition2.MaxHeight = oldColHeight1;
			}
		}

		/// <summary>
		/// Unlock the height of the panel 1 to allow the splitter to resize the detail panel
		/// </summary>
		private void UnlockHeightPanel1()
		{
			// Unlock the detail panel by the list to match the size of the center list
			double height1 = RowDefinition1.ActualHeight; ;
			double height2 = RowDefinition2.ActualHeight;
			// Both rows are turned into star sizes weighted by their current heights, so the drag
			// starts from the current split without a jump.
			RowDefinition1.Height = new GridLength(height1, GridUnitType.Star);
			
			// The detail Grid can be resized
			RowDefinition2.MinHeight = GetMinRealPanelHeight();
			// Removing the upper bound is what lets the GridSplitter move the row at all.
			RowDefinition2.MaxHeight = Double.PositiveInfinity;
			
			if (IsContactMainAndVertical() == false)
			{
				RowDefinition2.Height = new GridLength(height2, GridUnitType.Star);
			}
		}

		// The gripper on the bottom Grid has fisnished to move
		private void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
		{
			// if the gripper was release
			if (MoveSplitterGrid == true)
			{
				MoveSplitterGrid = false;
				LockHeightPanel1(RowDefinition2.ActualHeight);
			}
			
			// Compute the proportion of detail panel settings (called only if the user changes the splitter position on the deatil panel)
			SaveDetailsHeight();
		}
		
		#endregion

		#region Private methods

		/// <summary>
		/// Clear a Value inside the list view.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValueBasicSearch_Clear(object sender, RoutedEventArgs e)
		{
			SearchTextBox search = sender as SearchTextBox;
			if (search != null)
			{
				// The box is emptied only when StopSearch returns false. A search is started in
				// all cases, even when the sender is not a SearchTextBox.
				if (!Model.StopSearch())
				{
					search.Text = "";
				}
			}
			StartSearch();
		}

		/// <summary>
		/// Test Transfer interaction to Interaction Server
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonTestTransfertTeamCommunicatorInteraction_Click(object sender, RoutedEventArgs e)
		{
			// sender must equal to button
			var but = (sender as Button);
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("Button", but);
			parameters.Add("Interaction", ((ContactHistoryViewModel)Model).GetIInteraction());
			parameters.Add("ActionTarget", ActionTarget.TransferConsult);
			// The command is looked up by name at click time; nothing happens if it is not
			// registered.
			IChainOfCommand command = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
			if (command != null)
			{
				command.Execute(parameters);
			}
		}
		
		#endregion

		#region Private methods

		// Double click over the caption
		protected void HandleDoubleClick(object sender, RoutedEventArgs e)
		{
			// Event Route path of the double cliked item
			DependencyObject myRoute = e.OriginalSource as DependencyObject;
			
			// The event is marked handled only when it has an original source; otherwise it keeps
			// bubbling.
			if (myRoute != null)
			{
				// When the detail panel is hidden, the double click shows it.
				if (IsViewPanel2Visible == false) // only not visible content
				{
					// A double click only shows the detail panel, never hides it. The min size is
					// then recomputed for the extra panel.
					ActionToGraphic(new ActionGraphic("ShowDetailsPanelBottom", null));
					UpdateMinSizeView();
				}
				
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}

		// Test TransferOpenInteraction
		private void buttonTestConferenceTeamCommunicatorInteraction_Click(object sender, RoutedEventArgs e)
		{
			// sender must equal to button
			var but = (sender as Button);
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("Button", but);
			parameters.Add("Interaction", ((ContactHistoryViewModel)Model).GetIInteraction());
			parameters.Add("ActionTarget", ActionTarget.Conference);
			IChainOfCommand command = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
			if (command != null)
			{
				command.Execute(parameters);
			}
		}
        
        /// <summary>
        /// Setting this both writes the dependency property and raises PropertyChanged for bindings
        /// that use the view as a notifying source.
        /// </summary>
        public Size MinSizeBase
        {
			get { return (Size)GetValue(MinSizeBaseProperty); }
			set { SetValue(MinSizeBaseProperty, value); OnPropertyChanged("MinSizeBase"); }
        }

        public Size ActualMinSize
        {
            get { return (Size)GetValue(ActualMinSizeProperty); }
            set { SetValue(ActualMinSizeProperty, value); OnPropertyChanged("ActualMinSize"); }
        }

		/// <summary>
		///  is the screen vertical
		///  MWAL-140238
		/// </summary>
		/// <returns></returns>
		public bool IsContactMainAndVertical()
		{
			// Beyond returning a value, this sets the outer scroll viewer's vertical bar (Auto
			// when vertical ContactMain, otherwise Disabled) on every call. It returns false
			// whenever the toolbar window or its container view cannot be found.
			if (viewManager != null)
			{
				IToolbarWindow toolbarWindow = container.Resolve<IToolbarWindow>();
				if (toolbarWindow != null)
				{
					object toolbarContainerViewObj = viewManager.GetViewInRegion(toolbarWindow, "ToolbarWorksheetRegion", "MainToolbarContainerView");
					MainToolbarContainerView currentToolbarContainerView = toolbarContainerViewObj as MainToolbarContainerView;
					if (currentToolbarContainerView != null)
					{
						if (currentToolbarContainerView.PanelOrientation == Orientation.Vertical && this.ContactMode == "ContactMain")
						{
							// this window are running in fullsreen mode and displayed in vertical panel
							this.ScrollContactHistoryView.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
							return true;
						}
						else
						{
							this.ScrollContactHistoryView.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
						}
					}
				}
			}
			return false;
		}
		
		#endregion

		#region Private methods

		// compute MinHeight/MinWidth
		private void UpdateMinSizeView()
		{
			// Compute sizes
			Size realMinSize;
			realMinSize = MinSizeBase;
			// The advanced search panel adds its minimum height only while that mode is on.
			if (ModeAdvancedSearchActived)
				realMinSize.Height += DockPanelAdvancedSearchContactDirectory.MinHeight;
			
			if (IsViewPanel2Visible)
			{
				realMinSize.Height += GetMinRealPanelHeight();
			}
			
			// Set referenced Grid Actual size if set or the internal height
			RowDefinition1.MinHeight = ModeAdvancedSearchActived ?
				MinSizeBase.Height + (DockPanelAdvancedSearchContactDirectory.MinHeight + DockPanelAdvancedSearchContactDirectory.Margin.Top + DockPanelAdvancedSearchContactDirectory.Margin.Bottom) :
				MinSizeBase.Height;
			
			// set Height/Width to "Realsize"
			MinSize.Width = realMinSize.Width;
			
			// do not update Height if in vertical
			if (IsContactMainAndVertical() == false)
			{
				// In the vertical layout the height minimum is left unchanged so the outer scroll
				// viewer can take over.
				MinSize.Height = realMinSize.Height;
			}
			OnPropertyChanged("MinSize");
			
			// Called last so the panel split is computed from the minimums just set.
			UpdateDetailInformationPanels();

		}
		
		#endregion

		#region Private methods

		/// <summary>
		/// Synchronize the header scrollviewer with the horizontal scrollbar.
		/// 
		/// Mostly when window is horizontally resizing
		/// </summary>
		/// <param name="sender">ScrollBar</param>
		/// <param name="e">RoutedPropertyChangedEventArgs</param>
		private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// syncronize the another scrollBar
			ScrollBar scR = sender as ScrollBar;
			if (scR != null)
			{
				ScrollViewer scV = scR.TemplatedParent as ScrollViewer;
				if (scV != null)
				{
					ScrollViewer headerSV = scV.Template.FindName("HeaderSV", scV) as ScrollViewer;
					if (headerSV != null)
					{
						// The header is driven by the ScrollBar command, which the header
						// ScrollViewer handles, because it no longer has a horizontal bar of its
						// own.
						if (ScrollBar.ScrollToHorizontalOffsetCommand.CanExecute(e.NewValue, headerSV))
						{
							ScrollBar.ScrollToHorizontalOffsetCommand.Execute(e.NewValue, headerSV);
						}
					}
				}
			}
		}

		// Hide the scrollbar below header
		private void HeaderSV_Loaded(object sender, RoutedEventArgs e)
		{
			ScrollViewer scV = sender as ScrollViewer;
			if (scV != null && scV.Template != null)
			{
				ScrollBar scR = scV.Template.FindName("PART_HorizontalScrollBar", scV) as ScrollBar;
				if (scR != null)
				{
					Grid parent = scR.Parent as Grid;
					if (parent != null)
					{
						// The header's horizontal scrollbar is removed from its template grid, so
						// only the body's bar is visible and the header is moved through
						// ScrollBar_ValueChanged.
						parent.Children.Remove(scR);
					}
				}
			}
		}
		
		#endregion

		#region Private methods

		private void ItemViewMouseDoubleClickUpdateDetail()
		{
			// datagrid must no be updated when double clickin a cell
		}
		
		/// <summary>
		/// Update the Interaction detail view with current selected interaction
		/// </summary>
		public void UpdateInteractionDetailContent()
		{
			// Nothing is shown when there is no selection; the detail is not cleared here.
			if (SelectedItem != null)
				TimerShowSelectedInteraction(SelectedItem.TheBaseInteraction);
		}
		#endregion

		#region Event handler
		void interactionsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			TreeView interactionHistoryTreeView = e.OriginalSource as TreeView;
			if (interactionHistoryTreeView != null)
			{
				SelectedItem = interactionHistoryTreeView.SelectedValue as IInteractionItemViewModel;
				// An empty selection clears the detail display.
				if (interactionHistoryTreeView.SelectedItem == null)
				{
					TimerShowSelectedInteraction(null);
				}
				else if (interactionHistoryTreeView.SelectedItem != null)
				{
					
					DataRowView dataRowView = interactionHistoryTreeView.SelectedItem as DataRowView;
					if (dataRowView != null)
					{
						object elem = dataRowView.Row.ItemArray.GetValue(0);
						if (elem is string)
						{
							// HasTab is keyed by the id in the row's first column; rows with no
							// entry, or whose entry has no WInteraction, do not change the detail.
							IGraphicInteraction graphicInteractionAssocSel = HasTab[elem] as IGraphicInteraction;
							if (graphicInteractionAssocSel != null && graphicInteractionAssocSel.WInteraction != null)
							{
								IIWInteraction iWInteractionAssocSel = graphicInteractionAssocSel.WInteraction;
								TimerShowSelectedInteraction(iWInteractionAssocSel);
							}
						}
					}
				}
			}

			// Buttons are refreshed even when the event did not come from a TreeView, so their
			// state follows every selection change.
			EnabledButtonOpenMarkDonePrint();
		}

		void interactionsTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			TreeView interactionHistoryTreeView = sender as TreeView;
			if (interactionHistoryTreeView != null)
			{
				SelectedItem= interactionHistoryTreeView.SelectedValue as IInteractionItemViewModel;
				
				ItemViewMouseDoubleClickUpdateDetail();
				UpdateInteractionDetailContent();
			}
		}
		
		private void interactionsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ListView interactionsListView = e.OriginalSource as ListView;
			if (interactionsListView != null)
			{
				SelectedItem = interactionsListView.SelectedValue as IInteractionItemViewModel;
				UpdateInteractionDetailContent();
			}
		}
		
		private void interactionsListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			ListView interactionsListView = sender as ListView;
			if (interactionsListView != null)
			{
				SelectedItem= interactionsListView.SelectedValue as IInteractionItemViewModel;
				
				ItemViewMouseDoubleClickUpdateDetail();
				UpdateInteractionDetailContent();
			}
		}
		#endregion

		#region Public properties

		public int SortIndex
		{
			// A fixed order value; it does not depend on any state.
			get{return 30;}
		}
		#endregion
	}
}
