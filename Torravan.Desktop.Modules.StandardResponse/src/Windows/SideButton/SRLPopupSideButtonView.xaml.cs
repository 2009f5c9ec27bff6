/*
 * Side button that asks the interaction container manager to show ResponsesView in the main
 * toolbar for the current case. Its toggle is reset as soon as it becomes checked, so it never
 * stays pressed. Create reads the case from Context, and Destroy has nothing to release.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.StandardResponse.Windows.SideButton
{
	public partial class SRLPopupSideButtonView : ISRLPopupSideButtonView
	{
		private readonly IUnityContainer container;

		/// <summary>
		/// Initializes a new instance of the <see cref="SRLPopupSideButtonView"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="viewModel">The view model.</param>
		public SRLPopupSideButtonView(IUnityContainer container, ISRLPopupSideButtonViewModel viewModel)
		{
			this.container = container;
			Model = viewModel;

			InitializeComponent();

			Width = Double.NaN;
			Height = Double.NaN;
		}

		#region Public methods

		public object Context { get; set; }

		public void Create()
		{
			// Context must be a string-keyed dictionary whose "Case" entry is an ICase; clicks use
			// that case's CaseId.
			Model.Case = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;
		}

		public void Destroy()
		{
		}
		#endregion

		#region Public properties

		public ISRLPopupSideButtonViewModel Model
		{
			get { return DataContext as ISRLPopupSideButtonViewModel; }
			set { DataContext = value; }
		}

		#endregion

		public int SortIndex
		{
			get { return 20; }
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// The manager is resolved from the container on every click.
			container.Resolve<IManagerInteractionContainer>().ShowCaseViewInMainToolBar(Model.Case.CaseId, "ResponsesView");
		}
		private void responsesSideButton_Checked(object sender, RoutedEventArgs e)
		{
			bool? b = this.responsesSideButton.IsChecked;
			if (b.HasValue)
			{
				// Unchecking immediately means a checked state never persists.
				if (this.responsesSideButton.IsChecked.Value)
				{
					this.responsesSideButton.IsChecked = false;
				}
			}
		}

	}
}
