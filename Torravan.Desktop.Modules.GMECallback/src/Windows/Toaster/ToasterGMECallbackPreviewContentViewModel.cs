/*
 * Backs the preview toaster with change-notifying properties: the interaction, the invitation
 * timeout, and the auto-close flag and time left that the content view writes during its
 * countdown. The setters for the interaction, timeout and flag raise PropertyChanged only when the
 * value changes. AutoCloseTimeLeft raises it on every set, so each tick refreshes bound text even
 * when the value repeats. Initialize does nothing, and Release only logs.
 */
using System;
using System.ComponentModel;

using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Toaster
{
    public class ToasterGMECallbackPreviewContentViewModel : IToasterGMECallbackPreviewContentViewModel, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;

        private IInteractionGMECallbackPreview interaction;
        private int invitationTimeout = 0;
        private bool        isAwaitingAutoCloseTimer;
        private TimeSpan    autoCloseTimeLeft;

        public IInteractionGMECallbackPreview Interaction
        {
            get { return interaction; }
            set
            {
                // For an interface type, != compares references, so assigning the same object
                // again raises no notification.
                if (interaction != value)
                {
                    interaction = value;
                    OnPropertyChanged("Interaction");
                }
            }
        }
        public int InvitationTimeout
        {
            get { return invitationTimeout; }
            set
            {
                if (invitationTimeout != value)
                {
                    invitationTimeout = value;
                    OnPropertyChanged("InvitationTimeout");
                }
            }
        }
        #region PROPERTY TIMEOUT
        public bool IsAwaitingAutoCloseTimer
        {
            get { return isAwaitingAutoCloseTimer; }
            set
            {
                if (isAwaitingAutoCloseTimer != value)
                {
                    isAwaitingAutoCloseTimer = value;
                    OnPropertyChanged("IsAwaitingAutoCloseTimer");
                }
            }
        }
        public TimeSpan AutoCloseTimeLeft
        {
            get { return autoCloseTimeLeft; }
            set
            {
                autoCloseTimeLeft = value;
                OnPropertyChanged("AutoCloseTimeLeft");
            }
        }
        #endregion


        public ToasterGMECallbackPreviewContentViewModel(IUnityContainer container, ILogger logger)
        {
            this.container = container;
            log = logger.CreateChildLogger("ToasterGMECallbackPreviewContentViewModel");
        }

        #region IToasterViewModel members
        public void Initialize()
        {

        }
        public void Release()
        {
            log.Debug("[.GMECallback.] Release");
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The names passed in are string literals, and they must match the property names exactly
        /// for WPF bindings to refresh.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
