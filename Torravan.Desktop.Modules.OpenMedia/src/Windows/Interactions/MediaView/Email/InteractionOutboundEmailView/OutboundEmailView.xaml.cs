/*
 * Hosts the editor for composing an outbound email. It keeps the controls, the view model and the
 * interaction's ViewData dictionary in step. Create reads the interaction from Context, subscribes
 * to interaction property changes, ViewData changes and the GenericViewEvent, hosts the attachment
 * view in a region, and loads the editors. Destroy removes those subscriptions and disposes the
 * editors, so each Create needs one matching Destroy. Controls write their values into ViewData
 * under the OutboundEmailView_ keys, and values written there from elsewhere are pushed back into
 * the controls. Before a send or save, the model raises UpdateFromView, which copies addresses,
 * subject and body from the controls into the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.CheckSpelling;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Threading;

using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;

using Microsoft.Practices.Composite.Logging;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Microsoft.Win32;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Infrastructure.Commands;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView
{
   public partial class OutboundEmailView : UserControl, IOutboundEmailView, INotifyPropertyChanged
   {

      // Part of 300% ratio fonts MT SizeOption-------------------------------
      private Torravan.Desktop.WPFCommon.RelativeSizeUsingFontSizeRatioOptionConverter r = new Torravan.Desktop.WPFCommon.RelativeSizeUsingFontSizeRatioOptionConverter();
      #region "convertRatioSubjectbox"
      /// <summary>
      /// Height in device-independent units for the subject editor before rescaling. The
      /// constructor passes it through ConvertSizes, so the final height follows the converter's
      /// ratio, not this literal.
      /// </summary>
      private double convertRatioSubjectbox = 22;
      #region "ConvertSizes"
      /// <summary>
      /// Hands the size to the converter in r, with null target type, parameter and culture, and
      /// returns the converter's result. The cast to double means a converter returning any other
      /// type throws InvalidCastException to the caller. It is used for the subject height (22) and
      /// for the original-email row minimum heights (95 when expanded, 25 when collapsed).
      /// </summary>
      private double ConvertSizes(double originalSize)
      {
          double convertSize = originalSize;
          double result = (double)r.Convert(originalSize, null, null, null);
          convertSize = result;
          return convertSize;
      }
      #endregion
      #endregion
      // End MT Part of 300% ratio fonts

      #region ViewDataKey constants

      private const string ViewDataKey_From                 = "OutboundEmailView_From";
      /// <summary>
      /// Keys into the interaction's ViewData dictionary. The same string is written when a control
      /// changes and matched in InteractionViewData_CollectionChanged when the dictionary changes.
      /// Renaming a key on one side alone breaks that round trip.
      /// </summary>
      private const string ViewDataKey_To                   = "OutboundEmailView_To";
      private const string ViewDataKey_CcIsVisible          = "OutboundEmailView_CcIsVisible";
      private const string ViewDataKey_Cc                   = "OutboundEmailView_Cc";
      private const string ViewDataKey_BccIsVisible         = "OutboundEmailView_BccIsVisible";
      private const string ViewDataKey_Bcc                  = "OutboundEmailView_Bcc";
      private const string ViewDataKey_BodyFormat           = "OutboundEmailView_BodyFormat";
      private const string ViewDataKey_BodySpellcheckLanguage = "OutboundEmailView_BodySpellcheckLanguage";
      private const string ViewDataKey_Subject              = "OutboundEmailView_Subject";
      private const string ViewDataKey_TextBody             = "OutboundEmailView_TextBody";
      private const string ViewDataKey_HtmlBody             = "OutboundEmailView_HtmlBody";
      private const string ViewDataKey_Attachments          = "OutboundEmailView_Attachments";
      private const string ViewDataKey_EmbeddedImages       = "OutboundEmailView_EmbeddedImages";
      private const string ViewDataKey_FocusedControlName   = "OutboundEmailView_FocusedControlName";
      /// <summary>
      /// The pinned and floating keys hold the last focused element separately for each container
      /// type. myOutboundEmailView_Loaded restores focus from the key that matches
      /// interactionContainer, so each container keeps its own focus.
      /// </summary>
      private const string ViewDataKey_FocusedPinnedControl = "OutboundEmailView_PinnedFocusedControlName";
      private const string ViewDataKey_FocusedFloatingControl = "OutboundEmailView_FloatingFocusedControlName";

      #endregion

      private readonly IUnityContainer container;
      private readonly ILogger log;
      private readonly IViewManager viewManager;
      private readonly IEventAggregator eventAggregator;
      private IThemeManager theManager;

      /// <summary>
      /// Token returned by the GenericViewEvent subscription in Create. Destroy passes it to
      /// Unsubscribe, so it must survive until then.
      /// </summary>
      private SubscriptionToken subscriptionTokenActionEventHandler;
      /// <summary>
      /// Attachment view found in the attachments region during Create and cleared in Destroy.
      /// ActionEventHandler calls AddAttachmentFiles on it, so that action expects Create to have
      /// found an IAttachmentView.
      /// </summary>
      private IAttachmentView attachmentsViewer;
      /// <summary>
      /// Font controls inside the body editor, looked up on Loaded and released on Unloaded. Their
      /// change handlers store the last used font in OpenMediaOptions, and the next email is
      /// initialised from those options.
      /// </summary>
      private ComboBox comboBoxFontName;
      private ComboBox comboBoxFontSize;
      private ColorPicker buttonForegroundColor;

      /// <summary>
      /// Display mode of this interaction's container, read once on the first Loaded that happens
      /// while the view is visible. The OutboundEmailAddAttachments action compares it with the
      /// current mode to decide whether a non-active view still adds attachments.
      /// </summary>
      private DisplayMode displayMode = DisplayMode.None;
      /// <summary>
      /// Container type read from Context in Create. It keeps its default value when the key is
      /// missing or holds a value of another type.
      /// </summary>
      private InteractionContainerType interactionContainer;
      /// <summary>
      /// This view's own display mode, derived on first use from interactionContainer: PinnedView
      /// gives PinnedView and FloatingWindow gives FloatWindow. Any other container type leaves it
      /// at None.
      /// </summary>
      private DisplayMode thisViewDisplayMode = DisplayMode.None;
      
      /// <summary>
      /// Set once the editors have been filled. Every later call to UpdateRichTextBoxesContent,
      /// such as one from another IsFullContentLoaded notification, returns early and does not
      /// overwrite what the user typed.
      /// </summary>
      private bool emailContentLoaded = false;
      /// <summary>
      /// Raised when the editors' content must be copied into ViewData: either the interaction is
      /// marked SAVE_NEEDED, or a signature was inserted into an OutboundNew email.
      /// UpdateRichTextBoxesContent consumes it at once if the view will not be shown. Otherwise
      /// myOutboundEmailView_Loaded consumes it and resets it to false.
      /// </summary>
      private bool updateViewDataToForceEditorUpdate = false;

      /// <summary>
      /// Maximum subject length in characters. emailSubjectRichTextBox_TextChanged trims any excess
      /// as soon as the text grows past it.
      /// </summary>
      private const int SUBJECT_MAX_LENGTH = 512;

      /// <summary>
      /// The Model setter stores the view model in DataContext. It is assigned before
      /// InitializeComponent, so XAML bindings already have their source when the controls are
      /// built.
      /// </summary>
      public OutboundEmailView(IUnityContainer container, IViewManager viewManager, ILogger log, IOutboundEmailViewModel viewModel, IEventAggregator eventAggregator, IThemeManager theManager)
      {
         this.container = container;
         this.viewManager = viewManager;
         this.theManager = theManager;
         this.log = log.CreateChildLogger("OutboundEmailView");
         this.Model = viewModel;
         this.eventAggregator = eventAggregator;

         InitializeComponent();

         // Part of 300% ratio fonts MT Resize
         this.Width = Double.NaN;
         // Width, set on the line above, and Height are both set to NaN, which WPF treats as Auto.
         // The control then sizes to the layout it is placed in.
         this.Height = Double.NaN;
         // The subject editor's height comes from ConvertSizes(22), so it scales with the
         // converter's font-size ratio.
         emailSubjectRichTextBox.Height = ConvertSizes(convertRatioSubjectbox);

      }

      /// <summary>
      /// The handler is copied to a local first, so a subscriber removed between the null check and
      /// the call cannot cause a NullReferenceException.
      /// </summary>
      protected void OnPropertyChanged(string name)
      {
          var handler = PropertyChanged;
          if (handler != null)
              handler(this, new PropertyChangedEventArgs(name));
      }
      public event PropertyChangedEventHandler PropertyChanged;

      #region Message View Interface


      /// <summary>
      /// Expected to be an IDictionary&lt;string, object&gt; with an "Interaction" entry and,
      /// optionally, "InteractionContainerType". TransferEmailCommand, ShowTeamCommunicator and
      /// ShowContactDirectory copy it as the base of their command parameters, so it must still be
      /// a dictionary when they run.
      /// </summary>
      public object Context { get; set; }

      #region View Life Cycle

      /// <summary>
      /// The order of steps matters. The interaction and container type are read first. Handlers on
      /// the interaction are attached, the attachment view is set up, and the UpdateFromView hook
      /// is added. DisplayInteraction then fills the editors. Only afterwards are the
      /// GenericViewEvent subscription and the editor event handlers attached, so the first load
      /// does not reach them.
      /// </summary>
      public void Create()                       
      {
         if (log.IsDebugEnabled)
            log.Debug("myOutboundEmailView Create");

         IDictionary<string, object> context = this.Context as IDictionary<string, object>;
         if (context != null)
         {
            // If the entry is not an IInteractionOutboundEmail, the as-cast yields null and the
            // interaction-specific setup below is skipped.
            this.Model.Interaction = context.TryGetValue("Interaction") as IInteractionOutboundEmail;
            if (context.ContainsKey("InteractionContainerType"))
            {
               try
               {
                  // An entry of another type makes this cast throw. The empty catch leaves
                  // interactionContainer at its default value, so viewIsToBeDisplayed and focus
                  // restore treat the container as neither pinned nor floating.
                  interactionContainer = (InteractionContainerType)context["InteractionContainerType"];
               }
               catch
               {
               }
            }
         }

         if (this.Model.Interaction != null)
         {
            displayViewDisplayModeLogs("Create");

            // This handler lets a later change of IsFullContentLoaded re-run DisplayInteraction.
            // The next line casts ViewData to INotifyCollectionChanged, so ViewData must implement
            // that interface or Create throws.
            this.Model.Interaction.PropertyChanged += new PropertyChangedEventHandler(Interaction_PropertyChanged);
            ((INotifyCollectionChanged)(IDictionary<string, object>)this.Model.Interaction.ViewData).CollectionChanged += new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged);
         }

         // Creates the views registered for the region, then fetches one by name. If it is not an
         // IAttachmentView, all attachment wiring is skipped and Model.AttachmentModel stays
         // unset, which disables the restricted-type checks in Insert.
         viewManager.InstantiateViewsInRegion(this, "OutboundEmailAttachmentsContentControlRegion");
         attachmentsViewer = viewManager.GetViewInRegion(this, "OutboundEmailAttachmentsContentControlRegion", "OutboundEmailAttachmentsContentControlView") as IAttachmentView;
         if (attachmentsViewer != null)
         {
            // Puts an empty ObservableCollection under the attachments key only when the key is
            // absent. Attachments already stored by an earlier view of the same interaction
            // therefore survive.
            if ((this.Model.Interaction != null) && ((IDictionary<string, object>)this.Model.Interaction.ViewData != null) && (!((IDictionary<string, object>)this.Model.Interaction.ViewData).ContainsKey(ViewDataKey_Attachments)))
               ((IDictionary<string, object>)this.Model.Interaction.ViewData)[ViewDataKey_Attachments] = new ObservableCollection<IAttachmentGraphic>();

            // The attachment view shares the model's attachment list and interaction. It also
            // takes its size limit, forbidden file types and temp folder from options and the
            // model, and allows copy drag and drop in both directions.
            attachmentsViewer.Model.ListAttachmentGraphic = this.Model.Attachments;
            attachmentsViewer.Model.Interaction = this.Model.Interaction;
            attachmentsViewer.Model.MaxAttachmentsSize = OpenMediaOptions.Default.EmailMaxAttachmentsSize;
            attachmentsViewer.Model.RestrictedAttachmentFileTypes = OpenMediaOptions.Default.EmailRestrictedAttachmentFileTypes;
            attachmentsViewer.AttributDragDrop.AllowDrag = DragDropEffects.Copy;
            attachmentsViewer.AttributDragDrop.AllowDrop = DragDropEffects.Copy;
            attachmentsViewer.AttributDragDrop.ReadOnly = false;
            attachmentsViewer.AttributDragDrop.TempFolder = this.Model.AttachmentsTempFolder;

            // Gives the view model the attachment view's model. Insert uses it for file-type
            // checks and warnings, and updateViewModelPropertiesFromView relies on it through the
            // model.
            this.Model.AttachmentModel = attachmentsViewer.Model;
         }

         // The model raises UpdateFromView when it needs the current control values. The handler
         // returns false to abort, for example when no From address is selected. Destroy removes
         // it.
         this.Model.UpdateFromView += this.Model_UpdateFromView;

         // Runs before the editor handlers below are attached. Text and format changes made during
         // this first load therefore do not reach emailSubjectRichTextBox_TextChanged or
         // emailBodyRichTextBox_PropertyChanged.
         DisplayInteraction();

         // With ThreadOption.UIThread the handler runs on the UI thread. With
         // keepSubscriberReferenceAlive set to true the event holds a strong reference to this
         // view, so the Unsubscribe in Destroy is what releases it.
         subscriptionTokenActionEventHandler = this.eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);

         emailSubjectRichTextBox.EditorBox.LostKeyboardFocus += emailSubjectRichTextBox_LostKeyboardFocus;
         emailSubjectRichTextBox.EditorBox.TextChanged       += emailSubjectRichTextBox_TextChanged;

         emailBodyRichTextBox.EditorBox.LostKeyboardFocus  += emailBodyRichTextBox_LostKeyboardFocus;
         emailBodyRichTextBox.PropertyChanged              += emailBodyRichTextBox_PropertyChanged;

         emailBodyRichTextBox.EditorBox.GotFocus += new System.Windows.RoutedEventHandler(emailBodyRichTextBox_GotFocus);
         emailBodyRichTextBox.EditorBox.GotKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(emailBodyRichTextBox_GotKeyboardFocus);

         // Gives the body editor the interaction's case id. This line dereferences
         // Model.Interaction, so Create expects Context to have provided an interaction.
         emailBodyRichTextBox.SetCaseId(this.Model.Interaction.CaseId);
         // When the option asks for a prompt on send, both editors are flagged to prompt about
         // misspelled words.
         if (WindowsOptions.Default.SpellCheckerEmailPromptOnSend)
         {
            emailSubjectRichTextBox.IsMisspellWordsPrompted = true;
            emailBodyRichTextBox.IsMisspellWordsPrompted = true;
         }

         // Exposes the body editor's inner box in UserData under "EmailBodyRichTextBox" for other
         // code. Destroy removes this entry.
         if ((this.Model.Interaction != null) && ((IDictionary<string, object>)this.Model.Interaction.UserData != null))
         {
            ((IDictionary<string, object>)this.Model.Interaction.UserData)["EmailBodyRichTextBox"] = emailBodyRichTextBox.EditorBox;
         }

      }

      /// <summary>
      /// Undoes Create. Removing handlers with new delegate instances works because delegates
      /// compare equal by target and method. Model.Unload runs while Interaction is still set, and
      /// Interaction and Context are cleared only at the end, so the earlier steps can still read
      /// them.
      /// </summary>
      public void Destroy()                      
      {
         this.Model.UpdateFromView -= this.Model_UpdateFromView;

         if (this.Model.Interaction != null)
         {
            this.Model.Interaction.PropertyChanged -= new PropertyChangedEventHandler(Interaction_PropertyChanged);
            ((INotifyCollectionChanged)(IDictionary<string, object>)this.Model.Interaction.ViewData).CollectionChanged -= new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged);
         }

         this.eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);

         // Unload runs before the UserData and ViewData clean-up below, while the interaction is
         // still attached to the model.
         this.Model.Unload();
         if (this.Model.Interaction != null)
         {
            IDictionary<string, object> userData = (IDictionary<string, object>)this.Model.Interaction.UserData;
            if (userData != null)
            {
                // Removes the three editor references that Create and myOutboundEmailView_Loaded
                // stored, so UserData keeps no reference to disposed editors.
                userData.Remove("EmailBodyRichTextBox");
                userData.Remove("EmailSubjectEditor");
                userData.Remove("EmailBodyEditor");
            }

            // Only the embedded-images entry is removed from ViewData. Subject, body and address
            // entries stay with the interaction for the next view that shows it.
            if (((IDictionary<string, object>)this.Model.Interaction.ViewData != null) && (((IDictionary<string, object>)this.Model.Interaction.ViewData).ContainsKey(ViewDataKey_EmbeddedImages)))
               ((IDictionary<string, object>)this.Model.Interaction.ViewData).Remove(ViewDataKey_EmbeddedImages);
         }

         emailSubjectRichTextBox.EditorBox.LostKeyboardFocus -= emailSubjectRichTextBox_LostKeyboardFocus;
         emailSubjectRichTextBox.EditorBox.TextChanged       -= emailSubjectRichTextBox_TextChanged;

         emailBodyRichTextBox.EditorBox.LostKeyboardFocus    -= emailBodyRichTextBox_LostKeyboardFocus;
         emailBodyRichTextBox.EditorBox.GotFocus -= emailBodyRichTextBox_GotFocus;
         emailBodyRichTextBox.EditorBox.GotKeyboardFocus -= emailBodyRichTextBox_GotKeyboardFocus;
         emailBodyRichTextBox.PropertyChanged -= emailBodyRichTextBox_PropertyChanged;


         // The editors are disposed only after their handlers have been detached above, so no
         // handler runs against a disposed editor.
         emailSubjectRichTextBox.Dispose();
         emailBodyRichTextBox.Dispose();
         OriginalEmailBodyRichTextBox.Dispose();
         // Removes the attachment view that Create instantiated in this region. The reference to
         // it is cleared just below.
         viewManager.RemoveAllViewsInRegion(this, "OutboundEmailAttachmentsContentControlRegion");

         this.Model.Interaction = null;
         this.Context = null;
         attachmentsViewer = null;

         if (log.IsDebugEnabled)
            log.Debug("myOutboundEmailView Destroy");

      }

      /// <summary>
      /// Backed by DataContext, not by a field. If DataContext is replaced by something that is not
      /// an IOutboundEmailViewModel, Model returns null.
      /// </summary>
      public IOutboundEmailViewModel Model
      {
         get
         {
            return DataContext as IOutboundEmailViewModel;
         }
         set
         {
            DataContext = value;
         }
      }

      //Scenario OutboundEmail
      public IAttachmentView GetAttachmentsViewer()
      {
         // For drag and drop new attachments a scenario
         return this.outboundEmailAttachmentsContentControl as IAttachmentView;
      }
      #endregion

      #region Methods

      /// <summary>
      /// Loads the model, then fills the editors from it. Create calls it, and so does
      /// Interaction_PropertyChanged when IsFullContentLoaded changes. The guards in
      /// UpdateRichTextBoxesContent make repeated calls harmless.
      /// </summary>
      protected void DisplayInteraction()
      {
         this.Model.Load();
         UpdateRichTextBoxesContent();
      }

      /// <summary>
      /// Fills the subject and body editors once the full content is available. It adds embedded
      /// images, chooses HTML or text, places the base body, inserts any signature, then inserts
      /// the held-back body. It then fills the original-email pane, and may copy content to
      /// ViewData and start a save. Two guards make it run only once: content not fully loaded, and
      /// content already loaded.
      /// </summary>
      protected void UpdateRichTextBoxesContent()
      {
         displayViewDisplayModeLogs("UpdateRichTextBoxesContent...");

         // Returns while content is still loading. Interaction_PropertyChanged calls
         // DisplayInteraction again when IsFullContentLoaded changes.
         if (this.Model.Interaction.IsFullContentLoaded != StateContentLoading.FullContentLoaded)
         {
            if (log.IsDebugEnabled)
               log.Debug("[.Email.] UpdateRichTextBoxesContent return !! IsFullContentLoaded = " + this.Model.Interaction.IsFullContentLoaded);
            return;
         }

         // Only the first complete load fills the editors. Later calls would overwrite edits, so
         // they return here.
         if (emailContentLoaded)
         {
            if (log.IsDebugEnabled)
               log.Debug("[.Email.] UpdateRichTextBoxesContent return !! emailContentLoaded = " + emailContentLoaded);
            return;
         }

         if (log.IsDebugEnabled)
            log.Debug("[.Email.] UpdateRichTextBoxesContent update...");

         if (this.Model.Subject != null)
         {
            emailSubjectRichTextBox.SetText(this.Model.Subject);
            if (log.IsDebugEnabled)
               log.Debug("[.Email.] UpdateRichTextBoxesContent...  emailSubjectRichTextBox.SetText = " + this.Model.Subject);
         }

         #region Add embedded images

         if (log.IsDebugEnabled)
         {
            log.Debug("[.Email.] UpdateRichTextBoxesContent... StructuredTextMimeType = " + this.Model.StructuredTextMimeType);
            log.Debug("[.Email.] UpdateRichTextBoxesContent...                Subtype = " + this.Model.Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype);
            log.Debug("[.Email.] UpdateRichTextBoxesContent...        EmailHtmlFormat = " + OpenMediaOptions.Default.EmailHtmlFormat);
            log.Debug("[.Email.] UpdateRichTextBoxesContent...       EmailReplyFormat = " + OpenMediaOptions.Default.EmailReplyFormat);
         }


         // An authorisation task flag decides whether the user may add embedded images to the
         // body.
         bool isAllowedToAddEmbeddedImage = OpenMediaOptions.Default.Task["InteractionWorkspace.Email.canAddEmbeddedImage"]; // in Authorization

         if (isAllowedToAddEmbeddedImage)
            emailBodyRichTextBox.AllowEmbeddedImagesAdding();

         // Maps the content id of each embedded image attached to this interaction to its
         // DocumentId. The model receives this map. The second loop also uses it to recognise
         // images already added.
         Dictionary<string, string> listOfElementAttachmentsModified = new Dictionary<string, string>();
         var attachmentsHelper = container.Resolve<IAttachmentsInfoHelper>();
         var embeddedImageAttachments = attachmentsHelper.GetEmbeddedImages(this.Model.Interaction);
         if (embeddedImageAttachments.Count > 0)
         {
            // we add all Embedded images attachment from the body
            foreach (string contentId in embeddedImageAttachments.Keys)
            {
               // Every embedded image attached to this interaction is registered with the editor
               // under its content id, so the body can show it.
               emailBodyRichTextBox.AddEmbeddedImageContent(contentId, embeddedImageAttachments[contentId]);
               listOfElementAttachmentsModified.Add(contentId, embeddedImageAttachments[contentId].DocumentId);
            }
         }

         // in case of forward, reply or edit the email, we must pass listOfAllAttachments to model because it will be used to update emailbody corresponding to attachements
         // no risk to have already stored in List Of Attachements thanks to parameter documentId
         this.Model.EmbeddedImageAttachments = listOfElementAttachmentsModified;

         // It may happen that the attachment is displayed (using its contentID) in the body and referred (using contentID)
         // In standard response reply but it cannot be found in the Attachment collection so no need to add it in the case of reply
         embeddedImageAttachments = attachmentsHelper.GetEmbeddedImagesFromParentInteraction(this.Model.Interaction);
         // Images from the parent interaction are added only when their DocumentId is not already
         // in the map. For example, if the parent holds an image with DocumentId D1 and this
         // interaction already added D1 under another content id, the parent's copy is skipped.
         // Content ids differ between the two, so DocumentId is the key being compared.
         if (embeddedImageAttachments.Count > 0)
         {
            foreach (string contentId in embeddedImageAttachments.Keys)
            {

               // contentId is not in the collection of attachements so add it only if documentId does not exist
               // using documentId rather than contentID because contentId has '<' and '>'
               // rebuilding the contentId from documentId is too burden + '@' is not in an httpUrl so cannot use contentId
               // of course this works only because doucment ID is unique
               if (!listOfElementAttachmentsModified.ContainsValue(embeddedImageAttachments[contentId].DocumentId))
               {
                  emailBodyRichTextBox.AddEmbeddedImageContent(contentId, embeddedImageAttachments[contentId]);
               }
            }
         }

         #endregion

         // Body content kept back to be inserted after InsertSignature. At most one of the two
         // ends up non-empty: the HTML branch sets only the HTML one, and the text branch sets
         // only the text one.
         string htmlBodyToInsert = "";
         string textBodyToInsert = "";

         // HTML is chosen when the theme is not high contrast and either of two cases holds. The
         // first is a mime type starting with text/html in any letter case. The second is no mime
         // type, subtype OutboundNew, the HTML option on, and empty MessageText. For example, a
         // null mime type on a new email that already has plain text falls to the text editor.
         if (!theManager.CurrentTheme.IsHighContrast &&
             ((this.Model.StructuredTextMimeType != null && this.Model.StructuredTextMimeType.ToLower().StartsWith("text/html")) ||
              (this.Model.StructuredTextMimeType == null &&
              (this.Model.Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundNew" && OpenMediaOptions.Default.EmailHtmlFormat && string.IsNullOrEmpty(this.Model.MessageText)))))
         {
            if (log.IsDebugEnabled)
               log.Debug("[.Email.] UpdateRichTextBoxesContent...  set Editor format to HTML");

            emailBodyRichTextBox.Format = EditorType.HTML;

            try
            {
                // Last used font family, size and color come from OpenMediaOptions. An empty
                // family or size falls back to the system message font, so both are non-empty when
                // the style is built.
                string outboundEmailLastFontName = OpenMediaOptions.Default.EmailLastFontFamily;
                string outboundEmailLastFontSize = OpenMediaOptions.Default.EmailLastFontSize;
                SolidColorBrush outboundEmailLastFontColor = OpenMediaOptions.Default.EmailLastFontColor;

                if (string.IsNullOrEmpty(outboundEmailLastFontName))
                {
                    outboundEmailLastFontName = SystemFonts.MessageFontFamily.Source;
                }

                if (string.IsNullOrEmpty(outboundEmailLastFontSize))
                {
                    outboundEmailLastFontSize = SystemFonts.MessageFontSize.ToString();
                }

                // Builds an empty HTML document whose body style carries the font. A brush's
                // invariant ToString gives #AARRGGBB, so the result looks like <html><body
                // style="font-family:X;font-size:12;color:#FF000000;"></body></html>.
                String cssStyleToBeUsedOnInserts = "<html><body style=\"";
                if (!string.IsNullOrEmpty(outboundEmailLastFontName))
                {
                    cssStyleToBeUsedOnInserts = cssStyleToBeUsedOnInserts + "font-family:" + outboundEmailLastFontName + ";";
                }
                if (!string.IsNullOrEmpty(outboundEmailLastFontSize))
                {
                    cssStyleToBeUsedOnInserts = cssStyleToBeUsedOnInserts + "font-size:" + outboundEmailLastFontSize + ";";
                }
                cssStyleToBeUsedOnInserts = cssStyleToBeUsedOnInserts + "color:" + outboundEmailLastFontColor.ToString(CultureInfo.InvariantCulture) + ";";
                cssStyleToBeUsedOnInserts += "\"></body></html>";

                String htmlBody = cssStyleToBeUsedOnInserts;

                // The editor's current font is also set, so text typed or inserted later matches
                // the style of the empty body.
                emailBodyRichTextBox.SetFontName(outboundEmailLastFontName);
                emailBodyRichTextBox.SetFontSize(outboundEmailLastFontSize);
                emailBodyRichTextBox.SetFontColor(outboundEmailLastFontColor.Color);

                // A plain new email (OutboundNew, not created by inline forward or resend) starts
                // from the styled empty body. Its StructuredText is kept for insertion after the
                // signature, as the debug log explains.
                if ((this.Model.Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundNew") && (!this.Model.Interaction.IsCreatedFromInLineForwardAction()) && (!this.Model.Interaction.IsCreatedFromResendAction()))
                {
                    // new e-mail
                    if (log.IsDebugEnabled)
                        log.Debug("[.Email.]  UpdateRichTextBoxesContent...   New e-mail Not created from InLIneFwd Nor from Resend... init emailBodyRichTextBox to empty HTML body and save Model.StructuredText to insert it after the signature (if any) to be before it");
                    emailBodyRichTextBox.SetHTML(htmlBody);

                    htmlBodyToInsert = this.Model.StructuredText;
                }
                else 
                {
                    // Means created from resend, forward interaction OR using contact link to create new e-mail interaction, so no need to save htmlBody here, and insert after signature
                    emailBodyRichTextBox.SetHTML(this.Model.StructuredText??htmlBody);
                    if (log.IsDebugEnabled)
                        log.Debug("[.Email.]  UpdateRichTextBoxesContent...   New e-mail or created from InLIneFwd or from Resend... init emailBodyRichTextBox to Model.StructuredText(or empty HTML body) : " + this.Model.StructuredText??htmlBody);
                }

            }
            catch (Exception e)
            {
                // If building or setting HTML fails, the body falls back to plain text. A plain
                // new email gets an empty body, and any other email gets MessageText.
                log.ErrorFormat("Error when displaying HTML content of Outbound Email : {0}", e.Message);
                if ((this.Model.Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundNew") && (!this.Model.Interaction.IsCreatedFromInLineForwardAction()) && (!this.Model.Interaction.IsCreatedFromResendAction()))
                {
                    emailBodyRichTextBox.SetText("");
                }
                else
                {
                    emailBodyRichTextBox.SetText(this.Model.MessageText ?? "");
                }
                if (log.IsDebugEnabled)
                    log.Debug("[.Email.]  UpdateRichTextBoxesContent...   emailBodyRichTextBox.SetText (after error) = " + EmailUtils.ExtractOfText(this.Model.MessageText ?? ""));
            }
         }
         else
         {
            if (log.IsDebugEnabled)
               log.Debug("[.Email.] UpdateRichTextBoxesContent...   Editor = Text");

            // Text mode always uses Segoe UI. It ignores the remembered font options that the HTML
            // branch applies.
            emailBodyRichTextBox.Format = EditorType.Text;
            emailBodyRichTextBox.SetFontName("Segoe UI");

            // The same new-email test as in the HTML branch: a plain new email starts empty and
            // keeps MessageText for insertion after the signature.
            if ((this.Model.Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundNew") && (!this.Model.Interaction.IsCreatedFromInLineForwardAction()) && (!this.Model.Interaction.IsCreatedFromResendAction()))
            {
               // new email
               if (log.IsDebugEnabled)
                     log.Debug("[.Email.]  UpdateRichTextBoxesContent...   New e-mail or created from InLIneFwd or from Resend... init emailBodyRichTextBox to empty text body and save Model.MessageText to insert it after the signature (if any) to be before it");
               emailBodyRichTextBox.SetText("");

               textBodyToInsert = this.Model.MessageText;
            }
            else
            {
               // Means created from resend, forward interaction OR using contact link to create new e-mail interaction, so no need to save htmlBody here, and insert after signature (if any)
               emailBodyRichTextBox.SetText(this.Model.MessageText??"");
               if (log.IsDebugEnabled)
                     log.Debug("[.Email.] UpdateRichTextBoxesContent...   New e-mail or created from InLIneFwd or from Resend... init emailBodyRichTextBox to Model.MessageText(or empty text body) : " + this.Model.MessageText??"");
            }
         }
         
         // In high contrast the body is always text (see the test above), so switching format is
         // disabled. Otherwise the interaction decides.
         if (theManager.CurrentTheme.IsHighContrast)
         {
            this.Model.IsItPossibleToChangeEmailFormat = false;
         }
         else
         {
            this.Model.IsItPossibleToChangeEmailFormat = this.Model.Interaction.IsItPossibleToChangeFormat;
         }

         // The signature goes in first. The held-back body is inserted afterwards, so the
         // signature's presence affects where that body lands.
         InsertSignature();

         if (!string.IsNullOrEmpty(textBodyToInsert))
         {
            if (log.IsDebugEnabled)
               log.Debug("[.Email.]  UpdateRichTextBoxesContent...   textBodyToInsert not empty, Signature added, now insert body (before the siganture!)");
            emailBodyRichTextBox.InsertText(textBodyToInsert);
         }
         else if (!string.IsNullOrEmpty(htmlBodyToInsert))
         {
            if (log.IsDebugEnabled)
               log.Debug("[.Email.]  UpdateRichTextBoxesContent...   htmlBodyToInsert not empty, Signature added, now insert body (before the siganture!)");
            emailBodyRichTextBox.InsertHTML(htmlBodyToInsert);
         }

         // The original-email pane is filled only when the original is not already part of the
         // reply. Otherwise its row's minimum height drops to 0.
         if (!this.Model.IncludeOriginalEmailInReply)
         {
            if (this.Model.OriginalStructuredText != null)
            {
               OriginalEmailBodyRichTextBox.Format = EditorType.HTML;

               try
               {
                  // The original is shown as HTML when OriginalStructuredText exists. If HTML
                  // fails, it falls back to OriginalMessageText as plain text.
                  OriginalEmailBodyRichTextBox.SetHTML(this.Model.OriginalStructuredText ?? "");
               }
               catch(Exception e)
               {
                  log.ErrorFormat("Error when displaying HTML content of original text to Outbound Email : {0}", e.Message);
                  OriginalEmailBodyRichTextBox.SetText(this.Model.OriginalMessageText ?? "");
               }
            }
            else
            {
               OriginalEmailBodyRichTextBox.Format = EditorType.Text;
               OriginalEmailBodyRichTextBox.SetText(this.Model.OriginalMessageText ?? "");
            }
         }
         else
         {
            originalEmailRow.MinHeight = 0;  
         }

         // After formatting editors with user default font name/size/color, call SaveNewEmailCommand to save it with right content
         if (this.Model.Interaction.ContextIdToApplyToCreatedEmail == "SAVE_NEEDED")
         {
            if (log.IsDebugEnabled)
               log.Debug("[.Email.] UpdateRichTextBoxesContent... updateViewDataToForceEditorUpdate set to TRUE because ContextIdToApplyToCreatedEmail == SAVE_NEEDED!");
            // SAVE_NEEDED marks an email created elsewhere that must be saved once its editors
            // hold the formatted content. That requires copying the editor content into ViewData.
            updateViewDataToForceEditorUpdate = true;
         }

         // If this view is the one to be displayed, myOutboundEmailView_Loaded will copy the
         // content instead. Here the copy happens only for a view that will not be shown, because
         // it will get no Loaded call to rely on.
         if (updateViewDataToForceEditorUpdate && (!viewIsToBeDisplayed()))
         {
            // Case where this emailOutboundView is not the active one, so it won't be re-displayed later, so we must force to save the content in interaction dictionary to be able to get it back from SaveNewEmailCommand
            if (log.IsDebugEnabled)
            {
               log.Debug("[.Email.] UpdateRichTextBoxesContent...  updateViewDataToForceEditorUpdate = true BUT this view will not be displayed... so call UpdateInteractionViewDataDictionary for Subject, BodyFormat, TextBody or HtmlBody to right init editors content");
               log.Debug("[.Email.] UpdateRichTextBoxesContent... UpdateInteractionViewDataDictionary(Subject) = " + emailSubjectRichTextBox.GetText());
            }
            // The subject is stored first, then the body format. In HTML mode the embedded images
            // are stored before the HTML body. The text branch stores an empty format string and
            // the plain text.
            UpdateInteractionViewDataDictionary(ViewDataKey_Subject, emailSubjectRichTextBox.GetText());
            if (emailBodyRichTextBox.Format == EditorType.HTML)
            {
               if (log.IsDebugEnabled)
                  log.Debug("[.Email.] UpdateRichTextBoxesContent... UpdateInteractionViewDataDictionary(HtmlBody) = " + emailBodyRichTextBox.GetHTML());
               UpdateInteractionViewDataDictionary(ViewDataKey_BodyFormat, "text/html; charset=utf-8");
               UpdateInteractionViewDataDictionary(ViewDataKey_EmbeddedImages, emailBodyRichTextBox.GetEmbeddedImages());
               UpdateInteractionViewDataDictionary(ViewDataKey_HtmlBody, emailBodyRichTextBox.GetHTML());
            }
            else
            {
               if (log.IsDebugEnabled)
                  log.Debug("[.Email.] UpdateRichTextBoxesContent... UpdateInteractionViewDataDictionary(TextBody) = " + emailBodyRichTextBox.GetText());
               UpdateInteractionViewDataDictionary(ViewDataKey_BodyFormat, "");
               UpdateInteractionViewDataDictionary(ViewDataKey_TextBody, emailBodyRichTextBox.GetText());

            }
            updateViewDataToForceEditorUpdate = false;
         }
         else if (updateViewDataToForceEditorUpdate && log.IsDebugEnabled)
         {
            log.Debug("[.Email.] myOutboundEmailView_Loaded...  updateViewDataToForceEditorUpdate = true BUT this view will be displayed... so editors content will be initialized later in myOutboundEmailView_Loaded");
         }

         // Focus goes to To if it is empty, else to Subject if that is empty, else to the body.
         SetFocusToToSubjectOrContent();

         // Set before the save below, so any further call to this method returns early instead of
         // refilling the editors.
         emailContentLoaded = true;

         if (this.Model.Interaction.ContextIdToApplyToCreatedEmail == "SAVE_NEEDED")
         {
            // Changing SAVE_NEEDED to CONTEXT_ALREADY_APPLIED before the save starts means the
            // save is triggered only once for this interaction.
            this.Model.Interaction.ContextIdToApplyToCreatedEmail = "CONTEXT_ALREADY_APPLIED";
            if (log.IsDebugEnabled)
               log.Debug("[.Email.Sign.] UpdateRichTextBoxesContent... Set ContextIdToApplyToCreatedEmail to CONTEXT_ALREADY_APPLIED");

            // The save runs asynchronously with the interaction as CommandParameter. By then
            // ViewData already holds the editor content, either from the copy above or later from
            // Loaded.
            Utils.ExecuteAsynchronousCommand(this.Model.SaveNewEmailCommand, new Dictionary<string, object>{ { "CommandParameter", this.Model.Interaction } }, null);
         }
      }
      #endregion Contained Email View initialization and life cycle

      /// <summary>
      /// Applies the pending signature dictionary, if any, and then discards it. The entries read
      /// are error, subjectToRender, textToRender or text, structuredTextToRender or
      /// structuredText, and attachments. "ToRender" entries go through RenderFieldCodes only when
      /// the contact channel is open; otherwise they become empty. The results go to Insert.
      /// Clearing and nulling SignatureToInsert at the end means a second call inserts nothing.
      /// </summary>
      private void InsertSignature()
      {
         if (this.Model.SignatureToInsert != null)
         {
            // A non-empty error entry skips insertion and publishes a warning alert that carries
            // the error text instead.
            string error = this.Model.SignatureToInsert.TryGetValue("error") as string;
            if (string.IsNullOrEmpty(error))
            {
               // Inserting default signature
               if (log.IsDebugEnabled)
                  log.Debug("[.Email.Sign.] InsertSignature... Insert signature");

               var enterpriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
               var contactService = enterpriseServiceProvider.Resolve<IContactService>("contactService");
               var myContactService = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
               var channelMgr = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
               // Registers a channel for the contact application. Rendering below happens only
               // when this channel exists and its state is Opened.
               var channel = channelMgr.Register(myContactService.UCSApp, "IW@ContactService");
               // Custom field codes from CoreOptions are passed to every RenderFieldCodes call,
               // together with the current email interaction and the agent.
               KeyValueCollection dictionaryForRendering = CoreOptions.Default.CustomFieldCodes;

               //Getting Subject
               var subjectToRender = this.Model.SignatureToInsert.TryGetValue("subjectToRender") as string;
               // The subject stays empty when subjectToRender is absent, empty, or cannot be
               // rendered. Unlike the body parts, there is no plain subject entry to fall back on.
               string subject = "";
               if (subjectToRender == null)
               {
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.Sign.] InsertSignature... subjectToRender not found in SignatureToInsert so search for subject");
               }
               else if (!string.IsNullOrEmpty(subjectToRender) && (channel != null) && (channel.State == ChannelState.Opened))
               {
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.Sign.] InsertSignature... subjectToRender found in SignatureToInsert so calls RenderFieldCodes to fill it");

                  subject = contactService.RenderFieldCodes(
                                    channel,
                                    subjectToRender,
                                    this.Model.Interaction.EntrepriseEmailInteractionCurrent,
                                    this.Model.Interaction.EnterpriseAgent,
                                    dictionaryForRendering);

               }

               // Getting body
               var textToRender = this.Model.SignatureToInsert.TryGetValue("textToRender") as string;
               // The plain signature is resolved in three ways. If textToRender is absent, the
               // "text" entry is used, or "" when that is missing too. If textToRender is
               // non-empty and the channel is open, the rendered text is used. In any other case
               // the result is "".
               string text;
               if (textToRender == null)
               {
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.Sign.] InsertSignature... textToRender not found in SignatureToInsert so search for text");

                  text = this.Model.SignatureToInsert.TryGetValue("text") as string;
                  if (text == null)
                  {
                     text = "";
                  }
                  else
                  {
                     if (log.IsDebugEnabled)
                        log.Debug("[.Email.Sign.] InsertSignature... text found in SignatureToInsert");
                  }
               }
               else if (!string.IsNullOrEmpty(textToRender) && (channel != null) && (channel.State == ChannelState.Opened))
               {
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.Sign.] InsertSignature... textToRender found in SignatureToInsert so calls RenderFieldCodes to fill it");

                  text = contactService.RenderFieldCodes(
                                    channel,
                                    textToRender,
                                    this.Model.Interaction.EntrepriseEmailInteractionCurrent,
                                    this.Model.Interaction.EnterpriseAgent,
                                    dictionaryForRendering);
               }
               else
                  text = "";


               var structuredTextToRender = this.Model.SignatureToInsert.TryGetValue("structuredTextToRender") as string;
               // The HTML signature follows the same three-way resolution as the plain text, using
               // structuredTextToRender and structuredText.
               string structuredText;
               if (structuredTextToRender == null)
               {
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.Sign.] InsertSignature... structuredTextToRender not found in SignatureToInsert so search for subject");

                  structuredText = this.Model.SignatureToInsert.TryGetValue("structuredText") as string;
                  if (structuredText == null)
                  {
                     structuredText = "";
                  }
                  else
                  {
                     if (log.IsDebugEnabled)
                        log.Debug("[.Email.Sign.] InsertSignature... structuredText found in SignatureToInsert");
                  }
               }
               else if (!string.IsNullOrEmpty(structuredTextToRender) && (channel != null) && (channel.State == ChannelState.Opened))
               {
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.Sign.] InsertSignature... structuredTextToRender found in SignatureToInsert so calls RenderFieldCodes to fill it");
                  structuredText = contactService.RenderFieldCodes(
                                    channel,
                                    structuredTextToRender,
                                    this.Model.Interaction.EntrepriseEmailInteractionCurrent,
                                    this.Model.Interaction.EnterpriseAgent,
                                    dictionaryForRendering);
               }
               else
                  structuredText = "";

               // A plain signature gets two leading newlines, so "Regards" becomes "\n\nRegards".
               // An empty one stays empty.
               string htmlTextToInsert = text;
               if (!string.IsNullOrEmpty(htmlTextToInsert))
                  htmlTextToInsert = "\n\n" + htmlTextToInsert;  // carriage return before signature
               // Default signature inserted must be html for message editor
               string htmlSignatureToInsert = structuredText;
               // Unlike UpdateRichTextBoxesContent, this style has no system-font fallback. With
               // empty options it holds only the color, for example "color:#FF000000;".
               string cssStyleToBeUsedOnInserts = string.Empty;
               string outboundEmailLastFontName = OpenMediaOptions.Default.EmailLastFontFamily;
               string outboundEmailLastFontSize = OpenMediaOptions.Default.EmailLastFontSize;
               SolidColorBrush outboundEmailLastFontColor = OpenMediaOptions.Default.EmailLastFontColor;

               if (!string.IsNullOrEmpty(outboundEmailLastFontName))
               {
                  cssStyleToBeUsedOnInserts = cssStyleToBeUsedOnInserts + "font-family:" + outboundEmailLastFontName + ";";
               }
               if (!string.IsNullOrEmpty(outboundEmailLastFontSize))
               {
                  cssStyleToBeUsedOnInserts = cssStyleToBeUsedOnInserts + "font-size:" + outboundEmailLastFontSize + ";";
               }
               cssStyleToBeUsedOnInserts = cssStyleToBeUsedOnInserts + "color:" + outboundEmailLastFontColor.ToString(CultureInfo.InvariantCulture) + ";";


               // Carriage return before signature
               if (!string.IsNullOrEmpty(htmlSignatureToInsert))
                  htmlSignatureToInsert = "<div style=\"" + cssStyleToBeUsedOnInserts + "\"><br/><br/></div>" + htmlSignatureToInsert;

               // The attachments entry must be an array of dictionaries with name, id and size
               // entries. Anything else leaves it null, and Insert adds no attachments.
               Dictionary<string, object>[] attsDicoArray = this.Model.SignatureToInsert.TryGetValue("attachments") as Dictionary<string, object>[];

               // insertBeforeCursor is false for the signature. Insert does nothing when the
               // interaction is idle, so no signature appears in that case.
               Insert(subject, htmlTextToInsert, htmlSignatureToInsert, attsDicoArray, false, cssStyleToBeUsedOnInserts);
               
               if (this.Model.Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundNew")
               {
                   // Case of new out-bound email, it will maybe be displayed after creation from workbin or Contact or whatever, so force update in this case
                   if (log.IsDebugEnabled)
                       log.Debug("[.Email.] UpdateRichTextBoxesContent...  updateViewDataToForceEditorUpdate set to TRUE for email type OutboundNew!");
                   // An OutboundNew email may be created without being displayed, so its signed
                   // content is flagged to be copied into ViewData.
                   updateViewDataToForceEditorUpdate = true;
               }

            }
            else
            {
               eventAggregator.GetEvent<AlertEvent>().Publish((Alert)(new AlertWarning(Model.Interaction.CaseId) { Id = "Warning.EmailSignature.Error", Target = "Text", Parameters = new object[] { error } }));
            }

            // Emptied and then nulled, so the same signature is never inserted twice.
            this.Model.SignatureToInsert.Clear();
            this.Model.SignatureToInsert = null;
         }
      }

      /// <summary>
      /// Gives the control both logical and keyboard focus. A null control is ignored.
      /// </summary>
      private void SetFocusAndKeyboardFocusToControl(Control ctrl)
      {
         if (ctrl != null)
         {
            ctrl.Focus();
            Keyboard.Focus(ctrl);
         }
      }

      /// <summary>
      /// Chooses the first field that needs input: To if its text is empty, then Subject if empty,
      /// otherwise the body.
      /// </summary>
      private void SetFocusToToSubjectOrContent()
      {
         // set focus to To field if empty
         if (toTextBox.Text == string.Empty)
         {
            SetFocusAndKeyboardFocusToControl(toTextBox);
         }
         else if (string.IsNullOrEmpty(emailSubjectRichTextBox.GetText()))
         {
            SetFocusAndKeyboardFocusToControl(emailSubjectRichTextBox);
         }
         else
         {
            SetFocusAndKeyboardFocusToControl(emailBodyRichTextBox);
         }

      }

      #region Event Handler

      /// <summary>
      /// Reacts only to IsFullContentLoaded. Calls from other threads are re-sent synchronously on
      /// the application dispatcher at Send priority. Without an Application the notification is
      /// dropped.
      /// </summary>
      void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == "IsFullContentLoaded")
         {
            if (Application.Current == null)
            {
               return;
            }

            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
               Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new PropertyChangedEventHandler(Interaction_PropertyChanged), sender, new object[] { e });
               return;
            }

            if (log.IsDebugEnabled)
               log.Debug("[.Email.] Interaction_PropertyChanged   IsFullContentLoaded...  call DisplayInteraction !");
            DisplayInteraction();
         }
      }

      /// <summary>
      /// Runs each time the view enters the visual tree. It draws an optional diagnostic border and
      /// publishes suggested categories. It hooks the font controls and captures the display mode.
      /// It copies any pending editor content into ViewData, restores focus, and stores both
      /// editors in UserData.
      /// </summary>
      private void myOutboundEmailView_Loaded(object sender, RoutedEventArgs e)
      {
         if (WindowsOptions.Default.GeneralSizeInformationIsEnable)
         {
             this.BorderBrush = Brushes.Purple;
             this.BorderThickness = new Thickness(2);
         }
         if (this.Model.Interaction != null)
         {
            // Only interactions that implement IInteractionOpenMedia publish their suggested
            // categories. The event carries CaseId as TargetId, not InteractionId.
            var openMediaInteraction = this.Model.Interaction as IInteractionOpenMedia;
            
            if (openMediaInteraction != null)
            {
               IDictionary<string, string> suggestedCategories= openMediaInteraction.GetSuggestedCategories(); 
               container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
                  new GenericEvent() 
                  { 
                     SourceId = this.Model.Interaction.InteractionId, 
                     Target = "ContainerView", 
                     TargetId = this.Model.Interaction.CaseId, 
                     Action = new GenericAction[] { 
                        new GenericAction() { Action = "SuggestedResponsesLoaded", Parameters = new object[] { suggestedCategories } }
                     } 
                  });

            }
         }

         // FindName searches inside the body editor. Handlers attached here are detached in
         // myOutboundEmailView_Unloaded, so each Loaded and Unloaded pair balances.
         comboBoxFontName = emailBodyRichTextBox.FindName("comboBoxFontName") as ComboBox;
         if (comboBoxFontName != null) comboBoxFontName.SelectionChanged += comboBoxFontName_SelectionChanged;
         comboBoxFontSize = emailBodyRichTextBox.FindName("comboBoxFontSize") as ComboBox;
         if (comboBoxFontSize != null) comboBoxFontSize.SelectionChanged += comboBoxFontSize_SelectionChanged;
         buttonForegroundColor = emailBodyRichTextBox.FindName("buttonForegroundColor") as ColorPicker;
         if (buttonForegroundColor != null) buttonForegroundColor.SelectedColorChanged += buttonForegroundColor_SelectedColorChanged;

         // Captured once, on the first Loaded that happens while the view is visible. A view first
         // loaded hidden keeps None until a visible load.
         if ((displayMode == DisplayMode.None) && this.IsVisible)
         {
            displayMode = container.Resolve<IManagerInteractionContainer>().GetDisplayMode(this.Model.Interaction.CaseId);
         }

         displayViewDisplayModeLogs("myOutboundEmailView_Loaded");

         // The editor format may have changed after UpdateRichTextBoxesContent, for example forced
         // to text for an empty body. Copying here puts the editors' actual state into ViewData.
         if (updateViewDataToForceEditorUpdate)
         {
            // The editors must be updated according to viewData dictionary, and have All the time the right focus and controls states
            // This is because not all the update of Editor Format is done in a unique process in UpdateRichTextBoxesContent, so the editor format could be different from HTML in dictionary (force text format for email empty body for example...)
            if (log.IsDebugEnabled)
            {
               log.Debug("[.Email.] myOutboundEmailView_Loaded...  updateViewDataToForceEditorUpdate = true... so call UpdateInteractionViewDataDictionary for Subject, BodyFormat, TextBody or HtmlBody to right init editors content");
               log.Debug("[.Email.] myOutboundEmailView_Loaded... UpdateInteractionViewDataDictionary(Subject) = " + emailSubjectRichTextBox.GetText());
            }
            UpdateInteractionViewDataDictionary(ViewDataKey_Subject, emailSubjectRichTextBox.GetText());
            if (emailBodyRichTextBox.Format == EditorType.HTML)
            {
               if (log.IsDebugEnabled)
                  log.Debug("[.Email.] myOutboundEmailView_Loaded... UpdateInteractionViewDataDictionary(HtmlBody) = " + emailBodyRichTextBox.GetHTML());
               UpdateInteractionViewDataDictionary(ViewDataKey_BodyFormat, "text/html; charset=utf-8");
               UpdateInteractionViewDataDictionary(ViewDataKey_EmbeddedImages, emailBodyRichTextBox.GetEmbeddedImages());
               UpdateInteractionViewDataDictionary(ViewDataKey_HtmlBody, emailBodyRichTextBox.GetHTML());
            }
            else
            {
               if (log.IsDebugEnabled)
                  log.Debug("[.Email.] myOutboundEmailView_Loaded... UpdateInteractionViewDataDictionary(TextBody) = " + emailBodyRichTextBox.GetText());
               UpdateInteractionViewDataDictionary(ViewDataKey_BodyFormat, "");
               UpdateInteractionViewDataDictionary(ViewDataKey_TextBody, emailBodyRichTextBox.GetText());

            }
            updateViewDataToForceEditorUpdate = false;
         }

         // Only pinned and floating containers have a stored-focus key. Other container types go
         // to the default focus path when no stored value is found.
         string viewDataKeyFocusedControlName = "";
         if (interactionContainer == InteractionContainerType.PinnedView)
         {
            viewDataKeyFocusedControlName = ViewDataKey_FocusedPinnedControl;
         }
         else if (interactionContainer == InteractionContainerType.FloatingWindow)
         {
            viewDataKeyFocusedControlName = ViewDataKey_FocusedFloatingControl;
         }

         // The stored value is the OriginalSource saved in myOutboundEmailView_LostKeyboardFocus.
         // The as-cast turns anything that is not a Control into null.
         Control focusControl = GetInteractionViewDataDictionary(viewDataKeyFocusedControlName) as Control;
         if (focusControl == null)
         {
            // Only update the textbox if the value in not there AND also restore the Focus if HTML ready
            if (this.Model.Interaction.IsFullContentLoaded == StateContentLoading.FullContentLoaded)
            {
               // Without a stored focus, focus is set only once the full content is loaded,
               // because the editors are empty before that.
               SetFocusToToSubjectOrContent();
            }
         }
         else
         {
            SetFocusAndKeyboardFocusToControl(focusControl);
         }

         // Both editors are stored in UserData on every load. Destroy removes these entries.
         this.Model.Interaction.UserData["EmailSubjectEditor"] = emailSubjectRichTextBox;
         this.Model.Interaction.UserData["EmailBodyEditor"] = emailBodyRichTextBox;
         
         if (log.IsDebugEnabled)
            log.Debug("myOutboundEmailView_Loaded");
      }

      private void myOutboundEmailView_Unloaded(object sender, RoutedEventArgs e)
      {
         Console.WriteLine("Robin Focus  {0}", FocusManager.GetFocusedElement(this));
         if (comboBoxFontName != null)
         {
            comboBoxFontName.SelectionChanged -= comboBoxFontName_SelectionChanged;
            comboBoxFontName = null;
         }
         if (comboBoxFontSize != null)
         {
            comboBoxFontSize.SelectionChanged -= comboBoxFontSize_SelectionChanged;
            comboBoxFontSize = null;
         }
         if (buttonForegroundColor != null)
         {
            buttonForegroundColor.SelectedColorChanged -= buttonForegroundColor_SelectedColorChanged;
            buttonForegroundColor = null;
         }

         if (log.IsDebugEnabled)
            log.Debug("myOutboundEmailView_Unloaded");
      }

      /// <summary>
      /// Stores the chosen font family as the default for the next email. The change is ignored
      /// while the editor reports IsHandlingSelectionChange, and an empty value is not stored.
      /// </summary>
      private void comboBoxFontName_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if ((comboBoxFontName != null) && (!emailBodyRichTextBox.IsHandlingSelectionChange))
         {
            string fontName = comboBoxFontName.SelectedValue != null ? comboBoxFontName.SelectedValue.ToString() : "";
            if (!string.IsNullOrEmpty(fontName))
            {
               OpenMediaOptions.Default.EmailLastFontFamily = fontName;
            }
         }
      }

      /// <summary>
      /// The size is read back from the editor, not from the combo box. It is stored only outside
      /// IsHandlingSelectionChange and only when non-empty.
      /// </summary>
      private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         if ((comboBoxFontSize != null) && (!emailBodyRichTextBox.IsHandlingSelectionChange))
         {
            var fontSize = emailBodyRichTextBox.GetFontSize();
            if (!string.IsNullOrEmpty(fontSize))
            {
               OpenMediaOptions.Default.EmailLastFontSize = fontSize;
            }
         }
      }

      /// <summary>
      /// Stores the chosen color as a new brush, with the same IsHandlingSelectionChange guard as
      /// the font handlers.
      /// </summary>
      private void buttonForegroundColor_SelectedColorChanged(Color obj)
      {
         if (!emailBodyRichTextBox.IsHandlingSelectionChange)
         {
            OpenMediaOptions.Default.EmailLastFontColor = new SolidColorBrush(obj);
         }
      }


      #region ToolBar command call

      /// <summary>
      /// Inserts a standard response or a signature. The subject is used only if the subject box is
      /// empty. Body text or HTML is chosen by editor format, and the listed attachments are added.
      /// insertBeforeCursor is passed to the editor. cssStyle is used only when plain text goes
      /// into an HTML editor. Nothing happens while the interaction is idle.
      /// </summary>
      private void Insert(          
                           string subject, 
                           string text, 
                           string htmlText, 
                           Dictionary<string, object>[] attachmentsArray, 
                           bool insertBeforeCursor, 
                           string cssStyle)
      {
         displayViewDisplayModeLogs("Insert");
         if (log.IsDebugEnabled)
         {
            log.Debug("[.Email.] Insert :  subject = " + subject);
            log.Debug("[.Email.] Insert :     text = " + text);
            log.Debug("[.Email.] Insert : htmlText = " + htmlText);
            if (attachmentsArray != null)
               log.Debug("[.Email.] Insert : nbAttach = " + attachmentsArray.Length);
         }

         if (this.Model.Interaction.IsIdle == false)
         {
            // The subject is inserted only when the option is on, the current subject is empty,
            // and a non-empty subject is given. It is also written to ViewData at once.
            if (OpenMediaOptions.Default.EmailIncludeStandardResponseSubjectOnInsert && (string.IsNullOrEmpty(emailSubjectRichTextBox.GetText())) && (!string.IsNullOrEmpty(subject)))
            {
               try
               {
                  emailSubjectRichTextBox.InsertText(subject);
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.] Insert...  emailSubjectRichTextBox.InsertText = " + subject);
                  UpdateInteractionViewDataDictionary(ViewDataKey_Subject, subject);
               }
               catch(Exception e)
               {
                  log.ErrorFormat("Error when inserting Subject content of SRL : {0}", e.Message);
               }
            }

            // An HTML editor prefers htmlText and falls back to styled text if HTML insertion
            // throws. A text editor prefers text and uses htmlText only when text is empty.
            if (emailBodyRichTextBox.Format == EditorType.HTML)
            {
               if (!string.IsNullOrEmpty(htmlText))
               {
                  try
                  {
                     emailBodyRichTextBox.InsertHTML(htmlText, insertBeforeCursor);
                     if (log.IsDebugEnabled)
                        log.Debug("[.Email.] Insert...  emailBodyRichTextBox.InsertHTML = " + htmlText);
                  }
                  catch (Exception e)
                  {
                     log.ErrorFormat("Error when inserting HTML content of SRL : {0}", e.Message);
                     emailBodyRichTextBox.InsertText(text, insertBeforeCursor, cssStyle);
                  }
               }
               else if (!string.IsNullOrEmpty(text))
               {
                  emailBodyRichTextBox.InsertText(text, insertBeforeCursor, cssStyle);
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.] Insert...  emailBodyRichTextBox.InsertText = " + text);
               }
            }
            else
            {
               if (!string.IsNullOrEmpty(text))
               {
                  emailBodyRichTextBox.InsertText(text, insertBeforeCursor);
                  if (log.IsDebugEnabled)
                     log.Debug("[.Email.] Insert...  emailBodyRichTextBox.InsertText = " + text);
               }
               else if (!string.IsNullOrEmpty(htmlText))
               {
                  try
                  {
                     emailBodyRichTextBox.InsertHTML(htmlText, insertBeforeCursor);
                     if (log.IsDebugEnabled)
                        log.Debug("[.Email.] Insert...  emailBodyRichTextBox.InsertHTML = " + htmlText);
                  }
                  catch (Exception e)
                  {
                     log.ErrorFormat("Error when inserting HTML content of SRL : {0}", e.Message);
                     emailBodyRichTextBox.InsertText(text, insertBeforeCursor);
                  }
               }
            }

            // Each attachment's extension is taken from its last dot, so "report.v2.exe" gives
            // ".exe". Restricted names are collected and reported in one warning. The rest go to
            // the model. A name without a dot is never checked and is always added.
            if (attachmentsArray != null)
            {
               List<string> listOfAttachmentsError = new List<string>();
               foreach (object AttachmentMember in attachmentsArray)
               {
                  Dictionary<string, object> attachment = AttachmentMember as Dictionary<string, object>;
                  string attachmentName = attachment.TryGetValue("name") as string;
                  int lastIndex = -1;
                  if (!string.IsNullOrEmpty(attachmentName))
                     lastIndex = attachmentName.LastIndexOf('.');
                  if ((this.Model.AttachmentModel != null) && (lastIndex >= 0) && (this.Model.AttachmentModel.IsAttachmentFileTypeRestricted(attachmentName.Substring(lastIndex))))
                  {
                     listOfAttachmentsError.Add(attachmentName);
                  }
                  else
                  {
                     this.Model.AddStandardResponseAttachment(attachment.TryGetValue("id") as string,
                                             attachmentName,
                                             attachment.TryGetValue("size") as string);
                  }
               }
               if ((this.Model.AttachmentModel != null) && (listOfAttachmentsError.Count > 0))
                  this.Model.AttachmentModel.SendAttachmentFileTypeWarning(listOfAttachmentsError);
            }

            // After any insert the body editor takes focus, so the user continues typing there.
            SetFocusAndKeyboardFocusToControl(emailBodyRichTextBox);
         }
         else
            if (log.IsDebugEnabled)
               log.Debug("Insert : do not insert... email is Idle");


      }

      /// <summary>
      /// Handler for the model's UpdateFromView event. It returns false when the copy from the view
      /// was aborted.
      /// </summary>
      bool Model_UpdateFromView(bool attachements)
      {
         if (log.IsDebugEnabled)
            log.Debug("Model_UpdateFromView... ");
         return updateViewModelPropertiesFromView(attachements);
      }


      /// <summary>
      /// Copies From, To, Cc, Bcc, subject and body from the controls into the model. It aborts
      /// with a warning alert and returns false when no From address is selected or when updating
      /// attachments fails; the model is left untouched in both cases. The wait cursor is reset on
      /// every return path.
      /// </summary>
      bool updateViewModelPropertiesFromView(bool updateAttachments)
      {
         displayViewDisplayModeLogs("updateViewModelPropertiesFromView");
         Mouse.OverrideCursor = Cursors.Wait;
         string subject = emailSubjectRichTextBox.GetText();
         // Removes one trailing CRLF, so "Hello\r\n" becomes "Hello". A string shorter than two
         // characters is left as is.
         if (subject.Length >= 2)
         {
            if ((subject[subject.Length - 2] == '\r') && (subject[subject.Length - 1] == '\n'))
            {
               subject = subject.Substring(0, subject.Length - 2);
            }
         }

         bool isJustCreatedEmail = false;
         // The "True" flag is turned into "False" on first use. Only the first update after
         // creation calls GetHTML with true.
         string isJustCreatedEmailTmp = this.Model.Interaction.UserData.TryGetValue("IsJustCreatedEmail") as string;
         // check if the email is a new
         if (isJustCreatedEmailTmp != null && isJustCreatedEmailTmp == "True")
         {
             isJustCreatedEmail = true;
             this.Model.Interaction.UserData["IsJustCreatedEmail"] = "False";
         }

            string text = emailBodyRichTextBox.GetText();
            string structuredText = null;
            // structuredText stays null in text mode, so the model's StructuredText is cleared
            // when the body is plain text.
            if (emailBodyRichTextBox.Format == EditorType.HTML)
            {
               structuredText = emailBodyRichTextBox.GetHTML(isJustCreatedEmail);
            }

            if (log.IsDebugEnabled)
            {
               log.Debug("[.Email.] EmailOutView.xaml.cs... SetEnterpriseEmail ");
               log.Debug("[.Email.]        Editor.Format = " + emailBodyRichTextBox.Format);
               log.Debug("[.Email.]            plainText = " + text);
               if (!string.IsNullOrEmpty(structuredText))
                  log.Debug("[.Email.]             htmlText = " + structuredText);
               else
                  log.Debug("[.Email.]             htmlText = " + emailBodyRichTextBox.GetHTML(isJustCreatedEmail));
            }

            // Without a selected From address the action stops here, before attachments or any
            // model property are changed.
            if ((fromComboBox.Items == null) || (fromComboBox.Items.Count == 0) || (fromComboBox.SelectedValue == null) || (fromComboBox.SelectedItem == null))
            {
               eventAggregator.GetEvent<AlertEvent>().Publish((Alert)(new AlertWarning(Model.Interaction.CaseId) { Id = "Warning.EmailActionAborted.NoFromAddress", Target = "Text", Parameters = new object[] {} }));
               Mouse.OverrideCursor = null;
               return false;
            }
            string from = ((IFromAddress)fromComboBox.SelectedItem).Address;

           if (updateAttachments)
           {
              // Sends the editor's embedded images to the model's attachment update. A non-null
              // message means failure and stops the update with a warning that carries the
              // message.
              string exception = this.Model.UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage(emailBodyRichTextBox.GetEmbeddedImages());
              if (exception != null)
              {
                 eventAggregator.GetEvent<AlertEvent>().Publish((Alert)(new AlertWarning(Model.Interaction.CaseId) { Id = "Warning.EmailActionAborted.AttachmentError", Target = "Text", Parameters = new object[] { exception } }));
                 Mouse.OverrideCursor = null;
                 return false;
              }
           }

            // Model properties are assigned only after both checks pass, so a failed update leaves
            // the model unchanged.
            this.Model.From = from;
            this.Model.To = toTextBox.Text;
            this.Model.Cc = ccTextBox.Text;
            this.Model.Bcc = bccTextBox.Text;
            this.Model.Subject = subject;
            this.Model.MessageText = text;
            this.Model.StructuredText = structuredText;
            Mouse.OverrideCursor = null;
            return true;
      }


      #endregion
      #region ToolBar Functions private interface

      
      /// <summary>
      /// Runs the model's send command asynchronously, with the interaction as CommandParameter.
      /// </summary>
      void SendEmailCommand()
      {
         Utils.ExecuteAsynchronousCommand(this.Model.SendCommand,
                                          new Dictionary<string, object> { { "CommandParameter", this.Model.Interaction } },
                                          null);
      }

      /// <summary>
      /// The interim send adds the flag, the disposition code and the root visual of this view as
      /// parent for a confirmation. PresentationSource.FromVisual needs the view to be connected to
      /// a presentation source.
      /// </summary>
      void InterimSendEmailCommand()
      {
         Utils.ExecuteAsynchronousCommand(this.Model.InterimSendCommand,
                                          new Dictionary<string, object>
                                             {
                                                { "CommandParameter", this.Model.Interaction }, 
                                                { "Interim", "true" }, 
                                                { "DispositionCode", this.Model.Interaction.DispositionCode },
                                                { "ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual }
                                             },
                                          null);

      }
      

      void SaveEmailCommand()
      {
         Utils.ExecuteAsynchronousCommand(this.Model.SaveCommand,
                                          new Dictionary<string, object> { { "CommandParameter", this.Model.Interaction } },
                                          null);
      }

      /// <summary>
      /// Moves the email to the draft workbin whose id and option name come from WorkbinsOptions
      /// for the email media.
      /// </summary>
      void MoveEmailToDraftCommand()
      {
         Utils.ExecuteAsynchronousCommand(this.Model.MoveToDraftWorkbinCommand,
            new Dictionary<string, object>
            {
               { "CommandParameter", this.Model.Interaction }, 
               { "WorkbinId", WorkbinsOptions.Default.GetDraftWorkbinId("email") }, 
               { "WorkbinOptionName", WorkbinsOptions.Default.GetDraftWorkbinOptionName("email") }
            },
            null);
      }

      /// <summary>
      /// Starts from a copy of Context and adds the transfer parameters. Dictionary.Add throws if
      /// Context already holds any of these keys. The chain runs only if a chain with this name
      /// exists.
      /// </summary>
      void TransferEmailCommand()
      {
         var parameters = new Dictionary<string, object>(Context as IDictionary<string, object>);

         parameters.Add("Button", null);
         parameters.Add("ActionTarget", ActionTarget.ContactSearch);
         parameters.Add("UserData", new KeyValueCollection() { { "IW_CaseUid", this.Model.Interaction.CaseId } });

         parameters.Add("CommandParameter", this.Model.Interaction);

         var chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
         if (chainOfCommand != null)
            chainOfCommand.Execute(parameters);
      }


      void ShowTeamCommunicator(TextBox textBox, string propertyToUpdate)
      {
         if (log.IsDebugEnabled)
            log.Debug("ShowTeamCommunicator for textbox containing " + textBox.Text);

         string firstPart = "";                  // first part of the textbox content, to re-insert it after selection in TC
         string lastPart = "";                   // last part of the textbox content, to re-insert it after selection in TC
         string textToSearchInTC = textBox.Text  ;  // scope to search email address by TC
         int selectionStartIndex = textBox.SelectionStart; // textbox cursor position
         int separatorIndex = -1;            // separator index after the cursor position
         if ((selectionStartIndex >= 0) || (selectionStartIndex <= textBox.Text.Length))
            separatorIndex = textToSearchInTC.IndexOf(';', selectionStartIndex);

         // A ';' after the caret cuts off the following addresses. They are trimmed and kept in
         // lastPart, which always ends with "; " so they can be appended again.
         if (separatorIndex != -1)
         {
            // Some email addresses can have been written after the cursor position
            // So lastSeparatorIndex is used to remove this part. This part will then be kept to be replace after the TC selection
            if ((separatorIndex + 1) < textToSearchInTC.Length)
            {
               lastPart = textToSearchInTC.Substring(separatorIndex + 1);
               if (!string.IsNullOrEmpty(lastPart))
               {
                  lastPart = lastPart.TrimStart();
                  lastPart = lastPart.TrimEnd();
                  if (!string.IsNullOrEmpty(lastPart))
                  {
                     if (!lastPart.EndsWith(";"))
                        lastPart += "; ";
                     else
                        lastPart += " ";  // add a space behind ';'
                  }
               }
            }

            textToSearchInTC = textToSearchInTC.Substring(0, separatorIndex);
         }

         // Within the text before the cut, the last ';' separates earlier addresses, which keep
         // their separator plus a space, from the fragment to search for, which is trimmed on both
         // sides.
         if (!string.IsNullOrEmpty(textToSearchInTC))
         {
            textToSearchInTC = textToSearchInTC.TrimStart(); // we remove spaces at the beginning of the text

            separatorIndex = textToSearchInTC.LastIndexOf(';'); // we are looking for the last separator(s) in the text
            if (separatorIndex != -1)
            {
               firstPart = textToSearchInTC.Substring(0, separatorIndex + 1) + " ";
               textToSearchInTC = textToSearchInTC.Substring(separatorIndex + 1);
               if (!string.IsNullOrEmpty(textToSearchInTC))
               {
                  textToSearchInTC = textToSearchInTC.TrimStart(); // we remove spaces at the beginning of the text after the separator
                  textToSearchInTC = textToSearchInTC.TrimEnd(); // we remove spaces at the end of the text after the separator
               }
            }
         }

         // if textToSearchInTC is empty, no need to display TC, so we skip it
         if (!string.IsNullOrEmpty(textToSearchInTC))
         {
            // The directory search opens only for a non-empty fragment. Its parameters carry the
            // box, the property to update, both address parts, and this view and model as the
            // place to write results.
            var parameters = new Dictionary<string, object>(Context as IDictionary<string, object>);

            parameters.Add("Button", textBox);
            parameters.Add("PropertyToUpdate", propertyToUpdate);
            parameters.Add("ActionTarget", ActionTarget.TeamCommunicatorSearch_EmailAddress);
            parameters.Add("TextToSearchInTC", textToSearchInTC);
            parameters.Add("FirstEmailAddresses", firstPart);
            parameters.Add("LastEmailAddresses", lastPart);
            parameters.Add("mediaType", "email");
            parameters.Add("ObjectFilter", "Contact");

            parameters.Add("Model", this.Model);
            parameters.Add("Parent", this);

            parameters.Add("BackgroundChainExecution", "true");
            
            var chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
            if (chainOfCommand != null)
               chainOfCommand.Execute(parameters);

            if (!string.IsNullOrEmpty(textBox.Text))
               log.Debug("ShowTeamCommunicator -- Textbox contains " + textBox.Text);
         }

      }

      /// <summary>
      /// Lists the current To, Cc and Bcc addresses for the contact directory window and applies
      /// its result. Each field gets a dictionary keyed by trimmed address plus an "Editable" flag.
      /// On DialogResult "OK" each field returned with real entries replaces the model's addresses.
      /// A field returned with only its flag is cleared through a null.
      /// </summary>
      void ShowContactDirectory()
      {
         // Base Context
         var parameters = new Dictionary<string, object>(Context as IDictionary<string, object>);

         var buttonCommand = new Dictionary<string, object>();
         Dictionary<string, object> buttonCommandTo = new Dictionary<string, object>();
         Dictionary<string, object> buttonCommandCc = new Dictionary<string, object>();
         Dictionary<string, object> buttonCommandBcc = new Dictionary<string, object>();

         try
         {
            // Button Command
            // To
            buttonCommandTo = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(toTextBox.Text))
            {
               var textTo = toTextBox.Text.Trim().TrimEnd(';');
               var tos = textTo.Split(';');
               foreach (var to in tos)
               {
                  string eMail = to.Trim();
                  if (!buttonCommandTo.ContainsKey(eMail))
                  {
                     buttonCommandTo.Add(eMail,
                        new Dictionary<string, object>
                              {
                                 { "ObjectContact", to }, 
                                 { "NameContact", to }, 
                                 { "EmailContact", to }
                              });
                  }
               }
            }

            // Adding the editable fild of the XML file
            buttonCommandTo.Add("Editable", this.Model.IsToEditable);
            log.Debug("[.Editable.] ShowContactDirectory... add buttonCommandTo Editable = " + this.Model.IsToEditable);

            // Cc
            buttonCommandCc = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(ccTextBox.Text))
            {
               var textCc = ccTextBox.Text.Trim().TrimEnd(';');
               var ccs = textCc.Split(';');
               foreach (var cc in ccs)
               {
                  string eMail = cc.Trim();
                  if (!buttonCommandCc.ContainsKey(eMail))
                  {
                     buttonCommandCc.Add(eMail,
                        new Dictionary<string, object>
                                 {
                                    { "ObjectContact", ccs },
                                    { "NameContact", cc }, 
                                    { "EmailContact", cc }
                                 });
                  }
               }
            }
            // Adding the editable fild of the XML file
            buttonCommandCc.Add("Editable", this.Model.IsCcEditable);
            log.Debug("[.Editable.] ShowContactDirectory... add buttonCommandCc Editable = " + this.Model.IsCcEditable);

            // Bcc
            buttonCommandBcc = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(bccTextBox.Text))
            {
               var textBcc = bccTextBox.Text.Trim().TrimEnd(';');
               var bccs = textBcc.Split(';');
               foreach (var bcc in bccs)
               {
                  string eMail = bcc.Trim();
                  if (!buttonCommandBcc.ContainsKey(eMail))
                  {
                     buttonCommandBcc.Add(eMail,
                        new Dictionary<string, object>
                                 {
                                    { "ObjectContact", bccs }, 
                                    { "NameContact", bcc }, 
                                    { "EmailContact", bcc }
                                 });
                  }
               }
            }
            // Adding the editable fild of the XML file
            buttonCommandBcc.Add("Editable", this.Model.IsBccEditable);
            log.Debug("[.Editable.] ShowContactDirectory... add buttonCommandBcc Editable = " + this.Model.IsBccEditable);
         }
         catch (Exception e)
         {
            log.ErrorFormat("Exception in ShowContactDirectory. Exception is {0}", e.ToString());
         }

         // The "Editable" entry alone gives a count of 1. A count above 1 therefore means at least
         // one address. A field is sent if it is editable or holds addresses.
         if ((this.Model.IsToEditable == true) || (buttonCommandTo.Count > 1))
         {
            buttonCommand.Add("To", buttonCommandTo);
         }
         if ((this.Model.IsCcEditable == true) || (buttonCommandCc.Count > 1))
         {
            buttonCommand.Add("Cc", buttonCommandCc);
         }
         if ((this.Model.IsBccEditable == true) || (buttonCommandBcc.Count > 1))
         {
            buttonCommand.Add("Bcc", buttonCommandBcc);
         }
         parameters.Add("ButtonCommand", buttonCommand);

         parameters.Add("Parent", this);

         var chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ContactOpenSearchWindow");
         if (chainOfCommand != null)
            chainOfCommand.Execute(parameters);

         // The result is read back from the same parameters dictionary. The chain must write
         // DialogResult and an updated ButtonCommand into it for anything to change.
         object dialogResult = "";
         if (parameters.TryGetValue("DialogResult", out dialogResult) &&
             dialogResult is string &&
             (string)dialogResult == "OK")
         {
            if (parameters.ContainsKey("ButtonCommand"))
            {
               var newButtonCommand = parameters["ButtonCommand"] as Dictionary<string, object>;
               if (newButtonCommand != null && newButtonCommand.Count > 0)
               {
                  if (newButtonCommand.ContainsKey("To"))
                  {
                     var tos = newButtonCommand["To"] as Dictionary<string, object>;
                     if (tos != null && tos.Count > 1)  // an addtional '.' passe, so we have 1 in the dictionnary even if no nb in the directory
                     {
                        log.Debug("[.Editable.] ShowContactDirectory... result is OK... contains To...  tos.Count = " + tos.Count + "... call SetToEmailAddresses");

                        this.Model.SetToEmailAddresses(GetEmailAddresses(tos));
                     }
                     else
                     {
                        log.Debug("[.Editable.] ShowContactDirectory... result is OK... contains To...  tos is null or Count <= 1... SetToEmailAddresses(null) ");

                        this.Model.SetToEmailAddresses(null);
                     }
                  }
                  if (newButtonCommand.ContainsKey("Cc"))
                  {
                     var ccs = newButtonCommand["Cc"] as Dictionary<string, object>;
                     if (ccs != null && ccs.Count > 1)  // an addtional '.' passe, so we have 1 in the dictionnary even if no nb in the directory
                     {
                        log.Debug("[.Editable.] ShowContactDirectory... result is OK... contains Cc...  ccs.Count = " + ccs.Count + "... call SetCcEmailAddresses");
                        this.Model.SetCcEmailAddresses(GetEmailAddresses(ccs));
                     }
                     else
                     {
                        log.Debug("[.Editable.] ShowContactDirectory... result is OK... contains Cc...   is null or Count <= 1... SetCcEmailAddresses(null)");
                        this.Model.SetCcEmailAddresses(null);
                     }
                  }
                  if (newButtonCommand.ContainsKey("Bcc"))
                  {
                     var bccs = newButtonCommand["Bcc"] as Dictionary<string, object>;
                     log.Debug("[.Editable.] ShowContactDirectory... add buttonCommandBcc Editable = " + this.Model.IsBccEditable);

                     if (bccs != null && bccs.Count > 1)  // an addtional '.' passe, so we have 1 in the dictionnary even if no nb in the directory
                     {
                        this.Model.SetBccEmailAddresses(GetEmailAddresses(bccs));
                     }
                     else
                     {
                        this.Model.SetBccEmailAddresses(null);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Collects the EmailContact value of every entry that is itself a non-empty dictionary with
      /// a non-empty EmailContact. The boolean "Editable" entry is not a dictionary and is skipped.
      /// Order follows the dictionary's enumeration.
      /// </summary>
      List<string> GetEmailAddresses(Dictionary<string, object> dico)
      {
         List<string> emailAddresses = new List<string>();

         Dictionary<string, object> myPerson;
         string emailAddress;

         foreach (string nb in dico.Keys)
         {
            myPerson = dico[nb] as Dictionary<string, object>;
            if ((myPerson != null) && (myPerson.Count > 0) && myPerson.ContainsKey("EmailContact"))
            {
               emailAddress = myPerson["EmailContact"] as string;
               if (!string.IsNullOrEmpty(emailAddress))
               {
                  log.Debug("[.Editable.] GetEmailAddresses... emailAddresses.Add " + emailAddress);
                  emailAddresses.Add(emailAddress);
               }
            }
         }
         log.Debug("[.Editable.] GetEmailAddresses... result emailAddresses.Count " + emailAddresses.Count);
         return emailAddresses;
      }

      #endregion
      #region toTextBox  ccTextBox  bccTextBox

      /// <summary>
      /// A single change that adds or removes exactly one character opens the directory search for
      /// the current fragment. A paste of "ab" (two characters added) or a change during restore
      /// does not. The To value is written to ViewData after every change.
      /// </summary>
      private void toTextBox_TextChanged(object sender, TextChangedEventArgs e)
      {
         bool addToCcToBcc = true;
         if ((this.Model.Interaction != null) && (this.Model.Interaction.IsRestoring))
            addToCcToBcc = false;

         if ((e.Changes != null) && (e.Changes.Count == 1))
         {
            if (addToCcToBcc)
            {
               IEnumerator<TextChange> changeEnumerator = e.Changes.GetEnumerator();
               changeEnumerator.MoveNext();
               TextChange textChange = changeEnumerator.Current;
               // Removing and adding a char are the only two changes that might require the TeamCommunicator to be refreshed
               if ((textChange.AddedLength == 0) && (textChange.RemovedLength == 1) ||
                    ((textChange.AddedLength == 1) && (textChange.RemovedLength == 0)))
                  ShowTeamCommunicator(toTextBox, "To");
            }
         }

         if (toTextBox != null)
            UpdateInteractionViewDataDictionary(ViewDataKey_To, toTextBox.Text);
      }

      /// <summary>
      /// Same rules as the To box: a one-character edit outside restore starts the search for Cc,
      /// and every change is written to ViewData.
      /// </summary>
      private void ccTextBox_TextChanged(object sender, TextChangedEventArgs e)
      {
         if ((ccTextBox != null) && (string.IsNullOrEmpty(ccTextBox.Text) == false))
         {
            log.Debug("ccTextBox_TextChanged: " + ccTextBox.Text);
         }

         bool addToCcToBcc = true;
         if ((this.Model.Interaction != null) && (this.Model.Interaction.IsRestoring))
            addToCcToBcc = false;

         if ((e.Changes != null) && (e.Changes.Count == 1))
         {
            if (addToCcToBcc)
            {
               IEnumerator<TextChange> changeEnumerator = e.Changes.GetEnumerator();
               changeEnumerator.MoveNext();
               TextChange textChange = changeEnumerator.Current;
               // Removing and adding a char are the only two changes that might require the TeamCommunicator to be refreshed
               if ((textChange.AddedLength == 0) && (textChange.RemovedLength == 1) ||
                    ((textChange.AddedLength == 1) && (textChange.RemovedLength == 0)))
                  ShowTeamCommunicator(ccTextBox, "Cc");
            }
         }

         if (ccTextBox != null)
            UpdateInteractionViewDataDictionary(ViewDataKey_Cc, ccTextBox.Text);
      }

      /// <summary>
      /// Same rules as the To box, applied to Bcc.
      /// </summary>
      private void bccTextBox_TextChanged(object sender, TextChangedEventArgs e)
      {
         bool addToCcToBcc = true;
         if ((this.Model.Interaction != null) && (this.Model.Interaction.IsRestoring))
            addToCcToBcc = false;

         if ((e.Changes != null) && (e.Changes.Count == 1))
         {
            if (addToCcToBcc)
            {
               IEnumerator<TextChange> changeEnumerator = e.Changes.GetEnumerator();
               changeEnumerator.MoveNext();
               TextChange textChange = changeEnumerator.Current;
               // Removing and adding a char are the only two changes that might require the TeamCommunicator to be refreshed
               if ((textChange.AddedLength == 0) && (textChange.RemovedLength == 1) ||
                    ((textChange.AddedLength == 1) && (textChange.RemovedLength == 0)))
                  ShowTeamCommunicator(bccTextBox, "Bcc");
            }
         }

         if (bccTextBox != null)
            UpdateInteractionViewDataDictionary(ViewDataKey_Bcc, bccTextBox.Text);
      }

      /// <summary>
      /// The To, Cc and Bcc buttons all open the same directory window, which covers all three
      /// fields at once.
      /// </summary>
      private void toButton_Click(object sender, RoutedEventArgs e)
      {
         ShowContactDirectory();
      }

      private void ccButton_Click(object sender, RoutedEventArgs e)
      {
         ShowContactDirectory();
      }

      private void bccButton_Click(object sender, RoutedEventArgs e)
      {
         ShowContactDirectory();
      }

      /// <summary>
      /// Shows the Cc field, refreshes the add Cc/Bcc button, and moves the caret into the Cc box.
      /// </summary>
      private void addCcSplitButtonMenuItem_Click(object sender, RoutedEventArgs e)
      {
         this.Model.CcShown = true;
         this.Model.UpdateAddCcBccButtonShown();
         SetFocusAndKeyboardFocusToControl(ccTextBox);
      }
      /// <summary>
      /// Asks for confirmation only when the Cc box holds text. The message box result is destroyed
      /// on both the cancel path and the confirm path. After hiding, focus moves to Bcc if shown,
      /// otherwise to Subject.
      /// </summary>
      private void removeCcButton_Click(object sender, RoutedEventArgs e)
      {
         if (ccTextBox.Text != "")
         {
            var dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            var question = dico.Translate("Windows.EmailView.MessageBoxConfirmRemoveCc", "String", "Are you sure you want to remove Cc of this E-mail?", typeof(string)) as string;
            var result = IWMessageBoxView.Show(container, viewManager, Application.Current.MainWindow, question, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result != IWMessageBoxResult.Yes)
            {
               IWMessageBoxView.DestroyBoxResult();
               return;
            }

            IWMessageBoxView.DestroyBoxResult();
         }

         this.Model.CcShown = false;
         this.Model.UpdateAddCcBccButtonShown();
         SetFocusNextCcField();
      }

      private void addBccSplitButtonMenuItem_Click(object sender, RoutedEventArgs e)
      {
         this.Model.BccShown = true;
         this.Model.UpdateAddCcBccButtonShown();
         SetFocusAndKeyboardFocusToControl(bccTextBox);
      }
      /// <summary>
      /// Same as removing Cc, applied to Bcc. Focus then goes to the subject.
      /// </summary>
      private void removeBccButton_Click(object sender, RoutedEventArgs e)
      {
         if (bccTextBox.Text != "")
         {
            var dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            var question = dico.Translate("Windows.EmailView.MessageBoxConfirmRemoveBcc", "String", "Are you sure you want to remove Bcc of this E-mail?", typeof(string)) as string;
            var result = IWMessageBoxView.Show(container, viewManager, Application.Current.MainWindow, question, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result != IWMessageBoxResult.Yes)
            {
               IWMessageBoxView.DestroyBoxResult();
               return;
            }

            IWMessageBoxView.DestroyBoxResult();
         }

         this.Model.BccShown = false;
         this.Model.UpdateAddCcBccButtonShown();
         SetFocusNextBccField();
      }


      private void SetFocusNextCcField()
      {
         if (this.Model.BccShown == true)
         {
            SetFocusAndKeyboardFocusToControl(bccTextBox);
         }
         else
         {
            SetFocusAndKeyboardFocusToControl(emailSubjectRichTextBox);
         }
      }

      private void SetFocusNextBccField()
      {
         SetFocusAndKeyboardFocusToControl(emailSubjectRichTextBox);
      }

      private void splitButton_PreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
      {
         UpdateSplitButtonContextMenuPlacement(sender);
      }

      private void splitButton_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         UpdateSplitButtonContextMenuPlacement(sender);
      }

      /// <summary>
      /// Opens the split button's menu below the button. Placement is set even when there is no
      /// menu, but the menu target is set only when a menu with items exists.
      /// </summary>
      private void UpdateSplitButtonContextMenuPlacement(object sender)
      {
         var splitButton = sender as Torravan.Desktop.WPFCommon.Controls.SplitButton;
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

      #endregion

      #region emailBodyRichTextBox Target Insert SRL

      private void emailBodyRichTextBox_GotFocus(object sender, RoutedEventArgs e)
      {
         SendMessageGotFocusToEnableInsertSRL();
      }

      private void emailBodyRichTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
      {
         SendMessageGotFocusToEnableInsertSRL();
      }

      /// <summary>
      /// Publishes InteractionGotFocus to the container view, identified by interaction id and case
      /// id, whenever the body editor gains focus.
      /// </summary>
      private void SendMessageGotFocusToEnableInsertSRL()
      {
         var iD = this.Model.Interaction as IInteractionOpenMedia;
         IDictionary<string, string> suggestedCategories = iD.GetSuggestedCategories();

         container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(
        new GenericEvent()
        {
           SourceId = this.Model.Interaction.InteractionId,
           Target = "ContainerView",
           TargetId = this.Model.Interaction.CaseId,
           Action = new GenericAction[] { new GenericAction() { Action = "InteractionGotFocus"} }
        });
      }

      #endregion

      #region ActionEvent

      /// <summary>
      /// Handles GenericViewEvent messages addressed to "ContainerView" whose TargetId equals this
      /// interaction's InteractionId. Calls from other threads are re-sent synchronously on the
      /// dispatcher. It does nothing before Application exists or after the interaction is cleared.
      /// </summary>
      private void ActionEventHandler(object EventObject)
      {
          if (Application.Current == null)
          {
              return;
          }

          if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
          {
              Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action<object>(ActionEventHandler), EventObject);
              return;
          }

          GenericEvent ev = EventObject as GenericEvent;
         if (Model.Interaction == null)
         {
            return;
         }

         if ((ev != null) && (ev.Target == "ContainerView") && (ev.TargetId == this.Model.Interaction.InteractionId))
         {
            foreach (object ga in ev.Action)
            {
               GenericAction interactionGenericAction = ga as GenericAction;
               if (interactionGenericAction != null)
               { 
                  switch (interactionGenericAction.Action as string)
                  {
                     // Insert from Wrap-up code Standard Response
                     case "InsertStandardResponse":
                        {
                           // Parameters arrive in the order text, HTML, attachments, subject. The
                           // insert happens only while this view is visible, goes before the
                           // cursor, and uses no style.
                           if ((interactionGenericAction.Parameters != null) && (interactionGenericAction.Parameters.Length > 0) && (IsVisible == true))
                           {
                              string text = interactionGenericAction.Parameters[0] as string;
                              string htmlText = interactionGenericAction.Parameters[1] as string;
                              Dictionary<string, object>[] attachmentsArray = interactionGenericAction.Parameters[2] as Dictionary<string, object>[];
                              string subject = interactionGenericAction.Parameters[3] as string;

                              Insert(subject, text, htmlText, attachmentsArray, true, null);
                           }
                        }
                        break;

                     // A contact view always adds the attachments. Otherwise the active, visible
                     // view adds them. A non-active view adds them too when its captured display
                     // mode equals the current one, for example two pinned views of one case. A
                     // view whose displayMode is still None never does.
                     case "OutboundEmailAddAttachments":
                        {
                           bool addAttachments = false;
                           if (interactionContainer == InteractionContainerType.ContactView)
                           {
                              addAttachments = true;
                           }
                           else
                           {
                              IManagerInteractionContainer managerInteractionContainer = container.Resolve<IManagerInteractionContainer>();
                              bool identified = managerInteractionContainer.IsDisplayed(this.Model.Interaction.CaseId);
                              // identified <=> interaction view displayed in the CURRENT/ACTIVE/HIGHLIGHTED INTERACTION TAB

                              if (!identified)
                              {
                                 if (displayMode != DisplayMode.None)
                                 {
                                    // This email view is not the current one, need to check if our view is located in the same container page (pinned or floating) as the current view !
                                    DisplayMode currentDisplayMode = managerInteractionContainer.GetDisplayMode(this.Model.Interaction.CaseId);
                                    if (currentDisplayMode == displayMode)
                                    {
                                       // as our view is in the same page as the current one, but not the current one, we must add anyway the new attachments
                                       addAttachments = true;
                                    }
                                 }
                              }
                              else if (IsVisible == true)
                              {
                                 addAttachments = true;
                              }
                           }
                           if (addAttachments)
                           {
                              attachmentsViewer.AddAttachmentFiles();
                           }

                        }
                        break;

                     default:
                        break;
                  }
               }
            }
         }
      }


      #endregion
      #endregion


      #region MediaViewObject Interface

      /// <summary>
      /// Writes one ViewData entry and does nothing when there is no interaction or ViewData. Each
      /// write raises CollectionChanged, which InteractionViewData_CollectionChanged handles.
      /// </summary>
      public void UpdateInteractionViewDataDictionary(string key, object value)
      {
         if ((this.Model.Interaction != null) && (this.Model.Interaction.ViewData != null))
            this.Model.Interaction.ViewData[key] = value;
      }

      /// <summary>
      /// Returns the stored value, or null when the key or the interaction is missing.
      /// </summary>
      public object GetInteractionViewDataDictionary(string key)
      {
         if ((this.Model.Interaction != null) && (this.Model.Interaction.ViewData != null) && (this.Model.Interaction.ViewData.ContainsKey(key)))
            return this.Model.Interaction.ViewData[key];

         return null;
      }

      /// <summary>
      /// Applies ViewData changes to the controls. Unlike the other handlers, it marshals with
      /// BeginInvoke, so it runs later. While the view is visible, any key other than To, Cc or Bcc
      /// counts as coming from this view and ends the handler. It returns rather than continuing,
      /// so later items in the same notification are not applied either.
      /// </summary>
      void InteractionViewData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
          if (Application.Current == null)
          {
              return;
          }

          if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
          {
              Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(InteractionViewData_CollectionChanged), sender, new object[] { e });
              return;
          }
          if (e.NewItems != null)
         {
            foreach (var newItem in e.NewItems)
            {
               // Each new item must be a KeyValuePair<string, object>, otherwise this unboxing
               // cast throws.
               KeyValuePair<string, object> keyValue = (KeyValuePair<string, object>)newItem;
               // when attribut value is updated by this view iteslf, so no need to update it again
               if (IsVisible && (keyValue.Key != ViewDataKey_To) && (keyValue.Key != ViewDataKey_Cc) && (keyValue.Key != ViewDataKey_Bcc))
               {
                  if (log.IsDebugEnabled)
                     log.Debug("InteractionViewData_CollectionChanged...  View Data updated 'from this view itself', no need to update controls! : " + keyValue.Key + " = " + keyValue.Value);
                  return;
               }

               // when attribut value is updated by the other view (human, system, AU, Response, Suggestion...), so we must update this view
               if (log.IsDebugEnabled)
                  log.Debug("InteractionViewData_CollectionChanged...  View Data updated 'from the other view', update controls : " + keyValue.Key + " = " + keyValue.Value);
               switch (keyValue.Key)
               {
                  case ViewDataKey_From:
                     this.Model.From = keyValue.Value as string;
                     break;

                  case ViewDataKey_To:
                     this.Model.To = keyValue.Value as string;
                     break;

                  case ViewDataKey_CcIsVisible:
                     // The visibility flags are unboxed to bool, so the stored value must be a
                     // bool.
                     this.Model.CcShown = (bool)keyValue.Value;
                     break;

                  case ViewDataKey_Cc:
                     this.Model.Cc = keyValue.Value as string;
                     break;

                  case ViewDataKey_BccIsVisible:
                     this.Model.BccShown = (bool)keyValue.Value;
                     break;

                  case ViewDataKey_Bcc:
                     this.Model.Bcc = keyValue.Value as string;
                     break;

                  case ViewDataKey_BodyFormat:
                     // Only the exact string "text/html; charset=utf-8" selects HTML. Any other
                     // value, including "", selects text.
                     if (keyValue.Value as string == "text/html; charset=utf-8")
                     {
                        emailBodyRichTextBox.Format = EditorType.HTML;
                     }
                     else
                     {
                        emailBodyRichTextBox.Format = EditorType.Text;
                     }
                     break;

                  case ViewDataKey_BodySpellcheckLanguage:
                     // The spellcheck value must be an AbstractDictionary, as stored by
                     // emailBodyRichTextBox_PropertyChanged.
                     emailBodyRichTextBox.CurrentDictionary = (AbstractDictionary)keyValue.Value;
                     break;

                  case ViewDataKey_Subject:
                     if (keyValue.Value != null)
                     {
                        emailSubjectRichTextBox.SetText(keyValue.Value as string);
                        if (log.IsDebugEnabled)
                           log.Debug("[.Email.] InteractionViewData_CollectionChanged :  emailSubjectRichTextBox.SetText = " + keyValue.Value);
                     }
                     else
                     {
                        emailSubjectRichTextBox.SetText("");
                        if (log.IsDebugEnabled)
                           log.Debug("[.Email.] InteractionViewData_CollectionChanged :  emailSubjectRichTextBox.SetText = empty");
                     }
                     break;

                  case ViewDataKey_TextBody:
                     // A text body first switches the editor to text, then sets the content. A
                     // null value clears the body.
                     if (emailBodyRichTextBox.Format != EditorType.Text)
                     {
                        emailBodyRichTextBox.Format = EditorType.Text;
                     }
                     if (keyValue.Value != null)
                     {
                        emailBodyRichTextBox.SetText(keyValue.Value as string);
                        if (log.IsDebugEnabled)
                           log.Debug("[.Email.] InteractionViewData_CollectionChanged :  emailBodyRichTextBox.SetText = " + keyValue.Value);
                     }
                     else
                     {
                        emailBodyRichTextBox.SetText("");
                        if (log.IsDebugEnabled)
                           log.Debug("[.Email.] InteractionViewData_CollectionChanged :  emailBodyRichTextBox.SetText = empty");
                     }
                     break;

                  case ViewDataKey_HtmlBody:
                     // An HTML body first switches the editor to HTML, then sets the markup. A
                     // null value sets empty HTML.
                     if (emailBodyRichTextBox.Format != EditorType.HTML)
                     {
                        emailBodyRichTextBox.Format = EditorType.HTML;
                     }
                     if (keyValue.Value != null)
                     {
                        emailBodyRichTextBox.SetHTML(keyValue.Value as string);
                        if (log.IsDebugEnabled)
                           log.Debug("[.Email.] InteractionViewData_CollectionChanged :  emailBodyRichTextBox.SetHTML = " + keyValue.Value);
                     }
                     else
                     {
                        emailBodyRichTextBox.SetHTML("");
                        if (log.IsDebugEnabled)
                           log.Debug("[.Email.] InteractionViewData_CollectionChanged :  emailBodyRichTextBox.SetHTML = empty");
                     }
                     break;

                  case ViewDataKey_EmbeddedImages:
                     // A value that is not the expected dictionary type reaches SetEmbeddedImages
                     // as null.
                     emailBodyRichTextBox.SetEmbeddedImages(keyValue.Value as IDictionary<string, IAttachmentGraphic>);
                     break;

                  default:
                     break;
               }
            }
         }
      }


      #endregion


      #region Splitter различные из additional email body


      // http://www.developmentnow.com/g/80_2005_8_0_0_262140/Multiply-star-by-value-in-RowDefinition-Height.htm
      private void originalEmailExpander_Expanded(object sender, RoutedEventArgs e)
      {
         // When expanded, the body and the original take star heights 3 and 1, about a 75/25
         // split. The original keeps at least the scaled 95.
         var expander = sender as Expander;
         if (expander != null)
         {
            GridSplitter.VerticalAlignment = VerticalAlignment.Bottom;

            emailBodyRow.Height = new GridLength(3, GridUnitType.Star);
            originalEmailRow.Height = new GridLength(1, GridUnitType.Star);
            originalEmailRow.MinHeight = ConvertSizes(95);
         }
      }

      /// <summary>
      /// When collapsed, the original row sizes to its content with a scaled minimum of 25, and the
      /// body takes all remaining star space.
      /// </summary>
      private void originalEmailExpander_Collapsed(object sender, RoutedEventArgs e)
      {
         var expander = sender as Expander;
         if (expander != null)
         {
            GridSplitter.VerticalAlignment = VerticalAlignment.Bottom;

            emailBodyRow.Height = new GridLength(1, GridUnitType.Star);
            originalEmailRow.Height = GridLength.Auto;
            originalEmailRow.MinHeight = ConvertSizes(25);
         }
      }

      #endregion

      #region emailSubjectRichTextBox

      /// <summary>
      /// The subject is written to ViewData when focus leaves it, not on every keystroke.
      /// </summary>
      private void emailSubjectRichTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
      {
         UpdateInteractionViewDataDictionary(ViewDataKey_Subject, emailSubjectRichTextBox.GetText());
      }

      /// <summary>
      /// Keeps the subject within 512 characters. A negative count makes DeleteTextInRun remove
      /// characters before the caret, so 515 characters gives -3 and three characters are removed.
      /// Only the text in the caret's run can be removed.
      /// </summary>
      private void emailSubjectRichTextBox_TextChanged(object sender, TextChangedEventArgs e)
      {
         var contenu = emailSubjectRichTextBox.GetText();
         int nbRestantPossibleCarac = SUBJECT_MAX_LENGTH - contenu.Length;
         if (nbRestantPossibleCarac < 0)
         {
            emailSubjectRichTextBox.EditorBox.CaretPosition.DeleteTextInRun(nbRestantPossibleCarac);
         }
      }

      #endregion

      #region emailBodyRichTextBox

      /// <summary>
      /// On leaving the body, HTML mode writes the embedded images before the HTML, and text mode
      /// writes the plain text.
      /// </summary>
      private void emailBodyRichTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
      {
         if (emailBodyRichTextBox.Format == EditorType.HTML)
         {
            UpdateInteractionViewDataDictionary(ViewDataKey_EmbeddedImages, emailBodyRichTextBox.GetEmbeddedImages());
            UpdateInteractionViewDataDictionary(ViewDataKey_HtmlBody, emailBodyRichTextBox.GetHTML());
         }
         else
         {
            UpdateInteractionViewDataDictionary(ViewDataKey_TextBody, emailBodyRichTextBox.GetText());
         }
      }

      /// <summary>
      /// Format and spellcheck dictionary changes are mirrored into ViewData. Calls from other
      /// threads are re-sent synchronously on the dispatcher.
      /// </summary>
      private void emailBodyRichTextBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if ((e.PropertyName == "Format") || (e.PropertyName == "CurrentDictionary"))
         {
             if (Application.Current == null)
             {
                 return;
             }

             if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
             {
                 Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new PropertyChangedEventHandler(emailBodyRichTextBox_PropertyChanged), sender, new object[] { e });
                 return;
             }

             if (e.PropertyName == "Format")
            {
               if (emailBodyRichTextBox.Format == EditorType.HTML)
               {
                  UpdateInteractionViewDataDictionary(ViewDataKey_BodyFormat, "text/html; charset=utf-8");
               }
               else
               {
                  UpdateInteractionViewDataDictionary(ViewDataKey_BodyFormat, "");
               }
            }
            else if (e.PropertyName == "CurrentDictionary")
            {
               UpdateInteractionViewDataDictionary(ViewDataKey_BodySpellcheckLanguage, emailBodyRichTextBox.CurrentDictionary);
            }
         }
      }

      #endregion

      #region Analysis focus

      /// <summary>
      /// When keyboard focus leaves the view, the element that lost it is stored under the key for
      /// the container type. Loaded uses it to restore focus. Container types other than pinned and
      /// floating store nothing.
      /// </summary>
      private void myOutboundEmailView_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
      {
         if (e.OldFocus != null)
         {
            if (interactionContainer == InteractionContainerType.FloatingWindow)
            {
               UpdateInteractionViewDataDictionary(ViewDataKey_FocusedFloatingControl, e.OriginalSource);
            }
            else if (interactionContainer == InteractionContainerType.PinnedView)
            {
               UpdateInteractionViewDataDictionary(ViewDataKey_FocusedPinnedControl, e.OriginalSource);
            }
         }
      }

      /// <summary>
      /// True when the container manager's current display mode for this case equals this view's
      /// own mode. A view whose container is neither pinned nor floating keeps None, so it counts
      /// as displayed only when the manager also reports None.
      /// </summary>
      private bool viewIsToBeDisplayed()
      {
         DisplayMode currentDisplayMode = DisplayMode.None;
         if (this.Model.Interaction != null)
         {
            currentDisplayMode = container.Resolve<IManagerInteractionContainer>().GetDisplayMode(this.Model.Interaction.CaseId);
         }

         // In case of first creation for example, just after IsFullContentLoaded 
         // (then no issue to check that the view is displayed, but problem when we create it hidden on purpose, no refresh no focus etc...)
         if (thisViewDisplayMode == DisplayMode.None)
         {
            if(interactionContainer == InteractionContainerType.PinnedView)
            {
               thisViewDisplayMode = DisplayMode.PinnedView;
            }
            else if(interactionContainer == InteractionContainerType.FloatingWindow)
            {
               thisViewDisplayMode = DisplayMode.FloatWindow;
            }
         }

         return (currentDisplayMode == thisViewDisplayMode);

      }
      

      /// <summary>
      /// Besides logging, this derives thisViewDisplayMode the same way as viewIsToBeDisplayed.
      /// Whichever of the two runs first fixes that value for the life of the view.
      /// </summary>
      private void displayViewDisplayModeLogs(string functionName)
      {
         DisplayMode currentDisplayMode = DisplayMode.None;
         if (this.Model.Interaction != null)
         {
            currentDisplayMode = container.Resolve<IManagerInteractionContainer>().GetDisplayMode(this.Model.Interaction.CaseId);
         }

         // In case of first creation for example, just after IsFullContentLoaded 
         // (then no issue to check that the view is displayed, but problem when we create it hidden on purpose, no refresh no focus etc...)
         if (thisViewDisplayMode == DisplayMode.None)
         {
            if(interactionContainer == InteractionContainerType.PinnedView)
            {
               thisViewDisplayMode = DisplayMode.PinnedView;
            }
            else if(interactionContainer == InteractionContainerType.FloatingWindow)
            {
               thisViewDisplayMode = DisplayMode.FloatWindow;
            }
         }
         if (log.IsDebugEnabled)
            log.Debug(functionName + "... this view is " + thisViewDisplayMode + " view to be display is " + currentDisplayMode);

      }

      #endregion
      #endregion

   }
}
