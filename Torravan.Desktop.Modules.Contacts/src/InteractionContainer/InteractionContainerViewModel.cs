using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Holds the case the contact container and its side buttons act on, and decides for each
    /// case whether they are shown.
    /// </summary>
    public class InteractionContainerViewModel : IInteractionContainerViewModel, IInteractionContainerPopupSideButtonViewModel, INotifyPropertyChanged
    {
        private ICase theCase;

        public ICase Case
        {
            get { return theCase; }
            set
            {
                if (theCase != value)
                {
                    theCase = value;
                    OnPropertyChanged("Case");
                }
            }
        }

        /// <summary>
        /// The contact container is shown for a case when the contact server is connected and the
        /// options of its main interaction allow contacts with their history or information.
        /// </summary>
        public static bool InteractionContainerViewModelCondition(ref object context)
        {
            ICase theCase = (context as IDictionary<string, object>).TryGetValue("Case") as ICase;
            if (theCase == null)
                return false;
            IContactService service = ContainerAccessPoint.Container.Resolve<IContactService>();
            if (service == null || !service.IsConnected)
                return false;
            ContactsOptions options = ContactsOptions.GetContextualInstance(theCase.MainInteraction);
            return options.Task["InteractionWorkspace.Contacts.canUse"]
                && (options.Task["InteractionWorkspace.Contacts.canUseContactHistory"] || options.Task["InteractionWorkspace.Contacts.canUseContactInformation"]);
        }

        /// <summary>
        /// The popup side button opens the same container, so it follows the same rule.
        /// </summary>
        public static bool InteractionContainerPopupSideButtonCondition(ref object context)
        {
            return InteractionContainerViewModelCondition(ref context);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Case of the popup side button; the same holder as the container's.
    /// </summary>
    public class InteractionContainerPopupSideButtonViewModel : InteractionContainerViewModel
    {
    }
}
