/*
 * Builds a live transcript of an instant-message interaction as paragraphs in the Root document
 * shown by RichTextBoxRoot, sized from the EditorFontSize global setting. The constructor binds
 * the view model and scales the box, and the global setting's PropertyChanged keeps the font size
 * current afterwards. Create reads the "Interaction" entry from the Context dictionary, loads the
 * model, writes any opening paragraphs that the interaction's state calls for, and then subscribes
 * to Model.Messages so each added message becomes a coloured paragraph. Destroy removes both
 * subscriptions and unloads the model. On load, and after each batch of added messages, the box is
 * scrolled to the end, and loading also asks the case's container view to stop flashing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message;
using IIMMessage = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IIMMessage;
using IMMessageType = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMMessageType;
using IMPartyType = Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message.IMPartyType;
using Torravan.Desktop.WPFCommon;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMMouseOverDetailView
{
    public partial class InteractionIMMouseOverDetailView : UserControl, IInteractionIMMouseOverDetailView, IView
    {
        /// <summary>
        /// Kept so that Messages_CollectionChanged can resolve the jukebox and StopFlash can
        /// resolve the event aggregator when they run.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Checked every time a colour is chosen, so a switch to a high-contrast theme changes only
        /// the paragraphs written after it.
        /// </summary>
        private IThemeManager theManager;
        private IGlobalSetting globalSetting;

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }
        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            // Context is expected to be a string-keyed dictionary; the same "Interaction" entry is
            // read again further down for Model.Initialize.
            IDictionary<string, object> context = Context as IDictionary<string, object>;

            Model.Interaction = context.TryGetValue("Interaction") as IInteractionIM;

            // Subscribed here and removed in Destroy, so Create and Destroy must be called in
            // pairs to avoid a leaked or duplicated handler.
            globalSetting.PropertyChanged += globalSetting_PropertyChanged;

            // Set before Model.Load so the load runs with the mouse-over detail mode already
            // chosen.
            Model.IMCallViewType = IMCallViewType.MouseOverDetailView;

            Model.Load();
            // Subscribing after Load means that only messages added from now on are written as
            // paragraphs by Messages_CollectionChanged.
            Model.Messages.CollectionChanged += Messages_CollectionChanged;

            // The same system text colour is used for each of the opening paragraphs below; high
            // contrast overrides it with white.
            Brush colorText = VoiceOptions.Default.IMSystemTextColor;

            if (theManager.CurrentTheme.IsHighContrast)
                colorText = Brushes.White;

            if (Model.Interaction != null)
            {
                // With no current enterprise interaction, a translated welcome line is written
                // before anything else.
                if (Model.Interaction.EntrepriseInteractionCurrent == null)
                {
                    Paragraph paragraph = new Paragraph();
                    paragraph.LineHeight = 2;
                    Run runSystem = new Run(LanguageDictionary.Current.Translate<string>("Windows.IMView.WelcomeInvitation", "Text"));
                    runSystem.Foreground = colorText;
                    paragraph.Inlines.Add(runSystem);
                    Root.Blocks.Add(paragraph);
                }

                // A consultation gets a share-information line and takes the first branch; any
                // other interaction may get a presentation line from the else branch.
                if (Model.Interaction.IsMarkedConsultation)
                {
                    Torravan.Platform.Commons.Collections.KeyValueCollection attachedData = Model.Interaction.GetAllAttachedData();

                    if (attachedData != null)
                    {
                        // Looked up in the nested "SharedInformation" collection first, and at the
                        // top level only when that key is absent; if neither holds
                        // "DisplayContact", the name stays empty.
                        string customerNickname = "";

                        if ((attachedData.ContainsKey("SharedInformation") == true))
                        {
                            Torravan.Platform.Commons.Collections.KeyValueCollection customerSharedInformation =
                                (attachedData["SharedInformation"] as Torravan.Platform.Commons.Collections.KeyValueCollection);

                            if ((customerSharedInformation.ContainsKey("DisplayContact") == true))
                                customerNickname = (customerSharedInformation["DisplayContact"] as string);
                        }
                        else if ((attachedData.ContainsKey("DisplayContact") == true))
                            customerNickname = attachedData.GetAsString("DisplayContact");

                        Paragraph paragraph = new Paragraph();
                        paragraph.LineHeight = 2;

                        Hyperlink hyper = new Hyperlink();

                        if (theManager.CurrentTheme.IsHighContrast)
                            hyper.Foreground = Brushes.White;

                        hyper.NavigateUri = new Uri("http://www.dotnetside.org");

                        Run runSystem;

                        // An empty name selects the generic "ShareInformation" text, and otherwise
                        // the name is formatted into "ShareInformationCustomer".
                        if (string.IsNullOrEmpty(customerNickname) == true)
                            runSystem = new Run(LanguageDictionary.Current.Translate<string>("Windows.IMView.ShareInformation", "Text"));
                        else
                            runSystem = new Run(LanguageDictionary.Current.TranslateFormat("Windows.IMView.ShareInformationCustomer", "Text", customerNickname));

                        runSystem.Foreground = colorText;
                        paragraph.Inlines.Add(runSystem);
                        Root.Blocks.Add(paragraph);
                    }
                }
                else
                {
                    /// indique si l'agent doit être notifié dans la conv. lorsque le client est présenté
                    if (Model.Interaction.HasBeenPresentedIn == true && Model.Interaction.EntrepriseInteractionCurrent != null && Model.Interaction.EntrepriseInteractionCurrent.Customer != null)
                    {
                        // The presentation line is written only when the interaction has been
                        // presented and has a current enterprise interaction with a customer. With
                        // time stamps on, the line reads "[10:15:30]" in bold followed by " " and
                        // the initiate text; with them off, there is no time run and no leading
                        // space.
                        string formatTimestamp = "[{0}]";
                        string formatPseudo = " {0}";

                        if (VoiceOptions.Default.IMTimeStamp == false)
                        {
                            formatTimestamp = "";
                            formatPseudo = "{0}";
                        }

                        Paragraph paragraph = new Paragraph();
                        paragraph.LineHeight = 2;

                        string timestamp;

                        if (string.IsNullOrEmpty(formatTimestamp) == false)
                        {
                            timestamp = string.Format(formatTimestamp, DateTime.Now.ToLongTimeString());
                            Run runTimestamp = new Run(timestamp);
                            runTimestamp.Foreground = colorText;
                            runTimestamp.FontWeight = FontWeights.Bold;
                            paragraph.Inlines.Add(runTimestamp);
                        }

                        string presentationString = "";
                        // If FormattedObject is not an IFormattedInteractionIM, the run is added
                        // with an empty string, so the paragraph holds only the time stamp, if
                        // any.
                        IFormattedInteractionIM formattedInteraction = Model.Interaction.FormattedObject as IFormattedInteractionIM;

                        if (formattedInteraction != null)
                            presentationString = string.Format(formatPseudo, LanguageDictionary.Current.TranslateFormat("Windows.IMView.Initiate", "Text", formattedInteraction.MainParty));

                        Run run = new Run(presentationString);
                        run.Foreground = colorText;
                        paragraph.Inlines.Add(run);

                        Root.Blocks.Add(paragraph);
                    }
                }

                // Called last, after the opening paragraphs, so that they appear above any later
                // messages.
                Model.Initialize(context.TryGetValue("Interaction") as IInteractionIM);
            }

        }
        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // The null check lets Destroy run even when Messages was never created; the handler is
            // detached before Unload.
            if (Model.Messages != null)
                Model.Messages.CollectionChanged -= Messages_CollectionChanged;

            Model.Unload();

            globalSetting.PropertyChanged -= globalSetting_PropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionIMMouseOverDetailView"/> class.
        /// </summary>
        public InteractionIMMouseOverDetailView(
            IIMCallViewModel viewModel,
            IUnityContainer container,
            IThemeManager theManager)
        {
            Model = viewModel;

            this.container = container;
            this.theManager = theManager;

            InitializeComponent();

            // NaN width and height let the control size itself to its content.
            Width = double.NaN;
            Height = double.NaN;

            globalSetting = container.Resolve<IGlobalSetting>();
            // Both the font size and the sizes below go through the font-size ratio converter, so
            // RichTextBoxRoot scales with the editor font setting.
            RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));

            // The ratio is measured against 12, so an EditorFontSize of 18 gives 1.5 and a
            // MinWidth of 200 becomes 300. MaxHeight is converted and then also multiplied by the
            // ratio.
            double fontRatio = Convert.ToDouble(globalSetting.Get("EditorFontSize")) / 12;
            RichTextBoxRoot.MinWidth = RichTextBoxRoot.MinWidth * fontRatio;
            RichTextBoxRoot.MaxHeight = ConvertSizes(RichTextBoxRoot.MaxHeight) * fontRatio;
        }

        private void globalSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the font size follows later changes; MinWidth and MaxHeight keep the values set
            // in the constructor.
            if (e.PropertyName == "EditorFontSize")
                RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IIMCallViewModel Model
        {
            // The model lives in DataContext, so XAML bindings and this property always share it;
            // a DataContext of another type makes Model return null.
            get { return this.DataContext as IIMCallViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the converter is ready when the
        /// constructor calls ConvertSizes.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter converter = new RelativeSizeUsingFontSizeRatioOptionConverter();

        private double ConvertSizes(double originalSize)
        {
            double convertedValue = originalSize;

            // The converter's result is cast straight to double, so it must return a boxed double.
            convertedValue = (double)converter.Convert(originalSize, null, null, null);

            return convertedValue;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued at Loaded priority so the scroll happens after layout has measured the
            // document; scrolling at once could stop short of the end.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() =>
                        RichTextBoxRoot.ScrollToEnd()));

            StopFlash();
        }

        private void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions are handled; removals, moves and resets leave the document
            // untouched.
            if ((NotifyCollectionChangedAction.Add).Equals(e.Action))
            {
                foreach (IIMMessage message in e.NewItems)
                {
                    // Argument 0 is the nickname and argument 1 is the time, so "[{1}] {0}: "
                    // gives "[10:15:30] Nick: ". When time stamps are off, "{0}: " drops the time
                    // and the system time prefix becomes empty.
                    string formatPseudo = "[{1}] {0}: ";
                    string formatTimestamp = "[{0}] ";

                    // gestion de l'inhibition de l'horodatage
                    if (VoiceOptions.Default.IMTimeStamp == false)
                    {
                        formatPseudo = "{0}: ";
                        formatTimestamp = "";
                    }

                    switch (message.Type)
                    {
                        case IMMessageType.Message:
                            Brush colorPrompt = VoiceOptions.Default.IMAgentPromptColor;
                            Brush colorText = VoiceOptions.Default.IMAgentTextColor;

                            if (theManager.CurrentTheme.IsHighContrast)
                                colorPrompt = Brushes.White;

                            if (theManager.CurrentTheme.IsHighContrast)
                                colorText = Brushes.White;

                            // Messages from any party other than the agent switch to the
                            // other-party colours and ring the new-message bell. The high-contrast
                            // checks are repeated because the colours were just reassigned.
                            if (!(IMPartyType.Agent).Equals(message.Party.PartyType))
                            {
                                colorPrompt = VoiceOptions.Default.IMOtherAgentPromptColor;
                                colorText = VoiceOptions.Default.IMOtherAgentTextColor;

                                if (theManager.CurrentTheme.IsHighContrast)
                                    colorPrompt = Brushes.White;

                                if (theManager.CurrentTheme.IsHighContrast)
                                    colorText = Brushes.White;

                                container.Resolve<Desktop.Modules.Core.Sounds.IJukebox>().PlaySong(VoiceOptions.Default.IMNewMessageBell, false);
                            }

                            Paragraph paragraph = new Paragraph();
                            paragraph.LineHeight = 2;

                            // The prompt run is bold and uses the prompt colour, and the message
                            // body follows it in the text colour within the same paragraph.
                            string userMessage = string.Format(formatPseudo, message.Party.NickName, message.Date.ToLongTimeString());
                            Run runPseudo = new Run(userMessage);
                            runPseudo.Foreground = colorPrompt;
                            runPseudo.FontWeight = FontWeights.Bold;
                            paragraph.Inlines.Add(runPseudo);

                            Run run = new Run(message.Content);
                            run.Foreground = colorText;
                            paragraph.Inlines.Add(run);

                            Root.Blocks.Add(paragraph);
                            break;
                        case IMMessageType.System:

                            Brush colorTextSystem = VoiceOptions.Default.IMSystemTextColor;

                            if (theManager.CurrentTheme.IsHighContrast)
                                colorTextSystem = Brushes.White;

                            Paragraph paragraphSystem = new Paragraph();
                            paragraphSystem.LineHeight = 2;
                            // With time stamps off, this formats an empty string, so the bold run
                            // is empty and only the content shows.
                            string systemMessage = string.Format(formatTimestamp, message.Date.ToLongTimeString());
                            Run runSystemPseudo = new Run(systemMessage);
                            runSystemPseudo.Foreground = colorTextSystem;
                            runSystemPseudo.FontWeight = FontWeights.Bold;
                            paragraphSystem.Inlines.Add(runSystemPseudo);

                            Run runSystem = new Run(message.Content);
                            runSystem.Foreground = colorTextSystem;

                            paragraphSystem.Inlines.Add(runSystem);
                            Root.Blocks.Add(paragraphSystem);
                            break;
                    }
                }

                // Scheduled once per batch, after all new paragraphs are added, so the newest
                // message is visible.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() =>
                    RichTextBoxRoot.ScrollToEnd()));
            }
        }

        /// <summary>
        /// Stops the flash.
        /// </summary>
        public void StopFlash()
        {
            // Only a "Case" entry in Context with a non-empty CaseId triggers the event; otherwise
            // nothing is published.
            IDictionary<string, object> context = Context as IDictionary<string, object>;
            string strId = null;

            var casee = context.TryGetValue("Case") as Torravan.Desktop.Modules.Core.Model.Interactions.ICase;

            if (casee != null)
                strId = casee.CaseId;

            if (!string.IsNullOrEmpty(strId))
            {
                // Sends a GenericEvent to the "ContainerView" target through the event aggregator,
                // with the case id as its context.
                container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>()
                 .Publish(new Torravan.Desktop.Modules.Windows.Event.GenericEvent
                 {
                     SourceId = null,
                     Target = "ContainerView",
                     TargetId = null,
                     Context = strId,
                     Action = new Torravan.Desktop.Modules.Windows.Event.GenericAction[]{
                        new Torravan.Desktop.Modules.Windows.Event.GenericAction{
                                // The parameters ask for the "StopFlash" command on "All" user
                                // controls of the given CaseId.
                                Action = "UserControlBlinking",
                                Parameters = new object[]{new Dictionary<string, object> { { "Command", "StopFlash" }, {"UserControl", "All"}, {"CaseId", strId}}}
                            }
                     }
                 });
            }
        }
    }
}
