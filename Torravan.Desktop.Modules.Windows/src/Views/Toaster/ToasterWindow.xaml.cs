/*
 * A WPF window that pops up at the bottom-right of the work area to present one interaction. The
 * constructor binds the view model and configures the formatted title with the agent. Create takes
 * the interaction from Context, subscribes to language, interaction, title and GenericViewEvent
 * notifications, fills the case-data region with a read-only view, then draws the title and image.
 * Destroy removes those subscriptions, clears both regions and unregisters the theme, so each
 * Create needs a matching Destroy. The window closes itself when a Remove event aimed at
 * ToasterView names its interaction id.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Microsoft.Practices.Unity;
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.DisplayFormat;
using System.Collections;
using System.Windows.Automation;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
	public partial class ToasterWindow : Window, IToasterWindow, IView, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(String name)
		{
			if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		private IUnityContainer container;
		private IFormattedDisplayWindow formattedDisplayWindow;
		private IToasterController toasterController;

		private readonly IEventAggregator eventAggregator;

		public ToasterWindow( IUnityContainer container, IToasterViewModel toasterPresentationModel, IFormattedDisplayWindow formattedDisplayWindow, IToasterController toasterController, IEventAggregator eventAggregator)
		{
			this.container = container;

			// Model is stored in DataContext before InitializeComponent, so XAML bindings find the
			// view model from the start.
			Model = toasterPresentationModel;
			this.formattedDisplayWindow = formattedDisplayWindow;
			this.toasterController = toasterController;


			this.eventAggregator = eventAggregator;

			InitializeComponent();
			// These settings drive how formattedDisplayWindow builds FormattedString. The agent is
			// added here, and the interaction is added later in Create.
			formattedDisplayWindow.TitleKey = "Windows.ToasterWindow";
			formattedDisplayWindow.DefaultOptionFormat = WindowsOptions.Default.ToasterWindowTitleDefaultOptionFormat;
			formattedDisplayWindow.OptionId = WindowsOptions.Default.ToasterWindowTitle;
			formattedDisplayWindow.AddFormattedObject(Model.ApplicationCore.Agent.FormattedAgent);
		}

		private void LoginWindow_Closed(object sender, EventArgs e)
		{
		}

		private void WindowToaster_Loaded(object sender, RoutedEventArgs e)
		{
			Torravan.Desktop.WPFCommon.WindowHelper.ChangeWindowStyle(this, 0, 0x70000);
			// Position is set on Loaded because ActualWidth and ActualHeight are only meaningful
			// after layout.
			AjustWindowLocation();

			// The opening animation is optional. If the resource is absent or not a Storyboard,
			// the window simply appears.
			var castToaster = (TryFindResource("StoryboardOpenToaster") as Storyboard);
			if (castToaster != null)
				BeginStoryboard(castToaster);
		}

		private void AjustWindowLocation()
		{
			// Anchors the bottom-right corner to the work area, which excludes the taskbar. For
			// example, a work area ending at 1920 and 1040 with a 300 by 120 window gives Left
			// 1620 and Top 920.
			Left = SystemParameters.WorkArea.Right - ActualWidth;
			Top = SystemParameters.WorkArea.Bottom - ActualHeight;
		}

		private void WindowToaster_Unloaded(object sender, RoutedEventArgs e)
		{
		}

		private void WindowToaster_LayoutUpdated(object sender, EventArgs e)
		{
		}

		private void MyToasterWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Re-anchors on every resize. Otherwise the top-left would stay fixed and a growing
			// window would run past the screen edge.
			AjustWindowLocation();
		}

		public IRegionManager RegionManager { get; set; }
		public object Context { get; set; } // contains the interaction

		public void Create()
		{
			// LanguageContext.Instance is static, so this subscription keeps the window reachable
			// until Destroy removes it.
			LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
			container.Resolve<IThemeManager>().Register(this);

			// Context is either the interaction itself or a dictionary carrying it under
			// ToastInteraction. Any other shape leaves Model.Interaction unchanged.
			if (Context is IInteraction)
				Model.Interaction = Context as IInteraction;
			else
			{
				var contextCasted = Context as IDictionary<string, object>;
				if (contextCasted != null && contextCasted.ContainsKey("ToastInteraction"))
				{
					Model.Interaction = contextCasted["ToastInteraction"] as IInteraction;
				}
			}

			if (Model.Interaction != null)
				Model.Interaction.PropertyChanged += new PropertyChangedEventHandler(Interaction_PropertyChanged);

			// The case-data view inside the toaster is forced to be non-expandable and read-only.
			InstantiatedViews views = container.Resolve<IViewManager>().InstantiateViewsInRegion(this, "ToasterCaseDataRegion");
			InstantiatedView caseDataView = views.GetViewByName("CaseDataView");
			if (caseDataView != null)
			{
				ICaseDataView caseDataViewCasted = caseDataView.View as ICaseDataView;
				if (caseDataViewCasted != null)
				{
					caseDataViewCasted.Model.CanExpand = false;
					caseDataViewCasted.Model.ReadOnly = true;
				}
			}
			// From here on, and in RefreshToaster, Model.Interaction is dereferenced, so Create
			// expects Context to have supplied an interaction.
			formattedDisplayWindow.AddFormattedObject(Model.Interaction.FormattedObject);
			formattedDisplayWindow.ConfigManager = Model.Interaction.ContextualConfigManager;
			formattedDisplayWindow.PropertyChanged += new PropertyChangedEventHandler(Title_PropertyChanged);
			// Draws the current title immediately; later changes arrive through
			// Title_PropertyChanged.
			RefreshTitle();

			RefreshToaster();

			eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler);
		}



		public void Destroy()
		{
			// Unsubscribing with a new delegate works because delegate equality compares the
			// target and the method.
			LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);

			eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);

			if (Model.Interaction != null)
				Model.Interaction.PropertyChanged -= new PropertyChangedEventHandler(Interaction_PropertyChanged);

			container.Resolve<IViewManager>().RemoveAllViewsInRegion(this, "ToasterCaseDataRegion");
			// Both regions are cleared, including ToasterContentRegion, which Create does not fill
			// itself.
			container.Resolve<IViewManager>().RemoveAllViewsInRegion(this, "ToasterContentRegion");

			formattedDisplayWindow.PropertyChanged -= new PropertyChangedEventHandler(Title_PropertyChanged);
			formattedDisplayWindow.Release();

			container.Resolve<IThemeManager>().Unregister(this);
		}

		#region IToasterWindow Members

		public IToasterViewModel Model
		{
			get
			{
				return DataContext as IToasterViewModel;
			}
			set
			{
				DataContext = value;
			}
		}

		public object GetContentView()
		{
			// Returns whatever the XAML content control holds. The accept and decline shortcut
			// commands cast this to IToasterAcceptAndDecline.
			return toasterContentControl.Content;
		}
		#endregion

		#region summary title property
		private static DependencyProperty SummaryTitleProperty = DependencyProperty.Register("SummaryTitle", typeof(string), typeof(ToasterWindow));
		public string SummaryTitle
		{
			get
			{
				return (string)GetValue(SummaryTitleProperty);
			}
			set
			{
				// Focus moves to the title only when the visual-impairment option is on, the title
				// actually changes, and the interaction's media type is configured to take focus.
				bool gotFocus = false;
				if (Model.Interaction != null && WindowsOptions.Default.AccessibilityVisualImpairmentProfile && Title!= value)
				{
					gotFocus = WindowsOptions.Default.AccessibilityMediaTypeFocusOnInteractionToast(HelperInteractionBarMediaType.GetMediaType(Model.Interaction));
				}
				SetValue(SummaryTitleProperty, value);

				// Title is overwritten only after the comparison above, which needs it to still
				// hold the previous value.
				Title = value;

				OnPropertyChanged("SummaryTitle");

				if (gotFocus)
				{
					Keyboard.Focus(WindowTitleToaster);
				}
			}
		}

		#endregion

		#region Interaction
		private void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Without an application there is no dispatcher to refresh on, so the notification is
			// dropped.
			if (Application.Current == null)
				return;

			if (Application.Current.Dispatcher != null &&
				!Application.Current.Dispatcher.CheckAccess())
			{
				// Off the UI thread, the handler re-queues itself on the dispatcher at Send, the
				// highest priority, and refreshes when it runs there.
				Application.Current.Dispatcher.BeginInvoke(
						System.Windows.Threading.DispatcherPriority.Send,
						new PropertyChangedEventHandler(Interaction_PropertyChanged),
						sender,
						new Object[] { e }
					);
			}
			else
			{
				RefreshToaster();
			}
		}
		#endregion

		#region Language Context Instance
		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A language switch changes the translated image url and resource key, so the image is
			// recomputed.
			RefreshToaster();
		}
		#endregion

		private void RefreshToaster()
		{
			// The extension is resolved by a registration name equal to the interaction's type, so
			// each type supplies its own image logic.
			IInteractionControlExtension extension = container.Resolve<IInteractionControlExtension>(Model.Interaction.Type);
			if (extension != null)
			{
				string imageKey = extension.GetImageDefinitionKey(Model.Interaction);
				string imageUrl = LanguageDictionary.Current.Translate<string>(imageKey, "ImageUrl");
				String imageName = LanguageDictionary.Current.Translate<string>(imageKey, "ResourceKey");

				// The image shows if either the url or the resource key translates to a non-empty
				// value. With both empty it becomes Hidden, which still keeps its layout space.
				if (!string.IsNullOrEmpty(imageUrl) || !string.IsNullOrEmpty(imageName))
				{
					ToasterImage.Source = imageUrl;
					ToasterImage.ResourceKey = imageName;
					ToasterImage.Visibility = System.Windows.Visibility.Visible;
				}
				else
					ToasterImage.Visibility = System.Windows.Visibility.Hidden;
			}
			
			// The automation id carries the type, so a type value of X gives MyToasterWindow_X.
			SetValue(AutomationProperties.AutomationIdProperty, "MyToasterWindow_" + Model.Interaction.Type);
		}

		#region Formatted Display Window
		private void RefreshTitle()
		{
			SummaryTitle = formattedDisplayWindow.FormattedString;
		}

		/// <summary>
		/// Uses the same dispatcher marshalling as Interaction_PropertyChanged before redrawing the
		/// title.
		/// </summary>
		void Title_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Application.Current == null)
				return;

			if (Application.Current.Dispatcher != null &&
				!Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(
						System.Windows.Threading.DispatcherPriority.Send,
						new PropertyChangedEventHandler(Title_PropertyChanged),
						sender,
						new Object[] { e }
					);
			}
			else
			{
				RefreshTitle();
			}
		}
		#endregion
		#region Subscribe Events

		private void ActionEventHandler(Object EventObject)
		{
			GenericEvent Event = EventObject as GenericEvent;
			// Every open toaster receives these events. The id comes from the first parameter of
			// the first action, and only the toaster whose interaction matches closes.
			if (Event != null && Event.Target != null && Event.Target == "ToasterView" && Event.ContainsAction("Remove") == true)
			{
				string id = Event.Action[0].Parameters[0] as string;
				if (id == Model.Interaction.InteractionId)
				{
					Close();
				}
			}
		}

		#endregion
	}
}
