/*
 * A modal message box window that callers open through the static Show overloads. Every overload
 * funnels into the seven-argument Show, which gets the window from the view manager, sets its
 * owner, fills it through MessageBoxChildWindow and blocks in ShowDialog. DisplayButtons maps the
 * requested button set onto three fixed buttons and stores each button's result as its
 * CommandParameter. A button click, the close button or Escape sets Result and closes the window.
 * The Closed handler then raises OnMessageBoxClosed, and Show returns Result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
    /// <summary>
    /// IWMessageBoxView
    /// </summary>
    public partial class IWMessageBoxView : CustomWindow, IIWMessageBoxView, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IWMessageBoxView"/> class.
        /// </summary>
        /// <param name="container"></param>
		/// <param name="viewManager"></param>
        /// <param name="log"></param>
        /// <param name="viewModel"></param>
        /// <param name="aggregator"></param>
        public IWMessageBoxView(IUnityContainer container, IViewManager viewManager, ILogger log, IIWMessageBoxViewModel viewModel, IEventAggregator aggregator)
        {
            // Model is backed by DataContext, so this assignment is what makes the view model
            // visible to the bindings.
            Model = viewModel;
            this.container = container;
            this.viewManager = viewManager;
            this.aggregator = aggregator;
            _maskResizeCursor = true;
            this.log = log.CreateChildLogger("IWMessageBox");
            this.log.Debug("IWMessageBoxView()");
            InitializeComponent();
            // Information is the default icon until MessageBoxChildWindow sets the requested one.
            IconMessage = MessageBoxIcon.Information;
            // NaN is WPF's Auto, so any fixed Width and Height from the markup are cleared.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
            btnYes.Focus();
        }

        #region public delegates

        public delegate void MessageBoxClosedDelegate(IWMessageBoxResult result);

        #endregion public delegates

        #region Implement EventHandler

        /// <summary>
        /// Raised from the Closed handler with the final Result. It has subscribers only if code
        /// attaches to this instance.
        /// </summary>
        public event MessageBoxClosedDelegate OnMessageBoxClosed;
        /// <summary>
        /// Written by Button_Click or the Escape handler just before Close, and read by Show after
        /// ShowDialog returns.
        /// </summary>
        public IWMessageBoxResult Result { get; set; }

        /// <summary>
        /// Overloads without a container use ContainerAccessPoint.Container and resolve the
        /// IViewManager from it. Overloads without a parent use the application's main window.
        /// </summary>
        public static IWMessageBoxResult Show(string message, IWMessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(ContainerAccessPoint.Container, ContainerAccessPoint.Container.Resolve<IViewManager>(),
                        Application.Current.MainWindow, null, message, buttons, icon);
        }

        public static IWMessageBoxResult Show(string message, string title, IWMessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(ContainerAccessPoint.Container, ContainerAccessPoint.Container.Resolve<IViewManager>(),
                        Application.Current.MainWindow, title, message, buttons, icon);
        }

        public static IWMessageBoxResult Show(Window parent, string message, string title, IWMessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(ContainerAccessPoint.Container, ContainerAccessPoint.Container.Resolve<IViewManager>(),
                        parent, title, message, buttons, icon);
        }
        public static IWMessageBoxResult Show(Window parent, string message, IWMessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(ContainerAccessPoint.Container, ContainerAccessPoint.Container.Resolve<IViewManager>(),
                        parent, null, message, buttons, icon);
        }

        /// <summary>
        /// Same as the four-argument parent overload, but with MessageBoxIcon.None, which the
        /// converter shows with the Info entry.
        /// </summary>
        public static IWMessageBoxResult Show(Window parent, string message, IWMessageBoxButtons buttons)
        {
            return Show(parent, message, buttons, MessageBoxIcon.None);
        }

        public static IWMessageBoxResult Show(IUnityContainer container, IViewManager viewManager, Window parent, string message, IWMessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(container, viewManager, parent, null, message, buttons, icon);
        }

        /// <summary>
        /// A null title is replaced by a translated default. The call blocks until the box closes
        /// and returns None if the shell's view is not a window that implements IIWMessageBoxView.
        /// </summary>
        public static IWMessageBoxResult Show(IUnityContainer container, IViewManager viewManager, Window parent, string title, string message, IWMessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // If the view created for the shell is not a Window, newChild is null and the method
            // ends by returning None.
            Window newChild = viewManager.InstantiateShell("RootMessageBoxViewRegion", "IWMessageBoxView", "IWMessageBoxView", null)
                                                                .View as Window;
            // An owner is set only when the parent has been loaded. Otherwise the dialog opens
            // without an owner.
            if (parent != null && parent.IsLoaded)
            {
                // If assigning Owner throws either of the two caught exceptions, the box is still
                // shown, just unowned.
                try
                {
                    if (newChild != null)
                    {
                        // A WPF window stays in front of its owner. When the main window is
                        // topmost it becomes the owner, so the dialog is not hidden behind it.
                        if (Application.Current.MainWindow.Topmost)
                        {
                            newChild.Owner = Application.Current.MainWindow;
                        }
                        else
                        {
                            newChild.Owner = parent;
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
                catch (ArgumentException)
                {
                }
            }

            IIWMessageBoxView messageBoxChild = newChild as IIWMessageBoxView;

            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            // The "Title" value of the "Windows.ToolbarWindow" entry is used, with the literal
            // string as the fallback if the dictionary has no such entry.
            title = title ?? dictionary.Translate("Windows.ToolbarWindow", "Title", "Interaction Workspace", typeof(string)) as string;

            if (newChild != null && messageBoxChild != null)
            {
                messageBoxChild.MessageBoxChildWindow(title, message, buttons, icon);
                // ShowDialog returns only after Close. By then Button_Click or the Escape handler
                // has stored Result.
                newChild.ShowDialog();
                return messageBoxChild.Result;
            }
            return IWMessageBoxResult.None;
        }

        /// <summary>
        /// Removes the shell by the same name that Show passes to InstantiateShell.
        /// </summary>
        public static void DestroyBoxResult()
        {
            ContainerAccessPoint.Container.Resolve<IViewManager>().RemoveShell("IWMessageBoxView");
        }

        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; }

        #endregion Implement EventHandler

        #region Private member variables

        /// <summary>
        /// Registered under the same names as the CLR wrappers below, which also raise
        /// PropertyChanged for bindings that listen to INotifyPropertyChanged.
        /// </summary>
        private static DependencyProperty TextMessageProperty =
                    DependencyProperty.Register("TextMessage",
                                                typeof(string),
                                                typeof(IWMessageBoxView));

        private static DependencyProperty IconMessageProperty =
                    DependencyProperty.Register("IconMessage",
                                                typeof(MessageBoxIcon),
                                                typeof(IWMessageBoxView));

        private IUnityContainer container;
        private readonly IViewManager viewManager;
        private readonly IEventAggregator aggregator;
        private readonly ILogger log;

        /// <summary>
        /// Recorded by DisplayButtons. The close button and Escape read it to choose a result,
        /// because they have no CommandParameter of their own.
        /// </summary>
        private IWMessageBoxButtons buttonType;
        #endregion Private member variables

        #region IView Members

        /// <summary>
        /// Creation of a instance
        /// </summary>
        public void Create()
        {
            // Must be paired with Destroy, which unregisters the same instance.
            container.Resolve<IThemeManager>().Register(this);

            IIWMessageBoxViewModel vm = Model;
            // Model reads DataContext, so this reaches the view model passed to the constructor as
            // long as DataContext has not been replaced.
            vm.Context = Context;
        }

        /// <summary>
        /// Destroy of the instance
        /// </summary>
        public void Destroy()
        {
            container.Resolve<IThemeManager>().Unregister(this);
        }

        public void MessageBoxChildWindow(string title, string message, IWMessageBoxButtons buttons, MessageBoxIcon icon)
        {
               // Subscribing here means OnMessageBoxClosed fires with the final Result once the
               // window closes.
               this.Closed+= MessageBoxChildWindow_Closed;
               this.Title = title;
               this.TextMessage = message;
               DisplayButtons(buttons);
               this.IconMessage = icon;
        }

        /// <summary>
        /// Uses three buttons for every set. Hidden buttons are collapsed, and
        /// Commit_Buttons.Columns equals the number left visible. A case that does not set Content
        /// keeps the text the markup gives that button.
        /// </summary>
        private void DisplayButtons(IWMessageBoxButtons buttons)
        {
            this.buttonType = buttons;
            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            switch (buttons)
            {
                case IWMessageBoxButtons.Ok:
                       btnCancel.Visibility = Visibility.Collapsed; ;
                       btnCancel.CommandParameter = IWMessageBoxResult.Cancel;
                       btnNo.Visibility = Visibility.Collapsed;
                       btnNo.CommandParameter = IWMessageBoxResult.No;
                       btnYes.Visibility = Visibility.Visible;
                       btnYes.Content = dictionary.Translate("Windows.Common.Button.OK", "Content", "_OK", typeof(string)) as string;
                       btnYes.CommandParameter = IWMessageBoxResult.OK;
                       btnYes.IsDefault = true;
                       // One visible button, so the grid gets one column.
                       Commit_Buttons.Columns = 1;
                    break;
                case IWMessageBoxButtons.OkCancel:
                       btnCancel.Visibility = Visibility.Visible;
                       btnCancel.CommandParameter = IWMessageBoxResult.Cancel;
                       btnNo.Visibility = Visibility.Collapsed;
                       btnNo.CommandParameter = IWMessageBoxResult.No;
                       btnYes.Visibility = Visibility.Visible;
                       btnYes.Content = dictionary.Translate("Windows.Common.Button.OK", "Content", "_OK", typeof(string)) as string;
                       btnYes.CommandParameter = IWMessageBoxResult.OK;
                       btnYes.IsDefault = true;
                       Commit_Buttons.Columns = 2;
                    break;
                // Example: the buttons show Abort, Retry and Ignore, and return Abort, Retry and
                // Ignore, in three columns.
                case IWMessageBoxButtons.AbortRetryIgnore:
                       btnCancel.Visibility = Visibility.Visible;
                       btnCancel.Content =dictionary.Translate("Windows.Common.Button.Ignore", "Content", "_Ignore", typeof(string)) as string;
                       btnCancel.CommandParameter = IWMessageBoxResult.Ignore;
                       btnNo.Visibility = Visibility.Visible;
                       btnNo.Content = dictionary.Translate("Windows.Common.Button.Retry", "Content", "_Retry", typeof(string)) as string;
                       btnNo.CommandParameter = IWMessageBoxResult.Retry;
                       btnYes.Visibility = Visibility.Visible;
                       btnYes.Content = dictionary.Translate("Windows.Common.Button.Abort", "Content", "_Abort", typeof(string)) as string;
                       btnYes.CommandParameter = IWMessageBoxResult.Abort;
                       btnYes.IsDefault = true;
                       Commit_Buttons.Columns = 3;
                    break;
                case IWMessageBoxButtons.YesNoCancel:
                       btnCancel.Visibility = Visibility.Visible;
                       btnCancel.CommandParameter = IWMessageBoxResult.Cancel;
                       btnNo.Visibility = Visibility.Visible;
                       btnNo.CommandParameter = IWMessageBoxResult.No;
                       btnYes.Visibility = Visibility.Visible;
                       btnYes.CommandParameter = IWMessageBoxResult.Yes;
                       btnYes.IsDefault = true;
                       Commit_Buttons.Columns = 3;
                    break;
                case IWMessageBoxButtons.YesNo:
                       btnCancel.Visibility = Visibility.Collapsed;
                       btnCancel.CommandParameter = IWMessageBoxResult.Cancel;
                       btnNo.Visibility = Visibility.Visible;
                       btnNo.CommandParameter = IWMessageBoxResult.No;
                       btnYes.Visibility = Visibility.Visible;
                       btnYes.CommandParameter = IWMessageBoxResult.Yes;
                       btnYes.IsDefault = true;
                       Commit_Buttons.Columns = 2;
                    break;
                // btnYes is collapsed, so the visible pair is btnNo, relabelled Retry, and
                // btnCancel. Clicking btnNo returns Retry.
                case IWMessageBoxButtons.RetryCancel:
                       btnCancel.Visibility = Visibility.Visible;
                       btnCancel.CommandParameter = IWMessageBoxResult.Cancel;
                       btnNo.Visibility = Visibility.Visible;
                       btnNo.Content = dictionary.Translate("Windows.Common.Button.Retry", "Content", "_Retry", typeof(string)) as string;
                       btnNo.CommandParameter = IWMessageBoxResult.Retry;
                       btnYes.Visibility = Visibility.Collapsed;
                       btnYes.CommandParameter = IWMessageBoxResult.Retry;
                       btnYes.IsDefault = true;
                       Commit_Buttons.Columns = 2;
                    break;
                // An unrecognised value leaves the buttons as the markup defines them, but
                // buttonType is still stored.
                default:
                    break;
            }
        }

        public string TextMessage
        {
            get
            {
                return (string)GetValue(TextMessageProperty);
            }
            set
            {
                SetValue(TextMessageProperty, value);
                // SetValue already notifies dependency-property bindings. The extra event serves
                // listeners to INotifyPropertyChanged.
                OnPropertyChanged("TextMessage");
            }
        }

        public MessageBoxIcon IconMessage
        {
            get
            {
                return (MessageBoxIcon)GetValue(IconMessageProperty);
            }
            set
            {
                SetValue(IconMessageProperty, value);
                OnPropertyChanged("IconMessage");
            }
        }

        #endregion IView Members

        #region Events for buttons

        /// <summary>
        /// Handles the Click event of the dialog buttons.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button myButton = sender as Button;
            // The close button carries no result, so one is derived from buttonType. For example,
            // YesNo gives No and AbortRetryIgnore gives Ignore. This mirrors Escape except that an
            // unrecognised type gives None here but Cancel there.
            if (ButtonClose == myButton)
            {
                switch (buttonType)
                {
                    case IWMessageBoxButtons.Ok:
                        Result = IWMessageBoxResult.OK;
                        break;
                    case IWMessageBoxButtons.OkCancel:
                    case IWMessageBoxButtons.YesNoCancel:
                    case IWMessageBoxButtons.RetryCancel:
                        Result = IWMessageBoxResult.Cancel;
                        break;
                    case IWMessageBoxButtons.AbortRetryIgnore:
                        Result = IWMessageBoxResult.Ignore;
                        break;
                    case IWMessageBoxButtons.YesNo:
                        Result = IWMessageBoxResult.No;
                        break;
                    default:
                        Result = IWMessageBoxResult.None;
                        break;
                }
            }
            else
            {
                // Reads the result that DisplayButtons stored in CommandParameter. The cast
                // assumes every other button that raises this handler carries an
                // IWMessageBoxResult.
                if (myButton != null) Result = (IWMessageBoxResult)myButton.CommandParameter;
                else
                    Result = IWMessageBoxResult.None;
            }
            // Closing raises Closed, which triggers OnMessageBoxClosed, and ends the ShowDialog
            // call in Show.
            this.Close();
        }

        /// <summary>
        /// Handles the Closed event of the MessageBoxChildWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void MessageBoxChildWindow_Closed(object sender, EventArgs e)
        {
            if (OnMessageBoxClosed != null)
            {
                OnMessageBoxClosed(Result);
            }
        }

        /// <summary>
        /// DragMove needs the left button to be down, which this event guarantees, and lets the
        /// custom title bar move the window.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        #endregion Events for buttons

        #region The INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by TextMessage and IconMessage to raise PropertyChanged with their own names.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        #endregion

        #region IIWMessageBoxView implementation

        /// <summary>
        /// DataContext is the only storage, so a DataContext that is not an IIWMessageBoxViewModel
        /// reads back as null.
        /// </summary>
        public IIWMessageBoxViewModel Model
        {
            get { return DataContext as IIWMessageBoxViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region Keys events

        /// <summary>
        /// Acts only when the sender is this window type. Escape picks a result from buttonType and
        /// closes, like the close button.
        /// </summary>
        private void MyIWMessageBox_KeyDown(object sender, KeyEventArgs e)
        {
            IWMessageBoxView myWindow = sender as IWMessageBoxView;
            if (myWindow != null)
            {
                switch (e.Key)
                {
                    case Key.Escape:
                        e.Handled = true;

                        // Ok maps to OK, YesNo to No, AbortRetryIgnore to Ignore. Every other
                        // type, including unrecognised ones, maps to Cancel.
                        if (myWindow.buttonType == IWMessageBoxButtons.Ok)
                            this.Result = IWMessageBoxResult.OK;
                        else if (myWindow.buttonType == IWMessageBoxButtons.YesNo)
                            this.Result = IWMessageBoxResult.No;
                        else if (myWindow.buttonType == IWMessageBoxButtons.AbortRetryIgnore)
                            this.Result = IWMessageBoxResult.Ignore;
                        else
                            this.Result = IWMessageBoxResult.Cancel;

                        this.Close();
                        break;
                    default:
                        // Other keys stay unhandled, so they keep routing, for example to the
                        // default button.
                        e.Handled = false;
                        break;
                }
            }
        }
        #endregion
    }

    
}
