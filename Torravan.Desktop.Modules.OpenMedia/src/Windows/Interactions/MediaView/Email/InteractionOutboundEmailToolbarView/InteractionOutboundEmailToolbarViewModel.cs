/*
 * Backs the toolbar of an outbound email interaction: it resolves the toolbar's chain-of-command
 * objects by name at construction and exposes localized button labels, tooltips and a QA review
 * disposition menu for binding. Assigning Interaction drives the state: it raises change
 * notifications, rebuilds the save-in-workbin label from the interaction's source or default
 * storage workbin, and refills the disposition menu from the interaction's dictionary. The tooltip
 * and name properties hold no state; each read rebuilds its text from a translation and the
 * configured keyboard shortcut, so the label setters re-raise the dependent property names. Unload
 * releases the menu entries and detaches the interaction; QAReviewDispositionMenuDescription
 * entries are ordered by DisplayName.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Collections;
using System;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using System.Windows.Input;
using Torravan.Desktop.Modules.OpenMedia;
using Torravan.Desktop.Modules.OpenMedia.Model;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using System.Collections.Generic;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailToolbarView
{
    /// <summary>
    /// Implements IButtonStyle through the ButtonStyle property and INotifyPropertyChanged through
    /// OnPropertyChanged, which every notifying setter funnels through.
    /// </summary>
    internal class InteractionOutboundEmailToolbarViewModel : IInteractionOutboundEmailToolbarViewModel, IButtonStyle, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ICommandManager commandManager;
        private readonly IInteractionManager interactionManager;
        private readonly ILogger log;
        /// <summary>
        /// Translated once, when the instance is built, so a later culture change reaches this
        /// label only if the PutBackInQueueLabel setter is used.
        /// </summary>
        private string putBackInQueueLabel = LanguageDictionary.Current.Translate<string>("Windows.ToolbarEmailView.PutBackInQueue", "Text");

        public InteractionOutboundEmailToolbarViewModel(IUnityContainer container, ICommandManager commandManager, IInteractionManager interactionManager, ILogger log)
        {
            this.container = container;
            this.commandManager = commandManager;
            this.interactionManager = interactionManager;
            // The stored logger is a child named after this class, so later messages from this
            // instance can be told apart from the parent logger's.
            this.log = log.CreateChildLogger("InteractionOutboundEmailToolbarViewModel");
            log.Debug("InteractionOutboundEmailToolbarViewModel()");
            
            // Each command is looked up once by its registered chain name; the setters are
            // private, so the same chain objects are bound for the whole life of the view model.
            SendCommand = commandManager.GetChainOfCommandByName("InteractionEmailSend");
            InterimSendCommand = commandManager.GetChainOfCommandByName("InteractionEmailSendInterimReply");
            SaveCommand = commandManager.GetChainOfCommandByName("InteractionEmailSave");
            DeleteCommand = commandManager.GetChainOfCommandByName("InteractionEmailDelete");
            CloseCommand = commandManager.GetChainOfCommandByName("InteractionEmailClose");
            MoveToDraftWorkbinCommand = commandManager.GetChainOfCommandByName("InteractionEmailMoveToWorkbin");
			PrintCommand = commandManager.GetChainOfCommandByName("InteractionEmailPrint");
            PutBackCommand = commandManager.GetChainOfCommandByName("InteractionEmailPutBack");
        }

        #region implements INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes the given name to every
        /// subscriber.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private IInteractionOutboundEmail outboundEmail;
        public IInteractionOutboundEmail Interaction
        {
            get
            {
                return outboundEmail;
            }
            set
            {
                // Interfaces cannot overload operators, so this is a reference comparison:
                // assigning the same instance again neither notifies nor rebuilds the label and
                // menu.
                if (outboundEmail != value)
                {
                    outboundEmail = value;

                    OnPropertyChanged("Interaction");

                    // A null value, as set by Unload, only raises Interaction; the workbin label
                    // and disposition menu keep their last content.
                    if (outboundEmail != null)
                    {
                        // The send and delete texts have a separate in-line forward variant, so
                        // their names are re-raised for such interactions to make bindings read
                        // the new wording.
                        if (Interaction.IsCreatedFromInLineForwardAction())
                        {
                            OnPropertyChanged("ToolTipInteractionEmailSend");
                            OnPropertyChanged("PropertiesNameInteractionEmailSend");
                            OnPropertyChanged("ToolTipButtonDelete");
                            OnPropertyChanged("PropertiesNameButtonDelete");
                        }

                        // Both calls read Interaction, which is non-null here;
                        // InitQAReviewDispositonMenuList dereferences it without a check.
                        InitSaveInWorkbinLabel();
                        InitQAReviewDispositonMenuList();
                    }
                }
            }
        }

        /// <summary>
        /// Created on first use by InitQAReviewDispositonMenuList and then reused, cleared and
        /// refilled for later interactions, so bound views keep the same observable instance; the
        /// setter raises no notification.
        /// </summary>
        private SortableObservableCollection<QAReviewDispositionMenuDescription> qAReviewDispositionMenuList;
        public virtual SortableObservableCollection<QAReviewDispositionMenuDescription> QAReviewDispositionMenuList
        {
            get
            {
                return qAReviewDispositionMenuList;
            }
            set
            {
                qAReviewDispositionMenuList = value;
            }
        }

        /// <summary>
        /// Workbin id that the current SaveInWorkbinLabel was built for; InitSaveInWorkbinLabel
        /// compares against it to skip a rebuild, and it is reset to null when the workbin cannot
        /// be resolved.
        /// </summary>
        private string workbinIdLabel;

        private string saveInWorkbinLabel;
        public string SaveInWorkbinLabel
        {
            get
            {
                return saveInWorkbinLabel;
            }
            set
            {
                // The save-in-workbin tooltip and name embed this label, so their names are raised
                // with it whenever the text changes.
                if (saveInWorkbinLabel != value)
                {
                    saveInWorkbinLabel = value;
                    OnPropertyChanged("SaveInWorkbinLabel");

                    OnPropertyChanged("ToolTipInteractionEmailSaveInWorkbin");
                    OnPropertyChanged("PropertiesNameInteractionEmailSaveInWorkbin");
                }
            }
        }

        public string PutBackInQueueLabel
        {
            get
            {
                return putBackInQueueLabel;
            }
            set
            {
                // Like SaveInWorkbinLabel, a change re-raises the put-back tooltip and name that
                // embed this text.
                if (putBackInQueueLabel != value)
                {
                    putBackInQueueLabel = value;
                    OnPropertyChanged("PutBackInQueueLabel");

                    OnPropertyChanged("ToolTipPutBackInOriginalSource");
                    OnPropertyChanged("PropertiesNamePutBackInOriginalSource");
                }
            }
        }

        /// <summary>
        /// Prefers the workbin the interaction came from; when FromWorkbinId is null or empty it
        /// falls back to the interaction's default storage workbin, discarding the storage location
        /// type. Returns null with no interaction.
        /// </summary>
        protected string getSaveWorkbinId()
        {
            string resultWorkbinId = null;
            if (Interaction != null)
            {
                if (String.IsNullOrEmpty(Interaction.FromWorkbinId))
                {
                    string storageLocationType = null;
                    resultWorkbinId = Interaction.GetDefaultStorageWorkbinId(out storageLocationType);
                }
                else
                {
                    resultWorkbinId = Interaction.FromWorkbinId;
                }
            }
            return resultWorkbinId;
        }

        /// <summary>
        /// Builds the translated save-in-workbin text for the current interaction; called from the
        /// Interaction setter and public so it can be run again to refresh the label.
        /// </summary>
        public void InitSaveInWorkbinLabel()
        {
            string workbinId = getSaveWorkbinId();

            // Example: a first call with workbin id "A" builds the label and records "A"; a second
            // call with "A" returns here; a call with a different id, or after the record was
            // cleared, rebuilds.
            if (!String.IsNullOrEmpty(workbinIdLabel) && workbinIdLabel == workbinId)
            {
                // do not refresh the label:
                return;
            }

            workbinIdLabel = workbinId;
            Model.Workbins.IWorkbinObject wbc = null;
            // The lookup by script name is only tried for a non-empty id; otherwise wbc stays null
            // and the else branch below runs.
            if (workbinId != null && workbinId != "")
            {
                wbc = Model.Workbins.WorkbinUtils.GetIWWorkbinByScriptName(container, workbinId);
            }
            string s = null;
            // Both the workbin object and its configuration are needed, since the name, display
            // name and user properties all come from cfg.
            if (wbc != null && wbc.cfg!=null)
            {
                string name = wbc.cfg.GetName();
                string display = wbc.cfg.GetDisplayName();
                // A formatter is resolved from the container for each call, filled with name,
                // display name and the annex value taken from the workbin's user properties, read
                // once, then released.
                var c = container.Resolve<Modules.Core.DisplayFormat.IFormattedCfgInteractionWorkbin>();
                c.Name = name;
                c.DisplayName = display;
                c.AnnexValue = c.GetAnnexValue(wbc.cfg.GetUserProperties());
                s = c.FormattedString;
                c.Release();
            }
            else
            {
              // Clearing the recorded id means the early return above cannot trigger next time, so
              // an unresolved workbin is looked up again on the following call.
              workbinIdLabel = null;
            }
            // An unresolved or empty result becomes an empty string, so the translated text is
            // still shown with nothing in place of the workbin name.
            if (string.IsNullOrEmpty(s))
            {
                s = "";
            }
            // The translated ToolTip text serves as a format string whose {0} receives the
            // formatted workbin text; invariant culture is used for the formatting.
            string label = LanguageDictionary.Current.Translate<string>("Windows.ToolbarEmailView.ButtonSaveInWorkbin", "ToolTip");
            // Going through the setter raises the label and its two dependent property names only
            // when the resulting text differs from the current one.
            SaveInWorkbinLabel = String.Format(System.Globalization.CultureInfo.InvariantCulture, label, s);
        }

        /// <summary>
        /// Refills the disposition menu from the interaction; Interaction must not be null, as it
        /// is read without a check.
        /// </summary>
        public void InitQAReviewDispositonMenuList()
        {
            if (QAReviewDispositionMenuList == null)
            {
                QAReviewDispositionMenuList = new SortableObservableCollection<QAReviewDispositionMenuDescription>();
            }
            else
            {
                // Clearing instead of replacing keeps any binding to the existing collection
                // instance working.
                QAReviewDispositionMenuList.Clear();
            }

            if (Interaction.QAReviewDispositionsList != null)
            {
                // Each dictionary key becomes an entry's Name and its value the DisplayName; a
                // null dictionary leaves the menu empty.
                foreach (KeyValuePair<string, string> dispositionName in Interaction.QAReviewDispositionsList)
                {
                    QAReviewDispositionMenuList.Add(new QAReviewDispositionMenuDescription()
                    {
                        Name = dispositionName.Key,
                        DisplayName = dispositionName.Value
                    });
                }
            }

            // Ordering is applied after every entry is added; entries compare by DisplayName
            // through CompareTo on QAReviewDispositionMenuDescription.
            QAReviewDispositionMenuList.Sort();
        }

        /// <summary>
        /// Bound by the view; the chain object is the one resolved by name in the constructor.
        /// </summary>
        public IChainOfCommand SendCommand
        {
            get;
            private set;
        }

        public IChainOfCommand InterimSendCommand
        {
            get;
            private set;
        }

        public IChainOfCommand SaveCommand
        {
            get;
            private set;
        }

        public IChainOfCommand DeleteCommand
        {
            get;
            private set;
        }

        public IChainOfCommand CloseCommand
        {
            get;
            private set;
        }

        public IChainOfCommand MoveToDraftWorkbinCommand
        {
            get;
            private set;
        }

        public IChainOfCommand PrintCommand
        {
            get;
            private set;
        }

        public IChainOfCommand PutBackCommand
        {
            get;
            private set;
        }

		#region Module lifetime

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// End services of this instance.
        /// </summary>
        public void Unload()
        {
            // Each entry is released before the collection is cleared and dropped; the next
            // non-null Interaction creates a fresh collection through
            // InitQAReviewDispositonMenuList.
            if (QAReviewDispositionMenuList != null)
            {
                foreach (QAReviewDispositionMenuDescription disposition in QAReviewDispositionMenuList)
                {
                    disposition.Release();
                }

                QAReviewDispositionMenuList.Clear();
                QAReviewDispositionMenuList = null;
            }

            // Detaches the interaction; the setter raises Interaction if one was set and, for
            // null, rebuilds nothing.
            Interaction = null;
        }
		#endregion

        #region Properties

        /// <summary>
        /// Recomputed on every read: a translation with an English fallback whose {0} receives the
        /// send shortcut as text from ShortcutToStringConverter. In-line forward interactions use
        /// the ButtonCompleteInLineForward key instead of ButtonSend.
        /// </summary>
        public string ToolTipInteractionEmailSend
        {
            get
            {
                if (Interaction != null && Interaction.IsCreatedFromInLineForwardAction())
                {
                    return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCompleteInLineForward", "ToolTip", "Complete the In-line Forward to External Resource {0}", typeof(string)), 
                        new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSend, null, null, null));
                }

                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonSend", "ToolTip", "Send the email {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSend, null, null, null));
            }
        }

        /// <summary>
        /// Same choice and shortcut as ToolTipInteractionEmailSend, but reads the Name attribute of
        /// each translation key.
        /// </summary>
        public string PropertiesNameInteractionEmailSend
        {
            get
            {
                if (Interaction != null && Interaction.IsCreatedFromInLineForwardAction())
                {
                    return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCompleteInLineForward", "Name", "Conplete the In-line Forward to External Resource {0}", typeof(string)), 
                        new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSend, null, null, null));
                }
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonSend", "Name", "Send the email {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSend, null, null, null));
            }
        }

        /// <summary>
        /// Text for the save button, built from the ButtonSave translation and the save shortcut on
        /// each read.
        /// </summary>
        public string ToolTipInteractionEmailSave
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonSave", "ToolTip", "Save {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSave, null, null, null));
            }
        }

        /// <summary>
        /// Name counterpart of ToolTipInteractionEmailSave, sharing its translation key and
        /// shortcut.
        /// </summary>
        public string PropertiesNameInteractionEmailSave
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonSave", "Name", "Save the email {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSave, null, null, null));
            }
        }

        /// <summary>
        /// Two placeholders: {0} takes SaveInWorkbinLabel and {1} the save-in-workbin shortcut
        /// text, so this value changes whenever that label does.
        /// </summary>
        public string ToolTipInteractionEmailSaveInWorkbin
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.SaveInWorkbin", "ToolTip", "{}{0} {1}", typeof(string)), SaveInWorkbinLabel, 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSaveInWorkbin, null, null, null));
            }
        }

        /// <summary>
        /// Name counterpart of the save-in-workbin tooltip; the SaveInWorkbinLabel setter raises
        /// both names together.
        /// </summary>
        public string PropertiesNameInteractionEmailSaveInWorkbin
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.SaveInWorkbin", "Name", "{}{0} {1}", typeof(string)), SaveInWorkbinLabel, 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailSaveInWorkbin, null, null, null));
            }
        }

        /// <summary>
        /// {0} takes PutBackInQueueLabel and {1} the shortcut for putting the email back into its
        /// origin queue.
        /// </summary>
        public string ToolTipPutBackInOriginalSource
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.PutBackInOriginalSource", "ToolTip", "{}{0} {1}", typeof(string)), PutBackInQueueLabel, 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPutBackToOriginQueue, null, null, null));
            }
        }

        /// <summary>
        /// Name counterpart of ToolTipPutBackInOriginalSource; the PutBackInQueueLabel setter
        /// raises both.
        /// </summary>
        public string PropertiesNamePutBackInOriginalSource
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.PutBackInOriginalSource", "Name", "{}{0} {1}", typeof(string)), PutBackInQueueLabel, 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPutBackToOriginQueue, null, null, null));
            }
        }

        /// <summary>
        /// Attachment button text; it has no in-line forward variant and is never raised by name,
        /// as it depends on no state of this class.
        /// </summary>
        public string ToolTipButtonAddAttachments
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonAddAttachments", "ToolTip", "Add Attachments {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailAddAttachments, null, null, null));
            }
        }

        /// <summary>
        /// Name counterpart of ToolTipButtonAddAttachments, with the same shortcut.
        /// </summary>
        public string PropertiesNameButtonAddAttachments
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonAddAttachments", "Name", "Add Attachments to the email{0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailAddAttachments, null, null, null));
            }
        }

        /// <summary>
        /// In-line forward interactions show a cancel text under ButtonCancelInLineForward; all
        /// others use ButtonDelete, both with the delete shortcut.
        /// </summary>
        public string ToolTipButtonDelete
        {
            get
            {
                if (Interaction != null && Interaction.IsCreatedFromInLineForwardAction())
                {
                    return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCancelInLineForward", "ToolTip", "Cancel the in-line Forward to External Resource {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailDelete, null, null, null));
                }

                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonDelete", "ToolTip", "Delete the email {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailDelete, null, null, null));
            }
        }

        /// <summary>
        /// Name counterpart of ToolTipButtonDelete, with the same in-line forward choice; both are
        /// raised by the Interaction setter for such interactions.
        /// </summary>
        public string PropertiesNameButtonDelete
        {
            get
            {
                if (Interaction != null && Interaction.IsCreatedFromInLineForwardAction())
                {
                    return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonCancelInLineForward", "Name", "Cancel the in-line Forward to External Resource {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailDelete, null, null, null));
                }

                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonDelete", "Name", "Delete the email {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailDelete, null, null, null));
            }
        }

        /// <summary>
        /// Transfer button text from the ButtonTransfer translation and the transfer shortcut; no
        /// TransferCommand is held by this class.
        /// </summary>
        public string ToolTipButtonTransfer
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonTransfer", "ToolTip", "Transfer {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailTransfer, null, null, null));
            }
        }

        /// <summary>
        /// Name counterpart of ToolTipButtonTransfer.
        /// </summary>
        public string PropertiesNameButtonTransfer
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonTransfer", "Name", "Transfer {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailTransfer, null, null, null));
            }
        }

        /// <summary>
        /// Print button text built from the print shortcut; the command it pairs with is
        /// PrintCommand.
        /// </summary>
        public string ToolTipButtonPrint
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonPrint", "ToolTip", "Print {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPrint, null, null, null));
            }
        }

        /// <summary>
        /// Name counterpart of ToolTipButtonPrint.
        /// </summary>
        public string PropertiesNameButtonPrint
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ToolbarEmailView.ButtonPrint", "Name", "Print {0}", typeof(string)), 
                    new ShortcutToStringConverter().Convert(OpenMediaOptions.Default.ShortcutInteractionEmailPrint, null, null, null));
            }
        }

        #endregion End properties

        private ButtonStyle buttonStyle;
        /// <summary>
        /// Style for the toolbar buttons required by IButtonStyle; raises its own name only when
        /// the value changes.
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get
            {
                return buttonStyle;
            }
            set
            {
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }
    }

    /// <summary>
    /// One entry of the QA review disposition menu: Name holds the disposition key and DisplayName
    /// its shown text, and the comparison orders entries by DisplayName.
    /// </summary>
    public class QAReviewDispositionMenuDescription : IComparable<QAReviewDispositionMenuDescription>
    {
        #region Constructors

        public QAReviewDispositionMenuDescription()
        {
        }
        #endregion

        /// <summary>
        /// Holds no resources; Unload calls it on each entry before clearing the menu.
        /// </summary>
        public void Release()
        {
        }

        protected string displayName;
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                // Assigns only when the value differs; no change notification is raised, so edits
                // after an entry is bound are not pushed to views.
                if (displayName != value)
                {
                    displayName = value;
                }
            }
        }

        protected string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Receives the disposition dictionary key; like DisplayName it raises no
                // notification.
                if (name != value)
                {
                    name = value;
                }
            }
        }

        protected ICommand command;
        public ICommand Command
        {
            get
            {
                return command;
            }
            set
            {
                // Assigned only when different; InitQAReviewDispositonMenuList leaves it unset
                // when building entries.
                if (command != value)
                {
                    command = value;
                }
            }
        }

        /// <summary>
        /// Uses string.CompareTo, a culture-sensitive comparison in the current culture; for
        /// example "Approved" sorts before "Rejected", so the menu shows entries alphabetically by
        /// display text.
        /// </summary>
        public int CompareTo(QAReviewDispositionMenuDescription other)
        {
            return DisplayName.CompareTo(other.DisplayName);
        }
    }
}
