/*
 * Turns a text box into a search field that reports searches through bubbling routed events and
 * opens or closes an attached contact popup through the Actived property. Text edits reach
 * OnTextChanged, which in Instant mode waits on searchEventDelayTimer before searching. Enter,
 * Escape and clicks on the PART_SearchIconBorder part search or clear according to SearchMode, and
 * in RegularWithButtonHistory mode the RegularStateSearch flag alternates between a search step
 * and a clear step. OnApplyTemplate inserts a container-resolved ContactTCView into the template
 * and hooks focus, key, mouse and owner-window events that switch Actived; Destroy, run when the
 * owner window closes or on request, removes those hooks once. Each write through the Actived
 * property passes its setter's filter, and the contact-count setters may be called from any thread
 * because they hop to the application dispatcher.
 */
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;
using Torravan.Desktop.Modules.TeamCommunicator.TCPopupInteraction;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.WPFCommon.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Represents a custom TextBox control.
    /// </summary>
    public class SearchTextBox : BaseSearchTextBoxTC, INotifyPropertyChanged
    {
        #region DP Declarations
        /// <summary>
        /// Registered without metadata, so the tooltip text for the clear button is null until a
        /// style or binding supplies one.
        /// </summary>
        public static DependencyProperty ToolTipClearButtonProperty =
            DependencyProperty.Register(
            "ToolTipClearButton",
            typeof(string),
            typeof(SearchTextBox));

        /// <summary>
        /// Read only when a ToolTip object is built, in OnApplyTemplate and Popup_MouseLeave, so
        /// changing it later does not update a tooltip that already exists.
        /// </summary>
        public static DependencyProperty ToolTipSearchTextBoxAreaProperty =
            DependencyProperty.Register(
            "ToolTipSearchTextBoxArea",
            typeof(string),
            typeof(SearchTextBox));

        /// <summary>
        /// Backing store for Actived, defaulting to false. In this file only the Actived setter
        /// calls SetValue on it; a binding or style that sets it directly skips that setter's
        /// filtering.
        /// </summary>
        public static DependencyProperty ActivedProperty =
            DependencyProperty.Register
            (
                "Actived",
                typeof(bool),
                typeof(SearchTextBox)
            );

        /// <summary>
        /// Defaults to true. When false, OnApplyTemplate adds no contact view and the Actived
        /// setter stores false whatever value is requested.
        /// </summary>
        public static DependencyProperty PopupLinkedProperty =
            DependencyProperty.Register
            (
                "PopupLinked",
                typeof(bool),
                typeof(SearchTextBox),
                new PropertyMetadata(true)
            );

        /// <summary>
        /// Defaults to true; in RegularWithButtonHistory mode, OnKeyDown clears the text on Escape
        /// only while this is true.
        /// </summary>
        public static DependencyProperty RegularAllowReturnDeleteProperty =
            DependencyProperty.Register
            (
                "RegularAllowReturnDelete",
                typeof(bool),
                typeof(SearchTextBox),
                new PropertyMetadata(true)
            );

        public static DependencyProperty ButtonHistoryProperty =
            DependencyProperty.Register(
                "ButtonHistory",
                typeof(bool),
                typeof(SearchTextBox),
                new PropertyMetadata(false));

        /// <summary>
        /// Default delay is 500 ms. The change callback copies each new value into the debounce
        /// timer's interval.
        /// </summary>
        public static DependencyProperty SearchEventTimeDelayProperty =
            DependencyProperty.Register("SearchEventTimeDelay",
            typeof(Duration), typeof(SearchTextBox),
            new FrameworkPropertyMetadata(new Duration(new TimeSpan(0, 0, 0, 0, 500)),
                new PropertyChangedCallback(OnSearchEventTimeDelayChanged)));

        /// <summary>
        /// Search, Clear, HasFocus and EnterSelected all bubble, so an ancestor can handle them
        /// with AddHandler without holding a reference to this control.
        /// </summary>
        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        /// <summary>
        /// Raised after text is emptied by Escape, Enter or an icon click, depending on SearchMode.
        /// </summary>
        public static readonly RoutedEvent ClearEvent =
            EventManager.RegisterRoutedEvent("Clear", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        /// <summary>
        /// An event which occurs when the focus fall in.
        /// </summary>
        public static readonly RoutedEvent HasFocusEvent = EventManager.RegisterRoutedEvent("HasFocus", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        /// <summary>
        /// Raised by OnKeyDown for every Enter that reaches it, before any mode-specific handling.
        /// </summary>
        public static readonly RoutedEvent EnterSelectedEvent =
            EventManager.RegisterRoutedEvent("EnterSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));
        #endregion

        /// <summary>
        /// One-shot debounce for Instant mode: each text change restarts it, and its tick raises a
        /// single Search. It is created in the constructor, so it ticks on the dispatcher of the
        /// thread that built the control.
        /// </summary>
        private DispatcherTimer searchEventDelayTimer;
        /// <summary>
        /// Screen position of the control's top-left corner after the last layout pass; starts at
        /// (0,0).
        /// </summary>
        private Point OldPosition = new Point(0, 0);
        /// <summary>
        /// Captured in OnApplyTemplate; the parameterless Destroy uses it to know which window to
        /// unhook from.
        /// </summary>
        public Window WindowOwner;
        /// <summary>
        /// Lets Destroy run its teardown only on the first call.
        /// </summary>
        private volatile bool isDestroyed = false;
        /// <summary>
        /// While true, SearchTextBox_TextChanged ignores text changes, so
        /// ClearTextWithoutActivatePopup can empty the box without opening the popup.
        /// </summary>
        private bool LockActived;
        /// <summary>
        /// While true, the unmodified Tab branches of iconBorder_KeyDown and OnKeyDown do not send
        /// focus into the contact view. ExitNextFocus sets it for the length of its loop, and
        /// iconBorder_KeyDown resets it after each key.
        /// </summary>
        private bool TriggerExitFocus = false;
        /// <summary>
        /// Delegate list behind PropertyChanged; the event's add and remove accessors update it
        /// with compare-exchange loops.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Written by SetNBContactInternalFoundMatching, which marshals to the UI thread before
        /// storing the value.
        /// </summary>
        private static DependencyProperty NBContactInternalFoundMatchingProperty =
            DependencyProperty.Register
            (
                "NBContactInternalFoundMatching",
                typeof(int),
                typeof(SearchTextBox)
            );

        /// <summary>
        /// Written by SetNBContactExternalFoundMatching in the same way as the internal count.
        /// </summary>
        private static DependencyProperty NBContactExternalFoundMatchingProperty =
            DependencyProperty.Register
            (
                "NBContactExternalFoundMatching",
                typeof(int),
                typeof(SearchTextBox)
            );

        /// <summary>
        /// The Grouping CLR property reads and writes the grouping field below, not this dependency
        /// property.
        /// </summary>
        private static DependencyProperty GroupingProperty =
            DependencyProperty.Register
            (
                "Grouping",
                typeof(bool),
                typeof(SearchTextBox)
            );

        /// <summary>
        /// Accessed through DataContextNotFound, whose setter also raises PropertyChanged.
        /// </summary>
        private static DependencyProperty DataContextNotFoundProperty =
            DependencyProperty.Register
            (
                "DataContextNotFound",
                typeof(object),
                typeof(SearchTextBox)
            );

        /// <summary>
        /// Accessed through DataContextFound, whose setter raises no PropertyChanged.
        /// </summary>
        private static DependencyProperty DataContextFoundProperty =
            DependencyProperty.Register
            (
                "DataContextFound",
                typeof(object),
                typeof(SearchTextBox)
            );

        /// <summary>
        /// Storage for Grouping; it starts true, and buttonByGroups_Click flips it.
        /// </summary>
        private bool grouping = true;

        static SearchTextBox()
        {
            // Makes theme lookup use the style keyed to SearchTextBox. The PART_ContactView,
            // PART_SearchIconBorder and Popup parts looked up later all come from that template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchTextBox), new FrameworkPropertyMetadata(typeof(SearchTextBox)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTextBox"/> class.
        /// </summary>
        public SearchTextBox()
        {
            // The interval is taken from the property default here; later changes arrive through
            // OnSearchEventTimeDelayChanged.
            searchEventDelayTimer = new DispatcherTimer();
            searchEventDelayTimer.Interval = SearchEventTimeDelay.TimeSpan;
            searchEventDelayTimer.Tick += new EventHandler(OnSeachEventDelayTimerTick);

        }

        /// <summary>
        /// Destructors this instance.
        /// </summary>
        ~SearchTextBox()
        {
        }

        /// <summary>
        /// Objects the on SeachEvent delay timer tick.
        /// </summary>
        /// <param name="o">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnSeachEventDelayTimerTick(object o, EventArgs e)
        {
            // Stopping before raising makes the timer fire once per pause in typing instead of
            // repeating every interval.
            searchEventDelayTimer.Stop();
            RaiseSearchEvent();
        }

        /// <summary>
        /// Called when [SearchEvent event delay changed].
        /// </summary>
        /// <param name="o">The DependencyObject.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSearchEventTimeDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the instance is recovered from the sender; other
            // DependencyObject types are ignored.
            SearchTextBox searchTextBox = o as SearchTextBox;
            if (searchTextBox != null)
            {
                // stop any scheduled event sending
                searchTextBox.searchEventDelayTimer.Interval = ((Duration)e.NewValue).TimeSpan;
                // After the interval changes, nothing is scheduled until the next text change
                // restarts the timer with the new value.
                searchTextBox.searchEventDelayTimer.Stop();
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Controls.TextBoxBase.TextChanged"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Controls.TextChangedEventArgs"></see>.</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // The base call raises TextChanged, so SearchTextBox_TextChanged runs before HasText
            // is updated below and still sees the previous HasText.
            base.OnTextChanged(e);
            // HasText is tested by the key and icon handlers before they search or clear.
            HasText = (Text.Length != 0);

            // Any edit returns RegularWithButtonHistory mode to its search step, so the next Enter
            // or icon click searches the new text instead of clearing it.
            RegularStateSearch = true;

            // Only Instant mode searches while typing; the other modes wait for Enter or an icon
            // click.
            if (SearchMode == SearchMode.Instant)
            {
                // Emptying the box searches at once with no delay. Typing "ab" quickly with the
                // 500 ms default restarts the timer twice, and one Search fires 500 ms after the
                // "b".
                if (string.IsNullOrEmpty(Text))
                {
                    searchEventDelayTimer.Stop();
                    RaiseSearchEvent();
                }
                else
                {
                    searchEventDelayTimer.Stop();
                    searchEventDelayTimer.Start();
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"></see>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The grid that hosts the contact list; GetContactTCView later reads its first child.
            Grid parent = GetTemplateChild("PART_ContactView") as Grid;

            if (parent != null && PopupLinked)
            {
                // Without a container nothing is resolved, and GetContactTCView falls back to an
                // enclosing TCPopupInteractionView.
                if (ContainerAccessPoint.Container != null)
                {
                    ContactTCView contactTCView = ContainerAccessPoint.Container.Resolve<ContactTCView>();
                    if (contactTCView != null)
                    {
                        contactTCView.Name = "MyContactTCView";
                        // NaN width and height mean automatic sizing, so the view takes the size
                        // the grid gives it.
                        contactTCView.Height = double.NaN;
                        contactTCView.Width = double.NaN;

                        if (parent.Children != null)
                        {
                            parent.Children.Add(contactTCView);
                        }
                    }
                }
            }

            //get combox icon
            Border iconBorder = GetTemplateChild("PART_SearchIconBorder") as Border;

            if (iconBorder != null)
            {
                // Mouse down and up on the border act as a click, mouse leave cancels a pending
                // click, and key down handles Tab, Down, Enter and Escape while the border has
                // focus.
                iconBorder.MouseLeftButtonDown += new MouseButtonEventHandler(this.IconBorder_MouseLeftButtonDown);
                iconBorder.MouseLeftButtonUp += new MouseButtonEventHandler(this.IconBorder_MouseLeftButtonUp);
                iconBorder.MouseLeave += new MouseEventHandler(this.IconBorder_MouseLeave);
                iconBorder.KeyDown += new KeyEventHandler(iconBorder_KeyDown);
                
            }
            
            Border border = GetTemplateChild("Border") as Border;

            // Window.GetWindow returns null while the control is not yet inside a window. In that
            // case none of the window hooks or the control's own focus, key and text hooks below
            // are attached, so typing does not set Actived.
            WindowOwner = Window.GetWindow(this);
            if (WindowOwner != null)
            {
                WindowOwner.Activated += new EventHandler(WindowOwner_Activated);
                WindowOwner.Closed += new EventHandler(WindowOwner_Closed);
                WindowOwner.MouseLeftButtonDown += new MouseButtonEventHandler(WindowOwner_MouseLeftButtonDown);

                WindowOwner.Deactivated += new EventHandler(WindowOwner_Deactivated);

                WindowOwner.LocationChanged += new EventHandler(WindowOwner_LocationChanged);


                // The control's own events are hooked only when an owner window exists, which
                // matches Destroy removing them inside its window check.
                PreviewMouseDown += SearchTextBox_PreviewMouseDown;

                TextChanged += new TextChangedEventHandler(SearchTextBox_TextChanged);

                PreviewKeyDown += new KeyEventHandler(SearchTextBox_PreviewKeyDown);

                KeyDown += new KeyEventHandler(SearchTextBox_KeyDown);

                GotFocus += new RoutedEventHandler(SearchTextBox_GotFocus);

                LostFocus += new RoutedEventHandler(SearchTextBox_LostFocus);
                // The window's tunnelling PreviewMouseDown sees every click in the window before
                // its target handles it, so clicks on other controls can close the popup even when
                // those controls mark the click handled.
                WindowOwner.PreviewMouseDown += new MouseButtonEventHandler(WindowOwner_PreviewMouseDown);

                // LayoutUpdated fires after every layout pass; the handler closes the popup when
                // the control has moved on screen.
                WindowOwner.LayoutUpdated += new EventHandler(WindowOwner_LayoutUpdated);
            }
            Popup popup = GetTemplateChild("Popup") as Popup;
            if (popup != null)
            {
                popup.Opened += new EventHandler(Popup_Opened);
                popup.MouseEnter += new MouseEventHandler(Popup_MouseEnter);
                popup.MouseLeave += new MouseEventHandler(Popup_MouseLeave);
            }
            // The tooltip content is copied from ToolTipSearchTextBoxArea now. The popup mouse
            // handlers remove it while the pointer is over the popup and build it again
            // afterwards.
            ToolTip = new ToolTip
            {
                Content = ToolTipSearchTextBoxArea
            };
        }

        private void Popup_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup oPopup = sender as Popup;
            if (oPopup != null)
            {
                try
                {
                    // A new tooltip is built only if Popup_MouseEnter cleared the old one; any
                    // exception raised while building it is swallowed.
                    if (ToolTip == null)
                    {
                        ToolTip = new ToolTip
                        {
                            Content = ToolTipSearchTextBoxArea
                        };
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// While the pointer is over the popup, the control's tooltip is closed and removed so it
        /// does not open over the popup content.
        /// </summary>
        private void Popup_MouseEnter(object sender, MouseEventArgs e)
        {
            Popup oPopup = sender as Popup;
            if (oPopup != null)
            {
                var toolTip = this.ToolTip as ToolTip;
                if (toolTip != null)
                {
                    toolTip.IsOpen = false;
                }
                // desactivation du tool tip
                this.ToolTip = null;
            }
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            // Opening the popup is reported to listeners as the HasFocus routed event.
            RaiseHasFocusEvent();
        }

        private void WindowOwner_LayoutUpdated(object sender, EventArgs e)
        {
            // PointToScreen throws when the visual is not connected to a presentation source, so
            // nothing is measured until the control is on screen.
            System.Windows.PresentationSource source = PresentationSource.FromVisual(this);
            if (source == null)
                return;
            System.Windows.Point p = this.PointToScreen(new Point(0, 0));
            // Any shift counts as movement. If scrolling moves the control from (100,200) to
            // (100,220), the popup closes. The first pass compares against (0,0), so a control
            // away from the screen origin sets Actived to false on its first layout.
            if (OldPosition.X != p.X || OldPosition.Y != p.Y)
            {
                Actived = false;
            }

            // The new position is stored whether or not it changed, so only movement since the
            // previous pass is detected.
            OldPosition.X = p.X;
            OldPosition.Y = p.Y;
        }

        /// <summary>
        /// Decides whether a click anywhere in the owner window closes the popup. The
        /// keyboard-focus values read here do not affect the outcome.
        /// </summary>
        private void WindowOwner_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IInputElement ie = System.Windows.Input.Keyboard.FocusedElement;
            FrameworkElement feCurrent = ie as FrameworkElement;

            SearchTextBox itemSelected = e.Source as SearchTextBox;
            TeamCommunicatorView tcvView = e.Source as TeamCommunicatorView;

            if (e.OriginalSource != null)
            {
                FrameworkElement originFE = e.OriginalSource as FrameworkElement;
                if (originFE != null)
                {
                    // FindParent starts from the parent of the clicked element. A click inside any
                    // SearchTextBox (not only this one) or inside a ContactTCView keeps the popup
                    // open.
                    SearchTextBox sButton = FindParent<SearchTextBox>(originFE);
                    ContactTCView ctcView = FindParent<ContactTCView>(originFE);
                    if (sButton != null || ctcView != null)
                    {
                        // On demande pas de fermer le popup
                        return;
                    }
                }
            }

            // If no ancestor matched, the popup still stays open when the routed Source is a
            // SearchTextBox or a TeamCommunicatorView.
            if (itemSelected == null && tcvView == null)
                Actived = false;

            System.Windows.Media.Visual visual = e.MouseDevice.ActiveSource.RootVisual;

            if (visual != null)
            {
                if (visual.GetType().Name == "PopupRoot")
                {
                    FrameworkElement ee = visual as FrameworkElement;
                    if (ee != null)
                    {
                        if (ee.Parent != null)
                        {
                            Popup popup = ee.Parent as Popup;
                            if (popup != null)
                            {
                                bool isCommPopup = popup.Name.ToString() == "popupTeamCommunicator";
                            }
                        }
                    }
                }
            }
        }


        private void WindowOwner_Closed(object sender, EventArgs e)
        {
            // The closing window arrives as the sender, so teardown unhooks the window that
            // actually raised Closed.
            Destroy(sender as Window);
        }

        /// <summary>
        /// For hosts that tear the control down before its window closes; it unhooks from the
        /// window captured in OnApplyTemplate.
        /// </summary>
        public void Destroy()
        {
            Destroy(WindowOwner);
        }

        private void Destroy(Window windowOwner)
        {

            if (!isDestroyed)
            {
                // The flag is set before any unhooking, so a second call, including one from the
                // Closed handler, returns at once.
                isDestroyed = true;
                //stop search event timer
                if (SearchMode == SearchMode.Instant)
                {
                    // Stops a pending debounced Search so it cannot fire after teardown.
                    searchEventDelayTimer.Stop();
                }

                if (searchEventDelayTimer != null)
                {
                    // Removing with a new delegate works because delegates compare equal when they
                    // have the same target and method.
                    searchEventDelayTimer.Tick -= new EventHandler(OnSeachEventDelayTimerTick);
                }

                // The template parts are looked up again; this only finds them while the template
                // is still applied.
                Border iconBorder = GetTemplateChild("PART_SearchIconBorder") as Border;
                if (iconBorder != null)
                {
                    iconBorder.MouseLeftButtonDown -= new MouseButtonEventHandler(this.IconBorder_MouseLeftButtonDown);
                    iconBorder.MouseLeftButtonUp -= new MouseButtonEventHandler(this.IconBorder_MouseLeftButtonUp);
                    iconBorder.MouseLeave -= new MouseEventHandler(this.IconBorder_MouseLeave);
                    iconBorder.KeyDown -= new KeyEventHandler(iconBorder_KeyDown);
                    
                }

                if (windowOwner != null)
                {
                    windowOwner.Activated -= new EventHandler(WindowOwner_Activated);
                    windowOwner.Closed -= new EventHandler(WindowOwner_Closed);
                    windowOwner.MouseLeftButtonDown -= new MouseButtonEventHandler(WindowOwner_MouseLeftButtonDown);

                    windowOwner.Deactivated -= new EventHandler(WindowOwner_Deactivated);
                    windowOwner.LocationChanged -= new EventHandler(WindowOwner_LocationChanged);

                    // The control's own handlers are removed only when there is a window,
                    // mirroring OnApplyTemplate, which added them only when it found one.
                    PreviewMouseDown -= SearchTextBox_PreviewMouseDown;

                    TextChanged -= new TextChangedEventHandler(SearchTextBox_TextChanged);

                    PreviewKeyDown -= new KeyEventHandler(SearchTextBox_PreviewKeyDown);

                    KeyDown -= new KeyEventHandler(SearchTextBox_KeyDown);

                    GotFocus -= new RoutedEventHandler(SearchTextBox_GotFocus);

                    LostFocus -= new RoutedEventHandler(SearchTextBox_LostFocus);

                    windowOwner.PreviewMouseDown -= new MouseButtonEventHandler(WindowOwner_PreviewMouseDown);
                    windowOwner.LayoutUpdated -= new EventHandler(WindowOwner_LayoutUpdated);

                }

                Popup popup = GetTemplateChild("Popup") as Popup;
                if (popup != null)
                {
                    // Detaches the Opened handler that raised HasFocus.
                    popup.Opened -= new EventHandler(Popup_Opened);
                }

            }
        }

        /// <summary>
        /// Runs when this control loses focus and checks where keyboard focus went. The popup stays
        /// open if focus remains on this control, if no element has focus, or if the new focus lies
        /// inside any SearchTextBox or ContactTCView. Tabbing into the popup's contact list keeps
        /// it open; tabbing to an unrelated button closes it.
        /// </summary>
        private void SearchTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            IInputElement ie = System.Windows.Input.Keyboard.FocusedElement;
            FrameworkElement feCurrent = ie as FrameworkElement;
            var st = feCurrent as SearchTextBox;
            if (st != null && st == this)
                return;

            if (feCurrent == null)
                return;

            SearchTextBox element = FindParent<SearchTextBox>(feCurrent);
            ContactTCView cElement = FindParent<ContactTCView>(feCurrent);

            if (element == null && cElement == null)
            {
                Actived = false;
            }
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, excluding the child itself, or null when none
        /// exists. It takes the visual parent first and falls back to the logical Parent only when
        /// there is no visual parent; recursion depth equals the number of ancestors walked.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {

            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            FrameworkElement vParent = child as FrameworkElement;

            if ((parentObject == null) && (vParent != null))
            {
                parentObject = vParent.Parent;
            }

            if (parentObject == null)
            {
                return null;
            }

            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return FindParent<T>(parentObject);
            }

        }

        void SearchTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Any focus gained asks to open the popup; the Actived setter may still refuse.
            Actived = true;
        }

        /// <summary>
        /// As an instance handler it runs after OnKeyDown and only for keys that OnKeyDown left
        /// unhandled. It does nothing when the template has no icon border.
        /// </summary>
        private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            Border iconBorder = GetTemplateChild("PART_SearchIconBorder") as Border;

            if (iconBorder != null)
            {
                // Don't have focus and press Tab with Shift
                if (e.Key == Key.Tab && !iconBorder.Focusable && e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
                {
                    ContactTCView contactView = this.GetContactTCView();
                    if (contactView != null)
                    {
                        contactView.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                        e.Handled = true;
                    }
                }
                else if (e.Key == Key.Escape)
                {
                    // Escape closes the popup. In Instant mode OnKeyDown has already cleared the
                    // text without marking the key handled, so both effects happen.
                    Actived = false;
                }
            }
        }

        private void SearchTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The tunnelling preview runs before OnKeyDown. Down with the text box focused moves
            // focus into the first non-empty list of the contact view, and it is marked handled
            // even when no view exists, so the text box never sees it.
            if (e.Key == Key.Down && this.IsKeyboardFocused)
            {
                ContactTCView contactView = this.GetContactTCView();
                if (contactView != null)
                {
                    contactView.SetFocusToFirstListViewItemOfNotEmptyListView();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the LocationChanged event of the WindowOwner control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void WindowOwner_LocationChanged(object sender, EventArgs e)
        {
            // Moving the owner window closes the popup, whose position would otherwise stay where
            // the window was.
            Actived = false;
        }

        private void WindowOwner_Deactivated(object sender, EventArgs e)
        {
            // Switching to another window closes the popup; WindowOwner_Activated reopens it if
            // focus is still inside this control on return.
            Actived = false;
        }

        /// <summary>
        /// The Text setter raises TextChanged before returning, so the lock is in place while
        /// SearchTextBox_TextChanged runs and is cleared afterwards. OnTextChanged still runs as
        /// usual, and in Instant mode the emptied text raises Search at once.
        /// </summary>
        public void ClearTextWithoutActivatePopup()
        {
            LockActived = true;
            Text = "";
            LockActived = false;
        }

        /// <summary>
        /// Handles the SearchEvent changed event of the SearchTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes made by ClearTextWithoutActivatePopup must not reopen the popup.
            if (LockActived)
                return;

            // Typing opens the popup, subject to the Actived setter's filter.
            Actived = true;

            // Ne pas afficher le popup si rien a afficher
            if (string.IsNullOrEmpty(Text) && 
                !TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewAll"] &&
                !TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"] &&
                !TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"])
            {
                ClearTextWithoutActivatePopup();
                ClosePopup();
            }


        }

        /// <summary>
        /// Tunnelling, so a click in the box opens the popup before the text box itself handles the
        /// press.
        /// </summary>
        private void SearchTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // if user selects this.
            Actived = true;
        }

        private void WindowOwner_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click that reaches the window without coming from a SearchTextBox or a
            // TeamCommunicatorView closes the popup. Because this handler bubbles, clicks that an
            // inner control marks handled never arrive here; WindowOwner_PreviewMouseDown covers
            // those.
            SearchTextBox itemSelected = e.Source as SearchTextBox;
            TeamCommunicatorView tcvView = e.Source as TeamCommunicatorView;

            if (itemSelected == null && tcvView == null)
                Actived = false;

            if (e.MouseDevice.ActiveSource == null)
                return;

            Visual visual = e.MouseDevice.ActiveSource.RootVisual;

            if (visual != null)
            {
                if (visual.GetType().Name == "PopupRoot")
                {
                    FrameworkElement ee = visual as FrameworkElement;
                    if (ee != null)
                    {
                        if (ee.Parent != null)
                        {
                            Popup popup = ee.Parent as Popup;
                            if (popup != null)
                            {
                                bool isCommPopup = popup.Name.ToString() == "popupTeamCommunicator";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Activated event of the WindowOwner control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void WindowOwner_Activated(object sender, EventArgs e)
        {
            // The popup is restored only when keyboard focus is still inside this control.
            // Returning to the window while the caret is in the box reopens it, subject to the
            // setter's filter.
            Window windowOwner = sender as Window;

            if (windowOwner != null)
            {
                if (IsKeyboardFocusWithin)
                {
                    Actived = windowOwner.IsActive;
                }
            }
        }

        /// <summary>
        /// Exit to next item focus.
        /// </summary>
        public void ExitNextFocus()
        {
            // Keeps the Tab handlers from redirecting focus into the contact view until the loop
            // below has finished.
            TriggerExitFocus = true;

            Border tbIcon = GetTemplateChild("PART_SearchIconBorder") as Border;
            // The walk starts at the icon border when the template has one, otherwise at the
            // focused element; the `as` cast binds before `??`.
            UIElement current = tbIcon ?? Keyboard.FocusedElement as UIElement;
            UIElement first = null;
            // Repeats until keyboard focus is outside this control, focus no longer moves, or
            // navigation comes back to an element already visited.
            while (IsKeyboardFocusWithin && current != null && current.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next)))
            {
                current = Keyboard.FocusedElement as UIElement;
                // The first element reached is remembered, so landing on it again means navigation
                // has gone round a full cycle inside the control.
                if (first == null)
                {
                    first = current;
                }
                else if (current == first)
                {
                    break;
                }
            }
            // Reset so later Tab presses are handled normally.
            TriggerExitFocus = false;
        }

        /// <summary>
        /// Gets the contact TC view.
        /// </summary>
        /// <returns></returns>
        public ContactTCView GetContactTCView()
        {
            // Combox Contact view
            Grid gridContactView = GetTemplateChild("PART_ContactView") as Grid;

            // The first child is the ContactTCView that OnApplyTemplate added. When the grid is
            // empty, for example with PopupLinked false, the view is taken from an enclosing
            // TCPopupInteractionView found by ToolsWindow.FindParent.
            if (gridContactView != null && gridContactView.Children.Count > 0)
            {
                return gridContactView.Children[0] as ContactTCView;
            }
            else
            {
                // pour le popup
                TCPopupInteractionView parent = ToolsWindow.FindParent<TCPopupInteractionView>(this);
                if (parent != null)
                {
                    return parent.MyContactTCView;
                }
            }

            // Callers check for null before moving focus into the view.
            return null;
        }

        /// <summary>
        /// Handles the KeyDown event of the iconBorder control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void iconBorder_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab without modifiers from the icon goes to the first element of the contact view.
            // It is marked handled even when no view is found, so focus then stays on the icon.
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None && !TriggerExitFocus)
            {
                ContactTCView contactView = this.GetContactTCView();
                if (contactView != null)
                {
                    contactView.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                // Down from the icon behaves like Down from the text box and is always marked
                // handled.
                ContactTCView contactView = this.GetContactTCView();
                if (contactView != null)
                {
                    contactView.SetFocusToFirstListViewItemOfNotEmptyListView();
                }
                e.Handled = true;
            }

            // In RegularWithButtonHistory mode, RegularStateSearch true means the next action
            // searches and false means it clears. Any key pressed on the icon in the search step
            // moves to the clear step, and only Enter with text also raises Search. Example: after
            // typing "bob", Enter raises Search; a second Enter empties the text, raises Clear,
            // then raises Search for the empty text.
            if (SearchMode == SearchMode.RegularWithButtonHistory)
            {
                if (RegularStateSearch)
                {
                    RegularStateSearch = false;

                    if (HasText && (e.Key == Key.Enter || e.Key == Key.Enter))
                    {
                        RaiseSearchEvent();
                        e.Handled = true;
                    }
                }
                else if (!RegularStateSearch && HasText && (e.Key == Key.Escape || e.Key == Key.Enter))
                {
                    RegularStateSearch = true;
                    // Emptying Text runs OnTextChanged, which also sets RegularStateSearch back to
                    // true.
                    Text = "";
                    RaiseClearEvent();
                    RaiseSearchEvent();
                    e.Handled = true;
                }
            }
            else
            {
                // In Instant mode, Escape or Enter on the icon empties the box. OnTextChanged then
                // raises Search for the empty text immediately, so Search is raised before Clear.
                if (e.Key == Key.Escape || e.Key == Key.Enter)
                {
                    if (SearchMode == SearchMode.Instant)
                    {
                        Text = "";
                        RaiseClearEvent();
                    }
                }

                // In ManualWithButton mode, Enter on the icon is the explicit search trigger.
                if (e.Key == Key.Enter || e.Key == Key.Enter)
                {
                    if (SearchMode == SearchMode.ManualWithButton)
                    {
                        RaiseSearchEvent();
                        e.Handled = true;
                    }
                }
            }

            // Ends any exit-focus suppression once a key on the icon has been processed.
            TriggerExitFocus = false;
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the PART_SearchIconBorder control.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void IconBorder_MouseLeftButtonDown(object obj, MouseButtonEventArgs e)
        {
            // Marks a press that started on the icon. The release handler acts only when this is
            // set, and MouseLeave clears it, so pressing, dragging off and releasing does nothing.
            this.IsMouseLeftButtonDown = true;
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the PART_SearchIconBorder control.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void IconBorder_MouseLeftButtonUp(object obj, MouseButtonEventArgs e)
        {
            // A click runs the same two-step cycle as keys in RegularWithButtonHistory mode:
            // search when in the search step (the step changes even with no text), clear and
            // search again otherwise.
            if (SearchMode == SearchMode.RegularWithButtonHistory)
            {
                if (!this.IsMouseLeftButtonDown)
                {
                    return;
                }

                if (this.IsMouseLeftButtonDown && RegularStateSearch)
                {
                    RegularStateSearch = false;
                    if (HasText)
                    {
                        RaiseSearchEvent();
                    }
                }
                else if (this.IsMouseLeftButtonDown && !RegularStateSearch)
                {
                    // Emptying Text makes OnTextChanged raise nothing in this mode but reset
                    // RegularStateSearch to true, so the next click searches.
                    Text = "";
                    RaiseClearEvent();
                    RaiseSearchEvent();
                }
            }
            else
            {
                if (!this.IsMouseLeftButtonDown)
                {
                    return;
                }

                // In Instant mode a click with text empties the box. OnTextChanged raises Search
                // for the empty text, and then Clear is raised.
                if (HasText && SearchMode == SearchMode.Instant)
                {
                    Text = "";
                    RaiseClearEvent();
                }

                // In ManualWithButton mode a click with text raises Search. The two checks use
                // different modes, so at most one of them runs per click.
                if (HasText && SearchMode == SearchMode.ManualWithButton)
                {
                    RaiseSearchEvent();
                }

                // Resets the press flag so a later release without a new press is ignored.
                this.IsMouseLeftButtonDown = false;
            }
        }

        /// <summary>
        /// Handles the MouseLeave event of the PART_SearchIconBorder control.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseKeyboardEventArgs"/> instance containing the event data.</param>
        private void IconBorder_MouseLeave(object obj, MouseEventArgs e)
        {
            this.IsMouseLeftButtonDown = false;
        }

        public void CompletText(String TextChar)
        {
            // Inserts at the start of the current selection without replacing selected text. With
            // "ab" and the caret at 1, inserting "x" gives "axb". The change then goes through
            // OnTextChanged like typing.
            int index = SelectionStart;

            Text = Text.Insert(index, TextChar);
        }

        /// <summary>
        /// Externals the key down.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        public void ExternalKeyDown(KeyEventArgs e)
        {
            // Re-raises the given key arguments from this control, so its routed event's handlers
            // here, including OnKeyDown for KeyDown, run as if the key had been pressed in this
            // control.
            RaiseEvent(e);
        }

        /// <summary>
        /// "SearchTextBox" matches when any SearchTextBox has keyboard focus, not only this one.
        /// "PART_SearchIconBorder" matches a focused Border with that exact name. Any other name
        /// returns false.
        /// </summary>
        protected bool IsActualFocus(String controlName)
        {
            IInputElement ie = System.Windows.Input.Keyboard.FocusedElement;
            // The logger is resolved from the container on every call, so the container must
            // already be set; each call logs the focused element at debug level when there is one.
            Platform.Commons.Logging.ILogger logger = ContainerAccessPoint.Container.Resolve<Platform.Commons.Logging.ILogger>();

            if (ie != null)
            {
                logger.Debug("SearchTextBox --> uiElement is \"" + ie.ToString() + "\"");
            }

            if (ie is SearchTextBox && controlName == "SearchTextBox")
            {
                return true;
            }

            if (ie is Border && controlName == "PART_SearchIconBorder")
            {
                Border oBorder = ie as Border;
                if (oBorder.Name == "PART_SearchIconBorder")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When implemented in a derived class, responds to the KeyDown event. (Inherited from <see cref="T:System.Windows.UIElement"/>.)
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // As the class handler, this runs before instance KeyDown handlers, and keys it marks
            // handled do not reach SearchTextBox_KeyDown. The branches below are tried in order,
            // and the first that applies returns.
            IInputElement ie = System.Windows.Input.Keyboard.FocusedElement;
            Border tbIcon = GetTemplateChild("PART_SearchIconBorder") as Border;
            ContactTCView contactView = GetContactTCView();
            // Enter is consumed here before any other branch: EnterSelected is raised and the key
            // is marked handled.
            if (e.Key == Key.Enter || e.Key == Key.Enter)
            {
                RaiseEnterSelectedEvent();
                e.Handled = true;
                return;
            }
            ////Press to Tab from Regular Mode
            if (e.Key == Key.Tab && IsActualFocus("SearchTextBox"))
            {
                // Tab from the text box follows the normal tab order when no contact view exists
                // or the view is hidden.
                if (contactView == null || (contactView != null && !contactView.IsVisible))
                {
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    e.Handled = true;
                    return;
                }
            }

            //Move from Regular to Combox
            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.Shift && IsActualFocus("SearchTextBox"))
            {
                ContactTCView parent = this.GetContactTCView();
                if (parent != null && !parent.IsKeyboardFocusWithin)
                {
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None && !TriggerExitFocus)
            {
                //Move from Regular or Combox to another control
                if (IsActualFocus("PART_SearchIconBorder") || (!tbIcon.Focusable && IsActualFocus("SearchTextBox")))
                {
                    ContactTCView parent = this.GetContactTCView();
                    if (parent != null && !parent.IsKeyboardFocusWithin)
                    {
                        parent.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                        e.Handled = true;
                        return;
                    }
                }
            }

            if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.None && !TriggerExitFocus)
            {
                //From SearchTextBox to ComboBox
                if (tbIcon.Focusable && IsActualFocus("SearchTextBox"))
                {
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    e.Handled = true;
                    return;
                }
            }

            // Shift+Tab that no branch above took, and the left Shift key itself, go straight to
            // the base TextBox handling.
            if ((e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.Shift) || e.Key == Key.LeftShift)
            {
                base.OnKeyDown(e);
                return;
            }

            // RegularWithButtonHistory mode: with text in the search step, the key raises Search
            // and moves to the clear step.
            if (SearchMode == SearchMode.RegularWithButtonHistory)
            {
                //Assign
                if (e.Key == Key.Enter || e.Key == Key.Enter)
                {
                    if (RegularStateSearch && HasText)
                    {
                        RegularStateSearch = false;
                        RaiseSearchEvent();
                        e.Handled = true;
                        return;
                    }
                }
                // Clear
                if ((e.Key == Key.Escape || e.Key == Key.Enter) && (!RegularStateSearch && HasText && RegularAllowReturnDelete))
                {
                    Text = "";
                    RaiseClearEvent();
                    RaiseSearchEvent();
                    e.Handled = true;

                    return;
                }
            }
            else 
            {
                // Instant mode Escape empties the box without marking the key handled.
                // OnTextChanged raises Search for the empty text, then Clear follows, and
                // SearchTextBox_KeyDown also receives the key and closes the popup.
                if (e.Key == Key.Escape && SearchMode == SearchMode.Instant)
                {
                    Text = "";
                    RaiseClearEvent();
                    return;
                }
                if (e.Key == Key.Enter || e.Key == Key.Enter)
                {
                    if (SearchMode == SearchMode.ManualWithButton)
                    {
                        RaiseSearchEvent();
                        return;
                    }
                }

                // When the key arrives while focus is elsewhere, for example through
                // ExternalKeyDown, the text box takes keyboard focus before the base TextBox
                // handles the key.
                bool bIsActualFocus = IsActualFocus("SearchTextBox");
                if (!bIsActualFocus)
                {
                    Keyboard.Focus(this);
                    Focus();
                }

                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Raise search event.
        /// </summary>
        private void RaiseSearchEvent()
        {
            // Each raise helper builds fresh arguments for its routed event and raises it from
            // this control, so it bubbles to ancestors.
            var args = new RoutedEventArgs(SearchEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Raise clear event.
        /// </summary>
        private void RaiseClearEvent()
        {
            var args = new RoutedEventArgs(ClearEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Raise the HasFocus event.
        /// </summary>
        private void RaiseHasFocusEvent()
        {
            var args = new RoutedEventArgs(HasFocusEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Raises the enter selected event.
        /// </summary>
        private void RaiseEnterSelectedEvent()
        {
            var args = new RoutedEventArgs(EnterSelectedEvent);
            RaiseEvent(args);
        }

        #region normal properties
        /// <summary>
        /// Gets or sets the tool tip clear button.
        /// </summary>
        /// <value>The tool tip clear button.</value>
        public string ToolTipClearButton
        {
            get { return (string)GetValue(ToolTipClearButtonProperty); }
            set { SetValue(ToolTipClearButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tool tip search text box area.
        /// </summary>
        /// <value>The tool tip search text box area.</value>
        public string ToolTipSearchTextBoxArea
        {
            get { return (string)GetValue(ToolTipSearchTextBoxAreaProperty); }
            set { SetValue(ToolTipSearchTextBoxAreaProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [popup actived].
        /// </summary>
        /// <value><c>true</c> if [popup actived]; otherwise, <c>false</c>.</value>
        public override bool Actived
        {
            // Returns the stored value; the filtering happens only in the setter.
            get { return (bool)GetValue(ActivedProperty); }
            set
            {
                // Si rien a afficher dans le popup, ne pas l'activer
                if (string.IsNullOrEmpty(Text) &&
                    !TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewAll"] &&
                    !TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"] &&
                    !TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"])
                {
                    ClearTextWithoutActivatePopup();
                    SetValue(ActivedProperty, false);
                    this.UpdateLayout();
                }
                else 
                    if (PopupLinked)
                    {
                        SetValue(ActivedProperty, value);
                    }
                    else
                    {
                        SetValue(ActivedProperty, false);
                    }
                // Every path reaches this notification, so PropertyChanged for Actived is raised
                // even when the stored value did not change.
                OnPropertyChanged("Actived");
            }
        }

        public bool PopupLinked
        {
            get
            {
                return (bool)GetValue(PopupLinkedProperty);
            }
            set
            {
                SetValue(PopupLinkedProperty, value);
                // Notifies under the name Actived, not PopupLinked. The stored Actived value is
                // not recomputed until its setter runs again.
                OnPropertyChanged("Actived");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [clean if return].
        /// </summary>
        /// <value><c>true</c> if [clean if return]; otherwise, <c>false</c>.</value>
        public bool RegularAllowReturnDelete
        {
            get { return (bool)GetValue(RegularAllowReturnDeleteProperty); }
            set { SetValue(RegularAllowReturnDeleteProperty, value); }
        }

        public bool ButtonHistory
        {
            get { return (bool)GetValue(ButtonHistoryProperty); }
            set { SetValue(ButtonHistoryProperty, value); }
        }

        /// <summary>
        /// Gets or sets the search event time delay.
        /// </summary>
        /// <value>The search event time delay.</value>
        public Duration SearchEventTimeDelay
        {
            get { return (Duration)GetValue(SearchEventTimeDelayProperty); }
            // Setting this runs OnSearchEventTimeDelayChanged, which updates the timer interval
            // and cancels any pending search.
            set { SetValue(SearchEventTimeDelayProperty, value); }
        }
        #endregion

        #region Events

        /// <summary>
        /// An event which occurs when the search button is pressed.
        /// </summary>
        public event RoutedEventHandler Search
        {
            // These accessors wrap AddHandler and RemoveHandler, so handlers attached here and
            // handlers attached to the routed event by ancestors all run in bubble order.
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        /// <summary>
        /// An event which occurs when clear button is pressed.
        /// </summary>
        public event RoutedEventHandler Clear
        {
            add { AddHandler(ClearEvent, value); }
            remove { RemoveHandler(ClearEvent, value); }
        }

        /// <summary>
        /// An event which occurs when the control gets focus.
        /// </summary>
        public event RoutedEventHandler HasFocus
        {
            add { AddHandler(HasFocusEvent, value); }
            remove { RemoveHandler(HasFocusEvent, value); }
        }

        /// <summary>
        /// Raised from OnKeyDown on Enter, whatever the SearchMode.
        /// </summary>
        public event RoutedEventHandler EnterSelected
        {
            add { AddHandler(EnterSelectedEvent, value); }
            remove { RemoveHandler(EnterSelectedEvent, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: the combined delegate is installed only if the field still holds the
            // snapshot it was built from; if another thread changed it in between, the loop
            // retries with the newer value.
            add
            {
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            // Same compare-exchange loop for removal, so concurrent add and remove calls do not
            // lose each other's changes.
            remove
            {
                PropertyChangedEventHandler handler = this.propertyChanged;
                PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with this control as sender and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region Externe Methods

        public void ClosePopup()
        {
            // Goes through the Actived setter so its filter applies, then runs layout immediately
            // so the popup state takes effect before the call returns.
            Actived = false;
            this.UpdateLayout();
        }

        public void OpenPopup()
        {
            // Opening can still be refused by the setter, for example when PopupLinked is false.
            Actived = true;
            this.UpdateLayout();
        }

        #endregion

        #region External functions
        public void SetNBContactInternalFoundMatching(int value)
        {
            // When called off the application's UI thread, the call re-posts itself at Send
            // priority and returns at once. The value is stored later on the UI thread, so a
            // caller reading the count right after calling may still see the old value.
            if (global::System.Windows.Application.Current.Dispatcher != null)
            {
                if (!global::System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    global::System.Windows.Application.Current.Dispatcher.BeginInvoke
                    (
                        System.Windows.Threading.DispatcherPriority.Send,
                        new NBContactInternalFoundMatchingDelegate(SetNBContactInternalFoundMatching),
                        new object[]
                    {
                        value
                    }
                    );
                    return;
                }
            }

            // Stores the count, then notifies INotifyPropertyChanged listeners.
            SetValue(NBContactInternalFoundMatchingProperty, value);
            OnPropertyChanged("NBContactInternalFoundMatching");
        }

        public int NBContactInternalFoundMatching
        {
            get { return (int)GetValue(NBContactInternalFoundMatchingProperty); }
            set
            {
                // The setter routes through the marshalling method, so assigning the property from
                // a worker thread is handled the same way.
                SetNBContactInternalFoundMatching(value);
            }
        }

        public void SetNBContactExternalFoundMatching(int value)
        {
            // Same thread hop as the internal count: an off-thread call posts itself to the
            // application dispatcher and returns.
            if (global::System.Windows.Application.Current.Dispatcher != null)
            {
                if (!global::System.Windows.Application.Current.Dispatcher.CheckAccess())
                {
                    global::System.Windows.Application.Current.Dispatcher.BeginInvoke
                    (
                        System.Windows.Threading.DispatcherPriority.Send,
                        new NBContactExternalFoundMatchingDelegate(SetNBContactExternalFoundMatching),
                        new object[]
                    {
                        value
                    }
                    );
                    return;
                }
            }

            SetValue(NBContactExternalFoundMatchingProperty, value);
            OnPropertyChanged("NBContactExternalFoundMatching");
        }

        public int NBContactExternalFoundMatching
        {
            get { return (int)GetValue(NBContactExternalFoundMatchingProperty); }
            set
            {
                // Delegates to the marshalling method like the internal count.
                SetNBContactExternalFoundMatching(value);
            }
        }

        public bool Grouping
        {
            get { return grouping; }
            set
            {
                // Stores the field and raises PropertyChanged, which is how listeners learn of a
                // change because no dependency property backs this value.
                grouping = value;

                OnPropertyChanged("Grouping");
            }
        }

        public object DataContextNotFound
        {
            get { return GetValue(DataContextNotFoundProperty); }
            set
            {
                // Stores the value and also raises PropertyChanged under its own name.
                SetValue(DataContextNotFoundProperty, value);
                OnPropertyChanged("DataContextNotFound");
            }
        }

        public object DataContextFound
        {
            get { return GetValue(DataContextFoundProperty); }
            set
            {
                // Raises no PropertyChanged; bindings to the dependency property still see the
                // change through the property system.
                SetValue(DataContextFoundProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Signatures match the count setters so Dispatcher.BeginInvoke can call them back with the
        /// boxed int argument.
        /// </summary>
        private delegate void NBContactInternalFoundMatchingDelegate(int value);

        private delegate void NBContactExternalFoundMatchingDelegate(int value);

        private void buttonByGroups_Click(object sender, RoutedEventArgs e)
        {
            // Flips grouping through the property so PropertyChanged is raised.
            Grouping = !Grouping;
        }
    }
}
