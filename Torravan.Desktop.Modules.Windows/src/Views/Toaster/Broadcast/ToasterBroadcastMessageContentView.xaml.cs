/*
 * Shows one broadcast message inside a toaster window, with its view model as DataContext. Context
 * must be set before Create is called. Create copies the message and the allowed custom-data keys
 * from Context, sets the window title and registers with the theme manager. It then builds one
 * bound text block per configured property, loads the type icon and subscribes to
 * GenericViewEvent. Destroy undoes the subscription and the theme registration. One button runs
 * the view model's show command and closes the toaster; the other only closes it.
 */
#region namespace

using System;
using System.IO;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Media;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.Commons.Logging;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Core.Model.Broadcast;

#endregion

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
    public partial class ToasterBroadcastMessageContentView : UserControl, IToasterBroadcastMessageContentView, IView, INotifyPropertyChanged
    {
        /// <summary>
        /// Used in this view only to resolve the theme manager in Create and Destroy.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        private ILogger log;

        #region Constructors

        public ToasterBroadcastMessageContentView(IUnityContainer container, IToasterBroadcastMessageContentViewModel model, IEventAggregator eventAggregator, ILogger log)
        {
            // Model lives in DataContext rather than in a field. Every binding of this view,
            // including those made in ShowProperties, therefore resolves against it.
            Model = model;
            this.container = container;
            this.log = log.CreateChildLogger("ToasterBroadcastMessageContentView");

            this.eventAggregator = eventAggregator;
            InitializeComponent();

            // NaN for Width and Height means no fixed size in WPF, so the control sizes itself
            // from its content and its container.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }

        #endregion

        #region IView implementation

        /// <summary>
        /// Expected to be an IDictionary&lt;string, object&gt; holding "Message" (an
        /// IBroadcastMessage) and "CustomData" (a collection of custom-data keys). It is read only
        /// in Create.
        /// </summary>
        public object Context { get; set; }

        public void Create()
        {
            #region Initialization

            // If Context is not such a dictionary, nothing is copied and Model.Message keeps its
            // earlier value. A Dictionary that lacks either key throws KeyNotFoundException from
            // the indexer. An entry of the wrong type becomes null through the as casts.
            System.Collections.Generic.IDictionary<string, object> dictionary =
                this.Context as System.Collections.Generic.IDictionary<string, object>;

            if (dictionary != null)
            {
                // Assigning Message makes the view model compute its localized priority, type
                // display name and priority colour. The title below and the property bindings then
                // read these values.
                Model.Message = dictionary["Message"] as IBroadcastMessage;
                PossibleCustomData = dictionary["CustomData"] as System.Collections.Generic.ICollection<string>;
            }

            // The title is set only on a parent window that implements IToasterMessageWindow; any
            // other parent, or none, leaves it untouched.
            IToasterMessageWindow window = Torravan.Desktop.Modules.Windows.Common.DimSize.ToolsWindow.FindParent<Window>(this) as IToasterMessageWindow;
            if (window != null)
            {
                window.SummaryTitle = Model.MessageTypeDisplayName;
            }

            #endregion

            // Destroy resolves IThemeManager again to unregister this view, which pairs it with
            // this registration.
            IThemeManager themeManager = container.Resolve<IThemeManager>();
            themeManager.Register(this);

            // Runs after the message has been copied in, because the cases read Model.Message or
            // bind to view model values derived from it.
            ShowProperties();

            try
            {
                // The icon path comes from the raw message type and is relative to the current
                // working directory: type "Alert" loads "./Images/Alert.png". A missing or
                // unreadable file throws and lands in the catch below.
                System.Drawing.Image image = System.Drawing.Image.FromFile("./Images/" + Model.Message.MessageType + ".png");
                System.Windows.Media.Imaging.BitmapImage source = null;
                source = new System.Windows.Media.Imaging.BitmapImage();
                source.BeginInit();
                // The GDI+ image is re-encoded as PNG into a byte array, and the BitmapImage
                // decodes from a memory stream over those bytes.
                source.StreamSource = new MemoryStream(ConvertImageToByteArray(image));
                source.EndInit();
                // Freezing makes the bitmap read-only. In WPF that lets it be shared across
                // threads and drops its change tracking.
                if (source.CanFreeze)
                {
                    source.Freeze();
                }

                ImgIcon.Source = source;
            }
            catch (System.Exception exception)
            {
                log.Error("Use DefaultImageBroadcast, Exception", exception);
                // FindResource searches this control's resources and then upward, and throws if
                // the key is found nowhere.
                ImgIcon.Source = this.FindResource("DefaultImageBroadcast") as ImageSource;
            }

            // Subscribed last, so the handler only runs on a fully set-up view. Destroy
            // unsubscribes the same ActionEventHandler method.
            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler);
        }

        public void Destroy()
        {
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            IThemeManager themeManager = container.Resolve<IThemeManager>();
            themeManager.Unregister(this);
        }

        #endregion

        #region IToasterBroadcastMessageContentView Implementation

        public IToasterBroadcastMessageContentViewModel Model
        {
            get
            {
                // Returns null when DataContext holds anything other than an
                // IToasterBroadcastMessageContentViewModel.
                return this.DataContext as IToasterBroadcastMessageContentViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Keys that ShowProperties may show as custom properties; when this is null, no custom
        /// property is shown.
        /// </summary>
        public System.Collections.Generic.ICollection<string> PossibleCustomData { get; set; }

        #endregion

        #region Custom Events

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the image as PNG into a growable in-memory stream and returns a copy of its
        /// contents, sized to exactly the bytes written.
        /// </summary>
        private static byte[] ConvertImageToByteArray(System.Drawing.Image img)
        {
            MemoryStream ms = new MemoryStream();

            img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

            return ms.ToArray();
        }

        private void ToasterBroadcastMessageContentView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Passed to WindowsOptions.Default.BroadcastMessageToasterSummary. The array it returns
        /// decides which properties ShowProperties shows and in what order.
        /// </summary>
        private static readonly string[] defaultProperties = { "Sender", "Priority", "Subject", "FewWords" };

        /// <summary>
        /// Adds one styled AutomatableTextBlock to PropertiesStackPanel for each property name, in
        /// the array's order. Each block binds its text and automation name to the view model, and
        /// its focusability to the AccessibilityVisualImpairmentProfile option. Properties with
        /// empty values are skipped, and so are unknown names not listed in PossibleCustomData.
        /// Only the first block added is bold. With the defaults and an empty Sender, Priority
        /// becomes the first, bold line, followed by Subject and FewWords if they are non-empty.
        /// </summary>
        private void ShowProperties()
        {
            string[] typeDataArray = WindowsOptions.Default.BroadcastMessageToasterSummary(defaultProperties);

            // Cleared only when a block is actually added, so a skipped property never takes the
            // bold style.
            bool first = true;

            foreach (string property in typeDataArray)
            {
                switch (property)
                {
                    case "Id":
                        // continue moves on to the next property name and leaves first unchanged.
                        if (String.IsNullOrEmpty(Model.Message.Id))
                            continue;

                        Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockId = new WPFCommon.Controls.AutomatableTextBlock();
                        textBlockId.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                        textBlockId.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "Message.Id");
                        textBlockId.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "Message.Id");
                        textBlockId.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                        this.PropertiesStackPanel.Children.Add(textBlockId);

                        if (first)
                        {
                            textBlockId.FontWeight = FontWeights.Bold;
                            first = false;
                        }
                        break;

                    case "Sender":
                        if (String.IsNullOrEmpty(Model.Message.Sender))
                            continue;
                        Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockSender = new WPFCommon.Controls.AutomatableTextBlock();
                        textBlockSender.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                        textBlockSender.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "Message.Sender");
                        textBlockSender.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "Message.Sender");
                        textBlockSender.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                        this.PropertiesStackPanel.Children.Add(textBlockSender);

                        if (first)
                        {
                            textBlockSender.FontWeight = FontWeights.Bold;
                            first = false;
                        }
                        break;

                    // Priority has no emptiness check, so it is always added. It shows the
                    // localized MessagePriority text, not the raw enum.
                    case "Priority":

                        Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockPriority = new WPFCommon.Controls.AutomatableTextBlock();
                        textBlockPriority.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                        textBlockPriority.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "MessagePriority");
                        textBlockPriority.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "MessagePriority");
                        textBlockPriority.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                        this.PropertiesStackPanel.Children.Add(textBlockPriority);

                        if (first)
                        {
                            textBlockPriority.FontWeight = FontWeights.Bold;
                            first = false;
                        }
                        break;

                    case "Subject":
                        if (String.IsNullOrEmpty(Model.Message.Subject))
                            continue;
                        Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockSubject = new WPFCommon.Controls.AutomatableTextBlock();                        
                        //Burst access: we need to set defauls accessibility properties for this ToasterView control
                        textBlockSubject.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "Subject");
                        textBlockSubject.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                        textBlockSubject.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "Message.Subject");
                        textBlockSubject.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "Message.Subject");
                        textBlockSubject.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                        this.PropertiesStackPanel.Children.Add(textBlockSubject);

                        if (first)
                        {
                            textBlockSubject.FontWeight = FontWeights.Bold;
                            first = false;
                        }
                        break;

                    case "FewWords":
                        if (String.IsNullOrEmpty(Model.Message.FewWords))
                            continue;
                        Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockFewWords = new WPFCommon.Controls.AutomatableTextBlock();
                        textBlockFewWords.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                        textBlockFewWords.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "Message.FewWords");
                        textBlockFewWords.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "Message.FewWords");
                        textBlockFewWords.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                        this.PropertiesStackPanel.Children.Add(textBlockFewWords);

                        if (first)
                        {
                            textBlockFewWords.FontWeight = FontWeights.Bold;
                            first = false;
                        }
                        break;

                    case "Topic":
                        if (String.IsNullOrEmpty(Model.Message.Topic))
                            continue;
                        Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockTopic = new WPFCommon.Controls.AutomatableTextBlock();
                        textBlockTopic.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                        textBlockTopic.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "Message.Topic");
                        textBlockTopic.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "Message.Topic");
                        textBlockTopic.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                        this.PropertiesStackPanel.Children.Add(textBlockTopic);

                        if (first)
                        {
                            textBlockTopic.FontWeight = FontWeights.Bold;
                            first = false;
                        }
                        break;

                    case "MessageType":
                        // The check uses the raw MessageType, but the text shown is the localized
                        // MessageTypeDisplayName from the view model.
                        if (String.IsNullOrEmpty(Model.Message.MessageType))
                            continue;
                        Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockMessageType = new WPFCommon.Controls.AutomatableTextBlock();
                        textBlockMessageType.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                        textBlockMessageType.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "MessageTypeDisplayName");
                        textBlockMessageType.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "MessageTypeDisplayName");
                        textBlockMessageType.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                        this.PropertiesStackPanel.Children.Add(textBlockMessageType);

                        if (first)
                        {
                            textBlockMessageType.FontWeight = FontWeights.Bold;
                            first = false;
                        }
                        break;

                    default:

                        // A name not handled above is shown only if PossibleCustomData lists it
                        // and the message's CustomData holds a non-empty value for it. Otherwise
                        // it is ignored.
                        if (this.PossibleCustomData != null && this.PossibleCustomData.Contains(property))
                        {
                            // This is custom property.
                            if (this.Model.Message.CustomData.ContainsKey(property))
                            {
                                string value = Model.Message.CustomData[property];
                                if (!String.IsNullOrEmpty(value))
                                {
                                    Torravan.Desktop.WPFCommon.Controls.AutomatableTextBlock textBlockCustomProperty = new WPFCommon.Controls.AutomatableTextBlock();
                                    textBlockCustomProperty.Style = this.FindResource("BrocastMessageToasterPropertyStyle") as System.Windows.Style;
                                    // An indexer binding path: key "Region" gives
                                    // "Message.CustomData[Region]", so the text follows that
                                    // dictionary entry through the view model.
                                    textBlockCustomProperty.SetBinding(System.Windows.Controls.TextBlock.TextProperty, "Message.CustomData[" + property + "]");
                                    textBlockCustomProperty.SetBinding(System.Windows.Automation.AutomationProperties.NameProperty, "Message.CustomData[" + property + "]");
                                    textBlockCustomProperty.SetBinding(System.Windows.UIElement.FocusableProperty, new System.Windows.Data.Binding("AccessibilityVisualImpairmentProfile") { Source = WindowsOptions.Default });
                                    this.PropertiesStackPanel.Children.Add(textBlockCustomProperty);

                                    if (first)
                                    {
                                        textBlockCustomProperty.FontWeight = FontWeights.Bold;
                                        first = false;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }

        private void ButtonShowBroadcastMessage_Click(object sender, RoutedEventArgs e)
        {
            // The command runs with the current message before the toaster is closed.
            this.Model.ShowBroadcastMessageCommand.Execute(Model.Message);
            IToasterMessageWindow parent = Torravan.Desktop.Modules.Windows.Common.DimSize.ToolsWindow.FindParent<Window>(this) as IToasterMessageWindow;
            if (parent != null)
            {
                parent.CloseWindow();
            }
        }
        private void ButtonDimissBroadcastMessage_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the enclosing toaster window; no command runs and the message goes
            // nowhere.
            IToasterMessageWindow parent = Torravan.Desktop.Modules.Windows.Common.DimSize.ToolsWindow.FindParent<Window>(this) as IToasterMessageWindow;
            if (parent != null)
            {
                parent.CloseWindow();
            }
        }

        /// <summary>
        /// Reacts only to a GenericEvent whose Target is "ToasterView" and which contains a
        /// "Remove" action. It then takes the first parameter of the first action as a notification
        /// id and compares it with this view's message id.
        /// </summary>
        private void ActionEventHandler(object EventObject)
        {
            GenericEvent eventObject = EventObject as GenericEvent;
            if (eventObject != null && eventObject.Target != null && eventObject.Target == "ToasterView")
            {
                if (eventObject.ContainsAction("Remove"))
                {
                    string notificationId = eventObject.Action[0].Parameters[0] as string;
                    if (notificationId == Model.Message.Id)
                    {
                    }
                }
            }
        }

        #endregion
    }
}
