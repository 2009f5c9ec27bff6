/*
 * Hosts the cases of one main interaction type in a WPF window. Create resolves its services,
 * builds the title from the agent and the active case, fills "CasesRegion", restores size and
 * position saved as "left;top;width;height", and subscribes to view, inactivity and
 * re-authentication events; Destroy undoes that work and must come after it. Minimum sizes
 * reported by tab items through the IInteractionSizeManager drive the size handlers. Taskbar
 * flashing is tracked by isFlashing, isNewAlarm and isFlashTriggeredByAlarm, changed by the start
 * and stop methods under lockFlash and by the StopAlarm action. GenericViewEvent messages aimed at
 * "ContainerView" that carry one of this window's case or interaction ids toggle the right panel,
 * restore the window, lock the minimum size or stop flashing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.WPFCommon;

using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Regions;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;

using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.DisplayFormat;
using Torravan.Desktop.Modules.Windows.Views.Common.DimSize;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Interaction logic for InteractionsWindow.xaml
    /// </summary>
    public partial class InteractionsWindow : CustomWindow, IInteractionsWindow, IView, INotifyPropertyChanged
    {
        /// <summary>
        /// Used when the context gives no usable "MainInteractionType". The type is the key for the
        /// saved window location and for the information-panel width.
        /// </summary>
        private const string DefaultMainInteractionType = "default";

        /// <summary>
        /// Backing store for InteractionSizeManager. It is registered without metadata, so it reads
        /// null until Create assigns it.
        /// </summary>
        private static DependencyProperty InteractionSizeManagerProperty = DependencyProperty.Register("InteractionSizeManager", typeof(IInteractionSizeManager), typeof(InteractionsWindow));

        #region NEW CODE FOR ASYNCH CALL
        /// <summary>
        /// Delegate types that let ShowWindow and HideWindow post Show and Hide to the dispatcher
        /// when called from another thread.
        /// </summary>
        private delegate void ShowWindowDelegate();
        private delegate void HideWindowDelegate();
        #endregion

        #region |   Fields    |

        /// <summary>
        /// Used throughout to resolve services at the point of use: theme manager, command manager,
        /// interaction manager, size manager and per-type interaction extensions.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Scales a base size by the configured font-size ratio. Create uses it only for the
        /// default height, based on 600, when no saved location exists.
        /// </summary>
        private readonly RelativeSizeUsingFontSizeRatioOptionConverter relativeSizeConverter =
                                    new RelativeSizeUsingFontSizeRatioOptionConverter();

        /// <summary>
        /// Token from the GenericViewEvent subscription. Destroy unsubscribes by handler, not by
        /// this token.
        /// </summary>
        private SubscriptionToken subscriptionTokenActionEventHandler;
        /// <summary>
        /// Native window handle captured in OnSourceInitialized. Every FlashWindow call passes it,
        /// and it holds IntPtr.Zero until that method runs.
        /// </summary>
        private IntPtr handle;
        /// <summary>
        /// Key for the location and panel-width options. Create may replace it from the context.
        /// </summary>
        private string mainInteractionType = DefaultMainInteractionType;
        /// <summary>
        /// Fallback base width for ProcessResizeWindows when the window is not in Normal state.
        /// CustomWindow_StateChanged sets it to ActualWidth whenever the window becomes Maximized.
        /// </summary>
        private double MemoWidthWndNormal = 300;
        /// <summary>
        /// Serializes changes to isFlashing, isNewAlarm and isFlashTriggeredByAlarm in StartFlash,
        /// StopFlash, StartFlashWindowsTaskBar and StopFlashWindowsTaskBar.
        /// </summary>
        private object lockFlash = new object();
        /// <summary>
        /// Set when Create receives an explicit "WindowState" in the context. While set, a state
        /// change of an internal communication window with exactly one case accepts that case. The
        /// WindowRestored action clears it before restoring.
        /// </summary>
        private bool removeInteractionInSystrayContextMenu = false;
        /// <summary>
        /// Token for the inactivity subscription. Destroy unsubscribes by handler.
        /// </summary>
        private SubscriptionToken subscriptionTokenInactivityDetected;
        private SubscriptionToken subscriptionTokenReauthenticated;
        /// <summary>
        /// Set by HideWindow and cleared by ShowWindow. ShowWindow makes the window visible again
        /// only when this flag shows the hide came from inactivity.
        /// </summary>
        private bool windowHasBeenHiddenByInactivity = false;
        /// <summary>
        /// Case object currently added to FormattedWindow. RefreshCaseInformation removes it before
        /// adding the new active case's object, so the title tracks one case at a time.
        /// </summary>
        private IFormattedObject oldCaseInformation = null;
        /// <summary>
        /// Case whose PropertyChanged event is hooked. It is switched in RefreshCaseInformation and
        /// unhooked in Destroy.
        /// </summary>
        private ICase currentCase = null;
        /// <summary>
        /// True from a FlashWindow.Start made by this class until a stop method runs. While true,
        /// both start methods do nothing.
        /// </summary>
        bool isFlashing = false;
        /// <summary>
        /// True: this alarm is new and not previously seen by the user.
        /// False: this alarm is not new and has been seen previously OR not anymore registered in the Alarm list by the Reading alarm module 
        /// </summary>
        bool isNewAlarm = false;
        /// <summary>
        /// indicates the reason of the current flashing reason
        /// True: flashing because of alarm
        /// False: other reason
        /// </summary>
        bool isFlashTriggeredByAlarm = false;
        /// <summary>
        /// Set by the first save made in Normal state. After that, SaveWindowPosition writes again
        /// only for the "InteractionPushPreview" type.
        /// </summary>
        bool positionAlreadySave = false;        
        /// <summary>
        /// Whether the right information panel counts as shown for this window. Only the
        /// false-to-true and true-to-false transitions nudge the width in ActionEventHandler.
        /// </summary>
        private bool showInformationPanel = false;
  
        #endregion

        #region |   Constructor    |

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionsWindow"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="log">The log.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="interactionsWindowPresentationModel">The interactions window presentation model.</param>
        /// <param name="viewManager">The view manager.</param>
        public InteractionsWindow(
            IUnityContainer container,
            ILogger log,
            IEventAggregator eventAggregator,
            IInteractionsWindowViewModel interactionsWindowPresentationModel,
            IViewManager viewManager)
        {
            this.container = container;
            // The view model is kept as the DataContext, so XAML bindings and the Model getter see
            // the same object.
            this.Model = interactionsWindowPresentationModel;
            this.eventAggregator = eventAggregator;
            this.viewManager = viewManager;
            this.log = log.CreateChildLogger("InteractionsWindow");
            this.log.Debug("InteractionsWindow()");

            // Starts true so the first StartFlashWindowsTaskBar call can flash.
            this.isNewAlarm = true;
            this.isFlashTriggeredByAlarm = false;

            // Transparency is turned off below OS major version 6 or when the option disallows it.
            // It is set before InitializeComponent, because WPF rejects changes to
            // AllowsTransparency once the window has been shown.
            if (Environment.OSVersion.Version.Major < 6 || !WindowsOptions.Default.InteractionWindowAllowsTransparencyOnWinOS6)
            {
                this.AllowsTransparency = false;
            }

            InitializeComponent();

            // Without a taskbar button, minimizing is handled by collapsing the window (see
            // OnMinMaxSizeChanged and Create).
            if (!WindowsOptions.Default.InteractionWindowShowInTaskbar)
            {
                this.ShowInTaskbar = false;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }
      

        #endregion

        #region |   Properties    |

        /// <summary>
        /// Builds the window title from the objects added to it: the agent first, then the active
        /// case. It is created in Create and released and set to null in Destroy.
        /// </summary>
        private IFormattedDisplayWindow FormattedWindow { get; set; }
        /// <summary>
        /// May be raised on any thread. Off the UI thread it re-posts itself with the same sender
        /// and arguments at Send priority and returns; the posted call then refreshes the title.
        /// With no current Application it does nothing.
        /// </summary>
        private void FormattedWindow_PropertyChanged(object sender,
                                                     PropertyChangedEventArgs e)
        {
            if (System.Windows.Application.Current == null)
                return;

            if (System.Windows.Application.Current.Dispatcher != null)
            {
                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                                                    new PropertyChangedEventHandler(FormattedWindow_PropertyChanged),
                                                                    sender,
                                                                    e);
                    return;
                }
            }

            RefreshTitle();
        }

        /// <summary>
        /// Copies the formatted string into Title. Called once at the end of setup in Create and
        /// after every change on the formatted window.
        /// </summary>
        private void RefreshTitle()
        {
            Title = FormattedWindow.FormattedString;
        }

        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Create reads this as an IDictionary&lt;string, object&gt; for "MainInteractionType" and
        /// "WindowState". Any other type is ignored, and it must be set before Create runs.
        /// </summary>
        public object Context { get; set; }

        #endregion

        #region |   Methods    |

        #region Public behaviors
        /// <summary>
        /// Runs once the window has a Win32 source, which is the first point where the handle
        /// exists. An internal communication window that is already minimized starts flashing at
        /// once.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            System.Windows.Interop.HwndSource mainWindowSrc = System.Windows.PresentationSource.FromVisual(this) 
                                                                    as System.Windows.Interop.HwndSource;
            if (mainWindowSrc != null)
            {
                handle = mainWindowSrc.Handle;
            }

            if (Model.IsInternalCommunicationWindows && WindowState.Minimized.Equals(WindowState))
            {
                FlashWindow.Start(this.handle);
            }
        }
        void InteractionSizeManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Must be called once, after Context is set and before Destroy. The size manager and
        /// formatted window it creates are read by the size handlers, title refresh and Destroy.
        /// </summary>
        public virtual void Create()
        {
            // Both subscriptions run on the publisher's thread with a strong reference. HideWindow
            // and ShowWindow handle the move onto the UI thread themselves.
            subscriptionTokenInactivityDetected = eventAggregator.GetEvent<InactivityDetectedEvent>().Subscribe(InactivityDetectedHandler, ThreadOption.PublisherThread, true);
            subscriptionTokenReauthenticated = eventAggregator.GetEvent<ReauthenticationDetectedEvent>().Subscribe(ReauthenticationHandler, ThreadOption.PublisherThread, true);
            container.Resolve<IThemeManager>().Register(this);

            var context = Context as IDictionary<string, object>;
            if (context != null)
            {
                // A non-string or empty value falls back to "default". That would, for example,
                // load the "default" location instead of a type-specific one.
                mainInteractionType = context.TryGetValue("MainInteractionType") as string;
                if (string.IsNullOrEmpty(mainInteractionType))
                    mainInteractionType = DefaultMainInteractionType;
            }

            // The size manager is created before the tab items load, because
            // LoadInteractionSizeManager and CustomWindow_SizeChanged call into it.
            InteractionSizeManager = container.Resolve<IInteractionSizeManager>();
            InteractionSizeManager.PropertyChanged += new PropertyChangedEventHandler(InteractionSizeManager_PropertyChanged);
            InteractionSizeManager.Init(200, 200);
            InteractionSizeManager.DeltaMainBorder.Width = 20;
            InteractionSizeManager.DeltaMainBorder.Height = 59;
            // Resolved by its concrete type. The agent object is added before any case, so the
            // title has content before a case becomes active.
            FormattedWindow = container.Resolve<FormattedDisplayWindow>();
            FormattedWindow.TitleKey = "Windows.InteractionsWindow";
            FormattedWindow.DefaultOptionFormat = WindowsOptions.Default.InteractionsWindowTitleDefaultOptionFormat;
            FormattedWindow.OptionId = WindowsOptions.Default.InteractionsWindowTitle;
            FormattedWindow.AddFormattedObject(Model.Agent.FormattedAgent);
            FormattedWindow.PropertyChanged += FormattedWindow_PropertyChanged;

            // Enforces MinHeight after every layout pass of the tab control.
            tabControlCaseView.LayoutUpdated += new EventHandler( this.tabControlCaseView_LayoutUpdated );
            RefreshTitle();
            // A change of ActiveCaseController swaps the case shown in the title and icon. A
            // language change re-applies the config manager and icon.
            Model.PropertyChanged += Model_PropertyChanged;
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            // Delivered on the UI thread, so ActionEventHandler can change the window directly.
            this.subscriptionTokenActionEventHandler = this.eventAggregator.GetEvent<GenericViewEvent>().Subscribe(this.ActionEventHandler, ThreadOption.UIThread, true);

            // Instanciate CaseBar view and CaseView
            viewManager.InstantiateViewsInRegion(this, "CasesRegion");

            // The saved string uses invariant culture in the order written by SaveWindowPosition.
            // For example, "100;50;800;600" gives Width 800 and Height 600, then position (100,
            // 50) goes through CheckAndFixWindowPosition. "NaN" parts leave that dimension
            // unchanged. Any parse exception is logged at debug level and keeps whatever size was
            // already set.
            try
            {
                var strWindowLocation = WindowsOptions.Default.GetInteractionWindowLocation(mainInteractionType);

                if (!String.IsNullOrEmpty(strWindowLocation))
                {
                    var arr = strWindowLocation.Split(';');
                    if (arr.Length >= 2)
                    {
                        var testLeft = double.Parse(arr[0], System.Globalization.CultureInfo.InvariantCulture);
                        var testTop = double.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture);
                        var testWidth = double.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture);

                        // First check width and height
                        if (!double.IsNaN(testWidth))
                            Width = testWidth;
                        var testHeight = double.Parse(arr[3], System.Globalization.CultureInfo.InvariantCulture);
                        if (!double.IsNaN(testHeight))
                            Height = testHeight;

                        // Next check left and top
                        WindowHelper.CheckAndFixWindowPosition(this, testLeft, testTop);
                    }
                }
                else
                {
                    // No saved location: only the height is set, from 600 scaled by the font
                    // ratio. Width and position stay as set by XAML.
                    var height = relativeSizeConverter.Convert(600.0, null, null, null);
                    Height = (double) height;
                }
            }
            catch (System.Exception ex)
            {
                log.DebugFormat("Error will getting the InteractionWindowLocation: {0}", ex.ToString());
            }
            // An explicit state from the context arms the single-case auto-accept in
            // CustomWindow_StateChanged. A minimized window without a taskbar button is also
            // collapsed, as OnMinMaxSizeChanged does.
            if (context != null && context.ContainsKey("WindowState"))
            {
                removeInteractionInSystrayContextMenu = true;
                var windowState = (System.Windows.WindowState)context["WindowState"];
                if (windowState == System.Windows.WindowState.Minimized && !WindowsOptions.Default.InteractionWindowShowInTaskbar)
                {
                    this.Visibility = System.Windows.Visibility.Collapsed;
                }
                this.WindowState = windowState;
            }

            // When starting minimized, the current Top is recorded in a dictionary stored in Tag
            // under the key "Top".
            if (this.WindowState == System.Windows.WindowState.Minimized)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();

                dict["Top"] = this.Top;

                this.Tag = dict;
            }

            Keyboard.Focus(tabControlCaseView);
        }


        /// <summary>
        /// Language changes re-run the config manager and icon update for the active case.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateFormattedWindowConfigManagerAndUpdateIcon();
        }

        /// <summary>
        /// Undoes Create. It unhooks the current case, removes the region views, unloads minimum
        /// sizes before releasing the size manager, detaches model, language and view-event
        /// handlers, and releases the formatted window. FormattedWindow is null afterwards.
        /// </summary>
        public virtual void Destroy()
        {
            if (currentCase != null)
            {
                currentCase.PropertyChanged -= Case_PropertyChanged;
            }
            currentCase = null;
            viewManager.RemoveAllViewsInRegion(this, "CasesRegion");

            InteractionSizeManager.PropertyChanged -= new PropertyChangedEventHandler(InteractionSizeManager_PropertyChanged);
            // Must run before Release, since it calls RemoveMinSize on the manager.
            UnloadInteractionSizeManager();
            InteractionSizeManager.Release();
            Model.PropertyChanged -= Model_PropertyChanged;

            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            this.eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(this.ActionEventHandler);

            FormattedWindow.PropertyChanged -= FormattedWindow_PropertyChanged;
            FormattedWindow.Release();
            FormattedWindow = null;
            tabControlCaseView.LayoutUpdated -= new EventHandler(tabControlCaseView_LayoutUpdated);
            oldCaseInformation = null;
            container.Resolve<IThemeManager>().Unregister(this);

            eventAggregator.GetEvent<InactivityDetectedEvent>().Unsubscribe(InactivityDetectedHandler);
            eventAggregator.GetEvent<ReauthenticationDetectedEvent>().Unsubscribe(ReauthenticationHandler);
        }
        #endregion

        #region SizeManagement
        /// <summary>
        /// Raises Height to MinHeight whenever layout leaves it smaller, except while minimized, so
        /// a minimized window keeps its reduced height.
        /// </summary>
        void tabControlCaseView_LayoutUpdated( object sender, EventArgs e )
        {
            if ( (this.WindowState != System.Windows.WindowState.Minimized)
                && (this.Height < this.MinHeight) )
            {
                this.Height = this.MinHeight;
            }
        }

        private void tabControlCaseView_Loaded(object sender, RoutedEventArgs e)
        {
            LoadInteractionSizeManager();
        }


        /// <summary>
        /// Registers each tab item that implements IMin under its Name, with its minimum size and
        /// current visibility. It then tracks visibility changes so the manager can count only
        /// visible items. Null items are skipped.
        /// </summary>
        private void LoadInteractionSizeManager()
        {
            foreach (UserControl item in tabControlCaseView.Items)
            {
                var itemMin = item as IMin;

                if (item != null && itemMin != null)
                {
                    InteractionSizeManager.AddMinSize(item.Name, itemMin.MinSize, item.Visibility);
                    item.IsVisibleChanged += userControl_IsVisibleChanged;
                }
            }
        }

        /// <summary>
        /// Removes the same Name and minimum-size pairs that LoadInteractionSizeManager added.
        /// </summary>
        private void UnloadInteractionSizeManager()
        {
            foreach (UserControl item in tabControlCaseView.Items)
            {
                var itemMin = item as IMin;
                if (item != null && itemMin != null)
                {
                    InteractionSizeManager.RemoveMinSize(item.Name, itemMin.MinSize);
                }
            }
        }

        /// <summary>
        /// Passes the new IsVisible value to the manager under the control's Name, so the manager's
        /// MinSize can follow which tab items are visible.
        /// </summary>
        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var userControl = sender as UserControl;
            if (userControl != null && e.Property.Name.ToString() == "IsVisible")
            {
                InteractionSizeManager.Refresh(userControl.Name, (bool) e.NewValue);
            }
        }
        #endregion

        /// <summary>
        /// Reads DataContext, so the getter returns null if DataContext holds another type. The
        /// null checks in the flash and focus methods rely on this.
        /// </summary>
        public IInteractionsWindowViewModel Model
        {
            get
            {
                return DataContext as IInteractionsWindowViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        public void ShowView()
        {
            Show();
        }

        public IInteractionSizeManager InteractionSizeManager
        {
            get { return (IInteractionSizeManager)GetValue(InteractionSizeManagerProperty); }
            // Besides setting the dependency property, the setter raises this class's own
            // PropertyChanged for "InteractionSizeManager".
            set { SetValue(InteractionSizeManagerProperty, value); OnPropertyChanged("InteractionSizeManager"); }
        }
       
        #endregion

        #region |   Events    |

        /// <summary>
        /// Only a change of the active case controller affects title and icon. Other model
        /// properties are ignored.
        /// </summary>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActiveCaseController")
            {
                RefreshCaseInformation();
            }
        }

        /// <summary>
        /// With an active controller: removes the previous case object from the title, moves the
        /// case hook to the new case, sets the icon from the extension registered for the main
        /// interaction's Type, sets the config manager, and adds the new case's formatted object.
        /// Without one: only the icon falls back to the "ImageCommonWindowIcon" resource, and the
        /// title objects stay as they were.
        /// </summary>
        private void RefreshCaseInformation()
        {
            if (Model.ActiveCaseController != null)
            {
                FormattedWindow.RemoveFormattedObject(oldCaseInformation);
                if (currentCase != null)
                {
                    currentCase.PropertyChanged -= Case_PropertyChanged;
                }

                IInteraction mainInteraction = Model.ActiveCaseController.CaseView.Model.Case.MainInteraction;

                // The extension is resolved by a named registration keyed on the interaction Type,
                // so each media type supplies its own icon.
                IInteractionControlExtension mainInteractionExtension = container.Resolve<IInteractionControlExtension>(mainInteraction.Type);

                Icon = mainInteractionExtension.GetInteractionMediaIcon(mainInteraction, InteractionMediaIconSource.Ico);

                currentCase = Model.ActiveCaseController.CaseView.Model.Case;
                FormattedWindow.ConfigManager = currentCase.MainInteraction.ContextualConfigManager;
                currentCase.PropertyChanged += Case_PropertyChanged;

                FormattedWindow.AddFormattedObject(Model.ActiveCaseController.CaseView.Model.Case.FormattedObject);
                oldCaseInformation = Model.ActiveCaseController.CaseView.Model.Case.FormattedObject;
                return;
            }

            Icon = FindResource("ImageCommonWindowIcon") as System.Windows.Media.ImageSource;
        }
        /// <summary>
        /// The base width is ActualWidth in Normal state, or Width if layout has not run yet and
        /// ActualWidth is 0; otherwise it is MemoWidthWndNormal. The panel width is added or
        /// subtracted. For example, 700 with a 250 panel gives 950 when extending and 450 when
        /// shrinking.
        /// </summary>
        private void ProcessResizeWindows(bool extend)
        {
            double dTempWidth = MemoWidthWndNormal;
            if (WindowState == System.Windows.WindowState.Normal)
            {
                dTempWidth = this.ActualWidth;
                if (dTempWidth == 0)
                {
                    dTempWidth = this.Width;
                }
            }
            if (extend)
            {
                Width = dTempWidth + GetRightPanelWidth();
            }
            else
            {
                Width = dTempWidth - GetRightPanelWidth();
            }
        }

        protected override bool OnButtonMinimizeClick()
        {
            return false;
        }

        protected override bool OnButtonMaximizeClick()
        {
            return false;
        }

        protected override void OnButtonRestoreClick()
        {
        }

        /// <summary>
        /// Applies only without a taskbar button. A sizeState of 1 collapses the window and any
        /// other value makes it visible, so a minimized window does not stay on screen.
        /// </summary>
        protected override void OnMinMaxSizeChanged(int sizeState)
        {
            if (!WindowsOptions.Default.InteractionWindowShowInTaskbar)
            {
                if (sizeState == 1)
                    this.Visibility = Visibility.Collapsed;
                else
                    this.Visibility = Visibility.Visible;
                
            }
        }

        /// <summary>
        /// Remembers the width whenever the window is maximized. For internal communication
        /// windows, any state change stops flashing. If Create armed the auto-accept and there is
        /// exactly one case with a view, that case is accepted through the
        /// "ToasterInteractionIMAccept" chain. Its interaction id is then removed from the system
        /// tray menu and the toaster.
        /// </summary>
        private void CustomWindow_StateChanged(object sender, EventArgs e)
        {
            if (base.WindowState == System.Windows.WindowState.Maximized)
            {
                this.MemoWidthWndNormal = this.ActualWidth;
            }

            if (Model.IsInternalCommunicationWindows)
            {
                // We have just get the focus, so we remove
                // the last interaction reminder option
                if (removeInteractionInSystrayContextMenu)
                {
                    // With two or more cases it is unclear which one the user meant, so none is
                    // accepted or removed.
                    var IAs = Model.CaseControllerByCaseId.Values;
                    // More than one case, do not remove input from context menu
                    if (IAs.Count == 1)
                    {

                        foreach (ICaseController IA in IAs)
                        {
                            if (IA.CaseView != null)
                            {
                                // Accept the case
                                System.Windows.Input.ICommand commandAccept = container.Resolve<ICommandManager>().GetChainOfCommandByName("ToasterInteractionIMAccept");
                                commandAccept.Execute(IA.CaseView.Model.Case.MainInteraction);

                                //Remove entry from systray contextual menu
                                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                                    new GenericEvent
                                    {
                                        SourceId = "InternalCommunication",
                                        Target = "SystemTrayContextMenu",
                                        Action = new GenericAction[]
										{
											new GenericAction
											{
												Action = "Remove",										
												Parameters = new object[] { IA.CaseView.Model.Case.MainInteraction.InteractionId }
											}
										}
                                    });

                                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                                    new GenericEvent
                                    {
                                        SourceId = "InternalCommunication",
                                        Target = "ToasterView",
                                        Action = new GenericAction[]
										{
											new GenericAction
											{
												Action = "Remove",
												Parameters = new object[] { IA.CaseView.Model.Case.MainInteraction.InteractionId }
											}
										}
                                    });

                            }
                        }
                    }
                }

                FlashWindow.Stop(this.handle);
            }
        }
        /// <summary>
        /// Stops flashing. If an alarm started the flash, it also marks that alarm as seen. It then
        /// asks the active case's "InteractionBarCaseView" to stop blinking. ActionEventHandler
        /// here acts only on UserControl "CaseView" or "All", so this window ignores its own
        /// message.
        /// </summary>
        public void StopFlash()
        {
            lock (lockFlash)
            {

                FlashWindow.Stop(this.handle);
                isFlashing = false;
                // If flashing was started by alarm
                // and stop was asked because the window is now displayed
                // we can mark now the alarm as not new

                if (isFlashTriggeredByAlarm)
                {
                    isFlashTriggeredByAlarm = false;
                    isNewAlarm = false;
                }
            
		        // Every link in the chain is checked, because the window can exist before a case
		        // view and its case are built.
		        if (( Model != null )
		            && ( Model.ActiveCaseController != null )
		            && ( Model.ActiveCaseController.CaseView != null )
		            && ( Model.ActiveCaseController.CaseView.Model != null )
		            && ( Model.ActiveCaseController.CaseView.Model.Case != null )
		            && ( Model.ActiveCaseController.CaseView.Model.Case.MainInteraction != null )
		        )
		        {
		            var activeCaseId = Model.ActiveCaseController.CaseView.Model.Case.CaseId;
		            var eventAggr    = container.Resolve<IEventAggregator>();
		            // We don't want this view to be notified by this event (which holds dictionary in parameters).
                    eventAggr.GetEvent<GenericViewEvent>().Publish( new GenericEvent( ) { Target = "ContainerView",
                                                            Context = activeCaseId,
                                                            Action  = new[] {
                                                                new GenericAction {
                                                                    Action = "UserControlBlinking",
                                                                    Parameters = new object[] { new Dictionary<string, object> { { "Command",     "StopFlash" },
                                                                                                                                 { "UserControl", "InteractionBarCaseView" },
                                                                                                                                 { "CaseId",      activeCaseId } } } } } } );
		        }
            }
        }
        
        /// <summary>
        /// Flashes only when not already flashing, when nothing in the window has keyboard focus,
        /// and when the alarm is new. Trace: isNewAlarm is true, so the first unfocused call
        /// flashes and sets both flags. After StopFlash, a later call stays dark until a StopAlarm
        /// action sets isNewAlarm again.
        /// </summary>
        public void StartFlashWindowsTaskBar()
        {
            lock (lockFlash)
            {
                if (!isFlashing)
                {
                    if ((!this.IsKeyboardFocused) &&
                        (!this.IsKeyboardFocusWithin) &&
                        isNewAlarm)                    {

                        FlashWindow.Start(this.handle);
                        isFlashing = true;

                        isFlashTriggeredByAlarm = true;

                    }
                    // Mark the alarm as not new
                    // If the user click on the window when flashing
                    // the window will then stop to flash. The alarm need
                    // to be seen
                    isNewAlarm = false;
                }
            }
        }

        /// <summary>
        /// Stop flashing - used by the Ctrl F4 sequence
        /// </summary>
        public void StopFlashWindowsTaskBar()
        {
            // Same state changes as StopFlash, but it publishes no blinking event.
            // ActionEventHandler calls it when it receives a "StopFlash" command, so handling that
            // command emits nothing further.
            lock (lockFlash)
            {

                FlashWindow.Stop(this.handle);
                isFlashing = false;
                // If flashing was started by alarm
                // and stop was asked because CTRL + F4
                // is used to accept a call
                if (isFlashTriggeredByAlarm)
                {
                    isNewAlarm = false;
                    isFlashTriggeredByAlarm = false;
                }
            }
        }

        /// <summary>
        /// Unlike StartFlashWindowsTaskBar, this ignores alarm state and leaves
        /// isFlashTriggeredByAlarm untouched. A later stop therefore does not mark any alarm as
        /// seen. The blink request for "All" is published even when focus kept the taskbar from
        /// flashing.
        /// </summary>
        public void StartFlash()
        {
            lock (lockFlash)
            {
                // New flash method for immediate flagging
                if (!isFlashing)
                {
                    if ((!this.IsKeyboardFocused) &&
                        (!this.IsKeyboardFocusWithin))
                    {
                        // isFlashing is set only when the taskbar actually flashes, so a focused
                        // call can be followed by a flashing call later.
                        FlashWindow.Start(this.handle);
                        isFlashing = true;
                    }

                    if (( Model != null )
                        && ( Model.ActiveCaseController != null )
                        && ( Model.ActiveCaseController.CaseView != null )
                        && ( Model.ActiveCaseController.CaseView.Model != null )
                        && ( Model.ActiveCaseController.CaseView.Model.Case != null )
                        && ( Model.ActiveCaseController.CaseView.Model.Case.MainInteraction != null )
                    )
                    {
                        var activeCaseId = Model.ActiveCaseController.CaseView.Model.Case.CaseId;
                        container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish( new GenericEvent {
                                                                Target  = "ContainerView",
                                                                Context = activeCaseId,
                                                                Action  = new[] {
                                                                                    new GenericAction { Action     = "UserControlBlinking",
                                                                                                        Parameters = new object[] { new Dictionary<string, object> { { "Command",     "StartFlash" },
                                                                                                                                                                     { "UserControl", "All" },
                                                                                                                                                                     { "CaseId",      activeCaseId } } } } } } );

                    }

                }

            }
        }
        #endregion
        #region Specific methods and test

        private void CustomWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A close by the window's own button, while neither the window nor the application is
        /// already closing, goes through the "WindowClose" chain with IsClosingWindowByX set. The
        /// close goes ahead only if that chain set IsClosingWindow; otherwise it is cancelled.
        /// Every other close is allowed.
        /// </summary>
        private void InteractionsWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (container == null)
            {
                e.Cancel = false;
                return;
            }
            var appCore = container.Resolve<IApplicationCore>();
            if (!Model.IsClosingWindow && appCore != null && !appCore.IsClosingApplication)
            {
                Model.IsClosingWindowByX = true;
                var coc = container.Resolve<ICommandManager>().GetChainOfCommandByName("WindowClose");
                if (coc != null)
                {
                    coc.Execute(this);
                }
                if (Model != null)
                {
                    e.Cancel = !Model.IsClosingWindow;
                    Model.IsClosingWindowByX = false;
                }
            }
            else
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Width of the right information panel configured for the current main interaction type.
        /// </summary>
        private double GetRightPanelWidth()
        {
            return WindowsOptions.Default.GetInteractionWindowInformationPanelWidth(mainInteractionType);
        }

        /// <summary>
        /// The position is written before base processing, while Left, Top, Width and Height still
        /// hold the final values.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            SaveWindowPosition();

            base.OnClosed(e);
        }

        /// <summary>
        /// Writes "left;top;width;height" in invariant culture, for example "100;50;800;600", which
        /// Create reads back. Only Normal state is saved, so closing maximized or minimized neither
        /// writes nor sets the once-only flag.
        /// </summary>
        public void SaveWindowPosition()
        {
            if (positionAlreadySave && mainInteractionType != "InteractionPushPreview") return;

            if (WindowState == System.Windows.WindowState.Normal)
            {
                //When left panel is hidden, interaction window with is null or extremely low. 
                //When left is shown, it's trigger this method.
                //We have to memorize the normal size without the left's panel        
                positionAlreadySave = true;
                double testWidth = this.Width;
                               

                WindowsOptions.Default.SetInteractionWindowLocation( mainInteractionType,
                    string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0};{1};{2};{3}", Left, Top, testWidth, Height ) );
            }
        }
       

        /// <summary>
        /// A double-click on the title bar runs the maximize command. Any other left press drags
        /// the window.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            if ( e.ClickCount == 2 )
            {
                CustomWindowCommands.MaximizeWindow.Execute( buttonMaximizeWindow );
                return;
            }
            
            WindowHelper.DragMove( this );
        }
      

        #region ActionEventHandler

        /// <summary>
        /// Processes only a GenericEvent aimed at "ContainerView" whose Context is a case id or
        /// interaction id owned by this window. Events for a contact merge window or from
        /// "ContactDirectory" are dropped. Each GenericAction in the event is handled in turn, and
        /// unknown action names are ignored.
        /// </summary>
        public void ActionEventHandler(  object EventObject )
        {
            if (Model == null)
                return;

            var event0 = EventObject as GenericEvent;
            if ( event0 == null )
                return;

            if (event0.Target != "ContainerView")
                return;

            if (event0.TargetId != null && event0.TargetId.EndsWith("ContactMergeWindow"))
                return;

            if (event0.SourceId == "ContactDirectory")
			{
                return;
			}

            bool isCase        = Model.HasCaseId(event0.Context);
            bool isInteraction = Model.HasInteractionId(event0.Context);

            if ( isCase == false && isInteraction == false )
                return;


            foreach ( object act in event0.Action )
            {
                GenericAction actionObj = act as GenericAction;

                if ( actionObj == null )
                    continue;

                var action = actionObj.Action as string;
                var parameters = actionObj.Parameters;

                if ( action == null )
                    continue;

                switch ( action )
                {
                    // parameters[0] must be a Visibility. Showing marks "RightPanelShown" true on
                    // the matching case, or failing that the matching interaction. On the first
                    // show it sets Width one up and back down, which invalidates the window size
                    // with no net change.
                    case "ShowHidePanelRight":
                        if ((Visibility)parameters[0] == Visibility.Visible)
                        {                            
                            var interactionId = event0.Context;
                            if (interactionId != null)
                            {
                                var icase = container.Resolve<IInteractionManager>().GetCaseById(interactionId);
                                if (icase != null)
                                {
                                    icase.UserData["RightPanelShown"] = true;
                                }
                                else
                                {
                                    var iinteraction = container.Resolve<IInteractionManager>().GetInteractionById(interactionId);
                                    if (iinteraction != null)
                                        iinteraction.UserData["RightPanelShown"] = true;
                                }
                            }

                            if (!showInformationPanel)
                            {
                                this.Width += 1;
                                this.Width -= 1;
                                showInformationPanel = true;
                            }
                        }
                        else
                        {
                            // Hiding is refused while the case's left panel is collapsed. The
                            // continue moves on to the next action, so at least one panel stays
                            // visible.
                            var cId = event0.Context;
                            if (cId != null)
                            {
                                // Prevent right panel to be collapsed while left panel is collapsed
                                var c = Model.GetCaseControllerByCaseId(cId);
                                if (c != null && c.CaseView != null && c.CaseView.LeftPanelShown == false)
                                {
                                    log.WarnFormat("Right panel cannot be collapsed as left panel is already collapsed.");
                                    continue;
                                }
                                else
                                {
                                    var icase = container.Resolve<IInteractionManager>().GetCaseById(cId);
                                    if (icase != null)
                                    {
                                        icase.UserData["RightPanelShown"] = false;
                                    }
                                    else
                                    {
                                        var iinteraction = container.Resolve<IInteractionManager>().GetInteractionById(cId);
                                        if (iinteraction != null)                                        
                                            iinteraction.UserData["RightPanelShown"] = false;                                        
                                    }
                                }
                            }

                            // The panel counts as hidden only when no case in this window still
                            // has "RightPanelShown" true. For example, with two cases where one
                            // still shows it, the flag stays set. Every controller must already
                            // have a CaseView, or the scan throws.
                            if (showInformationPanel)
                            {
                                bool show = false;
                                foreach (var IA in Model.CaseControllerByCaseId.Values)
                                {
                                    if (IA.CaseView == null) //CaseView are created on View.Loaded. This method has to be call only after complete building UI
                                    {
                                        throw new Exception ("Please show/hide the side panel only after the view build is complete (Call it from the View.Loaded event).");
                                    }

                                    var IAUserdata = IA.CaseView.Model.Case.UserData;
                                    object InformationPanelShownObj;
                                    if (IAUserdata.TryGetValue("RightPanelShown", out InformationPanelShownObj))
                                    {
                                        bool isShown = (bool)InformationPanelShownObj;
                                        if (isShown)
                                        {
                                            show = true;
                                            break;
                                        }
                                    }
                                }
                                if (show == false)
                                {
                                    showInformationPanel = false;
                                    this.Width += 1;
                                    this.Width -= 1;
                                }
                            }
                        }
                        break;

					// Acts only while minimized. The window is restored when some case's main
					// interaction has not been presented yet, has no main interaction, or was
					// presented and either its media type allows auto-focus or the interaction
					// manager holds exactly one case. Activate runs either way.
					case "WindowRestored" :
						if ( false == WindowState.Minimized.Equals( WindowState ) )
							continue;

                        bool interactionFocus = false;
                        var iManager = container.Resolve<IInteractionManager>();

                        if (Model.CaseControllerByCaseId.Count > 0)
                        {
                            foreach (var caseId in Model.CaseControllerByCaseId.Keys)
                            {
                                var ICase = iManager.GetCaseById(caseId);
                                if (ICase != null)
                                {
                                    var interactions = ICase.Interactions;
                                    if (interactions != null && interactions.Count > 0)
                                    {
                                        var inter = ICase.MainInteraction;
                                        if (inter != null)
                                        {
                                            if (inter.HasBeenPresentedIn)
                                            {
                                                var mediatype = "";
                                                mediatype = HelperOptionMediaName.GetMediaType(inter);
                                                var coreOptions = CoreOptions.CreateNewInstance(inter.ContextualConfigManager);
                                                if (coreOptions.InteractionAutoFocusModes(mediatype) || iManager.Cases.Count == 1)
                                                {
                                                    interactionFocus = true;
                                                }
                                            }
                                            else
                                            {
                                                interactionFocus = true;
                                            }
                                        }
                                        else
                                        {
                                            interactionFocus = true;
                                        }
                                    }
                                }
                            }
                        }

                        // See bulleletes then displayed - Do not move
                        removeInteractionInSystrayContextMenu = false;
                        if (interactionFocus)
                        {
                            WindowHelper.RestoreWindow(this);
                        }
                        Activate();
                        break;

					// parameters[0] must be a bool, which is copied to the manager's LockMinSize.
					case "LockMinSize" :
						if ( (bool)parameters[0] )
						{
							(InteractionSizeManager as IInteractionSizeManager).LockMinSize = true;
						}
						else if ( false == (bool)parameters[0] )
						{
							(InteractionSizeManager as IInteractionSizeManager).LockMinSize = false;
						}
						break;
                    // Acts only on a "StopFlash" command for a case in this window whose target
                    // control is "CaseView" or "All". Other commands, such as "StartFlash", are
                    // ignored here.
                    case "UserControlBlinking":
                        {
                            var blinkingParameters = parameters[0] as IDictionary<string, object>;
                            if (blinkingParameters == null)
                                continue;

                            string UserControl = "";
                            if (blinkingParameters.ContainsKey("UserControl"))
                            {
                                UserControl = blinkingParameters["UserControl"] as string;
                            }

                            string caseId = "";
                            if (blinkingParameters.ContainsKey("CaseId"))
                            {
                                caseId = blinkingParameters["CaseId"] as string;
                            }

                            if (!string.IsNullOrEmpty(caseId) && Model.HasCaseId(caseId) &&
                                !string.IsNullOrEmpty(UserControl) &&
                                (UserControl.Equals("CaseView") || UserControl.Equals("All")))
                            {
                                string command = blinkingParameters["Command"] as string;
                                if (!string.IsNullOrEmpty(command))
                                {
                                    if (command.Equals("StopFlash") )
                                    {
                                        log.DebugFormat("InteractionsWindow: Stop flashing");
                                        this.StopFlashWindowsTaskBar();
                                    }
                                }
                            }
                     }
                        break;

                    // When the context names an interaction known to the interaction manager, the
                    // alarm becomes new again, so the next StartFlashWindowsTaskBar can flash.
                    case "StopAlarm":

                        var cId2 = event0.Context;
                        if (!string.IsNullOrEmpty(cId2))
                        {
                            // If this interaction is known and in interaction window
                            var iAlarm = container.Resolve<IInteractionManager>().GetInteractionById(cId2);
                            if (iAlarm != null)
                            {

                                this.isNewAlarm = true;
                            }

                        }

                        break;

                }
            }
        }

        #endregion

		/// <summary>
		/// Adds and removes handlers without a lock. Each attempt reads the current delegate,
		/// builds the combined or reduced one, and swaps it in only if the field still holds what
		/// was read. If another thread changed the field in between, CompareExchange returns that
		/// newer value and the loop retries from it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				var prevHandler = propertyChangedHandler;
				PropertyChangedEventHandler currHandler;
				do
				{
					currHandler = prevHandler;
					var newHandler = (PropertyChangedEventHandler) Delegate.Combine( currHandler, value );
					prevHandler = Interlocked.CompareExchange( ref propertyChangedHandler, newHandler, currHandler );
				} while ( prevHandler != currHandler );
			}
			remove
			{
				var prevHandler = propertyChangedHandler;
				PropertyChangedEventHandler currHandler;
				do
				{
					currHandler = prevHandler;
					var newHandler = (PropertyChangedEventHandler) Delegate.Remove( currHandler, value );
					prevHandler = Interlocked.CompareExchange( ref propertyChangedHandler, newHandler, currHandler );
				} while ( prevHandler != currHandler );
			}
		}
		private PropertyChangedEventHandler propertyChangedHandler;
		/// <summary>
		/// Raises the event with this window as the sender. It is used by the
		/// InteractionSizeManager setter.
		/// </summary>
		protected void OnPropertyChanged( string name )
		{
			if ( propertyChangedHandler != null )
				propertyChangedHandler( this, new PropertyChangedEventArgs( name ) );
		}

		/// <summary>
		/// A zero minimum means no constraint in that dimension. A size below the manager's minimum
		/// is raised to one pixel above it; for example, a minimum width of 500 and Width 480 gives
		/// 501. An auto-sized height (NaN) is always replaced by the minimum height plus one.
		/// </summary>
		private void CustomWindow_SizeChanged( object sender, SizeChangedEventArgs e )
		{
			if ( ( InteractionSizeManager.MinSize.Width != 0 ) && ( InteractionSizeManager.MinSize.Width > Width ) )
			{
                Width = InteractionSizeManager.MinSize.Width + 1;
			}
			if ( InteractionSizeManager.MinSize.Height != 0 )
			{
				if ( false == double.IsNaN(Height) )
				{
					if ( InteractionSizeManager.MinSize.Height > Height )
					{
                        Height = InteractionSizeManager.MinSize.Height + 1;
					}
				}
				else
				{
                    Height = InteractionSizeManager.MinSize.Height + 1;
				}
			}
		}


        private void MyInteractionsWindow_Activated(object sender, EventArgs e)
        {
        }
        
        #region HIDE & SHOW THE WINDOWS  (InactivityDetectedEvent & ReauthenticationDetectedEvent)

        /// <summary>
        /// Off the UI thread it posts a plain Show and leaves the flag as it is. On the UI thread
        /// it makes the window visible only if inactivity hid it, then clears the flag. Exceptions
        /// are logged, not rethrown.
        /// </summary>
        private void ShowWindow()
        {
            try
            {
                if (System.Windows.Application.Current != null)
                {
                    if (System.Windows.Application.Current.Dispatcher != null)
                    {
                        if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                        {
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ShowWindowDelegate(Show));
                        }
                        else
                        {
                            if (windowHasBeenHiddenByInactivity)
                            {
                                this.Visibility = Visibility.Visible;

                            }
                            windowHasBeenHiddenByInactivity = false;
                        }
                    }
                }
            }
            catch (InvalidOperationException ioe)
            {
                log.Error("InvalidOperationException exception while showing window. Exception is " +
                          ioe.ToString());

            }
            catch (Exception ex)
            {
                log.Error("Exception while showing window. Exception is " + ex.ToString());
            }
        }

        /// <summary>
        /// Off the UI thread it posts Hide; on it, it sets Visibility to Hidden. The flag is set in
        /// both cases, so a later ShowWindow on the UI thread can undo the hide.
        /// </summary>
        private void HideWindow()
        {
            try
            {
                if (System.Windows.Application.Current != null)
                {
                    if (System.Windows.Application.Current.Dispatcher != null)
                    {
                        if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                        {
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new HideWindowDelegate(Hide));
                        }
                        else
                        {
                            this.Visibility = Visibility.Hidden;
                        }
                        windowHasBeenHiddenByInactivity = true;
                    }
                }
            }
            catch (InvalidOperationException ioe)
            {
                log.Error("InvalidOperationException exception while hiding window. Exception is " +
                          ioe.ToString());

            }
            catch (Exception ex)
            {
                log.Error("Exception while hiding window. Exception is " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the publisher's thread, so ShowWindow decides whether to go through the
        /// dispatcher.
        /// </summary>
        private void ReauthenticationHandler(object o)
        {
            log.Debug("Re-authentication of the agent. Show interaction window");
            ShowWindow();
        }

        private void InactivityDetectedHandler(object o)
        {
            log.Debug("Inactivity detected. Hide interaction window");
            HideWindow();
        }

        #endregion

        #region MainInteraction Icon refresh

        /// <summary>
        /// Only a change of the case's main interaction matters. Off the UI thread the handler
        /// re-posts itself at Send priority, because updating the icon touches the window.
        /// </summary>
        private void Case_PropertyChanged(object sender,
                                              PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MainInteraction")
            {
                if (System.Windows.Application.Current == null)
                    return;

                if (null != System.Windows.Application.Current.Dispatcher)
                {
                    if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                    {
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                                                        new PropertyChangedEventHandler(
                                                                            Case_PropertyChanged),
                                                                        sender,
                                                                        e);
                        return;
                    }
                }

                UpdateFormattedWindowConfigManagerAndUpdateIcon();
            }
        }


        /// <summary>
        /// Needs the full chain down to the active case's main interaction; otherwise nothing
        /// changes. The title's config manager follows the main interaction. The icon is replaced
        /// only when an extension is registered for that interaction Type.
        /// </summary>
        private void UpdateFormattedWindowConfigManagerAndUpdateIcon()
        {
            if (Model != null &&
                Model.ActiveCaseController != null &&
                Model.ActiveCaseController.CaseView != null
                && Model.ActiveCaseController.CaseView.Model != null
                && Model.ActiveCaseController.CaseView.Model.Case != null &&
                Model.ActiveCaseController.CaseView.Model.Case.MainInteraction != null)
            {
                IInteraction mainInteraction = Model.ActiveCaseController.CaseView.Model.Case.MainInteraction;

                FormattedWindow.ConfigManager = mainInteraction.ContextualConfigManager;

                IInteractionControlExtension mainInteractionExtension = container.Resolve<IInteractionControlExtension>(mainInteraction.Type);

                if (mainInteractionExtension != null)
                    Icon = mainInteractionExtension.GetInteractionMediaIcon(mainInteraction, InteractionMediaIconSource.Ico);
            }
        }
        #endregion

        /// <summary>
        /// When the option to report in-focus time is on, publishes a GotFocusCaseEvent carrying
        /// the case last set by RefreshCaseInformation.
        /// </summary>
        private void MyInteractionsWindow_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (CoreOptions.Default.ReportInFocusInteractionTime)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[InFocus]InteractionWindow GotFocus CaseId: '{0}' ", currentCase.CaseId);
                }
                eventAggregator.GetEvent<GotFocusCaseEvent>().Publish( new FocusCaseEvent { Case = currentCase } );

            }
        }

        #endregion
    }
}
