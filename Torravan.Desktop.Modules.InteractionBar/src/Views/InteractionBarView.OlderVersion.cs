/*
 * Code-behind for the interaction bar control: it builds the XAML content, lets WPF size it
 * through NaN width and height, and leaves Create and Destroy empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
	/// <summary>
	/// Interaction logic for InteractionBarView.xaml
	/// </summary>
	public partial class InteractionBarView
		: UserControl, IInteractionBarView
	{
		public InteractionBarView()
		{
			this.InitializeComponent();
			this.Width = Double.NaN;
			this.Height = Double.NaN;
		}

		public object Context
		{ get; set; }

		public void Create()
		{
		}

		public void Destroy()
		{
		}
	}
}
