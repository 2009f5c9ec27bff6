/*
 * Renders an instant-message conversation as paragraphs in a WPF rich text box and runs the
 * compose box beneath it. The constructor stores the view model as DataContext. Create then reads
 * the Context dictionary, writes an opening system paragraph, and hooks message, editor, setting
 * and event-aggregator notifications; Destroy later removes the same hooks. Each added message
 * becomes a colored paragraph and starts a flash through the interactions window, the interaction
 * container manager or the enclosing bundle expander, and window activation stops it. Text typed
 * in the editor is mirrored into the interaction's ViewData, and a hidden view of the same
 * interaction copies it back into its own editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using System.Windows.Documents;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Enterprise.Interaction;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message;
using IIMMessage = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IIMMessage;
using IMMessageType = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMMessageType;
using IMPartyType = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMPartyType;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.WPFCommon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Voice;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using System.Windows.Threading;

using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container.Flash;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView
{
	/// <summary>
	/// Interaction logic for IMCallView.xaml
	/// </summary>
	public partial class IMCallView : System.Windows.Controls.UserControl, IIMCallView
	{
        /// <summary>
        /// Base height of the send-area row before scaling through ConvertSizes. Create,
        /// IMCallView_IsVisibleChanged and Grid_IsVisibleChanged all apply it as Row3's minimum.
        /// </summary>
        const double DefaultMinHeight = 56;
        /// <summary>
        /// ViewData key under which the editor text is stored by TextBoxMessage_TextChanged and
        /// read back by InteractionViewData_CollectionChanged.
        /// </summary>
        const string ViewDataKey_MessageText = "IMCallView_MessageText";
        const string ViewDataKey_MessageTextCaretIndex = "IMCallView_MessageTextCaretIndex";

        /// <summary>
        /// Passes the size through converter r and casts the result to double. The first assignment
        /// is overwritten at once, so the returned value is always the converter's output.
        /// </summary>
        double ConvertSizes(double originalSize)
        {
            double value = originalSize;
            value = (double)r.Convert(originalSize, null, null, null);
            return value;
        }

        /// <summary>
        /// Unity container used to resolve services on demand, such as the event aggregator,
        /// jukebox, command manager, flash helper and interaction container manager.
        /// </summary>
        readonly IUnityContainer container;

        IThemeManager theManager;
        readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Token returned by the GenericViewEvent subscription in Create; Destroy hands it back to
        /// Unsubscribe.
        /// </summary>
        SubscriptionToken subscriptionTokenActionEventHandler;

        /// <summary>
        /// Set in callView_Loaded from the ancestor window when that window implements
        /// IInteractionsWindow; StartFlash and StopFlash flash that window only when this is
        /// non-null.
        /// </summary>
        IInteractionsWindow interactionsWindow;
        Window theWindow;

        IBundleView bundleView;
        /// <summary>
        /// Expander that encloses the bundle view, found on Loaded. It decides whether StartFlash
        /// asks the bundle header to blink, and its Expanded event stops the blinking.
        /// </summary>
        Expander myExpander;

        /// <summary>
        /// Created in Create with no due time, so it does not fire until Grid_IsVisibleChanged arms
        /// it for a single delayed focus.
        /// </summary>
        System.Threading.Timer focusTimer;

        IGlobalSetting globalSetting = null;

        /// <summary>
        /// Container kind read from the Context parameters. It keeps its default value when the key
        /// is missing or the cast fails.
        /// </summary>
        InteractionContainerType interactionContainer;
        /// <summary>
        /// Set when StartFlash asks a window or the flash helper to flash, and cleared by
        /// StopFlash, so a stop request is sent only after a start.
        /// </summary>
        bool askFlash = false;

        /// <summary>
        /// IMCallView Constructor
        /// </summary>
        public IMCallView(IIMCallViewModel viewModel,
            IUnityContainer container,
            IEventAggregator eventAggregator,
            IThemeManager theManager)
        {
            // Model is backed by DataContext, so it is assigned before InitializeComponent and the
            // XAML bindings resolve against the view model from the start.
            this.Model = viewModel;
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.theManager = theManager;
            this.InitializeComponent();
            // NaN width and height let the control size to its content and container instead of a
            // fixed size.
            this.Width = Double.NaN;
			this.Height = Double.NaN;

            globalSetting = container.Resolve<IGlobalSetting>();
            // The editor font size comes from the global setting scaled through ConvertSizes.
            // globalSetting_PropertyChanged repeats this whenever the setting changes.
            this.RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this converter already exists
        /// when the constructor calls ConvertSizes.
        /// </summary>
        RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();
        private void globalSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the editor font size setting is of interest; changes to other settings are
            // ignored.
            if (e.PropertyName == "EditorFontSize")
            {
                this.RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
            }
        }
        
        #region IView Members

        public object Context { get; set; }

        public void Create()
        {
            // Context is expected to be a string-keyed dictionary; any other type leaves
            // parameters null and skips all parameter handling below.
            IDictionary<string, object> parameters = this.Context as IDictionary<string, object>;
            this.Model.IMCallViewType = IMCallViewType.InteractionView;
            // Detached again in Destroy, since the global setting object can hold this handler
            // beyond the view's lifetime.
            globalSetting.PropertyChanged += new PropertyChangedEventHandler(globalSetting_PropertyChanged);
            if (parameters != null)
            {
                // The "as" cast leaves Interaction null when the entry holds another type, and the
                // later Interaction checks then skip all interaction-specific work.
                Model.Interaction = parameters.TryGetValue<string, object>("Interaction") as IInteractionIM;

                if (parameters.ContainsKey("InteractionContainerType"))
                {
                    // A value of the wrong type makes the cast throw; the empty catch keeps
                    // interactionContainer at its default instead of failing Create.
                    try
                    {
                        interactionContainer = (InteractionContainerType)parameters["InteractionContainerType"];
                    }
                    catch { }
                }

                // Watches the interaction's ViewData so a hidden instance of this view can copy
                // editor text written by another view.
                if (Model.Interaction != null)
                {
                    (Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged);
                }

                // Take care that only the UI Thread executes this method
                subscriptionTokenActionEventHandler = eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
                
                // Optional bundle view; callView_Loaded climbs from it to find the enclosing
                // Expander.
                this.bundleView = parameters.TryGetValue<string, object>("BundleView") as IBundleView;
            }
            // The Messages handler is attached after Load, so only Add notifications raised after
            // this call become paragraphs.
            this.Model.Load();
            this.Model.Messages.CollectionChanged += new NotifyCollectionChangedEventHandler(Messages_CollectionChanged);

           
            Brush systemMessageBrush = VoiceOptions.Default.IMSystemTextColor;

            // PreviewKeyDown is hooked, not KeyUp, so Enter can be intercepted before the editor
            // inserts a line break.
            this.TextBoxMessage.EditorBox.PreviewKeyDown += new KeyEventHandler(TextBoxMessage_KeyUp);
            this.TextBoxMessage.EditorBox.TextChanged += new TextChangedEventHandler(TextBoxMessage_TextChanged);
            this.TextBoxMessage.EditorBox.IsEnabledChanged += new DependencyPropertyChangedEventHandler(EditorBox_IsEnabledChanged);
            this.TextBoxMessage.EditorBox.GotFocus += new RoutedEventHandler(TextBoxMessage_GotFocus);
            this.TextBoxMessage.EditorBox.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(TextBoxMessage_GotKeyboardFocus);

            // When this option is on, SendMessage asks for confirmation before sending text that
            // contains misspelled words.
            if (WindowsOptions.Default.SpellCheckerIMPromptOnSend) {
                this.TextBoxMessage.IsMisspellWordsPrompted = true;
            }

            // High-contrast themes replace the configured system text color with white; the same
            // override is applied to every colored run in this view.
            if (theManager.CurrentTheme.IsHighContrast)
            {
                systemMessageBrush = Brushes.White;
            }

            if (Model.Interaction != null)
            {
                // An interaction with no current enterprise interaction gets a translated welcome
                // invitation as its first paragraph.
                if (Model.Interaction.EntrepriseInteractionCurrent == null)
                {
                    Paragraph p = new Paragraph();
                    p.LineHeight = 2;
                    Run r = new Run(LanguageDictionary.Current.Translate<string>("Windows.IMView.WelcomeInvitation", "Text"));
                    r.Foreground = systemMessageBrush;
                    p.Inlines.Add(r);
                    Root.Blocks.Add(p);
                }

                // Consultations show a shared-information notice instead of the normal initiation
                // line.
                if (Model.Interaction.IsMarkedConsultation)
                {
                        Torravan.Platform.Commons.Collections.KeyValueCollection udata = Model.Interaction.GetAllAttachedData() as Torravan.Platform.Commons.Collections.KeyValueCollection;
                        if (udata != null)
                        {
                            string displayContact = "";
                            // The contact name nested under SharedInformation wins. The top-level
                            // DisplayContact is read only when SharedInformation is absent, so a
                            // SharedInformation entry without DisplayContact leaves the name
                            // empty.
                            if (udata.ContainsKey("SharedInformation"))
                            {
                                Torravan.Platform.Commons.Collections.KeyValueCollection kv = udata["SharedInformation"] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                                if (kv.ContainsKey("DisplayContact"))
                                {
                                    displayContact = kv["DisplayContact"] as string;
                                }
                            }
                            else if (udata.ContainsKey("DisplayContact"))
                            {
                                displayContact = udata.GetAsString("DisplayContact");
                            }


                            Paragraph p = new Paragraph();
                            p.LineHeight = 2;
                            Hyperlink d = new Hyperlink();
                            if (theManager.CurrentTheme.IsHighContrast)
                            {
                                d.Foreground = Brushes.White;
                            }

                            d.NavigateUri = new Uri("http://www.dotnetside.org");
                            // Clicking the hyperlink publishes a ContainerView event that shows
                            // and activates the right-hand interaction panel.
                            d.Click += new RoutedEventHandler(link_Click);
                            Run r;
                            // With no contact name the generic ShareInformation text is used;
                            // otherwise the name is formatted into ShareInformationCustomer.
                            if (String.IsNullOrEmpty(displayContact))
                            {
                                    r = new Run(LanguageDictionary.Current.Translate<string>("Windows.IMView.ShareInformation", "Text"));
                            }
                            else
                            {
                                    r = new Run(LanguageDictionary.Current.TranslateFormat("Windows.IMView.ShareInformationCustomer", "Text", displayContact));
                            }
                            r.Foreground = systemMessageBrush;
                            p.Inlines.Add(r);
                            Root.Blocks.Add(p);
                        }
                }
                else if (Model.Interaction.HasBeenPresentedIn && Model.Interaction.EntrepriseInteractionCurrent != null && Model.Interaction.EntrepriseInteractionCurrent.Customer != null)
                {
                    string prefixDate = "[{0}]";
                    string prefixName = " {0}";
                    // With timestamps off, the date run is dropped and the name format loses its
                    // leading space. For example, "[10:15:30] <initiate text>" becomes "<initiate
                    // text>".
                    if (!VoiceOptions.Default.IMTimeStamp)
                    {
                        prefixDate = "";
                        prefixName = "{0}";
                    }

                    Paragraph p = new Paragraph();
                    p.LineHeight = 2;
                    if (!String.IsNullOrEmpty(prefixDate))
                    {
                        string textDate = String.Format(prefixDate, DateTime.Now.ToLongTimeString());
                        Run rDate = new Run(textDate);
                        rDate.Foreground = systemMessageBrush;
                        rDate.FontWeight = FontWeights.Bold;
                        p.Inlines.Add(rDate);
                    }

                    string textRequestor = String.Format(prefixName, LanguageDictionary.Current.TranslateFormat("Windows.IMView.Initiate", "Text", ((IFormattedInteractionIM)this.Model.Interaction.FormattedObject).MainParty));
                    Run rRequestor = new Run(textRequestor);
                    rRequestor.Foreground = systemMessageBrush;
                    p.Inlines.Add(rRequestor);
                    Root.Blocks.Add(p);
                }
            }

            // A collapsed send area needs no minimum height; otherwise the row keeps the scaled
            // default.
            if (GlobalSendAreaGrid.Visibility == Visibility.Collapsed)
            {
                Row3.MinHeight = 0;
            }
            else
            {
                Row3.MinHeight = ConvertSizes(DefaultMinHeight);
            }


            // The single-argument constructor creates the timer disarmed, with infinite due time
            // and period.
            focusTimer = new System.Threading.Timer(FocusTimerCallback);

        }
        /// <summary>
        /// Publishes the same ContainerView event as link_Click, for a mouse press instead of a
        /// click.
        /// </summary>
        private void link_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GenericEvent myEvent = new GenericEvent
            {
                SourceId = null,
                Target = "ContainerView",
                Context = this.Model.Interaction.InteractionId,
                TargetId = null,
                Action = new GenericAction[] { 
                             new GenericAction { Action = "ShowHidePanelRight", Parameters = new object [2]{Visibility.Visible, "InteractionContainerView"}},
                             new GenericAction { Action = "ActivedThisPanel", Parameters = new object [1]{"InteractionContainerView"}}
                         }
            };
            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(myEvent);
        }

        private void link_Click(object sender, RoutedEventArgs e)
        {
            GenericEvent myEvent = new GenericEvent
            {
                SourceId = null,
                Target = "ContainerView",
                Context = this.Model.Interaction.InteractionId,
                TargetId = null,
                Action = new GenericAction[] { 
                             new GenericAction { Action = "ShowHidePanelRight", Parameters = new object [2]{Visibility.Visible, "InteractionContainerView"}},
                             new GenericAction { Action = "ActivedThisPanel", Parameters = new object [1]{"InteractionContainerView"}}
                         }
            };
            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(myEvent);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Destroy()
        {
            // Detaches every handler attached in Create and callView_Loaded. Removal with a new
            // delegate instance works because delegates compare equal by target and method.
            if (Model.Interaction != null)
            {
                (Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged);
            }

            if (myExpander != null)
            {
                myExpander.Expanded -= new RoutedEventHandler(myExpander_Expanded);
            }
            
            globalSetting.PropertyChanged -= new PropertyChangedEventHandler(globalSetting_PropertyChanged);

            
            this.TextBoxMessage.EditorBox.PreviewKeyDown -= new KeyEventHandler(TextBoxMessage_KeyUp);
            this.TextBoxMessage.EditorBox.TextChanged -= new TextChangedEventHandler(TextBoxMessage_TextChanged);
            this.TextBoxMessage.EditorBox.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(EditorBox_IsEnabledChanged);
            this.TextBoxMessage.EditorBox.GotFocus -= new RoutedEventHandler(TextBoxMessage_GotFocus);
            this.TextBoxMessage.EditorBox.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(TextBoxMessage_GotKeyboardFocus);

            // The editor is disposed only after its handlers are detached, so no handler runs
            // against the disposed editor.
            this.TextBoxMessage.Dispose();
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);

            // Stops any pending flash before the model is unloaded, while Model.Interaction is
            // still available for its CaseId.
            StopFlash();

            this.Model.Unload();

            if (focusTimer != null)
            {
                // Disarms the timer before disposing it and nulls the field so
                // Grid_IsVisibleChanged no longer re-arms it.
                focusTimer.Change(-1, -1);
                focusTimer.Dispose();
                focusTimer = null;
            }
        }

        #endregion

        #region IIMInteractionView Members

        public IIMCallViewModel Model
        {
            get
            {
                // Returns null when DataContext has been replaced by an object that is not an
                // IIMCallViewModel.
                return this.DataContext as IIMCallViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        #endregion

        private void DeleteFromConference_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are rendered; removals, replacements and resets leave the existing
            // paragraphs untouched.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action))
            {
                foreach (var item in e.NewItems)
                {
                    var box = item as IIMMessage;
                    // {0} is the nickname and {1} the time, for example "[10:15:30] Nick: ". With
                    // timestamps off this becomes "Nick: " and the system prefix becomes empty.
                    string imTimeStampPattern = "[{1}] {0}: ";
                    string imTimeStampIntervention = "[{0}] ";

                    if (!VoiceOptions.Default.IMTimeStamp)
                    {
                        imTimeStampPattern = "{0}: ";
                        imTimeStampIntervention = "";
                    }
                    switch (box.Type)
                    {
                        case IMMessageType.Message:
                            Brush colorPrompt = VoiceOptions.Default.IMAgentPromptColor;
                            Brush colorText = VoiceOptions.Default.IMAgentTextColor;
                            if (theManager.CurrentTheme.IsHighContrast)
                            {
                                colorPrompt = Brushes.White;
                            }
                            if (theManager.CurrentTheme.IsHighContrast)
                            {
                                colorText = Brushes.White;
                            }
                            // Messages from any party other than the agent use the other-agent
                            // colors and play the new-message bell; the agent's own messages are
                            // silent.
                            if (!IMPartyType.Agent.Equals(box.Party.PartyType))
                            {
                                //The message is not from current agent
                                colorPrompt = VoiceOptions.Default.IMOtherAgentPromptColor;
                                colorText = VoiceOptions.Default.IMOtherAgentTextColor;
                                if (theManager.CurrentTheme.IsHighContrast)
                                {
                                    colorPrompt = Brushes.White;
                                }
                                if (theManager.CurrentTheme.IsHighContrast)
                                {
                                    colorText = Brushes.White;
                                }
                                this.container.Resolve<IJukebox>().PlaySong(VoiceOptions.Default.IMNewMessageBell, false);
                            }


                            Paragraph p = new Paragraph();
                            p.LineHeight = 2;
                            // The bold prompt run and the plain content run are kept separate so
                            // each can take its own color.
                            string textRequestor = String.Format(imTimeStampPattern, box.Party.NickName, box.Date.ToLongTimeString());
                            Run rRequestor = new Run(textRequestor);
                            rRequestor.Foreground = colorPrompt;
                            rRequestor.FontWeight = FontWeights.Bold;
                            p.Inlines.Add(rRequestor);

                            Run rittextRequestor = new Run(box.Content);
                            rittextRequestor.Foreground = colorText;
                            p.Inlines.Add(rittextRequestor);

                            Root.Blocks.Add(p);
                            break;
                        // System messages use the system color for both the optional time prefix
                        // and the content. Message types other than Message and System add no
                        // paragraph.
                        case IMMessageType.System:
                            Brush systemMessageBrush = VoiceOptions.Default.IMSystemTextColor;
                            if (theManager.CurrentTheme.IsHighContrast)
                            {
                                systemMessageBrush = Brushes.White;
                            }

                            Paragraph psys = new Paragraph();
                            psys.LineHeight = 2;
                            string texpetSys = String.Format(imTimeStampIntervention, box.Date.ToLongTimeString());
                            Run container = new Run(texpetSys);
                            container.Foreground = systemMessageBrush;
                            container.FontWeight = FontWeights.Bold;
                            psys.Inlines.Add(container);

                            Run containerX = new Run(box.Content);
                            containerX.Foreground = systemMessageBrush;
                            psys.Inlines.Add(containerX);

                            Root.Blocks.Add(psys);
                            break;
                    }
                }
                // Runs once per Add notification, however many items it carried.
                StartFlash();
                // Posted at Loaded priority so the scroll happens after layout has measured the
                // newly added paragraphs.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { this.RichTextBoxRoot.ScrollToEnd(); }),DispatcherPriority.Loaded);
            }
        }
        private void SendMessage_Click(object sender, RoutedEventArgs e)
        {
            SendMessage();
        }
        private void TextBoxMessage_KeyUp(object sender, KeyEventArgs e)
        {
            bool isShift = false;
            // Shift+Enter falls through to the editor as a line break; plain Enter sends.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                isShift = true;
            }
            if ((Key.Return).Equals(e.Key) && !isShift)
            {
                // Marking the key handled stops the editor from inserting the newline that would
                // otherwise follow the send.
                e.Handled = true;
                SendMessage();
            }
        }
        private void SendMessage()
        {
            // check for misspelling words
            if (this.TextBoxMessage.IsMisspellWordsPrompted && this.TextBoxMessage.ContainsMisspellWords())
            {
                string message = LanguageDictionary.Current.Translate("SpellChecker.MisspellWordsPromt", "Text", "The text contains some misspelling. Are you sure you want to send it?", typeof(string)) as string;
                // Prefers the root window of this control's presentation source as the message box
                // owner, falling back to the application's main window.
                Window w = PresentationSource.FromVisual(this).RootVisual as Window;
                if (w == null)
                {
                    w = Application.Current.MainWindow;
                }
                IWMessageBoxResult result = IWMessageBoxView.Show(w, message, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == IWMessageBoxResult.No)
                {
                    IWMessageBoxView.DestroyBoxResult();

                    if (this.TextBoxMessage.IsVisible)
                    {
                        this.TextBoxMessage.FocusOnEditor();
                    }

                    return;
                }
                IWMessageBoxView.DestroyBoxResult();
            }
            // Empty editor content is never sent.
            if (!TextBoxMessage.IsEmpty())
            {
                string message = TextBoxMessage.GetText();
                // Only trailing line breaks are stripped, for example "hi\r\n" becomes "hi";
                // leading and inner whitespace stays.
                message = message.TrimEnd(new char[] { '\r', '\n' });

                Model.SendMessage(message);
                // Clearing the editor after sending leaves it empty for the next message.
                TextBoxMessage.SetText("");
            }
        }
        /// <summary>
        /// Inserts text at the editor and moves both logical and keyboard focus to it. Nothing
        /// happens for an idle interaction or empty text.
        /// </summary>
        private void Insert(string text, string htmlText)
        {
            if (!Model.Interaction.IsIdle)
            {
                if (!String.IsNullOrEmpty(text))
                {
                    TextBoxMessage.InsertText(text);
                    TextBoxMessage.EditorBox.Focus();
                    Keyboard.Focus(TextBoxMessage.EditorBox);
                }
            }
        }
        /// <summary>
        /// Subscribed with ThreadOption.UIThread, but still re-dispatches to the UI thread when
        /// called from elsewhere. It returns early once the application is gone.
        /// </summary>
        private void ActionEventHandler(object EventObject)
        {
            //Crash if close WDE
            if (Application.Current == null)
            {
                return;
            }

            if(Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
                {
                    // Invoke is synchronous at Send priority, so the action is handled before this
                    // call returns on the calling thread.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action<object>(this.ActionEventHandler), EventObject);
                    return; // we are within the dispatcher thread now.
                }
            }

            GenericEvent genericEvent = EventObject as GenericEvent;
            if (genericEvent != null)
            {
                // Only ContainerView events whose TargetId equals this interaction's id are
                // handled; events for other interactions are ignored.
                if ("ContainerView".Equals(genericEvent.Target) && genericEvent.TargetId == Model.Interaction.InteractionId)
                {
                    foreach (var obj in genericEvent.Action)
                    {
                        GenericAction action = obj as GenericAction;
                        if (action != null)
                        {
                            string cmdName = action.Action as string;

                            // Parameters[1] is optional; htmlText stays null when the array
                            // holds only the text element.
                            if (String.Equals(cmdName, "InsertStandardResponse") && action.Parameters != null && action.Parameters.Length > 0 && this.IsVisible == true)
                            {
                                string text = action.Parameters[0] as string;
                                string htmlText = action.Parameters.Length > 1 ? action.Parameters[1] as string : null;

                                Insert(text, htmlText);
                            }
                        }
                    }
                }
            }
        }

        private void EditorBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Re-enabling the editor pulls focus back into it so the agent can type at once.
            if (this.TextBoxMessage.EditorBox.IsEnabled)
            {
                this.TextBoxMessage.EditorBox.Focus();
                Keyboard.Focus(this.TextBoxMessage.EditorBox);
            }
        }

        private void TextBoxMessage_GotFocus(object sender, RoutedEventArgs e)
        {
            SendMessageGotFocus();
        }

        private void TextBoxMessage_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            SendMessageGotFocus();
        }
        private void SendMessageGotFocus()
        {
            // Tells the container that this interaction gained focus, keyed by interaction id as
            // source and case id as target.
            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish
                (
                     new GenericEvent
                     {
                         SourceId = Model.Interaction.InteractionId,
                         Target = "ContainerView",
                         TargetId = Model.Interaction.CaseId,
                         Action = new GenericAction[] { 
                         new GenericAction{Action = "InteractionGotFocus"}
                             }
                     }
                );
        }

        private void TextBoxMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The send button tracks whether the editor has content, matching the empty check in
            // SendMessage.
            if (TextBoxMessage.IsEmpty()) {
                SendMessageButton.IsEnabled = false;
            } else {
                SendMessageButton.IsEnabled = true;
            }

            // Stores the current text in the interaction's ViewData, where hidden views of the
            // same interaction pick it up.
            this.updateInteractionViewDataDictionary(ViewDataKey_MessageText, TextBoxMessage.GetText());
        }

        private void callView_Loaded(object sender, RoutedEventArgs e)
        {
            // Window events are hooked on Loaded and unhooked on Unloaded, so a view moved between
            // windows follows its current window.
            this.theWindow = Torravan.Desktop.WPFCommon.Utils.FindAncestor<Window>(this);
            if (this.theWindow != null)
            {
                this.theWindow.Activated += new EventHandler(window_Activated);
                this.theWindow.StateChanged += new EventHandler(window_StateChanged);

                interactionsWindow = this.theWindow as IInteractionsWindow;
                // A window that is not minimized counts as the agent seeing the IM, so it is
                // accepted. Dockable containers accept regardless of window state.
                if (theWindow.WindowState != WindowState.Minimized)
                {
                    AcceptIM();
                }
            }

            // Calling AcceptIM twice is harmless: the first call removes the "Minimized" entry,
            // and the second finds nothing to do.
            if (interactionContainer == InteractionContainerType.Dockable)
            {
                AcceptIM();
            }

            if (this.bundleView != null)
            {
                // Climbs visual, logical and templated parents from the bundle view to reach the
                // Expander that hosts it.
                myExpander = FindAncestor2<Expander>(bundleView as UserControl);
                if (myExpander != null)
                {
                    myExpander.Expanded += new RoutedEventHandler(myExpander_Expanded);
                }
            }

            this.TextBoxMessage.EditorBox.Focus();
            Keyboard.Focus(this.TextBoxMessage.EditorBox);
        }

        private void IMCallView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When sending is not possible and the send area is hidden, Row3 is forced to zero
            // height so the transcript takes the whole control.
            if (Model.Interaction != null && !Model.Interaction.IsItPossibleToSendMessage)
            {
                if (!GlobalSendAreaGrid.IsVisible)
                {
                    Row3.MinHeight = 0;
                    Row3.MaxHeight = 0;
                    Row3.Height = new GridLength(0d);
                }
            }
            else
            {
                Row3.MinHeight = ConvertSizes(DefaultMinHeight);
            }
            
            
            // Scrolls to the newest message once layout for the visibility change has run.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { this.RichTextBoxRoot.ScrollToEnd(); }), DispatcherPriority.Loaded);
            
        }

        private void callView_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.theWindow != null)
            {
                this.theWindow.Activated -= new EventHandler(window_Activated);
                this.theWindow.StateChanged -= new EventHandler(window_StateChanged);
            }
        }

        void window_Activated(object sender, EventArgs e)
        {
            // In a Flatable container the flash stops only if this view is visible and its window
            // is not a dimmed toolbar window. Other container kinds stop on any activation.
            if (interactionContainer == InteractionContainerType.Flatable)
            {
                Window w = Window.GetWindow(this);
                IToolbarWindow toolbarWindow = w as IToolbarWindow;
                if (this.IsVisible)
                {
                    if (toolbarWindow != null)
                    {
                        if (!toolbarWindow.IsDimmed())
                        {
                            StopFlash();
                        }
                    }
                    else
                    {
                        StopFlash();
                    }
                }
            }
            else
            {
                StopFlash();
            }
        }

        //********************************
        //Toaster function
        private void AcceptIM()
        {
            // The "Minimized" user-data entry gates all the work here, and it is removed before
            // anything else so later calls become no-ops.
            if (Model.Interaction.UserData.ContainsKey("Minimized"))
            {
                string interactionId = Model.Interaction.InteractionId;

                Model.Interaction.UserData.Remove("Minimized");

                // Runs the named command chain for accepting the IM when one is registered, then
                // removes the interaction from the system tray menu and from the toaster view.
                ICommand command = container.Resolve<ICommandManager>().GetChainOfCommandByName("ToasterInteractionIMAccept");
                if (command != null)
                {
                    command.Execute(Model.Interaction);
                }
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                {
                    eventAggregator.GetEvent<GenericViewEvent>().Publish
                    (
                         new GenericEvent
                         {
                             SourceId = interactionId,
                             Target = "SystemTrayContextMenu",
                             Action = new GenericAction[] { 
                             new GenericAction{Action = "Remove", Parameters = new object[1]{Model.Interaction}}
                                 }
                         }
                    );

                    eventAggregator.GetEvent<GenericViewEvent>().Publish
                    (
                         new GenericEvent
                         {
                             SourceId = interactionId,
                             Target = "ToasterView",
                             Action = new GenericAction[] { 
                             new GenericAction{Action = "Remove", Parameters = new object[1]{interactionId}}
                                 }
                         }
                    );
                }
            }
        }
        /// <summary>
        /// Any window state change, including a change to minimized, attempts the accept; the
        /// "Minimized" check inside AcceptIM decides whether anything happens.
        /// </summary>
        void window_StateChanged(object sender, EventArgs e)
        {
            AcceptIM();
        }
        //********************************

        /// <summary>
        /// Return the given dependency objects templated parent,
        /// that is, the control that was defined in the template
        /// that the dependency object is in.
        /// </summary>
        /// <param name="depObj"></param>
        /// <returns></returns>
        private static DependencyObject GetTemplatedParent(DependencyObject depObj)
        {
            // Only FrameworkElement and FrameworkContentElement expose TemplatedParent; any other
            // dependency object yields null.
            FrameworkElement frameworkElementDepObj = depObj as FrameworkElement;
            FrameworkContentElement
            frameworkContentElementDepObj = depObj as FrameworkContentElement;

            if (frameworkElementDepObj != null)
            {
                return frameworkElementDepObj.TemplatedParent;
            }

            if (frameworkContentElementDepObj != null)
            {
                return frameworkContentElementDepObj.TemplatedParent;
            }

            return null;
        }

        /// <summary>
        /// Given a dependency object, walk up its visual ancestors to
        /// to find then first one that is of type T. If one is not
        /// found, null is returned.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject"></param>
        /// <returns></returns>
        static T FindAncestor2<T>(DependencyObject dependencyObject) where T : class
        {

            // The search starts from the parent, so the starting object itself is never returned
            // even when it is a T. Each step tries the visual parent, then the logical parent,
            // then the templated parent, and stops at a T or at a null parent.
            DependencyObject target = dependencyObject;
            do
            {
                DependencyObject parent;
                parent =
                    VisualTreeHelper.GetParent(target);
                if (parent == null) parent =
                     LogicalTreeHelper.GetParent(target);
                if (parent == null) parent =
                    GetTemplatedParent(target);
                target = parent;
            } while (target != null && !(target is T));
            return target as T;

        }

        void myExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanding the bundle stops the ConsultationHeader blinking that StartFlash started
            // while the expander was collapsed.
            if (myExpander.IsExpanded)
            {
                container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish
                   (
                        new GenericEvent
                        {
                            SourceId = Model.Interaction.InteractionId,
                            Target = "ContainerView",
                            TargetId = Model.Interaction.BundleId,
                            Action = new GenericAction[] { 
                             new GenericAction{
                                 Action = "UserControlBlinking",
                                 Parameters = new object[]{
                                     new System.Collections.Generic.Dictionary<string, object>{
                                         {"Command","Stop"},
                                         {"UserControl","ConsultationHeader"}
                                     }
                                 }
                             }
                         }
                        });
            }
        }
        private void StartFlash()
        {
            // Flashes the hosting interactions window only when that object is also a Window.
            if (this.interactionsWindow != null)
            {
                Window w = this.interactionsWindow as Window;
                if (w != null)
                {
                    askFlash = true;
                    interactionsWindow.StartFlash();
                }
            }

            if (interactionContainer == InteractionContainerType.Flatable ||
                interactionContainer == InteractionContainerType.Dockable)
            {
                DisplayMode display = this.GetDisplayMode();
                // With no display mode the method returns at once, which also skips the expander
                // blink below.
                if (display == DisplayMode.EMPTY)
                {
                    return;
                }

                bool isSelected = false;
                // A Dockable container in OPENED mode flashes only when the case is not currently
                // displayed; a Flatable container in PINNED mode always flashes. Other
                // combinations leave isSelected false.
                if (interactionContainer == InteractionContainerType.Dockable && display == DisplayMode.OPENED)
                {
                    isSelected = !IsOpened();
                }

                if (interactionContainer == InteractionContainerType.Flatable && display == DisplayMode.PINNED)
                {
                    isSelected = true;
                }

                if (isSelected)
                {
                    askFlash = true;
                    this.container.Resolve<IFlashHelper>().StartFlash(Model.Interaction.CaseId);
                }
            }

            if (myExpander != null)
            {
                // A collapsed bundle expander makes its ConsultationHeader blink. The Expander is
                // passed along so the receiver can tie the blink to it.
                if (!myExpander.IsExpanded)
                {
                    container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish
                       (
                            new GenericEvent
                            {
                                SourceId = Model.Interaction.InteractionId,
                                Target = "ContainerView",
                                TargetId = Model.Interaction.BundleId,
                                Action = new GenericAction[] { 
                             new GenericAction{
                                 Action = "UserControlBlinking",
                                 Parameters = new object[]{
                                     new System.Collections.Generic.Dictionary<string, object>{
                                         {"Command","Start"},
                                         {"UserControl","ConsultationHeader"},
                                         {"Expander",myExpander}
                                     }
                                 }
                             }
                         }
                            });
                }
            }
        }
        private void StopFlash()
        {
            // Because this branch clears askFlash, the container flash below is stopped here only
            // when no interactions window is attached.
            if (this.interactionsWindow != null && askFlash)
            {
                askFlash = false;
                interactionsWindow.StopFlash();
            }

            if (interactionContainer == InteractionContainerType.Flatable ||
                interactionContainer == InteractionContainerType.Dockable)
            {
                if (askFlash)
                {
                    askFlash = false;
                    this.container.Resolve<IFlashHelper>().StopFlash(Model.Interaction.CaseId);
                }
            }
        }
        private DisplayMode GetDisplayMode()
        {
            if (this.Model != null)
            {
                if (this.Model.Interaction != null)
                {
                    // Looks up the display mode by case id; without a model or interaction the
                    // result is EMPTY, which makes StartFlash skip container flashing.
                    return this.container.Resolve<IManagerInteractionContainer>().GetDisplayMode(Model.Interaction.CaseId);
                }
            }
            return DisplayMode.EMPTY;
        }
        private bool IsOpened()
        {
            if (this.Model != null)
            {
                if (this.Model.Interaction != null)
                {
                    // Reports whether the case is currently displayed by the container manager;
                    // false without a model or interaction.
                    return this.container.Resolve<IManagerInteractionContainer>().IsDisplayed(Model.Interaction.CaseId);
                }
            }
            return false;
        }

        private void GridSplitter_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        private void GridSplitter_GotMouseCapture(object sender, MouseEventArgs e)
        {

        }

        private void SendTextGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Limits the send row to the height left over after rows 0 and 1 and row 2's minimum,
            // and never below Row3's own minimum. For example, 400 - 30 - 200 - 20 gives 150, but
            // a result of 40 is raised to Row3.MinHeight.
            double maxHeight = this.ActualHeight - this.Row0.ActualHeight - this.Row1.ActualHeight - this.Row2.MinHeight;
            if (maxHeight < Row3.MinHeight)
            {
                maxHeight = Row3.MinHeight;
            }
            Row3.MaxHeight = maxHeight;
        }

        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Mirrors IMCallView_IsVisibleChanged, and when the send area is usable also arms the
            // focus timer.
            if (Model.Interaction != null && !Model.Interaction.IsItPossibleToSendMessage)
            {
                if (!GlobalSendAreaGrid.IsVisible)
                {
                    Row3.MinHeight = 0;
                    Row3.MaxHeight = 0;
                    Row3.Height = new GridLength(0d);
                }
            }
            else
            {
                Row3.MinHeight = ConvertSizes(DefaultMinHeight);
                if (focusTimer != null)
                {
                    // Fires once after 100 ms; the -1 period stops it from repeating, and
                    // FocusTimerCallback then focuses the editor.
                    focusTimer.Change(100, -1);
                }
            }
        }


        /// <summary>
        /// Runs on a thread-pool thread and re-invokes itself synchronously on the UI thread before
        /// touching the editor.
        /// </summary>
        private void FocusTimerCallback(object state)
        {
            if (Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action<object>(this.FocusTimerCallback), state);
                    return; // we are within the dispatcher thread now.
                }
            }

            this.TextBoxMessage.EditorBox.Focus();
            Keyboard.Focus(this.TextBoxMessage.EditorBox);
        }

        private void InteractionViewData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The visible view owns the editor and ignores ViewData changes, including the ones
            // its own TextChanged writes. Only hidden views copy the text.
            if (this.IsVisible)
            {
                return;
            }

            if (Application.Current == null) return;
            if(Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess()) // CheckAccess returns true if you're on the dispatcher thread
                {
                    // Uses asynchronous BeginInvoke here, so the calling thread does not wait for
                    // the UI update.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(this.InteractionViewData_CollectionChanged), sender, e); 
                    return; // we are within the dispatcher thread now.
                }
            }
            if (e.NewItems != null)
            {
                foreach (var obj in e.NewItems)
                {
                    // Each new item is expected to be a KeyValuePair<string, object>; only the
                    // message-text key is acted on.
                    KeyValuePair<string,object> item = (KeyValuePair<string,object>)obj;

                    string key = item.Key;
                    switch (key)
                    {
                        case ViewDataKey_MessageText:
                            {
                                // A null value clears the editor instead of passing null to
                                // SetText.
                                if (item.Value != null)
                                {
                                    TextBoxMessage.SetText(item.Value as string);
                                }
                                else
                                {
                                    TextBoxMessage.SetText("");
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Update attached properties in Torravan.Desktop.Modules.Voice.Model.Interactions.Impl.Interaction object (Interaction.ViewData)
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void updateInteractionViewDataDictionary(string key, object value)
        {
            // Writes through the indexer, which adds or replaces the entry; nothing is stored when
            // there is no interaction or no ViewData.
            if (Model.Interaction != null && Model.Interaction.ViewData != null)
            {
                Model.Interaction.ViewData[key] = value;
            }
        }
    }
}
