using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.Common.Utilities.ContactDetailUtilities;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.WfmAdherence;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Contacts;
using Torravan.Desktop.Modules.Core.Model.Resources;
using Torravan.Desktop.Modules.Core.Model.Workbins;
using Torravan.Desktop.Modules.Core.Modules.InteractionWorkspace.DataAssembling.StructView.XML;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.Activity.Entities;
using Torravan.Desktop.Modules.Windows.Common.Utility;
using Torravan.Desktop.Modules.Windows.Controls.Activity;
using Torravan.Desktop.Modules.Windows.Controls.Globalization;
using Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.CommandAssembler;
using Torravan.Desktop.Modules.Windows.Controls.Views.Workbins.ViewModel;
using Torravan.Desktop.Modules.Windows.Controls.VirtualList.Sorting;
using Torravan.Desktop.Modules.Windows.Services.Lucene.Common;
using Torravan.Desktop.Modules.Windows.Services.Lucene.Services;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Contacts;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Unity;
using PopupEventArgs = Torravan.Desktop.Infrastructure.Controls.PopupControl.PopupEventArgs;
using ActivityManager = Torravan.Desktop.Modules.Windows.Controls.Activity.ActivityManager;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
	/// <summary>
	/// User control WorkbinsView
	/// </summary>
	public partial class WorkbinsView : UserControl, IWorkbinsView
	{
		/// <summary>
		/// Gets or sets the Search maximum height.
		/// </summary>
		public double SearchMaxHeight { get; set; }
		/// <summary>
		/// Registered under the name SearchMaxHeight with a default of double.NaN rather than zero.
		/// </summary>
		private static readonly DependencyProperty SearchMaxHeightProperty =
			DependencyProperty.Register("SearchMaxHeight", typeof(double), typeof(WorkbinsView), new UIPropertyMetadata(double.NaN));

		/// <summary>
		/// Signature for loading detail of one interaction, given its content.
		/// </summary>
		private delegate void LoadInteractionDetailDelegate(IIWInteractionContent interactionContent);

		/// <summary>
		/// Signature for loading a page of filtered items: nbElements items from startElementIndex
		/// in the snapshot identified by snapshotId, for example start 40 and count 20.
		/// </summary>
		private delegate void LoadInteractionsFilterContentDelegate(int snapshotId, int startElementIndex, int nbElements);

		private delegate void SelectLastSelectedInteractionInWorkbinDelegate();

		/// <summary>
		/// Takes a single untyped state object, so it can be called with whatever the caller
		/// passes.
		/// </summary>
		private delegate void ShowDetailSelectedInteractionDelegate(object state);
	}
}
