/*
 * Confirmation steps for ending a voice interaction, run as chain elements that share one
 * parameters dictionary. HelperWindow picks the dialog's owner, taking it from
 * "ConfirmParentWindow" or falling back to the application's main window, and reads it on the UI
 * thread. PromptForEndVoiceCommand asks whenever the interaction's voice options enable the end
 * prompt. PromptForSuspendedVoiceCommand asks only for a conference call whose party is suspended.
 * Each returns true only when the user answers No, records the answer in the dictionary, and logs
 * and returns false if anything throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Window = System.Windows.Window;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionVoiceView
{
    static class HelperWindow
    {
        public static Window GetConfirmationWindow(IDictionary<string, object> parameters)
        {
            Window confirmParentWindow = null;

            // Application.Current and MainWindow belong to the UI thread, so a call from another
            // thread is marshalled there with a synchronous Invoke; the captured local is filled
            // before Invoke returns.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;

                        if (confirmParentWindow == null)
                        {
                            confirmParentWindow = Application.Current.MainWindow;
                        }
                    }));
            }
            else
            {
                confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;

                if (confirmParentWindow == null)
                {
                    confirmParentWindow = Application.Current.MainWindow;
                }
            }

            return confirmParentWindow;
        }
    }
    
    /// <summary>
    /// The attribute lists the two parameter keys this element reads: the interaction and an
    /// optional owner window.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction |
								   ConfirmParentWindow: System.Window.Window")]
    class PromptForEndVoiceCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        /// <summary>
        /// Overwritten on every Execute call; it only carries the owner window into the dialog
        /// lambda.
        /// </summary>
        private Window confirmParentWindow;
        public PromptForEndVoiceCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("PromptForEndVoiceCommand");
        }

        public virtual string Name { get; set; }

        /// <summary>
        /// Returns true only when the prompt option is on and the user answers No. With the option
        /// off, no dialog appears and the result is false.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PromptForEndVoiceCommand");

            try
            {
                confirmParentWindow = HelperWindow.GetConfirmationWindow(parameters);

                var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
                
                var result = false;
                // Options are resolved for this interaction's context and released again below,
                // once the flag has been read.
                VoiceOptions voiceOptions = VoiceOptions.GetContextualInstance(interaction);
                if (voiceOptions.VoicePromptForEnd)
                {
                    var konfFile = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    var title = konfFile.Translate("Windows.VoiceView.PromptForEnd", "String",
                        "Are you sure you want to end this conversation ?", typeof(string)) as string;
                    IWMessageBoxResult messageBoxResult = IWMessageBoxResult.Yes;
                    // Dispatcher.Invoke is synchronous and runs the dialog on the owner window's
                    // thread, so result already holds the answer when execution continues after
                    // it.
                    confirmParentWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        messageBoxResult = IWMessageBoxView.Show(confirmParentWindow, title,
                            IWMessageBoxButtons.YesNo, MessageBoxIcon.None);
                        result = (messageBoxResult == IWMessageBoxResult.No);
                        IWMessageBoxView.DestroyBoxResult();
                    }));
                }

                VoiceOptions.RemoveContextualInstance(interaction);

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("PromptForEndVoiceCommand  PromptForEnd:{0}, {1}", result, interaction);
                }

                // Written even when no prompt was shown, so later elements always find the
                // "PromptForEnd" key.
                parameters["PromptForEnd"] = result;
                return result;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into false, the same value a run without a
                // prompt returns.
                log.Error("Exception in PromptForEndVoiceCommand", ex);
                return false;
            }
        }
    }

    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction |
	ConfirmParentWindow: System.Window.Window")]
    class PromptForSuspendedVoiceCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        private Window confirmParentWindow;
        public PromptForSuspendedVoiceCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("PromptForSuspendedVoiceCommand");
        }

        public virtual string Name { get; set; }

        /// <summary>
        /// Prompts only for an IInteractionVoice that is in a conference with its party suspended.
        /// Any other interaction, including null or non-voice ones, returns false without a dialog
        /// and leaves "PromptForSuspendedEnd" unset.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PromptForSuspendedVoiceCommand");

            try
            {
                confirmParentWindow = HelperWindow.GetConfirmationWindow(parameters);

                var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;               

                var result = false;
                var voiceInteraction = interaction as IInteractionVoice;
                if (voiceInteraction != null && voiceInteraction.IsInConference() && voiceInteraction.IsPartySuspended)
                {
                    var title = LanguageDictionary.Current.TranslateFormat(
                        "Windows.VoiceView.PromptForSuspended", "String");
                    IWMessageBoxResult messageBoxResult = IWMessageBoxResult.Yes;
                    // Shown with a warning icon; as with the end prompt, true means the user chose
                    // No.
                    confirmParentWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        messageBoxResult = IWMessageBoxView.Show(confirmParentWindow, title,
                            IWMessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        result = (messageBoxResult == IWMessageBoxResult.No);
                        IWMessageBoxView.DestroyBoxResult();
                    }));

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("PromptForSuspendedVoiceCommand  PromptForSuspendedEnd:{0}, {1}", result, interaction);
                    }

                    // Set only on this branch, so later readers must allow for the key being
                    // absent.
                    parameters["PromptForSuspendedEnd"] = result;
                }

                return result;
            }
            catch (Exception ex)
            {
                log.Error("Exception in PromptForSuspendedVoiceCommand", ex);
                return false;
            }
        }
    }
}
