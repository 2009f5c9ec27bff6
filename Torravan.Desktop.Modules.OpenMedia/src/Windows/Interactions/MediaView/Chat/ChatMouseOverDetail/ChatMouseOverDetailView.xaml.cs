/*
 * Turns chat messages reported by the view model's Messages collection into paragraphs of a rich
 * text document. Each party's prompt and text get their own colors, URLs, email addresses and
 * phone numbers become hyperlinks, and uploaded files are grouped by sender. Create must run after
 * Context is set: it subscribes to message and font-size changes, picks the CoreOptions whose
 * patterns the parser uses, then initializes the model, and Destroy undoes these steps. Message
 * handling is moved onto the application dispatcher, and each new paragraph is inserted before
 * LastParagraph, which keeps the typing and invitation notices at the end of the document. A
 * pushed URL's title is fetched on a separate thread and written back to its run through the
 * dispatcher.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Theming;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView;
using Torravan.Desktop.Modules.Windows.Event;

using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Parse;

using Torravan.Platform.Commons.Logging;

using Tomers.WPF.Localization;
using System.Threading;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.ChatMouseOverDetail
{
    /// <summary>
    /// Interaction logic for ChatMouseOverDetailView.xaml
    /// </summary>
    public partial class ChatMouseOverDetailView : UserControl, IChatMouseOverDetailView
    {
        #region Declaration

        /// <summary>
        /// Names given to the inlines kept in LastParagraph, so that the typing notice, the
        /// invitation notice and the line break between them can be found again by scanning its
        /// Inlines and then updated or removed in place instead of added twice.
        /// </summary>
        private const string LINEBREAK = "LineBreak";
        private const string RUN_INVITE = "RunInvite";
        private const string RUN_TYPING = "RunTyping";
        /// <summary>
        /// Child logger named after this view, created from the injected logger in the constructor
        /// and used for every warning and error below.
        /// </summary>
        private readonly ILogger log;
        /// <summary>
        /// Used on demand to resolve the global settings, the current agent, the interaction
        /// control extensions, attachment graphics and the event aggregator.
        /// </summary>
        private readonly IUnityContainer container;
        private IThemeManager theManager;

        /// <summary>
        /// Set by Create and cleared by Destroy; Messages_CollectionChanged reads its URL, email
        /// and phone expressions and its supported phone characters, so message rendering relies on
        /// Create having run first.
        /// </summary>
        private CoreOptions coreOptions;

        /// <summary>
        /// Resolved once in the constructor; its EditorFontSize entry sets the document font size,
        /// and its PropertyChanged event is subscribed only between Create and Destroy.
        /// </summary>
        private IGlobalSetting globalSetting;
        #region Chat Files

        /// <summary>
        /// Paragraph that received the most recent uploaded-file list; a later upload from the same
        /// party is appended to it instead of getting its own paragraph. Chat messages and
        /// idle-control notices set it back to null, so the next file after one of them starts a
        /// new group.
        /// </summary>
        private Paragraph CurentImageContainer;

        #endregion

        #endregion Declaration

        /// <summary>
        /// Convert the size according to the current EditorFontSize
        /// </summary>
        /// <param name="originalSize"></param>
        /// <returns></returns>
        private double ConvertSizes(double originalSize)
        {
            var fontSizeChangedSize = originalSize;
            // The size goes through the shared converter field with no target type, parameter or
            // culture; the cast on the next line requires a boxed double to come back, otherwise
            // the cast throws.
            var ret = r.Convert(originalSize, null, null, null);
            fontSizeChangedSize = (double) ret;

            return fontSizeChangedSize;
        }

        #region Construction

        /// <summary>
        /// Stores the view model as DataContext, then sizes the text box from the EditorFontSize
        /// setting: the font size is converted, and the minimum width and maximum height are scaled
        /// by the ratio of that setting to 12.
        /// </summary>
        public ChatMouseOverDetailView(IChatViewModel viewModel, ILogger log, IUnityContainer container, IThemeManager theManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ChatMouseOverDetailView");
            // Set before InitializeComponent, so the elements created there already inherit the
            // view model as their data context.
            Model = viewModel;
            this.theManager = theManager;
            InitializeComponent();
            // resolve dynamic Width and Height problem
            Width = double.NaN;
            Height = double.NaN;

            // The setting is read here at construction, so a font-size change before Create is
            // only picked up by the PropertyChanged handler once Create subscribes it.
            globalSetting = container.Resolve<IGlobalSetting>();

            RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
            // Example: an EditorFontSize of 18 gives 18 / 12 = 1.5, while a setting of 12 gives 1
            // and leaves the limits below unchanged.
            var conversionRatio = Convert.ToDouble(globalSetting.Get("EditorFontSize")) / 12;

            // Scales the MinWidth already present on RichTextBoxRoot; with a ratio of 1.5, a
            // minimum width of 200 becomes 300.
            RichTextBoxRoot.MinWidth = RichTextBoxRoot.MinWidth * conversionRatio;
            // MaxHeight is first passed through ConvertSizes and then multiplied by the ratio as
            // well, so both adjustments stack. This happens only once; later font-size changes
            // update FontSize alone.
            RichTextBoxRoot.MaxHeight = ConvertSizes(RichTextBoxRoot.MaxHeight) * conversionRatio;
        }

        #endregion Construction

        #region Callbacks
        /// <summary>
        /// Nickname of the party behind the latest chat message, pushed URL or file upload.
        /// FileUploaded compares against it to decide whether to print a sender header and whether
        /// to append to CurentImageContainer. It starts empty.
        /// </summary>
        private string LastSeenImagePartyNick = "";
        /// <summary>
        /// Subscribed in Create and removed in Destroy; only EditorFontSize is handled, and the
        /// width and height limits set in the constructor stay as they were.
        /// </summary>
        private void globalSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditorFontSize")
            {
                RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
            }
        }
        RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();
        #endregion

        #region IChatMouseOverDetailView

        /// <summary>
        /// Must hold an IDictionary&lt;string, object&gt; before Create and before the control is
        /// loaded, since both Create and StopFlash cast it and read entries from it: "Interaction"
        /// for Create and "Case" for StopFlash.
        /// </summary>
        public object Context
        {
            get; set;
        }

        /// <summary>
        /// Subscribes the message and setting handlers, chooses the CoreOptions the transcript
        /// parser needs, and only then initializes the model with the interaction from Context.
        /// </summary>
        public void Create()
        {
            Model.Messages.CollectionChanged += Messages_CollectionChanged;
            globalSetting.PropertyChanged += globalSetting_PropertyChanged;
            var dictionary = Context as IDictionary<string, object>;

            // When the context's "Interaction" entry is an IInteraction, the contextual options
            // are looked up for Model.Interaction; any other value falls back to
            // CoreOptions.Default with a warning.
            if (dictionary.TryGetValue("Interaction") is IInteraction)
            {
                coreOptions = CoreOptions.GetContextualInstance(Model.Interaction);
            }
            else
            {
                log.Warn("Use the CoreOptions.Default");
                coreOptions = CoreOptions.Default;
            }

            // The "as" cast passes null to Model.Initialize when the entry is not an
            // IInteractionOpenMedia; the second argument is always true here.
            Model.Initialize(dictionary.TryGetValue("Interaction") as IInteractionOpenMedia, true);
        }

        /// <summary>
        /// Reverses Create: it detaches both handlers, releases the model and clears coreOptions,
        /// so Create has to run again before new messages can be rendered.
        /// </summary>
        public void Destroy()
        {
            Model.Messages.CollectionChanged -= Messages_CollectionChanged;
            Model.Release();
            globalSetting.PropertyChanged -= globalSetting_PropertyChanged;
            coreOptions = null;
        }

        /// <summary>
        /// Backed by DataContext rather than a field; the getter returns null whenever DataContext
        /// holds something that is not an IChatViewModel.
        /// </summary>
        public IChatViewModel Model
        {
            get { return DataContext as IChatViewModel; }
            set { DataContext = value; }
        }

        #endregion

        /// <summary>
        /// Scrolls to the end at Loaded priority, so the scroll runs after the pending layout work,
        /// and then asks the container views to stop flashing for the current case.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(
                       new Action(() => RichTextBoxRoot.ScrollToEnd()),
                       System.Windows.Threading.DispatcherPriority.Loaded);

            StopFlash();
        }
        /// <summary>
        /// Renders each batch of added chat messages. Message and file entries become new
        /// paragraphs before LastParagraph, and typing and invitation notices are edited inside
        /// LastParagraph. After the batch, the document scrolls to its end.
        /// </summary>
        void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When raised off the UI thread, the handler re-posts itself with the same sender and
            // arguments at Normal priority and returns, so all document changes below run on the
            // dispatcher thread. Without a current Application it runs inline.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke the same using Dispatcher object
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                        new NotifyCollectionChangedEventHandler(Messages_CollectionChanged),
                                        sender, e);

                return;
            }

            // Only Add actions are rendered; Remove, Replace, Move and Reset leave the document
            // unchanged.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action))
            {
                // Each added item is a batch that is cast to IList<IChatMessage>. The cast sits
                // outside the per-message try, so any other item type is not caught here.
                foreach (var loopMessages in e.NewItems)
                {
                    foreach (var loopMessage in ((IList<IChatMessage>)loopMessages))
                    {
                        // A failure in one message is logged by the catch below, and the loop
                        // continues with the next message of the batch.
                        try
                        {
                            // Example with time stamps on: nickname "Guest" and time "3:04:05 PM"
                            // give the prompt "[3:04:05 PM] Guest: ", since {1} is the time and
                            // {0} the nickname.
                            string stampFormat = "[{1}] {0}: ";
                            string timeStampFormat = "[{0}] ";
                            // With time stamps off, the prompt becomes just "Guest: " and the time
                            // stamp used by system and pushed-URL lines becomes an empty string.
                            if (!OpenMediaOptions.Default.ChatTimeStamp)
                            {
                                stampFormat = "{0}: ";
                                timeStampFormat = "";
                            }

                            switch (loopMessage.Type)
                            {
                                // All four types share the same rendering. Only a real chat
                                // message updates LastSeenImagePartyNick, while each of them
                                // clears CurentImageContainer.
                                case ChatMessageType.Message:
                                case ChatMessageType.IdleControlAlert:
                                case ChatMessageType.IdleControlClose:
                                case ChatMessageType.IdleControlSet:
                                    if (loopMessage.Type == ChatMessageType.Message)
                                    {
                                        LastSeenImagePartyNick = loopMessage.Party.NickName;
                                    }
                                    var brushRolePrompt = GetBrushPromptColor(loopMessage.Party);
                                    var brushRoleText = GetBrushTextColor(loopMessage.Party);
                                    // Clearing the container means the next upload starts a new
                                    // file paragraph even when it comes from the same party.
                                    CurentImageContainer = null;

                                    Paragraph pMessage = new Paragraph();
                                    pMessage.LineHeight = 2;

                                    // The bold prompt uses the prompt brush, and the message body
                                    // that follows uses the separate text brush of the same party.
                                    var line = string.Format(stampFormat, loopMessage.Party.NickName, loopMessage.Date.ToLongTimeString());
                                    Run run = new Run(line);
                                    run.Foreground = brushRolePrompt;
                                    run.FontWeight = FontWeights.Bold;
                                    pMessage.Inlines.Add(run);


                                    // Splits the message content into typed segments using the
                                    // URL, email and phone expressions from coreOptions, plus an
                                    // emoji entry; the segments come back in the order they are
                                    // rendered.
                                    var contents = ParseTranscript.Parse(loopMessage.Content, new List<TranscriptContentPattern>()
			                            {
				                            new TranscriptContentPattern{ Pattern = coreOptions.ExpressionURL, Type = TranscriptContentType.Link },
				                            new TranscriptContentPattern{ Pattern = coreOptions.ExpressionEmailAddress, Type = TranscriptContentType.EmailAddress },
				                            new TranscriptContentPattern{ Pattern = coreOptions.ExpressionPhoneNumber, Type = TranscriptContentType.PhoneNumber },
			                                new TranscriptContentPattern{ Pattern = "", Type = TranscriptContentType.Emoji }
			                            });
                                    // Each segment becomes a run or a hyperlink appended in order,
                                    // so the paragraph reads like the original content. Segment
                                    // types without a case below add nothing.
                                    foreach (var loopContent in contents)
                                    {
                                        switch (loopContent.Type)
                                        {
                                            case TranscriptContentType.Text:
                                                line = loopContent.Value;
                                                run = new Run(line);
                                                run.Foreground = brushRoleText;
                                                pMessage.Inlines.Add(run);
                                                break;

                                            case TranscriptContentType.Emoji:
                                                line = loopContent.Value;
                                                run = new Run(line);
                                                run.Foreground = brushRoleText;
                                                // Emoji segments get the helper's font family and a
                                                // size converted through ConvertSizes, so they scale
                                                // with the editor font like the rest of the text.
                                                run.FontFamily = new FontFamily(EmojisHelper.FontName);
                                                run.FontSize = ConvertSizes(EmojisHelper.FontSize);
                                                pMessage.Inlines.Add(run);
                                                break;

                                            case TranscriptContentType.Link:
                                                // The matched URL is both the displayed text and the
                                                // Tag, and NavigateUri stays null. The foreground is
                                                // set only in high contrast; otherwise the hyperlink
                                                // keeps its default look.
                                                Hyperlink hyperLink = new Hyperlink();
                                                if (theManager.CurrentTheme.IsHighContrast)
                                                {
                                                    hyperLink.Foreground = Brushes.White;
                                                }
                                                hyperLink.NavigateUri = null;
                                                hyperLink.Tag = loopContent.Value;
                                                run = new Run(loopContent.Value);

                                                hyperLink.Inlines.Add(run);
                                                pMessage.Inlines.Add(hyperLink);
                                                break;

                                            case TranscriptContentType.EmailAddress:
                                                {
                                                    // The context handed to each extension names the
                                                    // current agent's employee ID as owner, the matched
                                                    // address as destination and AgentLogin as target
                                                    // type.
                                                    Dictionary<string, object> context = new Dictionary<string, object>();
                                                    // This Resolve sits outside the inner try, so a
                                                    // failure here reaches the per-message catch and the
                                                    // whole message is skipped instead of falling back
                                                    // to plain text.
                                                    context.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);
                                                    context.Add("Destination", loopContent.Value);
                                                    context.Add("TargetType", RoutingBasedTarget.AgentLogin);
                                                    try
                                                    {
                                                        // Every registered extension is asked for "email"
                                                        // actions on an agent interaction; the results are
                                                        // merged, and a null answer is skipped.
                                                        var extensions = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
                                                        var requestActions = new List<RequestedAction>();

                                                        foreach (var loopExtension in extensions)
                                                        {
                                                            var actions = loopExtension.RequestActions("email", ActionTarget.AgentInteraction, context);
                                                            if (actions != null)
                                                            {
                                                                requestActions.AddRange(actions);
                                                            }
                                                        }

                                                        // With no action available, the address is shown as
                                                        // plain text in the party's text color.
                                                        if (requestActions.Count == 0)
                                                        {
                                                            line = loopContent.Value;
                                                            run = new Run(line);
                                                            run.Foreground = brushRoleText;
                                                            pMessage.Inlines.Add(run);

                                                        }
                                                        // it has an extended hyperlink (directory, agent, email, etc.)
                                                        else
                                                        {
                                                            hyperLink = new Hyperlink();
                                                            if (theManager.CurrentTheme.IsHighContrast)
                                                            {
                                                                hyperLink.Foreground = Brushes.White;
                                                            }
                                                            // The tooltip comes from the first action's NameId,
                                                            // translated with its "ToolTip" key and the address
                                                            // as argument; the other actions only matter in
                                                            // making the list non-empty.
                                                            hyperLink.ToolTip = LanguageDictionary.Current.TranslateFormat(requestActions[0].NameId, "ToolTip", loopContent.Value);
                                                            hyperLink.NavigateUri = null;
                                                            hyperLink.Tag = loopContent.Value;
                                                            run = new Run(loopContent.Value);

                                                            hyperLink.Inlines.Add(run);
                                                            pMessage.Inlines.Add(hyperLink);
                                                        }
                                                    }
                                                    catch (Exception x)
                                                    {
                                                        // If resolving or querying the extensions throws,
                                                        // the error is logged and the address falls back to
                                                        // plain text, so the rest of the message still
                                                        // renders.
                                                        log.Error("TranscriptContentType.EmailAddress Exception", x);
                                                        line = loopContent.Value;
                                                        run = new Run(line);
                                                        run.Foreground = brushRoleText;
                                                        pMessage.Inlines.Add(run);
                                                    }
                                                }
                                                break;

                                            case TranscriptContentType.PhoneNumber:
                                                {
                                                    // Same flow as the email case, except that
                                                    // extensions are asked for "voice" actions and
                                                    // receive a cleaned number.
                                                    Dictionary<string, object> context = new Dictionary<string, object>();
                                                    context.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);
                                                    // Only the Destination given to the extensions
                                                    // passes through Utils.CleanContent with the
                                                    // supported phone characters; the displayed text and
                                                    // the Tag keep the raw match.
                                                    context.Add("Destination", Utils.CleanContent(loopContent.Value, coreOptions.ExpressionPhoneNumberSupportedChars));
                                                    context.Add("TargetType", RoutingBasedTarget.AgentLogin);
                                                    try
                                                    {
                                                        var extensions = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
                                                        var requestActions = new List<RequestedAction>();

                                                        foreach (var loopExtension in extensions)
                                                        {
                                                            var actions = loopExtension.RequestActions("voice", ActionTarget.AgentInteraction, context);
                                                            if (actions != null)
                                                            {
                                                                requestActions.AddRange(actions);
                                                            }
                                                        }

                                                        if (requestActions.Count == 0)
                                                        {
                                                            line = loopContent.Value;
                                                            run = new Run(line);
                                                            run.Foreground = brushRoleText;
                                                            pMessage.Inlines.Add(run);
                                                        }
                                                        else
                                                        {
                                                            hyperLink = new Hyperlink();
                                                            if (theManager.CurrentTheme.IsHighContrast)
                                                            {
                                                                hyperLink.Foreground = Brushes.White;
                                                            }
                                                            hyperLink.ToolTip = LanguageDictionary.Current.TranslateFormat(requestActions[0].NameId, "ToolTip", loopContent.Value);
                                                            hyperLink.NavigateUri = null;
                                                            hyperLink.Tag = loopContent.Value;
                                                            run = new Run(loopContent.Value);

                                                            hyperLink.Inlines.Add(run);
                                                            pMessage.Inlines.Add(hyperLink);
                                                        }
                                                    }
                                                    catch (Exception x)
                                                    {
                                                        // Extension failures are logged and the number is
                                                        // shown as plain text, as in the email case.
                                                        log.Error("TranscriptContentType.PhoneNumer Exception", x);
                                                        line = loopContent.Value;
                                                        run = new Run(line);
                                                        run.Foreground = brushRoleText;
                                                        pMessage.Inlines.Add(run);
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    // Inserting before LastParagraph instead of appending keeps
                                    // the typing and invitation notices as the last lines of the
                                    // document.
                                    Root.Blocks.InsertBefore(LastParagraph, pMessage);
                                    break;

                                case ChatMessageType.System:
                                    // System lines have no nickname prefix: a bold time stamp is
                                    // followed by a localized sentence, both drawn in the prompt
                                    // brush.
                                    var brushRole2 = GetBrushPromptColor(loopMessage.Party);

                                    // The message content picks the localization template; for
                                    // example, content "Left" selects
                                    // "Windows.ChatView.System.Left", whose "Text" entry is
                                    // formatted with the party's nickname.
                                    var templateName = "Windows.ChatView.System." + loopMessage.Content;

                                    Paragraph pSystem = new Paragraph();
                                    pSystem.LineHeight = 2;

                                    line = string.Format(timeStampFormat, loopMessage.Date.ToLongTimeString());
                                    Run run2 = new Run(line);
                                    run2.FontWeight = FontWeights.Bold;
                                    run2.Foreground = brushRole2;
                                    pSystem.Inlines.Add(run2);

                                    line = LanguageDictionary.Current.TranslateFormat(templateName, "Text", loopMessage.Party.NickName);
                                    run2 = new Run(line);
                                    run2.Foreground = brushRole2;
                                    pSystem.Inlines.Add(run2);

                                    Root.Blocks.InsertBefore(LastParagraph, pSystem);
                                    break;
                                case ChatMessageType.PushUrl:

                                    // A pushed URL line shows a bold time stamp, a localized
                                    // sentence naming the party, and a hyperlink whose text starts
                                    // as the URL itself.
                                    var brushRole3 = GetBrushPromptColor(loopMessage.Party);

                                    Paragraph pPushUrl = new Paragraph();
                                    pPushUrl.LineHeight = 2;

                                    line = string.Format(timeStampFormat, loopMessage.Date.ToLongTimeString());
                                    Run run3 = new Run(line);
                                    run3.Foreground = brushRole3;
                                    run3.FontWeight = FontWeights.Bold;

                                    pPushUrl.Inlines.Add(run3);
                                    // Save the nickname of the last party who seen an image,
                                    // and check it in future with new image to see if we needed to apeend this new image to an exsting container,
                                    // or create a new one
                                    LastSeenImagePartyNick = loopMessage.Party.NickName;

                                    line = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.System.PushedUrl", "Text", loopMessage.Party.NickName);
                                    run3 = new Run(line);
                                    run3.Foreground = brushRole3;
                                    pPushUrl.Inlines.Add(run3);

                                    // Null content is replaced with an empty string on the message
                                    // object itself, so the run, tooltip, Tag and title lookup all
                                    // receive a string.
                                    if (string.IsNullOrEmpty(loopMessage.Content))
                                    {
                                        loopMessage.Content = "";
                                    }
                                    line = loopMessage.Content;
                                    run3 = new Run(line);
                                    Hyperlink hyperLink1 = new Hyperlink();
                                    if (theManager.CurrentTheme.IsHighContrast)
                                    {
                                        hyperLink1.Foreground = Brushes.White;
                                    }

                                    hyperLink1.ToolTip = loopMessage.Content;
                                    // A new lowest-priority thread is started per pushed URL to
                                    // fetch its title through the model without blocking this
                                    // handler. The run first shows the raw URL, and its text is
                                    // replaced only if a non-empty title comes back.
                                    Thread t = new Thread(new ParameterizedThreadStart(SetHyperLinkText));
                                    t.Priority = ThreadPriority.Lowest;
                                    t.Start(new HyperLinkTextContext() { Run = run3, Url = loopMessage.Content, Model = Model });

                                    hyperLink1.NavigateUri = new Uri("http://www.torravan.com/");
                                    hyperLink1.Tag = loopMessage.Content;

                                    hyperLink1.Inlines.Add(run3);
                                    pPushUrl.Inlines.Add(hyperLink1);

                                    Root.Blocks.InsertBefore(LastParagraph, pPushUrl);
                                    break;
                                case ChatMessageType.TypingOn:
                                case ChatMessageType.MultipleTypingOn:
                                    // Typing notices use the system text color, or white in high
                                    // contrast, and are drawn in italics inside LastParagraph
                                    // instead of getting their own paragraph.
                                    var brushSystem = OpenMediaOptions.Default.ChatSystemTextColor;
                                    if (theManager.CurrentTheme.IsHighContrast)
                                    {
                                        brushSystem = System.Windows.Media.Brushes.White;
                                    }

                                    string typingMessage = "";
                                    // A multiple-typing notice formats its template with the
                                    // message content, and a single one formats it with the
                                    // party's nickname.
                                    if (loopMessage.Type == ChatMessageType.MultipleTypingOn)
                                    {
                                        typingMessage = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.TypingMessages", "Text", loopMessage.Content);
                                    }
                                    else
                                    {
                                        typingMessage = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.TypingMessage", "Text", loopMessage.Party.NickName);
                                    }

                                    LineBreak lBreak = null;
                                    Run runInvite = null;
                                    Run runTyping = null;
                                    // The scan keeps the last inline found for each name, which is
                                    // enough because the code below never adds a second inline
                                    // with the same name.
                                    foreach (Inline item in LastParagraph.Inlines)
                                    {
                                        if (item.Name == LINEBREAK)
                                        {
                                            lBreak = item as LineBreak;
                                        }
                                        else if (item.Name == RUN_INVITE)
                                        {
                                            runInvite = item as Run;
                                        }
                                        else if (item.Name == RUN_TYPING)
                                        {
                                            runTyping = item as Run;
                                        }
                                    }
                                    // add line break if invitation message is displayed. Should be the first
                                    if (runInvite != null && lBreak == null)
                                    {
                                        lBreak = new LineBreak() { Name = LINEBREAK };
                                        LastParagraph.Inlines.InsertBefore(runInvite, lBreak);
                                    }

                                    // add new typing message. Should be after line break
                                    if (runTyping == null)
                                    {
                                        runTyping = new Run() { Name = RUN_TYPING };
                                        if (lBreak != null)
                                        {
                                            LastParagraph.Inlines.InsertBefore(lBreak, runTyping);
                                        }
                                        else
                                        {
                                            LastParagraph.Inlines.Add(runTyping);
                                        }
                                    }
                                    // An existing typing run is reused and only its text and style
                                    // are replaced, so repeated typing notices update a single
                                    // line.
                                    runTyping.Text = typingMessage;
                                    runTyping.Foreground = brushSystem;
                                    runTyping.FontStyle = FontStyles.Italic;
                                    break;
                                case ChatMessageType.TypingOff:
                                    // Removes the typing run and its line break; an invitation
                                    // notice stays.
                                    ResetTyping();
                                    break;
                                case ChatMessageType.Invite:
                                case ChatMessageType.MultipleInvite:
                                    // Invitation notices share the typing notice's color rules and
                                    // go into the same LastParagraph layout, always after the line
                                    // break.
                                    var brushSystem1 = OpenMediaOptions.Default.ChatSystemTextColor;
                                    if (theManager.CurrentTheme.IsHighContrast)
                                    {
                                        brushSystem1 = System.Windows.Media.Brushes.White;
                                    }
                                    // The single-invite text is always built first and then
                                    // replaced when the type is MultipleInvite; both templates
                                    // take the message content as argument.
                                    string invitationMessage = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.InviteMessage", "Text", loopMessage.Content);
                                    if (loopMessage.Type == ChatMessageType.MultipleInvite)
                                    {
                                        invitationMessage = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.MultipleInviteMessage", "Text", loopMessage.Content);
                                    }

                                    LineBreak lBreak1 = null;
                                    Run runInvite1 = null;
                                    Run runTyping1 = null;
                                    foreach (Inline item in LastParagraph.Inlines)
                                    {
                                        if (item.Name == LINEBREAK)
                                        {
                                            lBreak1 = item as LineBreak;
                                        }
                                        else if (item.Name == RUN_INVITE)
                                        {
                                            runInvite1 = item as Run;
                                        }
                                        else if (item.Name == RUN_TYPING)
                                        {
                                            runTyping1 = item as Run;
                                        }
                                    }
                                    // add line break if typing message is displayed. Should be the last
                                    if (runTyping1 != null && lBreak1 == null)
                                    {
                                        lBreak1 = new LineBreak() { Name = LINEBREAK };
                                        LastParagraph.Inlines.InsertAfter(runTyping1, lBreak1);
                                    }

                                    // add new invitation message. Should be the first or after line break
                                    if (runInvite1 == null)
                                    {
                                        // A new invitation run is appended at the end; after a
                                        // typing run and its new break this gives
                                        // [typing][break][invite]. An existing run is only
                                        // updated.
                                        runInvite1 = new Run() { Name = RUN_INVITE };
                                        LastParagraph.Inlines.Add(runInvite1);
                                    }
                                    runInvite1.Text = invitationMessage;
                                    runInvite1.Foreground = brushSystem1;
                                    runInvite1.FontStyle = FontStyles.Italic;
                                    break;
                                case ChatMessageType.ResetInvite:
                                    // Removes the invitation run and the line break but leaves any
                                    // typing run. Unlike the other scans, the two tests here are
                                    // independent ifs, with the same result since an inline has
                                    // only one name.
                                    LineBreak lBreak2 = null;
                                    Run runInvite2 = null;
                                    foreach (Inline item in LastParagraph.Inlines)
                                    {
                                        if (item.Name == LINEBREAK)
                                        {
                                            lBreak2 = item as LineBreak;
                                        }
                                        if (item.Name == RUN_INVITE)
                                        {
                                            runInvite2 = item as Run;
                                        }
                                    }
                                    if (runInvite2 != null)
                                    {
                                        LastParagraph.Inlines.Remove(runInvite2);
                                    }
                                    if (lBreak2 != null)
                                    {
                                        LastParagraph.Inlines.Remove(lBreak2);
                                    }
                                    break;
                                case ChatMessageType.FileUploaded:
                                    // Uploaded files appear as a one-item list box. A run of
                                    // uploads from one party shares a single paragraph, and the
                                    // sender header is printed only when the uploader differs from
                                    // the last party seen.
                                    var brushRole4 = GetBrushPromptColor(loopMessage.Party);
                                    var brushRoleText4 = GetBrushTextColor(loopMessage.Party);

                                    Paragraph pFileUploaded = new Paragraph();
                                    pFileUploaded.LineHeight = 2;
                                    // Trace: after "Guest" sends a chat message,
                                    // LastSeenImagePartyNick is "Guest" and the container is null,
                                    // so Guest's first upload gets no header but a new paragraph.
                                    // Guest's second upload is appended to that paragraph, and an
                                    // upload from "Agent" then gets a header and a paragraph of
                                    // its own.
                                    if (LastSeenImagePartyNick != loopMessage.Party.NickName)
                                    {
                                        line = string.Format(stampFormat, loopMessage.Party.NickName, loopMessage.Date.ToLongTimeString());
                                        Run run4 = new Run(line);
                                        run4.Foreground = brushRole4;
                                        run4.FontWeight = FontWeights.Bold;
                                        pFileUploaded.Inlines.Add(run4);
                                        pFileUploaded.Inlines.Add(new LineBreak());
                                    }

                                    try
                                    {
                                        // Both templates are looked up through the resource tree.
                                        // If either is missing, nothing is rendered, and any
                                        // header built above is dropped with the unused paragraph.
                                        var atchListTmpl = TryFindResource("AttachmentsListTemplate") as ControlTemplate;
                                        var atchListItemTempl = TryFindResource("AttachmentsListItemTemplateNonImage") as DataTemplate;
                                        if ((atchListTmpl != null) && (atchListItemTempl != null))
                                        {
                                            var lb = new ListBox();

                                            var lstAtch = new List<ListViewItem>();

                                            // The list item's content is a newly resolved
                                            // IAttachmentGraphic shown with the non-image item
                                            // template; the list box gets the attachments list
                                            // template.
                                            var currentMessage = container.Resolve<IAttachmentGraphic>();

                                            var item = new ListViewItem();
                                            item.Content = currentMessage;
                                            item.ContentTemplate = atchListItemTempl;

                                            lstAtch.Add(item);

                                            lb.ItemsSource = lstAtch;
                                            lb.SnapsToDevicePixels = true;
                                            lb.Template = atchListTmpl;

                                            // Appending is allowed only when an open container
                                            // exists and the uploader matches the last party seen;
                                            // in that case pFileUploaded, which then has no
                                            // header, is left unused.
                                            if (CurentImageContainer != null && loopMessage.Party.NickName == LastSeenImagePartyNick)
                                            {
                                                CurentImageContainer.Inlines.Add(lb);
                                            }
                                            else
                                            {
                                                // A new file paragraph becomes the container for
                                                // later uploads and records the uploader, so a
                                                // following upload from the same party joins it.
                                                pFileUploaded.Inlines.Add(lb);
                                                CurentImageContainer = pFileUploaded;
                                                LastSeenImagePartyNick = loopMessage.Party.NickName;
                                                // note that we use Root and LastParagraph to be sure the message range is dispalyed
                                                // even in the case where someone is typing.
                                                Root.Blocks.InsertBefore(LastParagraph, pFileUploaded);
                                            }
                                        }
                                    } catch (Exception ex)
                                    {
                                        // Errors while building the file list are logged here
                                        // without reaching the per-message catch, so the batch
                                        // continues with its next message.
                                        log.Error("Chat File Presentation Exception", ex);
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The log always names the message type, and adds the content only for
                            // plain chat messages; "Unknown" covers the case where no message
                            // object is available.
                            var messageType = "Unknown";
                            var messageContent = "";
                            if (loopMessage != null)
                            {
                                messageType = loopMessage.Type.ToString();
                                if (loopMessage.Type == ChatMessageType.Message)
                                {
                                    messageContent = loopMessage.Content;
                                }
                            }
                            log.Error("Messages_CollectionChanged Type:'" + messageType + "' , Exception", ex);
                            if (!String.IsNullOrEmpty(messageContent))
                            {
                                log.ErrorFormat("Messages_CollectionChanged Content:'{0}'", messageContent);
                            }
                        }
                    }
                }

                // Scrolling once per batch at Loaded priority lets the new paragraphs lay out
                // before the view moves to the end.
                Application.Current.Dispatcher.BeginInvoke(
                 new Action(() => RichTextBoxRoot.ScrollToEnd()),
                 System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }

        /// <summary>
        /// Entry point to determine how a particular party should be displayed with custom properties for highlighting...
        /// </summary>
        /// <param name="party"></param>
        /// <returns></returns>
        private Brush GetBrushPromptColor(IChatMessageParty party)
        {
            if (theManager.CurrentTheme.IsHighContrast)
            {
                return Brushes.White;
            }

            if (party == null)
            {
                return OpenMediaOptions.Default.ChatSystemTextColor;
            }
            // This starting value is replaced in every branch of the switch below, so the switch
            // alone decides the result.
            Brush returnedBrush = OpenMediaOptions.Default.ChatAgentPromptColor;

            switch (party.PartyType)
            {
                case ChatMessagePartyType.Agent:
                    returnedBrush = OpenMediaOptions.Default.ChatAgentPromptColor;
                    break;
                case ChatMessagePartyType.OtherAgent:
                    returnedBrush = OpenMediaOptions.Default.ChatOtherAgentPromptColor;
                    break;
                case ChatMessagePartyType.Client:
                    returnedBrush = OpenMediaOptions.Default.ChatClientPromptColor;
                    break;
                case ChatMessagePartyType.System:
                default:
                    returnedBrush = OpenMediaOptions.Default.ChatSystemTextColor;
                    break;
            }

            return returnedBrush;
        }

        /// <summary>
        /// Entry point to determine how a particular party should be displayed with custom properties for highlighting...
        /// </summary>
        /// <param name="party"></param>
        /// <returns></returns>
        private Brush GetBrushTextColor(IChatMessageParty party)
        {
            if (theManager.CurrentTheme.IsHighContrast)
            {
                return Brushes.White;
            }

            if (party == null)
            {
                return OpenMediaOptions.Default.ChatSystemTextColor;
            }
            Brush returnedBrush = OpenMediaOptions.Default.ChatAgentTextColor;
            switch (party.PartyType)
            {
                case ChatMessagePartyType.Agent:
                    returnedBrush = OpenMediaOptions.Default.ChatAgentTextColor;
                    break;
                case ChatMessagePartyType.OtherAgent:
                    returnedBrush = OpenMediaOptions.Default.ChatOtherAgentTextColor;
                    break;
                case ChatMessagePartyType.Client:
                    returnedBrush = OpenMediaOptions.Default.ChatClientTextColor;
                    break;
                case ChatMessagePartyType.System:
                default:
                    returnedBrush = OpenMediaOptions.Default.ChatSystemTextColor;
                    break;
            }

            return returnedBrush;
        }

        /// <summary>
        /// Runs on the worker thread started for a pushed URL. It fetches the title through the
        /// model on that thread and then passes the same context to SetHyperLinkRunText, which
        /// moves the update onto the UI thread.
        /// </summary>
        private void SetHyperLinkText(Object context)
        {
            HyperLinkTextContext parameters = context as HyperLinkTextContext;
            if (parameters != null)
            {
                parameters.Title = parameters.Model.GetTitle(parameters.Url);
                SetHyperLinkRunText(parameters);
            }
            else
            {
                log.Warn("Could not set hyperlinktext - context is not a HyperLinkTextContext.");
            }
        }
        /// <summary>
        /// Removes the typing run and the line break from LastParagraph and leaves any invitation
        /// run in place; for example, [typing][break][invite] becomes [invite]. An empty paragraph
        /// is left untouched.
        /// </summary>
        private void ResetTyping()
        {
            if (LastParagraph.Inlines.Count > 0)
            {
                LineBreak lBreak = null;
                Run runTyping = null;

                foreach (Inline item in LastParagraph.Inlines)
                {
                    if (item.Name == LINEBREAK)
                    {
                        lBreak = item as LineBreak;
                    }
                    else if (item.Name == RUN_TYPING)
                    {
                        runTyping = item as Run;
                    }
                }
                if (runTyping != null)
                {
                    LastParagraph.Inlines.Remove(runTyping);
                }
                if (lBreak != null)
                {
                    LastParagraph.Inlines.Remove(lBreak);
                }
            }
        }

        /// <summary>
        /// Reads the "Case" entry from Context and, when it yields a non-empty case ID, publishes a
        /// GenericViewEvent asking the "ContainerView" target to run "UserControlBlinking" with a
        /// StopFlash command for all user controls of that case. Without a case ID nothing is
        /// published.
        /// </summary>
        private void StopFlash()
        {
            IDictionary<string, object> dictionary = Context as IDictionary<string, object>;

            String caseId = null;

            // The "as" cast leaves currentCase null when the entry is not an ICase, which skips
            // the publish below.
            ICase currentCase = dictionary.TryGetValue("Case") as ICase;
            if (currentCase != null)
            {
                caseId = currentCase.CaseId;
            }

            if (!String.IsNullOrEmpty(caseId))
            {
                // The event carries the case ID both as its Context and inside the parameter
                // dictionary; SourceId and TargetId stay null.
                container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
                new GenericEvent
                {
                    SourceId = null,
                    Target = "ContainerView",
                    TargetId = null,
                    Context = caseId,

                    Action = new[]
                           {
                               new GenericAction
                                   {
                                       Action = "UserControlBlinking",
                                       Parameters =
                                           new object[]
                                               {
                                                   new Dictionary<String, Object>
                                                       {
                                                          { "Command","StopFlash" },
                                                          { "UserControl","All"},
                                                          { "CaseId" , caseId}
                                                       }
                                               }
                                   }
                           }
                }
                );
            }
        }

        /// <summary>
        /// Delegate type that lets the dispatcher call SetHyperLinkRunText back with the same
        /// untyped context object.
        /// </summary>
        private delegate void SetHyperLinkRunDelegate(Object context);
        /// <summary>
        /// Sets the HyperLink's Run text.  This function will invoke another thread if needed to change
        /// the UI.
        /// </summary>
        /// <param name="context"></param>
        private void SetHyperLinkRunText(Object context)
        {
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke the same using Dispatcher object
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                        new SetHyperLinkRunDelegate(SetHyperLinkRunText), context);

                return;
            }

            HyperLinkTextContext parameters = context as HyperLinkTextContext;
            if (parameters != null)
            {
                if (!string.IsNullOrEmpty(parameters.Title))
                {
                    parameters.Run.Text = parameters.Title;
                }
            }
            else
            {
                log.Warn("Could not set hyperlinkruntext - context is not a HyperLinkTextContext.");
            }
        }

        /// <summary>
        /// Carries everything the title worker needs across threads: the run to update, the URL to
        /// look up and the model to ask. Title is filled on the worker thread and read on the UI
        /// thread after the dispatcher hand-off.
        /// </summary>
        private class HyperLinkTextContext
        {
            public Run Run { get; set; }
            public string Url { get; set; }
            public string Title { get; set; }
            public IChatViewModel Model { get; set; }
        }
    }
}
