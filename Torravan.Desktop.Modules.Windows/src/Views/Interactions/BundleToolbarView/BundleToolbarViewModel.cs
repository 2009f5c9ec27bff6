/*
 * A view model for the bundle toolbar holding the current bundle and button style. Both raise
 * PropertyChanged only when a different value is assigned, so bindings refresh only on real
 * changes. Load subscribes to collection changes on the bundle's interactions, and Unload removes
 * that subscription. Load needs Bundle to be set and its Interactions to implement
 * INotifyCollectionChanged. Calls should come in pairs with the same Bundle between them, or the
 * first collection stays subscribed.
 */
using System.ComponentModel;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon.Controls;
using System.Collections.Specialized;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleToolbarView
{
    internal class BundleToolbarViewModel : IBundleToolbarViewModel, IButtonStyle
    {
        private readonly IUnityContainer container;
        private readonly ICommandManager commandManager;
        private readonly ILogger log;

        private IInteractionsBundle bundle;
        private ButtonStyle buttonStyle;

        public BundleToolbarViewModel(ILogger log,
            IUnityContainer container,
            ICommandManager commandManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("BundleToolbarViewModel");
            log.Debug("BundleToolbarViewModel()");
            this.commandManager = commandManager;
        }

        public IInteractionsBundle Bundle
        {
            get
            {
                return bundle;
            }

            set
            {
                // Setting the same instance again raises no notification.
                if (bundle != value)
                {
                    bundle = value;
                    OnPropertyChanged("Bundle");
                }
            }
        }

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

        /// <summary>
        /// Subscribes on the collection of the bundle current at this moment.
        /// </summary>
        public void Load()
        {
            (this.Bundle.Interactions as INotifyCollectionChanged).CollectionChanged += BundleToolbarViewModel_CollectionChanged;
        }

        /// <summary>
        /// Only removes the handler if Bundle is still the collection's owner from Load.
        /// </summary>
        public void Unload()
        {
            (this.Bundle.Interactions as INotifyCollectionChanged).CollectionChanged -= BundleToolbarViewModel_CollectionChanged;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers, nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members


        void BundleToolbarViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

    }
}
