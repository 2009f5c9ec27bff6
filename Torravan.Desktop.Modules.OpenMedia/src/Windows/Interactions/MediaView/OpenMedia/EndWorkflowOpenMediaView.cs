/*
 * A WPF window for the end of an open-media workflow, whose view model is stored as its
 * DataContext. Create registers the window with the theme manager resolved from the container, and
 * Destroy unregisters it, so the two calls are meant to be paired around the window's lifetime.
 * Pressing the left mouse button on the bordering element lets the user drag the window.
 */
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.OpenMedia
{
	/// <summary>
	/// Interaction logic for EndWorkflowOpenMediaView.xaml
	/// </summary>
	public partial class EndWorkflowOpenMediaView : CustomWindow, IEndWorkflowOpenMediaView
	{
		private readonly IUnityContainer container;
		private readonly IViewManager viewManager;
		private ILogger log;

		public EndWorkflowOpenMediaView(IUnityContainer container,
										IEndWorkflowOpenMediaViewModel endWorkflowOpenMediaViewModel,
										IViewManager viewManager,
										ILogger log)
		{
			this.container = container;
			this.viewManager = viewManager;
			this.Model = endWorkflowOpenMediaViewModel;
			this.log = log.CreateChildLogger("EndWorkflowOpenMediaView"); ;

			log.Debug("EndWorkflowOpenMediaView()");

			InitializeComponent();

			// Width and Height set to NaN mean Auto in WPF, so after InitializeComponent the
			// window sizes itself to its content rather than to any fixed size from the XAML.
			Width = double.NaN;
			Height = double.NaN;
		}

		public IRegionManager RegionManager { get; set; }
		public object Context { get; set; }

		public void Create()
		{
			container.Resolve<Torravan.Desktop.Infrastructure.Theming.IThemeManager>().Register(this);
		}

		public void Destroy()
		{
			container.Resolve<Torravan.Desktop.Infrastructure.Theming.IThemeManager>().Unregister(this);
		}

		public IEndWorkflowOpenMediaViewModel Model
		{
			// The getter returns null whenever DataContext holds something that does not implement
			// the view model interface, including before any model is assigned.
			get { return DataContext as IEndWorkflowOpenMediaViewModel; }
			set { DataContext = value; }
		}

		private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// DragMove only works while the left button is held down, which is why it is called
			// from this left-button-down handler.
			this.DragMove();
		}

		private void ButtonClose_Click(object sender, RoutedEventArgs e)
		{
		}
	}
}
