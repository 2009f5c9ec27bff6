/*
 * Renders an SMS/MMS conversation as WPF flow-document paragraphs for a mouse-over detail popup.
 * The constructor scales the rich text box from the EditorFontSize setting. Create then reads the
 * interaction from the Context dictionary, loads contextual options, initializes the view model
 * and subscribes to its Messages collection. Each added message is turned into paragraphs by
 * RenderMessages and appended to the current transcript section. Message bodies are split into
 * plain text, URL, email and phone pieces, and email or phone pieces become hyperlinks only when a
 * registered extension offers an action for them. Destroy undoes Create's subscriptions, and on
 * Loaded the view asks the container view to stop flashing for its case; a multi-value converter
 * returning session or page labels closes the file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon.Parse;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Platform.Commons.Logging;

using Tomers.WPF.Localization;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message;
using Torravan.Desktop.WPFCommon;
using ISmsMessage = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.ISmsMessage;
using SmsMessagePartyType = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessagePartyType;
using SmsMessageType = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessageType;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsMouseOverDetailView
{
    /// <summary>
    /// Interaction logic for InteractionSmsMouseOverDetailView.xaml
    /// </summary>
    public partial class InteractionSmsMouseOverDetailView : UserControl, IInteractionSmsMouseOverDetailView
    {
        /// <summary>
        /// Unity container used to resolve the global settings, the agent, the control extensions,
        /// the MMS helper and the event aggregator at the moment each one is needed.
        /// </summary>
        private IUnityContainer container;
        private IGlobalSetting globalSetting;
        private IThemeManager theManager = null;

        /// <summary>
        /// Created in the constructor with fixed arguments; Create reads only its
        /// remaining-character count and its current maximum size to build the counter text.
        /// </summary>
        private SmsTextStatistics smsTextStatistics;

        private int maxNumberOfSms;

        private ILogger log;

        private bool transcriptBackground = true;

        /// <summary>
        /// Converter that ConvertSizes applies to the font size and to the maximum height taken
        /// from settings.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();

        private CoreOptions coreOptions;


        private readonly IEventAggregator eventAggregator;

        private Section HistoricalTranscriptSection;
        /// <summary>
        /// Paragraph that createTranscriptSummary fills with runs in the system text color; the
        /// constructor sets its margin, padding and line height close to zero.
        /// </summary>
        private Paragraph transcriptSummaryParagraph;
        private Hyperlink showRelatedSmsLink;
        private Hyperlink hideRelatedSmsLink;

        private static Brush brushTranscriptDark = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E1F0F7"));
        private static Brush brushTranscriptLight = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F1F9FD"));

        /// <summary>
        /// Model is assigned before InitializeComponent, so the DataContext already holds the view
        /// model when the XAML is loaded and its bindings are first evaluated.
        /// </summary>
        public InteractionSmsMouseOverDetailView(IUnityContainer container, ISmsViewModel smsViewModel, IEventAggregator eventAggregator, ILogger log, IThemeManager theManager)
        {
            this.container = container;
            this.theManager = theManager;

            this.eventAggregator = eventAggregator;
            // The child logger is kept in the field, while the debug check just below uses the
            // logger that was passed in.
            this.log = log.CreateChildLogger("InteractionSmsMouseOverDetailView");
            if (log.IsDebugEnabled)
            {
                log.Debug(MethodInfo.GetCurrentMethod().DeclaringType.Name.ToString());
            }

            Model = smsViewModel;
            InitializeComponent();

            // NaN width and height let WPF size the control to its content instead of to a fixed
            // size.
            Width = Double.NaN;
            Height = Double.NaN;
            globalSetting = container.Resolve<IGlobalSetting>();
            RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
            double ratio = Convert.ToDouble(globalSetting.Get("EditorFontSize")) / 12;

            RichTextBoxRoot.MinWidth = RichTextBoxRoot.MinWidth * ratio;
            // MaxHeight is first converted and then multiplied by the ratio, unlike MinWidth,
            // which is only multiplied.
            RichTextBoxRoot.MaxHeight = ConvertSizes(RichTextBoxRoot.MaxHeight) * ratio;
            smsTextStatistics = new SmsTextStatistics(0, 160, 160, GSMCharset.EncodingType.SEVEN_BIT);
            maxNumberOfSms = OpenMediaOptions.Default.SmsMaxNumberOfSms;
            Model.WarningTextVisibility = Visibility.Hidden;
            Model.WarningMsgsVisibility = Visibility.Hidden;

            HistoricalTranscriptSection = new Section();
            HistoricalTranscriptSection.Margin = new Thickness(0, 0, 0, 10);

            showRelatedSmsLink = new Hyperlink();
            // Under a high-contrast theme every hyperlink and text run this view creates is forced
            // to white, here, in RenderMessages, in createTranscriptSummary and in the two brush
            // helpers.
            if (theManager.CurrentTheme.IsHighContrast)
            {
                showRelatedSmsLink.Foreground = Brushes.White;
            }
            hideRelatedSmsLink = new Hyperlink();

            if (theManager.CurrentTheme.IsHighContrast)
            {
                hideRelatedSmsLink.Foreground = Brushes.White;
            }

            transcriptSummaryParagraph = new Paragraph();
            transcriptSummaryParagraph.Margin = new Thickness(0);
            transcriptSummaryParagraph.Padding = new Thickness(0);
            transcriptSummaryParagraph.LineHeight = 0.005;
        }

        /// <summary>
        /// Subscribed in Create and removed in Destroy. It reapplies only the converted font size
        /// when EditorFontSize changes, so MinWidth and MaxHeight keep the ratio applied in the
        /// constructor.
        /// </summary>
        void globalSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditorFontSize")
            {
                RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
            }
        }

        /// <summary>
        /// Passes the size through r with null target type, parameter and culture and casts the
        /// result to double; the first assignment is overwritten before it is used.
        /// </summary>
        private double ConvertSizes(double originalSize)
        {
            double fontSize = originalSize;
            fontSize = (double)r.Convert(originalSize, null, null, null);
            return fontSize;
        }

        /// <summary>
        /// Set by the host before Create; Create and StopFlash read it as a string-keyed dictionary
        /// holding Interaction and Case entries.
        /// </summary>
        public object Context
        {
            get; set;
        }

        /// <summary>
        /// Has to run before messages arrive: it installs the collection handler and sets
        /// coreOptions, which RenderMessages reads for its URL, email and phone patterns. The
        /// interaction is stored on the model first because the contextual options and
        /// Model.Initialize both take it.
        /// </summary>
        public void Create()
        {
            Model.Messages.CollectionChanged += new NotifyCollectionChangedEventHandler(Messages_CollectionChanged);

            globalSetting.PropertyChanged += new PropertyChangedEventHandler(globalSetting_PropertyChanged);

            // The Interaction entry is cast with as, so an entry of another type leaves
            // Model.Interaction null.
            var context = Context as IDictionary<string, object>;
            Model.Interaction = context.TryGetValue("Interaction") as IInteractionOpenMedia;

            coreOptions = CoreOptions.GetContextualInstance(Model.Interaction);

            Model.Initialize(Model.Interaction);

            // The counter text comes from the statistics object created in the constructor, so it
            // shows that object's initial remaining count and maximum size.
            string numberOfCharacterLeftForTextArea = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.CharactersRemaining", Localizable.Text, smsTextStatistics.numberOfCharRemaining, smsTextStatistics.currentSmsMaxSize);
            Model.CharacterRemainingString = numberOfCharacterLeftForTextArea;
            Model.IsSmsTextOkToSend = false;

            // Adds one empty system-colored run to the summary paragraph; each call adds another
            // run.
            createTranscriptSummary();
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegates for the same method and
        /// target compare equal. coreOptions is cleared last, and RenderMessages needs it, so
        /// rendering is only usable between Create and Destroy.
        /// </summary>
        public void Destroy()
        {
            Model.Messages.CollectionChanged -= new NotifyCollectionChangedEventHandler(Messages_CollectionChanged);
            globalSetting.PropertyChanged -= new PropertyChangedEventHandler(globalSetting_PropertyChanged);

            Model.Release();

            coreOptions = null;
        }

        /// <summary>
        /// The view model lives in DataContext, so the getter returns null whenever DataContext
        /// holds anything that is not an ISmsViewModel.
        /// </summary>
        public ISmsViewModel Model
        {
            get { return DataContext as ISmsViewModel; }
            set
            {
                DataContext = value;
            }
        }

        /// <summary>
        /// Builds a run with empty text in the configured system text color, or white under high
        /// contrast, and appends it to transcriptSummaryParagraph.
        /// </summary>
        private void createTranscriptSummary()
        {
            Brush colorSystem = OpenMediaOptions.Default.SmsSystemTextColor;

            if (theManager.CurrentTheme.IsHighContrast)
            {
                colorSystem = Brushes.White;
            }

            string text = "";
            Run run = new Run(text);
            run.Foreground = colorSystem;

            transcriptSummaryParagraph.Inlines.Add(run);
        }

        /// <summary>
        /// Collection changes may arrive on another thread. The handler re-invokes itself
        /// synchronously on the application dispatcher at Send priority and returns, so the
        /// document is only changed on the UI thread. Without an application or dispatcher the
        /// check is skipped and the work runs on the calling thread.
        /// </summary>
        private void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(Messages_CollectionChanged), sender, e);
                    return;
                }
            }

            IList<Paragraph> paragraphs = new List<Paragraph>();
            // Only Add is handled; removals, moves, replacements and resets leave the rendered
            // transcript unchanged.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action))
            {
                List<ISmsMessage> messages = new List<ISmsMessage>();
                // The foreach casts each new item to ISmsMessage, so an item of any other type
                // throws InvalidCastException.
                foreach (ISmsMessage message in e.NewItems)
                {
                    messages.Add(message);
                }
                // All messages of one change are rendered together and their paragraphs appended
                // in order, so a message with images contributes its text paragraph followed by
                // its image paragraph.
                RenderMessages(messages, out paragraphs);

                foreach (Paragraph para in paragraphs)
                {
                    CurrentTranscriptSection.Blocks.Add(para);
                }
            }
        }

        /// <summary>
        /// loadDate to check the Datetime of Header of each message , Only take date if Date !=Loaddate
        /// </summary>
        private DateTime loadDate = DateTime.Now;

        /// <summary>
        /// Turns each message into one or more paragraphs and returns them through the out list
        /// without touching the document; the caller decides where they go. Message types other
        /// than Message and System produce no paragraph.
        /// </summary>
        public void RenderMessages(IList<ISmsMessage> list, out IList<Paragraph> paragraphs)
        {
            // Placeholder 0 is the nickname and 1 the time or date: a nickname of Agent with time
            // 10:15:32 gives "[10:15:32] Agent: ".
            const string FORMAT_WITH_DATE = "[{1}] {0}: ";
            const string FORMAT_WITH_DATE_SYSTEM = "[{0}] ";

            paragraphs = new List<Paragraph>();

            foreach (ISmsMessage message in list)
            {
                string format = FORMAT_WITH_DATE;
                string tsFormatSystem = FORMAT_WITH_DATE_SYSTEM;

                // The option is read again for every message. With timestamps off, the nickname
                // prompt drops its time and system messages get an empty prompt.
                bool isTimeStampOK = OpenMediaOptions.Default.SmsTimeStamp;
                if (!isTimeStampOK)
                {
                    format = "{0}: ";
                    tsFormatSystem = "";
                }

                switch (message.Type)
                {
                    case SmsMessageType.Message:
                        {
                            Brush prompColor = GetBrushPromptColor(message.Party);
                            Brush textColor = GetBrushTextColor(message.Party);
                            string tooltip = "";
                            Paragraph paragraph = new Paragraph();
                            paragraph.LineHeight = 2;
                            string dt = message.Date.ToLongTimeString();
                            // The prompt shows the time of day only when the message falls on the
                            // same day as loadDate. Otherwise it shows the short date instead of
                            // the time. loadDate is set when the view is created, so only messages
                            // from other days get the date-only prompt.
                            if (loadDate.ToShortDateString() != message.Date.ToShortDateString()) { dt = message.Date.ToShortDateString(); }
                            string prompt = string.Format(format, message.Party.NickName, dt);
                            // The tooltip uses the full DateTime in its default formatting, so it
                            // carries both date and time even though the prompt shows only one of
                            // them; the text of every content piece is appended to it below.
                            tooltip = string.Format(format, message.Party.NickName, message.Date);

                            Run run = new Run(prompt);
                            run.Foreground = prompColor;
                            run.FontWeight = FontWeights.Bold;
                            paragraph.Inlines.Add(run);


                            // The body is split into typed pieces using the URL, email and phone
                            // expressions from coreOptions, which is why Create must have run
                            // before any rendering.
                            ICollection<TranscriptContent> result = ParseTranscript.Parse(message.Content, new List<TranscriptContentPattern>() 
                            { 
                                new TranscriptContentPattern() { Pattern = coreOptions.ExpressionURL, Type = TranscriptContentType.URL },
                                new TranscriptContentPattern() { Pattern = coreOptions.ExpressionEmailAddress, Type = TranscriptContentType.EmailAddress },
                                new TranscriptContentPattern() { Pattern = coreOptions.ExpressionPhoneNumber, Type = TranscriptContentType.PhoneNumber}
                            });

                            foreach (TranscriptContent content in result)
                            {
                                switch (content.Type)
                                {
                                    case TranscriptContentType.PlainText:
                                        run = new Run(content.Value);
                                        run.Foreground = textColor;

                                        paragraph.Inlines.Add(run);
                                        break;

                                    // URL pieces become hyperlinks without asking any extension;
                                    // NavigateUri is left null and the raw text is kept in Tag.
                                    case TranscriptContentType.URL:
                                        Hyperlink link = new Hyperlink();
                                        if (theManager.CurrentTheme.IsHighContrast)
                                        {
                                            link.Foreground = Brushes.White;
                                        }
                                        link.NavigateUri = null;
                                        link.Tag = content.Value;

                                        Run urlRun = new Run(content.Value);
                                        link.Inlines.Add(urlRun);
                                        
                                        paragraph.Inlines.Add(link);
                                        break;

                                    case TranscriptContentType.EmailAddress:
                                        // The context handed to each extension carries the agent's
                                        // employee id, the address as shown and the routing target
                                        // type.
                                        IDictionary<string, object> contextEmail = new Dictionary<string, object>();
                                        contextEmail.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);
                                        contextEmail.Add("Destination", content.Value);
                                        contextEmail.Add("TargetType", RoutingBasedTarget.AttributeExtensions);
                                        try
                                        {
                                            // Every registered extension is asked for display
                                            // actions on the email media, and null answers are
                                            // skipped. With no actions the address stays plain
                                            // text; otherwise it becomes a hyperlink whose tooltip
                                            // is translated from the first action's NameId with
                                            // the address as argument.
                                            IList<IInteractionControlExtension> extensions = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
                                            IList<RequestedAction> actions = new List<RequestedAction>();
                                            foreach (IInteractionControlExtension extension in extensions)
                                            {
                                                IList<RequestedAction> newActions = extension.RequestActions("email", ActionTarget.Display, contextEmail);
                                                if (newActions != null)
                                                {
                                                    actions.AddRange(newActions);
                                                }
                                            }

                                            if (actions.Count == 0)
                                            {
                                                run = new Run(content.Value);
                                                run.Foreground = textColor;

                                                paragraph.Inlines.Add(run);
                                            }
                                            else
                                            {
                                                Hyperlink emailLink = new Hyperlink();

                                                if (theManager.CurrentTheme.IsHighContrast)
                                                {
                                                    emailLink.Foreground = Brushes.White;
                                                }
                                                emailLink.ToolTip = LanguageDictionary.Current.TranslateFormat(actions[0].NameId, Localizable.ToolTip, content.Value);
                                                emailLink.NavigateUri = null;
                                                emailLink.Tag = content.Value;

                                                Run emailRun = new Run(content.Value);
                                                emailLink.Inlines.Add(emailRun);
                                                
                                                paragraph.Inlines.Add(emailLink);
                                            }
                                        }
                                        catch (Exception e1)
                                        {
                                            // A failure while resolving or asking the extensions
                                            // is logged and the address falls back to plain text,
                                            // so the piece still appears in the paragraph.
                                            log.Error("TranscriptContentType.EmailAddress Exception", e1);

                                            run = new Run(content.Value);
                                            run.Foreground = textColor;

                                            paragraph.Inlines.Add(run);
                                        }

                                        break;

                                    case TranscriptContentType.PhoneNumber:
                                        IDictionary<string, object> contextPhone = new Dictionary<string, object>();
                                        contextPhone.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);
                                        // Destination is the number reduced to the supported
                                        // characters, while the visible text and Tag keep the
                                        // piece as it appeared in the message.
                                        contextPhone.Add("Destination", Utils.CleanContent(content.Value, coreOptions.ExpressionPhoneNumberSupportedChars));
                                        contextPhone.Add("TargetType", RoutingBasedTarget.AttributeExtensions);
                                        try
                                        {
                                            IList<IInteractionControlExtension> extensions = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
                                            IList<RequestedAction> actions = new List<RequestedAction>();
                                            foreach (IInteractionControlExtension extension in extensions)
                                            {
                                                // Same lookup as for email, but the media asked for
                                                // is voice; the fallbacks to plain text are the
                                                // same.
                                                IList<RequestedAction> newActions = extension.RequestActions("voice", ActionTarget.Display, contextPhone);
                                                if (newActions != null)
                                                {
                                                    actions.AddRange(newActions);
                                                }
                                            }

                                            if (actions.Count == 0)
                                            {
                                                run = new Run(content.Value);
                                                run.Foreground = textColor;

                                                paragraph.Inlines.Add(run);
                                            }
                                            else
                                            {
                                                Hyperlink phoneLink = new Hyperlink();
                                                if (theManager.CurrentTheme.IsHighContrast)
                                                {
                                                    phoneLink.Foreground = Brushes.White;
                                                }
                                                phoneLink.ToolTip = LanguageDictionary.Current.TranslateFormat(actions[0].NameId, Localizable.ToolTip, content.Value);
                                                phoneLink.NavigateUri = null;
                                                phoneLink.Tag = content.Value;

                                                Run phoneRun = new Run(content.Value);
                                                phoneLink.Inlines.Add(phoneRun);
                                                paragraph.Inlines.Add(phoneLink);
                                            }
                                        }
                                        catch (Exception e2)
                                        {
                                            log.Error("TranscriptContentType.PhoneNumer Exception", e2);

                                            run = new Run(content.Value);
                                            run.Foreground = textColor;

                                            paragraph.Inlines.Add(run);
                                        }
                                        break;
                                }
                                // Each piece's raw text is appended whatever its type, so the
                                // tooltip repeats the whole message body after the prompt.
                                tooltip += content.Value;
                            }

                            // The tooltip is attached only for messages from another day with
                            // timestamps enabled, where the prompt shows just the date and the
                            // time is otherwise not visible.
                            if (loadDate.ToShortDateString() != message.Date.ToShortDateString())
                            {
                                if (isTimeStampOK)
                                {
                                    paragraph.ToolTip = tooltip;
                                }
                            }

                            paragraphs.Add(paragraph);

                            // Images go into a separate paragraph after the text paragraph, which
                            // is already in the list, so an exception here drops only the images
                            // and is logged.
                            if ((message.ImagesContent != null) && (message.ImagesContent.Count > 0))
                            {
                                try
                                {
                                    Paragraph paragraphImages = new Paragraph();
                                    ControlTemplate template = TryFindResource("ImageListTemplate") as ControlTemplate;
                                    DataTemplate itemTemplate = TryFindResource("ImageListItemTemplate") as DataTemplate;
                                    // If either template resource cannot be found, no image
                                    // paragraph is added.
                                    if ((template != null) && (itemTemplate != null))
                                    {
                                        ListBox imagesListBox = new ListBox();
                                        List<BitmapSource> images = new List<BitmapSource>();
                                        foreach (string imageUrl in message.ImagesContent.Keys)
                                        {
                                            // Keys are image URLs and values are what the MMS
                                            // helper turns into bitmaps; a null bitmap is left out
                                            // of the list.
                                            BitmapSource bmpSource = container.Resolve<IMmsHelper>().GetImageSource(message.ImagesContent[imageUrl]);
                                            if (bmpSource != null)
                                            {
                                                images.Add(bmpSource);
                                            }
                                        }
                                        // The list box gets the two templates found above;
                                        // SnapsToDevicePixels aligns its rendering to device
                                        // pixels.
                                        imagesListBox.ItemsSource = images;
                                        imagesListBox.SnapsToDevicePixels = true;
                                        imagesListBox.Template = template;
                                        imagesListBox.ItemTemplate = itemTemplate;
                                        paragraphImages.Inlines.Add(imagesListBox);
                                        paragraphs.Add(paragraphImages);
                                    }
                                }
                                catch (Exception e2)
                                {
                                    log.Error("TranscriptContentType.ImageContent Exception", e2);
                                }
                            }

                            break;
                        }

                    case SmsMessageType.System:
                        {
                            // System messages use the prompt brush for both the timestamp and the
                            // text, and their content is not parsed for links.
                            Brush prompColor = GetBrushPromptColor(message.Party);

                            Paragraph paragraph = new Paragraph();
                            paragraph.LineHeight = 2;
                            string dt = message.Date.ToLongTimeString();
                            if (loadDate.ToShortDateString() != message.Date.ToShortDateString()) { dt = message.Date.ToShortDateString(); }
                            // With timestamps on this gives, for example, "[10:15:32] "; with them
                            // off the format is empty and so is the bold run.
                            var prompt = String.Format(tsFormatSystem, dt);

                            Run run = new Run(prompt);
                            run.FontWeight = FontWeights.Bold;
                            run.Foreground = prompColor;
                            paragraph.Inlines.Add(run);

                            prompt = message.Content;
                            run = new Run(prompt);
                            run.Foreground = prompColor;
                            paragraph.Inlines.Add(run);

                            if (loadDate.ToShortDateString() != message.Date.ToShortDateString())
                            {
                                if (isTimeStampOK)
                                {
                                    // As for regular messages, the tooltip pairs the full DateTime
                                    // with the text and is set only for messages from another day.
                                    prompt = String.Format(tsFormatSystem, message.Date);
                                    prompt += message.Content;

                                    paragraph.ToolTip = prompt;
                                }
                            }

                            paragraphs.Add(paragraph);

                            break;
                        }
                }
            }
        }
        
        /// <summary>
        /// Handler for the control's Loaded event: once the detail view is loaded, flashing for its
        /// case is stopped.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            StopFlash();
        }

        /// <summary>
        /// High contrast overrides everything with white; a null party, a System party or an
        /// unlisted type gets the system text color. The initial agent color is overwritten by
        /// every branch of the switch.
        /// </summary>
        private Brush GetBrushPromptColor(ISmsMessageParty party)
        {
            if (theManager.CurrentTheme.IsHighContrast)
            {
                return Brushes.White;
            }
            if (party == null)
            {
                return OpenMediaOptions.Default.SmsSystemTextColor;
            }
            Brush prompColor = OpenMediaOptions.Default.SmsAgentPromptColor;

            switch (party.PartyType)
            {
                case SmsMessagePartyType.Agent:
                    prompColor = OpenMediaOptions.Default.SmsAgentPromptColor;
                    break;

                case SmsMessagePartyType.OtherAgent:
                    prompColor = OpenMediaOptions.Default.SmsOtherAgentPromptColor;
                    break;

                case SmsMessagePartyType.Client:
                    prompColor = OpenMediaOptions.Default.SmsClientPromptColor;
                    break;

                case SmsMessagePartyType.System:
                default:
                    prompColor = OpenMediaOptions.Default.SmsSystemTextColor;
                    break;
            }

            return prompColor;
        }

        /// <summary>
        /// Same decision order as GetBrushPromptColor, but it returns the body text colors for each
        /// party type.
        /// </summary>
        private Brush GetBrushTextColor(ISmsMessageParty party)
        {
            if (theManager.CurrentTheme.IsHighContrast)
            {
                return Brushes.White;
            }

            if (party == null)
            {
                return OpenMediaOptions.Default.SmsSystemTextColor;
            }

            Brush textColor = OpenMediaOptions.Default.SmsAgentTextColor;

            switch (party.PartyType)
            {
                case SmsMessagePartyType.Agent:
                    textColor = OpenMediaOptions.Default.SmsAgentTextColor;
                    break;

                case SmsMessagePartyType.OtherAgent:
                    textColor = OpenMediaOptions.Default.SmsOtherAgentTextColor;
                    break;

                case SmsMessagePartyType.Client:
                    textColor = OpenMediaOptions.Default.SmsClientTextColor;
                    break;

                case SmsMessagePartyType.System:
                default:
                    textColor = OpenMediaOptions.Default.SmsSystemTextColor;
                    break;
            }

            return textColor;
        }
        
        /// <summary>
        /// Stop flash.
        /// </summary>
        /// <remarks>
        /// Stop flashing only when sms mouse over detail view is called.
        /// </remarks>
        private void StopFlash()
        {
            //Stop flashing - SMS Mouse over will stop flashing
            var context = Context as IDictionary<string, object>;
            // Nothing is published unless Context is a dictionary holding an ICase with a
            // non-empty CaseId.
            string strCaseId = null;

            if (context != null)
            {
                ICase currentCase = context.TryGetValue("Case") as ICase;

                if (currentCase != null)
                {
                    strCaseId = currentCase.CaseId;
                }
            }

            if (!string.IsNullOrEmpty(strCaseId))
            {
                //Tell the main window-view to stop flashing
                IEventAggregator eventAgg = container.Resolve<IEventAggregator>();
                // The event targets the container view with a UserControlBlinking action whose
                // single parameter is a dictionary asking to stop flashing on all user controls;
                // the case id is sent both as the event context and inside that dictionary.
                eventAgg.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    TargetId = null,
                    Context = strCaseId,
                    Action = new GenericAction[]
                    { 
                        new GenericAction
                        {                                                                        
                            Action = "UserControlBlinking",
                            Parameters = new object[] {new Dictionary<string,object>(){{"Command", "StopFlash"},
                                                          {"UserControl", "All"},
                                                          {"CaseId", strCaseId}}}}
                    }
                });
            }
        }
    }

    #region Converters

    /// <summary>
    /// values[0] and values[1] are expected as boxed doubles and values[2] as an optional
    /// interaction; unboxing anything other than a double throws InvalidCastException.
    /// </summary>
    public class ChatMaxValueVisibilityConverter : IMultiValueConverter
    {
        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string session = "Session";

            IInteractionOpenMedia im = values[2] as IInteractionOpenMedia;
            if (im != null)
            {
                if (im.MediaType == "sms" || im.MediaType == "mms") { session = "Page"; }
            }

            // Returns "True" when the first value is below the second; otherwise "Page" for sms or
            // mms interactions and "Session" for any other or missing interaction. For 5 and 10
            // the result is "True"; for 10 and 10 on an sms it is "Page".
            if (!((Double)values[0] < (Double)values[1]))
            {
                return session;
            }
            else
            {
                return "True";
            }
        }

        /// <summary>
        /// Conversion back is not supported: a single Binding.DoNothing is returned whatever the
        /// number of target types.
        /// </summary>
        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { Binding.DoNothing };
        }
    }
    #endregion
}
