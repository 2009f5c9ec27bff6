/*
 * Toolbar button for alert messages whose DataContext is an IAlertMessageViewModel. Clicking the
 * menu item toggles the model's PanelVisible. On focus, the button rebuilds its accessible name
 * from the unread, unread-important and total counts of the broadcast message model in
 * ModelContainerRegion. SortIndex fixes its position among sortable toolbar items, and Create and
 * Destroy do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Windows.Automation;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage
{
	public partial class AlertMessageButtonView : UserControl, IAlertMessageButtonView, IView, ISortableItem
	{
		private readonly IUnityContainer container;
		private readonly IEventAggregator eventAggregator;

		public AlertMessageButtonView(IAlertMessageViewModel viewModel, IUnityContainer container, IEventAggregator eventAggregator)
		{
			this.container = container;
			this.eventAggregator = eventAggregator;

			// The view model is assigned before InitializeComponent so bindings resolve against it
			// immediately.
			Model = viewModel;

			InitializeComponent();

			// NaN means Auto in WPF, so the control sizes to its content.
			Width = Double.NaN;
			Height = Double.NaN;
		}

		public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }
		public object Context { get; set; }

        #region ISortableItem Members

        public int SortIndex
        {
            // A constant position; order among items depends on how this compares with the other
            // items' SortIndex values.
            get { return 30; }
        }

        #endregion

        #region IView Members

        public void Create()
		{
		}

		public void Destroy()
		{
		}
		#endregion

		#region IView Model

		public IAlertMessageViewModel Model
		{
			get
			{
				return this.DataContext as IAlertMessageViewModel;
			}
			set
			{
				this.DataContext = value;
			}
		}


		#endregion

		private void splitToggleButtonAlertMessage_Click(object sender, RoutedEventArgs e)
		{
		}

		private void menuItemAlertMessage_Click(object sender, RoutedEventArgs e)
		{
			// Visible becomes Collapsed, and any other value, including Hidden, becomes Visible.
			Model.PanelVisible = (Model.PanelVisible == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
		}

		private void MyWorkplaceButtonViewEventHandler(String activatedView)
		{
		}

		private void MyAlertMessageButtonView_GotFocus(object sender, RoutedEventArgs e)
		{
			// The name is recomputed on every focus, so screen readers hear the current counts.
			splitToggleButtonContact.SetValue(AutomationProperties.NameProperty, GetAutomationPropertieName());
		}

		private String GetAutomationPropertieName()
		{
			String automationPropertieName = null;
			String MyBroadcastMessagePropertie = null;
			try
			{
				// If the region's model is some other type, the counts are skipped and the
				// fragment stays null.
				IMyBroadcastMessageViewModel model = Model.ModelContainerRegion as IMyBroadcastMessageViewModel;

				if (model != null)
				{
					MyBroadcastMessagePropertie = LanguageDictionary.Current.TranslateFormat("Windows.MyBroadcastMessage.UnreadedMessage", "Accessibility", model.UnreadMessageCount);
					MyBroadcastMessagePropertie += LanguageDictionary.Current.TranslateFormat("Windows.MyBroadcastMessage.UnreadedImportantMessage", "Accessibility", model.UnreadImportantMessageCount);
					// Three translated fragments are concatenated in order: unread, unread
					// important, and total.
					MyBroadcastMessagePropertie += LanguageDictionary.Current.TranslateFormat("Windows.MyBroadcastMessage.Total", "Accessibility", model.Messages.Count);
				}
			}
			catch
			{
				// Any exception while building the counts, for example from a null Model or
				// Messages, falls back to an empty string so a name is still produced.
				MyBroadcastMessagePropertie = String.Empty;
			}
			// The combined counts fill the placeholder of the button's accessible-name format.
			// When the cast failed, null is passed instead.
			automationPropertieName = LanguageDictionary.Current.TranslateFormat("Windows.WorkspaceToolBar.SplitToggleButtonAlertMessage", "Accessibility", MyBroadcastMessagePropertie);
			return automationPropertieName;
		}
	}
}
