/*
 * A UserControl showing bundle details on mouse-over. The constructor sets the view model as
 * DataContext before loading the XAML and sizes the control to its content. Create copies the
 * "Bundle" entry of the Context dictionary into the model; Destroy releases nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    /// <summary>
    /// Interaction logic for BundleMouseOverDetailViewView.xaml
    /// </summary>
    public partial class BundleMouseOverDetailViewView : UserControl, IBundleMouseOverDetailView
    {
        #region Constructor
        public BundleMouseOverDetailViewView(IBundleMouseOverDetailViewModel viewModel)
        {
            Model = viewModel;

            InitializeComponent();

            this.Width = Double.NaN;
            this.Height = Double.NaN;
        }
        #endregion

        #region IBundleMouseOverDetailView interface
        public object Context { get; set; }
        public void Create()
        {
            IDictionary<string, object> _context = Context as IDictionary<string, object>;

            // Create expects Context to be a dictionary; the cast yields a null bundle when the
            // entry is not an IInteractionsBundle.
            IInteractionsBundle bundle = _context.TryGetValue("Bundle") as IInteractionsBundle;
            Model.Bundle = bundle;
        }
        public void Destroy()
        {
        }
        #endregion

        /// <summary>
        /// A typed view of DataContext that returns null if DataContext holds another type.
        /// </summary>
        public IBundleMouseOverDetailViewModel Model
        {
            get
            {
                return this.DataContext as IBundleMouseOverDetailViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }
    }
}
