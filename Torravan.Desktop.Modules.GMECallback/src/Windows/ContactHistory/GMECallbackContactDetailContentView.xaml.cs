namespace Torravan.Desktop.Modules.GMECallback.Windows.ContactHistory
{
    using System;
    using System.ComponentModel;
    using System.Windows.Controls;

    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.ViewManager;
    using Torravan.Desktop.Modules.Contacts;
    using Torravan.Desktop.Modules.Contacts.ContactDetail;
    using Torravan.Desktop.Modules.Contacts.IWInteraction;
    using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
    using Torravan.Platform.Commons.Logging;

    /// <summary>
    /// This partial class is bound to the xaml file of the same name.
    /// </summary>
    public partial class GMECallbackContactDetailContentView : UserControl, IGMECallbackContactDetailContentView
    {
        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// The view manager.
        /// </summary>
        private readonly IViewManager viewManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="GMECallbackContactDetailContentView"/> class.
        /// </summary>
        /// <remarks>This constructor is called by Unity (Inversion of control container).
        /// 
        /// </remarks>
        /// <param name="log">The logger.</param>
        /// <param name="viewManager">The view manager.</param>
        /// <param name="viewModel">The GMECallback detail view model.</param>
        public GMECallbackContactDetailContentView(
            ILogger log,
            IViewManager viewManager,
            IGMECallbackContactDetailContentViewModel viewModel)
        {
            this.log = log.CreateChildLogger("GMECallbackContactDetailContentView");

            this.log.Debug("GMECallbackContactDetailContentView()");
            
            // The model is set as DataContext before the XAML loads. The Model getter returns null
            // if the DataContext is replaced by another type.
            this.Model = viewModel;
            this.viewManager = viewManager;
            this.InitializeComponent();
            // NaN means automatic size, so the control sizes to its content instead of keeping a
            // fixed width or height.
            Width = Double.NaN;
            Height = Double.NaN;
        }

        #region IView Members
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IGMECallbackContactDetailContentViewModel Model
        {
            get { return this.DataContext as IGMECallbackContactDetailContentViewModel; }
            set { this.DataContext = value; }
        }
        #endregion

        #region IContactDetailContentView Members

        /// <summary>
        /// Requires Model to be non-null. The call is forwarded to the view model, which fills the
        /// case data list and the callback options.
        /// </summary>
        public void CreateDetailDocument(IIWInteractionContent interactionContent)
        {
            this.Model.CreateDetailDocument(interactionContent);
        }
        #endregion

        #region IExtensionView members
        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// This method is called by the view manager when the views are to be created.
        /// </summary>
        public void Create()
        {
          log.Debug( "[.GMECallback.Contact.] Create... ");
            // If the region has no view named "ContactDetailGMECallbackInformationView", or that
            // view is not an IGenericDataView, it does not receive this model. Load still clears
            // the list afterwards.
            InstantiatedViews instantiatedViews = this.viewManager.InstantiateViewsInRegion(this, "ContactDetailGMECallbackInformationRegion");

            // Retrieve the contact detail view.
            InstantiatedView instantiatedView = instantiatedViews.GetViewByName("ContactDetailGMECallbackInformationView");

            if (instantiatedView != null)
            {
                log.Debug("[.GMECallback.Contact.] Create... instantiatedView != null");
                IGenericDataView genericDataView = instantiatedView.View as IGenericDataView;
                if (genericDataView != null)
                {
                  log.Debug("[.GMECallback.Contact.] Create... instantiatedView != null... genericDataView != null init its Model !!");
                  // ReadOnly is set before the model is handed over, so the generic data view
                  // receives a model that is already read-only.
                  this.Model.ReadOnly = true;
                  genericDataView.Model = this.Model;
                }

            }

            // Load the model.
            this.Model.Load();
        }

        /// <summary>
        /// This method is called by the view manager when the views are to be destroyed.
        /// </summary>
        public void Destroy()
        {
            // Region views are removed before the model is unloaded.
            this.viewManager.RemoveAllViewsInRegion(this, "ContactDetailGMECallbackInformationRegion");
            this.Model.Unload();
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Implements the PropertyChanged event of this object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
