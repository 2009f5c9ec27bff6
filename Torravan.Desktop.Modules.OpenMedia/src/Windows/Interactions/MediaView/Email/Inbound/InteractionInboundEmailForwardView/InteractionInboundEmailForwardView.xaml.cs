/*
 * Shows the forward form for an inbound e-mail inside an interaction bundle: To and Cc boxes, a
 * rich-text instructions editor, and a pane with the original message body. Create reads the case
 * and bundle view from the Context dictionary, binds the case's main e-mail interaction to the
 * view model, and subscribes to the case, the interaction and its ViewData collection. Destroy
 * removes those subscriptions and disposes the editors, so the two calls must come in pairs. Typed
 * values, Cc visibility, instructions and the focused control name are mirrored into the
 * interaction's ViewData under fixed keys, and are read back when ViewData changes or the view
 * loads. Typing a single character in To or Cc starts a team-communicator lookup for the address
 * under the caret. The To and Cc buttons open a contact search whose result goes back through the
 * view model. The view is shown or collapsed according to the interaction's IsForwarding flag.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

using System.Windows.Input;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Threading;
using Tomers.WPF.Localization;
using Torravan.Desktop.WPFCommon.Controls;


#region usage namespaces

using Torravan.Desktop.Infrastructure;

#endregion usage namespaces

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailForwardView
{
    public partial class InteractionInboundEmailForwardView : UserControl, IInteractionInboundEmailForwardView
    {
        /// <summary>
        /// Keys under which this view stores its state in the interaction's ViewData.
        /// InteractionViewData_CollectionChanged matches the same constants, so anything that
        /// writes these keys and this view's reader must use identical strings.
        /// </summary>
        private const string ViewDataKey_To = "InboundEmailForwardView_To";
        private const string ViewDataKey_CcIsVisible = "InboundEmailForwardView_CcIsVisible";
        private const string ViewDataKey_Cc = "InboundEmailForwardView_Cc";
        private const string ViewDataKey_Instructions = "InboundEmailForwardView_Instructions";
        /// <summary>
        /// Holds the Name of the element that last lost keyboard focus inside this view. On Loaded
        /// it is resolved with FindName to restore focus.
        /// </summary>
        private const string ViewDataKey_FocusedControlName = "InboundEmailForwardView_FocusedControlName";


        #region local variables

        /// <summary>
        /// Used at call time to resolve the attachments helper and the command manager, rather than
        /// injecting them up front.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Turns the fixed row minimum heights used by the expander handlers into final sizes
        /// through ConvertSizes.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter sizeConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();
        /// <summary>
        /// Event aggregator (CAB).
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Local instance of the ThemeManager (CAB Service).
        /// </summary>
        private IThemeManager themeManager;
       
       private InteractionContainerType interactionContainer;
        
        /// <summary>
        /// Case read from Context in Create. Its PropertyChanged is watched so the view can follow
        /// a change of MainInteraction, and Destroy detaches it and sets it to null.
        /// </summary>
        ICase myCase;
        /// <summary>
        /// Bundle view read from Context. When it is present, updateVisibility activates this view
        /// in the bundle region each time forwarding turns on.
        /// </summary>
        IBundleView bundleView;

        #endregion local variables

        /// <summary>
        /// The view model is assigned through Model, which stores it as DataContext before
        /// InitializeComponent, so XAML bindings resolve against it from the start.
        /// </summary>
        public InteractionInboundEmailForwardView(IUnityContainer container, IViewManager viewManager, ILogger log, IInteractionInboundEmailForwardViewModel viewModel, IEventAggregator eventAggregator, IThemeManager themeManager)
        {
            this.container = container;
            this.viewManager = viewManager;
            this.themeManager = themeManager;
            this.log = log.CreateChildLogger("InteractionInboundEmailForwardView");
            this.Model = viewModel;
            this.eventAggregator = eventAggregator;

            InitializeComponent();

            // NaN width and height mean no fixed size, so WPF sizes the control from its container
            // and content.
            Width = double.NaN;
            Height = double.NaN;
        }

        #region IView Members

        public object Context { get; set; }

        /// <summary>
        /// Must run after Context has been set, since everything about the case and the bundle view
        /// comes from that dictionary. If Context is not a string-keyed dictionary, or has no case,
        /// no interaction is bound; only the instruction handlers and the editor setup still run.
        /// </summary>
        public void Create()
        {          
            if (log.IsDebugEnabled == true)
            {
                log.Debug("myInteractionInboundEmailForwardView Create");
            }
            
            IDictionary<string, object> IDcontext = Context as IDictionary<string, object>;
            if (IDcontext != null)
            {
                  // Missing keys or values of another type leave these fields null, through the as
                  // casts.
                  myCase = IDcontext.TryGetValue("Case") as ICase;
                  bundleView = IDcontext.TryGetValue("BundleView") as IBundleView;
            }
            
            if (myCase != null)
            {
                // Only an inbound e-mail main interaction is bound. For any other interaction
                // type, Model.Interaction is left as it was.
                if (myCase.MainInteraction is IInteractionInboundEmail)
                {
                    Model.Interaction = myCase.MainInteraction as IInteractionInboundEmail;
                }
                
                myCase.PropertyChanged += case_PropertyChanged;

                // Order matters here. updateVisibility and subscribeInteraction both read
                // Model.Interaction, so they must come after the assignment, and Load runs last
                // with the subscriptions already in place.
                updateVisibility();
                subscribeInteraction();
                Model.Load();
            }

            // The view model reads and writes the instructions text through these two events
            // rather than through a binding. Model_RequestInstructions returns the editor text,
            // and Model_SetInstructions pushes text into it.
            Model.RequestInstructions += Model_RequestInstructions;
            Model.SetInstructions += Model_SetInstructions;

            // Keeps the ViewData copy of the instructions and the watermark in step with every
            // edit.
            forwardInstructionsRichTextBox.EditorBox.TextChanged += forwardInstructionsRichTextBox_TextChanged;
            
            //Initialize the Instruction Editor field
            
            if (OpenMediaOptions.Default.EmailForwardEnableInstructions && string.IsNullOrEmpty(forwardInstructionsRichTextBox.EditorBox.GetText(true)))
                this.forwardInstructionsWatermark.Visibility = Visibility.Visible;
            else
                this.forwardInstructionsWatermark.Visibility = Visibility.Collapsed;

            
            // Chooses how to show the original message. It uses HTML when the current e-mail has
            // StructuredText, and plain MessageText otherwise. With no interaction or no current
            // e-mail, the pane is set to empty plain text.
            if (this.Model.Interaction != null && this.Model.Interaction.EntrepriseEmailInteractionCurrent != null)
            {                
                if (this.Model.Interaction.EntrepriseEmailInteractionCurrent.StructuredText != null)
                {
                    this.OriginalEmailBodyRichTextBox.Format = EditorType.HTML;
                    try
                    {
                        // Embedded images are registered before SetHTML so the HTML can refer to
                        // them. Any exception while resolving the helper, reading images or
                        // rendering is logged by message only, and the pane falls back to plain
                        // MessageText.
                        IAttachmentsInfoHelper attachmentsHelper = container.Resolve<IAttachmentsInfoHelper>();
                        var images = attachmentsHelper.GetEmbeddedImages(this.Model.Interaction);
                        if (images.Count > 0)
                        {
                            this.OriginalEmailBodyRichTextBox.AllowEmbeddedImagesAdding();
                            foreach (var img in images.Keys)
                                this.OriginalEmailBodyRichTextBox.AddEmbeddedImageContent(img, images[img]);
                        }
                        this.OriginalEmailBodyRichTextBox.SetHTML(this.Model.Interaction.EntrepriseEmailInteractionCurrent.StructuredText ?? "");
                    }
                    catch (Exception ex)
                    {
                        this.log.ErrorFormat("Error when displaying HTML content of original text to Email Forward view : {0}", ex.Message);
                        this.OriginalEmailBodyRichTextBox.SetText(this.Model.Interaction.EntrepriseEmailInteractionCurrent.MessageText ?? "");
                    }
                }
                else
                {
                    this.OriginalEmailBodyRichTextBox.Format = EditorType.Text;
                    this.OriginalEmailBodyRichTextBox.SetText(this.Model.Interaction.EntrepriseEmailInteractionCurrent.MessageText ?? "");
                }
        
            }
            else
            {
                this.OriginalEmailBodyRichTextBox.Format = EditorType.Text;
                this.OriginalEmailBodyRichTextBox.SetText("");
            }

            // With instructions turned off, the instructions area and splitter row can shrink to
            // nothing. The expander is disabled so the original-message pane cannot be toggled.
            if (!OpenMediaOptions.Default.EmailForwardEnableInstructions)
            {
                forwardInstructionsGrid.MinHeight = 0;
                splitterRow.MinHeight = 0;
                originalEmailExpander.IsEnabled = false;
            }
        }        
 
        /// <summary>
        /// Undoes Create. Handlers are detached first. unsubscribeInteraction must run while
        /// Model.Interaction still points to the bound interaction, before Model.Unload. Clearing
        /// myCase and Context releases the references taken in Create.
        /// </summary>
        public void Destroy()
        {
            this.forwardInstructionsRichTextBox.EditorBox.TextChanged -= forwardInstructionsRichTextBox_TextChanged;
            Model.RequestInstructions -= Model_RequestInstructions;
            Model.SetInstructions -= Model_SetInstructions;
            if (myCase != null)
            {
                myCase.PropertyChanged -= case_PropertyChanged;
                myCase = null;
            }
            unsubscribeInteraction();
            Model.Unload();
            forwardInstructionsRichTextBox.Dispose();
            this.OriginalEmailBodyRichTextBox.Dispose();

            Context = null;
            if (log.IsDebugEnabled == true)
            {
                log.Debug("myInteractionInboundEmailForwardView Destroy");
            }
        }

        /// <summary>
        /// Backed by DataContext. The getter returns null whenever DataContext holds anything that
        /// is not this view model type, and most methods here dereference Model without checking.
        /// </summary>
        public IInteractionInboundEmailForwardViewModel Model
        {
            get
            {
                return DataContext as IInteractionInboundEmailForwardViewModel;
            }
            set
            {
                DataContext = value;

            }
        }
        #endregion IView Members

        /// <summary>
        /// Returns the rendered height, which is 0 before the first layout pass and while the view
        /// is collapsed.
        /// </summary>
        public double GetActualHeight()
        {

            return ActualHeight;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name. With no subscribers it does nothing.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion INotifyPropertyChanged Members
        #region ISortableItem
        /// <summary>
        /// Constant sort key of 10, reported for the ISortableItem contract.
        /// </summary>
        public int SortIndex
        {
            get
            {
                return 10;
            }
        }
        
        #endregion 
        #region UI Events Management

        /// <summary>
        /// Both buttons open the same contact directory, which carries the current To and Cc
        /// entries together.
        /// </summary>
        private void toButton_Click(object sender, RoutedEventArgs e)
        {
            showContactDirectory();
        }

        private void ccButton_Click(object sender, RoutedEventArgs e)
        {
            showContactDirectory();
        }

        /// <summary>
        /// Starts a lookup only for a one-character insertion or deletion. Typing "a" gives
        /// AddedLength 1 and RemovedLength 0, and Backspace gives 0 and 1. Pasting "abc"
        /// (AddedLength 3) or overtyping a two-character selection (Added 1, Removed 2) does not
        /// start one. The ViewData copy is updated on every change regardless.
        /// </summary>
        private void toTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.Changes != null && e.Changes.Count == 1)
            {
                // Changes is a collection without an indexer, so its single entry is read through
                // the enumerator.
                var qChanges = e.Changes.GetEnumerator();
                qChanges.MoveNext();
                var change = qChanges.Current;

                if ((change.AddedLength == 0 && change.RemovedLength == 1) || (change.AddedLength == 1 && change.RemovedLength == 0))
                    ShowTeamCommunicator(toTextBox, "To");
            }
            if (this.toTextBox != null)
                this.UpdateInteractionViewDataDictionary(ViewDataKey_To, this.toTextBox.Text);

        }

        private void ccTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Logs only when the box holds text.
            if (ccTextBox != null && !string.IsNullOrEmpty(ccTextBox.Text))
                log.Debug("ccTextBox_TextChanged: " + ccTextBox.Text);

            if (e.Changes != null && e.Changes.Count == 1)
            {
                var qChanges = e.Changes.GetEnumerator();
                qChanges.MoveNext();
                var change = qChanges.Current;

                if ((change.AddedLength == 0 && change.RemovedLength == 1) || (change.AddedLength == 1 && change.RemovedLength == 0))
                    ShowTeamCommunicator(ccTextBox, "Cc");
            }
            if (this.ccTextBox != null)
                this.UpdateInteractionViewDataDictionary(ViewDataKey_Cc, this.ccTextBox.Text);
        }       

        /// <summary>
        /// Runs on preview mouse and key input, so the placement is set before the split button
        /// opens its menu.
        /// </summary>
        private void splitButton_PreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            UpdateSplitButtonContextMenuPlacement(sender);
        }

        private void splitButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            UpdateSplitButtonContextMenuPlacement(sender);
        }

        /// <summary>
        /// Returns early when the sender is not a SplitButton. The button's own Placement is set
        /// even when there is no context menu, while the menu's target and placement need a menu
        /// with an Items collection.
        /// </summary>
        private void UpdateSplitButtonContextMenuPlacement(object sender)
        {
            SplitButton splitButton = sender as SplitButton;
            if (splitButton == null)
            {
                return;
            }

            splitButton.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

            if (splitButton.ContextMenu == null || splitButton.ContextMenu.Items == null)
            {
                return;
            }

            splitButton.ContextMenu.PlacementTarget = splitButton;
            splitButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
        }

        /// <summary>
        /// Shows the Cc row through the view model, then moves focus into the Cc box.
        /// </summary>
        private void addCcSplitButtonMenuItem_Click(object sender, RoutedEventArgs e)
        {
            this.Model.CcShown = true;
            setFocusAndKeyboardFocusToControl(this.ccTextBox);
        }

        /// <summary>
        /// Asks for confirmation only when the Cc box has text. Any answer other than Yes keeps Cc
        /// shown. DestroyBoxResult is called on both paths so the message box result is released
        /// either way. The Cc text is not cleared here; only CcShown changes.
        /// </summary>
        private void removeCcButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.ccTextBox.Text != "")
            {
                LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                string confirmText = dict.Translate("Windows.EmailForwardView.MessageBoxConfirmRemoveCc", "String", "Are you sure that you want to remove Cc from this forward E-mail form?", typeof(string)) as string;

                IWMessageBoxResult res = IWMessageBoxView.Show(this.container, viewManager, Application.Current.MainWindow,
                           confirmText,
                           IWMessageBoxButtons.YesNo,
                           MessageBoxIcon.Warning);
                if (res != IWMessageBoxResult.Yes)
                {
                    IWMessageBoxView.DestroyBoxResult();
                    return;
                }
                IWMessageBoxView.DestroyBoxResult();
            }
            this.Model.CcShown = false;

            // When last hide field lost it's visibility then set focus on the next one
            setFocusNextCcField();
        }


        /// <summary>
        /// Ignores events with no changes. The watermark rule matches Create: visible only when
        /// instructions are enabled and the editor text is empty.
        /// </summary>
        private void forwardInstructionsRichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.Changes.Count > 0)
            {
                string txt = forwardInstructionsRichTextBox.GetText(true);
                this.UpdateInteractionViewDataDictionary(ViewDataKey_Instructions, txt);
                if (OpenMediaOptions.Default.EmailForwardEnableInstructions && (string.IsNullOrEmpty(txt)))
                    this.forwardInstructionsWatermark.Visibility = Visibility.Visible;
                else
                    this.forwardInstructionsWatermark.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Does nothing when there is no interaction or its ViewData is null. If ViewData raises
        /// CollectionChanged for the write, InteractionViewData_CollectionChanged receives it.
        /// </summary>
        public void UpdateInteractionViewDataDictionary(string key, object value)
        {
            if (this.Model.Interaction != null && this.Model.Interaction.ViewData != null)
                this.Model.Interaction.ViewData[key] = value;
        }
        #endregion UI Events Management

        #region MODEL INTERACTION

        /// <summary>
        /// Applies ViewData entries back onto the view model and editor. Calls from other threads
        /// are re-queued on the application dispatcher with BeginInvoke at Send priority and return
        /// at once. Without a current Application, the event is dropped.
        /// </summary>
        private void InteractionViewData_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Application app = Application.Current;
            if (app == null)
                return;
            if ((app.Dispatcher != null) && (!app.Dispatcher.CheckAccess()))
            {
                app.Dispatcher.BeginInvoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged), sender, new object[] { e });
                return;
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    // Each new item must be a KeyValuePair<string, object>; any other item type
                    // makes this cast throw.
                    KeyValuePair<string, object> obj = (KeyValuePair<string, object>)item;
                    // While the view is visible, the first key other than To or Cc ends handling
                    // of the whole batch, including later items. For a batch of [Instructions, To]
                    // on a visible view, neither entry is applied. While hidden, every known key
                    // is applied.
                    if (this.IsVisible && obj.Key != ViewDataKey_To && obj.Key != ViewDataKey_Cc)
                        return;
                    switch (obj.Key)
                    {
                        case ViewDataKey_To:
                            this.Model.To = obj.Value as string;
                            break;
                        case ViewDataKey_CcIsVisible:
                            // Unboxes directly, so a null or non-bool value under this key throws.
                            this.Model.CcShown = (bool)obj.Value;
                            break;
                        case ViewDataKey_Cc:
                            this.Model.Cc = obj.Value as string;
                            break;
                        // A null value clears the editor rather than leaving the old text.
                        case ViewDataKey_Instructions:
                            if (obj.Value != null)
                                this.forwardInstructionsRichTextBox.SetText(obj.Value as string);
                            else
                                this.forwardInstructionsRichTextBox.SetText("");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Calls from other threads are marshalled with Invoke, which blocks the raising thread
        /// until the handler has run on the UI thread.
        /// </summary>
        private void case_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ICase myc = sender as ICase;
            if (myc == null)
                return;
            Application app = Application.Current;
            if (app == null)
                return;
            if ((app.Dispatcher != null) && (!app.Dispatcher.CheckAccess()))
            {
                app.Dispatcher.Invoke(DispatcherPriority.Send, new PropertyChangedEventHandler(case_PropertyChanged), sender, new object[] { e });
                return;
            }

            // Rebinds only when the main interaction has changed to a non-null inbound e-mail. The
            // old interaction is unsubscribed before Model.Interaction is replaced, so handlers
            // are never left on the previous one. The same visibility, subscribe and Load order as
            // in Create follows.
            if (e.PropertyName == "MainInteraction")
            {
                if (this.Model.Interaction != myc.MainInteraction &&
                    myc.MainInteraction != null &&
                    myCase.MainInteraction is IInteractionInboundEmail)
                {
                    unsubscribeInteraction();
                    this.Model.Interaction = myCase.MainInteraction as IInteractionInboundEmail;
                    
                    updateVisibility();
                    subscribeInteraction();
                    Model.Load();
                }
            }
        }

        /// <summary>
        /// Calls from other threads are re-queued on this control's dispatcher with BeginInvoke.
        /// Only IsForwarding changes affect the view, through updateVisibility.
        /// </summary>
        private void interaction_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged), sender, e);
                return;
            }

            if (this.Model == null || this.Model.Interaction == null)
                return;

            IInteraction myi = sender as IInteraction;
            if (myi == null)
                return;

            if (e.PropertyName == "IsForwarding")
            {
                log.Debug("interaction_PropertyChanged... PropertyName : " + e.PropertyName);

                updateVisibility();
            }
        }

        /// <summary>
        /// While forwarding, the view is visible with a minimum height of 200. When a bundle view
        /// is known, the view is also activated in "InteractionsBundleRegion" under the name
        /// "InteractionInboundEmailForwardView". Otherwise it is collapsed with a minimum height of
        /// 0, so it takes no space.
        /// </summary>
        private void updateVisibility()
        {
            if (Model.Interaction != null && Model.Interaction.IsForwarding)
            {
                log.Debug("[.email.fwd.]... InteractionInboundEmailForwardView :: updateVisivility... VISIBLE");
                MinHeight = 200;
                Visibility = Visibility.Visible;

                if (bundleView != null)
                {
                  log.Debug("[.email.fwd.]...[ " + Model.Interaction + " ]InteractionInboundEmailForwardView::updateVisibility... Visibility == Visibility.Visible...ActivateView InteractionInboundEmailForwardView in Region InteractionsBundleRegion");                  
                  viewManager.ActivateViewInRegion(bundleView, "InteractionsBundleRegion", "InteractionInboundEmailForwardView");
                }
              }
            else
            {
                log.Debug("[.email.fwd.]... InteractionInboundEmailForwardView :: updateVisivility... COLLAPSED");
                MinHeight = 0;
                Visibility = Visibility.Collapsed;

              }
        }

        /// <summary>
        /// Attaches the property and ViewData handlers to Model.Interaction. ViewData must
        /// implement INotifyCollectionChanged; otherwise the as cast yields null and the
        /// subscription throws. Each call adds handlers, so it has to be balanced by
        /// unsubscribeInteraction before rebinding.
        /// </summary>
        private void subscribeInteraction()
        {
            if (Model.Interaction != null)
            {
                INotifyPropertyChanged inotify = Model.Interaction as INotifyPropertyChanged;
                if (inotify != null)
                    inotify.PropertyChanged += new PropertyChangedEventHandler(interaction_PropertyChanged);
                (Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged);
            }
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal when target
        /// and method match. Must run before Model.Interaction changes, or the handlers stay
        /// attached to the old interaction.
        /// </summary>
        private void unsubscribeInteraction()
        {
            if (Model.Interaction != null)
            {
                INotifyPropertyChanged inotify = Model.Interaction as INotifyPropertyChanged;
                if (inotify != null)
                    inotify.PropertyChanged -= new PropertyChangedEventHandler(interaction_PropertyChanged);
                (Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged);
            }
        }
        #endregion MODEL INTERACTIONS

        #region Contact's Methods

        /// <summary>
        /// Opens the contact search window through the "ContactOpenSearchWindow" command chain. It
        /// passes a copy of Context plus a ButtonCommand entry holding the current To and Cc
        /// addresses, and reads the outcome back from that same dictionary afterward. Context must
        /// be a string-keyed dictionary, because copying a null dictionary throws.
        /// </summary>
        private void showContactDirectory()
        {
            Dictionary<string, object> context = new Dictionary<string, object>(Context as IDictionary<string, object>);
            Dictionary<string, object> dicoParameter = new Dictionary<string, object>();
            Dictionary<string, object> dicoParameterTo = null;
            Dictionary<string, object> dicoParameterCc = null;

            try
            {
                if (!string.IsNullOrEmpty(toTextBox.Text))
                {
                    dicoParameterTo = new Dictionary<string, object>();
                    // Drops trailing separators before splitting. For "a@x; b@x;" the split gives
                    // "a@x" and " b@x", stored under the trimmed keys "a@x" and "b@x". A repeated
                    // address keeps only its first entry.
                    string y = toTextBox.Text.Trim().TrimEnd(';');
                    string[] ad = y.Split(';');
                    foreach (string x in ad)
                    {
                        string adres = x.Trim();

                        if (!dicoParameterTo.ContainsKey(adres))
                            dicoParameterTo.Add(adres, new Dictionary<string, object>(){{"ObjectContact", x},
                                                                                 {"NameContact", x},
                                                                                 {"EmailContact", x}});
                    }
                }

                if (!string.IsNullOrEmpty(ccTextBox.Text))
                {
                    dicoParameterCc = new Dictionary<string, object>();
                    string y = ccTextBox.Text.Trim().TrimEnd(';');
                    string[] ad = y.Split(';');
                    foreach (string x in ad)
                    {
                        string adres = x.Trim();

                        if (!dicoParameterCc.ContainsKey(adres))
                            dicoParameterCc.Add(adres, new Dictionary<string, object>(){{"ObjectContact", ad},
                                                                                 {"NameContact", x},
                                                                                 {"EmailContact", x}});
                    }
                }
            }
            catch (System.Exception e)
            {
                log.ErrorFormat("Exception in ShowContactDirectory. Exception is {0}", e.ToString());
            }

            // The To entry is always added, even as null when the box is empty. Cc is added only
            // when Cc addresses are enabled in the options.
            dicoParameter.Add("To", dicoParameterTo);
            if (OpenMediaOptions.Default.EmailForwardEnableCcAddresses)
                dicoParameter.Add("Cc", dicoParameterCc);

            context.Add("ButtonCommand", dicoParameter);
            context.Add("Parent", this);

            ICommandManager cmdManager = container.Resolve<ICommandManager>();
            IChainOfCommand cmd = cmdManager.GetChainOfCommandByName("ContactOpenSearchWindow");
            if (cmd != null)
                cmd.Execute(context);

            object dialogResult = "";
            // Anything other than the string "OK" under DialogResult, including a missing key,
            // leaves To and Cc unchanged.
            if (!context.TryGetValue("DialogResult", out dialogResult) ||
                !(dialogResult is string) ||
                (string)dialogResult != "OK")
                return;

            if (context.ContainsKey("ButtonCommand"))
            {
                Dictionary<string, object> result = context["ButtonCommand"] as Dictionary<string, object>;
                if (result != null && result.Count > 0)
                {
                    // When the result has a To entry that is empty or not a dictionary, the To
                    // addresses are cleared with null. When the result has no To entry at all, To
                    // is left untouched. Cc follows the same rule.
                    if (result.ContainsKey("To"))
                    {
                        Dictionary<string, object> toDico = result["To"] as Dictionary<string, object>;
                        if (toDico != null && toDico.Count > 0)
                            Model.SetToEmailAddresses(this.getEmailAddresses(toDico));
                        else
                            Model.SetToEmailAddresses(null);
                    }

                    if (result.ContainsKey("Cc"))
                    {
                        Dictionary<string, object> ccDico = result["Cc"] as Dictionary<string, object>;
                        if (ccDico != null && ccDico.Count > 0)
                        {
                            Model.SetCcEmailAddresses(this.getEmailAddresses(ccDico));
                        }
                        else
                            Model.SetCcEmailAddresses(null);
                    }
                }
            }
        }

        /// <summary>
        /// Collects each non-empty EmailContact string from the per-contact dictionaries, in the
        /// order the keys enumerate. Entries without that key, or with a non-string value, are
        /// skipped.
        /// </summary>
        private List<string> getEmailAddresses(Dictionary<string, object> dico)
        {
            List<string> addresses = new List<string>();
            foreach (string key in dico.Keys)
            {
                Dictionary<string, object> item = dico[key] as Dictionary<string, object>;
                if (item != null && item.Count > 0 && item.ContainsKey("EmailContact"))
                {
                    string email = item["EmailContact"] as string;
                    if (!string.IsNullOrEmpty(email))
                        addresses.Add(email);
                }
            }
            return addresses;
        }
        #endregion Contact's Methods
        #region UI Manager

        /// <summary>
        /// After Cc is removed, focus moves on to the instructions editor.
        /// </summary>
        private void setFocusNextCcField()
        {
            setFocusAndKeyboardFocusToControl(this.forwardInstructionsRichTextBox);
        }

        private void setFocusAndKeyboardFocusToControl(Control ctrl)
        {
            if (ctrl != null)
            {
                ctrl.Focus();
                Keyboard.Focus(ctrl);
            }
        }

        /// <summary>
        /// Passes only the value, with null target type, parameter and culture, and casts the
        /// converter's result straight to double.
        /// </summary>
        private double ConvertSizes(double originalSize)
        {
            double size = originalSize;
            object res = sizeConverter.Convert(originalSize, null, null, null);
            size = (double)res;
            return size;
        }
        #endregion
        #region Original Email Expander

        /// <summary>
        /// On expand, the original-message row gets a scaled minimum of 100. With instructions
        /// enabled, the space is split 3:1 between the original message and the instructions.
        /// Otherwise the original message takes all the star space and the instructions row gets
        /// zero height.
        /// </summary>
        private void originalEmailExpander_Expanded(object sender, RoutedEventArgs e)
        {
            Expander expander = sender as Expander;
            if (expander != null)
            {
                this.GridSplitter.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                this.originalEmailRow.MinHeight = ConvertSizes(100);
                if (OpenMediaOptions.Default.EmailForwardEnableInstructions)
                {
                    this.originalEmailRow.Height = new GridLength(3, GridUnitType.Star);
                    this.instructionsRow.Height = new GridLength(1, GridUnitType.Star);
                }
                else
                {
                    this.originalEmailRow.Height = new GridLength(1, GridUnitType.Star);
                    this.instructionsRow.Height = new GridLength(0);
                }
            }
        }

        /// <summary>
        /// On collapse, the original-message row shrinks to its content with a scaled minimum of
        /// 25. The instructions row turns its current pixel height into a star weight, for example
        /// 180 px becomes 180*. It stays at zero height when instructions are disabled.
        /// </summary>
        private void originalEmailExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            Expander expander = sender as Expander;
            if (expander != null)
            {
                this.GridSplitter.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                this.originalEmailRow.MinHeight = ConvertSizes(25);
                this.originalEmailRow.Height = this.originalEmailRow.Height = GridLength.Auto;
                if (OpenMediaOptions.Default.EmailForwardEnableInstructions)
                    this.instructionsRow.Height = new GridLength(this.instructionsRow.ActualHeight, GridUnitType.Star);
                else
                    this.instructionsRow.Height = new GridLength(0);
            }
        }

        #endregion Original Email Expander

        /// <summary>
        /// Splits the text at the caret into the addresses before the current entry, the entry
        /// being typed, and those after it. For "a@x; bo; c@x" with the caret at 7, the next ';' is
        /// at 7, so the after part is "c@x; ". The text is cut to "a@x; bo", the last ';' at 3
        /// gives the before part "a@x; ", and the search text is "bo".
        /// </summary>
        private void ShowTeamCommunicator(TextBox textBox, string propertyToUpdate)
        {
            log.Debug("ShowTeamCommunicator for textbox containing " + textBox.Text);

            string firstEmailAddresses = "";
            string lastEmailAddresses = "";
            string sTextForward = textBox.Text;

            int indexWorkingCaret = textBox.SelectionStart;
            int indexSeparator = -1;

            // IndexOf from the caret returns -1 when no separator follows. That includes a caret
            // at the very end, so the whole text is then treated as leading addresses plus the
            // current entry.
            if (indexWorkingCaret >= 0 || indexWorkingCaret <= textBox.Text.Length)
                indexSeparator = sTextForward.IndexOf(";", indexWorkingCaret);

            if (indexSeparator != -1)
            {
                if (indexSeparator + 1 < sTextForward.Length)
                {
                    lastEmailAddresses = sTextForward.Substring(indexSeparator + 1);
                    if (!string.IsNullOrEmpty(lastEmailAddresses))
                    {
                        lastEmailAddresses = lastEmailAddresses.TrimStart();
                        lastEmailAddresses = lastEmailAddresses.TrimEnd();

                        if (!string.IsNullOrEmpty(lastEmailAddresses))
                        {
                            // Ensures the trailing part ends with "; " or "; " spacing, so it can
                            // be appended after a chosen address.
                            if (lastEmailAddresses.EndsWith(";") == false)
                                lastEmailAddresses += "; ";
                            else
                                lastEmailAddresses += " ";
                        }
                    }
                }
                sTextForward = sTextForward.Substring(0, indexSeparator);
            }

            if (!string.IsNullOrEmpty(sTextForward))
            {
                sTextForward = sTextForward.TrimStart();
                indexSeparator = sTextForward.LastIndexOf(";");

                if (indexSeparator != -1)
                {
                    firstEmailAddresses = sTextForward.Substring(0, indexSeparator + 1) + " ";
                    sTextForward = sTextForward.Substring(indexSeparator + 1);
                    if (!string.IsNullOrEmpty(sTextForward))
                    {
                        sTextForward = sTextForward.TrimStart();
                        sTextForward = sTextForward.TrimEnd();
                    }
                }
            }

            // An empty current entry, such as the caret right after "a@x; ", opens no lookup.
            if (!string.IsNullOrEmpty(sTextForward))
            {
                // Sends the search text with the surrounding address parts, the text box and the
                // property name, through the "TeamCommunicatorOpenInteraction" chain. Nothing
                // happens if that chain is not registered.
                Dictionary<string, object> dicoParam = new Dictionary<string, object>(Context as IDictionary<string, object>);

                dicoParam.Add("Button", textBox);
                dicoParam.Add("PropertyToUpdate", propertyToUpdate);
                dicoParam.Add("ActionTarget", ActionTarget.ToContact);
                dicoParam.Add("TextToSearchInTC", sTextForward);
                dicoParam.Add("FirstEmailAddresses", firstEmailAddresses);
                dicoParam.Add("LastEmailAddresses", lastEmailAddresses);
                dicoParam.Add("mediaType", "email");
                dicoParam.Add("ObjectFilter", "Contact");
                dicoParam.Add("Model", this.Model);
                dicoParam.Add("Parent", this);

                ICommandManager cmdManager = container.Resolve<ICommandManager>();
                IChainOfCommand cmd = cmdManager.GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
                if (cmd != null)
                    cmd.Execute(dicoParam);

                if (!string.IsNullOrEmpty(textBox.Text))
                    log.Debug("ShowTeamCommunicator -- Textbox contains " + textBox.Text);
            }
        }

        /// <summary>
        /// Skips SetText when the editor already shows the same text. Null is written as an empty
        /// string.
        /// </summary>
        private void Model_SetInstructions(string text)
        {
            if (forwardInstructionsRichTextBox.GetText(false) != text)
                forwardInstructionsRichTextBox.SetText(text ?? "");
        }

        private string Model_RequestInstructions()
        {
            return forwardInstructionsRichTextBox.GetText();
        }
        private void SetFocusAndKeyboardFocusToControl(Control ctrl)
        {
            if (ctrl != null)
            {
                ctrl.Focus();
                Keyboard.Focus(ctrl);
            }
        }

        /// <summary>
        /// Returns null when there is no interaction, no ViewData, or no entry for the key.
        /// </summary>
        public Object GetInteractionViewDataDictionary(string key)
        {
            if (this.Model.Interaction != null && this.Model.Interaction.ViewData != null)
            {
                if (this.Model.Interaction.ViewData.ContainsKey(key))
                    return this.Model.Interaction.ViewData[key];
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Restores focus to the control whose name was saved in ViewData. It falls back to the To
        /// box when nothing was saved or FindName does not resolve it to a Control.
        /// </summary>
        private void myInboundEmailForwardView_Loaded(object sender, RoutedEventArgs e)
        {
            Control control = null;

            string controlName = this.GetInteractionViewDataDictionary(ViewDataKey_FocusedControlName) as string;
            if (!string.IsNullOrEmpty(controlName))
                control = this.FindName(controlName) as Control;

            if (control == null)
                control = this.toTextBox;

            SetFocusAndKeyboardFocusToControl(control);
        }

        /// <summary>
        /// Records which element inside this view last held keyboard focus. The inner EditorBox is
        /// mapped to the instructions control's name so that FindName can resolve it on Loaded. An
        /// element without a Name stores an empty string, which later leads to the To box fallback.
        /// </summary>
        private void myInboundEmailForwardView_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.OriginalSource != null)
            {
                FrameworkElement fe = e.OriginalSource as FrameworkElement;
                if (fe != null)
                {
                    string controlName = fe.Name;
                    if (fe is EditorBox)
                        controlName = forwardInstructionsRichTextBox.Name;

                    this.UpdateInteractionViewDataDictionary(ViewDataKey_FocusedControlName, controlName);
                }
            }
        }
    }
}
