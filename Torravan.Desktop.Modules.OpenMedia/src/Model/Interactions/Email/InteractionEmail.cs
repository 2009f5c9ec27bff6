/*
 * Wraps an enterprise email interaction for the desktop and keeps its state, idle flag and action
 * flags (print, release, move to workbin, consult) in step with server updates and the UCS
 * connection, raising property-change notifications as they change. Update applies each envelope,
 * derives IsIdle from the state, recomputes the flags, can auto-accept a ringing email through a
 * named command chain, and builds the customer party the first time one is needed.
 * LoadEmailContent starts the "InteractionEmailLoad" chain, and every UCS connection event calls
 * it again along with UpdatePossible. The From-address helpers load the system From addresses
 * lazily and pick a default by matching the parent inbound mailbox, then To, then Cc. Release
 * unhooks the UCS handler that the constructor subscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress;
using System.Net.Mail;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using System.ComponentModel;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    internal class InteractionEmail : InteractionOpenMedia, IInteractionEmail
    {
        /// <summary>
        /// Formatted party shown as the main party of the formatted email from construction until
        /// Update creates a real customer party. It is then released and set to null, so the
        /// release happens only once.
        /// </summary>
        private IFormattedParty fakeFormattedParty = null;
        private IUcsConnectionState ucsConnectionState;
        private bool isItPossibleToPrintEmail;
        private bool isItPossibleToReleaseEmail;
        private bool isItPossibleToMoveEmailToWorkbin;
        /// <summary>
        /// Starts at Nothing. LoadEmailContent only begins loading while it is still Nothing.
        /// </summary>
        private StateContentLoading isFullContentLoaded;
        /// <summary>
        /// Set only when the From-address request succeeds, so it stays null after a failed load.
        /// </summary>
        private string defaultSystemFromAdress;
        /// <summary>
        /// Null means the system From addresses have not been loaded yet. Both lazy getters test
        /// this field, not the property.
        /// </summary>
        private Dictionary<string, string> fromAddresses;
        /// <summary>
        /// Cached copy of the UCS connection state. The handler below refreshes it, and
        /// UpdatePossible requires it for release and move to workbin.
        /// </summary>
        private bool ucsConnectionOpened;
        private ICollection<IAttachment> entrepriseEmailAttachments;

        /// <summary>
        /// Records the new connection state first, because UpdatePossible reads the field.
        /// LoadEmailContent does nothing unless the interaction is Accepted or Held and nothing is
        /// loaded yet.
        /// </summary>
        private void ucsConnectionState_UcsConnectionEvent(object sender, UcsConnectionEventArgs e)
        {
            ucsConnectionOpened = e.IsUcsConnectionOpened;
            log.Debug("[.Email.UcsCnx.] Email::UcsConnectionEvent... ucsConnectionOpened = " + ucsConnectionOpened + "... UpdatePossible");
            LoadEmailContent();
            UpdatePossible();
        }
        #region Constructor/Destructor/Release
       
        /// <summary>
        /// The formatted email gets the contextual config manager before it is stored as
        /// FormattedObject and given the interaction id. The connection state is read before
        /// subscribing, and later events overwrite it.
        /// </summary>
        public InteractionEmail(IUnityContainer container,
                                ILogger log,
                                IInteractionManager interactionManager,
                                IEnterpriseServiceProvider entrepriseService,
                                IAgent agent,
                                IConfigManager configManager,
                                IConfigAttachedDataManager configAttachedDataManager)
            : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            this.log = log.CreateChildLogger("InteractionEmail");
            this.log.Debug("InteractionEmail()");

            IFormattedInteractionEmail formattedInteractionEmail = container.Resolve<IFormattedInteractionEmail>();
            formattedInteractionEmail.ConfigManager = ContextualConfigManager;
            FormattedObject = formattedInteractionEmail;
            FormattedObject.Id = InteractionId;

            fakeFormattedParty = container.Resolve<IFormattedParty>();
            fakeFormattedParty.RelatedInteraction = this;

            // Until Update finds a customer name, the formatted email shows this party as its main
            // party.
            formattedInteractionEmail.MainPartyFormattedObject = fakeFormattedParty;

            IsFullContentLoaded = StateContentLoading.Nothing;

            ucsConnectionState = container.Resolve<IUcsConnectionState>();
            ucsConnectionOpened = ucsConnectionState.IsUcsConnectionOpened;
            // This subscription keeps the handler, and so this interaction, reachable from the
            // connection-state object until Release unsubscribes it.
            ucsConnectionState.UcsConnectionEvent += ucsConnectionState_UcsConnectionEvent;
        }

        /// <summary>
        /// Base release runs first. After that, no further UCS events reach LoadEmailContent or
        /// UpdatePossible on this instance.
        /// </summary>
        public override void Release()
        {
            base.Release();

            ucsConnectionState.UcsConnectionEvent -= ucsConnectionState_UcsConnectionEvent;
        }
        
        #endregion

        #region InteractionData properties
        /// <summary>
        /// Gets or sets a value indicating whether printing the email is possible.
        /// </summary>
        public virtual bool IsItPossibleToPrintEmail
        {
            get
            {
                return isItPossibleToPrintEmail;
            }

            set
            {
                // The equality check matters because UpdatePossible reassigns all flags on every
                // call. Without it, listeners would be notified even when nothing changed.
                if (isItPossibleToPrintEmail != value)
                {
                    isItPossibleToPrintEmail = value;
                    OnPropertyChanged("IsItPossibleToPrintEmail");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether releasing the email is possible.
        /// </summary>
        public virtual bool IsItPossibleToReleaseEmail
        {
            get
            {
                return isItPossibleToReleaseEmail;
            }

            set
            {
                if (isItPossibleToReleaseEmail != value)
                {
                    isItPossibleToReleaseEmail = value;
                    OnPropertyChanged("IsItPossibleToReleaseEmail");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether moving the email to a workbin is possible.
        /// </summary>
        public virtual bool IsItPossibleToMoveEmailToWorkbin
        {
            get
            {
                return isItPossibleToMoveEmailToWorkbin;
            }

            set
            {
                if (isItPossibleToMoveEmailToWorkbin != value)
                {
                    isItPossibleToMoveEmailToWorkbin = value;
                    OnPropertyChanged("IsItPossibleToMoveEmailToWorkbin");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Interaction is being restored.
        /// </summary>
        public override bool IsRestoring
        {
            get
            {
                return isRestoring;
            }

            // UpdatePossible runs before the IsRestoring notification, so listeners already see
            // availability flags that reflect the new value.
            set
            {
                if (isRestoring != value)
                {
                    isRestoring = value;
                    UpdatePossible();
                    OnPropertyChanged("IsRestoring");
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns false in this class. Being virtual, it lets a derived interaction report that it
        /// came from a resend.
        /// </summary>
        public virtual bool IsCreatedFromResendAction()
        {
            return false;
        }

        /// <summary>
        /// Returns false here, like IsCreatedFromResendAction, unless a derived class overrides it.
        /// </summary>
        public virtual bool IsCreatedFromInLineForwardAction()
        {
            return false;
        }

        public virtual StateContentLoading IsFullContentLoaded
        {
            get
            {
                return isFullContentLoaded;
            }

            // FullContentLoadedUpdate runs only on a transition into FullContentLoaded, and it
            // runs before the property notification is raised.
            set
            {
                if (isFullContentLoaded != value)
                {
                    isFullContentLoaded = value;
                    if (isFullContentLoaded == StateContentLoading.FullContentLoaded)
                    {
                        FullContentLoadedUpdate();
                    }
                    OnPropertyChanged("IsFullContentLoaded");
                }
            }
        }

        /// <summary>
        /// Called when IsFullContentLoaded becomes FullContentLoaded.
        /// </summary>
        public virtual void FullContentLoadedUpdate()
        {

        }

        /// <summary>
        /// Returns the default system From address, loading the system From addresses if needed.
        /// </summary>
        public string GetDefaultSystemFromAddress()
        {
            // If the load fails, the dictionary becomes empty but not null and the default stays
            // null. Later calls therefore return null without asking the server again.
            if (fromAddresses == null)
            {
                GetSystemFromAdresses();
            }
            return defaultSystemFromAdress;
        }

        public Dictionary<string, string> FromAddresses
        {
            get
            {
                // Loaded on first read. Assigning null through the setter makes the next read load
                // the addresses again.
                if (fromAddresses == null)
                {
                    GetSystemFromAdresses();
                }
                return fromAddresses;
            }

            set
            {
                if (!object.ReferenceEquals(fromAddresses, value))
                {
                    fromAddresses = value;
                    OnPropertyChanged("FromAddresses");
                }
            }
        }

        /// <summary>
        /// Set-only override: the getter is inherited. The value goes to the base first and is then
        /// copied onto the current enterprise open media interaction.
        /// </summary>
        public override string CategoryId
        {
            set
            {
                base.CategoryId = value;
                EntrepriseOpenMediaInteractionCurrent.CategoryIdUCS = value;
            }
        }

        /// <summary>
        /// Like CategoryId, the flag is stored in the base and then copied onto the current
        /// enterprise open media interaction.
        /// </summary>
        public override bool IsCategoryApproved
        {
            set
            {
                base.IsCategoryApproved = value;
                EntrepriseOpenMediaInteractionCurrent.IsCategoryApproved = value;
            }
        }
        
        public bool IsUcsConnectionOpened()
        {
            return ucsConnectionOpened;
        }

        /// <summary>
        /// Resolves the address manager on each call and asks it for addresses using the open media
        /// options. On success it rebuilds the map from address to display name, and a repeated
        /// address keeps its last display name. Example: entries A and B with DefaultIndex 1 give
        /// the map {A, B} and default B. On any error code it keeps an existing map or installs an
        /// empty one, so the lazy getters stop retrying.
        /// </summary>
        private void GetSystemFromAdresses()
        {
            IEmailFromAddressManager emailFromAddressManager = container.Resolve<IEmailFromAddressManager>();
            IEmailFromAddressResponse response = emailFromAddressManager.GetEmailAddresses(openMediaOptions);
            switch (response.ErrorCode)
            {
                case EmailFromAddressResponseError.No :
                    // The property setter raises FromAddresses before the loop fills it, so at
                    // notification time listeners see an empty dictionary.
                    FromAddresses = new Dictionary<string, string>();
                    foreach (IEmailFromAddress fromAddress in response.EmailAddresses)
                    {
                        log.Debug("GetSystemFromAdresses... FromAddresses[" + fromAddress.EmailAddress + "] = " + fromAddress.DisplayName);
                        FromAddresses[fromAddress.EmailAddress] = fromAddress.DisplayName;
                    }
                    // Relies on DefaultIndex being a valid index into EmailAddresses.
                    defaultSystemFromAdress = response.EmailAddresses[response.DefaultIndex].EmailAddress;
                    log.Debug("GetSystemFromAdresses... defaultSystemFromAdress = " + defaultSystemFromAdress + "] cf response.DefaultIndex : " + response.DefaultIndex);
                    break;
                default :
                    if (fromAddresses == null)
                    {
                        FromAddresses = new Dictionary<string, string>();
                    }                   
                    break;
            }
            // The response string is built only when debug logging is enabled.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("GetSystemFromAdresses , response:{0}", response.ToString());
            }
        }
        
        /// <summary>
        /// Gets the Enterprise Email interaction
        /// </summary>
        public IEmailInteraction EntrepriseEmailInteractionCurrent
        {
            // Null when the current interaction is not an IEmailInteraction, because of the "as"
            // cast.
            get { return EntrepriseInteractionCurrent as IEmailInteraction; }
        }

        /// <summary>
        /// Gets or sets the EntrepriseEmailAttachments
        /// </summary>
        public ICollection<IAttachment> EntrepriseEmailAttachments
        {
            get
            {
                return this.entrepriseEmailAttachments;
            }

            set
            {
                if (!object.ReferenceEquals(this.entrepriseEmailAttachments, value))
                {
                    this.entrepriseEmailAttachments = value;
                    this.OnPropertyChanged("EntrepriseEmailAttachments");
                }
            }
        }

        /// <summary>
        /// Requires both the email disposition task and a successful base call. The &amp;&amp;
        /// stops the base call when the task is not granted. Both mandatory flags are reset, then
        /// set from the configured actions, compared case-insensitively, and any other action name
        /// is ignored. Example: ["Transfer", "close"] gives transfer true and forward false. It
        /// returns true even when DispositionCode is null.
        /// </summary>
        public override bool CreateDispositionCode()
        {
            if (coreOptions.Task["InteractionWorkspace.Email.canSetInteractionDisposition"] && base.CreateDispositionCode())
            {
                if (DispositionCode != null)
                {
                    DispositionCode.IsMandatoryOnTransferEmailAction = false;
                    DispositionCode.IsMandatoryOnForwardEmailAction = false;
                    string[] actions = coreOptions.InteractionDispositionEmailMandatoryActions;
                    foreach (string action in actions)
                    {
                        if (action.ToLowerInvariant() == "transfer")
                        {
                            DispositionCode.IsMandatoryOnTransferEmailAction = true;
                        }
                        else if (action.ToLowerInvariant() == "forward")
                        {
                            DispositionCode.IsMandatoryOnForwardEmailAction = true;
                        }
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts the named chain asynchronously with this interaction as CommandParameter. The
        /// callback only ends the execution and discards its result. Nothing happens if no chain is
        /// registered under that name, and nothing here changes IsFullContentLoaded.
        /// </summary>
        public virtual void LoadEmailContent()
        {
            if (EntrepriseInteractionCurrent == null)
            {
                return;
            }

            // Loads only once per accepted (or held: a draft pulled from a workbin) interaction: the state must be Accepted
            // or Held and nothing loaded yet. A UCS reconnect calls this again but does not reload once loading has
            // begun.
            if ((EntrepriseInteractionCurrent.State == InteractionStateType.Accepted || EntrepriseInteractionCurrent.State == InteractionStateType.Held) &&
                IsFullContentLoaded == StateContentLoading.Nothing)
            {
                IChainOfCommand loadEmailCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionEmailLoad");
                if (loadEmailCommand != null)
                {
                    loadEmailCommand.BeginExecute(
                        new Dictionary<string, object> 
                        { 
                            { "CommandParameter", this } 
                        }, 
                        (iar) => 
                        { 
                            loadEmailCommand.EndExecute(iar); 
                        }, 
                        null);
                }
            }
        }

        /// <summary>
        /// Example: State Held, not restoring and UCS closed gives release false and move false.
        /// Print follows only its task option. Consult depends only on IsIdle and IsRestoring, not
        /// on the UCS connection.
        /// </summary>
        public virtual void UpdatePossible()
        {
            bool statePOssible = (State == InteractionStateType.Ringing ||
                                State == InteractionStateType.Answered ||
                                State == InteractionStateType.Accepted ||
                                State == InteractionStateType.Held ||
                                State == InteractionStateType.Paused);
            statePOssible = statePOssible && !IsRestoring;

            IsItPossibleToPrintEmail = openMediaOptions.Task["InteractionWorkspace.Email.canPrint"];
            IsItPossibleToReleaseEmail = statePOssible && ucsConnectionOpened && openMediaOptions.Task["InteractionWorkspace.Email.canRelease"];
            IsItPossibleToMoveEmailToWorkbin = statePOssible && ucsConnectionOpened && openMediaOptions.Task["InteractionWorkspace.Email.canMoveToWorkbin"];
            IsItPossibleToConsult = !IsIdle && !IsRestoring;
        }

        /// <summary>
        /// base.Update runs first. Everything after it reads EntrepriseInteractionCurrent, and when
        /// that is null only the CaseId copy at the end runs.
        /// </summary>
        public override void Update(IEnvelope<IInteraction> tsp)
        {
            base.Update(tsp);
            
            log.Debug("[.Email.] Update()... " + this);
            
            if (EntrepriseInteractionCurrent != null)
            {
                // The switch below works on this copied State, and UpdatePossible reads it too.
                State = EntrepriseInteractionCurrent.State;

                log.Debug("[.Email.] Update()... " + InteractionId + " State = " + State);

                if (EntrepriseInteractionCurrent.State == InteractionStateType.Accepted || EntrepriseInteractionCurrent.State == InteractionStateType.Held)
                {
                    // Any Accepted update clears the pending flag, and so does a Held one: the agent's own draft (submitted, or pulled from a workbin) is held to be written.
                    IsPending = false; // for Accepted interaction To fix ER#417922927
                }

                switch (State)
                {
                    case InteractionStateType.Ringing :
                        // Auto-accept needs three things: the email auto-answer option, a media
                        // timer of zero or less, and either the low bit of the context reason or a
                        // Complete context. Example: reason 3 passes, since 3 & 1 is 1. Reason 2
                        // passes only when the context is Complete.
                        if (openMediaOptions.EmailAutoAnswer &&
                            coreOptions.MediaTypeAutoAnswerTimer("email") <= 0 &&
                            (((int)tsp.Header.CurrentContext.Reason & 1) == 1 || tsp.Header.CurrentContext.ContextState == ContextStateType.Complete))
                        {
                            IChainOfCommand acceptEmailCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ToasterInteractionEmailAccept");
                            if (acceptEmailCommand != null)
                            {
                                acceptEmailCommand.BeginExecute(
                                    new Dictionary<string, object> 
                                                                { 
                                                                    { "CommandParameter", this } 
                                                                }, 
                                (iar) => { acceptEmailCommand.EndExecute(iar); }, 
                                null);
                            }
                        }
                        // A ringing email is not idle, whether or not it was auto-accepted.
                        IsIdle = false;
                        break;
                    // These four states mark the interaction idle, and every other state clears
                    // IsIdle.
                    case InteractionStateType.Completed :
                    case InteractionStateType.Canceled :
                    case InteractionStateType.Failure :
                    case InteractionStateType.Queued :
                        IsIdle = true;
                        break;
                    default :
                        IsIdle = false;
                        break;
                }

                // Called after IsIdle is set, so the consult flag uses the fresh value.
                UpdatePossible();

                // The customer party is built only once: when the interaction is not idle and has
                // no parties. If no display name is found, nothing is added and the next update
                // tries again.
                if (!IsIdle && InteractionParties.Count == 0)
                {
                    // ContactId from the attached data, if it is a string, is passed to
                    // GetPartyDisplayName.
                    string contactId = this.GetAttachedData("ContactId") as string;
                    string firstName = EmailUtils.GetPartyDisplayName(EntrepriseEmailInteractionCurrent, null, contactId, log);

                    if (firstName != null)
                    {
                        EmailParty party = new EmailParty();

                        IFormattedParty formattedParty = container.Resolve<IFormattedParty>();
                        formattedParty.RelatedInteraction = this;
                        party.FormattedObject = formattedParty;
                        
                        formattedParty.DisplayName = firstName;
                        party.Name = firstName;
                        party.RelatedInteraction = this;

                        party.InteractionPartyType = InteractionPartyType.Customer;
                        SetCustomerInformation(party);
                        party.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
                        party.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;

                        // The contact id is read from the attached data again and stored on the
                        // party.
                        party.UserData["ContactId"] = this.GetAttachedData("ContactId") as string; // ContactId is set in the UserData

                        InteractionParties.Add(party);

                        // Replaces the placeholder main party, which is released just below.
                        FormattedInteractionEmail.MainPartyFormattedObject = party.FormattedObject;

                        if (fakeFormattedParty != null)
                        {
                            fakeFormattedParty.Release();
                            fakeFormattedParty = null;
                        }

                    }
                }
            }
            // Runs on every update, even when EntrepriseInteractionCurrent is null.
            FormattedInteractionEmail.CaseId = CaseId;
        }

        /// <summary>
        /// Evaluates the party.
        /// </summary>
        /// <param name="party">The party.</param>
        public override IFormattedObject EvaluateParty(IParty party)
        {
            // Always returns null here. The customer party's formatted object is created in Update
            // instead.
            return null;
        }

        public override string Type
        {
            get
            {
                return "InteractionEmail";
            }
        }

        #region Private methods
        /// <summary>
        /// Null if FormattedObject is not an IFormattedInteractionEmail. The constructor assigns
        /// one that is.
        /// </summary>
        private IFormattedInteractionEmail FormattedInteractionEmail
        {
            get { return FormattedObject as IFormattedInteractionEmail; }
        }
        #endregion

        /// <summary>
        /// Tries each source in turn and stops at the first non-empty one: the first party's
        /// formatted string, the customer display name, FromPersonal, then the supplied default.
        /// Example: no parties, no customer, empty FromPersonal and a default "Customer" gives
        /// "Customer". If every source is empty, it returns "" and not null.
        /// </summary>
        public string GetQuoteHeaderContactReplaceValue(string defaultContactDisplayName)
        {
            string contactStr = "";
            log.Debug("[.Email.] GetQuoteHeaderContactReplaceValue... InteractionParties.Count = " + this.InteractionParties.Count.ToString());
            if (this.InteractionParties.Count > 0)
            {
                // The loop casts the first party to EmailParty and stops after it, so only the
                // first party counts.
                foreach (EmailParty p in this.InteractionParties)
                {
                    contactStr = p.FormattedObject.FormattedString;
                    log.Debug("[.Email.] GetQuoteHeaderContactReplaceValue... contactStr = party.FormattedObject.FormattedString = " + contactStr);
                    break;
                }
            }

            // A null display name is skipped, but an empty one is taken and still leaves
            // contactStr empty, so the next source is tried.
            if (string.IsNullOrEmpty(contactStr) && EntrepriseEmailInteractionCurrent.Customer != null && EntrepriseEmailInteractionCurrent.Customer.DisplayName != null)
            {
                contactStr = EntrepriseEmailInteractionCurrent.Customer.DisplayName;
                log.Debug("[.Email.] GetQuoteHeaderContactReplaceValue... contactStr = EntrepriseEmailInteractionCurrent.Customer.DisplayName = " + contactStr);
            }

            if (string.IsNullOrEmpty(contactStr) && !string.IsNullOrEmpty(EntrepriseEmailInteractionCurrent.FromPersonal))
            {
                contactStr = EntrepriseEmailInteractionCurrent.FromPersonal;
                log.Debug("[.Email.] GetQuoteHeaderContactReplaceValue... contactStr = EntrepriseEmailInteractionCurrent.FromPersonal = " + contactStr);
            }

            if (string.IsNullOrEmpty(contactStr) && !string.IsNullOrEmpty(defaultContactDisplayName)) // DefaultContactLabel : Dear {contact}
            {
                contactStr = defaultContactDisplayName;
                log.Debug("[.Email.] GetQuoteHeaderContactReplaceValue... contactStr = defaultContactDisplayName = " + contactStr);
            }

            if (string.IsNullOrEmpty(contactStr))
            {
                log.Debug("[.Email.] GetQuoteHeaderContactReplaceValue... contactStr = NULL !! ");
            }

            return contactStr;
        }

        /// <summary>
        /// The result is always one of the map's display-name values, or null. A key match returns
        /// that key's value. A value match returns the input, which equals a value. Example: map
        /// {K: V}; input K gives V, and input V gives V. Mailbox matches are tried before To, and
        /// To before Cc.
        /// </summary>
        public string GetDefaultFromAddress(string parentInboundMailBoxValue, string[] parentInboundTo, string[] parentInboundCc)
        {
            string str = null;

            log.Debug("[.Email.] GetDefaultFromAddress... parentInboundMailBoxValue = " + parentInboundMailBoxValue);
            log.Debug("[.Email.] GetDefaultFromAddress...           parentInboundTo = " + EmailUtils.RecipientArrayToString(parentInboundTo));
            log.Debug("[.Email.] GetDefaultFromAddress...           parentInboundCc = " + EmailUtils.RecipientArrayToString(parentInboundCc));

            if (!string.IsNullOrEmpty(parentInboundMailBoxValue))
            {
                if (FromAddresses.ContainsKey(parentInboundMailBoxValue))
                {
                    str = FromAddresses[parentInboundMailBoxValue];
                    log.Debug("[.Email.] GetDefaultFromAddress... parentInboundMailBoxValue found in FromAddresses Keys ");
                }

                if (str == null && FromAddresses.ContainsValue(parentInboundMailBoxValue))
                {
                    str = parentInboundMailBoxValue;
                    log.Debug("[.Email.] GetDefaultFromAddress... parentInboundMailBoxValue found in FromAddresses Values ");
                }

                // Parses the input and each non-empty key as mail addresses and compares only
                // their bare address parts, so a key written differently but with the same address
                // matches. A parse exception is logged and ends this step, leaving str null so To
                // and Cc are still tried.
                if (str == null)
                {
                    try
                    {
                        MailAddress fromParentInboundMailBoxValue = new MailAddress(parentInboundMailBoxValue);
                        if (fromParentInboundMailBoxValue != null && !string.IsNullOrEmpty(fromParentInboundMailBoxValue.Address))
                        {
                            foreach (string s in FromAddresses.Keys)
                            {
                                if (!string.IsNullOrEmpty(s))
                                {
                                    MailAddress address = new MailAddress(s);
                                    if (address != null && fromParentInboundMailBoxValue.Address == address.Address)
                                    {
                                        str = FromAddresses[s];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception while looking for FromAddresses in GetDefaultFromAddress.", ex);
                    }
                }
            }

            // parentInboundMailBoxValue is not in list
            // try with To then with Cc

            if (str == null && parentInboundTo != null && parentInboundTo.Length > 0)
            {
                foreach (string s in parentInboundTo)
                {
                    if (FromAddresses.ContainsKey(s))
                    {
                        str = FromAddresses[s];
                        log.Debug("[.Email.] GetDefaultFromAddress... one of the parentInboundTo found in FromAddresses Keys ");
                        break;
                    }

                    if (FromAddresses.ContainsValue(s))
                    {
                        str = s;
                        log.Debug("[.Email.] GetDefaultFromAddress... one of the parentInboundTo found in FromAddresses Values ");
                        break;
                    }
                }
            }

            // Cc is consulted only when neither the mailbox nor any To entry matched.
            if (str == null && parentInboundCc != null && parentInboundCc.Length > 0)
            {
                foreach (string s in parentInboundCc)
                {
                    if (FromAddresses.ContainsKey(s))
                    {
                        str = FromAddresses[s];
                        log.Debug("[.Email.] GetDefaultFromAddress... one of the parentInboundCc found in FromAddresses Keys ");
                        break;
                    }

                    if (FromAddresses.ContainsValue(s))
                    {
                        str = s;
                        log.Debug("[.Email.] GetDefaultFromAddress... one of the parentInboundCc found in FromAddresses Values ");
                        break;
                    }
                }
            }

            log.Debug("[.Email.] GetDefaultFromAddress... returns : " + str);
            return str;
        }

        /// <summary>
        /// These three read recipient arrays from the current enterprise email, so the current
        /// interaction must be an email.
        /// </summary>
        public string ToToString()
        {
            return EmailUtils.RecipientArrayToString(EntrepriseEmailInteractionCurrent.To);
        }

        public string CcToString()
        {
            return EmailUtils.RecipientArrayToString(EntrepriseEmailInteractionCurrent.Cc);
        }

        public string BccToString()
        {
            return EmailUtils.RecipientArrayToString(EntrepriseEmailInteractionCurrent.Bcc);
        }

        /// <summary>
        /// Returns null both for empty input and for an invalid address, so the return value cannot
        /// tell the two apart.
        /// </summary>
        protected string[] StringToRecipientArray(string recipients, string fieldName)
        {
            if (string.IsNullOrEmpty(recipients))
            {
                return null;
            }

            // Only the whole string is trimmed, not each entry. Example: "p ; q" splits into "p "
            // and " q", and those spaces reach the validator.
            string[] adr = recipients.Trim().Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            
            foreach (string s in adr)
            {
                // The first invalid entry publishes a warning alert for this case, naming the
                // entry and the field, and aborts with null. Later entries are not checked.
                if (!MediaInfo.IsStringValidEmailAddress(s))
                {
                    log.DebugFormat("StringToRecipientArray : wrong formatted address '{0}' in {1}", s, fieldName);
                    IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                    eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(CaseId)
                    {
                        Id = "Warning.EmailActionAborted.WrongEmailAddressFormat",
                        Target = "Text",
                        Parameters = new object[] { s, fieldName }
                    });
                    return null;
                }
            }
            return adr;
        }      
    }
}
