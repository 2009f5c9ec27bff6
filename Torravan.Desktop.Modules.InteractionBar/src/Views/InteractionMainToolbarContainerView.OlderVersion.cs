/*
 * Toolbar container control that exposes its injected view model through DataContext. Create and
 * Destroy are empty, so populating the region depends on the view manager entries added elsewhere
 * in this module.
 */
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
	public partial class InteractionMainToolbarContainerView : UserControl, IInteractionMainToolbarContainerView
    {
        #region Constructor and Initialize&RegisterViewWithDataContext
        public InteractionMainToolbarContainerView(IInteractionMainToolbarContainerViewModel viewModel, IViewManager viewManager)
        {
            // The model is set before InitializeComponent, so bindings created from the XAML
            // already find their DataContext.
            Model = viewModel;
          
            InitializeComponent();
        }
        #endregion

        public object Context
        { get; set; }

        public void Create()
        {
        }

        public void Destroy()
        {
        }

        public IInteractionMainToolbarContainerViewModel Model
        {
            // Reads DataContext back with as, so it returns null if DataContext has since been set
            // to something of another type.
            get { return DataContext as IInteractionMainToolbarContainerViewModel; }
            set { DataContext = value; }
        }
    }
}
