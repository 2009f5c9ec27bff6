/*
 * Adds to the WorkbinsView user control a SearchMaxHeight dependency property of type double, with
 * a default of double.NaN.
 */
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
	/// <summary>
	/// User control WorkbinsView
	/// </summary>
	public partial class WorkbinsView : UserControl, IWorkbinsView
	{
		/// <summary>
		/// Registration runs once, when the type is initialized. Registering the same name again
		/// for the same owner type makes WPF throw.
		/// </summary>
		private static readonly DependencyProperty SearchMaxHeightProperty =
			DependencyProperty.Register("SearchMaxHeight", typeof(double), typeof(WorkbinsView), new UIPropertyMetadata(double.NaN));
	}
}
