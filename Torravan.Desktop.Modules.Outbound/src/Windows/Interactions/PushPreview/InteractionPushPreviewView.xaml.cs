/*
 * WPF user control for the push preview interaction. The view model passed to the constructor
 * becomes the data context. Create asks the view manager to fill the push preview custom-info
 * region, and Destroy removes all views from that region again. RegionManager and Context are
 * plain settable properties.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Services;
using System.Windows.Controls;
using System;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.PushPreview
{
    public partial class InteractionPushPreviewView : UserControl, IInteractionPushPreviewView
    {
        private const string CUSTOM_VIEW_NAME = "CustomInfoOutboundPushPreviewInteractionRegion";
        private readonly IViewManager viewManager;
        
        public InteractionPushPreviewView(IInteractionPushPreviewViewModel viewModel,
									  IViewManager viewManager)
        {
            Model = viewModel;
            this.viewManager = viewManager;

            InitializeComponent();

            // NaN means Auto in WPF. Setting it after InitializeComponent replaces any size given
            // in the XAML.
            Width = Double.NaN;
            Height = Double.NaN;
        }

        #region IView Members

        public IRegionManager RegionManager { get; set; }
        public Object Context { get; set; }
        public void Create()
        {
			viewManager.InstantiateViewsInRegion(this, CUSTOM_VIEW_NAME);
		}

        public void Destroy()
        {
            viewManager.RemoveAllViewsInRegion(this, CUSTOM_VIEW_NAME);
        }

        public IInteractionPushPreviewViewModel Model
        {
            // Returns null when the data context holds anything other than this view model
            // interface.
            get { return DataContext as IInteractionPushPreviewViewModel; }
            set { DataContext = value; }
        }
        #endregion
    }
}
