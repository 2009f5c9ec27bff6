/*
 * A WPF login page for choosing a place: it shows one dynamic view per media of the selected place
 * in "RefineMediaRegion" and enables the OK button only while the view model reports a valid place
 * and no place check is running. The constructor hooks Loaded and Unloaded. Create subscribes to
 * place load events, view model property changes and two aggregator events, and Destroy removes
 * those subscriptions, stops the focus timer and clears the media regions, so Create must run
 * before Destroy. On Loaded the view model is initialized, focus is placed and the window is
 * centered. Later media "UserControlLoaded" events can move focus into the media controls, and
 * place loading failures are turned into login-section alerts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Deployment.Application;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Core.MemoryLeaks;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Common.Help;

namespace Torravan.Desktop.Modules.Windows.Views.Login.Page2
{
    /// <summary>
    /// Interaction logic for PagePlaceView.xaml
    /// </summary>
    public partial class PagePlaceView : System.Windows.Controls.UserControl, IPagePlaceView
    {
        /// <summary>
        /// Kept so the event aggregator and help controller can be resolved when needed rather than
        /// stored.
        /// </summary>
        readonly Microsoft.Practices.Unity.IUnityContainer container;
        /// <summary>
        /// Supplies the media extensions used to pick each media's view name and the formatted
        /// agent text used in alerts.
        /// </summary>
        readonly Torravan.Desktop.Modules.Core.Model.Agents.IAgent agent;
        Torravan.Desktop.Infrastructure.ViewManager.IViewManager viewManager;

        private Torravan.Desktop.WPFCommon.RelativeSizeUsingFontSizeRatioOptionConverter r = new WPFCommon.RelativeSizeUsingFontSizeRatioOptionConverter();

        /// <summary>
        /// Model is assigned before InitializeComponent, so DataContext already holds the view
        /// model when the XAML bindings are created.
        /// </summary>
        public PagePlaceView(Microsoft.Practices.Unity.IUnityContainer container, IPagePlaceViewModel pagePlaceViewModel, Torravan.Desktop.Modules.Core.Model.Agents.IAgent agent, Torravan.Desktop.Infrastructure.ViewManager.IViewManager viewManager)
        {
            // Paired with the finalizer's ObjectDisposed call, so instance creation and collection
            // of this view are reported to MemoryLeaks.
            MemoryLeaks.ObjectInstantiated(typeof(PagePlaceView));

            this.container = container;
            this.Model = pagePlaceViewModel;
            this.agent = agent;
            this.viewManager = viewManager;

            InitializeComponent();
            // NaN width and height let the control size to its content, while MaxHeight stays 20
            // units under the work area, e.g. a 1040-high work area gives 1020.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
            this.MaxHeight = System.Windows.SystemParameters.WorkArea.Height - 20;

            this.Loaded += new RoutedEventHandler(PagePlaceView_Loaded);
            this.Unloaded += new RoutedEventHandler(PagePlaceView_Unloaded);

            // Checked right after InitializeComponent, before Loaded, so only text present at
            // construction clears the watermark.
            if (!string.IsNullOrEmpty(MyAutoCompleteTextBoxPlace.Text))
            {
                MyAutoCompleteTextBoxPlace.Watermark = "";
            }
        }

        ~PagePlaceView()
        {
            MemoryLeaks.ObjectDisposed(typeof(PagePlaceView));
        }

        /// <summary>
        /// Both property names feed the OK button state; changes to any other property are ignored
        /// here.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsPlaceValid")
            {
                UpdateButtonOk();
            }
            if (e.PropertyName == "CheckingPlaceInProgress")
            {
                UpdateButtonOk();
            }
        }

        /// <summary>
        /// A running check takes precedence over validity: with IsPlaceValid true and
        /// CheckingPlaceInProgress true the button stays disabled.
        /// </summary>
        private void UpdateButtonOk()
        {
            if (Model.CheckingPlaceInProgress)
            {
                ButtonOk.IsEnabled = false;
                return;
            }

            ButtonOk.IsEnabled = Model.IsPlaceValid;
        }

        /// <summary>
        /// The cast requires r.Convert to return a boxed double; any other result throws
        /// InvalidCastException.
        /// </summary>
        private double ConvertSizes(double originalSize)
        {
            double convertedSize = originalSize;

            object newSize = r.Convert(originalSize, null, null, null);

            convertedSize = (double)newSize;

            return convertedSize;
        }

        /// <summary>
        /// OK gets focus first and keeps it unless the place box is enabled and takes focus
        /// afterwards; setting initializedFocusedElement then stops later media load events from
        /// moving focus into the media controls.
        /// </summary>
        private void PagePlaceView_Loaded(object sender, RoutedEventArgs e)
        {
            // IsDefault lets Enter activate OK, but only when this option is set.
            if (WindowsOptions.Default.PerformanceGetPlaces)
            {
                ButtonOk.IsDefault = true;
            }
            ButtonOk.Focus();
            Keyboard.Focus(ButtonOk);

            // Paired with Model.Release in the Unloaded handler, so every load cycle initializes
            // the view model again.
            Model.Init();

            // Covers a place that finished loading before this point; later loads arrive through
            // Place_Loaded.
            if (Model.Place != null && Model.Place.IsLoaded)
            {
                LoadMediaViews();
            }

            if (MyAutoCompleteTextBoxPlace.IsEnabled)
            {
                MyAutoCompleteTextBoxPlace.Focus();
                Keyboard.Focus(MyAutoCompleteTextBoxPlace);
                initializedFocusedElement = true;
                CreateSetFocusTimer();
            }

            // A font ratio above 1.25, e.g. 1.5, gives More a 5-unit right padding.
            if (WindowsOptions.Default.GUIFontSizeRatio > 1.25)
            {
                More.Padding = new Thickness(0, 0, 5, 0);
            }

            CenterWindow();
        }
        
        private void PagePlaceView_Unloaded(object sender, RoutedEventArgs e)
        {
            Model.Release();
        }

        /// <summary>
        /// Window.GetWindow returns null when the view is not hosted in a window, so this needs a
        /// host. Example: work area 1920x1040 and converted size 800x600 give Top = (1040 - 600) /
        /// 2 - 20 = 200 and Left = (1920 - 800) / 2 = 560.
        /// </summary>
        private void CenterWindow()
        {
            Window window = Window.GetWindow(this);
            window.Top = (System.Windows.SystemParameters.WorkArea.Height - ConvertSizes(window.Height)) / 2 - 20;
            window.Left = (System.Windows.SystemParameters.WorkArea.Width - ConvertSizes(window.Width)) / 2;
        }

        #region IView Members

        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; }

        /// <summary>
        /// The place handlers are attached only if a place exists at this moment. The final true
        /// passed to Subscribe keeps a strong reference to the handler, so Destroy's Unsubscribe
        /// calls are needed for the view to be released.
        /// </summary>
        public void Create()
        {
            if (Model.Place != null)
            {
                Model.Place.Loaded += new EventHandler(Place_Loaded);
                Model.Place.Unloaded += new EventHandler(Place_Unloaded);
            }

            System.ComponentModel.INotifyPropertyChanged notifyPropertyChanged = Model as System.ComponentModel.INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                notifyPropertyChanged.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
            }

            // Sets the initial OK state before any property change notification arrives.
            UpdateButtonOk();

            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, Microsoft.Practices.Composite.Wpf.Events.ThreadOption.UIThread, true);
            container.Resolve<IEventAggregator>().GetEvent<PlaceLoadingFailureEvent>().Subscribe(PlaceEventHandler, Microsoft.Practices.Composite.Wpf.Events.ThreadOption.UIThread, true);
        }

        /// <summary>
        /// Removing freshly created delegates works because delegate equality compares target and
        /// method, not instance.
        /// </summary>
        public void Destroy()
        {
            if (setFocusTimer != null && setFocusTimer.IsEnabled)
            {
                setFocusTimer.Stop();
            }

            if (Model.Place != null)
            {
                Model.Place.Loaded -= new EventHandler(Place_Loaded);
                Model.Place.Unloaded -= new EventHandler(Place_Unloaded);
            }
            // The autocomplete box is disposed here, so the view is not meant to be used after
            // Destroy.
            MyAutoCompleteTextBoxPlace.Dispose();
            UnloadMediaViews();

            System.ComponentModel.INotifyPropertyChanged notifyPropertyChanged = Model as System.ComponentModel.INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                notifyPropertyChanged.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Model_PropertyChanged);
            }

            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            container.Resolve<IEventAggregator>().GetEvent<PlaceLoadingFailureEvent>().Unsubscribe(PlaceEventHandler);
        }

        void Place_Unloaded(object sender, EventArgs e)
        {
            UnloadMediaViews();
        }

        void Place_Loaded(object sender, EventArgs e)
        {
            LoadMediaViews();
        }

        /// <summary>
        /// The region is cleared first so repeated loads don't stack views. For each media, the
        /// first extension with an equal Type supplies the view name; no match or an empty name
        /// falls back to "GenericMedia". Each view is named after the media and receives it under
        /// the "Media" key.
        /// </summary>
        void LoadMediaViews()
        {
            if (Model.Place != null)
            {
                // In a place-less environment the place selector is hidden, leaving only the media
                // views.
                if (Model.Place.IsPlaceForPlaceLessEnvironment)
                {
                    MyAutoCompleteTextBoxPlace.Visibility = Visibility.Collapsed;
                }

                viewManager.RemoveAllViewsInRegion(this, "RefineMediaRegion");

                foreach (IMedia media in Model.Place.ListOfPossibleMedia)
                {
                    string dynamicViewName = "";
                    foreach (IMediaExtension mediaExtension in agent.MediaExtensions)
                    {
                        if (mediaExtension.Type == media.Type)
                        {
                            dynamicViewName = mediaExtension.DynamicViewNameActivator;
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(dynamicViewName))
                    {
                        dynamicViewName = "GenericMedia";
                    }

                    viewManager.InstantiateDynamicViewInRegion(this, "RefineMediaRegion", dynamicViewName, media.Name, new Dictionary<string, object>{{ "Media", media}});
                }
            }
        }

        /// <summary>
        /// Clears both regions; this class clears MediaCapsLockRegion but never fills it.
        /// </summary>
        void UnloadMediaViews()
        {
            viewManager.RemoveAllViewsInRegion(this, "RefineMediaRegion");
            viewManager.RemoveAllViewsInRegion(this, "MediaCapsLockRegion");
        }

        #endregion

        #region IPagePlaceView Members

        /// <summary>
        /// The view model lives in DataContext, so the getter returns null if DataContext is
        /// replaced with an object of another type.
        /// </summary>
        public IPagePlaceViewModel Model
        {
            get { return DataContext as IPagePlaceViewModel; }
            set { DataContext = value; }
        }

        #endregion

        /// <summary>
        /// Created lazily and reused; only ever started under the visual impairment profile.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer setFocusTimer = null;
        /// <summary>
        /// Once true it is never reset, so the focus search into the media controls runs at most
        /// until one element is focused.
        /// </summary>
        private bool initializedFocusedElement = false;

        /// <summary>
        /// Each call restarts the 0.5 second interval, so calls in quick succession delay the
        /// single tick until 0.5 seconds after the last call.
        /// </summary>
        private void CreateSetFocusTimer()
        {
            if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
            {
                if (setFocusTimer == null)
                {
                    setFocusTimer = new System.Windows.Threading.DispatcherTimer();
                    setFocusTimer.Interval = TimeSpan.FromSeconds(0.5);
                    setFocusTimer.Tick += new EventHandler(setFocusTimer_Tick);
                }
                if (setFocusTimer.IsEnabled)
                {
                    setFocusTimer.Stop();
                }
                setFocusTimer.Start();
            }
        }

        /// <summary>
        /// One-shot: the timer stops on its first tick and reapplies focus to whatever element
        /// holds keyboard focus at that time.
        /// </summary>
        private void setFocusTimer_Tick(object sender, EventArgs e)
        {
            setFocusTimer.Stop();
            ForceLogicalAndKeyboardFocus(Keyboard.FocusedElement);
        }

        /// <summary>
        /// Focus is cleared in this view's focus scope and on the keyboard before being set again,
        /// so the same element loses and then regains focus instead of the call being a no-op.
        /// </summary>
        private void ForceLogicalAndKeyboardFocus(IInputElement elem)
        {
            if (elem == null)
            {
                return;
            }

            DependencyObject scope = FocusManager.GetFocusScope(this);

            FocusManager.SetFocusedElement(scope, null);
            Keyboard.Focus(null);

            FocusManager.SetFocusedElement(scope, elem);
            Keyboard.Focus(elem);
        }

        /// <summary>
        /// Depth-first search that excludes the root; a parent is listed before its descendants and
        /// siblings in child index order. Matching uses exact type equality, so subclasses of T are
        /// not collected.
        /// </summary>
        public static IList MyEnumVisual(Visual myVisual, Type T)
        {
            ArrayList visualCollection = new ArrayList();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                Visual childVisual = VisualTreeHelper.GetChild(myVisual, i) as Visual;
                if (childVisual != null)
                {
                    if (childVisual.GetType() == T)
                    {
                        visualCollection.Add(childVisual);
                    }
                    MyEnumVisual(childVisual, visualCollection, T);
                }
            }
            return visualCollection;
        }

        /// <summary>
        /// Appends matches to the caller's list so the recursion fills one list.
        /// </summary>
        public static void MyEnumVisual(Visual myVisual, IList list, Type T)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                Visual childVisual = VisualTreeHelper.GetChild(myVisual, i) as Visual;
                if (childVisual != null)
                {
                    if (childVisual.GetType() == T)
                    {
                        list.Add(childVisual);
                    }
                    MyEnumVisual(childVisual, list, T);
                }
            }
        }

        /// <summary>
        /// Only GenericEvent objects with context "UserControlMedia" are handled; each
        /// "UserControlLoaded" action retries the focus search, and the timer restarts only when
        /// that search actually moved focus.
        /// </summary>
        private void ActionEventHandler(object EventObject)
        {
            GenericEvent ge = EventObject as GenericEvent;
            if (ge != null && ge.Context == "UserControlMedia")
            {
                foreach (GenericAction ga in ge.Action)
                {
                    string action = ga.Action as string;
                    switch (action)
                    {
                        case "UserControlLoaded":
                            if (InitializeFocusedElement())
                            {
                                CreateSetFocusTimer();
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The two blocks are independent. With the option off and type "PlaceGroup", the second
        /// reset removes the place warning from the first block, leaving the logged-in note and the
        /// group warning.
        /// </summary>
        private void PlaceEventHandler(Torravan.Desktop.Modules.Core.Model.Agents.PlaceLoadingFailure placeLoadingFailure)
        {
            if (!WindowsOptions.Default.PerformanceGetPlaces)
            {
                container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);
                // The logged-in note is published only when the page was opened from login.
                if (CallerChangePlace.Login.Equals(Model.Caller))
                {
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Login)
                    {
                        Id = "Windows.Common.Label.LoggedInAs",
                        Target = "Text",
                        Parameters = new object[]{agent.FormattedAgent.FormattedString}
                    });
                }
                // An empty failure name skips the place warning, while the group warning below is
                // published even with an empty name.
                if (!string.IsNullOrEmpty(placeLoadingFailure.Name))
                {
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Login)
                    {
                        Id = "Windows.ErrorLoginView.Warn.PlaceLoadingFailure",
                        Target = "Text",
                        Parameters = new object[]{placeLoadingFailure.Name}
                    });
                }
            }

            if (placeLoadingFailure.Type == "PlaceGroup")
            {
                container.Resolve<IEventAggregator>().GetEvent<AlertResetEvent>().Publish(AlertSection.Login);
                if (CallerChangePlace.Login.Equals(Model.Caller))
                {
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertInformation(AlertSection.Login)
                    {
                        Id = "Windows.Common.Label.LoggedInAs",
                        Target = "Text",
                        Parameters = new object[]{agent.FormattedAgent.FormattedString}
                    });
                }
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Login)
                {
                    Id = "Windows.ErrorLoginView.Warn.PlaceGroupLoadingFailure",
                    Target = "Text",
                    Parameters = new object[]{placeLoadingFailure.Name}
                });
            }
        }

        /// <summary>
        /// Searches under listBoxMedia in fixed priority: password boxes, text boxes, check boxes,
        /// then combo boxes, taking the first enabled and visible one. Example: a disabled password
        /// box and a visible text box give focus to the text box. Returns false when focus was
        /// already initialized or nothing qualifies.
        /// </summary>
        private bool InitializeFocusedElement()
        {
            if (!initializedFocusedElement)
            {
                IList pwBoxes = MyEnumVisual(listBoxMedia, typeof(PasswordBox));
                foreach (Visual visual in pwBoxes)
                {
                    PasswordBox pwBox = visual as PasswordBox;
                    if (pwBox != null && pwBox.IsEnabled && pwBox.IsVisible)
                    {
                        pwBox.Focus();
                        Keyboard.Focus(pwBox);
                        initializedFocusedElement = true;
                        return true;
                    }
                }

                IList textBoxes = MyEnumVisual(listBoxMedia, typeof(TextBox));
                foreach (Visual visual in textBoxes)
                {
                    TextBox textBox = visual as TextBox;
                    if (textBox != null && textBox.IsEnabled && textBox.IsVisible)
                    {
                        textBox.Focus();
                        Keyboard.Focus(textBox);
                        initializedFocusedElement = true;
                        return true;
                    }
                }

                IList checkBoxes = MyEnumVisual(listBoxMedia, typeof(CheckBox));
                foreach (Visual visual in checkBoxes)
                {
                    CheckBox checkBox = visual as CheckBox;
                    if (checkBox != null && checkBox.IsEnabled && checkBox.IsVisible)
                    {
                        checkBox.Focus();
                        Keyboard.Focus(checkBox);
                        initializedFocusedElement = true;
                        return true;
                    }
                }

                IList comboBoxes = MyEnumVisual(listBoxMedia, typeof(ComboBox));
                foreach (Visual visual in comboBoxes)
                {
                    ComboBox comboBox = visual as ComboBox;
                    if (comboBox != null && comboBox.IsEnabled && comboBox.IsVisible)
                    {
                        comboBox.Focus();
                        Keyboard.Focus(comboBox);
                        initializedFocusedElement = true;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Marking the press handled when Ctrl, Alt or Shift is held stops the logo click from
        /// reaching other handlers.
        /// </summary>
        private void imageLogo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = (((Keyboard.Modifiers & ModifierKeys.Control) > 0) || ((Keyboard.Modifiers & ModifierKeys.Alt) > 0) || ((Keyboard.Modifiers & ModifierKeys.Shift) > 0));
        }

        /// <summary>
        /// A modified click on the logo opens the About dialog through the help controller.
        /// </summary>
        private void imageLogo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (((Keyboard.Modifiers & ModifierKeys.Control) > 0) || ((Keyboard.Modifiers & ModifierKeys.Alt) > 0) || ((Keyboard.Modifiers & ModifierKeys.Shift) > 0))
            {
                container.Resolve<IHelpController>().ShowAboutCommand.Execute(null);
            }
        }
    }
}
