/*
 * Hosts the mouse-over detail panel for a work item. The constructor stores the injected view
 * model as DataContext so XAML bindings resolve against it. Create later reads the "Interaction"
 * entry from the Context dictionary and hands it to that model, so Context must be assigned before
 * Create runs. Destroy has nothing to undo.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemMouseOverDetailView
{
	/// <summary>
	/// Логика взаимодействия для WorkItemMouseOverDetailView.xaml
	/// </summary>
	public partial class WorkItemMouseOverDetailView : UserControl, IWorkItemMouseOverDetailView
	{
		#region Public Constructors

		public WorkItemMouseOverDetailView(IWorkItemMouseOverDetailViewModel viewModel)
		{
			this.Model = viewModel; 

			InitializeComponent();
			// NaN is WPF's Auto size, so the control takes its size from its content and layout
			// slot.
			this.Width = double.NaN;
			this.Height = double.NaN;
		}

		#endregion Public Constructors

		#region Public Properties

		public object Context { get; set; }

		#endregion Public Properties

		#region Public Methods

        public void Create()
		{
			IDictionary<string, object> context = Context as IDictionary<string, object>;
			// When Context is not a string-keyed dictionary the cast yields null, and the model's
			// Interaction is left unchanged.
			if (context != null)
			{
				Model.Interaction = context.TryGetValue("Interaction") as IInteraction;
			}
		}
		public void Destroy()
		{

		}

		#endregion Public Methods

		#region Public Properties

		public IWorkItemMouseOverDetailViewModel Model
		{
			// Returns null if the DataContext has since been replaced with an object of another
			// type.
			get { return DataContext as IWorkItemMouseOverDetailViewModel; }
			set { DataContext = value; }
		}

		#endregion Public Properties
	}
}
