/*
 * Hosts the views placed in its "CasesRegion" and keeps its own minimum size in step with a size
 * manager resolved from the container. Create registers the control with the theme manager, hooks
 * the region's view collection, resolves the size manager, subscribes to it and initialises it.
 * Destroy undoes the theme registration and the collection hook, then removes the region's views.
 * While hooked, views that are both a UserControl and IMin have their minimum sizes passed to the
 * manager as they enter or leave the region. Each "MinSize" change the manager reports is copied
 * into this control's own MinSize.
 */
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Theming;

using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Timers;

using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Modularity;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	/// <summary>
	/// Interaction logic for MainToolbarInteractionContainerView.xaml
	/// </summary>
	public partial class MainToolbarInteractionContainerView : UserControl,
		IMainToolbarInteractionContainerView,
		IView,
		IMin,
		INotifyPropertyChanged
	{
		private readonly IUnityContainer container;
		private readonly IViewManager viewManager;

		/// <summary>
		/// Views of "CasesRegion", kept from Create so Destroy can detach the same handler; stays
		/// null when the region or its Views is missing, and then region changes never reach the
		/// size manager.
		/// </summary>
		private IViewsCollection viewsCasesRegion = null;

		public MainToolbarInteractionContainerView(IUnityContainer container, IViewManager viewManager,
			IMainToolbarInteractionContainerViewModel viewModel)
		{
			this.Model = viewModel;

			this.container = container;
			this.viewManager = viewManager;

			this.InitializeComponent();

			// A fresh MSize that InteractionSizeManager_PropertyChanged later updates field by
			// field rather than replacing.
			MinSize = new MSize();

			// NaN width and height leave the control auto-sized by WPF layout instead of fixed.
			this.Width = double.NaN;
			this.Height = double.NaN;
		}

		#region IView Members

		public object Context
		{
			get;
			set;
		}

		#endregion

		#region IView.Methods

		public void Create()
		{
			IThemeManager themeManager = container.Resolve<IThemeManager>();
			themeManager.Register(this);

			viewsCasesRegion = this.GetAllViewsInRegion();
			if (viewsCasesRegion != null)
			{
				viewsCasesRegion.CollectionChanged
					+= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(viewsCasesRegion_CollectionChanged);
			}

			// Goes through the dependency property setter, which also raises PropertyChanged for
			// this property.
			MainToolbarInteractionSizeManager = container.Resolve<IMainToolbarInteractionSizeManager>();
			MainToolbarInteractionSizeManager.PropertyChanged += InteractionSizeManager_PropertyChanged;

			// The manager starts at 300 by 42 when the option sizes the case view to content,
			// otherwise at 300 by 300.
			if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
			{
				MainToolbarInteractionSizeManager.Init(300, 42);
			}
			else 
			{
				MainToolbarInteractionSizeManager.Init(300, 300);
			}
		}

		public void Destroy()
		{
			IThemeManager themeManager = container.Resolve<IThemeManager>();
			themeManager.Unregister(this);

			if (viewsCasesRegion != null)
			{
				// A new delegate instance still detaches the earlier handler, because delegates
				// compare equal by target and method.
				viewsCasesRegion.CollectionChanged
					-= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(viewsCasesRegion_CollectionChanged);
			}

			// Uses the same region name that GetAllViewsInRegion looks up.
			viewManager.RemoveAllViewsInRegion(this, "CasesRegion");
			return;
		}

		#endregion

		#region IView.Model.ViewModel

		public IMainToolbarInteractionContainerViewModel Model
		{
			// Reads through DataContext, so it returns null if DataContext holds an object that
			// does not implement the view model interface.
			get { return DataContext as IMainToolbarInteractionContainerViewModel; }
			set { DataContext = value; }
		}

		public IMainToolbarInteractionSizeManager MainToolbarInteractionSizeManager
		{
			get
			{
				return (IMainToolbarInteractionSizeManager)GetValue(MainToolbarInteractionSizeManagerProperty);
			}
			set
			{
				SetValue(MainToolbarInteractionSizeManagerProperty, value);
				OnPropertyChanged("MainToolbarInteractionSizeManager");
			}
		}
		#endregion

		#region IView.Model.ViewModel.Properties

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion

		#region IView.Events

		private static DependencyProperty MainToolbarInteractionSizeManagerProperty =
			DependencyProperty.Register("MainToolbarInteractionSizeManager", typeof(IMainToolbarInteractionSizeManager), typeof(MainToolbarInteractionContainerView));

		#endregion

		#region IMin Interface

		MSize _MinSize;
		public MSize MinSize
		{
			get
			{
				return _MinSize;
			}
			set
			{
				_MinSize = value;
				OnPropertyChanged("MinSize");
			}
		}
		#endregion

		#region UserControl.Events

		/// <summary>
		/// When the general size-information option is on, the control shows its bounds with a
		/// 2-pixel pink border.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
			{
				this.BorderThickness = new Thickness(2);
				this.BorderBrush = Brushes.Pink;
			}
		}

		#endregion

		#region IMainToolbarInteractionSizeManager Interface

		private void InteractionSizeManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			IMainToolbarInteractionSizeManager managerTmp = sender as IMainToolbarInteractionSizeManager;

			// Only "MinSize" changes from a sender of the manager type are copied.
			if (managerTmp != null && e.PropertyName.ToString() == "MinSize")
			{
				// Width and height are written onto the existing MSize object, so the MinSize
				// setter and its PropertyChanged are not raised here; any change notice has to
				// come from MSize itself.
				if (MinSize.Width != managerTmp.MinSize.Width)
				{
					MinSize.Width = managerTmp.MinSize.Width;
				}
				if (MinSize.Height != managerTmp.MinSize.Height)
				{
					MinSize.Height = managerTmp.MinSize.Height;
				}
			}
		}

		#endregion

		#region Regions

		void viewsCasesRegion_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only Add and Remove are handled; Replace, Move and Reset leave the size manager as
			// it was, and items that are not both UserControl and IMin are skipped.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (object newScreenItem in e.NewItems)
					{
						UserControl userControlTmp = newScreenItem as UserControl;
						IMin iMinTmp = newScreenItem as IMin;

						if (iMinTmp != null && userControlTmp != null)
						{
							MainToolbarInteractionSizeManager.AddMinSize(userControlTmp, iMinTmp.MinSize);
						}
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					foreach (object oldScreenItem in e.OldItems)
					{
						UserControl userControlTmp = oldScreenItem as UserControl;
						IMin iMinTmp = oldScreenItem as IMin;

						if (iMinTmp != null && userControlTmp != null)
						{
							// Passes the view's MinSize as it stands at removal time.
							MainToolbarInteractionSizeManager.RemoveMinSize(userControlTmp, iMinTmp.MinSize);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Returns null when the region manager has no "CasesRegion" or the region's Views is null.
		/// </summary>
		protected IViewsCollection GetAllViewsInRegion()
		{
			IRegionManager regionManager = this.GetRegionManagerFromView(this);
			IRegion keyValueRegion;
			if (regionManager.Regions.TryGetValue("CasesRegion", out keyValueRegion))
			{
				if (keyValueRegion.Views != null)
				{
					return keyValueRegion.Views;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks the view itself for an attached region manager, then walks up the logical tree
		/// and stops at the first ancestor that has one. For example, a control inside a panel
		/// whose window carries the manager gets the window's manager. A non-DependencyObject, or a
		/// tree with no manager, falls back to the container's IRegionManager.
		/// </summary>
		private IRegionManager GetRegionManagerFromView(object parentView)
		{
			DependencyObject dependencyObject = parentView as DependencyObject;
			IRegionManager regionManager = dependencyObject != null ? RegionManager.GetRegionManager(dependencyObject) : null;

			if (regionManager == null && dependencyObject != null)
			{
				DependencyObject parent;
				while ((parent = LogicalTreeHelper.GetParent(dependencyObject)) != null)
				{
					dependencyObject = parent;

					regionManager = RegionManager.GetRegionManager(dependencyObject);
					if (regionManager != null)
					{
						break;
					}
				}
			}

			if (regionManager == null)
			{
				regionManager = container.Resolve<IRegionManager>();
			}
			return regionManager;
		}

		#endregion
	}
}
