/*
 * Code-behind for a WPF user control with a two-row grid: the upper row holds the bundle content
 * region, and the lower row holds a tab control of interaction detail views, with a splitter
 * between them. Create reads the bundle, case view and expander group opener from a dictionary
 * Context and fills both regions through the view manager. It also watches the bundle's main
 * interaction, so a dispositions view is added or removed as disposition-related properties
 * change; Destroy undoes these subscriptions and empties the regions. Dependency properties bound
 * in the constructor track whether body and details have items, and their callbacks switch row
 * heights between Auto and star sizes. The Create and Destroy calls, body presence and minimum
 * height are published as case events, and the row split is saved to and restored from window
 * options as fractions of the control height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Windows.Views;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.UnityExtensions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;


namespace Torravan.Desktop.Modules.Windows.Interactions
{
	/// <summary>
	/// Interaction logic for MainBundleView.xaml
	/// </summary>
	public partial class MainBundleView : UserControl, IMainBundleView, IView, ISectionItemProfile, INotifyPropertyChanged, ISortableItem
	{
		readonly IViewManager viewManager;
		readonly ILogger log;

		/// <summary>
		/// Model is assigned before InitializeComponent, so DataContext is already set when the
		/// XAML bindings are created.
		/// </summary>
		public MainBundleView(IMainBundleViewModel viewModel, IViewManager viewManager, ILogger log)
		{
			Model = viewModel;
			this.viewManager = viewManager;
			this.log = log.CreateChildLogger("MainBundleView");
			this.log.Debug("MainBundleView()");
			InitializeComponent();
			// NaN is WPF's Auto size, so the control sizes to its content unless the layout
			// constrains it.
			this.Width = Double.NaN;
			this.Height = Double.NaN;
			// A zero margin is used when the option sizes the case view to content; otherwise the
			// content keeps a 10-pixel bottom margin.
			if (WindowsOptions.Default.InteractionBarSizeCaseViewToContent(this))
			{
				mainBundleContentControl.Margin = new Thickness(0);
			}
			else
			{
				// 8.5.101.60 DSTESTF-8612 The media content is lost when the case view is dropped
				mainBundleContentControl.Margin = new Thickness(0, 0, 0, 10);
			}

			// 7.6.500.03
			TabControlInteractionDetailsViewsMinHeight = ConvertSizes(WindowsOptions.Default.ViewsInteractionDetailsRegionMinHeight);

			// The option value is converted by the font-size ratio converter; a converted result
			// of 0 falls back to the 150 constant, converted the same way.
			if (TabControlInteractionDetailsViewsMinHeight == 0)
				TabControlInteractionDetailsViewsMinHeight = ConvertSizes(MinHeightHardCode);

			// 7.6.504.05
			SetBinding(HasInteractionBodyProperty, new Binding("Content.InteractionsBundleItemsControl.HasItems") { Source = mainBundleContentControl });
			// Together with the binding above, this drives HasInteractionBody and
			// HasInteractionDetail from the HasItems of the bundle items control and of the
			// details tab control, so their change callbacks re-lay out the rows whenever either
			// list gains or loses items.
			SetBinding(HasInteractionDetailProperty, new Binding("HasItems") { Source = tabControlInteractionDetailsViews });

			// The converter combines the content's MinHeight, the splitter's ActualHeight and
			// row1's MinHeight; each part falls back to 0.0 while its element or path cannot be
			// resolved.
			var multiBinding = new MultiBinding()
			{
				Converter = new MinHeightConverter(),
				Mode = BindingMode.OneWay
			};
			multiBinding.Bindings.Add(new Binding("Content.MinHeight") { ElementName = "mainBundleContentControl", FallbackValue = 0.0, Mode = BindingMode.OneWay });
			multiBinding.Bindings.Add(new Binding("ActualHeight") { ElementName = "splitter", FallbackValue = 0.0, Mode = BindingMode.OneWay });
			multiBinding.Bindings.Add(new Binding("MinHeight") { ElementName = "row1", FallbackValue = 0.0, Mode = BindingMode.OneWay });

			// The same multi-binding feeds both the control's MinHeight and the private
			// TheMinHeight, whose change callback publishes the value as a case event.
			SetBinding(MinHeightProperty, multiBinding);
			SetBinding(TheMinHeightProperty, multiBinding);
		}//MainBundleView()

		/// <summary>
		/// Passes the size through the shared converter r with no target type, parameter or
		/// culture; the converter's result is cast to double.
		/// </summary>
		double ConvertSizes(double originalSize)
		{
			var r1 = originalSize;
			var p = r.Convert(originalSize, null, null, null);
			r1 = (double)p;
			return r1;
		}



		#region IView Members

		/// <summary>
		/// Create only uses this when it is a string-to-object dictionary; any other value is
		/// ignored.
		/// </summary>
		public object Context
		{
			get;
			set;
		}

		/// <summary>
		/// Order matters here: the bundle and its main interaction must be set before
		/// UpdateDispositionsView and SubscribeInteraction read mainInteraction, and the regions
		/// must be filled before their nested custom-info views are collected.
		/// </summary>
		public void Create()
		{
			var dictionary = Context as IDictionary<string, object>;
			if (dictionary != null)
			{
				// Writes this view back into the shared context dictionary; the as casts below
				// leave a field null when the stored value has another type.
				dictionary["MainBundleView"] = this;
				Model.MainBundle = dictionary.TryGetValue("Bundle") as IInteractionsBundle;
				caseView = dictionary.TryGetValue("CaseView") as ICaseView; // 8.5.101.50 DSTESTF-6433 Do not display an empty CaseView
				expanderGroupOpener = dictionary.TryGetValue("ExpanderGroupOpener") as IExpanderGroupOpener;
			}


			if (Model.MainBundle != null)
			{
				// The interaction is cached so the same object can later be unsubscribed, even
				// after the bundle's MainInteraction has changed.
				mainInteraction = Model.MainBundle.MainInteraction;

				var m = Model.MainBundle as INotifyPropertyChanged;
				if (m != null)
					m.PropertyChanged += MainBundleView_PropertyChanged;
			}

			// 7.6.400.04
			viewManager.InstantiateViewsInRegion(this, "MainBundleRegion");
			viewManager.InstantiateViewsInRegion(this, "InteractionDetailsRegion");

			// False means that on creation a dispositions view is only added when needed, never
			// removed.
			UpdateDispositionsView(false);

			SubscribeInteraction();

			// Each view in MainBundleRegion is searched for views in its nested
			// CustomInfoOnInteractionsBundleRegion; every FrameworkElement found is tracked and
			// its visibility watched, so HasCustomInfoOnInteractions follows them.
			var views = viewManager.GetAllViewsInRegion(this, "MainBundleRegion");
			if (views != null)
			{
				foreach (var item in views)
				{
					var customviews = viewManager.GetAllViewsInRegion(item, "CustomInfoOnInteractionsBundleRegion");
					if (customviews != null)
					{
						foreach (var customview in customviews)
						{
							var fe = customview as FrameworkElement;
							if (fe != null)
							{
								fe.IsVisibleChanged += frameworkElement_IsVisibleChanged;
								CustomInfoOnInteractionsBundleRegionViews.Add(fe);
							}
						}
					}
				}
			}


			// Computes the initial value once the tracked list is filled.
			ResfreshHasCustomInfoOnInteractions();

			// 8.5.101.60 DSTESTF-8612 The media content is lost when the case view is dropped
			if (Model.MainBundle != null)
			{
				ContainerAccessPoint.Container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.CaseViewEvent>().Publish(new Desktop.Modules.Windows.Event.CaseEvent()
				{
					CaseId = mainBundleView.Model.MainBundle.CaseId,
					Source = "MainBundleView",
					Property = "Create",
					Value = "Create"
				});
			}
		}//Create()

		/// <summary>
		/// Works on a copy of the list; the result is true as soon as any tracked element is
		/// visible, and false when none is visible or the list is empty.
		/// </summary>
		private void ResfreshHasCustomInfoOnInteractions()
		{
			var customInfoOnInteractionsBundleRegionViews = CustomInfoOnInteractionsBundleRegionViews.ToList();
			foreach (var fe in customInfoOnInteractionsBundleRegionViews)
			{
				if (fe.IsVisible)
				{
                    // 8.5.101.50 DSTESTF-6433 Do not display an empty CaseView
                    HasCustomInfoOnInteractions = true;
					return;
				}
			}
			HasCustomInfoOnInteractions = false;
		}

		private void frameworkElement_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ResfreshHasCustomInfoOnInteractions();
		}

		/// <summary>
		/// Reacts only when MainInteraction changes to a different non-null value: the subscription
		/// moves from the old interaction to the new one, and true lets a dispositions view left
		/// from the old interaction be removed; a change to null keeps the old subscription.
		/// </summary>
		void MainBundleView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var mainBundle = sender as IInteractionsBundle;
			if (mainBundle == null)
				return;

			if (e.PropertyName == "MainInteraction" && mainInteraction != mainBundle.MainInteraction && mainBundle.MainInteraction != null)
			{
				UnsubscribeInteraction();
				mainInteraction = mainBundle.MainInteraction;

				UpdateDispositionsView(true);
				SubscribeInteraction();
			}
		}

		/// <summary>
		/// The Destroy event is published first because it needs the bundle's CaseId, and
		/// Model.MainBundle is cleared further down.
		/// </summary>
		public void Destroy()
		{
			// 8.5.101.60 DSTESTF-8612 The media content is lost when the case view is dropped
			if (Model.MainBundle != null)
			{
				ContainerAccessPoint.Container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.CaseViewEvent>().Publish(new Desktop.Modules.Windows.Event.CaseEvent()
				{
					CaseId = mainBundleView.Model.MainBundle.CaseId,
					Source = "MainBundleView",
					Property = "Destroy",
					Value = "Destroy"
				});
			}

			if (expanderGroupOpener != null)
			{
				// Removes this view from the expander group it joined in the Loaded handler and
				// drops the reference.
				expanderGroupOpener.Remove(this);
				expanderGroupOpener = null;
			}

			// Must run before mainInteraction is cleared, because UnsubscribeInteraction detaches
			// from that field.
			UnsubscribeInteraction();
			mainInteraction = null;

			if (Model.MainBundle != null)
			{
				var m = Model.MainBundle as INotifyPropertyChanged;
				if (m != null)
				{
					m.PropertyChanged -= MainBundleView_PropertyChanged;
				}
			}
			Model.MainBundle = null;

			// Detaches each visibility handler attached in Create before the tracked list is
			// emptied.
			foreach (var item in CustomInfoOnInteractionsBundleRegionViews)
			{
				item.IsVisibleChanged -= frameworkElement_IsVisibleChanged;
			}
			CustomInfoOnInteractionsBundleRegionViews.Clear();

			// 7.6.400.04
			viewManager.RemoveAllViewsInRegion(this, "MainBundleRegion");
			viewManager.RemoveAllViewsInRegion(this, "InteractionDetailsRegion");
		}


		/// <summary>
		/// Adds DispositionsView to InteractionDetailsRegion when the main interaction displays a
		/// DispositionCode or OutboundDisposition type and the view is not already there;
		/// otherwise, if remove is true, an existing view is removed, and if false only a debug
		/// line is written. Create passes false; interaction changes pass true.
		/// </summary>
		private void UpdateDispositionsView(bool @remove)
		{
            if (mainInteraction != null &&
                (mainInteraction.IsDispositionTypeDisplayed("DispositionCode") || 
                 mainInteraction.IsDispositionTypeDisplayed("OutboundDisposition")))
            {
                var view = viewManager.GetViewInRegion(this, "InteractionDetailsRegion", "DispositionsView");
                if (view == null)
                {
                    log.Debug("[.Dispo.]...[main: " + mainInteraction +
                             " ]MainBundleView::UpdateDispositionsView... InstantiateDynamicView DispositionsView in Region InteractionDetailsRegion");
                    viewManager.InstantiateDynamicViewInRegion(this, "InteractionDetailsRegion", "DispositionsView",
                                                               "DispositionsView");
                }
            }
            else if (@remove)
            {
                var view = viewManager.GetViewInRegion(this, "InteractionDetailsRegion", "DispositionsView");
                if (view != null)
                {
                    log.Debug("[.Dispo.]...[main: " + mainInteraction +
                             " ]MainBundleView::UpdateDispositionsView... NO Dispo... RemoveView DispositionsView in Region InteractionDetailsRegion");
                    viewManager.RemoveViewInRegion(this, "InteractionDetailsRegion", "DispositionsView");
                }
            }
            else
            {
                log.Debug("[.Dispo.]...[main: " + mainInteraction +
                         " ]MainBundleView::UpdateDispositionsView... NO Dispo... DO NOT InstantiateDynamicView NOR RemoveView DispositionsView in Region InteractionDetailsRegion");
            }
		}

		/// <summary>
		/// Paired with UnsubscribeInteraction; both do nothing when the interaction is null or does
		/// not implement INotifyPropertyChanged.
		/// </summary>
		private void SubscribeInteraction()
		{
			if (mainInteraction != null)
			{
			    var notifyPropertyChanged = mainInteraction as INotifyPropertyChanged;
				if (notifyPropertyChanged != null)
					notifyPropertyChanged.PropertyChanged += Interaction_PropertyChanged;
			}
		}

		private void UnsubscribeInteraction()
		{
			if (mainInteraction != null)
			{
			    var notifyPropertyChanged = mainInteraction as INotifyPropertyChanged;
				if (notifyPropertyChanged != null)
					notifyPropertyChanged.PropertyChanged -= Interaction_PropertyChanged;
			}
		}

		#endregion


		#region IMainBundleView

		/// <summary>
		/// The view model lives in DataContext; the getter returns null when DataContext holds
		/// anything else.
		/// </summary>
		public IMainBundleViewModel Model
		{
			get { return DataContext as IMainBundleViewModel; }
			set { DataContext = value; }
		}

		#endregion

		bool useExpander;
		public bool UseExpander
		{
			get { return useExpander; }
			private set
			{
				// Like the two properties below, PropertyChanged is raised only when the value
				// actually changes.
				if (useExpander != value)
				{
					useExpander = value;
					OnPropertyChanged("UseExpander");
				}
			}
		}

		bool resizeInPriority = true;
		public bool ResizeInPriority
		{
			get { return resizeInPriority; }
			private set
			{
				if (resizeInPriority != value)
				{
					resizeInPriority = value;
					OnPropertyChanged("ResizeInPriority");
				}
			}
		}

		bool isFixedSize;
		public bool IsFixedSize
		{
			get { return isFixedSize; }
			private set
			{
				if (isFixedSize != value)
				{
					isFixedSize = value;
					OnPropertyChanged("IsFixedSize");
				}
			}
		}


		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Copies the handler reference before invoking would be needed for other threads; here the
		/// null check and call read the event field twice.
		/// </summary>
		protected void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}

		#endregion



		#region Row0Height

		/// <summary>
		/// Row0Height Dependency Property
		/// </summary>
		public static readonly DependencyProperty Row0HeightProperty =
		   DependencyProperty.Register(
			   "Row0Height",
			   typeof(GridLength),
			   typeof(MainBundleView),
			   new UIPropertyMetadata(default(GridLength), Row0HeightPropertyChangedCallback));


		/// <summary>
		/// Gets or sets Row0Height property.
		/// </summary>
		public GridLength Row0Height
		{
			get { return (GridLength)GetValue(Row0HeightProperty); }
			set { SetValue(Row0HeightProperty, value); }
		}

		/// <summary>
		/// Handles changes to the Row0Height property.
		/// </summary>
		private static void Row0HeightPropertyChangedCallback(
			DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Keeps the grid row row0 in step with the dependency property value.
			var mainBundleView = d as MainBundleView;
			if (mainBundleView != null)
			{
				mainBundleView.row0.Height = mainBundleView.Row0Height;
			}
		}

		#endregion

		#region Row1Height

		/// <summary>
		/// Row1Height Dependency Property
		/// </summary>
		public static readonly DependencyProperty Row1HeightProperty =
			DependencyProperty.Register("Row1Height", typeof(bool), typeof(MainBundleView), new UIPropertyMetadata(false, Row1HeightPropertyChangedCallback));

		/// <summary>
		/// Row1Height Dependency Property
		/// </summary>
		public bool Row1Height
		{
			get { return (bool)GetValue(Row1HeightProperty); }
			set { SetValue(Row1HeightProperty, value); }
		}

		/// <summary>
		/// Handles changes to the Row1Height property.
		/// </summary>
		private static void Row1HeightPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion


		#region HasCustomInfoOnInteractions

		/// <summary>
		/// HasCustomInfoOnInteractions Dependency Property
		/// </summary>
		public static readonly DependencyProperty HasCustomInfoOnInteractionsProperty =
		   DependencyProperty.Register(
			   "HasCustomInfoOnInteractions",
			   typeof(bool),
			   typeof(MainBundleView),
			   new UIPropertyMetadata(false, HasInteractionBodyChangedCallback));


		/// <summary>
		/// Gets or sets HasCustomInfoOnInteractions property.
		/// </summary>
		public bool HasCustomInfoOnInteractions
		{
			get { return (bool)GetValue(HasCustomInfoOnInteractionsProperty); }
			set
			{
                // 8.5.101.50 DSTESTF-6433 Do not display an empty CaseView
                if (caseView != null) caseView.HasMainBubleCustomInfoOnInteractions = value; 
                // The case view's flag is mirrored only when the value is set through this
                // property; the property's registration shares HasInteractionBodyChangedCallback,
                // so a change to either flag re-runs the row layout.
                SetValue(HasCustomInfoOnInteractionsProperty, value);
			}
		}

		#endregion


		#region HasInteractionBody


		/// <summary>
		/// HasInteractionBody Dependency Property
		/// </summary>
		public static readonly DependencyProperty HasInteractionBodyProperty =
		   DependencyProperty.Register(
			   "HasInteractionBody",
			   typeof(bool),
			   typeof(MainBundleView),
			   new UIPropertyMetadata(true, HasInteractionBodyChangedCallback));


		/// <summary>
		/// Defaults to true and is driven by the HasItems binding set in the constructor.
		/// </summary>
		public bool HasInteractionBody
		{
			get { return (bool)GetValue(HasInteractionBodyProperty); }
			set { SetValue(HasInteractionBodyProperty, value); }
		}

		#endregion

		#region HasInteractionDetail

		/// <summary>
		/// HasInteractionDetail Dependency Property
		/// </summary>
		public static readonly DependencyProperty HasInteractionDetailProperty =
		   DependencyProperty.Register("HasInteractionDetail", typeof(bool), typeof(MainBundleView), new UIPropertyMetadata(true, HasInteractionDetailChangedCallback));

		/// <summary>
		/// Gets or sets HasInteractionDetail property.
		/// </summary>
		public bool HasInteractionDetail
		{
			get { return (bool)GetValue(HasInteractionDetailProperty); }
			set { SetValue(HasInteractionDetailProperty, value); }
		}

		/// <summary>
		/// Handles changes to the HasInteractionBody property.
		/// </summary>
		private static void HasInteractionBodyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mainBundleView = d as MainBundleView;
			if (mainBundleView != null)
			{
				// With neither body nor custom info, the details take their desired size, row1's
				// bounds are released, and a star row0 becomes Auto so it shrinks to its content.
				if (!mainBundleView.HasInteractionBody && !mainBundleView.HasCustomInfoOnInteractions)
				{
					mainBundleView.tabControlInteractionDetailsViews.ApplyChildrenDesiredSize = true;
					mainBundleView.UnlockTabControlInteractionDetailsViews();

					if (mainBundleView.row0.Height.IsStar)
					{
						mainBundleView.row0.Height = GridLength.Auto;
					}
				}
				else
				{
					if (!mainBundleView.HasInteractionBody)
					{
						// With custom info but no body, row0 becomes Auto and the details are
						// unlocked and sized to their children.
						if (mainBundleView.HasCustomInfoOnInteractions)
						{
							if (mainBundleView.row0.Height.IsStar)
							{
								mainBundleView.row0.Height = GridLength.Auto;
							}

							mainBundleView.UnlockTabControlInteractionDetailsViews();
							mainBundleView.tabControlInteractionDetailsViews.ApplyChildrenDesiredSize = true;
						}
					}
					else
					{
						// With a body, row0 becomes 2* when it was Auto, and with details row1
						// becomes 1*, a 2:1 split; for example, 300 pixels share out as 200 and
						// 100 before min and max limits apply.
						mainBundleView.tabControlInteractionDetailsViews.ApplyChildrenDesiredSize = false;

						if (mainBundleView.row0.Height.IsAuto)
						{
							mainBundleView.row0.Height = new GridLength(2, GridUnitType.Star);
						}

						if (mainBundleView.HasInteractionDetail)
						{
							mainBundleView.row1.MinHeight = mainBundleView.TabControlInteractionDetailsViewsMinHeight;

							// When the saved bottom panel height equals the 150 constant, row1 and
							// the tab control are capped at the minimum height, which fixes the
							// detail panel at that size.
							if (WindowsOptions.Default.InteractionBodyBottomPanelHeight == MinHeightHardCode)
							{
								mainBundleView.row1.MaxHeight = mainBundleView.TabControlInteractionDetailsViewsMinHeight;
								mainBundleView.tabControlInteractionDetailsViews.MaxHeight = mainBundleView.TabControlInteractionDetailsViewsMinHeight;
							}

							mainBundleView.tabControlInteractionDetailsViews.Height = Double.NaN;
							mainBundleView.row1.Height = new GridLength(1, GridUnitType.Star);
						}
					}
				}


				// 8.5.101.60 DSTESTF-8612 The media content is lost when the case view is dropped
				if (mainBundleView.Model.MainBundle != null)
				{
					// The published value is true when either the body or the custom info is
					// present.
					ContainerAccessPoint.Container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.CaseViewEvent>().Publish(new Desktop.Modules.Windows.Event.CaseEvent()
					{
						CaseId = mainBundleView.Model.MainBundle.CaseId,
						Source = "MainBundleView",
						Property = "HasInteractionBody",
						Value = (mainBundleView.HasInteractionBody || mainBundleView.HasCustomInfoOnInteractions).ToString()
					});
				}
			}
		}//HasInteractionBodyChangedCallback ()


		/// <summary>
		/// Without details, row1 collapses to Auto with no minimum; when details return, a zero
		/// minimum is restored and an Auto row1 becomes 1*.
		/// </summary>
		private static void HasInteractionDetailChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mainBundleView = d as MainBundleView;
			if (mainBundleView != null)
			{
				if (!mainBundleView.HasInteractionDetail)
				{
					if (mainBundleView.row1.Height.IsStar)
					{
						mainBundleView.row1.Height = GridLength.Auto;
					}

					mainBundleView.row1.MinHeight = 0;
				}
				else
				{
					if (mainBundleView.row1.MinHeight == 0)
					{
						mainBundleView.row1.MinHeight = mainBundleView.TabControlInteractionDetailsViewsMinHeight;
					}

					if (mainBundleView.row1.Height.IsAuto)
					{
						mainBundleView.row1.Height = new GridLength(1, GridUnitType.Star);
					}
				}
			}
		}//HasInteractionDetailChangedCallback()

		#endregion


		#region TheMinHeight

		/// <summary>
		/// TheMinHeight Dependency Property
		/// </summary>
		private static readonly DependencyProperty TheMinHeightProperty =
		   DependencyProperty.Register(
			   "TheMinHeight",
			   typeof(double),
			   typeof(MainBundleView),
			   new UIPropertyMetadata(0.0, TheMinHeightPropertyChangedCallback));

		private double TheMinHeight
		{
			get { return (double)GetValue(TheMinHeightProperty); }
			set { SetValue(TheMinHeightProperty, value); }
		}

		private static void TheMinHeightPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mainBundleView = d as MainBundleView;
			// Nothing is published until a bundle has been set on the model.
			if (mainBundleView != null && mainBundleView.Model.MainBundle != null)
			{
				ContainerAccessPoint.Container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.CaseViewEvent>().Publish(new Desktop.Modules.Windows.Event.CaseEvent()
				{
					CaseId = mainBundleView.Model.MainBundle.CaseId,
					Source = "MainBundleView",
					Property = "MinHeight",
					Value = mainBundleView.TheMinHeight
				});
			}
		}

		#endregion

		/// <summary>
		/// Adds a diagnostic border when size information is enabled, joins the expander group once
		/// per instance, restores the saved split, and records a visible splitter so Unloaded saves
		/// the split; SplitterVisible is never reset to false.
		/// </summary>
		private void mainBundleView_Loaded(object sender, RoutedEventArgs e)
		{
			if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
			{
				this.BorderThickness = new Thickness(2);
				this.BorderBrush = System.Windows.Media.Brushes.ForestGreen;
			}

			if (!isAlreadyLoaded && expanderGroupOpener != null)
			{
				isAlreadyLoaded = true;
				expanderGroupOpener.Add(this, false);
			}

			RestoreDetailsHeight();

			if (splitter.Visibility == Visibility.Visible)
			{
				SplitterVisible = true;
			}
		}

		bool SplitterVisible = false;

		/// <summary>
		/// Always 0 for this view.
		/// </summary>
		public int SortIndex
		{
			get
			{
				return 0;
			}
		}

		void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only these five property names trigger an update; all others are ignored.
			if (e.PropertyName == "DispositionCode" || e.PropertyName == "OutboundChainRecord" || e.PropertyName == "GMECallbackDispositionAvailable" ||
                e.PropertyName == "IsItPossibleToSetCallResult" || e.PropertyName == "IsItPossibleToMarkDoNotCall")
			{
				if (System.Windows.Application.Current == null)
				{
					return;
				}

				// Off the UI thread, the handler re-invokes itself on the application dispatcher
				// at Send priority with the same arguments and returns; with no Application
				// nothing is done.
				if (System.Windows.Application.Current.Dispatcher != null && !System.Windows.Application.Current.Dispatcher.CheckAccess())
				{
					System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new PropertyChangedEventHandler(Interaction_PropertyChanged), sender, new[] { e });
					return;
				}

                // 8.5.110.35 Added condition to Create/destroy MainBundleView elements on DispositionCode/OutboundChainRecord change #ENDPOINTIPS-5587
                UpdateDispositionsView(true);
			}
		}

		/// <summary>
		/// Stores each row's actual height as a fraction of the control's ActualHeight. When row1
		/// equals defaultBottomMaxHeight, one pixel moves from the top row to the bottom row: with
		/// a height of 500, rows of 349 and 150 and a default of 150, the rows become 348 and 151,
		/// saved as 0.70 and 0.30. A zero bottom height is not saved, and exceptions are logged as
		/// warnings.
		/// </summary>
		public void SaveDetailsHeight()
		{
			try
			{
                // 8.5.109.50 Save/Restore default values for detail panel in case of special value 150 Detail part can disappear #ENDPOINTIPS-5838
                var topheight = row0.ActualHeight;
				var lowheight = row1.ActualHeight;
				//If it is the default value, shift the split by one pixel.
				if (lowheight == defaultBottomMaxHeight)
				{
					lowheight = lowheight + 1;
					topheight = topheight - 1;
				}
				//If the size is 0 not save.
				if (lowheight > 0)
				{
					WindowsOptions.Default.InteractionBodyTopPanelHeight = CalculateHeight(topheight, ActualHeight);
					WindowsOptions.Default.InteractionBodyBottomPanelHeight = CalculateHeight(lowheight, ActualHeight);
				}
			}
			catch (Exception ex)
			{
				log.Warn("Exception while saving details height", ex);
			}
		}

		/// <summary>
		/// Dividing both values by 100 cancels out, so the result is rowHeight / thisHeight rounded
		/// to two places away from zero; for example, 75 and 300 give 0.25. The .5 starting value
		/// is always overwritten, and a zero thisHeight yields infinity or NaN.
		/// </summary>
		public double CalculateHeight(double rowHeight, double thisHeight)
		{
			double r = .5d;
			r = rowHeight / 100 / (thisHeight / 100);
			r = Math.Round(r, 2, MidpointRounding.AwayFromZero);
			return r;
		}

		private void mainBundleView_Unloaded(object sender, RoutedEventArgs e)
		{
			// Saves only if a visible splitter was seen on a Loaded event.
			if (SplitterVisible)
			{
				SaveDetailsHeight();
			}
		}

		/// <summary>
		/// Runs only while both the details tab control and the splitter are visible, and leaves
		/// the rows alone when the bottom option equals the 150 constant. Zero values become 0.6
		/// and 0.3, and both are applied as star weights, so only their ratio matters; exceptions
		/// are caught and ignored.
		/// </summary>
		public void RestoreDetailsHeight()
		{
			try
			{
				if (tabControlInteractionDetailsViews.Visibility == Visibility.Visible)
				{
					if (splitter.Visibility == Visibility.Visible)
					{
						var top = (double)WindowsOptions.Default.InteractionBodyTopPanelHeight;
						var bottom = (double)WindowsOptions.Default.InteractionBodyBottomPanelHeight;

                        // 8.5.109.50 Save/Restore default values for detail panel in case of special value 150 Detail part can disappear #ENDPOINTIPS-5838
                        if (WindowsOptions.Default.InteractionBodyBottomPanelHeight == MinHeightHardCode)
                        {
                            return;
                        }
						//Required to switch the layout to 2/3-1/3 when we restart from the layout executed using the Settings.		
						if (top == 0) top = 0.6;
						if (bottom == 0) bottom = 0.3;
						row0.Height = new GridLength(top, GridUnitType.Star);
						row1.Height = new GridLength(bottom, GridUnitType.Star);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		bool MoveSplitterGrid = false;

		/// <summary>
		/// At the start of a splitter drag, a non-star row0 becomes a star row weighted by its
		/// pixel height (1 when not yet measured), and row1's bounds are released so both rows can
		/// move.
		/// </summary>
		private void SplitterGrid_GotMouseCapture(object sender, RoutedEventArgs e)
		{

			MoveSplitterGrid = true;

			if (!row0.Height.IsStar)
			{
				double test = 1;

				if (row0.ActualHeight > 0)
				{
					test = row0.ActualHeight;
				}


				row0.Height = new GridLength(test, GridUnitType.Star);
			}
			RefreshRow0();

			UnlockTabControlInteractionDetailsViews();
		}

		/// <summary>
		/// Locks row1 at its new height only when the capture began with GotMouseCapture.
		/// </summary>
		private void SplitterGrid_LostMouseCapture(object sender, RoutedEventArgs e)
		{
			if (MoveSplitterGrid)
			{
				LockTabControlInteractionDetailsViews();
			}
			MoveSplitterGrid = false;
		}



		/// <summary>
		/// Pins row1's min and max, and the tab control's max, to row1's current actual height, so
		/// later window resizing changes only the top row; this does nothing until row1 is loaded.
		/// </summary>
		private void LockTabControlInteractionDetailsViews()
		{
			if (row1.IsLoaded)
			{
				row1.MinHeight = row1.ActualHeight;
				row1.MaxHeight = row1.ActualHeight;
				tabControlInteractionDetailsViews.MaxHeight = row1.ActualHeight;
			}
		}

		private void RefreshRow0()
		{
			if (row0.IsLoaded)
			{
				var tempActualHeight = row0.ActualHeight;
				row0.Height = new GridLength(tempActualHeight, GridUnitType.Star);
			}
		}

		/// <summary>
		/// Restores row1's minimum to TabControlInteractionDetailsViewsMinHeight, removes the max
		/// caps, and turns row1 into a star row weighted by its current height, or 1 when that is
		/// 0.
		/// </summary>
		private void UnlockTabControlInteractionDetailsViews()
		{
			if (row1.IsLoaded)
			{
				double tempActualHeight = row1.ActualHeight;
				row1.MinHeight = TabControlInteractionDetailsViewsMinHeight;
				row1.MaxHeight = Double.PositiveInfinity;

				if (tempActualHeight == 0 || tempActualHeight == Double.NaN)
				{
					tempActualHeight = 1;
				}

				row1.Height = new GridLength(tempActualHeight, GridUnitType.Star);
				row1.Height = new GridLength(tempActualHeight, GridUnitType.Star);
				tabControlInteractionDetailsViews.MaxHeight = Double.PositiveInfinity;
			}
		}

		private void tabControlInteractionDetailsViews_Loaded(object sender, RoutedEventArgs e)
		{
			// Starts a 500 ms timer that trick_Tick stops on its first tick; a new timer is
			// created on each Loaded.
			trick = new DispatcherTimer();
			trick.Tick += trick_Tick;
			trick.Interval = new TimeSpan(0, 0, 0, 0, 500);
			trick.Start();

			for (int i = 0; i < tabControlInteractionDetailsViews.Items.Count; i++)
			{
				// A tab whose container is not yet generated gives null and is skipped.
				var container = tabControlInteractionDetailsViews.ItemContainerGenerator.ContainerFromIndex(i);
				TabItemEx tabitem = container as TabItemEx;
				if (tabitem != null)
				{
					// 8.5.102.27 3.2 2/3-1/3 layout still exists with overriden DispositionsMinHeight
					var c = tabitem.Content as IMin;
					if (c != null)
					{
						// 8.5.101.50 DSTESTF-6343 Galaxy - block window resizing when the Call button closes and hides interaction details

						if (c.MinSize != null && c.MinSize.Height > TabControlInteractionDetailsViewsMinHeight)
						{
							// Raises the minimum to the largest IMin content height above it:
							// starting from 150, contents of 120 and 180 give 180. The same value
							// becomes defaultBottomMaxHeight, which SaveDetailsHeight compares
							// against.
							TabControlInteractionDetailsViewsMinHeight = c.MinSize.Height;
							mainBundleView.defaultBottomMaxHeight = mainBundleView.TabControlInteractionDetailsViewsMinHeight;

							if (log.IsDebugEnabled)
								log.DebugFormat("TabControlInteractionDetailsViewsMinHeight is {0}", TabControlInteractionDetailsViewsMinHeight);
						}
					}
				}
			}


			// @doc2 8.5.101.50 Galaxy - block window resizing when the Call button closes and hides interaction details
			if (row1.MinHeight != 0 && row1.MinHeight != TabControlInteractionDetailsViewsMinHeight)
			{
				row1.MinHeight = TabControlInteractionDetailsViewsMinHeight;

				if (log.IsDebugEnabled)
					log.DebugFormat("Set Row1 MinHeight to {0}", TabControlInteractionDetailsViewsMinHeight);
			}
		}

		/// <summary>
		/// Fires once; when the splitter is visible it locks row1 and turns any Auto row into a
		/// star row weighted by its actual height (1 when 0), so later splitter drags work on
		/// proportions.
		/// </summary>
		void trick_Tick(object sender, EventArgs e)
		{
			trick.Stop();

			if (splitter.IsVisible)
			{
				LockTabControlInteractionDetailsViews();

				if (row0.Height.IsAuto)
				{
					double tempActualHeight = 1;
					if (row0.ActualHeight > 0)
					{
						tempActualHeight = row0.ActualHeight;
					}

					row0.Height = new GridLength(tempActualHeight, GridUnitType.Star);
				}

				if (row1.Height.IsAuto)
				{
					double tempActualHeight = 1;
					if (row1.ActualHeight != 0)
					{
						tempActualHeight = row1.ActualHeight;
					}


					row1.Height = new GridLength(tempActualHeight, GridUnitType.Star);
				}
			}
		}

		private void MyCaseView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{


			// The size information popup opens on a left-button release with Ctrl, Alt or Shift
			// held, only while size information is enabled.
			if (((Keyboard.Modifiers & ModifierKeys.Control) > 0) || ((Keyboard.Modifiers & ModifierKeys.Alt) > 0) || ((Keyboard.Modifiers & ModifierKeys.Shift) > 0))
			{
				if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
				{
					if (!this.SizeInformationPopup.IsOpen)
						this.SizeInformationPopup.IsOpen = true;
				}
			}
		}

		private void Refresh_Click(object sender, RoutedEventArgs e)
		{
			RefreshSizeInformation();
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			if (this.SizeInformationPopup.IsOpen)
				this.SizeInformationPopup.IsOpen = false;
		}


		/// <summary>
		/// Stays 0 until the details tab control's Loaded handler finds a larger IMin minimum.
		/// </summary>
		double defaultBottomMaxHeight;

		/// <summary>
		/// Fills the size information labels from the containing window, if any, and from both
		/// rows' actual heights.
		/// </summary>
		void RefreshSizeInformation()
		{
			if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
			{
				Window MainWindow = Window.GetWindow(this);

				if (MainWindow != null)
				{
					LabelWindow_ActualWidth.Content = MainWindow.ActualWidth;
					LabelWindow_ActualHeight.Content = MainWindow.ActualHeight;

					LabelWindow_Width.Content = MainWindow.Width;
					LabelWindow_Height.Content = MainWindow.ActualHeight;

					LabelWindow_MinWidth.Content = MainWindow.MinWidth;
					LabelWindow_MinHeight.Content = MainWindow.MinHeight;

					LabelWindow_MaxWidth.Content = MainWindow.MaxWidth;
					LabelWindow_MaxHeight.Content = MainWindow.MaxHeight;
				}

				LabelRowDefinition1_ActualHeight.Content = row0.ActualHeight;
				LabelRowDefinition2_ActualHeight.Content = row1.ActualHeight;
			}
		}

		ICaseView caseView;

		bool isAlreadyLoaded = false;

		IExpanderGroupOpener expanderGroupOpener;

		IInteraction mainInteraction;

		/// <summary>
		/// Timer started in the details tab control's Loaded handler and stopped on its first tick.
		/// </summary>
		DispatcherTimer trick;

		/// <summary>
		/// Used both as the fallback minimum details height and as the saved bottom panel height
		/// that selects the fixed-size layout.
		/// </summary>
		private static double MinHeightHardCode = 150.0;

		readonly RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();

		/// <summary>
		/// Starts at the unconverted constant; the constructor replaces it with the converted
		/// option value.
		/// </summary>
		double TabControlInteractionDetailsViewsMinHeight = MinHeightHardCode;

		/// <summary>
		/// Custom-info views collected in Create whose visibility drives
		/// HasCustomInfoOnInteractions; emptied in Destroy.
		/// </summary>
		readonly IList<FrameworkElement> CustomInfoOnInteractionsBundleRegionViews = new List<FrameworkElement>();
	}
}
