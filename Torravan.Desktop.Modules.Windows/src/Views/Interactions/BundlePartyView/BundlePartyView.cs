/*
 * Hosts one child party view per party of an interactions bundle in the "PartyRegion" region and
 * keeps those child views in step with the bundle's party collection. Create reads the bundle from
 * the Context dictionary, subscribes to the parties collection's change events and instantiates a
 * view for each party already present. Later Add, Remove and Reset notifications add or remove
 * child views, keyed by party name. Destroy reverses this: it unsubscribes, clears the region and
 * unloads the model. The view model lives in the control's DataContext, holds the bundle and
 * notifies when the bundle reference changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundlePartyView
{
	public partial class BundlePartyView : UserControl, IBundlePartyView
	{
		private readonly IUnityContainer container;
		private IViewManager viewManager;
		private ILogger log;
		/// <summary>
		/// Kept only so log messages can name the bundle; it is set in Create.
		/// </summary>
		private string bundleId = "";

		/// <summary>
		/// Initializes a new instance of <see cref="BundlePartyView"/> class.
		/// </summary>
		public BundlePartyView(IUnityContainer container, IBundlePartyViewModel viewModel, IViewManager viewManager, ILogger log)
		{
			this.container = container;
			// Assigned before InitializeComponent, so bindings in the markup find the model in
			// DataContext from the start.
			Model = viewModel;
			this.viewManager = viewManager;
			this.log = log.CreateChildLogger("BundlePartyView");
			InitializeComponent();
			// NaN is WPF's Auto size, so the control sizes to its content or container rather than
			// a fixed size.
			Width = Double.NaN;
			Height = Double.NaN;
		}

		#region IView implementation

		public object Context { get; set; }

		/// <summary>
		/// This view creation (always visible in the region)
		/// </summary>
		public void Create()
		{
			// Context must be a string-to-object dictionary; any other value skips bundle setup,
			// and only Model.Load runs.
			IDictionary<string, object> searchMap = this.Context as IDictionary<string, object>;

			if (searchMap != null)
			{
				this.Model.Bundle = searchMap.TryGetValue("Bundle") as IInteractionsBundle;
				bundleId = Model.Bundle.BundleId;

				((INotifyCollectionChanged)this.Model.Bundle.Parties).CollectionChanged += BundlePartyView_CollectionChanged;
				foreach (var item in Model.Bundle.Parties)
				{
					if (log.IsDebugEnabled)
						log.DebugFormat("BundlePartyView Instantiate view '{0}' BundleId:'{1}'", item.Name, bundleId);
					// Each child view gets its own copy of the Context dictionary with the party
					// added under "BundleParty", so the shared Context is left unchanged. The
					// party name becomes the view's name, and removal later relies on it.
					viewManager.InstantiateDynamicViewInRegion(this,
						"PartyRegion", "PartyView", item.Name,
						new Dictionary<string, object>(this.Context as IDictionary<string, object>) { { "BundleParty", item } });
				}
			}
			Model.Load();
		}

		private void BundlePartyView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (BundleParty item in e.NewItems)
					{
						if (log.IsDebugEnabled)
							log.DebugFormat("BundlePartyView Instantiate view '{0}' BundleId:'{1}'", item.Name, bundleId);
						viewManager.InstantiateDynamicViewInRegion(this,
							"PartyRegion", "PartyView", item.Name,
							new Dictionary<string, object>(this.Context as IDictionary<string, object>) { { "BundleParty", item } });
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					foreach (BundleParty item in e.OldItems)
					{
						if (log.IsDebugEnabled)
							log.DebugFormat("BundlePartyView Remove view '{0}' BundleId:'{1}'", item.Name, bundleId);

						// A party with no name cannot be matched to its view, so it is logged as
						// an error instead of being removed.
						if (!string.IsNullOrEmpty(item.Name))
							viewManager.RemoveViewInRegion(this,
								"PartyRegion", item.Name);
						else
							log.ErrorFormat("BundlePartyView Remove '{0}' BundleId:'{1}' is not possible", item.Name, bundleId);
					}
					break;

				// Replace and Move notifications leave the child views as they are.
				case NotifyCollectionChangedAction.Replace:
					break;

				case NotifyCollectionChangedAction.Move:
					break;

				case NotifyCollectionChangedAction.Reset:
					// Reset clears every party view in the region, not just those of removed
					// parties.
					if (log.IsDebugEnabled)
						log.DebugFormat("BundlePartyView Remove all view BundleId:'{0}'", bundleId);
					viewManager.RemoveAllViewsInRegion(this,
						"PartyRegion");
					break;
			}
		}

		public void Destroy()
		{
			// Unsubscribing first stops later collection changes from adding views to a region
			// that is being cleared.
			if (Model.Bundle != null)
			{
				((INotifyCollectionChanged)this.Model.Bundle.Parties).CollectionChanged -= BundlePartyView_CollectionChanged;
			}

			// A failure while clearing the region is logged so that Model.Unload still runs.
			try
			{
				viewManager.RemoveAllViewsInRegion(this,
					"PartyRegion");
			}
			catch (Exception exc)
			{
				log.Error("BundlePartyView Destroy, Exception", exc);
			}

			Model.Unload();
		}
		#endregion
		#region local method

		public IBundlePartyViewModel Model
		{
			// Returns null whenever DataContext holds something other than an
			// IBundlePartyViewModel.
			get { return this.DataContext as IBundlePartyViewModel; }
			set { this.DataContext = value; }
		}

		void GeneratePartyMenuItem(System.Windows.Controls.ContextMenu menu, IList<RequestedAction> requestedActionList)
		{
			foreach (RequestedAction item in requestedActionList)
			{
				MenuItem menuitem = new MenuItem();

				// When no translation is found, the raw NameId is shown as the header. The tooltip
				// falls back to TooltipId the same way.
				string header = LanguageDictionary.Current.Translate<string>(item.NameId, "Text");
				if (string.IsNullOrEmpty(header))
					header = item.NameId;
				menuitem.Header = header;
				MagicImage img = new MagicImage();

				img.Height = 16;
				img.Width = 16;
				img.Stretch = Stretch.UniformToFill;
				img.Source = LanguageDictionary.Current.Translate<string>(item.ImageId, "ImageUrl"); ;
				img.ResourceKey = LanguageDictionary.Current.Translate<string>(item.ImageId, "ResourceKey"); ;

				menuitem.Icon = img;

				string tooltip = LanguageDictionary.Current.Translate<string>(item.TooltipId, "Tooltip");
				if (string.IsNullOrEmpty(tooltip))
					tooltip = item.TooltipId;
				menuitem.ToolTip = tooltip;

				menuitem.IsEnabled = item.IsPossible;
				img.IsEnabled = item.IsPossible;
				// Disabled actions show their icon at half opacity as well as being disabled.
				if (img.IsEnabled == false)
					img.Opacity = .50;
				else
					img.Opacity = 1;
				menuitem.Click += menuItem_Click;
				menuitem.Tag = item;
				menu.Items.Add(menuitem);
			}

			// If the menu is still empty, a single "no action" entry is added. It is enabled only
			// when the visual impairment accessibility option is on, and its null Tag makes a
			// click do nothing.
			if (menu.Items.Count == 0)
			{
				MenuItem menuitem = new MenuItem();
				menuitem.Header = LanguageDictionary.Current.Translate<string>("Windows.BundleViewParty.MenuItemNoAction", "Text");
				menuitem.ToolTip = LanguageDictionary.Current.Translate<string>("Windows.BundleViewParty.MenuItemNoAction", "Tooltip");
				menuitem.IsEnabled = WindowsOptions.Default.AccessibilityVisualImpairmentProfile;
				menuitem.Click += menuItem_Click;
				menuitem.Tag = null;
				menu.Items.Add(menuitem);
			}
		}

		void menuItem_Click(object sender, RoutedEventArgs e)
		{
			MenuItem m = sender as MenuItem;
			if (m != null)
			{
				// The RequestedAction was stored in Tag when the item was built. Items without one
				// are ignored.
				RequestedAction action = m.Tag as RequestedAction;
				if (action != null)
				{
					action.Action.Invoke();
				}
			}
		}

		private void DropDownButton_Closed(object sender, RoutedEventArgs e)
		{
			ContextMenu menu = sender as ContextMenu;
			if (menu != null)
			{
				// Detaches the click handler from every menu item once the menu closes. Entries
				// that are not MenuItems are skipped.
				foreach (var menuItem in menu.Items)
				{
					MenuItem item = menuItem as MenuItem;
					if (item != null)
						item.Click -= menuItem_Click;
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Implementation of a view model to handle user interactions with views.
	/// </summary>
	internal class BundlePartyViewModel : IBundlePartyViewModel
	{
		private readonly IUnityContainer container;

		private IInteractionsBundle bundle;

		public BundlePartyViewModel(IUnityContainer container)
		{
			this.container = container;
		}

		public IInteractionsBundle Bundle
		{
			get { return this.bundle; }
			set
			{
				// Compares references, so setting the same bundle again raises no PropertyChanged.
				if (this.bundle != value)
				{
					this.bundle = value;
					this.OnPropertyChanged("Bundle");
				}
			}
		}

		public void Load()
		{
		}

		public void Unload()
		{
		}
		#region Implementation INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
