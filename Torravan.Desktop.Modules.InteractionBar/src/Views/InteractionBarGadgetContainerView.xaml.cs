/*
 * Hosts the interaction bar inside a gadget. The injected view model becomes the DataContext.
 * Create fills the container region with the bar views, passing the context plus a vertical
 * orientation, and Destroy empties that region. Both do nothing when the show-in-gadget option is
 * off, and that option is read once, when the control is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
	/// <summary>
	/// Interaction logic for InteractionBarGadgetContainerView.xaml
	/// </summary>
	public partial class InteractionBarGadgetContainerView 
		: UserControl, IInteractionBarGadgetContainerView
	{
		public InteractionBarGadgetContainerView(IInteractionBarGadgetContainerViewModel viewModel, IViewManager viewManager)
		{
			this.Model = viewModel;
			this.viewManager = viewManager;
			this.InitializeComponent();
			// NaN sizes let WPF auto-size the control to its content and layout.
			this.Width = Double.NaN;
			this.Height = Double.NaN;
		}

		private IViewManager viewManager;
		/// <summary>
		/// The field initializer runs before the constructor body, so InteractionBarOptions.Default
		/// must already be set when this view is constructed.
		/// </summary>
		private bool showInteractionBarInGadget = InteractionBarOptions.Default.ShowInteractionBarInGadget;

		public object Context
		{ get; set; }

		public void Create()
		{
			if (showInteractionBarInGadget)
			{
				// Context must be an IDictionary<string, object>. If it is null or another type,
				// the cast gives null and the Dictionary constructor throws ArgumentNullException.
				// The copy keeps the caller's dictionary unchanged, but a context that already
				// holds "Orientation" makes the added entry throw ArgumentException.
				this.viewManager.InstantiateViewsInRegion(this, "InteractionBarGadgetContainerRegion", 
					new Dictionary<string, object>(this.Context as IDictionary<string, object>)
					{
						{ "Orientation", "Vertical" }
					});
			}
		}

		public void Destroy()
		{
			if (showInteractionBarInGadget)
			{
				this.viewManager.RemoveAllViewsInRegion(this, "InteractionBarGadgetContainerRegion");
			}
		}

		public IInteractionBarGadgetContainerViewModel Model
		{
			get { return this.DataContext as IInteractionBarGadgetContainerViewModel; }
			set { this.DataContext = (IInteractionBarGadgetContainerViewModel)value; }
		}
	}
}
