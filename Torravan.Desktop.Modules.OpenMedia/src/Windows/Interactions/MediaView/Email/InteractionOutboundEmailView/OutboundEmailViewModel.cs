/*
 * Backs an outbound e-mail compose view: it holds the sender, recipients, subject, bodies and
 * attachments of one outbound interaction, and keeps its attachments in step with the contact
 * service. From, To, Cc, Bcc, the attachment collection and the id lists live in the interaction's
 * ViewData dictionary, so they outlast this object, while Subject, the bodies and the display
 * flags live in private fields. Interaction must be assigned before Load, which fills the
 * properties from a pending reply context, from earlier saved ViewData, or from the enterprise
 * interaction itself. Before a save or send, UpdateEnterpriseEmailInteractionCurrent asks the view
 * through UpdateFromView to flush its edits, then pushes the header and bodies back.
 * UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage uploads new files,
 * links or removes server attachments, and can downscale embedded images. Unload detaches the
 * event handler and empties the address and id lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using DataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using Tomers.WPF.Localization;
using ICollection = System.Collections.ICollection;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView
{

  #region #.#   OutboundEmailViewModel (IOutboundEmailViewModel) impl...

  /// <summary>
  /// Every setter raises PropertyChanged with the property name, so the bound view refreshes. Most
  /// setters skip the event when the value is unchanged; ViewData-backed setters such as From, To,
  /// Cc and Bcc raise it on every call.
  /// </summary>
  class OutboundEmailViewModel: IOutboundEmailViewModel, INotifyPropertyChanged
  {
    #region #.#   constants : OutboundEmailView_*  Members...  (ViewData.Keys)

    /// <summary>
    /// Keys under which view state is kept in Interaction.ViewData. ViewData belongs to the
    /// interaction, not to this object, so a value written under one of these keys is found again
    /// when the same interaction is loaded into a later view model.
    /// </summary>
    const string ViewDataKey_From                     = "OutboundEmailView_From";
    const string ViewDataKey_To                       = "OutboundEmailView_To";
    const string ViewDataKey_CcIsVisible              = "OutboundEmailView_CcIsVisible";
    const string ViewDataKey_Cc                       = "OutboundEmailView_Cc";
    const string ViewDataKey_BccIsVisible             = "OutboundEmailView_BccIsVisible";
    const string ViewDataKey_Bcc                      = "OutboundEmailView_Bcc";
    const string ViewDataKey_Subject                  = "OutboundEmailView_Subject";
    const string ViewDataKey_BodyFormat               = "OutboundEmailView_BodyFormat";
    const string ViewDataKey_BodySpellcheckLanguage   = "OutboundEmailView_BodySpellcheckLanguage";
    const string ViewDataKey_TextBody                 = "OutboundEmailView_TextBody";
    const string ViewDataKey_HtmlBody                 = "OutboundEmailView_HtmlBody";
    const string ViewDataKey_Attachments              = "OutboundEmailView_Attachments";
    const string ViewDataKey_EmbeddedImageAttachments = "OutboundEmailView_EmbeddedImageAttachments";
    const string ViewDataKey_LastSavedAttachmentsIds  = "OutboundEmailView_LastSavedAttachmentsIds";
    const string ViewDataKey_FocusedControlName       = "OutboundEmailView_FocusedControlName";

    #endregion

    /// <summary>
    /// Used to resolve services on demand (context manager, attachment helpers, contact service,
    /// party objects) rather than holding them as fields.
    /// </summary>
    private readonly IUnityContainer container           = null;
    private readonly ICommandManager commandManager      = null;

    private ILogger          log                         = null;
    /// <summary>
    /// Replaced whenever Interaction changes, so editability flags read in Load follow the current
    /// interaction's configuration.
    /// </summary>
    private OpenMediaOptions openMediaOptions            = null;

    private IAgent                  agentIw              = null;

    
    #region #.#   public constructor(...)

    /// <summary>
    /// The command chains are looked up by name once, here, and exposed as read-only properties for
    /// the view to bind to.
    /// </summary>
    public OutboundEmailViewModel(
      ILogger log, IUnityContainer container, ICommandManager commandManager, IAgent agentIw)
    {
      this.container = container;
      this.commandManager = commandManager;    

      // A child logger tags every debug line of this class with its name.
      this.log = log.CreateChildLogger("OutboundEmailViewModel");
      this.log.Debug("OutboundEmailViewModel()");

      // The header drop area accepts copy drops only and offers nothing to drag out; dropped files
      // go to the user's temp folder.
      AttributDragDropHeaderArea             = new AttributesDragDrop();
      AttributDragDropHeaderArea.AllowDrag   = DragDropEffects.None;
      AttributDragDropHeaderArea.AllowDrop   = DragDropEffects.Copy;
      AttributDragDropHeaderArea.ReadOnly    = false;
      AttributDragDropHeaderArea.TempFolder  = Path.GetTempPath();

      this.agentIw = agentIw;

      AttachmentsTempFolder = Path.GetTempPath();
      SendCommand = commandManager.GetChainOfCommandByName("InteractionEmailSend");
      InterimSendCommand = commandManager.GetChainOfCommandByName("InteractionEmailSendInterimReply");
      SaveNewEmailCommand = commandManager.GetChainOfCommandByName("InteractionEmailSaveNewOutbound");
      SaveCommand = commandManager.GetChainOfCommandByName("InteractionEmailSave");
      MoveToDraftWorkbinCommand = commandManager.GetChainOfCommandByName("InteractionEmailMoveToWorkbin");
      // Defaults stay in force until an Interaction is assigned; the Interaction setter then
      // builds options from that interaction's contextual configuration.
      openMediaOptions = OpenMediaOptions.Default;
    }
    #endregion

    #region #.#   IOutboundEmailViewModel   Members...

    #region #.#               Interaction (IInteractionEmail) impl...

    private IInteractionOutboundEmail outboundEmail    = null;
    /// <summary>
    /// Assigning a new interaction subscribes to its events, seeds ViewData with the two
    /// collections that later code reads without checking, and rebuilds openMediaOptions. Assigning
    /// the same instance again does nothing.
    /// </summary>
    public IInteractionOutboundEmail Interaction
    {
      get
      {
        return outboundEmail;
      }
      set
      {
        if (outboundEmail != value)
        {
          outboundEmail = value;
          OnPropertyChanged("Interaction");

          if (outboundEmail != null)
          {
            // Removed again in Unload; without that the interaction would keep calling into this
            // view model.
            outboundEmail.InteractionEvent += interactionEmail_InteractionEvent;
            // Keys are only seeded when missing, so an interaction that was loaded before keeps
            // its previously recorded server attachment ids.
            if ((outboundEmail.ViewData != null) && 
               (!outboundEmail.ViewData.ContainsKey(ViewDataKey_LastSavedAttachmentsIds)))
            {
              // lastSavedAttachmentsIds indexes this key directly, so it has to exist before Load
              // and the attachment sync run.
              outboundEmail.ViewData[ViewDataKey_LastSavedAttachmentsIds] = new ArrayList();
            }
            if ((outboundEmail.ViewData != null) && 
               (!outboundEmail.ViewData.ContainsKey(ViewDataKey_EmbeddedImageAttachments)))
            {
              // Maps an embedded image content id to its server document id; filled by the
              // attachment sync.
              outboundEmail.ViewData[ViewDataKey_EmbeddedImageAttachments] = new Dictionary<string, string>();
            }
          }
          // With a null interaction the options fall back to the defaults, so IsToEditable and the
          // Cc/Bcc flags computed in Load cannot use stale per-interaction values.
          if (Interaction != null)
          {
            openMediaOptions = OpenMediaOptions.CreateNewInstance(Interaction.ContextualConfigManager);
          }
          else
          {
            openMediaOptions = OpenMediaOptions.Default;
          }
        }
      }
    }

    private ICollection<string> fromAddresses = null;
    public ICollection<string> FromAddresses
    {
      get
      {
        return fromAddresses;
      }
      set
      {
        if (fromAddresses != value)
        {
          fromAddresses = value;
          OnPropertyChanged("FromAddresses");
        }
      }
    }

    private ICollection<IFromAddress> fromAddressesObject = null;
    public ICollection<IFromAddress> FromAddressesObject
    {
      get
      {
        return fromAddressesObject;
      }
      set
      {
        if (fromAddressesObject != value)
        {
          fromAddressesObject = value;
          OnPropertyChanged("FromAddressesObject");
        }
      }
    }

    /// <summary>
    /// Pair of sender address and display name built in Load from the FromAddresses map, whose keys
    /// are addresses and whose values are display names.
    /// </summary>
    public class FormAddressObject : IFromAddress
    {
      public string Address { get; set; }
      public string DisplayName { get; set; }
    }

    /// <summary>
    /// Returns null when there is no interaction or ViewData and an empty string when the key was
    /// never written, so a caller can tell "no interaction" from "no sender".
    /// </summary>
    public string From
    {
      get
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return null;

        if (Interaction.ViewData.ContainsKey(ViewDataKey_From))
          return Interaction.ViewData[ViewDataKey_From] as string;
        return "";
      }
      set
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return;

        // Writes through ViewData and raises PropertyChanged even when the value is the same.
        updateInteractionViewDataDictionary(ViewDataKey_From, value);
        OnPropertyChanged("From");
      }
    }

    private string fromDisplayName = null;
    public string FromDisplayName
    {
      get
      {
        return fromDisplayName;
      }
      set
      {
        if (fromDisplayName != value)
        {
          fromDisplayName = value;
          OnPropertyChanged("FromDisplayName");
        }
      }
    }


    private string replyTo = null;
    public string ReplyTo
    {
      get
      {
        return replyTo;
      }
      set
      {
        if (replyTo != value)
        {
          replyTo = value;
          OnPropertyChanged("ReplyTo");
        }
      }
    }


    private bool isToEditable = false;
    public bool IsToEditable
    {
      get
      {
        return isToEditable;
      }
      set
      {
        if (isToEditable != value)
        {
          isToEditable = value;
          OnPropertyChanged("IsToEditable");
        }
      }
    }
    /// <summary>
    /// Stored in ViewData like From; Load rebuilds it from the interaction's recipients each time.
    /// </summary>
    public string To
    {
      get
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return null;

        if (Interaction.ViewData.ContainsKey(ViewDataKey_To))
          return Interaction.ViewData[ViewDataKey_To] as string;
        return "";
      }
      set
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return;

        updateInteractionViewDataDictionary(ViewDataKey_To, value);
        OnPropertyChanged("To");
      }
    }


    private bool isCcEditable = false;
    public bool IsCcEditable
    {
      get
      {
        return isCcEditable;
      }
      set
      {
        if (isCcEditable != value)
        {
          isCcEditable = value;
          OnPropertyChanged("IsCcEditable");
        }
      }
    }

    /// <summary>
    /// Whether the Cc row is visible. Load derives it from whether Cc is empty, and
    /// SetCcEmailAddresses turns it on when addresses arrive.
    /// </summary>
    private bool ccShown = false;
    public bool CcShown
    {
      get
      {
        return ccShown;
      }
      set
      {
        if (ccShown != value)
        {
          ccShown = value;
          // The visibility flag is also written to ViewData under its own key.
          updateInteractionViewDataDictionary(ViewDataKey_CcIsVisible, ccShown);

          // Hiding the row clears Cc, so a hidden Cc row passes an empty Cc to
          // UpdateEnterpriseEmailInteractionCurrent.
          if (!ccShown)
          {
            log.Debug("Set CcShown to false... force Cc to empty");
            Cc = "";
          }

          OnPropertyChanged("CcShown");
        }
      }
    }

    /// <summary>
    /// Computed by UpdateAddCcBccButtonShown from the Cc/Bcc visibility and editability flags.
    /// </summary>
    private bool addCcButtonShown = false;
    public bool AddCcButtonShown
    {
      get
      {
        return addCcButtonShown;
      }
      set
      {
        if (addCcButtonShown != value)
        {
          addCcButtonShown = value;
          OnPropertyChanged("AddCcButtonShown");
        }
      }
    }

    public string Cc
    {
      get
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return null;

        if (Interaction.ViewData.ContainsKey(ViewDataKey_Cc))
          return Interaction.ViewData[ViewDataKey_Cc] as string;
        return "";
      }
      set
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return;

        updateInteractionViewDataDictionary(ViewDataKey_Cc, value);
        OnPropertyChanged("Cc");
      }
    }


    private bool isBccEditable = false;
    public bool IsBccEditable
    {
      get
      {
        return isBccEditable;
      }
      set
      {
        if (isBccEditable != value)
        {
          isBccEditable = value;
          OnPropertyChanged("IsBccEditable");
        }
      }
    }

    /// <summary>
    /// Same rules as CcShown: hiding the Bcc row empties Bcc.
    /// </summary>
    private bool bccShown = false;
    public bool BccShown
    {
      get
      {
        return bccShown;
      }
      set
      {
        if (bccShown != value)
        {
          bccShown = value;
          updateInteractionViewDataDictionary(ViewDataKey_BccIsVisible, bccShown);

          if (!bccShown)
            Bcc = "";

          OnPropertyChanged("BccShown");
        }
      }
    }

    private bool addBccButftonShown = false;
    public bool AddBccButtonShown
    {
      get
      {
        return addBccButftonShown;
      }
      set
      {
        if (addBccButftonShown != value)
        {
          addBccButftonShown = value;
          OnPropertyChanged("AddBccButtonShown");
        }
      }
    }

    /// <summary>
    /// Stored in ViewData; null without an interaction, empty string when never set.
    /// </summary>
    public string Bcc
    {
      get
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return null;

        if (Interaction.ViewData.ContainsKey(ViewDataKey_Bcc))
          return Interaction.ViewData[ViewDataKey_Bcc] as string;
        return "";
      }
      set
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return;

        updateInteractionViewDataDictionary(ViewDataKey_Bcc, value);
        OnPropertyChanged("Bcc");
      }
    }

    /// <summary>
    /// Held in a field, not in ViewData. Load reads a saved Subject key from ViewData, but this
    /// class never writes that key.
    /// </summary>
    private string subject = null;
    public string Subject
    {
      get
      {
        return subject;
      }
      set
      {
        if (subject != value)
        {
          subject = value;
          OnPropertyChanged("Subject");
        }
      }
    }


    private bool isItPossibleToChangeEmailFormat = false;
    public bool IsItPossibleToChangeEmailFormat
    {
      get
      {
        return isItPossibleToChangeEmailFormat;
      }
      set
      {
        if (isItPossibleToChangeEmailFormat != value)
        {
          isItPossibleToChangeEmailFormat = value;
          OnPropertyChanged("IsItPossibleToChangeEmailFormat");
        }
      }
    }

    /// <summary>
    /// Plain-text body; StructuredText holds the formatted body and StructuredTextMimeType its MIME
    /// type.
    /// </summary>
    private string messageText = null;
    public string MessageText
    {
      get
      {
        return messageText;
      }
      set
      {
        if (messageText != value)
        {
          messageText = value;
          OnPropertyChanged("MessageText");
        }
      }
    }


    private string structuredText = null;
    public string StructuredText
    {
      get
      {
        return structuredText;
      }
      set
      {
        if (structuredText != value)
        {
          structuredText = value;
          OnPropertyChanged("StructuredText");
        }
      }
    }


    private string structuredTextMimeType = null;
    public string StructuredTextMimeType
    {
      get
      {
        return structuredTextMimeType;
      }
      set
      {
        if (structuredTextMimeType != value)
        {
          structuredTextMimeType = value;
          OnPropertyChanged("StructuredTextMimeType");
        }
      }
    }

    /// <summary>
    /// Signature parameters taken from a reply or signature context in Load; null when no context
    /// supplied any.
    /// </summary>
    private Dictionary<string, object> signatureToInsert= null;
    public Dictionary<string, object> SignatureToInsert
    {
      get
      {
        return signatureToInsert;
      }
      set
      {
        if (signatureToInsert != value)
        {
          signatureToInsert = value;
          OnPropertyChanged("SignatureToInsert");
        }
      }
    }

    #endregion

    #region #.#   Attachments...

    /// <summary>
    /// Ids of the attachments known to be on the server for this e-mail at the last sync. The
    /// attachment sync compares against it to decide what to add and what to remove. The getter
    /// indexes ViewData directly, so it depends on the key seeded by the Interaction setter.
    /// </summary>
    public ArrayList lastSavedAttachmentsIds
    {
      get
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return null;

        return Interaction.ViewData[ViewDataKey_LastSavedAttachmentsIds] as ArrayList;
      }
      set
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return;

        // Replaces the list reference stored in ViewData; the sync methods assign a freshly built
        // list here after each pass.
        if (Interaction.ViewData[ViewDataKey_LastSavedAttachmentsIds] != value)
          Interaction.ViewData[ViewDataKey_LastSavedAttachmentsIds] = value;
      }
    }

    private IAttachmentViewModel attachmentModel = null;
    public IAttachmentViewModel AttachmentModel
    {
      get
      {
        return attachmentModel;
      }
      set
      {
        if (attachmentModel != value)
        {
          attachmentModel = value;
          OnPropertyChanged("AttachmentModel");
        }
      }
    }

    /// <summary>
    /// Setter raises PropertyChanged on every assignment, changed or not.
    /// </summary>
    string attachmentsTempFolder = null;
    public string AttachmentsTempFolder
    {
      get
      {
        return attachmentsTempFolder;
      }
      set
      {
        attachmentsTempFolder = value;
        OnPropertyChanged("AttachmentsTempFolder");
      }
    }

    /// <summary>
    /// The collection shown in the attachment viewer, kept in ViewData. Load and
    /// AddAttachmentGraphic add to whatever this returns, and nothing in this class creates it, so
    /// it has to be present in ViewData by then.
    /// </summary>
    public ObservableCollection<IAttachmentGraphic> Attachments
    {
      get
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return null;

        return Interaction.ViewData[ViewDataKey_Attachments] as ObservableCollection<IAttachmentGraphic>;
      }
      set
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return;

        if (Interaction.ViewData[ViewDataKey_Attachments] != value)
        {
          Interaction.ViewData[ViewDataKey_Attachments] = value;
          OnPropertyChanged("Attachments");
        }
      }
    }

    /// <summary>
    /// Content id to server document id for images embedded in the body. Read and replaced by the
    /// attachment sync, and removed from ViewData in Unload.
    /// </summary>
    public IDictionary<string, string> EmbeddedImageAttachments
    {
      get
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return null;

        return Interaction.ViewData[ViewDataKey_EmbeddedImageAttachments] as IDictionary<string, string>;
      }
      set
      {
        if ((Interaction == null) || (Interaction.ViewData == null))
          return;

        if (Interaction.ViewData[ViewDataKey_EmbeddedImageAttachments] != value)
          Interaction.ViewData[ViewDataKey_EmbeddedImageAttachments] = value;
      }
    }

    private IAttributesDragDrop _AttributDragDropHeaderArea = null;
    public IAttributesDragDrop AttributDragDropHeaderArea
    {
      get
      {
        return _AttributDragDropHeaderArea;
      }
      set
      {
        _AttributDragDropHeaderArea = value;
        OnPropertyChanged("AttributDragDropHeaderArea");
      }
    }
    #endregion

    #region #.#   Original Email...

    private string originalMessageText = null;
    public string OriginalMessageText
    {
      get
      {
        return originalMessageText;
      }
      set
      {
        if (originalMessageText != value)
        {
          originalMessageText = value;
          OnPropertyChanged("OriginalMessageText");
        }
      }
    }


    private string originalStructuredText = null;
    public string OriginalStructuredText
    {
      get
      {
        return originalStructuredText;
      }
      set
      {
        if (originalStructuredText != value)
        {
          originalStructuredText = value;
          OnPropertyChanged("OriginalStructuredText");
        }
      }
    }


    /// <summary>
    /// Load sets this to true first and then lowers it only when the context says not to include
    /// the original text.
    /// </summary>
    private bool includeOriginalEmailInReply = false;
    public bool IncludeOriginalEmailInReply
    {
      get
      {
        return includeOriginalEmailInReply;
      }
      set
      {
        if (includeOriginalEmailInReply != value)
        {
          includeOriginalEmailInReply = value;
          OnPropertyChanged("IncludeOriginalEmailInReply");
        }
      }
    }
    #endregion

    #endregion

    #region #.#  Commands...

    /// <summary>
    /// Command chains resolved by name in the constructor.
    /// </summary>
    public IChainOfCommand SendCommand { get; private set; }
    public IChainOfCommand InterimSendCommand { get; private set; }
    public IChainOfCommand SaveNewEmailCommand { get; private set; }
    public IChainOfCommand SaveCommand { get; private set; }
    public IChainOfCommand MoveToDraftWorkbinCommand { get; private set; }

    #endregion

    public string stringArrayToString(string[] recipientArray)
    {
      StringBuilder recipientString = new StringBuilder("");
      if ((recipientArray != null) && (recipientArray.Length > 0))
      {
        int arrayIndex = 0;
        foreach (string recipient in recipientArray)
        {
          // The separator is added before every element except the first, so there is never a
          // trailing comma.
          if (arrayIndex > 0)
            recipientString.Append(",");

          recipientString.Append(recipient);

          arrayIndex++;
        }
      }
      return recipientString.ToString();
    }


    #region #.#  Load()...

    /// <summary>
    /// Fills every property from the current interaction. The order matters: the sender list is
    /// built first, then editability flags, then ApplyEmailContext may set fields, then the fields
    /// come from either ViewData or the enterprise interaction. After that the sender is resolved,
    /// the Cc/Bcc rows are shown, and the attachments are placed in the viewer. Without an
    /// enterprise e-mail interaction nothing is loaded.
    /// </summary>
    public void Load()
    {
      if (Interaction == null)
      {
        log.Debug("OutboundEmailViewModel.Load... Interaction is NULL!");
        return;
      }

      log.Debug("[.Email.] OutboundEmailViewModel :   CaseId = " + Interaction.CaseId);
      log.Debug("[.Email.] OutboundEmailViewModel : BundleId = " + Interaction.BundleId);
      log.Debug("[.Email.] OutboundEmailViewModel :   AttData.IWCaseUid = " + Interaction.GetAttachedData("IW_CaseUid"));
      log.Debug("[.Email.] OutboundEmailViewModel : AttData.IWBundleUid = " + Interaction.GetAttachedData("IW_BundleUid"));
      if (Interaction.EntrepriseEmailInteractionCurrent != null)
        log.Debug("[.Email.] OutboundEmailViewModel :   ESdkId = " + Interaction.EntrepriseEmailInteractionCurrent.Id);
      else
      {
        log.Debug("OutboundEmailViewModel.Load... Interaction.EntrepriseEmailInteractionCurrent is NULL!");
        // Returns before any property is set, and also before this view model is registered in
        // UserData at the end of Load.
        return;
      }

      // FromAddresses maps sender address to display name; the view gets the display names here
      // and address/name pairs through FromAddressesObject below.
      FromAddresses = Interaction.FromAddresses.Values;

      //to add to an object list
      ICollection<IFromAddress> fromAddressesObjectHolder = new List<IFromAddress>(); 
      
      bool existingAttachments = false;
      string dataSourceType = null;  
      // One FormAddressObject per configured sender address; the list is only published when the
      // sender is resolved further down.
      foreach (string strkey in Interaction.FromAddresses.Keys)
      {
        FormAddressObject faUnit = new FormAddressObject
        {
          Address = strkey,
          DisplayName = Interaction.FromAddresses[strkey]
        };
        fromAddressesObjectHolder.Add(faUnit);
      }


      // To is always rebuilt from the interaction's recipients, also when the other fields are
      // restored from ViewData below.
      To = Interaction.ToToString();
      if (Interaction.EntrepriseEmailInteractionCurrent != null)
      {
        // For subtype "OutboundReply" the To field's editability comes from the options; any other
        // non-null subtype makes it editable. The else belongs to the inner if, so when IdType or
        // Subtype is null neither branch runs and IsToEditable keeps its previous value.
        if ((Interaction.EntrepriseEmailInteractionCurrent.IdType != null) &&
            (Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype != null))
        if(Interaction.EntrepriseEmailInteractionCurrent.IdType.Subtype == "OutboundReply")
        {
          IsToEditable = openMediaOptions.EmailOutboundEditableToAddresses;
        }
        else
        {
          IsToEditable = true;
        }
      }

      IsCcEditable = openMediaOptions.EmailOutboundEditableCcAddresses;
    
      IsBccEditable = openMediaOptions.EmailOutboundEditableBccAddresses;


      // All content loading below needs the full interaction content; otherwise Load only
      // registers itself in UserData.
      if (Interaction.IsFullContentLoaded == StateContentLoading.FullContentLoaded)
      {
        log.Debug("[.Email.Sign.] OutboundEmailViewModel::Load... IsFullContentLoaded == FullContentLoaded... search for a context to apply !");
        // Returns null when there is no context id. Otherwise it consumes the pending contexts and
        // may already have set Cc, Bcc, Subject and the bodies.
        Dictionary<string, Object> oaReplyContextResults = ApplyEmailContext();  

        // Default when no context results exist; the originalEmailText entry below may lower it.
        IncludeOriginalEmailInReply = true;
        if (oaReplyContextResults != null)
        {
          log.Debug("[.Email.Sign.] OutboundEmailViewModel::Load... IsFullContentLoaded == FullContentLoaded... go on with signature and include original email... !");
          
          if (oaReplyContextResults.ContainsKey("signature"))
          {
            SignatureToInsert = oaReplyContextResults["signature"] as Dictionary<string, Object>;
          }

          // The context's attachment list replaces the interaction's list, even when the cast
          // gives null. Only a non-empty list sets existingAttachments, which later triggers
          // AddInitialAttachments.
          if (oaReplyContextResults.ContainsKey("attachments"))
          {
            ICollection<Enterprise.Model.Contact.IAttachment> attachments = oaReplyContextResults["attachments"] as ICollection<Enterprise.Model.Contact.IAttachment>;
            Interaction.EntrepriseEmailAttachments = attachments;
            if ((Interaction.EntrepriseEmailAttachments != null) && (Interaction.EntrepriseEmailAttachments.Count > 0))
            {
              existingAttachments = true;
              if (oaReplyContextResults.ContainsKey("attachmentsDataSourceType"))
              {
                dataSourceType = oaReplyContextResults["attachmentsDataSourceType"] as string;
              }
            }
          }

          if (oaReplyContextResults.ContainsKey("originalEmailText"))
          {
            Dictionary<string, Object> originalEmailTextDict = oaReplyContextResults["originalEmailText"] as Dictionary<string, Object>;

            if (originalEmailTextDict != null)
            {
              if (originalEmailTextDict.ContainsKey("MessageText"))
              {
                OriginalMessageText = originalEmailTextDict["MessageText"] as string;
              }
              if (originalEmailTextDict.ContainsKey("StructuredText"))
              {
                OriginalStructuredText = originalEmailTextDict["StructuredText"] as string;
              }
              // The flag is lowered only by an exact "false". A missing key leaves "false" and
              // lowers it; a present key whose value is not a string turns null and keeps it true.
              // ApplyEmailContext always writes "true" or "false".
              string includeOriginal = "false";
              if (originalEmailTextDict.ContainsKey("IncludeOriginalTextInReply"))
              {
                includeOriginal = originalEmailTextDict["IncludeOriginalTextInReply"] as string;
              }
              if (!String.IsNullOrEmpty(includeOriginal) && includeOriginal.Equals("false"))
              {
                IncludeOriginalEmailInReply = false;
              }
              else
              {
                IncludeOriginalEmailInReply = true;
              }
            }
          }

          // The reference id is copied only when the current open-media interaction is an
          // EmailInteraction.
          if (oaReplyContextResults.ContainsKey("referenceId"))
          {
            string referenceId = oaReplyContextResults["referenceId"] as string;
            if (!String.IsNullOrEmpty(referenceId))
            {
              EmailInteraction interaction = Interaction.EntrepriseOpenMediaInteractionCurrent as EmailInteraction;
              if(interaction != null)
                interaction.ReferenceId = referenceId;
            }
          }
        }


        // Starting sender candidate; replaced by the ViewData value when the fields are restored
        // from ViewData.
        string fromRef = Interaction.EntrepriseEmailInteractionCurrent.From;
        // "SAVE_NEEDED" is set by ApplyEmailContext whenever it consumed a context. In that case,
        // and for "CONTEXT_ALREADY_APPLIED", fields come from ViewData. Each assignment runs only
        // when its key is present, so a field missing from ViewData keeps the value
        // ApplyEmailContext just gave it.
        if ((Interaction.ContextIdToApplyToCreatedEmail == "SAVE_NEEDED") ||
            (Interaction.ContextIdToApplyToCreatedEmail == "CONTEXT_ALREADY_APPLIED"))
        {
          log.Debug("[.Email.Sign.] OutboundEmailViewModel::Load... IsFullContentLoaded == FullContentLoaded... Interaction.ContextIdToApplyToCreatedEmail : " + Interaction.ContextIdToApplyToCreatedEmail + " >> controls updated through ViewData");

          if (Interaction.ViewData.ContainsKey(ViewDataKey_From))
            fromRef = Interaction.ViewData[ViewDataKey_From] as string;
          log.Debug("[.From.] OutboundEmailViewModel::load        ... fromRef = " + fromRef);

          if (Interaction.ViewData.ContainsKey(ViewDataKey_Cc))
            Cc = Interaction.ViewData[ViewDataKey_Cc] as string;
          log.Debug("[.Email.] OutboundEmailViewModel::load             ... Cc = " + Cc);

          if (Interaction.ViewData.ContainsKey(ViewDataKey_Bcc))
            Bcc = Interaction.ViewData[ViewDataKey_Bcc] as string;
          log.Debug("[.Email.] OutboundEmailViewModel::load             ... Bcc = " + Bcc);

          if (Interaction.ViewData.ContainsKey(ViewDataKey_Subject))
            Subject = Interaction.ViewData[ViewDataKey_Subject] as string;
          log.Debug("[.Email.] OutboundEmailViewModel::load                ... Subject = " + Subject);

          if (Interaction.ViewData.ContainsKey(ViewDataKey_TextBody))
            MessageText = Interaction.ViewData[ViewDataKey_TextBody] as string;
          log.Debug("[.Email.] OutboundEmailViewModel::load            ... MessageText = " + MessageText);

          if (Interaction.ViewData.ContainsKey(ViewDataKey_HtmlBody))
            StructuredText = Interaction.ViewData[ViewDataKey_HtmlBody] as string;
          log.Debug("[.Email.] OutboundEmailViewModel::load         ... StructuredText = " + StructuredText);

          if (Interaction.ViewData.ContainsKey(ViewDataKey_BodyFormat))
            StructuredTextMimeType = Interaction.ViewData[ViewDataKey_BodyFormat] as string;
          log.Debug("[.Email.] OutboundEmailViewModel::load ... StructuredTextMimeType = " + StructuredTextMimeType);
        }
        else
        {
          // Any other context id, including none, reloads the fields from the enterprise
          // interaction and overwrites whatever the context set for Cc, Bcc, Subject and the
          // bodies.
          log.Debug("[.Email.Sign.] OutboundEmailViewModel::Load... IsFullContentLoaded == FullContentLoaded... Interaction.ContextIdToApplyToCreatedEmail : " + Interaction.ContextIdToApplyToCreatedEmail + " >> controls updated through Interaction");

          log.Debug("[.From.] OutboundEmailViewModel::load                ... fromRef = " + fromRef);

          Cc = Interaction.CcToString();
          log.Debug("[.Email.] OutboundEmailViewModel::load                     ... Cc = " + Cc);

          Bcc = Interaction.BccToString();
          log.Debug("[.Email.] OutboundEmailViewModel::load                    ... Bcc = " + Bcc);

          Subject = Interaction.EntrepriseEmailInteractionCurrent.Subject;
          log.Debug("[.Email.] OutboundEmailViewModel::load                ... Subject = " + Subject);

          MessageText = Interaction.EntrepriseEmailInteractionCurrent.MessageText;
          log.Debug("[.Email.] OutboundEmailViewModel::load            ... MessageText = " + MessageText);

          StructuredText = Interaction.EntrepriseEmailInteractionCurrent.StructuredText;
          log.Debug("[.Email.] OutboundEmailViewModel::load         ... StructuredText = " + StructuredText);

          StructuredTextMimeType = Interaction.EntrepriseEmailInteractionCurrent.StructuredTextMimeType;
          log.Debug("[.Email.] OutboundEmailViewModel::load ... StructuredTextMimeType = " + StructuredTextMimeType);
        }

        string fromToUsed = null;
        if (Interaction.FromAddresses.Count > 0)
        {
          if (!string.IsNullOrEmpty(fromRef))
          {
            // When the candidate is an address its configured display name is shown.
            if (Interaction.FromAddresses.ContainsKey(fromRef))
            {
              fromToUsed = fromRef;
              FromDisplayName = Interaction.FromAddresses[fromRef];
            }
            else if (Interaction.FromAddresses.ContainsValue(fromRef))
            {
              foreach (string keyRef in Interaction.FromAddresses.Keys)
              {
                if (Interaction.FromAddresses[keyRef] == fromRef)
                {
                  fromToUsed = keyRef;
                  break;
                }
              }
              // When the candidate matched a display name, that name is shown as is.
              FromDisplayName = fromRef;              
            }
          }
          if (fromToUsed == null)
          {            
            fromToUsed = Interaction.GetDefaultSystemFromAddress();
            // Indexes the map with the default address, so that address is expected to be one of
            // the configured keys.
            FromDisplayName = Interaction.FromAddresses[fromToUsed];
          }
          // The pairs list and From are only published when at least one sender address is
          // configured.
          FromAddressesObject = fromAddressesObjectHolder;
          From = fromToUsed;
        }

        // Row visibility follows content: a non-empty saved or context Cc reopens the row, and an
        // empty one hides it.
        if (string.IsNullOrEmpty(Cc))
          CcShown = false;
        else
          CcShown = true;

        if (string.IsNullOrEmpty(Bcc))
          BccShown = false;
        else
          BccShown = true;

        // Called after the editability flags and both visibility flags are final, since the button
        // rules depend on all four.
        UpdateAddCcBccButtonShown();

        // Runs only while the viewer is empty, so reloading an interaction whose viewer already
        // holds attachments does not list them twice.
        if ((Interaction.EntrepriseEmailAttachments != null) &&
          (Interaction.EntrepriseEmailAttachments.Count > 0) &&
          (Attachments.Count == 0))
        {
          List<string> rejectedAttachmentsNames = new List<string>();
          IAttachmentsInfoHelper attachmentsInfoHelper = container.Resolve<IAttachmentsInfoHelper>();
          // Embedded images are skipped here; they belong to the body and are tracked in
          // EmbeddedImageAttachments instead of the viewer.
          ICollection<string> embeddedImagesDocumentId = attachmentsInfoHelper.GetEmbeddedImagesDocumentId(Interaction);
          foreach (Enterprise.Model.Contact.IAttachment eml in Interaction.EntrepriseEmailAttachments)
          {
            if ((eml != null) && (!embeddedImagesDocumentId.Contains(eml.Id)))
            {
              // The extension is taken from the last dot, so "report.tar.gz" is checked as ".gz".
              // Names without a dot skip the file-type check and are always added.
              int extensionPos = -1;
              if (!string.IsNullOrEmpty(eml.Name))
              {
                extensionPos = eml.Name.LastIndexOf('.');
              }
              if ((attachmentModel != null) && (extensionPos >= 0) && attachmentModel.IsAttachmentFileTypeRestricted(eml.Name.Substring(extensionPos)))
              {
                  rejectedAttachmentsNames.Add(eml.Name);
              }
              else
              {
                // Each accepted attachment is shown and recorded as already on the server, so the
                // next sync neither uploads nor re-links it.
                AddAttachmentGraphic(eml.Id, eml.Name, eml.Size.ToString());

                lastSavedAttachmentsIds.Add(eml.Id);
              }
            }
          }

          if ((attachmentModel != null) && (rejectedAttachmentsNames.Count > 0))
          {
            // All rejected names are reported in one warning after the loop.
            attachmentModel.SendAttachmentFileTypeWarning(rejectedAttachmentsNames);
          }


          #region #.#   ....

          if (existingAttachments)
          {            
            // Context attachments belong to the source e-mail, so they are copied or linked into
            // this e-mail on the server.
            AddInitialAttachments(dataSourceType);
          }

          #endregion

        }
        log.Debug("[.Email.Att.]                    ... Attachments.Count = " + Attachments.Count);
      }
      else
      {
        log.Debug("[.Email.Sign.] OutboundEmailViewModel::Load... IsFullContentLoaded != FullContentLoaded");
        //Do Nothing....
      }

      if (Interaction.UserData != null)
      {
        // Publishes this view model in the interaction's UserData under its class name, giving
        // other holders of the interaction access to it.
        Interaction.UserData["OutboundEmailViewModel"] = this;
      }
    }

    /// <summary>
    /// The "add Cc" button appears only when Cc is editable and hidden, and Bcc is either already
    /// shown or not editable; "add Bcc" mirrors this. For example, with both editable: both hidden
    /// shows neither button, while Bcc shown and Cc hidden shows only "add Cc".
    /// </summary>
    public void UpdateAddCcBccButtonShown()
    {
      if ((IsCcEditable == true) && (CcShown == false) && ((BccShown == true) || ((BccShown == false) && (IsBccEditable == false))))
      {
        AddCcButtonShown = true;
      }
      else
      {
        AddCcButtonShown = false;
      }

      if ((IsBccEditable == true) && (BccShown == false) && ((CcShown == true) || ((CcShown == false) && (IsCcEditable == false))))
      {
        AddBccButtonShown = true;
      }
      else
      {
        AddBccButtonShown = false;
      }
    }

    /// <summary>
    /// Consumes the contexts stored under Interaction.ContextIdToApplyToCreatedEmail: a reply
    /// context, an "EmailCreated" marker, signature parameters and attachments. Each context found
    /// is removed from the context manager so it applies only once. Returns null without a context
    /// id; otherwise a dictionary that always has the keys "originalEmailText", "signature",
    /// "attachments", "attachmentsDataSourceType" and "referenceId", whose values may be null.
    /// </summary>
    public Dictionary<string, Object> ApplyEmailContext()
    {
      log.Debug("[.Email.Sign.] ApplyEmailContext... ");

      Dictionary<string, Object> results = new Dictionary<string, Object>();

      Dictionary<string, Object> signatureParametersToInsert = null;
      if (String.IsNullOrEmpty(Interaction.ContextIdToApplyToCreatedEmail))
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... no context id");
        return null;
      }

      IContextManager contextManager = container.Resolve<IContextManager>();

      String contextToRemove = null;

      ReplyEmailContext replyContext = contextManager.GetContext(Interaction.ContextIdToApplyToCreatedEmail, "ReplyEmailContext") as ReplyEmailContext;
      // The "EmailCreated" value names how the e-mail was created; ApplyReplyEmailContext compares
      // it with "InLineForward", "ReSend" and "Reply".
      string createdEmail = contextManager.GetContext(Interaction.ContextIdToApplyToCreatedEmail, "EmailCreated") as String;
      string referenceId = null;

      if (replyContext != null)
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... ReplyEmailContext found");
        // The reply context fills the fields first; a signature context found further down
        // replaces the reply context's signature parameters.
        ApplyReplyEmailContext(replyContext, createdEmail);
        signatureParametersToInsert = replyContext.SignatureParametersToInsert;
        contextToRemove = "ReplyEmailContext";
        // Copied from the reply context onto the interaction before that context is removed.
        Interaction.DoNotConfirmDeleteEmailWhenParentInboundNotAvailable = replyContext.DoNotConfirmDeleteEmailWhenParentInboundNotAvailable;
        referenceId = replyContext.ReferenceId;
      }

      if (!String.IsNullOrEmpty(contextToRemove))
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... RemoveContext " + contextToRemove);
        contextManager.RemoveContext(Interaction.ContextIdToApplyToCreatedEmail, contextToRemove);
      }

      if (createdEmail != null)
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... RemoveContext EmailCreated");
        contextManager.RemoveContext(Interaction.ContextIdToApplyToCreatedEmail, "EmailCreated");
      }


      // With neither a reply context nor a creation marker, the fields are taken straight from the
      // enterprise interaction.
      if ((replyContext == null) && (createdEmail == null))
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... NO replyContext NOR emailCreated... update ViewModel Properties from esdk interaction itself :");

        Cc = Interaction.CcToString();
        log.Debug("[.Email.Sign.] ApplyEmailContext...                      ... Cc = " + Cc);

        Bcc = Interaction.BccToString();
        log.Debug("[.Email.Sign.] ApplyEmailContext...                     ... Bcc = " + Bcc);

        Subject = Interaction.EntrepriseEmailInteractionCurrent.Subject;
        log.Debug("[.Email.Sign.] ApplyEmailContext...                 ... Subject = " + Subject);

        MessageText = Interaction.EntrepriseEmailInteractionCurrent.MessageText;
        log.Debug("[.Email.Sign.] ApplyEmailContext...             ... MessageText = " + MessageText);

        StructuredText = Interaction.EntrepriseEmailInteractionCurrent.StructuredText;
        log.Debug("[.Email.Sign.] ApplyEmailContext...          ... StructuredText = " + StructuredText);

        StructuredTextMimeType = Interaction.EntrepriseEmailInteractionCurrent.StructuredTextMimeType;
        log.Debug("[.Email.Sign.] ApplyEmailContext...  ... StructuredTextMimeType = " + StructuredTextMimeType);
      }

      // A separate signature context wins over the reply context's signature parameters.
      Dictionary<string, Object> signParamContextEml = contextManager.GetContext(Interaction.ContextIdToApplyToCreatedEmail, "SignatureParametersContext") as Dictionary<string, Object>;
      if (signParamContextEml != null)
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... SignatureParametersContext found");
        signatureParametersToInsert = signParamContextEml;
        contextToRemove = "SignatureParametersContext";
      }

      if (!String.IsNullOrEmpty(contextToRemove))
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... RemoveContext " + contextToRemove);
        contextManager.RemoveContext(Interaction.ContextIdToApplyToCreatedEmail, contextToRemove);
      }


      ICollection<Enterprise.Model.Contact.IAttachment> attachments = contextManager.GetContext(Interaction.ContextIdToApplyToCreatedEmail, "AttachmentsContext") as ICollection<Enterprise.Model.Contact.IAttachment>;
      string dataSourceType = contextManager.GetContext(Interaction.ContextIdToApplyToCreatedEmail, "AttachmentsDataSourceTypeContext") as string;
      if (attachments != null)
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... AttachmentsContext found");
        contextToRemove = "AttachmentsContext";
      }

      // contextToRemove still holds the last context name found above, so this branch also runs
      // when only a reply or signature context was found. In each such case the id becomes
      // SAVE_NEEDED, and Load then reads the fields from ViewData.
      if (!String.IsNullOrEmpty(contextToRemove))
      {
        log.Debug("[.Email.Sign.] ApplyEmailContext... RemoveContext " + contextToRemove);
        contextManager.RemoveContext(Interaction.ContextIdToApplyToCreatedEmail, contextToRemove);

        //With Attachments ... it will need to be Saved
        log.Debug("[.Email.Sign.] ApplyEmailContext... Set ContextIdToApplyToCreatedEmail to SAVE_NEEDED");
        Interaction.ContextIdToApplyToCreatedEmail = "SAVE_NEEDED";
      }

      Dictionary<string, Object> originalEmailTextDict = new Dictionary<string, Object>();
      // When the reply includes the original text, only the flag "true" is passed. Otherwise the
      // original plain and formatted texts are passed with "false", so Load can keep them in
      // OriginalMessageText and OriginalStructuredText.
      if (replyContext != null)
      {
        if (replyContext.IncludeOriginalTextInReply)
        {
          originalEmailTextDict.Add("IncludeOriginalTextInReply", "true");
        }
        else
        {          
          if (!String.IsNullOrEmpty(replyContext.OriginalMessageText))
          {
            originalEmailTextDict.Add("MessageText", replyContext.OriginalMessageText);
          }
          if (!String.IsNullOrEmpty(replyContext.OriginalStructuredText))
          {
            originalEmailTextDict.Add("StructuredText", replyContext.OriginalStructuredText);
          }
          originalEmailTextDict.Add("IncludeOriginalTextInReply", "false");
        }
        results.Add("originalEmailText", originalEmailTextDict);
      }
      else
      {
        // Without a reply context the original text is marked as included.
        originalEmailTextDict.Add("IncludeOriginalTextInReply", "true");
        results.Add("originalEmailText", originalEmailTextDict);
      }


      results.Add("signature", signatureParametersToInsert);
      results.Add("attachments", attachments);
      results.Add("attachmentsDataSourceType", dataSourceType);
      results.Add("referenceId", referenceId);
      return results;
    }

    /// <summary>
    /// Copies a reply context onto this e-mail: the customer party for in-line forwards, the parent
    /// workbin, contact field codes, subject, sender, Cc and bodies. Content values are only copied
    /// when non-null, so empty strings still overwrite.
    /// </summary>
    public void ApplyReplyEmailContext(ReplyEmailContext replyContext, string createdEmail)
    {
      if (replyContext == null)
        return;

      // The multi-line dump is built only when debug logging is on, sparing the string work
      // otherwise.
      if (log.IsDebugEnabled)
      {
        StringBuilder strBuilder = new StringBuilder();

        strBuilder.Append("ApplyReplyEmailContext... Set Outbound Email content from following values :");        
        strBuilder.AppendLine("                       This: " + Interaction);
        strBuilder.AppendLine("                       From: " + replyContext.From);
        strBuilder.AppendLine("                    Subject: " + replyContext.Subject);
        strBuilder.AppendLine("                MessageText: " + EmailUtils.ExtractOfText(replyContext.MessageText));
        strBuilder.AppendLine("             StructuredText: " + replyContext.StructuredText);
        strBuilder.AppendLine("     StructuredTextMimeType: " + replyContext.StructuredTextMimeType);
        strBuilder.AppendLine("  DefaultContactDisplayName: " + replyContext.DefaultContactDisplayName);
        strBuilder.AppendLine("    DefaultPartyDisplayName: " + replyContext.DefaultPartyDisplayName);
        strBuilder.AppendLine("          ReplaceContactTag: " + replyContext.ReplaceContactTag);
        strBuilder.AppendLine("       InboundFromWorkbinId: " + replyContext.InboundFromWorkbinId);
        strBuilder.AppendLine(" IncludeOriginalTextInReply: " + replyContext.IncludeOriginalTextInReply);
        strBuilder.AppendLine("        OriginalMessageText: " + EmailUtils.ExtractOfText(replyContext.OriginalMessageText));
        strBuilder.AppendLine("     OriginalStructuredText: " + replyContext.OriginalStructuredText);


        log.Debug(strBuilder.ToString());
      }

      // For an in-line forward, the customer party is replaced when the first existing party's
      // formatted text is empty or differs from the context's default party display name.
      if (!String.IsNullOrEmpty(createdEmail) && (createdEmail == "InLineForward"))
      {
        string currentPartyStr = "";
        if (Interaction.InteractionParties != null)
        {
          log.Debug("[.Email.Party.] ApplyReplyEmailContext... createdEmail = InLineForward... InteractionParties.Count = " + Interaction.InteractionParties.Count);
        }
        if ((Interaction.InteractionParties != null) && (Interaction.InteractionParties.Count > 0))
        {
          // Only the first party is examined; the loop breaks after one pass.
          foreach (EmailParty party in Interaction.InteractionParties)
          {
            currentPartyStr = party.FormattedObject.FormattedString;
            log.Debug("[.Email.Party.] ApplyReplyEmailContext... createdEmail = InLineForward... currentPartyStr = party.FormattedObject.FormattedString = " + currentPartyStr);
            break;
          }
        }

        if (String.IsNullOrEmpty(currentPartyStr) || (currentPartyStr != replyContext.DefaultPartyDisplayName))
        {
          log.Debug("[.Email.Party.] ApplyReplyEmailContext... createdEmail = InLineForward... currentPartyStr != replyContext.DefaultPartyDisplayName " + replyContext.DefaultPartyDisplayName + "... update party... ");
          updatePartyDisplayNameForCreatedEmail(replyContext.DefaultPartyDisplayName);
        }
      }
      else
      {
        log.Debug("[.Email.Party.] ApplyReplyEmailContext... createdEmail = " + createdEmail + " do NOT update partie" );
      }

      if (!String.IsNullOrEmpty(replyContext.InboundFromWorkbinId))
      {
        // Set only for a non-empty id, so an earlier parent workbin id is otherwise kept.
        Interaction.ParentInboundWorkbinId = replyContext.InboundFromWorkbinId;
      }

      if (replyContext.ReplaceContactTag)
      {
        log.Debug("[.Email.] ApplyReplyEmailContext... ReplaceContactTag is true... call ReplaceReplyEmailContextContactFieldCode ");
        // Lets the interaction replace contact field codes in the context's content before the
        // subject and bodies are copied below.
        Interaction.ReplaceReplyEmailContextContactFieldCode(replyContext);
      }

      if (replyContext.Subject != null)
        Subject = replyContext.Subject;

      // For "ReSend", a pre-filled sender that is not among the configured display names (the
      // map's values) is dropped, so the default sender is computed below instead.
      if (createdEmail == "ReSend")
      {
        if ((replyContext.From != null) && Interaction.FromAddresses != null && 
            !Interaction.FromAddresses.ContainsValue(replyContext.From))
        {
          log.Debug("ApplyReplyEmailContext... The pre-filled From value set in the ReSend email is not valid: " + replyContext.From);
          replyContext.From = null;
        }
      }

      if (replyContext.From == null)
      {
        // Without a usable sender in the context, the interaction picks a default from the inbound
        // mailbox and the inbound To and Cc.
        From = Interaction.GetDefaultFromAddress(replyContext.InboundMailBox, replyContext.InboundTo, replyContext.InboundCc);
      }
      else
      {
        From = replyContext.From;
      }

      // Cc is set for "ReSend" from the inbound Cc array and for "Reply" from the interaction; any
      // other creation kind leaves Cc unchanged.
      if (!String.IsNullOrEmpty(createdEmail))
      {
        if ((createdEmail == "ReSend") && (replyContext.InboundCc != null))
        {
          Cc = EmailUtils.RecipientArrayToString(replyContext.InboundCc);
        }
        else if (createdEmail == "Reply")
        {
          Cc = Interaction.CcToString();
        }
      }

      if (replyContext.MessageText != null)
        MessageText = replyContext.MessageText;

      if (replyContext.StructuredText != null)
        StructuredText = replyContext.StructuredText;

      if (replyContext.StructuredTextMimeType != null)
        StructuredTextMimeType = replyContext.StructuredTextMimeType;
    }

    /// <summary>
    /// Replaces all parties of the interaction with a single customer party named
    /// newPartyDisplayName. It also makes that party's formatted object the main party shown for
    /// the e-mail, releasing the old one.
    /// </summary>
    protected void updatePartyDisplayNameForCreatedEmail(string newPartyDisplayName)
    {
      EmailParty newParty = new EmailParty();
      IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
      formattedParty.RelatedInteraction = Interaction;
      newParty.FormattedObject = formattedParty;
      formattedParty.DisplayName = newPartyDisplayName;
      newParty.Name = newPartyDisplayName;
      newParty.RelatedInteraction = Interaction;
      newParty.InteractionPartyType = InteractionPartyType.Customer;

      // Called after FormattedObject is assigned, because SetCustomerInformation writes into the
      // formatted object's UserData.
      SetCustomerInformation(newParty);

      newParty.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
      newParty.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
      
      // The party carries the interaction's "ContactId" attached data, or null when that data is
      // missing or not a string.
      newParty.UserData["ContactId"] = Interaction.GetAttachedData("ContactId") as string;

      if ((Interaction.InteractionParties != null) && (Interaction.InteractionParties.Count > 0))
      {
        // Iterates over a copy because the loop removes items from InteractionParties itself; each
        // removed party is released.
        List<IInteractionParty> listParties = new List<IInteractionParty>(Interaction.InteractionParties);
        foreach (IInteractionParty party in listParties)
        {
          Interaction.InteractionParties.Remove(party);
          party.Release();
        }
        log.Debug("[.Email.Party.] updatePartyDisplayNameForCreatedEmail...Email OUT created from in-line fwd action... clean existing parties...");
      }

      Interaction.InteractionParties.Add(newParty);
      log.Debug("[.Email.Party.] updatePartyDisplayNameForCreatedEmail...Email OUT created from in-line fwd action... add new party !");

      if (Interaction.FormattedObject is IFormattedInteractionEmail)
      {
        IFormattedInteractionEmail inlineFormatInteraction = Interaction.FormattedObject as IFormattedInteractionEmail;

        if (inlineFormatInteraction.MainPartyFormattedObject != null)
        {
          // The previous main party object is released before the new one takes its place.
          inlineFormatInteraction.MainPartyFormattedObject.Release();
        }

        inlineFormatInteraction.MainPartyFormattedObject = newParty.FormattedObject;
      }
    }

    /// <summary>
    /// Copies the contact attributes stored in the interaction's UserData under "Contact.Attribute"
    /// onto the party's formatted object, and links party information objects to this interaction.
    /// Non-customer parties are left untouched. Any exception is logged as a warning and not
    /// rethrown, so a failure here leaves the party partly filled.
    /// </summary>
    protected void SetCustomerInformation(IInteractionParty interactionParty)
    {
      try
      {
        if (interactionParty.InteractionPartyType != InteractionPartyType.Customer)
          return;

        object contactAttributes;
        Interaction.UserData.TryGetValue("Contact.Attribute", out contactAttributes);
        if (contactAttributes != null)
        {
          Dictionary<string, string> contactAttributesTable = contactAttributes as Dictionary<string, string>;
          // A snapshot array is iterated so the source dictionary is not enumerated while values
          // are being copied.
          var contactAttributesEntries = contactAttributesTable.ToArray();
          foreach (var contactAttribute in contactAttributesEntries)
          {
            interactionParty.FormattedObject.UserData[contactAttribute.Key] = contactAttribute.Value;
          }
        }

        if (interactionParty.FormattedObject is IFormattedPartyInformation)
        {
          (interactionParty.FormattedObject as IFormattedPartyInformation).RelatedInteraction = Interaction;
        }

        if (log.IsDebugEnabled)
        {
          log.DebugFormat(
            "[CustomerParty] {0} {1,40}  {2}", 
            interactionParty.FormattedObject.FormattedString, "Set", this);          
        }
      }
      catch (Exception exc)
      {
        log.Warn("SetCustomerInformation, It is not possible to set Customer Party, Exception", exc);        
      }   
    }

    #endregion

    #region #.#  Unload()...

    /// <summary>
    /// Call when the view goes away. It empties and drops the sender lists, unhooks the event
    /// handler, removes the embedded-image map from ViewData, and empties the recorded server ids
    /// in place while keeping the ViewData entry.
    /// </summary>
    public void Unload()
    {
      if (FromAddressesObject != null)
      {
        // Empties the list built in Load before dropping the reference, so a binding still holding
        // it sees no entries.
        FromAddressesObject.Clear();
        FromAddressesObject = null;
      }

      if (FromAddresses != null)
      {
        FromAddresses = null;
      }

      if (Interaction != null)
      {
        Interaction.InteractionEvent -= interactionEmail_InteractionEvent;
        if ((Interaction.ViewData != null) &&
          Interaction.ViewData.ContainsKey(ViewDataKey_EmbeddedImageAttachments))
        {
          Interaction.ViewData.Remove(ViewDataKey_EmbeddedImageAttachments);
        }
      }

      // Emptied in place; the ArrayList stays in ViewData under its key.
      if (lastSavedAttachmentsIds != null)
        lastSavedAttachmentsIds.Clear();
    }
    #endregion

    #region #.#  Attachments...

    /// <summary>
    /// Adds a viewer entry for an attachment that already exists on the server. The id is set, so
    /// the sync treats it as stored and only links it if it is not yet in lastSavedAttachmentsIds.
    /// The size is kept as text.
    /// </summary>
    public void AddAttachmentGraphic(string id, string name, string size)
    {      
      IAttachmentGraphic attachment = container.Resolve<IAttachmentGraphic>();
      attachment.DocumentId = id;
      attachment.DataSourceType = DataSourceType.Original;
      attachment.DocumentName = name;
      attachment.DocumentSize = size;
      
      Attachments.Add(attachment);
    }

    public void DownLoadAttachmentInTempFolder(string name, int size, byte[] content)
    {
    }

    /// <summary>
    /// Standard-response attachments carry a server id, so the next sync links them to this e-mail
    /// by id instead of uploading bytes.
    /// </summary>
    public void AddStandardResponseAttachment(string id, string name, string size)
    {
      AddAttachmentGraphic(id, name, size);
    }

    /// <summary>
    /// Runs the sync and discards its error message.
    /// </summary>
    public void UpdateEnterpriseEmailInteractionCurrentsAttachments()
    {
      UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage();
    }

    public string UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage()
    {
      return UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage(null);
    }

    /// <summary>
    /// Synchronises the viewer and embedded images with the server copy of this e-mail and returns
    /// null on success or a user-facing message. The order is: optionally downscale embedded
    /// images, check the total size, upload or link viewer attachments, remove dropped ones, then
    /// sync embedded images and publish their ids. Without an open contact-service channel or an
    /// interaction nothing happens and null is returned.
    /// </summary>
    public string UpdateEnterpriseEmailInteractionCurrentsAttachmentsReturnsExceptionMessage(IDictionary<string, IAttachmentGraphic> embeddedImages)
    {
      log.Debug("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments " + Interaction + "...");
      string exceptionMsg = null;

      IEnterpriseServiceProvider enterpriseSP = container.Resolve<IEnterpriseServiceProvider>();     
      IContactService contactService = enterpriseSP.Resolve<IContactService>("contactService");
      Torravan.Desktop.Modules.Core.SDK.Contact.IContactService ics = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
      Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager channelManager = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
      // The channel is registered on each call; the sync proceeds only when it is in the Opened
      // state.
      IClientChannel ucs = channelManager.Register(ics.UCSApp, "IW@ContactService");

      if ((ucs != null) && (ucs.State == ChannelState.Opened) && (Interaction != null))
      {
        log.Debug("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : ______________ last saved Attachments... ");
        foreach (string att in lastSavedAttachmentsIds)
        {
          log.Debug("[.Email.Att.]                                               " + att);      
        }
        ArrayList newAttachments = new ArrayList();


        Dictionary<string, byte[]> newCompressedImages = new Dictionary<string, byte[]>();
        bool isSendEmailButtonPressed = false;
        // The send flag is read and reset, so images are downscaled at most once per press of the
        // send button and never on a plain save.
        if ((Interaction.ViewData != null) && (Interaction.ViewData.ContainsKey("IsSendEmailButtonPressed")))
        {
          isSendEmailButtonPressed = (bool)Interaction.ViewData["IsSendEmailButtonPressed"];
          Interaction.ViewData["IsSendEmailButtonPressed"] = false;
        }
        if (isSendEmailButtonPressed && ((embeddedImages != null) && (embeddedImages.Count > 0)))
        {
          foreach (string embeddedImageKey in embeddedImages.Keys)
          {
            try
            {
              IAttachmentGraphic embeddedImageAttachment = embeddedImages[embeddedImageKey];
              System.Windows.Media.Imaging.BitmapSource imageBitmapSource = null;
              if (embeddedImageAttachment.UserData != null && embeddedImageAttachment.UserData.ContainsKey("ImageBitmapSource"))
              {
                imageBitmapSource = embeddedImageAttachment.UserData["ImageBitmapSource"] as System.Windows.Media.Imaging.BitmapSource;
              }
              // Needs the decoded bitmap in UserData and the original bytes, whose length is the
              // baseline the re-encoded image must beat.
              if (imageBitmapSource != null && embeddedImageAttachment.AttachmentContent != null && embeddedImageAttachment.AttachmentContent.Length > 0)
              {
                double actualImageWidth = Double.NaN;
                double actualImageHeight = Double.NaN;
                double originalImageWidth = imageBitmapSource.Width;
                double originalImageHeight = imageBitmapSource.Height;
                // ImageWidth and ImageHeight hold the size the image is displayed at in the body;
                // both must be present, or the NaN defaults stop the downscale.
                if (embeddedImageAttachment.UserData.ContainsKey("ImageWidth"))
                {
                  actualImageWidth = (double)embeddedImageAttachment.UserData["ImageWidth"];
                }
                if (embeddedImageAttachment.UserData.ContainsKey("ImageHeight"))
                {
                  actualImageHeight = (double)embeddedImageAttachment.UserData["ImageHeight"];
                }

                if (!Double.IsNaN(actualImageWidth) && !Double.IsNaN(actualImageHeight) &&
                   !Double.IsNaN(originalImageWidth) && !Double.IsNaN(originalImageHeight))
                {
                  // Sizes are truncated to whole pixels before comparing, so fractional layout
                  // sizes do not count as a difference.
                  actualImageWidth = Math.Truncate(actualImageWidth);
                  actualImageHeight = Math.Truncate(actualImageHeight);
                  originalImageWidth = Math.Truncate(originalImageWidth);
                  originalImageHeight = Math.Truncate(originalImageHeight);

                  if (actualImageWidth > 0 && actualImageHeight > 0 && originalImageWidth > 0 && originalImageHeight > 0)
                  {
                    // Only images displayed smaller than their pixel size are considered; enlarged
                    // or same-size ones keep their bytes.
                    if (actualImageWidth < originalImageWidth || actualImageHeight < originalImageHeight)
                    {
                      double ratioW = 1.0;
                      double ratioH = 1.0;
                      // Shrinks of two pixels or less on an axis are ignored. For example,
                      // original 800x600 shown at 400x300 gives ratios 0.5 and 0.5; shown at
                      // 799x600 both stay 1.0 and nothing is re-encoded.
                      if (originalImageWidth - actualImageWidth > 2.0)
                        ratioW = Math.Round(actualImageWidth / originalImageWidth, 4);
                      if (originalImageHeight - actualImageHeight > 2.0)
                        ratioH = Math.Round(actualImageHeight / originalImageHeight, 4);
                      if (ratioW < 1.0 || ratioH < 1.0)
                      {
                        // The extension must match exactly; other spellings such as ".jpeg" or
                        // ".PNG" leave imageContent null and the image unchanged.
                        string fileExtension = Path.GetExtension(embeddedImageAttachment.DocumentName);
                        if (!String.IsNullOrEmpty(fileExtension))
                        {
                          // Scales the decoded bitmap by the two ratios and re-encodes it in the
                          // format matching the file extension.
                          ScaleTransform scaleTransform = new ScaleTransform(ratioW, ratioH);
                          TransformedBitmap scaledImageBitmapSource = new TransformedBitmap(imageBitmapSource, scaleTransform);
                          byte[] imageContent = null;
                          switch (fileExtension)
                          {
                            case ".bmp":
                              using (MemoryStream imageStream = new MemoryStream())
                              {
                                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                                enc.Frames.Add(BitmapFrame.Create(scaledImageBitmapSource));
                                enc.Save(imageStream);
                                imageStream.Seek(0, SeekOrigin.Begin);
                                imageContent = imageStream.ToArray();                               
                              }
                              break;
                            case ".gif":
                              using (MemoryStream imageStream = new MemoryStream())
                              {
                                GifBitmapEncoder enc = new GifBitmapEncoder();
                                enc.Frames.Add(BitmapFrame.Create(scaledImageBitmapSource));
                                enc.Save(imageStream);
                                imageStream.Seek(0, SeekOrigin.Begin);
                                imageContent = imageStream.ToArray();
                              }
                              break;
                            case ".jpg":
                              using (MemoryStream imageStream = new MemoryStream())
                              {
                                JpegBitmapEncoder enc = new JpegBitmapEncoder();
                                enc.Frames.Add(BitmapFrame.Create(scaledImageBitmapSource));
                                enc.Save(imageStream);
                                imageStream.Seek(0, SeekOrigin.Begin);
                                imageContent = imageStream.ToArray();
                              }
                              break;
                            case ".png":
                              using (MemoryStream imageStream = new MemoryStream())
                              {
                                PngBitmapEncoder enc = new PngBitmapEncoder();
                                enc.Frames.Add(BitmapFrame.Create(scaledImageBitmapSource));
                                enc.Save(imageStream);
                                imageStream.Seek(0, SeekOrigin.Begin);
                                imageContent = imageStream.ToArray();
                              }
                              break;
                            case ".tif":
                              using (MemoryStream imageStream = new MemoryStream())
                              {
                                TiffBitmapEncoder enc = new TiffBitmapEncoder();
                                enc.Frames.Add(BitmapFrame.Create(scaledImageBitmapSource));
                                enc.Save(imageStream);
                                imageStream.Seek(0, SeekOrigin.Begin);
                                imageContent = imageStream.ToArray();
                              }
                              break;                            
                          }
                          // The scaled bytes are kept only when they are smaller than the
                          // original, so a downscale that grows the file is dropped.
                          if (imageContent != null && imageContent.Length > 0 && imageContent.Length < embeddedImageAttachment.AttachmentContent.Length)
                          {
                            newCompressedImages[embeddedImageKey] = imageContent;
                          }                         
                        }
                      }
                    }
                  }
                }
              }
            }
            catch (Exception e)
            {
              // A failing image is logged and skipped; the other embedded images are still
              // processed.
              log.DebugFormat("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : Exception... {0}", e.ToString());
            }
          }
        }

        #region Verify current attachments size against the size limit (MFC-2623)
        ArrayList currentAttachments = new ArrayList();
        
        // The limit option is in megabytes and is read from the default options, not from the
        // per-interaction openMediaOptions. For example, 10 gives 10 * 1024 * 1024 = 10,485,760
        // bytes; a value of zero or less turns the check off.
        long attachmentMaxSizesAllowedInBytes = OpenMediaOptions.Default.EmailMaxAttachmentsSize * 1024 * 1024;
        long currentAttachmentsPlusAttachmentsToBeAttachedTotalSize = 0;
        if (attachmentMaxSizesAllowedInBytes > 0)
        {
          foreach (IAttachmentGraphic attachment in Attachments)
          {
            try
            {
              // A size that cannot be determined is logged and counted as zero.
              currentAttachmentsPlusAttachmentsToBeAttachedTotalSize += attachment.GetDocumentSizeInBytes();
            }
            catch (Exception e)
            {
              log.DebugFormat("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : Exception... {0}", e.ToString());
            }
          }

          // Embedded images count with their downscaled size when one was produced above, else
          // with their stored size.
          if ((embeddedImages != null) && (embeddedImages.Count > 0))
          {
            foreach (string embeddedImagekey in embeddedImages.Keys)
            {
              IAttachmentGraphic attachment = embeddedImages[embeddedImagekey];
              try
              {
                if (newCompressedImages.ContainsKey(embeddedImagekey))
                {
                  currentAttachmentsPlusAttachmentsToBeAttachedTotalSize += newCompressedImages[embeddedImagekey].Length;
                }
                else
                {
                  currentAttachmentsPlusAttachmentsToBeAttachedTotalSize += attachment.GetDocumentSizeInBytes();
                }
              }
              catch (Exception e)
              {
                log.DebugFormat("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : Exception... {0}", e.ToString());
              }
            }
          }

          // Returns before any upload or removal, so an oversized set leaves the server copy and
          // the recorded ids untouched.
          if (currentAttachmentsPlusAttachmentsToBeAttachedTotalSize > attachmentMaxSizesAllowedInBytes)
          {
            exceptionMsg = (string)LanguageDictionary.Current.Translate(
                          "Windows.ErrorAttachmentViewer.TotalAttachmentsSizeError", "String",
                          "Total size of attachments exceeds the granted quota. You are permitted to attach up to {0} MB to an e-mail interaction.",
                          typeof(string));
            exceptionMsg = String.Format(exceptionMsg, OpenMediaOptions.Default.EmailMaxAttachmentsSize);
            return exceptionMsg;
          }
        }
        #endregion

        log.Debug("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : ______________ Current Attachments in Attachment Viewer...");     
        foreach (IAttachmentGraphic attachment in Attachments)
        {
          // A null DocumentId marks a local file not yet on the server. It is read from
          // DirectoryFullName plus DocumentName and uploaded. Its MIME type comes from the
          // "Content Type" value under the extension's registry key, falling back to
          // "application/unknown".
          if (attachment.DocumentId == null)
          {
            try
            {
              using (FileStream fs = new FileStream(Path.Combine(attachment.DirectoryFullName, attachment.DocumentName),
                                              FileMode.Open, FileAccess.Read))
              {
                byte[] byteAttachment = new byte[fs.Length];
                fs.Read(byteAttachment, 0, Convert.ToInt32(fs.Length));
                fs.Close();

                string mimeType = "application/unknown";

                string fileExtension = Path.GetExtension(attachment.DocumentName).ToLower();
                RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(fileExtension);
                if ((regKey != null) && (regKey.GetValue("Content Type") != null))
                  mimeType = regKey.GetValue("Content Type").ToString();

                attachment.DocumentId = contactService.AddAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, attachment.DocumentName,
                                                                    byteAttachment, mimeType);
                // Once uploaded the attachment lives with this e-mail, so its source becomes
                // Original.
                attachment.DataSourceType = DataSourceType.Original; //After Adding will be in Main...
                log.Debug("[.Email.Att.]                                               no UCS-Id... ADD it - " + attachment.DocumentName + "... contactService.AddAttachment() >> " + attachment.DocumentId);
              }
            }
            catch (Exception ex)
            {
              // The id is cleared and the message returned at once, before the removal pass and
              // before lastSavedAttachmentsIds is replaced; attachments uploaded earlier in the
              // loop keep their new ids.
              log.DebugFormat("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : Exception... {0}", ex.ToString());
              attachment.DocumentId = null;
              exceptionMsg = ex.Message;
              return exceptionMsg;
            }
          }
          else
          {
            log.Debug("[.Email.Att.]                                            " + attachment.DocumentId);

            // ADD MISSING ATTACHMENT PART
            if(lastSavedAttachmentsIds != null && !lastSavedAttachmentsIds.Contains(attachment.DocumentId))
            {
              contactService.AddAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, attachment.DocumentId);
            }
          }
          // Collects every id now in the viewer; the removal pass and the next sync compare
          // against it.
          newAttachments.Add(attachment.DocumentId);
        }

        log.Debug("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : ______________ REMOVE following... ");

        // Ids saved last time that are no longer in the viewer are removed from this e-mail on the
        // server.
        foreach (string att in lastSavedAttachmentsIds)
        {
          if (!newAttachments.Contains(att))
          {
            contactService.RemoveAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, att);
            log.Debug("[.Email.Att.]                                               " + att);
          }
        }

        // The old list is emptied and the ViewData entry then points at the list just built.
        if (lastSavedAttachmentsIds != null)
          lastSavedAttachmentsIds.Clear();
        lastSavedAttachmentsIds = newAttachments;


        #region  Verify/Add Embedded Attachments...

        // Runs when both maps exist and at least one is non-empty, so removing the last embedded
        // image still deletes its server copy.
        if (EmbeddedImageAttachments != null && embeddedImages != null && 
            (EmbeddedImageAttachments.Count != 0 || embeddedImages.Count != 0))
        {
          try
          {
            Dictionary<string, string> newEmbeddedImagesAttachments = new Dictionary<string, string>();
            foreach (string embeddedImagekey in embeddedImages.Keys)
            {
              IAttachmentGraphic attachment = embeddedImages[embeddedImagekey];

              // For a downscaled image, any server copy under that content id is removed and the
              // id cleared, so the smaller bytes are uploaded just below.
              if (newCompressedImages.ContainsKey(embeddedImagekey))
              {
                if (EmbeddedImageAttachments.ContainsKey(embeddedImagekey))
                {
                  contactService.RemoveAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, EmbeddedImageAttachments[embeddedImagekey]);
                  EmbeddedImageAttachments.Remove(embeddedImagekey);
                }

                attachment.DocumentId = null;
                attachment.AttachmentContent = newCompressedImages[embeddedImagekey];
                attachment.DocumentSize = attachment.AttachmentContent.Length.ToString();
              }

              // Images without a recorded server copy are linked by id when they have one, or
              // uploaded from their bytes otherwise. The MIME type follows the extension; ".png"
              // and any unlisted extension map to "image/png".
              if (!EmbeddedImageAttachments.ContainsKey(embeddedImagekey))
              {
                if (!String.IsNullOrEmpty(attachment.DocumentId))
                {
                  contactService.AddAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, attachment.DocumentId);
                }
                else if (!String.IsNullOrEmpty(attachment.DocumentName) && attachment.AttachmentContent !=null &&  attachment.AttachmentContent.Length > 0)
                {
                  string mimeType = "image/png";
                  string fileExtension = Path.GetExtension(attachment.DocumentName);
                  if (!String.IsNullOrEmpty(fileExtension))
                  {
                    switch(fileExtension)
                    {
                      case ".bmp":
                        mimeType = "image/bmp";
                        break;
                      case ".gif":
                        mimeType = "image/gif";
                        break;
                      case ".jpg":
                        mimeType = "image/jpeg";
                        break;
                      case ".tif":
                        mimeType = "image/tiff";
                        break;
                      case ".ico":
                        mimeType = "image/vnd.microsoft.icon";
                        break;
                    }
                  }
                  attachment.DocumentId = contactService.AddAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, attachment.DocumentName, attachment.AttachmentContent, mimeType);
                }
              }
              // Only images that ended up with a server id go into the new map.
              if (!String.IsNullOrEmpty(attachment.DocumentId))
              {
                newEmbeddedImagesAttachments.Add(embeddedImagekey, attachment.DocumentId);
              }
            }

            // Any previously stored image whose id is not in the new map, such as one deleted from
            // the body, is removed from the server.
            foreach(string documentId in EmbeddedImageAttachments.Values)
            {
              if (!newEmbeddedImagesAttachments.ContainsValue(documentId))
              {
                contactService.RemoveAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, documentId);
              }
            }
            EmbeddedImageAttachments = newEmbeddedImagesAttachments;

            // Publishes the content-id to document-id map as attached data "_AttachmentsInfo";
            // each entry is a nested collection holding "documentId".
            KeyValueCollection EmbeddedImagesAttachmentsInfo = new KeyValueCollection();
            foreach (string contentId in EmbeddedImageAttachments.Keys)
            {
              string documentId = EmbeddedImageAttachments[contentId];
              KeyValueCollection attachmentInfo = new KeyValueCollection();
              attachmentInfo.Add("documentId", documentId);
              EmbeddedImagesAttachmentsInfo.Add(contentId, attachmentInfo);
            }
            Interaction.SetAttachedData("_AttachmentsInfo", EmbeddedImagesAttachmentsInfo);
          }
          catch (Exception ex)
          {
            log.DebugFormat("[.Email.Att.] UpdateEnterpriseEmailInteractionCurrentsAttachments : Exception... {0}", ex.ToString());
            // The error is reported, but the viewer attachment changes made above remain on the
            // server.
            exceptionMsg = ex.Message;
          }

        }
        #endregion
      }
      return exceptionMsg;
    }



    /// <summary>
    /// Copies the attachments taken over from a context into this e-mail on the server, right after
    /// Load lists them. Archive-sourced attachments are fetched and re-uploaded; others are linked
    /// by id, keeping the old id when the service returns none. Every entry becomes Original. If
    /// the channel is not open nothing changes and the context ids stay recorded.
    /// </summary>
    private void AddInitialAttachments(string dataSourceType)
    {
      log.Debug("[.Email.Att.] AddInitialAttachments " + Interaction + "...");

      bool attFromArchive = false;
      // Only the exact data source type "Archive" triggers fetching content; any other value or
      // null links by id.
      if (!String.IsNullOrEmpty(dataSourceType) && (dataSourceType == "Archive"))
      {
        attFromArchive = true;
      }

      IEnterpriseServiceProvider enterpriseSP = container.Resolve<IEnterpriseServiceProvider>();
      IContactService contactService = enterpriseSP.Resolve<IContactService>("contactService");

      Torravan.Desktop.Modules.Core.SDK.Contact.IContactService ics = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
      Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager channelManager = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
      IClientChannel ucs = channelManager.Register(ics.UCSApp, "IW@ContactService");
      
      if ((ucs != null) && (ucs.State == ChannelState.Opened))
      {
        log.Debug("[.Email.Att.] AddInitialAttachments : ______________ last saved Attachments... ");
        foreach (string att in lastSavedAttachmentsIds)
        {
          log.Debug("[.Email.Att.]                                               " + att);
        }
      
        ArrayList newAttachments = new ArrayList();

        log.Debug("[.Email.Att.] AddInitialAttachments : ______________ Current Attachments in Attachment Viewer...");        
        // Entries without an id are local files and are uploaded the same way as in the main sync,
        // with the MIME type from the registry.
        foreach (IAttachmentGraphic attachment in Attachments)
        {
          if (attachment.DocumentId == null)
          {
            FileStream fs = new FileStream(Path.Combine(attachment.DirectoryFullName, attachment.DocumentName),
                                            FileMode.Open, FileAccess.Read);

            byte[] byteAttachment = new byte[fs.Length];
            fs.Read(byteAttachment, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            fs.Dispose();
            fs = null;

            string mimeType = "application/unknown";

            string fileExtension = Path.GetExtension(attachment.DocumentName).ToLower();
            RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(fileExtension);
            if ((regKey != null) && (regKey.GetValue("Content Type") != null))
              mimeType = regKey.GetValue("Content Type").ToString();

            attachment.DocumentId = contactService.AddAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, attachment.DocumentName,
                                                                byteAttachment, mimeType);
            log.Debug("[.Email.Att.]                                               no UCS-Id... ADD it - " + attachment.DocumentName + "... contactService.AddAttachment() >> " + attachment.DocumentId);
          }
          else if (attFromArchive)
          {
            //The existing attachment must be copy to the same location of the current email...
            log.Debug("[.Email.Att.]                                               Attachments from Archives! Should be copyed to Main !!");
            // The archived content is downloaded with the configured timeout and added as a new
            // attachment; if the download returns null the entry keeps its archive id.
            Enterprise.Model.Contact.IAttachment attachmentItem = contactService.GetAttachment(ucs, attachment.DocumentId, DataSourceType.Archive, WindowsOptions.Default.Emailattachmentdownloadtimeout);
            if (attachmentItem != null)
            {
              attachment.DocumentId = contactService.AddAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, attachmentItem.Name, attachmentItem.Content, attachmentItem.MimeType);           
              log.Debug("[.Email.Att.]                                           (previous id from Archive)... ADD it - " + attachment.DocumentName + "... contactService.AddAttachment() >> " + attachment.DocumentId);
            }
          }
          else
          {
            log.Debug("[.Email.Att.]                                               " + attachment.DocumentId);

            // Linking may return a new id for this e-mail; null keeps the existing one.
            string newId = contactService.AddAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, attachment.DocumentId);
            attachment.DocumentId = (newId == null) ? attachment.DocumentId : newId;
          }
          attachment.DataSourceType = DataSourceType.Original; //After Adding will be in Main...
          newAttachments.Add(attachment.DocumentId);
        }

        log.Debug("[.Email.Att.] AddInitialAttachments : ______________ REMOVE following... ");

        // Load recorded the context ids. Those replaced by a new id above are not in
        // newAttachments, so they are removed from this e-mail and only the new ids stay recorded.
        foreach (string att in lastSavedAttachmentsIds)
        {
          if (!newAttachments.Contains(att))
          {
            contactService.RemoveAttachment(ucs, Interaction.EntrepriseEmailInteractionCurrent.Id, att);            
            log.Debug("[.Email.Att.]                                               " + att);
          }
        }

        if (lastSavedAttachmentsIds != null)
          lastSavedAttachmentsIds.Clear();
        lastSavedAttachmentsIds = newAttachments;
      }
    }

    #endregion


    #region #.#   Commands...

    #region #.#  Update functions...

    /// <summary>
    /// Raised before pushing fields to the interaction, with the updateAttachments flag; a false
    /// return cancels the update. It is invoked directly, so a subscriber must be attached before
    /// UpdateEnterpriseEmailInteractionCurrent is called.
    /// </summary>
    public event Func<bool, bool> UpdateFromView;

    public bool UpdateEnterpriseEmailInteractionCurrent()
    {
      return UpdateEnterpriseEmailInteractionCurrent(true);
    }

    /// <summary>
    /// Returns false without an interaction or when the view refuses. Otherwise the view first
    /// flushes its edits into these properties, and only then are sender, recipients, subject and
    /// bodies written to the interaction.
    /// </summary>
    public bool UpdateEnterpriseEmailInteractionCurrent(bool updateAttachments)
    {
      if (Interaction == null)
        return false;

      if (!UpdateFromView(updateAttachments))
        return false;

      return Interaction.UpdateEnterpriseEmailInteractionCurrent(From, To, Cc, Bcc, Subject, MessageText, StructuredText);
    }

    #endregion

    #endregion

    #region #.#   Window Properties...

    /// <summary>
    /// Localised text with an English fallback when the dictionary has no entry.
    /// </summary>
    public string TooltipHideOriginalEmail
    {
      get
      {
        return (string)LanguageDictionary.Current.Translate(
               "Windows.EmailView.HideOriginalEmail", "ToolTip",
                "Click to hide the Original E-mail", typeof(string));
      }
    }

    public string TooltipShowOriginalEmail
    {
      get
      {
        return (string)LanguageDictionary.Current.Translate(
               "Windows.EmailView.ShowOriginalEmail", "ToolTip",
                "Click to show the Original E-mail", typeof(string));
      }
    }


    #endregion

    #region #.#  INotifyPropertyChanged Members...
    
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Copies nothing; raises only when a handler is attached, with the given property name.
    /// </summary>
    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion


    #region #.#  interactionEmail_InteractionEvent() Event-Handler...

    /// <summary>
    /// Only logs the enterprise interaction's state; it changes no view model state.
    /// </summary>
    void interactionEmail_InteractionEvent(object sender, InteractionEventArgs e)
    {
      if (outboundEmail.EntrepriseInteractionCurrent != null)
        log.Debug("interactionEmail_InteractionEvent: State = " + outboundEmail.EntrepriseInteractionCurrent.State);
    }
    #endregion

    #region #.#   Copy to/CC/BCC...

    /// <summary>
    /// Typed delegates used to re-queue the recipient setters on the UI dispatcher.
    /// </summary>
    private delegate void SetToEmailAddressesDelegate(List<string> emailAddresses);

    private delegate void SetCcEmailAddressesDelegate(List<string> emailAddresses);

    private delegate void SetBccEmailAddressesDelegate(List<string> emailAddresses);

    protected static string[] StringToRecipientArray(string recipients)
    {
      char[] delimiters = new char[] { ' ', ',', ';' };
      return recipients.Split(delimiters);
    }

    private string ConvertListOfEmailAddresses(List<string> emailAddresses)
    {
      if ((emailAddresses == null) || (emailAddresses.Count == 0))
      {
        log.Debug("[.Editable.] ConvertListOfEmailAddresses... (emailAddresses == null || emailAddresses.Count == 0) return empty");
        return "";
      }

      StringBuilder strToReturn = new StringBuilder("");

      foreach (string emailAddress in emailAddresses)
      {
        string emailAddressTrimmed = emailAddress.Trim();
        if (!String.IsNullOrEmpty(emailAddressTrimmed))
        {
          // The separator is chosen by whether anything was appended yet, so a leading blank entry
          // does not produce a leading "; ".
          if (String.IsNullOrEmpty(strToReturn.ToString()))
          {
            strToReturn.Append(emailAddressTrimmed);
          }
          else
          {
            strToReturn.Append("; ");
            strToReturn.Append(emailAddressTrimmed);
          }
        }
      }

      log.Debug("[.Editable.] ConvertListOfEmailAddresses... return NOT empty : " + strToReturn.ToString());
      return strToReturn.ToString();
    }

    public void SetToEmailAddresses(List<string> emailAddresses)
    {
      if (Application.Current == null)
        return;

      if (IsToEditable == false)
        return;

      if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new SetToEmailAddressesDelegate(SetToEmailAddresses), emailAddresses);
      }
      else
      {
        string newTo = ConvertListOfEmailAddresses(emailAddresses);
        if (String.IsNullOrEmpty(newTo))
        {
          To = "";
        }
        else
        {
          To = newTo + "; ";
        }
      }
    }

    /// <summary>
    /// Same rules as SetToEmailAddresses. A non-empty list also shows the Cc row and recomputes the
    /// add buttons; an empty list clears Cc but leaves the row as it is.
    /// </summary>
    public void SetCcEmailAddresses(List<string> emailAddresses)
    {
      if (Application.Current == null)
        return;

      if (IsCcEditable == false)
        return;

      if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new SetCcEmailAddressesDelegate(SetCcEmailAddresses), emailAddresses);
      }
      else
      {
        string newCc = ConvertListOfEmailAddresses(emailAddresses);
        if (String.IsNullOrEmpty(newCc))
        {
          Cc = "";
        }
        else
        {
          Cc = newCc + "; ";
          CcShown = true;
          UpdateAddCcBccButtonShown();
        }
      }
    }

    /// <summary>
    /// Re-queues itself on the UI dispatcher like the To and Cc setters, but checks Bcc editability
    /// only once on the UI thread. A non-empty list shows the Bcc row and recomputes the add
    /// buttons.
    /// </summary>
    public void SetBccEmailAddresses(List<string> emailAddresses)
    {
      if (Application.Current == null)
        return;

      if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new SetBccEmailAddressesDelegate(SetBccEmailAddresses), emailAddresses);
      }
      else
      {
        if (IsBccEditable == false)
          return;

        string newBcc = ConvertListOfEmailAddresses(emailAddresses);
        if (String.IsNullOrEmpty(newBcc))
        {
          Bcc = "";
        }
        else
        {
          Bcc = newBcc + "; ";
          BccShown = true;
          UpdateAddCcBccButtonShown();
        }
      }
    }
    #endregion

    #region #.#  ...

    /// <summary>
    /// Writes one ViewData entry, adding or replacing it; without an interaction or ViewData the
    /// value is dropped silently.
    /// </summary>
    public void updateInteractionViewDataDictionary(String key, Object value)
    {
      if ((Interaction != null) && (Interaction.ViewData != null))
      {       
        Interaction.ViewData[key] = value;
      }
    }
    #endregion

  }
  #endregion
}
