using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// View model for the interactions window.
    /// </summary>
    internal class InteractionsWindowViewModel : IInteractionsWindowViewModel, INotifyPropertyChanged
    {
        #region Fields
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        private bool isClosingWindow;
        private bool isClosingWindowByX;
        private ICaseController activeCaseController;
        #endregion

        /// <summary>
        /// Build a new instance that uses the specified container to retrieve objects by dependencies.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="log"></param>
        /// <param name="viewManager"></param>
        /// <param name="agent"></param>
        /// <param name="applicationCore"></param>
        public InteractionsWindowViewModel(IUnityContainer container,
                                           ILogger log,
                                           IViewManager viewManager,
                                           IAgent agent,
                                           IApplicationCore applicationCore)
        {
            this.container = container;
            this.viewManager = viewManager;
            // Logs through a child logger named after this class.
            this.log = log.CreateChildLogger("InteractionsWindowViewModel");
            this.log.Debug("InteractionsWindowViewModel()");

            Agent = agent;
            ApplicationCore = applicationCore;

            // Starts empty, so CanClose returns true until a case controller is added. Entries are
            // added and removed through the public dictionary.
            CaseControllerByCaseId = new Dictionary<string, ICaseController>();
        }

        #region Public Member

        /// <summary>
        /// Application core.
        /// </summary>
        public IApplicationCore ApplicationCore
        {
            get;
            private set;
        }

        /// <summary>
        /// Agent object.
        /// </summary>
        public IAgent Agent
        {
            get;
            private set;
        }

        /// <summary>
        /// UID of the Window.
        /// </summary>
        public string Uid
        {
            get;
            set;
        }

        /// <summary>
        /// Closure is allowed or not.
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            // Closing is allowed only when no case controller remains.
            if (CaseControllerByCaseId.Count == 0)
            {
                return true; //there is no information to lost when we close the window
            }

            return false;
        }

        /// <summary>
        /// One case controller by call.
        /// </summary>
        public IDictionary<string, ICaseController> CaseControllerByCaseId
        {
            get; private set;
        }

        /// <summary>
        /// Control the case ID attached to the window.
        /// </summary>
        /// <param name="caseId"></param>
        /// <returns></returns>
        public bool HasCaseId(string caseId)
        {
            // Null and empty ids are never treated as attached.
            if (string.IsNullOrEmpty(caseId))
            {
                return false;
            }
            return CaseControllerByCaseId.ContainsKey(caseId);
        }

        /// <summary>
        /// Returns all the cases ID from the window.
        /// </summary>
        /// <returns></returns>
        public IList<string> GetCaseIdOfWindow()
        {
            // Returns a copy of the keys, so callers can iterate it while cases are added or
            // removed.
            return new List<string>(CaseControllerByCaseId.Keys);
        }


        public ICaseController GetCaseControllerByCaseId(string caseId)
        {
            ICaseController caseController;
            // The null check is needed because Dictionary.TryGetValue throws on a null key.
            if (caseId != null && CaseControllerByCaseId.TryGetValue(caseId, out caseController))
            {
                return caseController;
            }
            return null;
        }

        /// <summary>
        /// Checks if the window refer an InteractionID.
        /// </summary>
        /// <param name="interactionId"></param>
        /// <returns></returns>
        public bool HasInteractionId(string interactionId)
        {
            // Linear search through every case; the first controller listing the id answers true.
            foreach (var caseController in CaseControllerByCaseId.Values)
            {
                if (caseController.InteractionIds.Contains(interactionId))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// True if this window is used to communicate with a supervisor or if IsInternalCommunicationWindows = true.
        /// InteractionExtension.CanSendInformation return false otherwise
        /// </summary>
        public bool IsInternalCommunicationWindows
        {
            get;
            set;
        }

        /// <summary>
        /// Indicate that the window is being closed
        /// </summary>
        public bool IsClosingWindow
        {
            get
            {
                return isClosingWindow;
            }
            set
            {
                // Change notifications are raised only when the value actually changes.
                if (isClosingWindow != value)
                {
                    isClosingWindow = value;
                    OnPropertyChanged("IsClosingWindow");
                }
            }
        }

        /// <summary>
        /// Indicate that the window is being closed by its close button
        /// </summary>
        public bool IsClosingWindowByX
        {
            get
            {
                return isClosingWindowByX;
            }
            set
            {
                if (isClosingWindowByX != value)
                {
                    isClosingWindowByX = value;
                    OnPropertyChanged("IsClosingWindowByX");
                }
            }
        }

        /// <summary>
        /// Active Tab View.
        /// </summary>
        public ICaseController ActiveCaseController
        {
            get
            {
                return activeCaseController;
            }
            set
            {
                if (value != activeCaseController)
                {
                    activeCaseController = value;
                    OnPropertyChanged("ActiveCaseController");
                }
            }
        }

        #endregion

        #region Base implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        protected void OnPropertyChanged(string propertyName)
        {
            // Copied to a local first so that an unsubscribe between the null check and the call
            // cannot leave a null handler.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
