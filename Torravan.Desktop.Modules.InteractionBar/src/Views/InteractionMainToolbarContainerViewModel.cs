/*
 * View model for the toolbar container. It holds the Unity container, the command manager and a
 * child logger, and has empty Initialize and Release methods. PropertyChanged is raised through
 * OnPropertyChanged, which does nothing when no handler is attached.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.InteractionBar.Helper;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{

    public class InteractionMainToolbarContainerViewModel : IInteractionMainToolbarContainerViewModel
    {
        private readonly IUnityContainer container;
        private readonly ICommandManager commandManager;
        private readonly ILogger log;


        #region Constructor and Initialize&RegisterViewWithDataContext
        public InteractionMainToolbarContainerViewModel(ILogger log, IUnityContainer container, ICommandManager commandManager)
        {
            this.container = container;
            this.commandManager = commandManager;
            // Child logger named after this class, kept for the lifetime of the view model.
            this.log = log.CreateChildLogger("InteractionMainToolbarContainerViewModel");

            log.Debug("InteractionMainToolbarContainerViewModel()");
        }

        /// <summary>
        /// Initialize and Release are empty, so calling them in any order has no effect.
        /// </summary>
        public void Initialize()
        {
        }

        public void Release()
        {
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			// The null check drops the notification when no subscriber is attached.
			if (null != PropertyChanged)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
