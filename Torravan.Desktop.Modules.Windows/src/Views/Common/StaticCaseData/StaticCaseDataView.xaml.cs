/*
 * Builds a read-only panel of static case data. Create fills two named regions through the view
 * manager and hands the shared view model to the generic data views found there; the view model is
 * also this control's DataContext. It then takes a case id from the Context dictionary and loads
 * the model. Destroy clears the same two regions and unloads the model. Context must be set before
 * Create, because it is read only at that point.
 */
using System;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData;
using System.Collections.Generic;
using System.Windows.Data;

namespace Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData
{
    /// <summary>
    /// Interaction logic for StaticCaseDataView.xaml
    /// </summary>
    public partial class StaticCaseDataView : UserControl, IStaticCaseDataView
    {
        #region Private Members

        /// <summary>
        /// The view manager object
        /// </summary>
        private readonly IViewManager viewManager;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the region manager.
        /// </summary>
        /// <value>The region manager.</value>
        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager
        {
            get; set;
        }

        /// <summary>
        /// Gets the <see cref="Context"/> for the view, which could be a <see cref="IDictionary{String,Object}"/>.
        /// </summary>
        /// <value>The context.</value>
        public object Context
        {
            // Read only inside Create, so changing it afterwards has no effect until Create runs
            // again.
            get; set;
        }

        #endregion

        #region	Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="StaticCaseDataView"/> class.
        /// </summary>
        public StaticCaseDataView(IStaticCaseDataViewModel viewModel, IViewManager viewManager)
        {
            // Model is stored as the DataContext, so XAML bindings created by InitializeComponent
            // resolve against this view model.
            this.Model = viewModel;
            this.viewManager = viewManager;
            this.InitializeComponent();

            // NaN width and height make WPF size the control automatically instead of fixing its
            // size.
            Width = double.NaN;
            Height = double.NaN;
        }
        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            InstantiatedViews instantiatedViews = this.viewManager.InstantiateViewsInRegion(this, "StaticCaseDataRegion");
            InstantiatedView instantiatedView = instantiatedViews.GetViewByName("StaticCaseDataView");

            // If the region has no view named "StaticCaseDataView", this section is skipped and
            // the model still loads below.
            if (instantiatedView != null)
            {
                IGenericDataView genericDataView = instantiatedView.View as IGenericDataView;
                if (genericDataView != null)
                {
                    // ReadOnly is set before the model reaches the generic view, so the view
                    // starts in read-only mode.
                    Model.ReadOnly = true;
                    genericDataView.Model = Model;
                }
            }

            InstantiatedViews instantiatedDispositionCodeViews =
                this.viewManager.InstantiateViewsInRegion(this, "StaticDispositionCodeRegion");
            InstantiatedView instantiatedDispositionCodeView =
                instantiatedDispositionCodeViews.GetViewByName("StaticDispositionCodeView");

            if (instantiatedDispositionCodeView != null)
            {
                IGenericDataView genericDataView = instantiatedDispositionCodeView.View as IGenericDataView;
                if (genericDataView != null)
                {
                    Model.ReadOnly = true;
                    // The default items source is swapped before the model is assigned, so this
                    // view lists the model's ListOfDispositionCode.
                    genericDataView.ChangeDefaultItemsSource(new Binding("ListOfDispositionCode"));
                    genericDataView.Model = Model;
                }
            }

            // When Context is not a string-keyed dictionary, CaseId keeps whatever value it
            // already had.
            if (this.Context is IDictionary<String, Object>)
            {
                // The "Case" entry takes priority. The "as" cast gives null when the value is not
                // an ICase, which falls through to the interaction branch.
                ICase aCase = (this.Context as IDictionary<String, Object>).TryGetValue("Case") as ICase;

                if (aCase != null)
                {
                    Model.CaseId = aCase.CaseId;
                }
                else
                {
                    IInteraction inter = (this.Context as IDictionary<String, Object>).TryGetValue("Interaction") as IInteraction;
                    if (inter != null)
                    {
                        // With no case present, the interaction's id is used as the case id.
                        Model.CaseId = inter.InteractionId;
                    }
                }
            }


            // Load runs even when neither a case nor an interaction supplied an id.
            Model.Load();
        }
        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            // Clears the regions filled in Create before unloading the model.
            this.viewManager.RemoveAllViewsInRegion(this, "StaticCaseDataRegion");
            this.viewManager.RemoveAllViewsInRegion(this, "StaticDispositionCodeRegion");
            Model.Unload();
        }

        #endregion

        #region	Public Properties

        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        /// <value>The Model.</value>
        public IStaticCaseDataViewModel Model
        {
            // Returns null if the DataContext has been replaced by an object that is not an
            // IStaticCaseDataViewModel.
            get { return this.DataContext as IStaticCaseDataViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Gets the index of the sort.
        /// </summary>
        /// <value>The index of the sort.</value>
        public int SortIndex
        {
            // A fixed value that does not depend on any state.
            get { return 30; }
        }

        #endregion

    }
}
