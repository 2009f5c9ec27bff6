/*
 * Hosts the outbound pull preview interaction as a WPF user control. The constructor makes the
 * given view model the data context and lets layout choose the size. Create asks the view manager
 * to fill the custom-info region named below, and Destroy removes all views from that same region.
 * RegionManager and Context are plain settable properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.OutboundPreview
{
    /// <summary>
    /// Interaction logic for InteractionOutboundPreviewView.xaml
    /// </summary>
    public partial class InteractionOutboundPreviewView : UserControl, IInteractionOutboundPreviewView
    {
        private const string CUSTOM_VIEW_NAME = "CustomInfoOutboundPullPreviewInteractionRegion";
        private readonly IViewManager viewManager;
        
        public InteractionOutboundPreviewView(InteractionOutboundPreviewViewModel viewModel, IViewManager viewManager)
        {
            Model = viewModel;
            this.viewManager = viewManager;

            InitializeComponent();

            // NaN is WPF's Auto size. Setting it after InitializeComponent replaces any fixed size
            // from the XAML, so layout decides the control's size.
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

        public InteractionOutboundPreviewViewModel Model
        {
            // Bindings in the XAML resolve against this object. The getter returns null when the
            // data context holds anything other than this view model type.
            get { return DataContext as InteractionOutboundPreviewViewModel; }
            set { DataContext = value; }
        }
        #endregion
    }
}
