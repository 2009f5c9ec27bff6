/*
 * Holds the toolbar's observable list of interaction items, along with the case and controller
 * given through SetModel. AddNode wraps an interaction and its logo in a new item and appends it.
 * RemoveNode deletes the first item whose Interaction is the same reference.
 * InitializeToolbarModel swaps in another collection wholesale, and Release clears the current
 * collection and drops the case and controller.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.ViewManager;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Modules.Windows.Common;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	/// <summary>
	/// MainToolbarInteractionContainerViewModel
	/// </summary>
	public class MainToolbarInteractionContainerViewModel : IMainToolbarInteractionContainerViewModel, INotifyPropertyChanged
	{
		#region Constructors and Destructor

		/// <summary>
		/// Intializes a new instance of the <see cref="MainToolbarInteractionContainerViewModel"/> class.
		/// </summary>
		public MainToolbarInteractionContainerViewModel()
		{
		}

		#endregion

		#region IMainToolbarInteractionContainerViewModel Members

		private ICase model;

		/// <summary>
		/// Starts as an empty collection so AddNode works before InitializeToolbarModel is called.
		/// </summary>
		public ObservableCollection<IInteractionViewItem> ToolbarViewsList { get; private set; } = new ObservableCollection<IInteractionViewItem>();

		public IMainToolbarInteractionsController ParentController { get; private set; }

		public void InitializeToolbarModel(ObservableCollection<IInteractionViewItem> toolbarViewsList)
		{
			// Stores the caller's collection itself, so later AddNode, RemoveNode and Release
			// change that same collection; the notice makes bindings switch to it.
			ToolbarViewsList = toolbarViewsList;
			OnPropertyChanged("ToolbarViewsList");
		}

		public IInteractionViewItem AddNode(IInteraction interaction, ImageSource logo)
		{
			var item = new InteractionViewItem(interaction, logo);
			ToolbarViewsList.Add(item);
			return item;
		}

		public bool RemoveNode(IInteraction interaction)
		{
			// Interface == compares references; only the first match is removed, so duplicates of
			// the same interaction stay.
			var item = ToolbarViewsList.FirstOrDefault(i => i.Interaction == interaction);
			// Returns false when no item matches.
			return item != null && ToolbarViewsList.Remove(item);
		}

		public void Release()
		{
			// Clearing may empty a collection that was handed in through InitializeToolbarModel
			// and is shared with its caller.
			ToolbarViewsList.Clear();
			model = null;
			ParentController = null;
		}

		public void Update()
		{
			// Re-announces the property without replacing the collection, so bindings re-read the
			// same instance.
			OnPropertyChanged("ToolbarViewsList");
		}

		public void Refresh()
		{
			// An empty property name tells WPF bindings that every property may have changed.
			OnPropertyChanged(string.Empty);
		}

		public void SetModel(ICase model, ICaseController mainController)
		{
			this.model = model;
			// The as-cast leaves ParentController null when the controller does not implement
			// IMainToolbarInteractionsController.
			ParentController = mainController as IMainToolbarInteractionsController;
		}

		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// For INotifyPropertyChanged interface
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises this object's PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Name of the property that has changed.</param>
		private void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
