/*
 * A WPF user control that hosts callback information inside a contact detail view. The injected
 * view model becomes the DataContext, so Model is a typed read of that DataContext. Create fills
 * the "ContactDetailCallbackInformationRegion" and, when its named view is a generic data view,
 * gives it this same view model in read-only mode before loading. Destroy empties the region and
 * unloads the model. CreateDetailDocument forwards an interaction to the model so it can build its
 * rows.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;

namespace Torravan.Desktop.Modules.Callback.Windows.History
{
    /// <summary>
    /// Interaction logic for CallbackContactDetailContentView.xaml
    /// </summary>
    public partial class CallbackContactDetailContentView : UserControl, ICallbackContactDetailContentView, INotifyPropertyChanged
    {
        private readonly IViewManager viewManager;
        private readonly ILogger log;

        public CallbackContactDetailContentView(ICallbackContactDetailContentViewModel viewModel, IViewManager viewManager, ILogger log)
		{
            this.log = log.CreateChildLogger("CallbackContactDetailContentView");
			this.log.Debug("CallbackContactDetailContentView()");
            Model = viewModel;
            this.viewManager = viewManager;
			InitializeComponent();
            // NaN lets WPF size the control to its content and container instead of a fixed width
            // and height.
            Width = Double.NaN;
            Height = Double.NaN;
		}

        public ICallbackContactDetailContentViewModel Model
        {
            // Returns null if the DataContext is replaced with something that is not this view
            // model type.
            get { return DataContext as ICallbackContactDetailContentViewModel; }
            set { DataContext = value; }
        }

        public void CreateDetailDocument(IIWInteractionContent interactionContent)
        {
            Model.CreateDetailDocument(interactionContent);
        }

        /// <summary>
		/// Gets or sets the context.
		/// </summary>
		/// <value>The context.</value>
		public object Context { get; set; }

        /// <summary>
        /// Creates the callback information view.
        /// </summary>
        public void Create()
        {
            log.Debug("[.Callback.Info.] Create... ");
            InstantiatedViews instantiatedViews = this.viewManager.InstantiateViewsInRegion(this, "ContactDetailCallbackInformationRegion");
            InstantiatedView instantiatedView = instantiatedViews.GetViewByName("ContactDetailCallbackInformationView");
            if (instantiatedView != null)
            {
                log.Debug("[.Callback.Info.] Create... instantiatedView != null");
                var genericDataView = instantiatedView.View as IGenericDataView;
                if (genericDataView != null)
                {
                    log.Debug("[.Callback.Info.] Create... instantiatedView != null... genericDataView != null init its Model !!");
                    // Read-only is set before the model is attached, so the generic view starts
                    // with no editable rows.
                    Model.ReadOnly = true;
                    // The cast requires the view model to also implement IGenericDataViewModel;
                    // otherwise it throws InvalidCastException.
                    genericDataView.Model = (IGenericDataViewModel)Model;
                }
            }
            // Load runs whether or not the inner view was found.
            Model.Load();
        }

        /// <summary>
        /// Destroys the callback information view.
        /// </summary>
        public void Destroy()
        {
            this.viewManager.RemoveAllViewsInRegion(this, "ContactDetailCallbackInformationRegion");
            Model.Unload();
        }

        /// <summary>
        /// Occurs when property values are changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
