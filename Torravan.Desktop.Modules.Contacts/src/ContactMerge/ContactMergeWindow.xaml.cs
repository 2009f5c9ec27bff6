/*
 * Runs the dialog in which one contact is merged into another, or an interaction is moved to a
 * different contact, and talks to the hosted contact directory only through GenericViewEvent
 * messages on the event aggregator. Create subscribes to the generic and inactivity events,
 * registers the theme, fills MergeContactDirectoryRegion and restores the saved size; Destroy
 * undoes each of these steps and stores the size. Incoming directory actions pick the contact or
 * interaction and enable or disable the merge button. The merge button asks for confirmation and
 * publishes the request back to the directory, and a later CloseMergeDialog action closes the
 * window. Title, published action and layout follow Model.MergeModeSelection, while size memory
 * follows the view mode read from Context.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Core.InactivityTimeout;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactMerge
{
  /// <summary>
  /// Interaction logic for ContactMergeWindow.xaml
  /// </summary>
  public partial class ContactMergeWindow : CustomWindow, IContactMergeWindow, INotifyPropertyChanged
  {
    #region Shortcuts

    /// <summary>
    /// Container local 
    /// </summary>
    private IUnityContainer container;

    /// <summary>
    /// The view manager.
    /// </summary>
    private readonly IViewManager viewManager;

    /// <summary>
    /// The event aggregator.
    /// </summary>
    private readonly IEventAggregator eventAggregator;

    private readonly ILogger log;

    /// <summary>
    /// Current contact selected
    /// </summary>
    private IIWContact selectedContact;

    #endregion

    #region Events

    #region Delegates

    //Delegate when the frothe view have to be close
    private delegate void CloseWindowDelegate();

    //Delegate to Progress Changed Event
    private delegate void ActionEventHandlerDelegate(object EventObject);

    #endregion

    #endregion

    #region Private members

    /// <summary>
    /// subRoom of the event room
    /// </summary>
    private SubscriptionToken subscriptionTokenActionEventHandler = null;

    /// <summary>
    /// Condition if initialize is done
    /// </summary>
    protected bool UCSInitialized;

    /// <summary>
    /// Subscription listening the inactivity
    /// </summary>
    private SubscriptionToken subscriptionTokenInactivityDetected;

    /// <summary>
    /// The SubRoom associated
    /// </summary>
    private string subRoom;

    #endregion

    #region members

    /// <summary>
    /// Shared by the constructor and InitMemoValue; its results for 400.0 and 500.0 are cast to
    /// double, so Convert must return a boxed double for these calls.
    /// </summary>
    RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();

    #endregion

    #region Constructor

    /// <summary>
    /// Model is assigned, which sets DataContext, before InitializeComponent runs.
    /// </summary>
    public ContactMergeWindow(IUnityContainer container, IEventAggregator eventAggregator, ILogger log, IContactMergeWindowModel viewModel, IViewManager viewManager)
    {
      this.container = container;
      this.Model = viewModel;
      this.log = log.CreateChildLogger("ContactMergeWindow");
      this.log.Debug("ContactMergeWindow()");

      this.eventAggregator = eventAggregator;
      this.viewManager = viewManager;

      InitializeComponent();

      // The converted 400.0 becomes the height and the converted 500.0 the width, and each serves
      // as both the minimum and the starting size; InitMemoValue may replace the starting size
      // later.
      object h = r.Convert(400.0, null, null, null);
      object w = r.Convert(500.0, null, null, null);

      MinHeight = (double)h;
      MinWidth = (double)w;
      Height = (double)h;
      Width = (double)w;

    }

    /// <summary>
    /// Resets this class's DialogResult to None; nothing else in this class assigns it.
    /// </summary>
    public void InitVar()
    {
      DialogResult = System.Windows.Forms.DialogResult.None;
    }

    #endregion

    #region Dependency Properties

    /// <summary>
    /// Defaults to true; every assignment through the property, even of the same value, sets
    /// UCSInitialized and raises PropertyChanged. ActionEventHandler assigns it from
    /// "UCSConnection" actions.
    /// </summary>
    private static DependencyProperty UCSConnectionOnProperty = DependencyProperty.Register("UCSConnectionOn", typeof(bool), typeof(ContactMergeWindow), new PropertyMetadata(true));
    public bool UCSConnectionOn
    {
      get { return (bool)GetValue(UCSConnectionOnProperty); }
      set
      {
        SetValue(UCSConnectionOnProperty, value);
        UCSInitialized = true;
        OnPropertyChanged("UCSConnectionOn");
      }
    }

    private static DependencyProperty TitleWindowProperty = DependencyProperty.Register("TitleWindow", typeof(string), typeof(ContactMergeWindow));
    public string TitleWindow
    {
      // Builds the text on every read from the current culture's dictionary, not from the
      // registered dependency property. In Contact mode the GraphicContact display name fills the
      // {0} placeholder, or an empty string when no contact is set yet. In any other mode a fixed
      // translated text is used.
      get
      {
        var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
        string w = "";
        if (this.Model.MergeModeSelection == MergeMode.Contact)
        {
          string tmpContactName = "";
          if (GraphicContact != null) { tmpContactName = GraphicContact.DisplayName;}
          w = string.Format(dictionary.Translate("Contacts.ContactMergeWindow.TitleContactMergeWindow", "Title", "Merge Contact \"{0}\" with...", typeof(string)) as string, tmpContactName.ToString());
        }
        else
        {
          w = string.Format(dictionary.Translate("Contacts.ContactMergeWindow.TitleInteractionMergeWindow", "Title", "Change Contact for this interaction", typeof(string)) as string);
        }
        return w;
      }
    }

    private static DependencyProperty GraphicContactProperty = DependencyProperty.Register("GraphicContact", typeof(IGraphicContact), typeof(ContactMergeWindow));
    public IGraphicContact GraphicContact
    {
      get { return (IGraphicContact)GetValue(GraphicContactProperty); }
      set
      {
        // The title embeds the contact's display name, so setting the contact also refreshes
        // Window.Title and notifies TitleWindow.
        SetValue(GraphicContactProperty, value);
        OnPropertyChanged("GraphicContact");
        this.Title = TitleWindow;
        OnPropertyChanged("TitleWindow");
      }
    }

    private static DependencyProperty InteractionIdProperty = DependencyProperty.Register("InteractionId", typeof(string), typeof(ContactMergeWindow));
    public string InteractionId
    {
      get {return(string)GetValue(InteractionIdProperty);}
      set { 
        // Refreshes Title and notifies TitleWindow in the same way as the GraphicContact setter.
        SetValue(InteractionIdProperty, value); 
        OnPropertyChanged("InteractionId");
        this.Title = TitleWindow;
        OnPropertyChanged("TitleWindow");
      }
    }

    private static DependencyProperty MergeActionIsOKProperty = DependencyProperty.Register("MergeActionIsOK", typeof(bool), typeof(ContactMergeWindow));
    /// <summary>
    /// Set to true only by the CloseMergeDialog action, right before Close. After the window
    /// closes, it therefore tells whether that action closed it, rather than Cancel, Escape or
    /// inactivity.
    /// </summary>
    public bool MergeActionIsOK
    {
      get { return (bool)GetValue(MergeActionIsOKProperty); }
      set
      {
        SetValue(MergeActionIsOKProperty, value);
        OnPropertyChanged("MergeActionIsOK");
      }
    }

    private static DependencyProperty DialogResultProperty = DependencyProperty.Register("DialogResult", typeof(System.Windows.Forms.DialogResult), typeof(ContactMergeWindow));
    /// <summary>
    /// Uses the Windows Forms DialogResult type and the same name as Window.DialogResult, so it
    /// hides the inherited bool? property for code that holds this class's type.
    /// </summary>
    public System.Windows.Forms.DialogResult DialogResult
    {
      get { return (System.Windows.Forms.DialogResult)GetValue(DialogResultProperty); }
      set
      {
        SetValue(DialogResultProperty, value);
        OnPropertyChanged("DialogResult");
      }
    }

    #endregion

    #region Public Properties

    public IRegionManager RegionManager { get; set; }

    /// <summary>
    /// Gets or sets the context.
    /// </summary>
    /// <value>The context.</value>
    public object Context { get; set; }

    /// <summary>
    /// The sub room filters incoming events by TargetId and addresses outgoing ones. This setter
    /// pushes it to the hosted control and the model, and LoadEventRoom repeats that for the
    /// region's content once it exists.
    /// </summary>
    public string SubRoom
    {
      get { return subRoom; }
      set
      {
        subRoom = value;
        if (ControlContactMerge != null)
        {
          if (ControlContactMerge is ISubRoom)
          {
            ((ISubRoom)ControlContactMerge).SubRoom = value;
          }
        }
        if (Model != null)
        {
          if (Model != null)
          {
            Model.SubRoom = value;
          }
        }
      }
    }

    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Indicates the event is raised when any property value change.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the property changed event.
    /// </summary>
    /// <param name="name">The name.</param>
    protected void OnPropertyChanged(string name)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }

    #endregion

    #region Public methods

    #region Event handlers

    /// <summary>
    /// Occurs when the button merge is clicked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MergeButton_Click(object sender, RoutedEventArgs e)
    {
      // Picks the confirmation text by merge mode. The window stays open after Yes; in this class
      // it is closed only by a later CloseMergeDialog action, Cancel, Escape or inactivity.
      var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      string message;

      if (this.Model.MergeModeSelection == MergeMode.Contact)
      {
        message = dictionary.Translate("Contacts.ContactMergeWindow.MessageBoxConfirmMergeContact", "String", "Do you want merge this contact?", typeof(string)) as string;
      }
      else
      {
        message = dictionary.Translate("Contacts.ContactMergeWindow.MessageBoxConfirmChangeContact", "String", "Do you want change contact?", typeof(string)) as string;
      }

      // Modal Yes/No box owned by this window's root visual; a merge request is published only on
      // Yes.
      IWMessageBoxResult messageResult = IWMessageBoxView.Show(container, viewManager, (Window)PresentationSource.FromVisual(this).RootVisual,
        message, IWMessageBoxButtons.YesNo, MessageBoxIcon.Warning);
      if (messageResult == IWMessageBoxResult.Yes)
      {
        string ViewId = GestDictionnary.GetContextId(Context);
        if (this.Model.MergeModeSelection == MergeMode.Contact)
        {
          // Contact mode sends "ProcessMerging" with no TargetId. Its parameters are, in order:
          // this dialog's contact, the contact picked in the directory, the reason text, the
          // description text and the sub room.
          eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
          {
            SourceId = "ContactMerge",
            Target = "ContactDirectory",
            Context = ViewId,
            TargetId = null,
            Action = new GenericAction[] { 
                        new GenericAction(){
                          Action = "ProcessMerging",
                          Parameters = new object[] { this.GraphicContact.WContact, selectedContact, ReasonMerge.Text, DescriptionMerge.Text, this.subRoom }
                        }
          }
          });
        }
        else
        {
          // Interaction mode sends "ProcessMergingThis" addressed to this sub room, with the
          // interaction id, the picked contact's Id, the reason and the description.
          // selectedContact comes from the same EnableButton action that enables the button.
          eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
          {
            SourceId = "ContactMerge",
            Target = "ContactDirectory",
            Context = ViewId,
            TargetId = this.subRoom,
            Action = new GenericAction[] { 
                        new GenericAction(){
                          Action = "ProcessMergingThis",
                          Parameters = new object[] { this.InteractionId, selectedContact.Id, ReasonMerge.Text, DescriptionMerge.Text }
                        }
                 }
          });   
        }
      }
      // Runs after both Yes and No, once the result has been used.
      IWMessageBoxView.DestroyBoxResult();
    }


    /// <summary>
    /// Handles the Click event of the CancelButton control
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }

    #endregion

    /// <summary>
    /// Handles the Loaded event of the MyContactMergeView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void MyContactMergeView_Loaded(object sender, RoutedEventArgs e)
    {
      // Asks the directory in this context and sub room to move focus to its quick search. It does
      // this through a GenericCommand whose single parameter is a dictionary.
      string ViewId = GestDictionnary.GetContextId(Context);

      // Instrocution "FocusToQuickSearch", has not commandArguments

      System.Collections.Generic.Dictionary<string, object> commandParameters = new Dictionary<string, object>()
            {
                { "PutFocusTo", "FocusToQuickSearch" }
            };

      this.eventAggregator.GetEvent<GenericViewEvent>().Publish(
          new GenericEvent()
          {
            SourceId = "ContactMerge",
            Target = "ContactDirectory",
            Context = ViewId,
            TargetId = this.subRoom,
            Action = new GenericAction[] { new GenericAction() { Action = "GenericCommand", Parameters = new object[] { commandParameters } } }
          });
    }

    /// <summary>
    /// Handles the Closed event of the MyContactMergeView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void MyContactMergeView_Closed(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Load the second room
    /// </summary>
    public void LoadEventRoom()
    {
      // Only UserControl content receives the sub room. When the content is missing or is not a
      // UserControl, the method returns before the Interaction-mode check, so the description
      // panel stays visible.
      ContentControl c = this.ControlContactMerge;
      if (c != null)
      {
        UserControl u = c.Content as UserControl;
        if (u == null)
        {
          return;
        }
        if (u is ISubRoom)
        {
          ((ISubRoom)u).SubRoom = this.SubRoom;
        }
        if (Model.MergeModeSelection == MergeMode.Interaction)
        {
          MergeDescriptionPanel.Visibility = System.Windows.Visibility.Collapsed;
        } 
     }
    }

    /// <summary>
    /// This methode close dialog box. 
    /// </summary>
    public void CloseDlg()
    {
      Close();
    }

    public void CancelDlg()
    {
      Close();
    }

    /// <summary>
    /// Create the view.
    /// </summary>
    public void Create()
    {
      #region Event Register

      // Both subscriptions use the publisher thread and keep a strong reference to this window, so
      // they stay live until Destroy removes them. The handlers move to the UI thread themselves.
      this.subscriptionTokenInactivityDetected = this.eventAggregator.GetEvent<InactivityDetectedEvent>().Subscribe(this.InactivityDetectedHandler, ThreadOption.PublisherThread, true);

      this.container.Resolve<IThemeManager>().Register(this);

      IContactMergeWindowModel model = this.Model;
      // The model receives the same Context as the window before the region views are created.
      model.Context = this.Context;

      // listening on the event
      this.subscriptionTokenActionEventHandler = this.eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);

      #endregion

      // Creates the views of MergeContactDirectoryRegion in this window; Destroy removes them.
      this.viewManager.InstantiateViewsInRegion(this, "MergeContactDirectoryRegion");

      // Runs last, so a stored size overrides the size set in the constructor.
      InitMemoValue();
    }

    public void Destroy()
    {
      // Reverses Create. SaveMemoValue runs before the inactivity subscription is removed, while
      // the window's actual size is still readable.
      this.eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(this.subscriptionTokenActionEventHandler);
      this.viewManager.RemoveAllViewsInRegion(this, "MergeContactDirectoryRegion");
      this.container.Resolve<IThemeManager>().Unregister(this);

      SaveMemoValue();

      this.eventAggregator.GetEvent<InactivityDetectedEvent>().Unsubscribe(this.InactivityDetectedHandler);
    }
    #endregion


    /// <summary>
    /// Returns the "View" entry when Context is a string-keyed dictionary and the entry is a
    /// string, and null otherwise. It is separate from Model.MergeModeSelection and only chooses
    /// which stored size option applies.
    /// </summary>
    private string GetMode()
    {
      IContactMergeWindowModel model = this.Model;
      var @params = Context as IDictionary<string, object>;
      if (@params != null)
      {
        string viewMode = @params.TryGetValue("View") as string;
        if (viewMode != null)
        {
          return viewMode;
        }
      }
      return null;
    }

    /// <summary>
    /// Restores the last size for the "MergeContact" or "MergeInteraction" view mode from
    /// ContactsOptions. For any other mode, or when ToolSize.GetSize returns false, the
    /// constructor's size remains. The minimum size is then reapplied from the same converted
    /// values the constructor used.
    /// </summary>
    private void InitMemoValue()
    {
      double w;
      double h;
      object maxValw = r.Convert(500.0, null, null, null);
      object maxValh = r.Convert(400.0, null, null, null);

      w = (double)maxValw;
      h = (double)maxValh;

      if (GetMode() == "MergeContact")
      {
        // GetSize assigns w and h through out parameters; Width and Height change only when it
        // returns true.
        if (ToolSize.GetSize(ContactsOptions.Default.SizeDialogMergeContact, out w, out h))
        {
          this.Width = w;
          this.Height = h;
        }
      }
      else if (GetMode() == "MergeInteraction")
      {
        if (ToolSize.GetSize(ContactsOptions.Default.SizeDialogMergeInteraction, out w, out h))
        {
          this.Width = w;
          this.Height = h;
        }
      }

      this.MinWidth = (double)maxValw;
      this.MinHeight = (double)maxValh;

      return;
    }

    /// <summary>
    /// Stores the actual size as "width;height" in the option that matches the mode; for example, a
    /// 640 by 480 window gives "640;480". Other modes store nothing, and nothing here persists
    /// ContactsOptions itself.
    /// </summary>
    private void SaveMemoValue()
    {
      if (GetMode() == "MergeContact")
      {
        ContactsOptions.Default.SizeDialogMergeContact = string.Format(CultureInfo.InvariantCulture, "{0};{1}", new object[]
          {
              this.ActualWidth.ToString(),
              this.ActualHeight.ToString()
          });
      }
      else if (GetMode() == "MergeInteraction")
      {
        ContactsOptions.Default.SizeDialogMergeInteraction = string.Format(CultureInfo.InvariantCulture, "{0};{1}", new object[]
          {
              this.ActualWidth.ToString(),
              this.ActualHeight.ToString()
          });
      }

      return;
    }

    /// <summary>
    /// Runs on the publisher thread, so it closes through CloseWindow, which switches to the UI
    /// thread when needed.
    /// </summary>
    private void InactivityDetectedHandler(object o)
    {
      log.Debug("Inactivity detected. Hide interaction window");
      CloseWindow();
    }

    /// <summary>
    /// The model
    /// </summary>
    public IContactMergeWindowModel Model
    {
      // Model is the DataContext viewed as IContactMergeWindowModel, so it reads null if
      // DataContext holds another type.
      get { return DataContext as IContactMergeWindowModel; }
      set { DataContext = value; }
    }

    #region GenericEvent Part


    /// <summary>
    /// Handle the event, the progress change for the asynchronous function
    /// will call this function
    /// </summary>
    /// <param name="EventObject">Event generic object</param>
    public void ActionEventHandler(object EventObject)
    {
      // Events can arrive on any thread. Off the UI thread, the handler re-posts itself to the
      // application dispatcher at Send priority and returns, so every control update below runs on
      // the UI thread. With no Application the event is dropped.
      if (Application.Current == null) return;
      if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
        return;
      }

      GenericEvent e = EventObject as GenericEvent;
      string ideContext = GestDictionnary.GetContextId(Context);

      if (e != null)
      {
        // This first pass ignores context and target: any "ContactHandling" event with a
        // "UCSConnection" action and exactly one bool parameter updates UCSConnectionOn in each
        // subscribed merge window.
        if (e.SourceId == "ContactHandling")
        {
          object[] actions = e.Action;
          int actionCount = actions.Length;
          int actionIndex = 0;
          while (actionIndex < actionCount)
          {
            GenericAction action = actions[actionIndex++] as GenericAction;
            if (action != null)
            {
              string actionName = action.Action as string;
              object[] parameters = action.Parameters;
              if (actionName != null)
              {
                if (actionName == "UCSConnection")
                {
                  if (parameters != null && parameters.Length == 1 && parameters[0] is bool)
                  {
                    this.UCSConnectionOn = (bool)parameters[0];
                  }
                }
              }
            }
          }
        }
      }


      if (e != null)
      {
        // This second pass accepts only events for this window: source id or context equal to this
        // context id, target "ContactMerge", and TargetId null or equal to SubRoom. A null
        // TargetId reaches every merge window in the context. Actions run in array order, so
        // DisableButton followed by EnableButton leaves the button enabled.
        if (e.SourceId == ideContext || e.Context == ideContext)
        {
          if (e.Target != null && e.Target == "ContactMerge")
          {
            if (e.TargetId == null || e.TargetId == this.SubRoom)
            {
              object[] actions = e.Action;
              int actionCount = actions.Length;
              int actionIndex = 0;

              while (actionIndex < actionCount)
              {
                GenericAction action = actions[actionIndex++] as GenericAction;
                if (action != null)
                {
                  string actionName = action.Action as string;
                  object[] parameters = action.Parameters;
                  if (actionName != null)
                  {
                    switch (actionName)
                    {
                      case "MergingWith":

                        if (parameters != null && parameters.Length == 1)
                        {
                          IGraphicContact GContact = parameters[0] as IGraphicContact;
                          // continue moves the while loop to the next action, skipping only this
                          // one.
                          if (GContact == null) continue;
                          GraphicContact = GContact;
                        }
                        break;
                      case "MergingThis":

                        // Requires exactly two parameters but reads only the first, as the
                        // interaction id.
                        if (parameters != null && parameters.Length == 2)
                        {
                          InteractionId = parameters[0] as string;
                          this.Title = TitleWindow;
                          OnPropertyChanged("TitleWindow");
                        }
                        break;

                      case "EnableButton":

                        if (parameters != null && parameters.Length == 1)
                        {
                          selectedContact = parameters[0] as IIWContact;
                          MergeButton.IsEnabled = true;
                        }
                        break;

                      case "DisableButton":

                        MergeButton.IsEnabled = false;
                        selectedContact = null;
                        break;

                      case "CloseMergeDialog":

                        // The flag is set before Close, so it is already true when closing
                        // handlers run.
                        this.MergeActionIsOK = true;
                        Close();
                        break;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

      #endregion

    #region Window Events handling

    /// <summary>
    /// this method handle the command
    /// </summary>
    private void ConnectCommandHandler(object parameter)
    {

    }

    private void CancelConnectionCommandHandler(object parameter)
    {

    }

    /// <summary>
    /// This method is handle the event closing the dialog box
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void InteractionsWindow_Closing(object sender, CancelEventArgs e)
    {
    }

    #region double clock for moving, and size
    private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // A double click executes the maximize command. A single press calls DragMove, which WPF
      // accepts only while the left button is down.
      if (e.ClickCount == 2)
        CustomWindowCommands.MaximizeWindow.Execute(null);
      else
        DragMove();
    }
    #endregion double clock for moving, and size

    /// <summary>
    /// Callable from any thread. Off the UI thread it re-posts itself asynchronously and returns,
    /// so exceptions from that later Close are not caught here. Exceptions from a direct Close are
    /// logged and not rethrown.
    /// </summary>
    private void CloseWindow()
    {
      try
      {
        if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
        {
          Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new CloseWindowDelegate(CloseWindow));
        }
        else
        {
          this.Close();
        }
      }
      catch (InvalidOperationException ex)
      {
          log.Error("InvalidOperationException exception while closing window. Exception is " + ex.ToString());
      }
      catch (Exception ex)
      {
          log.Error("Exception while closing window. Exception is " + ex.ToString());
      }
    }
    #endregion

    /// <summary>
    /// Custom window.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CustomWindow_KeyDown(object sender, KeyEventArgs e)
    {
      // Escape closes the window and is marked handled; other keys stay unhandled and keep
      // routing.
      switch (e.Key)   //I handle hot keys, because they don't work with no focused controls
      {
        case Key.Escape:
          e.Handled = true;
          this.Close();
          break;
        default:
          e.Handled = false;
          break;
      }
    }
  }
}
