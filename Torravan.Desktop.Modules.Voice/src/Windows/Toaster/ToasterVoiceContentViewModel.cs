/*
 * Holds the state behind the toast view: the current interaction, whether an auto-answer countdown
 * is running and how much time is left. It also holds the accept, decline, preview and IM reject
 * commands, fetched from the command manager by chain name. The accept button label and the three
 * accept tooltips are computed on each read and switch to a countdown form while
 * IsAwaitingAutoAnswerTimer is true. Each AutoAnswerTimeLeft assignment raises notifications for
 * all of them so bindings re-read them. AcceptedInteractionIM broadcasts events that restore and
 * select the accepted IM elsewhere in the UI.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Windows.Toaster
{
    public class ToasterVoiceContentViewModel: IToasterVoiceContentViewModel
	{
		private readonly IUnityContainer container;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container"></param>
        public ToasterVoiceContentViewModel(IUnityContainer container, ICommandManager commandManager)
		{
			// UnityContainer
			this.container = container;

            // Commands
            AcceptInteractionCommand = commandManager.GetChainOfCommandByName("ToasterInteractionAccept");
			// Each command is a chain fetched once here and kept for the view model's lifetime;
			// the IM accept chain is instead fetched on every call in AcceptInteractionIM.
			DeclineInteractionCommand = commandManager.GetChainOfCommandByName("ToasterInteractionDecline");
            AcceptPreviewInteractionCommand = commandManager.GetChainOfCommandByName("ToasterInteractionPreviewAccept");
            DeclinePreviewInteractionCommand = commandManager.GetChainOfCommandByName("ToasterInteractionPreviewDecline");

            RejectInteractionIMCommand = commandManager.GetChainOfCommandByName("ToasterInteractionIMReject");
		}

        private IInteraction interaction;

		/// <summary>
		/// Assign Interaction
		/// </summary>
		/// <value></value>
		/// <returns></returns>
		public IInteraction Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                // The interface comparison is by reference, so assigning the same interaction
                // again raises no notification.
                if (interaction != value)
                {
                    interaction = value;
                    OnPropertyChanged("Interaction");
                }
            }
        }

        private Boolean isAwaitingAutoAnswerTimer;
        public Boolean IsAwaitingAutoAnswerTimer
        {
            get
            {
                return isAwaitingAutoAnswerTimer;
            }
            set
            {
                // Only IsAwaitingAutoAnswerTimer itself is announced here; the label and tooltips
                // that depend on it are re-announced by the AutoAnswerTimeLeft setter.
                if (isAwaitingAutoAnswerTimer != value)
                {
                    isAwaitingAutoAnswerTimer = value;
                    OnPropertyChanged("IsAwaitingAutoAnswerTimer");
                }
            }
        }

        private TimeSpan autoAnswerTimeLeft;
        public TimeSpan AutoAnswerTimeLeft
        {
            get
            {
                return autoAnswerTimeLeft;
            }
            set
            {
                // There is no equality check, so every assignment, including one per timer tick,
                // raises five notifications and makes bindings re-read the countdown label and
                // tooltips.
                autoAnswerTimeLeft = value;

                // Update properties managing the AutoAnswerTimeLeft
                OnPropertyChanged("AutoAnswerTimeLeft");
                OnPropertyChanged("ContentButtonAccept");
                OnPropertyChanged("ToolTipButtonVoiceAccept");
                OnPropertyChanged("ToolTipButtonPreviewAccept");
                OnPropertyChanged("ToolTipButtonIMAccept");
            }
        }

		/// <summary>
		/// Accept
		/// </summary>
		public ICommand AcceptInteractionCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Decline
		/// </summary>
		public ICommand DeclineInteractionCommand
		{
			get;
			private set;
		}

        /// <summary>
        /// Accept Preview Interaction
        /// </summary>
        public ICommand AcceptPreviewInteractionCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Decline Preview Interaction
        /// </summary>
        public ICommand DeclinePreviewInteractionCommand
        {
            get;
            private set;
        }

		public ICommand RejectInteractionIMCommand
		{
			get;
			private set;
		}

        /// <summary>
		/// Accepted IM
		/// </summary>
        public void AcceptedInteractionIM()
        {
            // Requires a non-null Interaction. This first event asks the container view registered
            // for this interaction id to restore its window.
            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent()
            {
                // SourceId to ContainerEventHandler and ViewEventHandler
                SourceId = "Toaster",
                // To : ContainerEventHandler
                Target = "ContainerView",
                Context = Interaction.InteractionId,                            
                TargetId = Interaction.InteractionId,
                Action = new GenericAction[] { new GenericAction() { Action = "WindowRestored", Parameters = null } }
            });
			// When quick access is enabled, the interaction bar is also asked to select this
			// interaction's case.
			if (CoreOptions.Default.InteractionBarEnableQuickAccess)
			{
				container.Resolve<IEventAggregator>().GetEvent<InteractionBarViewEvent>().Publish(new InteractionBarEvent()
				{
					Source = "Toaster",
					CaseId = Interaction.CaseId,
					Action = "SelectCaseView"
				});
			}

			// Last, the interaction is removed from the system-tray context menu, with the
			// interaction object as the sole action parameter.
			container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent()
															  {
                                                                  // SourceId to ViewEventHandler
																  SourceId = "Toaster",
																  Target = "SystemTrayContextMenu",
																  Action = new GenericAction[] { new GenericAction() { Action = "Remove", Parameters = new object[] { Interaction } } }
															  });
        }

        /// <summary>
		/// Accept Interaction
		/// </summary>
        public void AcceptInteractionIM()
		{
            // Command execute
            ICommand accept = container.Resolve<ICommandManager>().GetChainOfCommandByName("ToasterInteractionIMAccept");
            // The chain is resolved from the container on each call and executed with the backing
            // field, the same value Interaction returns.
            accept.Execute(interaction);
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// PropertyChanged event
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// OnPropertyChanged event
		/// </summary>
		private void OnPropertyChanged(String propertyName)
		{
			// Raising is skipped when nothing has subscribed.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

        #region Tooltip Management

        public String ContentButtonAccept
        {
            get
            {
                // In countdown mode, the localized pattern (fallback "_Accept ({0})") receives the
                // remaining time, formatted by TimeSpanConverter with a two-field, two-digit
                // pattern. The leading underscore is WPF's access-key marker.
                if (IsAwaitingAutoAnswerTimer)
                {
                    return String.Format((String)Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptTimer", "Content", "_Accept ({0})", typeof(String)),
                                         new Torravan.Desktop.WPFCommon.TimeSpanConverter().Convert(AutoAnswerTimeLeft, null, "{1:D2}:{2:D2}", null) as String);
                }
                else
                {
                    return (String)Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAccept", "Content", "_Accept", typeof(String));
                }
            }
        }

        public String ToolTipButtonVoiceAccept
        {
            get
            {
                if (IsAwaitingAutoAnswerTimer)
                {
                    // Each tooltip is the localized text, with the countdown inserted while it
                    // runs, followed by two spaces and the accept shortcut rendered as text;
                    // voice, preview and IM all use the same shortcut option.
                    return String.Format("{0}  {1}",
                                         String.Format((String)Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptVoiceTimerTooltip", "Text", "Accept the imcoming call ({0})", typeof(String)), 
                                                       new Torravan.Desktop.WPFCommon.TimeSpanConverter().Convert(AutoAnswerTimeLeft, null, "{1:D2}:{2:D2}", null) as String),
                                         new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(Torravan.Desktop.Modules.Windows.WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }
                else
                {
                    return String.Format("{0}  {1}", Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptVoiceTooltip", "Text", "Accept the imcoming call", typeof(String)), 
                                         new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(Torravan.Desktop.Modules.Windows.WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }                
            }
        }

        public String ToolTipButtonPreviewAccept
        {
            get
            {
                if (IsAwaitingAutoAnswerTimer)
                {
                    // Same shape as the voice tooltip, using preview-specific resource keys and
                    // fallbacks.
                    return String.Format("{0}  {1}",
                                         String.Format((String)Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptPreviewTimerTooltip", "Text", "Accept the preview interaction ({0})", typeof(String)),
                                                       new Torravan.Desktop.WPFCommon.TimeSpanConverter().Convert(AutoAnswerTimeLeft, null, "{1:D2}:{2:D2}", null) as String),
                                         new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(Torravan.Desktop.Modules.Windows.WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }
                else
                {
                    return String.Format("{0}  {1}", Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptPreviewTooltip", "Text", "Accept the preview interaction", typeof(String)),
                                         new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(Torravan.Desktop.Modules.Windows.WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }
            }
        }
        public String ToolTipButtonIMAccept
        {
            get
            {
                if (IsAwaitingAutoAnswerTimer)
                {
                    // Same shape again, using IM resource keys and fallbacks.
                    return String.Format("{0}  {1}",
                                         String.Format((String)Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptIMTimerTooltip", "Text", "Accept the instant message ({0})", typeof(String)),
                                                       new Torravan.Desktop.WPFCommon.TimeSpanConverter().Convert(AutoAnswerTimeLeft, null, "{1:D2}:{2:D2}", null) as String),
                                         new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(Torravan.Desktop.Modules.Windows.WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }
                else
                {
                    return String.Format("{0}  {1}", Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Windows.ToasterWindow.ButtonAcceptIMTooltip", "Text", "Accept the instant message", typeof(String)),
                                         new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(Torravan.Desktop.Modules.Windows.WindowsOptions.Default.ShortcutToasterAccept, null, null, null));
                }
            }
        }

        #endregion
    }
}
