/*
 * Code-behind for the SMS interaction view: it renders the live conversation and, on request,
 * earlier threads as FlowDocument paragraphs, and it drives the message editor's length checks and
 * sending. Create must run before the control loads: it reads the view-data dictionary,
 * initializes the view model, wires the collection-changed handlers that turn new ISmsMessage
 * items into paragraphs through RenderMessages, and builds the show/hide links for the history.
 * Destroy undoes those subscriptions, saves the transcript row heights and releases the model. The
 * draft text is mirrored through the interaction's ViewData so another view of the same
 * interaction picks it up. Incoming messages that are not from the agent start window or case
 * flashing, which window activation stops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container.Flash;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Modules.OpenMedia;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message;
using Torravan.Desktop.WPFCommon.Parse;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows.GlobalSettingManager;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Threading;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using System.Windows.Controls.Primitives;
using IWMessageBox = Torravan.Desktop.Modules.Windows.IWMessageBox;
using ISmsMessage = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.ISmsMessage;
using SmsMessagePartyType = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessagePartyType;
using SmsMessageType = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message.SmsMessageType;
using Visibility = System.Windows.Visibility;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
	/// <summary>
	/// Interaction logic for SmsView.xaml.
	/// </summary>
	public partial class SmsView : UserControl, ISmsView
	{
		#region Private attributes

		/// <summary>
		/// Name given to the Run that shows a join-in-progress notice; Messages_CollectionChanged
		/// looks for this name to remove that paragraph when a ResetJoin message arrives.
		/// </summary>
		private const string RUN_CONNECTION = "RunConnection";

		/// <summary>
		/// Key under which the editor's current text is written into the interaction's ViewData,
		/// and the only key InteractionViewData_CollectionChanged reacts to when copying a draft
		/// into a hidden view.
		/// </summary>
		private const string ViewDataKey_MessageText = "SmsView_MessageText";

		// Needed to create dependent container.
		private readonly IUnityContainer container;

		///  Event aggregator.
		private readonly IEventAggregator eventAggregator;

		/// <summary>
		/// Token from the GenericViewEvent subscription made in Create; Destroy passes it back to
		/// unsubscribe, so Create must run before Destroy.
		/// </summary>
		private SubscriptionToken subscriptionTokenActionEventHandler;

		private readonly IThemeManager theManager;
		/// <summary>
		/// Alternating backgrounds for archived threads in the history section; in high contrast
		/// both are replaced with black.
		/// </summary>
		private static Brush brushTranscriptDark = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E1F0F7"));
		private static Brush brushTranscriptLight = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F1F9FD"));

		/// <summary>
		/// Holds one Section per archived thread; it sits in Root only while the history is
		/// expanded by link_ShowRelatedSms and is taken out by link_HideRelatedSms.
		/// </summary>
		private Section HistoricalTranscriptSection;
		/// <summary>
		/// Paragraph at the top of Root whose first Run carries the history count text;
		/// CreateTranscriptSummary adds that Run and SetShowLinkText rewrites it.
		/// </summary>
		private Paragraph transcriptSummaryParagraph;
		/// <summary>
		/// The show and hide links each live in their own paragraph, so exactly one of them can be
		/// placed after the summary paragraph at a time.
		/// </summary>
		private Paragraph hyperlinkShowParagraph;
		private Paragraph hyperlinkHideParagraph;
		private Hyperlink showRelatedSmsLink;
		private Hyperlink hideRelatedSmsLink;

		/// <summary>
		/// Result of the last length count of the editor text; the starting value only feeds the
		/// characters-remaining string built in Create before any typing.
		/// </summary>
		private SmsTextStatistics smsTextStatistics = null;
		private int maxNumberOfSms;

		/// <summary>
		/// Set in Create; RenderMessages compares each message's short date with it to decide
		/// whether a prompt shows only a time or a date as well.
		/// </summary>
		private DateTime loadDate;
		/// <summary>
		/// True gives the first archived thread brushTranscriptDark;
		/// HistoricMessages_CollectionChanged flips it after every thread so neighbouring threads
		/// alternate.
		/// </summary>
		private bool transcriptBackground = true; // default sets the background of the 1st message at Light Blue

        /// The log.
        private ILogger log;
		private CoreOptions coreOptions = null;
		private IInteractionsWindow interactionsWindow = null;
		private System.Windows.Window theWindow = null;
        /// <summary>
        /// Maps each rendered MMS image item to its raw bytes so the open and save handlers can
        /// hand the original content to IMmsHelper; entries are only added, in RenderMessages.
        /// </summary>
        private Dictionary<ImageItem, byte[]> mmsImagesContent = new Dictionary<ImageItem, byte[]>();
        private IGlobalSetting globalSetting = null;

		/// <summary>
		/// Text of the editor as of the last TextChanged; comparing against it tells whether the
		/// content really changed.
		/// </summary>
		private string messageText;

		/// <summary>
		/// Set by Destroy just before the editor is disposed, so SendMessage does not try to clear
		/// a disposed editor.
		/// </summary>
		private bool isMessageEditorDestroyed = false;

		/// <summary>
		/// Saved transcript and grid heights read from WindowsOptions in Create; they are used only
		/// as star weights for Row2 and Row3.
		/// </summary>
		private double transcriptHeight = 0;
		private double smsGridViewHeight = 0;

		/// <summary>
		/// Taken from the SMS interaction's IsItPossibleToDeleteSms; when true the row heights are
		/// neither restored in Create nor saved in Destroy.
		/// </summary>
		private bool isOutboundSms = false;

		/// <summary>
		/// Which container hosts the view; read from view data in Create and used to choose how
		/// flashing starts and stops.
		/// </summary>
		private InteractionContainerType interactionContainer = InteractionContainerType.Main;

		/// <summary>
		/// Records whether UserData_CollectionChanged was attached in UserControl_Loaded, so
		/// Destroy and Unloaded only detach it when it was attached.
		/// </summary>
		private bool isUserDataNotifyCollectionChanged = false;

		private RelativeSizeUsingFontSizeRatioOptionConverter r = new RelativeSizeUsingFontSizeRatioOptionConverter();

		/// <summary>
		/// Scales an editor font size through the font-size ratio converter; the converter's result
		/// replaces the input, which is only a starting value.
		/// </summary>
		private double ConvertSizes(double originalSize)
		{
			double convertedValue = originalSize;
			convertedValue = (double)r.Convert(originalSize, null, null, null);
			return convertedValue;
		}

		/// <summary>
		/// SMS part count from the previous TextChanged; a change in that count triggers resetting
		/// the editor text to black.
		/// </summary>
		int lastNumberOfSms;


		#endregion

		#region Constructor

		/// <summary>
		/// Sets the view model as DataContext before InitializeComponent so the XAML bindings
		/// resolve against it, applies the configured editor font size, and prepares the history
		/// paragraphs and links that Create fills in. Both warnings start hidden and the length
		/// statistics start at zero characters.
		/// </summary>
		public SmsView(IUnityContainer container, ISmsViewModel smsViewModel, IEventAggregator eventAggregator, ILogger log, IThemeManager theManager)
		{
			this.container = container;
			this.theManager = theManager;
			this.eventAggregator = eventAggregator;
            this.log = log.CreateChildLogger("SmsView");

            if (log.IsDebugEnabled)
            {
                log.Debug("SmsView");
            }

			Model = smsViewModel;
			InitializeComponent();
			
			// NaN width and height make WPF size the control to its content and container instead
			// of to fixed values.
			Width = double.NaN;
			Height = double.NaN;

			//create a setting for the richtextbox
			globalSetting = container.Resolve<IGlobalSetting>();
			// EditorFontSize is converted to double and scaled; globalSetting_PropertyChanged
			// repeats this when the setting changes after Create subscribes.
			RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));
		  

            // Starting statistics, so the characters-remaining text built in Create has values
            // before the first TextChanged replaces them with
            // GSMCharset.GetFormattedStringCounter.
            smsTextStatistics = new SmsTextStatistics(0, 160, 160, GSMCharset.EncodingType.SEVEN_BIT);
			maxNumberOfSms = OpenMediaOptions.Default.SmsMaxNumberOfSms;

			Model.WarningTextVisibility = Visibility.Hidden;
			Model.WarningMsgsVisibility = Visibility.Hidden;


			HistoricalTranscriptSection = new Section();
			HistoricalTranscriptSection.Margin = new Thickness(0, 0, 0, 10);

			hyperlinkShowParagraph = new Paragraph();
			hyperlinkHideParagraph = new Paragraph();

			// These hyperlinks are replaced by CreateShowLink and CreateHideLink during Create;
			// only the replacements get Click handlers.
			showRelatedSmsLink = new Hyperlink();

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
			transcriptSummaryParagraph.LineHeight = .005;

			hyperlinkShowParagraph.Margin = new Thickness(0);
			hyperlinkShowParagraph.Padding = new Thickness(0);
			hyperlinkHideParagraph.Margin = new Thickness(0);
			hyperlinkHideParagraph.Padding = new Thickness(0);


			messageText = "";
		}

		/// <summary>
		/// Reapplies the scaled editor font size when the EditorFontSize global setting changes;
		/// other property names are ignored.
		/// </summary>
		void globalSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditorFontSize")
				RichTextBoxRoot.FontSize = ConvertSizes(Convert.ToDouble(globalSetting.Get("EditorFontSize")));

		}
		#endregion

		#region IView members


		public object Context
		{
			get;
			set;
		}

		public IRegionManager RegionManager
		{
			get;
			set;
		}

		/// <summary>
		/// Must be called once after construction and before the control loads. It subscribes to
		/// the message collections, editor focus, settings and GenericViewEvent, reads Context as
		/// the view-data dictionary, initializes the model with the interaction, shows the initial
		/// remaining-characters text, restores the transcript row proportions and builds the
		/// history summary and links.
		/// </summary>
		public void Create()
		{
			// Subscribe to event
            Model.Messages.CollectionChanged += Messages_CollectionChanged;
            Model.HistoricMessages.CollectionChanged += HistoricMessages_CollectionChanged;
            messageEditor.EditorBox.GotFocus += TextBoxMessage_GotFocus;
            messageEditor.EditorBox.GotKeyboardFocus += TextBoxMessage_GotKeyboardFocus;
			globalSetting.PropertyChanged += globalSetting_PropertyChanged;

			// With this option on, the editor is told to prompt about misspellings, which
			// SendMessage checks before sending.
			if (WindowsOptions.Default.SpellCheckerSMSPromptOnSend)
			{
				messageEditor.IsMisspellWordsPrompted = true;
			}

			// UI-thread delivery with a kept-alive reference means the handler stays subscribed
			// until Destroy unsubscribes with the saved token.
			subscriptionTokenActionEventHandler = eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);

			loadDate = DateTime.Now;


			// Context must be a string-keyed dictionary; both the container type and the
			// interaction are read from it.
			IDictionary<string, object> viewData = Context as IDictionary<string, object>;

			if (viewData.ContainsKey("InteractionContainerType"))
			{
				try
				{
					// A value of another type fails the cast and is swallowed, leaving the Main
					// default in place.
					interactionContainer = (InteractionContainerType)viewData["InteractionContainerType"];
				}
				catch (Exception)
				{
				}
			}

			// The as cast yields null when the key is absent or holds another type; the later null
			// checks on Model.Interaction cover that case.
			Model.Interaction = viewData.TryGetValue("Interaction") as IInteractionOpenMedia;
			Model.InteractionContainerType = interactionContainer;


			// coreOptions supplies the URL, email and phone patterns RenderMessages parses with,
			// so it has to be set before any message is rendered.
			coreOptions = CoreOptions.GetContextualInstance(Model.Interaction);
			Model.Initialize(Model.Interaction);

			// Listening to ViewData changes lets a hidden view pick up draft text written by
			// another view of the same interaction.
			if (Model.Interaction != null)
				((IDictionary<string, object>)Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged += InteractionViewData_CollectionChanged;

		  
			// Uses the starting statistics, so the remaining count shown before the first edit
			// comes from the constructor's values.
			string sizeInfos = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.CharactersRemaining", "Text", smsTextStatistics.numberOfCharRemaining, smsTextStatistics.currentSmsMaxSize);
			Model.CharacterRemainingString = sizeInfos;

			// Hooked to PreviewKeyDown despite the handler's name, so Return is caught before the
			// editor inserts a line break.
			messageEditor.EditorBox.PreviewKeyDown += TextBoxMessage_KeyUp;
			// Nothing is sendable until TextChanged has counted non-empty text.
			Model.IsSmsTextOkToSend = false;

			//setting the height of the sms grid view and the height of the transcript (start)
			if (Model.Interaction != null)
			{
				// Heights saved per interaction type by Destroy; zero when nothing has been saved
				// yet.
				transcriptHeight = (double)WindowsOptions.Default.GetInteractionDoubleProperty(Model.Interaction.Type, "transcript-height");
				smsGridViewHeight = (double)WindowsOptions.Default.GetInteractionDoubleProperty(Model.Interaction.Type, "sms-view-height");
			}

			IInteractionSms smsInteraction = Model.Interaction as IInteractionSms;

			if (null != smsInteraction)
			{
				isOutboundSms = smsInteraction.IsItPossibleToDeleteSms;
			}

			if (!isOutboundSms)
			{
				// Row2 and Row3 are sized as star weights: with a saved transcript of 300 and grid
				// of 500, Row2 gets 300* and Row3 200*, a 3:2 split. Missing values, or a
				// transcript not smaller than the grid, fall back to a 2:1 split.
				if (transcriptHeight != 0 && smsGridViewHeight != 0 && smsGridViewHeight > transcriptHeight)
				{
					double finalHeight = smsGridViewHeight - transcriptHeight;
					Row2.Height = new GridLength(transcriptHeight, GridUnitType.Star);
					Row3.Height = new GridLength(finalHeight, GridUnitType.Star);
				}
				else
				{
					Row2.Height = new GridLength(2, GridUnitType.Star);//default values
					Row3.Height = new GridLength(1, GridUnitType.Star);
				}
			}

			//setting the height of the sms grid view and the height of the transcript (end)

			CreateTranscriptSummary();
			// The summary paragraph now holds the empty Run that SetShowLinkText fills later; the
			// links built next are inserted into Root only when history arrives.
			CreateHideLink();
			CreateShowLink();
		}

		/// <summary>
		/// Undoes what Create and UserControl_Loaded attached: ViewData and UserData listeners,
		/// event subscriptions, link and editor handlers. Row heights are saved before the model is
		/// released, since both need Model.Interaction. The editor is flagged as destroyed before
		/// Dispose, and Model is cleared last, after which handlers that check Model for null
		/// return early.
		/// </summary>
		public void Destroy()
		{
			if (Model.Interaction != null)
			{
				((IDictionary<string, object>)Model.Interaction.ViewData as INotifyCollectionChanged).CollectionChanged -= InteractionViewData_CollectionChanged;

				if ((isUserDataNotifyCollectionChanged) && ((IDictionary<string, object>)Model.Interaction.UserData != null))
				{
					((INotifyCollectionChanged)(IDictionary<string, object>)Model.Interaction.UserData).CollectionChanged -= UserData_CollectionChanged;
				}
			}

			if (!isOutboundSms)
			{
				// Heights are saved only when both have been laid out with a non-zero size, so a
				// view that never rendered keeps the previously saved values.
				if (Row2.ActualHeight > 0 && SmsGridView.ActualHeight > 0 && Model.Interaction != null)
				{//setting the height of the sms grid view and the height of the transcript
					WindowsOptions.Default.SetInteractionDoubleProperty(Model.Interaction.Type, "transcript-height", Row2.ActualHeight);
					WindowsOptions.Default.SetInteractionDoubleProperty(Model.Interaction.Type, "sms-view-height", SmsGridView.ActualHeight);
				}
			}

			// Event unsubscribption
			eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
            Model.Messages.CollectionChanged -= Messages_CollectionChanged;
            Model.HistoricMessages.CollectionChanged -= HistoricMessages_CollectionChanged;
			globalSetting.PropertyChanged -= globalSetting_PropertyChanged;


			Model.Release();
			coreOptions = null;

			hideRelatedSmsLink.Click -= link_HideRelatedSms;
			showRelatedSmsLink.Click -= link_ShowRelatedSms;

			// In addtion, we must clean the view specific datas.
			messageEditor.EditorBox.PreviewKeyDown -= TextBoxMessage_KeyUp;
			messageEditor.EditorBox.GotFocus -= TextBoxMessage_GotFocus;
			messageEditor.EditorBox.GotKeyboardFocus -= TextBoxMessage_GotKeyboardFocus;

			isMessageEditorDestroyed = true;
			messageEditor.Dispose();

			Context = null;
			Model = null;
		}


		#endregion


		#region ISmsView
		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <value>The model.</value>
		public ISmsViewModel Model
		{
			// The model is the DataContext itself, so setting it rebinds the XAML and setting null
			// in Destroy clears the bindings.
			get { return DataContext as ISmsViewModel; } set { DataContext = value; }
		}
        #endregion

		#region Display the transcript summary
		/// <summary>
		/// Adds one empty Run in the system text colour, white in high contrast, to the summary
		/// paragraph; SetShowLinkText finds it as the first inline and sets its text.
		/// </summary>
		private void CreateTranscriptSummary()
		{
			Brush foregroundBrush = OpenMediaOptions.Default.SmsSystemTextColor;

			if (theManager.CurrentTheme.IsHighContrast)
			{
				foregroundBrush = Brushes.White;
			}

			string messageToAppend = "";

			Run radsl = new Run(messageToAppend);
			radsl.Foreground = foregroundBrush;

			transcriptSummaryParagraph.Inlines.Add(radsl);
		}

		/// <summary>
		/// Builds a fresh hide link with localized text and tooltip, wires link_HideRelatedSms and
		/// puts the link in the hide paragraph. NavigateUri stays null so a click only raises
		/// Click. Called once from Create; a second call would add another link to the same
		/// paragraph.
		/// </summary>
		private void CreateHideLink()
		{
			string messageToAppend = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.HideRelatedSms", "Text", "Hide messages");

			hideRelatedSmsLink = new Hyperlink();

			if (theManager.CurrentTheme.IsHighContrast)
			{
				hideRelatedSmsLink.Foreground = Brushes.White;
			}

			hideRelatedSmsLink.ToolTip = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.HideRelatedSms", "ToolTip", "Hide the transcript messages");
			hideRelatedSmsLink.NavigateUri = null;
			hideRelatedSmsLink.Tag = messageToAppend;
			hideRelatedSmsLink.Click += new RoutedEventHandler(link_HideRelatedSms);

			Run r = new Run(messageToAppend);
			hideRelatedSmsLink.Inlines.Add(r);
			hyperlinkHideParagraph.Inlines.Add(hideRelatedSmsLink);
		}

		/// <summary>
		/// Chooses one of four localized texts by whether the configured time frame is one hour and
		/// whether there is one message or several; for example 5 messages over a 24-hour frame use
		/// ShowTranscriptMulMsgsMulHours with 5 and 24. The text goes into the summary's first Run;
		/// if that Run is missing only a warning is logged.
		/// </summary>
		private void SetShowLinkText(int numberOfMessages)
		{
			Run radsl = transcriptSummaryParagraph.Inlines.FirstInline as Run;
			
			int timeFrame = OpenMediaOptions.Default.SmsTranscriptTimeFrame;
			string messageToAppend = "No historical messages";

			if (timeFrame == 1)
			{	//This is for only one hour
				if (numberOfMessages == 1)
				{
					messageToAppend = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.ShowTranscriptSingleMsgSingleHour", "Text", "1 message was exchanged with this customer in the past hour");
				}
				else
				{
					messageToAppend = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.ShowTranscriptMulMsgsSingleHour", "Text", numberOfMessages);
				}
			}
			else
			{		//This is for the various hours
				if (numberOfMessages == 1)
				{
					messageToAppend = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.ShowTranscriptSingleMsgMulHours", "Text", timeFrame);
				}
				else
				{
					messageToAppend = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.ShowTranscriptMulMsgsMulHours", "Text", numberOfMessages, timeFrame);
				}
			}

			if (radsl != null)
			{
				radsl.Text = messageToAppend;
			}
			else 
			{
				log.Warn("Transcript hyperlink is null. Could not insert text:" + messageToAppend);
			}
			
		}

		/// <summary>
		/// Same construction as CreateHideLink, for the show link wired to link_ShowRelatedSms.
		/// </summary>
		private void CreateShowLink()
		{
			string messageToAppend = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.ShowRelatedSms", "Text", "Show messages");

			showRelatedSmsLink = new Hyperlink();

			if (theManager.CurrentTheme.IsHighContrast)
			{
				showRelatedSmsLink.Foreground = Brushes.White;
			}

			showRelatedSmsLink.ToolTip = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.ShowRelatedSms", "ToolTip", "Show the transcript messages");
			showRelatedSmsLink.NavigateUri = null;
			showRelatedSmsLink.Tag = messageToAppend;
			showRelatedSmsLink.Click += new RoutedEventHandler(link_ShowRelatedSms);

			Run r = new Run(messageToAppend);
			showRelatedSmsLink.Inlines.Add(r);
			hyperlinkShowParagraph.Inlines.Add(showRelatedSmsLink);
		}

		/// <summary>
		/// Removes both links and the history section first so none can be inserted twice, then
		/// places the hide link right after the first block, normally the summary paragraph, and
		/// the history section after it. Scrolling is queued at Loaded priority so it runs after
		/// the new layout.
		/// </summary>
		private void link_ShowRelatedSms(object sender, RoutedEventArgs e)
		{
            if (Root.Blocks.Contains(hyperlinkShowParagraph))
            {
                Root.Blocks.Remove(hyperlinkShowParagraph);
            }

            if (Root.Blocks.Contains(hyperlinkHideParagraph))
            {
                Root.Blocks.Remove(hyperlinkHideParagraph);
            }

            if (Root.Blocks.Contains(HistoricalTranscriptSection))
            {
                Root.Blocks.Remove(HistoricalTranscriptSection);
            }

			Root.Blocks.InsertAfter(Root.Blocks.FirstBlock, hyperlinkHideParagraph);
			Root.Blocks.InsertAfter(hyperlinkHideParagraph, HistoricalTranscriptSection);

			Application.Current.Dispatcher.BeginInvoke((Action)(() => RichTextBoxRoot.ScrollToEnd()),
				                                       DispatcherPriority.Loaded);
		}


		/// <summary>
		/// Puts the show link back right after the first block in place of the hide link and takes
		/// the history section out of Root. Scrolling is deferred to Loaded priority as in
		/// link_ShowRelatedSms.
		/// </summary>
		private void link_HideRelatedSms(object sender, RoutedEventArgs e)
		{
			if (Root.Blocks.Contains(hyperlinkHideParagraph))
			{
				Root.Blocks.Remove(hyperlinkHideParagraph);
			}

			if (Root.Blocks.Contains(hyperlinkShowParagraph))
			{
				Root.Blocks.Remove(hyperlinkShowParagraph);
			}

			Root.Blocks.InsertAfter(Root.Blocks.FirstBlock, hyperlinkShowParagraph);

			Root.Blocks.Remove(HistoricalTranscriptSection);

			Application.Current.Dispatcher.BeginInvoke((Action)(() => RichTextBoxRoot.ScrollToEnd()),
													   DispatcherPriority.Loaded);
		}


		/// <summary>
		/// This methods returns a list of Paragraph to be inserted in transcript
		/// </summary>
		public void RenderMessages(IList<ISmsMessage> list, out IList<Paragraph> paragraphs)
		{
			// Converts messages into paragraphs without touching the document; callers decide
			// where they go. An ordinary message becomes a bold coloured prompt plus content split
			// by ParseTranscript into text, URL, email and phone pieces, each link with its own
			// click action, followed by an image-list paragraph when it carries images. System
			// messages get a time or date prompt, join-in-progress messages one localized line;
			// any other type adds nothing.
			paragraphs = new List<Paragraph>();

			foreach (ISmsMessage message in list)
			{
				// With timestamps on, a prompt reads "[" + time + "] " + nickname + ": "; with
				// them off only the nickname and colon remain and system lines get no prefix. In
				// the mask {1} is the date and {0} the nickname.
				string mask = "[{1}] {0}: ";
				string maskSystem = "[{0}] ";

				bool ShowTimeStamp = OpenMediaOptions.Default.SmsTimeStamp;

				if (!ShowTimeStamp)
				{
                    mask = "{0}: ";
                    maskSystem = "";
				}

				switch (message.Type)
				{
					case SmsMessageType.Message:

						Brush brushPrompt = GetBrushPromptColor(message.Party);
						Brush brushText = GetBrushTextColor(message.Party);

						string text = "";
						Paragraph p = new Paragraph();
						p.LineHeight = 2;

						string sShortDate = "";

						// Messages from the load day show only the long time; older ones show the
						// short date and the long time, compared as short-date strings.
						if (loadDate.ToShortDateString() != message.Date.ToShortDateString())
						{
							sShortDate = String.Format("{0} {1}", message.Date.ToShortDateString(), message.Date.ToLongTimeString());
						}
						else
						{
							sShortDate = message.Date.ToLongTimeString();
						}

						string sPrompt = String.Format(mask, message.Party.NickName, sShortDate);

						// The tooltip text starts from the date's default string form and then
						// accumulates every content piece appended at the end of the loop.
						text = String.Format(mask, message.Party.NickName, message.Date); // this is used for the tooltip. The format consists of the date and the time when the message was sent
						Run runPrompt = new Run(sPrompt);
						runPrompt.Foreground = brushPrompt;
						runPrompt.FontWeight = FontWeights.Bold;

						p.Inlines.Add(runPrompt);

						// The three patterns come from coreOptions; the returned pieces are
						// appended to the paragraph in the order they come back.
						ICollection<TranscriptContent> contents = ParseTranscript.Parse(message.Content,

                            new List<TranscriptContentPattern>()
                                        {
                                            new TranscriptContentPattern{Pattern = coreOptions.ExpressionURL, Type =  TranscriptContentType.URL}
                                            ,
                                            new TranscriptContentPattern{Pattern = coreOptions.ExpressionEmailAddress, Type = TranscriptContentType.ADDRESS}
                                            ,
                                            new TranscriptContentPattern{Pattern = coreOptions.ExpressionPhoneNumber, Type = TranscriptContentType.PHONE}
                                        }
							);

						foreach(TranscriptContent transcriptContent in contents)
						{
							switch(transcriptContent.Type)
							{
								case TranscriptContentType.TEXT:
									runPrompt = new Run(transcriptContent.Value);
									runPrompt.Foreground = brushText;
									p.Inlines.Add(runPrompt);
									break;

								case TranscriptContentType.URL:
									{
										try
										{
											Hyperlink hyperlink = new Hyperlink();

											if (theManager.CurrentTheme.IsHighContrast)
											{
												hyperlink.Foreground = Brushes.White;

											}
											hyperlink.NavigateUri = null;
											hyperlink.Tag = transcriptContent.Value;

											runPrompt = new Run(transcriptContent.Value);
											hyperlink.Inlines.Add(runPrompt);
											p.Inlines.Add(hyperlink);

											// The URL travels in Tag and the handler reads it back
											// from the clicked link, so each link opens its own
											// text.
											hyperlink.Click += (senderDelegate, routedEventArgs) =>
											{
												Hyperlink link = senderDelegate as Hyperlink;
												if (link != null)
												{
													string url = link.Tag as string;
													if (!String.IsNullOrEmpty(url))
													{
														// Process.Start runs on a background thread so
														// launching the default handler does not block the
														// UI; a failure is only logged.
														ThreadStart method = delegate
														{
															try
															{
																Process.Start(url);
															}
															catch (Exception ex)
															{
																log.Warn("Cannot browse url '" + url + "', Exception", ex);
															}
														};
														new Thread(method) { IsBackground = true }.Start();
													}
												}
											};
										}
										catch (Exception ex)
										{
											// If building the link throws, the URL is still shown,
											// as plain text in the content colour.
											log.Error("TranscriptContentType.URL Exception", ex);

											runPrompt = new Run(transcriptContent.Value);
											runPrompt.Foreground = brushText;
											p.Inlines.Add(runPrompt);
										}
									}
									break;
								case TranscriptContentType.ADDRESS:
                                    {
                                        IDictionary<string, object> data = new Dictionary<string, object>();
                                        data.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);
                                        data.Add("Destination", transcriptContent.Value);
                                        data.Add("TargetType", Core.Model.RoutingBase.RoutingBasedTarget.Query);
                                        try
                                        {
                                            Hyperlink hyperlink = null;

                                            // Every registered extension is asked for email menu
                                            // actions; with none the address stays plain text,
                                            // otherwise the first action supplies the tooltip and
                                            // runs on click.
                                            List<IInteractionControlExtension> itemsExtension = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
                                            IList<RequestedAction> actions = new List<RequestedAction>();
                                            foreach (IInteractionControlExtension itemExtension in itemsExtension)
                                            {
                                                IList<RequestedAction> requestedActionList = itemExtension.RequestActions("email", ActionTarget.Menu, data);
                                                if (null != requestedActionList)
                                                {
                                                    actions.AddRange(requestedActionList);
                                                }
                                            }
                                            if (actions.Count == 0)
                                            {
                                                runPrompt = new Run(transcriptContent.Value);
                                                runPrompt.Foreground = brushText;
                                                p.Inlines.Add(runPrompt);
                                            }
                                            else
                                            {
                                                hyperlink = new Hyperlink();
                                                if (theManager.CurrentTheme.IsHighContrast)
                                                {
                                                    hyperlink.Foreground = Brushes.White;
                                                }
                                                hyperlink.ToolTip = LanguageDictionary.Current.TranslateFormat(actions[0].NameId, "ToolTip", transcriptContent.Value);
                                                hyperlink.NavigateUri = null;
                                                hyperlink.Tag = transcriptContent.Value;

                                                runPrompt = new Run(transcriptContent.Value);
                                                hyperlink.Inlines.Add(runPrompt);
                                                p.Inlines.Add(hyperlink);

                                                hyperlink.Click += (senderDelegate, routedEventArgs) =>
                                                    {
                                                        // The case id and the action are read when the link
                                                        // is clicked, so Model.Interaction must still exist
                                                        // at that time.
                                                        string caseId = Model.Interaction.CaseId;
                                                        RequestedAction action = actions[0];

                                                        Hyperlink link = senderDelegate as Hyperlink;
                                                        bool hasFailed = false;

                                                        // A click without email capacity, or a request that
                                                        // fails Validation, publishes an AlertError in the
                                                        // case's section with the action's NameId and the
                                                        // link text as its parameter.
                                                        if (!container.Resolve<IAgent>().HasMediaCapacity("email"))
                                                        {
                                                            hasFailed = true;
                                                        }

                                                        if (!hasFailed)
                                                        {
                                                            IDictionary<string, object> requestedData = new Dictionary<string, object>();
                                                            requestedData["CaseId"] = caseId;
                                                            // The attached data is extended with the
                                                            // interaction's external case and bundle ids, and a
                                                            // UCS id found in UserData is passed on as
                                                            // ParentInteractionId.
                                                            KeyValueCollection userData = Model.Interaction.ExtractAttachedData();

                                                            if (null == userData)
                                                            {
                                                                userData = new KeyValueCollection();
                                                            }

                                                            userData["IW_CaseUid"] = Model.Interaction.ExternalCaseId;
                                                            userData["IW_BundleUid"] = Model.Interaction.ExternalBundleId;

                                                            requestedData["UserData"] = userData;
                                                            if (((IDictionary<string, object>)Model.Interaction.UserData).ContainsKey("Contact.InteractionUCSId"))
                                                            {
                                                                requestedData.Add("ParentInteractionId", ((IDictionary<string, object>)Model.Interaction.UserData)["Contact.InteractionUCSId"]);
                                                            }
                                                            if (action.Validation(requestedData))
                                                            {
                                                                action.Action();
                                                            }
                                                            else
                                                            {
                                                                hasFailed = true;
                                                            }
                                                        }
                                                        if (hasFailed)
                                                        {
                                                            var eventAggregator = container.Resolve<IEventAggregator>();
                                                            eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(caseId)
                                                                                            {
                                                                                                Id = action.NameId,
                                                                                                Target = "Error",
                                                                                                Parameters = new[] { link.Tag as string }
                                                                                            }
                                                                                       );
                                                        }
                                                    };
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error("TranscriptContentType.EmailAddress Exception", ex);

                                            runPrompt = new Run(transcriptContent.Value);
                                            runPrompt.Foreground = brushText;
                                            p.Inlines.Add(runPrompt);
                                        }


									}
									break;
								case TranscriptContentType.PHONE:
									{
                                        IDictionary<string, object> data = new Dictionary<string, object>();
                                        data.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);
                                        // Destination and TargetValue hold the phone text reduced
                                        // by CleanContent with the supported-characters
                                        // expression, while the link shows and tags the raw text.
                                        data.Add("Destination", Utils.CleanContent(transcriptContent.Value, coreOptions.ExpressionPhoneNumberSupportedChars));
                                        data.Add("TargetType", Core.Model.RoutingBase.RoutingBasedTarget.Query);
                                        data.Add("TargetValue", Utils.CleanContent(transcriptContent.Value, coreOptions.ExpressionPhoneNumberSupportedChars));
                                        try
                                        {
                                            Hyperlink hyperlink = null;

                                            // Same flow as the email case, but asking for voice
                                            // actions and checking voice capacity.
                                            List<IInteractionControlExtension> itemsExtension = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
                                            IList<RequestedAction> actions = new List<RequestedAction>();
                                            foreach (IInteractionControlExtension itemExtension in itemsExtension)
                                            {
                                                IList<RequestedAction> requestedActionList = itemExtension.RequestActions("voice", ActionTarget.Menu, data);
                                                if (null != requestedActionList)
                                                {
                                                    actions.AddRange(requestedActionList);
                                                }
                                            }
                                            if (actions.Count == 0)
                                            {
                                                runPrompt = new Run(transcriptContent.Value);
                                                runPrompt.Foreground = brushText;
                                                
                                                text += transcriptContent.Value;
                                                p.Inlines.Add(runPrompt);
                                            }
                                            else
                                            {
                                                hyperlink = new Hyperlink();
                                                if (theManager.CurrentTheme.IsHighContrast)
                                                {
                                                    hyperlink.Foreground = Brushes.White;
                                                }
                                                hyperlink.ToolTip = LanguageDictionary.Current.TranslateFormat(actions[0].NameId, "ToolTip", transcriptContent.Value);
                                                hyperlink.NavigateUri = null;
                                                hyperlink.Tag = transcriptContent.Value;

                                                runPrompt = new Run(transcriptContent.Value);
                                                hyperlink.Inlines.Add(runPrompt);
                                                p.Inlines.Add(hyperlink);

                                                hyperlink.Click += (senderDelegate, routedEventArgs) =>
                                                {
                                                    // Unlike the email case the request carries BundleId
                                                    // rather than CaseId, and the parent UCS id goes
                                                    // into the attached data as
                                                    // IW_ParentInteractionsUCS.
                                                    string caseId = Model.Interaction.CaseId;
                                                    string bundleId = Model.Interaction.BundleId;
                                                    RequestedAction action = actions[0];

                                                    Hyperlink link = senderDelegate as Hyperlink;

                                                    bool hasFailed = false;

                                                    if (!container.Resolve<IAgent>().HasMediaCapacity("voice"))
                                                    {
                                                        hasFailed = true;
                                                    }

                                                    if (!hasFailed)
                                                    {
                                                        IDictionary<string, object> requestedData = new Dictionary<string, object>();
                                                        requestedData["BundleId"] = bundleId;
                                                        KeyValueCollection userData = Model.Interaction.ExtractAttachedData();

                                                        string ParentInteractionId = null;
                                                        if (((IDictionary<string, object>)Model.Interaction.UserData).ContainsKey("Contact.InteractionUCSId"))
                                                        {
                                                            ParentInteractionId = ((IDictionary<string, object>)Model.Interaction.UserData)["Contact.InteractionUCSId"] as string;
                                                        }

                                                        if (null == userData)
                                                        {
                                                            userData = new KeyValueCollection();
                                                        }

                                                        userData["IW_CaseUid"] = Model.Interaction.ExternalCaseId;
                                                        userData["IW_BundleUid"] = Model.Interaction.ExternalBundleId;

                                                        requestedData["UserData"] = userData;

                                                        if (!String.IsNullOrEmpty(ParentInteractionId))
                                                        {
                                                            userData["IW_ParentInteractionsUCS"] = ParentInteractionId;
                                                        }

                                                        if (action.Validation(requestedData))
                                                        {
                                                            action.Action();
                                                        }
                                                        else
                                                        {
                                                            hasFailed = true;
                                                        }
                                                    }
                                                    if (hasFailed)
                                                    {
                                                        var eventAggregator = container.Resolve<IEventAggregator>();
                                                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(caseId)
                                                        {
                                                            Id = action.NameId,
                                                            Target = "Error",
                                                            Parameters = new[] { link.Tag as string }
                                                        }
                                                            );
                                                    }
                                                };

                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error("TranscriptContentType.PhoneNumer Exception", ex);

                                            runPrompt = new Run(transcriptContent.Value);
                                            runPrompt.Foreground = brushText;
                                            p.Inlines.Add(runPrompt);
                                        }


									}
									break;
							}
							// Every piece, whatever its type, is added to the tooltip text.
							text += transcriptContent.Value;
						}

						// insert tooltip
						log.DebugFormat("RenderMessages: [Message] {0}", text);

						//insert tooltip only if each sms has hour
						if (loadDate.ToShortDateString() != message.Date.ToShortDateString())
						{
							// A tooltip therefore appears only when the prompt already includes a
							// date and timestamps are shown.
							if (ShowTimeStamp)
							{
								p.ToolTip = text;  
							}
						}
						paragraphs.Add(p);
						// Images go into a ListBox in a paragraph of their own after the text, and
						// only when all three templates are found as resources; otherwise they are
						// skipped without a message.
						if (message.ImagesContent != null && message.ImagesContent.Count > 0)
						{
							try
							{
								Paragraph section = new Paragraph();
								ControlTemplate listTemplate = TryFindResource("ImageListTemplate") as ControlTemplate;
								DataTemplate itemTemplate = TryFindResource("ImageListItemTemplate") as DataTemplate;
								Style containerStyle = TryFindResource("ImageListItemContainerStyle") as Style;
								if (listTemplate != null && itemTemplate != null && containerStyle != null)
								{
									ListBox lbx = new ListBox();
                                    List<ImageItem> imgList = new List<ImageItem>();
                                    foreach (string imageName in message.ImagesContent.Keys)
                                    {
                                        // Entries whose bytes yield no bitmap are left out of both
                                        // the list and the byte map.
                                        System.Windows.Media.Imaging.BitmapSource bitMapSource = container.Resolve<IMmsHelper>().GetImageSource(message.ImagesContent[imageName]);
                                        if (bitMapSource != null)
                                        {
                                            ImageItem item = new ImageItem() { BitmapImageSource = bitMapSource, Name = imageName, CanSave = OpenMediaOptions.Default.Task["InteractionWorkspace.SMS.canSaveAttachedFile"] };
                                            mmsImagesContent[item] = message.ImagesContent[imageName];
                                            imgList.Add(item);
                                        }
                                    }

									lbx.ItemsSource = imgList;
									lbx.SnapsToDevicePixels = true;
									lbx.Template = listTemplate;
									lbx.ItemTemplate = itemTemplate;
									lbx.ItemContainerStyle = containerStyle;
									section.Inlines.Add(lbx);
									paragraphs.Add(section);
								}
							}
							catch (Exception ex)
							{
								log.Error("TranscriptContentType.ImageContent Exception", ex);
							}
						}

						break;
					// System lines use the prompt colour for both runs. The prompt is the long
					// time for the load day and only the short date for older days; the tooltip,
					// as for messages, is set only for older days with timestamps on.
					case SmsMessageType.System:
					
						Brush brush = GetBrushPromptColor(message.Party);

						Paragraph psystem = new Paragraph();
						psystem.LineHeight = 2;
						String prompt = message.Date.ToLongTimeString();

						if (loadDate.ToShortDateString() != message.Date.ToShortDateString())
						{
							prompt = message.Date.ToShortDateString();
						}

						string sSystemPrompt = String.Format(maskSystem, prompt);
						Run systemRunPromt = new Run(sSystemPrompt);
						systemRunPromt.FontWeight = FontWeights.Bold;
						systemRunPromt.Foreground = brush;
						psystem.Inlines.Add(systemRunPromt);
						sSystemPrompt = message.Content;
						systemRunPromt = new Run(sSystemPrompt);
						systemRunPromt.Foreground = brush;
						psystem.Inlines.Add(systemRunPromt);

						string paragraphToolTipText = String.Format(maskSystem, message.Date);
						paragraphToolTipText += message.Content;

						log.DebugFormat("RenderMessages: [System] {0}", paragraphToolTipText);

						if (loadDate.ToShortDateString() != message.Date.ToShortDateString())
						{
							if (ShowTimeStamp)
							{
								psystem.ToolTip = paragraphToolTipText;
							}
						}
						paragraphs.Add(psystem);
						break;
					case SmsMessageType.JoinInProgress:

						Brush brushSIP = GetBrushPromptColor(message.Party);

						Paragraph pconn = new Paragraph();
						pconn.LineHeight = 2;
						// The message content is a suffix of the translation key, not the text
						// that is displayed.
						string sysMessage = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.Message" + message.Content, "Text");

						Run systemJoinRun = new Run(sysMessage);
						// Naming the run is what lets a later ResetJoin message find and remove
						// this paragraph.
						systemJoinRun.Name = RUN_CONNECTION;
						systemJoinRun.Foreground = brushSIP;
						pconn.Inlines.Add(systemJoinRun);
						paragraphs.Add(pconn);
						break;
				}

			}
		}




		#endregion
		#region Private methods
		/// <summary>
		/// Relies on Create having set Model.Interaction. Publishes the suggested categories to the
		/// container view, raises an error for an smssession that is not online, listens to
		/// UserData so a pending or later ErrorEvent is shown, hooks the parent window's activation
		/// for flash control and finally asks the model for historic messages in page mode.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			IInteractionOpenMedia interaction = Model.Interaction;
			var suggestedCategories = interaction.GetSuggestedCategories();
			container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
				new GenericEvent
				{
					SourceId = Model.Interaction.InteractionId,
					Target = "ContainerView",
					TargetId = Model.Interaction.CaseId,
					Action = new[]
				{
					new GenericAction 
					{
						Action = "SuggestedResponsesLoaded", 
                        Parameters = new object[] {suggestedCategories}
					}
				}
				});

			if (Model.Interaction.MediaType == "smssession" && !Model.Interaction.IsOnline)
			{
				container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new Infrastructure.Events.Alert
				{
					Section = Model.Interaction.CaseId,
					Severity = SeverityType.Error,
					Id = "Windows.SmsView.ErrorMessageIsOffLine",
					Target = "Text"
				});
			}

			// Reset on every load so a later Unloaded or Destroy detaches only what this load
			// attached.
			isUserDataNotifyCollectionChanged = false;

			if ((IDictionary<string, object>)Model.Interaction.UserData != null)
			{
				isUserDataNotifyCollectionChanged = true;

				((INotifyCollectionChanged)(IDictionary<string, object>)Model.Interaction.UserData).CollectionChanged += UserData_CollectionChanged;

				// An ErrorEvent already present before loading is handled here, since only later
				// additions reach UserData_CollectionChanged.
				if (((IDictionary<string, object>)Model.Interaction.UserData).ContainsKey("ErrorEvent"))
				{
					string errorEvent = ((IDictionary<string, object>)Model.Interaction.UserData)["ErrorEvent"] as string;
					ErrorEventJoin(errorEvent);
				}

			}

			// Window.Activated is attached here and detached in UserControl_Unloaded; the same
			// window is also handed to the model.
			theWindow = Utils.FindParent<System.Windows.Window>(this);
			if (null != theWindow)
            {
                Model.Window = theWindow;
				theWindow.Activated += new EventHandler(window_Activated);
				interactionsWindow = theWindow as IInteractionsWindow;
			}

			if (interactionContainer == InteractionContainerType.Flash)
			{
				// A view shown in the flash container stops flashing as soon as it loads.
				StopFlash();
			}
			Model.GetPageModeHistoric();
		}

		/// <summary>
		/// Scrolling to the end after layout keeps the newest message in view whenever visibility
		/// changes.
		/// </summary>
		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			Application.Current.Dispatcher.BeginInvoke((Action)(() => RichTextBoxRoot.ScrollToEnd()),
													   DispatcherPriority.Loaded);
		}

        private delegate void ErrorEventJoinDelegate(string kind);

		/// <summary>
		/// Re-invokes itself synchronously on the UI thread when needed, then publishes an error
		/// alert for the kind Join and ignores other kinds. Any non-empty kind is reset to an empty
		/// string in UserData, so the same event is not shown again when the control reloads; an
		/// empty or null kind does nothing.
		/// </summary>
		private void ErrorEventJoin(string kind)
		{
			if (null != Application.Current && null != Application.Current.Dispatcher &&
				  !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(DispatcherPriority.Send,
								(ErrorEventJoinDelegate)ErrorEventJoin, kind);
				return;
			}



			if (!String.IsNullOrEmpty(kind))
			{
				switch (kind)
				{
					case "Join":
						container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new Infrastructure.Events.Alert
						{
							Section = Model.Interaction.CaseId,
							Severity = SeverityType.Error,
							Id = "Windows.SmsView.ErrorMessageJoin",
							Target = "Text"
						});
						break;

				}

				((IDictionary<string, object>)Model.Interaction.UserData)["ErrorEvent"] = "";

			}
		}

		/// <summary>
		/// Only Add changes are checked, so an ErrorEvent value written over an existing key does
		/// not reach ErrorEventJoin here.
		/// </summary>
		private void UserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (NotifyCollectionChangedAction.Add.Equals(e.Action))
			{
				foreach (KeyValuePair<string, object> s in e.NewItems)
				{
					if (s.Key == "ErrorEvent")
					{
						ErrorEventJoin(s.Value as string);
					}
				}
			}
		}

		/// <summary>
		/// Detaching uses a new delegate over the same method and instance, which C# delegate
		/// equality matches to the one attached in UserControl_Loaded. Exceptions while detaching
		/// from UserData are swallowed.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if ((isUserDataNotifyCollectionChanged) && (Model.Interaction != null) && ((IDictionary<string, object>)Model.Interaction.UserData != null))
				{
					((INotifyCollectionChanged)(IDictionary<string, object>)Model.Interaction.UserData).CollectionChanged -= UserData_CollectionChanged;
				}
			}
			catch { }

			if (theWindow != null)
			{
				theWindow.Activated -= new EventHandler(window_Activated);
			}
		}

		/// <summary>
		/// In the main container flashing stops only while this view is visible and, if the window
		/// is a toolbar window, only when it is not dimmed; in any other container every activation
		/// stops flashing.
		/// </summary>
		private void window_Activated(object sender, EventArgs e)
		{
			if (interactionContainer == InteractionContainerType.Main)
			{
				Window win = Window.GetWindow(this);
				IToolbarWindow toolbarWindow = win as IToolbarWindow;

				if (IsVisible)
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

		private void SendTextGrid_SizeChanged(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Return without Ctrl sends and marks the key handled so the editor inserts nothing;
		/// Ctrl+Return passes through. Other modifiers, such as Shift, still send.
		/// </summary>
		private void TextBoxMessage_KeyUp(object sender, KeyEventArgs e)
		{
			bool ctrlIsPressed = false;

			if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
			{
				ctrlIsPressed = true;
			}

			// Ctrl+Return inserts a line break instead of sending
			if( (Key.Return.Equals(e.Key)) && (!ctrlIsPressed) )
			{
				e.Handled = true;
				SendMessage();
			}
		}

		/// <summary>
		/// Walks forward one symbol at a time until x positions whose preceding content is text or
		/// none have been counted, so element tags do not count toward x. At the document end it
		/// returns the last position instead of null.
		/// </summary>
		private TextPointer GetPoint(TextPointer start, int x)
		{
			TextPointer _end = start;
			for (int i = 0; i < x && _end != null; _end = _end.GetPositionAtOffset(1, LogicalDirection.Forward))
			{
				if (_end.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.Text ||
					_end.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.None)
				{
					i++;
				}
				if (_end.GetPositionAtOffset(1, LogicalDirection.Forward) == null)
				{
					return _end;
				}
			}
			return _end;
		}

		/// <summary>
		/// Mirror of GetPoint going backward: each step moves one symbol back and counts when the
		/// following content is text or none. It stops at the document start and returns that
		/// position; with x zero or negative it returns ent unchanged.
		/// </summary>
		private TextPointer GetPointByEnd(TextPointer ent, int x)
		{
			TextPointer val = ent;
			for (int i = 0; i < x && val != null;)
			{
				//Test for eof
				TextPointer valFind = val.GetPositionAtOffset(-1, LogicalDirection.Backward);
				if (valFind == null)
				{
					return val;
				}
				val = valFind;
				if (val.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text ||
					val.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.None)
				{
					i++;
				}
			}
			return val;
		}

		/// <summary>
		/// Plain symbol offset, which counts element tags as well as characters, unlike GetPoint.
		/// </summary>
		private TextPointer MyGetPoint(TextPointer start, int x)
		{
			return start.GetPositionAtOffset(x, LogicalDirection.Forward);
		}

		/// <summary>
		/// Handling format text area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void editorBox_TextChanged(object sender, TextChangedEventArgs e)
		{
            // Every edit recounts the text with GSMCharset, updates the remaining-characters text,
            // the warnings and sendability in the model, colours characters beyond the allowed
            // total red, and finally stores the draft in ViewData.
            Editor editor = sender as Editor;
			string sText = "";

            if ( editor == null)
			{
				log.Warn("Could not handle text change in editor: editor is null.");
				return; 
			}

            sText = editor.GetText();

			// True only when the plain text differs from the last seen text; when a formatting
			// change such as the recolouring below raises TextChanged again, the text is unchanged
			// and no recolouring repeats.
			bool hasHTMLContentChanged = !messageText.Equals(sText);
			messageText = sText;
			EditorBox richtextInteract = editor.EditorBox;
            TextRange tr = null;

			if (theManager.CurrentTheme.IsHighContrast)
			{
				richtextInteract.Document.Foreground = Brushes.White;
				SetColors(Brushes.White, richtextInteract.Document);
			}


       
            smsTextStatistics = GSMCharset.GetFormattedStringCounter(sText);
           

            
			// When the number of SMS parts changes, the whole text is reset to black, which clears
			// red marks left by an earlier overflow.
			if (hasHTMLContentChanged && lastNumberOfSms != smsTextStatistics.numberOfSms)
			{
                tr = new TextRange(richtextInteract.Document.ContentStart, richtextInteract.Document.ContentEnd);
                tr.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Black);
			}

			lastNumberOfSms = smsTextStatistics.numberOfSms;

			string sizeInfos = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.CharactersRemaining", "Text", smsTextStatistics.numberOfCharRemaining, smsTextStatistics.currentSmsMaxSize);
			Model.CharacterRemainingString = sizeInfos;

			// Up to one part: no warnings and sendable. More parts with a positive maximum
			// exceeded: the over-limit warning shows, sending is blocked and the remaining count
			// reads zero. More parts within the maximum, or with a maximum of zero or less: the
			// multiple-SMS warning shows and sending stays allowed.
			if (smsTextStatistics.numberOfSms <= 1)
			{
				sizeInfos = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.Tooltip", "Text", smsTextStatistics.numberOfSms);
				Model.WarningTextVisibility = Visibility.Hidden;
				Model.WarningMsgsVisibility = Visibility.Hidden;
				Model.IsSmsTextOkToSend = true;
			}
			else
			{
				if (OpenMediaOptions.Default.SmsMaxNumberOfSms > 0 && OpenMediaOptions.Default.SmsMaxNumberOfSms < smsTextStatistics.numberOfSms)
				{
					sizeInfos = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.TooltipWarningMaxNoOfSmsReached", "Text", OpenMediaOptions.Default.SmsMaxNumberOfSms);

					Model.WarningMsgsVisibility = Visibility.Visible;
					Model.WarningTextVisibility = Visibility.Hidden;
					Model.IsSmsTextOkToSend = false;


					//Set the remaining character so that the agent know the exact number of character he is allowed
					string remainingCharacters = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.CharactersRemaining", "Text", 0, smsTextStatistics.currentSmsMaxSize);
					Model.CharacterRemainingString = remainingCharacters;

					//Change The Color of the exceeding char
					if (hasHTMLContentChanged)
					{
						// Find the index of the first exceeding char
						int maxSmsSize = smsTextStatistics.currentSmsMaxSize;
						// With a one-part maximum the limit uses the full single-SMS length for
						// the detected encoding rather than currentSmsMaxSize.
						if (OpenMediaOptions.Default.SmsMaxNumberOfSms == 1)
						{
							switch (smsTextStatistics.encodingType)
							{
								case GSMCharset.EncodingType.SEVEN_BIT:
									maxSmsSize = GSMCharset.SMS_MAX_LENGTH_7_BITS_ENCODING;
									break;
								case GSMCharset.EncodingType.SIXTEEN_BIT:
									maxSmsSize = GSMCharset.SMS_MAX_LENGTH_16_BITS_ENCODING;
									break;
							}
						}

						// limitIndex is the allowed character count: with a maximum of 3 parts and
						// currentSmsMaxSize 153 it is 459, so a 470-character text has its last 11
						// text positions, found by GetPointByEnd from the end, turned red and
						// everything before them black.
						int limitIndex = OpenMediaOptions.Default.SmsMaxNumberOfSms * maxSmsSize; 

						TextPointer tpRedStart = GetPointByEnd(richtextInteract.Document.ContentEnd, messageText.Length - limitIndex);
						if (tpRedStart != null)
						{
							tr = new TextRange(richtextInteract.Document.ContentStart, tpRedStart);
							tr.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Black);
							tr = new TextRange(tpRedStart, richtextInteract.Document.ContentEnd);
							tr.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Red);
						}
						else
						{
							tr = new TextRange(richtextInteract.Document.ContentStart, richtextInteract.Document.ContentEnd);
							tr.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Black);
							log.Debug("Error getting the position");
						}
					}
				}

				else if (smsTextStatistics.numberOfSms > 1)
				{
					sizeInfos = LanguageDictionary.Current.TranslateFormat("Windows.SmsView.TooltipWarningMultipleSms", "Text", smsTextStatistics.numberOfSms);
					Model.WarningTextVisibility = Visibility.Visible;
					Model.WarningMsgsVisibility = Visibility.Hidden;
					Model.IsSmsTextOkToSend = true;
				}
			}
			Model.WarningCharsOverLimitTooltip = sizeInfos;

			if (messageText.Length == 0)//If the editor is empty, it sould not be sent even if it is supposed to be ok to send !
				Model.IsSmsTextOkToSend = false;

			// Writes the draft to ViewData; a hidden view of the same interaction copies it
			// through InteractionViewData_CollectionChanged.
			updateInteractionViewDataDictionary(ViewDataKey_MessageText, messageEditor.GetText());

		}

        private void TextBoxMessage_GotFocus(object sender, RoutedEventArgs e)
        {
            // To allow block 1 feature during composition
            SendMessageGotFocusToEnableInsertSRL();
        }

        private void TextBoxMessage_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // To allow block 1 feature during composition
            SendMessageGotFocusToEnableInsertSRL();
        }

        /// <summary>
        /// Publishes InteractionGotFocus to the container view for this case whenever the editor
        /// gains focus or keyboard focus.
        /// </summary>
        private void SendMessageGotFocusToEnableInsertSRL()
        {
            IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<GenericViewEvent>().Publish(
                new GenericEvent
                {
                    SourceId = Model.Interaction.InteractionId,
                    Target = "ContainerView",
                    TargetId = Model.Interaction.CaseId,
                    Action = new[]
                               {
                                   new GenericAction 
                                            {
                                                Action = "InteractionGotFocus" 
                                            }
                               }
                }
            );
        }

		/// <summary>
		/// Receives every GenericViewEvent and returns early when the application, model or
		/// interaction is gone, which covers events arriving after Destroy. Calls from other
		/// threads are re-invoked synchronously on the dispatcher. Only InsertStandardResponse
		/// actions addressed to the container view with this interaction's id, and only while the
		/// view is visible, insert text; parameter 0 is plain text and 1 is HTML.
		/// </summary>
		private void ActionEventHandler(object EventObject)
		{
			if (null == Application.Current)
			{
				return;
			}

			if (null == Model)
			{
				return;
			}

			if (Model.Interaction == null)
			{
				return;
			}

			if (null != Application.Current.Dispatcher &&
					  !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(DispatcherPriority.Send,
								(Action<object>)ActionEventHandler, EventObject);
				return;
			}

			var eventGeneric = EventObject as GenericEvent;
			if (eventGeneric != null)
			{
				if ((eventGeneric.Target == "ContainerView") && (eventGeneric.TargetId == Model.Interaction.InteractionId))
				{
					foreach (object oaction in eventGeneric.Action)
					{
                        GenericAction maction = (oaction as GenericAction);

                        if (maction != null)
                        {
                            string foundActionName = maction.Action as string;
                            if ((foundActionName == "InsertStandardResponse") && (((object[])maction.Parameters) != null) && ((((object[])maction.Parameters).Length > 0)) && IsVisible)
                            {
                                string srlText = ((object[])maction.Parameters)[0] as string;
                                string srlHTMLContent = ((object[])maction.Parameters)[1] as string;

                                Insert(srlText, srlHTMLContent);
                            }
                        }
					}
				}
			}
		}

        /// <summary>
        /// Does nothing unless the interaction allows standard responses. An HTML editor prefers
        /// the HTML content and falls back to the plain text when HTML insertion throws; a plain
        /// editor prefers the text and uses HTML only when there is no text. Focus returns to the
        /// editor afterwards so typing can continue.
        /// </summary>
        private void Insert(string text, string htmlText)
        {

            if (Model.Interaction.IsItPossibleToInsertStandardResponse)
            {
                if (messageEditor.Format == EditorType.HTML)
                {
                    if (!String.IsNullOrEmpty(htmlText))
                    {
                        try
                        {
                            messageEditor.InsertHTML(htmlText);
                        }
                        catch (Exception ex)
                        {
                            // log it
                            log.ErrorFormat("Error when inserting HTML content of SRL : {0}", ex.Message);
                            messageEditor.InsertText(text);
                        }
                    }
                    else if (!String.IsNullOrEmpty(text))
                    {
                        messageEditor.InsertText(text);
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(text))
                    {
                        messageEditor.InsertText(text);
                    }
                    else if (!String.IsNullOrEmpty(htmlText))
                    {
                        try
                        {
                            messageEditor.InsertHTML(htmlText);
                        }
                        catch (Exception ex)
                        {
                            // log it
                            log.ErrorFormat("Error when inserting HTML content of SRL : {0}", ex.Message);
                            messageEditor.InsertText(text);
                        }
                    }
                }

                // set the focus on rich text box
                messageEditor.EditorBox.Focus();
                Keyboard.Focus(messageEditor.EditorBox);
            }
        }

        private void SendMessage_Click(object sender, RoutedEventArgs e)
		{
			SendMessage();
		}

		/// <summary>
		/// Checks the spelling in the message and sends it 
		/// if it is ok, otherwise the spelling errors are made highlighted
		/// and the focus is set.
		/// </summary>
		private void SendMessage()
		{
			// Scan message body using for unrecognized words
			if (messageEditor.IsMisspellWordsPrompted)
			{
				if (messageEditor.ContainsMisspellWords())
				{
					// Display the notification dialog telling user
					// what is misspell word or words
					string prompt = LanguageDictionary.Current.Translate("SpellChecker.MisspellWordsPromt", "Text", "The text contains some misspelling. Are you sure you want to send it?", typeof(string)) as string;

					// The prompt's owner is the window hosting this control, or the application's
					// main window when the root visual is not a Window.
					System.Windows.Window owner = PresentationSource.FromVisual(this).RootVisual as System.Windows.Window;
					if (owner == null) // For WPF addEditor tab
					{
						owner = Application.Current.MainWindow;
					}

					// yes no 
					IWMessageBox.IWMessageBoxResult result = IWMessageBox.IWMessageBoxView.Show(owner,
											prompt,
											IWMessageBox.IWMessageBoxButtons.YesNo,
											IWMessageBox.MessageBoxIcon.Warning);

					// dialogResult : no
					if (result == IWMessageBox.IWMessageBoxResult.No)
					{
						// need restore dialogResult
						IWMessageBox.IWMessageBoxView.DestroyBoxResult();

						if (messageEditor.IsVisible)
						{
							messageEditor.FocusOnEditor();

						}

						// Don't send the message
						return;
					}

					// dialogResult : yes
					IWMessageBox.IWMessageBoxView.DestroyBoxResult();
				}
			}

			// Trailing carriage returns and line feeds are trimmed, so "hello\r\n\r\n" is sent as
			// "hello"; the editor is cleared only when the model reports success and the editor
			// has not been disposed.
			if (!messageEditor.IsEmpty())
			{

				string sMessage = messageEditor.GetText();

				sMessage = sMessage.TrimEnd('\r','\n');

				if (Model.SendMessage(sMessage))
				{

					if (!isMessageEditorDestroyed)
					{
						messageEditor.SetText("");
					}
				}
			}
		}
        #endregion

        #region Set font color for high contrast theme

        /// <summary>
        /// Recursively sets respectively foreground and border brushes for specified root element.
        /// </summary>
        /// <param name="foreground">Foregound brush.</param>
        /// <param name="element">Root element.</param>
        public void SetColors(Brush foreground, DependencyObject element)
        {
            // Visits logical children recursively; a TextElement gets the foreground only when it
            // has a local foreground or is a Hyperlink, and its border brush only when one is set
            // locally, so inherited values keep flowing from the parent.
            System.Collections.IEnumerator e = LogicalTreeHelper.GetChildren(element).GetEnumerator();
            while (e.MoveNext())
            {
                TextElement txt = e.Current as TextElement;
                if (txt != null)
                {
                    if (!txt.ReadLocalValue(TextElement.ForegroundProperty).Equals(DependencyProperty.UnsetValue))
                    {
                        txt.Foreground = foreground;
                    }
                    else if (txt is Hyperlink)
                    {
                        // Hyperlink's foreground property always exists because
                        // this is static property inherited from TextElement
                        txt.Foreground = foreground;
                    }

                    if (!txt.ReadLocalValue(Block.BorderBrushProperty).Equals(DependencyProperty.UnsetValue))
                    {
                        txt.SetValue(Block.BorderBrushProperty, foreground);
                    }

                    SetColors(foreground, txt);
                }
            }
        }
        #endregion

		/// <summary>
		/// Gives the editor both logical and keyboard focus when it loads.
		/// </summary>
		private void messageEditor_Loaded(object sender, RoutedEventArgs e)
		{
			messageEditor.EditorBox.Focus();
			Keyboard.Focus(messageEditor.EditorBox);
		}

		/// <summary>
		/// Keeps the history UI in step with Model.HistoricMessages. A non-empty history, while
		/// collapsed, refreshes the count text and makes sure the summary is the first block with
		/// the show link after it; an empty history removes the summary, both links and the history
		/// section. Added threads are rendered each into its own Section with alternating
		/// background.
		/// </summary>
		private void HistoricMessages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Calls from other threads are re-run synchronously on the dispatcher at Send
			// priority, so the document is only changed on the UI thread.
			if (null != Application.Current && null != Application.Current.Dispatcher &&
					  !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.Invoke(DispatcherPriority.Send,
								(NotifyCollectionChangedEventHandler)HistoricMessages_CollectionChanged, sender, e);
				return;
			}

			IList<Paragraph> _paragraphs = new List<Paragraph>();

			if (Model.HistoricMessages.Count > 0)
			{
				if (!Root.Blocks.Contains(HistoricalTranscriptSection))
				{
					SetShowLinkText(Model.HistoricMessages.Count);

					if (!Root.Blocks.Contains(transcriptSummaryParagraph))
					{
						Root.Blocks.InsertBefore(Root.Blocks.FirstBlock, transcriptSummaryParagraph);
					}

					if (!Root.Blocks.Contains(hyperlinkShowParagraph))
					{
						Root.Blocks.InsertAfter(transcriptSummaryParagraph, hyperlinkShowParagraph);
					}
				}
			}
			else if (Model.HistoricMessages.Count == 0)
			{
				Root.Blocks.Remove(transcriptSummaryParagraph);
				Root.Blocks.Remove(hyperlinkShowParagraph);
				Root.Blocks.Remove(hyperlinkHideParagraph);
				Root.Blocks.Remove(HistoricalTranscriptSection);
			}

			if (NotifyCollectionChangedAction.Add.Equals(e.Action))
			{
				List<ISmsMessage> messages = new List<ISmsMessage>();

				foreach (ISmsThreadMessage threadMessage in e.NewItems)
				{
					Section sekArchivedSms = new Section();
					if (transcriptBackground)
					//conditions used to alternate the backgound of the transcript messages
					{
						sekArchivedSms.Background = brushTranscriptDark;
						if (theManager.CurrentTheme.IsHighContrast)
						{
							sekArchivedSms.Background = Brushes.Black;
						}
					}
					else
					{
						sekArchivedSms.Background = brushTranscriptLight;
						if (theManager.CurrentTheme.IsHighContrast)
						{
							sekArchivedSms.Background = Brushes.Black;
						}

					}
					transcriptBackground = !transcriptBackground;

					messages.Clear();
					foreach (ISmsMessage message in threadMessage.SmsMessages)
					{
						messages.Add(message);
					}

					RenderMessages(messages, out _paragraphs);

					sekArchivedSms.Blocks.AddRange(_paragraphs);

					// Each thread is inserted before the current first one, so threads appear in
					// reverse order of addition: adding A then B shows B above A.
					if (null != HistoricalTranscriptSection.Blocks.FirstBlock)
					{
						HistoricalTranscriptSection.Blocks.InsertBefore(
												HistoricalTranscriptSection.Blocks.FirstBlock,
												sekArchivedSms
							);
					}
					else
					{
						HistoricalTranscriptSection.Blocks.Add(sekArchivedSms);
					}
				}

				Application.Current.Dispatcher.BeginInvoke((Action)(() => RichTextBoxRoot.ScrollToEnd()),
												   DispatcherPriority.Loaded);

			}

		}

		/// <summary>
		/// Appends newly added live messages to CurrentTranscriptSection through RenderMessages and
		/// scrolls to the end. A ResetJoin item first removes a join notice, and the view starts
		/// flashing when the last added item is not from the agent; removals, replacements and
		/// resets of the collection are ignored.
		/// </summary>
		private void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{

            if (null != Application.Current && null != Application.Current.Dispatcher &&
					  !Application.Current.Dispatcher.CheckAccess())
			{
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send,
								(NotifyCollectionChangedEventHandler)Messages_CollectionChanged, sender, e);
                return;
			}

			IList<Paragraph> _paragraphs = new List<Paragraph>();

			bool newMessageReceived = false;

            if (NotifyCollectionChangedAction.Add.Equals(e.Action))
            {
				List<ISmsMessage> messages = new List<ISmsMessage>();
                foreach (ISmsMessage message in e.NewItems)
                {
					messages.Add(message);

					if (message.Party.PartyType == SmsMessagePartyType.Agent)
					{
						// The flag is overwritten per item, so only the last new message's party
						// counts: an agent message followed by a client one flashes, a client
						// message followed by an agent one does not.
						newMessageReceived = false;
					}
					else
					{
						newMessageReceived = true;
					}

					Paragraph pToDelete = null;

					//Handling ResetJoin
					if (message.Type == SmsMessageType.ResetJoin)
					{
						// Only the first block of the current transcript is examined: it is
						// removed when it is a Paragraph holding a Run named RUN_CONNECTION.
						if (null != CurrentTranscriptSection.Blocks)
						{
							IList<Block> blocs = CurrentTranscriptSection.Blocks.ToList();

							foreach (var bloc in blocs)
							{
								Paragraph tmpParagraph = bloc as Paragraph;
								if (null == tmpParagraph)
								{
									break;
								}

								foreach (Inline runs in tmpParagraph.Inlines)
								{
									if (runs.Name == RUN_CONNECTION)
									{
										pToDelete = tmpParagraph;
										break;
									}
								}
								break;
							}
						}

						if (null != pToDelete)
						{
							CurrentTranscriptSection.Blocks.Remove(pToDelete);
						}
					}

				}

				//wrappe le bon bout de texts
				RenderMessages(messages, out _paragraphs);

                foreach (Paragraph paragraph in _paragraphs)
                {
                    CurrentTranscriptSection.Blocks.Add(paragraph);
                }

				Application.Current.Dispatcher.BeginInvoke((Action)(() => RichTextBoxRoot.ScrollToEnd()),
												   DispatcherPriority.Loaded);

				if (newMessageReceived)
				{
					StartFlash();
				}
			}

		}

		/// <summary>
		/// Double-click, the open menu item and Return all open an image by looking up its bytes in
		/// mmsImagesContent with the ImageItem as key.
		/// </summary>
		private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (Model.Interaction != null)
			{
				ListBoxItem item = sender as ListBoxItem;
				if (item != null)
				{
					var image = item.Content as ImageItem;
					if (image != null)
					{
						container.Resolve<IMmsHelper>().OpenImage(Model.Interaction.InteractionId, image.Name, mmsImagesContent[image]);
					}
				}
			}
		}

		private void MenuItem_ClickToOpen(object sender, RoutedEventArgs e)
		{
            if (Model.Interaction != null)
            {
                MenuItem item = sender as MenuItem;
                if (item != null)
                {
                    ImageItem image = item.DataContext as ImageItem;
                    if (image != null)
                    {
                        container.Resolve<IMmsHelper>().OpenImage(Model.Interaction.InteractionId, image.Name, mmsImagesContent[image]);
                    }
                }
            }
		}
		private void ListBoxItem_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (Model.Interaction != null)
			{
				if (e.Key == Key.Return)
				{
					ListBoxItem item = sender as ListBoxItem;
					if (item != null)
					{
						var image = item.Content as ImageItem;
						if (image != null)
						{
							container.Resolve<IMmsHelper>().OpenImage(Model.Interaction.InteractionId, image.Name, mmsImagesContent[image]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Saving needs no interaction, only the item and its stored bytes.
		/// </summary>
		private void MenuItem_ClickToSave(object sender, RoutedEventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				ImageItem image = item.DataContext as ImageItem;
				if (image != null)
				{
					container.Resolve<IMmsHelper>().SaveImage(image.Name, mmsImagesContent[image]);
				}
			}
		}

		private void Button_ClickToSave(object sender, RoutedEventArgs e)
		{
			Button item = sender as Button;
			if (item != null)
			{
				ImageItem image = item.DataContext as ImageItem;
				if (image != null)
				{
					container.Resolve<IMmsHelper>().SaveImage(image.Name, mmsImagesContent[image]);
				}
			}
		}

		/// <summary>
		/// High contrast always gives white; a null party gets the system colour; otherwise the
		/// configured prompt colour for agent, other agent or client, with the system colour for
		/// any other party type.
		/// </summary>
		private Brush GetBrushPromptColor(ISmsMessageParty party)
		{
			if (theManager.CurrentTheme.IsHighContrast)
			{
				return Brushes.White;
			}
			else
			{
				if (party == null)
					return OpenMediaOptions.Default.SmsSystemTextColor;
				else
				{
					Brush brush = OpenMediaOptions.Default.SmsAgentPromptColor;
					switch (party.PartyType)
					{
						case SmsMessagePartyType.Agent:
							brush = OpenMediaOptions.Default.SmsAgentPromptColor;
							break;
						case SmsMessagePartyType.OtherAgent:
							brush = OpenMediaOptions.Default.SmsOtherAgentPromptColor;
							break;
						case SmsMessagePartyType.Client:
							brush = OpenMediaOptions.Default.SmsClientPromptColor;
							break;
						default:
							brush = OpenMediaOptions.Default.SmsSystemTextColor;
							break;
					}
					return brush;
				}
			}
		}

		/// <summary>
		/// Same choice as GetBrushPromptColor, using each party's text colour.
		/// </summary>
		private Brush GetBrushTextColor(ISmsMessageParty party)
		{
			if (theManager.CurrentTheme.IsHighContrast)
			{
				return Brushes.White;
			}
			else
			{
				if (party == null)
					return OpenMediaOptions.Default.SmsSystemTextColor;
				else
				{
					Brush brush = OpenMediaOptions.Default.SmsAgentTextColor;
					switch (party.PartyType)
					{
						case SmsMessagePartyType.Agent:
							brush = OpenMediaOptions.Default.SmsAgentTextColor;
							break;
						case SmsMessagePartyType.OtherAgent:
							brush = OpenMediaOptions.Default.SmsOtherAgentTextColor;
							break;
						case SmsMessagePartyType.Client:
							brush = OpenMediaOptions.Default.SmsClientTextColor;
							break;
						default:
							brush = OpenMediaOptions.Default.SmsSystemTextColor;
							break;
					}
					return brush;

				}
			}
		}

		/// <summary>
		/// Flashes the hosting interactions window when it is a Window, and also asks IFlashHelper
		/// to flash the case when the view sits in the main or flash container.
		/// </summary>
		private void StartFlash()
		{
			if (interactionsWindow != null)
			{
				Window win = interactionsWindow as Window;
				if (win != null)
				{
					interactionsWindow.StartFlash();
				}
			}

			if ((interactionContainer == InteractionContainerType.Main) || (interactionContainer == InteractionContainerType.Flash))
			{
				if (Model != null && Model.Interaction != null)
				{
					container.Resolve<IFlashHelper>().StartFlash(Model.Interaction.CaseId);
				}
			}
		}

		/// <summary>
		/// Stops exactly one source: the interactions window when one was found at load, otherwise
		/// the case flash through IFlashHelper for the main or flash container.
		/// </summary>
		private void StopFlash()
		{
			if (interactionsWindow != null)
			{
				interactionsWindow.StopFlash();
			}
			else
			{
				if ((interactionContainer == InteractionContainerType.Main) || (interactionContainer == InteractionContainerType.Flash))
				{
					if (Model != null && Model.Interaction != null)
					{
						container.Resolve<IFlashHelper>().StopFlash(Model.Interaction.CaseId);
					}
				}
			}
		}

		/// <summary>
		/// Only a single newly selected item updates the model's outbound from-number with its
		/// phone number.
		/// </summary>
		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.AddedItems != null && e.AddedItems.Count == 1)
			{
				if (Model != null)
				{
					SmsFromNumber s = e.AddedItems[0] as SmsFromNumber;
					Model.OutboundNewFromNumber = s.PhoneNumber;
				}
			}
		}

		/// <summary>
		/// Copies a draft written by another view into this editor. The visible view returns at
		/// once, since it is the one writing the draft; a hidden view handles any change carrying
		/// new items, dispatching asynchronously when called off the UI thread, and sets the editor
		/// to the value under ViewDataKey_MessageText, or to empty when that value is null.
		/// </summary>
		private void InteractionViewData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (IsVisible)
				return;

			if (null == Application.Current)
			{
				return;
			}

			if (null != Application.Current.Dispatcher &&
					  !Application.Current.Dispatcher.CheckAccess())
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
								(NotifyCollectionChangedEventHandler)InteractionViewData_CollectionChanged, sender, e);
				return;
			}

			if (e.NewItems != null)
			{
				foreach (KeyValuePair<string, object> s in e.NewItems)
				{
					//update the draft
					switch (s.Key)
					{
						case ViewDataKey_MessageText:
							{
								if (s.Value != null)
								{
									messageEditor.SetText(s.Value as string);
								}
								else
								{
									messageEditor.SetText("");
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Adds or replaces one entry when the interaction and its ViewData exist; otherwise the
		/// value is dropped.
		/// </summary>
		public void updateInteractionViewDataDictionary(string key, object value)
		{
			if (Model.Interaction != null && ((IDictionary<string, object>)Model.Interaction.ViewData) != null)
			{
				((IDictionary<string, object>)Model.Interaction.ViewData)[key] = value;
			}
		}


	}
}
