/*
 * View model bound as DataContext by ToasterWindow. It holds the interaction being toasted and a
 * case-data model, and raises PropertyChanged when either setter receives a different reference.
 * The constructor keeps the container, the interaction manager, a child logger and the application
 * core. ToasterWindow reads ApplicationCore.Agent for its title and sets Interaction during its
 * Create step.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
	internal class ToasterViewModel : IToasterViewModel
	{
		#region Private Members
		private readonly IUnityContainer container;
		private readonly ILogger log;
		private readonly IInteractionManager interactionManager;
		private IInteraction interaction;
		private ICaseDataViewModel caseDataPresentationModel;
		#endregion
		#region Public Accessors

		public ICaseDataViewModel CaseDataPresentationModel
		{
			get { return caseDataPresentationModel; }
			set
			{
				// Reference comparison: assigning the same instance raises no event, so bindings
				// are not refreshed for nothing.
				if (caseDataPresentationModel != value)
				{
					caseDataPresentationModel = value;
					OnPropertyChanged("CaseDataPresentationModel");
				}
			}
		}

		public IInteraction Interaction
		{
			get { return interaction; }
			set
			{
				// Same rule as above. ToasterWindow assigns this from its Context and then
				// subscribes to the interaction's own PropertyChanged.
				if (interaction != value)
				{
					interaction = value;
					OnPropertyChanged("Interaction");
				}
			}
		}


		#endregion Public Accessors

		#region Constructors

		public ToasterViewModel(IUnityContainer container, ILogger log, IRegionManager regionManager, IInteractionManager interactionManager, ICommandManager commandManager, IApplicationCore applicationCore)
		{
			this.container = container;

			this.interactionManager = interactionManager;

			// The child logger is named ToasterPresentationModel, and that name appears in its log
			// entries.
			this.log = log.CreateChildLogger("ToasterPresentationModel");
			this.log.Debug("ToasterPresentationModel()");
			ApplicationCore = applicationCore;
		}

		#endregion Constructors

		/// <summary>
		/// Set by the constructor. ToasterWindow's constructor reads Agent.FormattedAgent from it,
		/// so it must be non-null before the window is built.
		/// </summary>
		public IApplicationCore ApplicationCore { get; set; }

		#region IViewModel Members

		public event PropertyChangedEventHandler PropertyChanged;
		// Create the OnPropertyChanged method to raise the event
		protected void OnPropertyChanged(string propertyName)
		{
			// Raising is skipped when no handler is attached.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
