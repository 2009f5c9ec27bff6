/*
 * Provides the toolbar of an outbound email interaction and turns its button clicks and keyboard
 * shortcuts into asynchronous view-model commands. The constructor binds each static
 * RoutedUICommand to an Executed/CanExecute pair, and the click handlers call the same Executed
 * methods directly with null event args. Create must run after Context is set: it moves the
 * interaction from the context dictionary into the view model, wires the QA review menu, registers
 * keyboard bindings and loads the model; Destroy undoes the registration and unloads. Before send,
 * save, print and put-back, BeforeSave moves focus out of the subject and body editors when the
 * action came from a shortcut, and for sends it asks about misspellings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Torravan.Platform.Commons.Logging;
using System.Windows.Input;
using System.Windows.Interop;
using Torravan.Desktop.Infrastructure.ViewManager;
using System.Web;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Composite.Wpf.Commands;
using Tomers.WPF.Localization;
using System.Windows.Controls.Primitives;
using Torravan.Desktop.Modules.OpenMedia;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Protocols;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailToolbarView
{
    /// <summary>
    /// Interaction logic for InteractionOutboundEmailToolbarView.xaml
    /// </summary>
    public partial class InteractionOutboundEmailToolbarView : ToolBar, IInteractionOutboundEmailToolbarView
    {
        /// <summary>
        /// Resolves services when they are needed rather than in the constructor: the keyboard
        /// manager in Create and Destroy, the command manager in the QA and transfer handlers, and
        /// the event aggregator for attachments.
        /// </summary>
        private IUnityContainer container;
        private readonly IViewManager viewManager;
        /// <summary>
        /// A child logger named after this view, so its entries can be told apart from those of the
        /// parent logger.
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// Model is assigned before InitializeComponent so that DataContext already holds the view
        /// model when the XAML bindings are built.
        /// </summary>
        public InteractionOutboundEmailToolbarView(
              IInteractionOutboundEmailToolbarViewModel viewModel
            , IUnityContainer container
            , IViewManager viewManager
            , ILogger log
            )
        {
            this.Model = viewModel;
            this.container = container;
            this.viewManager = viewManager;
            this.log = log.CreateChildLogger("InteractionOutboundEmailToolbarView");

            InitializeComponent();

            // Clear default size
            this.Width = Double.NaN;
            this.Height = Double.NaN;

            // Each binding sends a shortcut-triggered routed command to the same Executed method
            // that the matching button calls. Every CanExecute handler needs a model, an
            // interaction, a capability flag on the interaction and a visible toolbar, so a hidden
            // toolbar does not react to shortcuts.
            this.CommandBindings.AddRange(
                new List<CommandBinding>()
                {
                    new CommandBinding(
                          SendRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedSendCommand)
                        , new CanExecuteRoutedEventHandler(CanExecuteSendCommand)
                        ),
                    new CommandBinding(
                          InterimSendRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedInterimSendCommand)
                        , new CanExecuteRoutedEventHandler(CanExecuteInterimSendCommand)
                        ),
                    new CommandBinding(
                          SaveRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedSaveCommand)
                        , new CanExecuteRoutedEventHandler(CanExecuteSaveCommand)
                        ),
                    new CommandBinding(
                          AddAttachmentsRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedAddAttachmentsCommand)
                        , new CanExecuteRoutedEventHandler(CanExecuteAddAttachmentsCommand)
                        ),
                    new CommandBinding(
                          DeleteRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedDeleteCommand)
                        , new CanExecuteRoutedEventHandler(CanExecuteDeleteCommand)
                        ),
                    new CommandBinding(
                          SaveInWorkbinRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedSaveInWorkbinCommand)
                        , new CanExecuteRoutedEventHandler(CanExecuteSaveInWorkbinCommand)
                        ),
                    new CommandBinding(
                          TransferRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedTransferCommand)
                        , new CanExecuteRoutedEventHandler(CanExecuteTransferCommand)
                        ),
                    new CommandBinding(
                          PrintRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedPrintCommand)
                        , new CanExecuteRoutedEventHandler(CanExecutePrintCommand)
                        ),
                    new CommandBinding(
                          PutBackRoutedCommand
                        , new ExecutedRoutedEventHandler(ExecutedPutBackCommand)
                        , new CanExecuteRoutedEventHandler(CanExecutePutBackCommand)
                        ),
                }
                );
        }

        #region IView

        /// <summary>
        /// Expected to hold an IDictionary&lt;string, object&gt;. Create reads the interaction from
        /// it, and the delete and transfer handlers copy its entries into their own option
        /// dictionaries.
        /// </summary>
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

        public void Create()
        {
            // If Context is not a string-keyed dictionary, context is null here. An "Interaction"
            // entry of another type leaves Model.Interaction null, and every CanExecute handler
            // then reports false.
            var context = Context as IDictionary<string, object>;

            this.Model.Interaction = context.TryGetValue("Interaction") as IInteractionOutboundEmail;

            HelperToolbarFramework.SetButtonStyle(context, this.Model);

            // The disposition menu commands are wired only for interactions marked for QA review;
            // otherwise the menu items keep whatever command they already had.
            if (
                this.Model.Interaction != null &&
                this.Model.Interaction.IsToBeQAReviewed()
                )
            {
                InitializeQAReviewDispositionMenuCommand();
            }

            // Registers this view instance with the keyboard manager; Destroy unregisters the same
            // instance, so the two calls must stay paired.
            container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);

            // Load runs last, after Interaction and the button style have been set on the model.
            this.Model.Load();
        }

        #endregion

        #region IDestroyableView

        /// <summary>
        /// Reverses Create: shortcuts are removed first so that none can reach the model after
        /// Unload.
        /// </summary>
        public void Destroy()
        {
            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);

            this.Model.Unload();
        }
        #endregion

        #region MVVM

        /// <summary>
        /// Backed by DataContext, so replacing DataContext with an object of another type makes
        /// Model return null.
        /// </summary>
        public IInteractionOutboundEmailToolbarViewModel Model
        {
            get { return this.DataContext as IInteractionOutboundEmailToolbarViewModel; }
            set { this.DataContext = value; }
        }

        #endregion


        #region ISortableItem

        public int SortIndex
        {
            // A fixed position of 30 used to order this toolbar among other sortable items.
            get { return 30; }
        }

        #endregion



        /// <summary>
        /// One command shared by all QA disposition menu items; it stays null when the interaction
        /// cannot take a disposition and be sent.
        /// </summary>
        private DelegateCommand<object> applyQAReviewDispositionCommand;

        protected void InitializeQAReviewDispositionMenuCommand()
        {
            try
            {
                if (
                    this.Model.Interaction != null &&
                    this.Model.Interaction.IsItPossibleToApplyQAReviewDispositionAndToSendEmail
                    )
                {
                    applyQAReviewDispositionCommand = new DelegateCommand<object>(
                    QAReviewDispositionCommandHandler
                    , CanExcecuteQAReviewDispositionCommand);

                    // Every menu entry gets the same command, and the handler tells the entries
                    // apart by the string passed as the command parameter.
                    foreach (var menuDescription in this.Model.QAReviewDispositionMenuList)
                    {
                        menuDescription.Command = applyQAReviewDispositionCommand;
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged and swallowed, so Create still goes on to register
                // shortcuts and load the model.
                log.Error("InitializeQAReviewDispositionMenuCommand: Exception ", exc);
            }
        }

        /// <summary>
        /// Records the chosen disposition on the interaction and then runs the normal send path,
        /// including the misspelling prompt, with the QA drop-down button as the sender.
        /// </summary>
        private void QAReviewDispositionCommandHandler(object parameter)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("QAReviewDispositionCommandHandler()");
            }

            if (this.Model.Interaction == null) { return; }

            // A parameter that is not a string gives a null name, and that null is still written
            // as the attached data value.
            string qaReviewDispositionName = parameter as string;
            log.Debug("[.QAReview.] QAReviewDispositionCommandHandler... parameter = " + qaReviewDispositionName);

            ICommandManager commandManager = container.Resolve<ICommandManager>();
            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("InteractionEmailSend");

            // Set before sending so that the send command sees the disposition on the interaction.
            this.Model.Interaction.SetAttachedData("QAReviewDisposition", qaReviewDispositionName);

            ExecutedSendCommand(this.dropDownButtonQAReview, null);
        }

        /// <summary>
        /// Called by the DelegateCommand to enable or disable the disposition menu items.
        /// </summary>
        private bool CanExcecuteQAReviewDispositionCommand(object parameter)
        {
            return this.Model.Interaction.IsItPossibleToApplyQAReviewDispositionAndToSendEmail;
        }


        /// <summary>
        /// Focus sets logical focus and Keyboard.Focus also sets keyboard focus; a null control is
        /// ignored.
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
        /// Returns false only when beforeSend is true and the user answers No to the misspelling
        /// prompt; every other path returns true. Both editors are read from the interaction's
        /// UserData, and an entry that is not an Editor gives null, which skips that editor.
        /// </summary>
        private bool BeforeSave(object sender, bool beforeSend)
        {
            Editor subjectEditor = this.Model.Interaction.UserData["EmailSubjectEditor"] as Editor;
            Editor bodyEditor = this.Model.Interaction.UserData["EmailBodyEditor"] as Editor;

            // A button click has already taken focus from the editor, but a shortcut has not.
            // Shortcuts reach the Executed methods with this toolbar as sender, which is not a
            // Button, so a focused editor box gives up keyboard focus and focus goes to its
            // enclosing Editor before the command runs.
            if (!(sender is Button))
            {
                if (subjectEditor != null && subjectEditor.EditorBox != null &&
                    subjectEditor.EditorBox.IsKeyboardFocused)
                {
                    // The subject box moves focus forward and the body box moves it backward; each
                    // then hands focus to its own Editor.
                    subjectEditor.EditorBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    SetFocusAndKeyboardFocusToControl(subjectEditor);
                }
                else
                    if (bodyEditor != null && bodyEditor.EditorBox != null &&
                        bodyEditor.EditorBox.IsKeyboardFocused)
                    {
                        bodyEditor.EditorBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                        SetFocusAndKeyboardFocusToControl(bodyEditor);
                    }
            }

            // Save, save-in-workbin, print and put-back pass false, so they skip the misspelling
            // check.
            if (beforeSend == false)
            {
                return true;
            }

            // Looks up the localized prompt and falls back to the English text when no translation
            // is found.
            string promt = LanguageDictionary.Current.Translate("SpellChecker.MisspellWordsPromt", "Text", "The text contains some misspelling. Are you sure you want to send it?", typeof(string)) as string;

            // The message box is owned by the window that holds this toolbar, or by the
            // application's main window when the root visual is not a Window.
            Window mainWindow = PresentationSource.FromVisual(this).RootVisual as Window;
            if (mainWindow == null)
            {
                mainWindow = Application.Current.MainWindow;
            }

            // A single prompt covers both editors. An editor triggers it only if prompting is
            // enabled on it and it contains misspelled words; for example, a body with
            // misspellings and prompting turned off never asks.
            if (
                (subjectEditor != null && subjectEditor.IsMisspellWordsPrompted && subjectEditor.ContainsMisspellWords())
                ||
                (bodyEditor != null && bodyEditor.IsMisspellWordsPrompted && bodyEditor.ContainsMisspellWords())
               )
            {
                var result = IWMessageBoxView.Show(
                    mainWindow
                    , promt
                    , IWMessageBoxButtons.YesNo
                    , MessageBoxIcon.Question);

                // DestroyBoxResult is called on both answers, so the message box result is cleared
                // whether or not the send goes ahead.
                if (result == IWMessageBoxResult.No)
                {
                    IWMessageBoxView.DestroyBoxResult();
                    return false;
                }
                else
                {
                    IWMessageBoxView.DestroyBoxResult();
                }
            }

            return true;
        }

        /// <summary>
        /// An email created by an inline forward goes through the interim send path from the main
        /// send button; all others use the full send.
        /// </summary>
        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
            if (this.Model.Interaction.IsCreatedFromInLineForwardAction())
            {
                ExecutedInterimSendCommand(this.buttonSend, null);
                return;
            }

            ExecutedSendCommand(this.buttonSend, null);
        }

        /// <summary>
        /// The split button always does a full send, even for inline-forward emails.
        /// </summary>
        private void splitButtonSend_Click(object sender, RoutedEventArgs e)
        {
            ExecutedSendCommand(this.splitButtonSend, null);
        }

        public static RoutedUICommand SendRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.SendRoutedCommand"
        };

        /// <summary>
        /// Used both by the shortcut binding and by the click and QA handlers. The sender decides
        /// how BeforeSave handles focus and, cast to UIElement, which element is passed to the
        /// asynchronous command; a sender that is not a UIElement passes null.
        /// </summary>
        public void ExecutedSendCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!BeforeSave(sender, true))
            {
                return;
            }

            if (
                this.Model.Interaction != null &&
                this.Model.Interaction.ViewData != null
                )
            {
                // Marks in the interaction's ViewData that a send was requested. This happens for
                // shortcuts too, and only when ViewData exists.
                this.Model.Interaction.ViewData["IsSendEmailButtonPressed"] = true;
            }


            Utils.ExecuteAsynchronousCommand(
                this.Model.SendCommand,
                new Dictionary<string, object>() {
                    { "CommandParameter", this.Model.Interaction },
                },
                sender as UIElement);


        }

        /// <summary>
        /// The send shortcut is enabled only while the interaction reports that sending is possible
        /// and the toolbar is visible.
        /// </summary>
        public void CanExecuteSendCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToSendEmail &&
                            this.IsVisible;
        }

        private void splitButtonInterimSend_Click(object sender, RoutedEventArgs e)
        {
            ExecutedInterimSendCommand(sender, null);
        }

        public static RoutedUICommand InterimSendRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.InterimSendRoutedCommand"
        };

        /// <summary>
        /// Like ExecutedSendCommand, but it also passes an "Interim" flag as the string "true", the
        /// current disposition code and the root visual as the parent of any confirmation. The
        /// split send button is always the element passed, whatever the sender.
        /// </summary>
        public void ExecutedInterimSendCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!BeforeSave(sender, true))
            {
                return;
            }

            if (
                this.Model.Interaction != null &&
                this.Model.Interaction.ViewData != null
                )
            {
                this.Model.Interaction.ViewData["IsSendEmailButtonPressed"] = true;
            }

            Utils.ExecuteAsynchronousCommand(
                this.Model.InterimSendCommand,
                new Dictionary<string, object>() {
                    { "CommandParameter", this.Model.Interaction },
                    { "Interim", "true" },
                    { "DispositionCode", this.Model.Interaction.DispositionCode },
                    { "ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual }
                },
                splitButtonSend);
        }

        public void CanExecuteInterimSendCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToInterimSendEmail &&
                            this.IsVisible;
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            ExecutedSaveCommand(sender, null);
        }

        public static RoutedUICommand SaveRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.SaveRoutedCommand"
        };

        /// <summary>
        /// Runs BeforeSave without the misspelling prompt, so a save only commits editor focus and
        /// then starts the model's save command.
        /// </summary>
        public void ExecutedSaveCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!BeforeSave(sender, false))
            {
                return;
            }

            Utils.ExecuteAsynchronousCommand(
                this.Model.SaveCommand,
                new Dictionary<string, object>() {
                    { "CommandParameter", this.Model.Interaction },
                },
                this.buttonSave);

        }

        public void CanExecuteSaveCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToSaveEmail &&
                            this.IsVisible;
        }


        private void buttonAddAttachments_Click(object sender, RoutedEventArgs e)
        {
            ExecutedAddAttachmentsCommand(sender, null);
        }

        public static RoutedUICommand AddAttachmentsRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.AddAttachmentsRoutedCommand"
        };

        /// <summary>
        /// Does not run BeforeSave. It publishes a generic view event addressed to "ContainerView",
        /// with the interaction id as both source and target, asking that view to add attachments.
        /// </summary>
        public void ExecutedAddAttachmentsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var eventAggregator = container.Resolve<IEventAggregator>();

            eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
            {
                SourceId = this.Model.Interaction.InteractionId,
                Target = "ContainerView",
                TargetId = this.Model.Interaction.InteractionId,
                Action = new GenericAction[] { 
                        new GenericAction() { Action = "OutboundEmailAddAttachments" },
                    }
            });
        }

        public void CanExecuteAddAttachmentsCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToAddEmailAttachments &&
                            this.IsVisible;
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            ExecutedDeleteCommand(sender, null);
        }

        public static RoutedUICommand DeleteRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.DeleteRoutedCommand"
        };

        /// <summary>
        /// Copies the context entries into a new dictionary, so the added options do not change the
        /// shared Context. Add throws if the context already holds any of these keys, so Context
        /// must not contain "Button", "UserData", "ActionToConfirm", "ConfirmParentWindow" or
        /// "CommandParameter".
        /// </summary>
        public void ExecutedDeleteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Dictionary<string, object> optionsDictionary = new Dictionary<string, object>(
                this.Context as IDictionary<string, object>);

            optionsDictionary.Add("Button", this.buttonDelete);
            // The case id travels in UserData under "IW_CaseUid" for the delete command.
            optionsDictionary.Add(
                "UserData",
                new KeyValueCollection() { { "IW_CaseUid", this.Model.Interaction.CaseId } }
                );

            optionsDictionary.Add("ActionToConfirm", "DeleteEmail");
            optionsDictionary.Add("ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual);
            optionsDictionary.Add("CommandParameter", this.Model.Interaction);

            // The option is added as the string "true" only when the interaction asks for it; when
            // the key is absent, the delete command receives no such option.
            if (this.Model.Interaction.DoNotConfirmDeleteEmailWhenParentInboundNotAvailable)
            {
                optionsDictionary.Add("DoNotConfirmDeleteEmailWhenParentInboundNotAvailable", "true");
            }

            Utils.ExecuteAsynchronousCommand(
                this.Model.DeleteCommand,
                optionsDictionary,
                this.buttonDelete);
        }

        public void CanExecuteDeleteCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToDeleteEmail &&
                            this.IsVisible;
        }

        /// <summary>
        /// Refreshes the save-in-workbin label on the model each time the mouse moves over the
        /// button.
        /// </summary>
        private void buttonSaveInDraftWorkbin_PreviewMouseMove(object sender, RoutedEventArgs e)
        {
            this.Model.InitSaveInWorkbinLabel();
        }

        private void splitButtonSaveInDraftWorkbin_Click(object sender, RoutedEventArgs e)
        {
            ExecutedSaveInWorkbinCommand(sender, null);
        }

        public static RoutedUICommand SaveInWorkbinRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.SaveInWorkbinRoutedCommand"
        };

        public void ExecutedSaveInWorkbinCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!BeforeSave(sender, false))
            {
                return;
            }

            // The draft workbin id and its option name both come from the default workbin options
            // for the "email" media type.
            Utils.ExecuteAsynchronousCommand(
                this.Model.MoveToDraftWorkbinCommand,
                new Dictionary<string, object>() {
                    { "CommandParameter", this.Model.Interaction },
                    { "WorkbinId", WorkbinsOptions.Default.GetDraftWorkbinId("email") },
                    { "WorkbinOptionName", WorkbinsOptions.Default.GetDraftWorkbinOptionName("email") },
                },
                this.buttonSaveInDraftWorkbin);

        }

        /// <summary>
        /// Save-in-workbin and put-back are never both enabled. Put-back needs both the move and
        /// put-back flags, and save-in-workbin needs the move flag with put-back impossible. For
        /// example, with both flags true only put-back is enabled; with only the move flag true
        /// only save-in-workbin is enabled.
        /// </summary>
        public void CanExecuteSaveInWorkbinCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToMoveEmailToWorkbin &&
                            !this.Model.Interaction.IsItPossibleToPutBackInOriginalSource &&
                            this.IsVisible;
        }


        private void buttonTransferEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedTransferCommand(sender, null);
        }

        public static RoutedUICommand TransferRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.TransferRoutedCommand"
        };

        /// <summary>
        /// Unlike the other actions, this runs the "TeamCommunicatorOpenInteraction" chain directly
        /// with the voice action target instead of an asynchronous model command, and it does not
        /// run BeforeSave. If no chain is registered under that name, nothing happens.
        /// </summary>
        public void ExecutedTransferCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Copied from Context like the delete options, so the same keys must not already be
            // present there.
            Dictionary<string, object> optionsDictionary = new Dictionary<string, object>(
                this.Context as IDictionary<string, object>);

            optionsDictionary.Add("Button", this.buttonTransferEmail);
            optionsDictionary.Add("ActionTarget", ActionTarget.Voice);
            optionsDictionary.Add(
                "UserData",
                new KeyValueCollection() { { "IW_CaseUid", this.Model.Interaction.CaseId } }
                );
            optionsDictionary.Add("CommandParameter", this.Model.Interaction);

            ICommandManager commandManager = container.Resolve<ICommandManager>();
            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("TeamCommunicatorOpenInteraction");

            if (chainOfCommand != null)
            {
                chainOfCommand.Execute(optionsDictionary);
            }
        }

        public void CanExecuteTransferCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToOneStepTransfer &&
                            this.IsVisible;
        }

        private void buttonPrintEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedPrintCommand(sender, null);
        }

        public static RoutedUICommand PrintRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.PrintRoutedCommand"
        };

        /// <summary>
        /// Focus is committed without the misspelling prompt before the model's print command
        /// starts.
        /// </summary>
        public void ExecutedPrintCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!BeforeSave(sender, false))
            {
                return;
            }

            Utils.ExecuteAsynchronousCommand(
                this.Model.PrintCommand,
                new Dictionary<string, object>() {
                    { "CommandParameter", this.Model.Interaction },
                },
                this.buttonPrintEmail);

        }

        public void CanExecutePrintCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToPrintEmail &&
                            this.IsVisible;
        }


        private void buttonPutBackToOriginalSource_Click(object sender, RoutedEventArgs e)
        {
            ExecutedPutBackCommand(sender, null);
        }

        public static RoutedUICommand PutBackRoutedCommand = new RoutedUICommand()
        {
            Text = "InteractionOutboundEmailToolbarView.PutBackRoutedCommand"
        };

        /// <summary>
        /// Asks the put-back command to return the interaction to where it came from by passing the
        /// destination marker "__BACK__".
        /// </summary>
        public void ExecutedPutBackCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (!BeforeSave(sender, false))
            {
                return;
            }

            Utils.ExecuteAsynchronousCommand(
                this.Model.PutBackCommand,
                new Dictionary<string, object>() {
                    { "CommandParameter", this.Model.Interaction },
                    { "Destination", "__BACK__" },
                },
                this.buttonPutBackToOriginalSource);

        }

        /// <summary>
        /// Mirrors the save-in-workbin rule: put-back is enabled only when the interaction can be
        /// both put back and moved to a workbin.
        /// </summary>
        public void CanExecutePutBackCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null &&
                            this.Model.Interaction != null &&
                            this.Model.Interaction.IsItPossibleToPutBackInOriginalSource &&
                            this.Model.Interaction.IsItPossibleToMoveEmailToWorkbin &&
                            this.IsVisible;
        }

       
    }
}
