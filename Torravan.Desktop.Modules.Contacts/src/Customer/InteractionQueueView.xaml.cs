/*
 * Drives a button whose visibility follows the view model's InteractionUCSCount. The button opens
 * the history for the case taken from the view's context. Create reads the BundleParty, Case and
 * InteractionContainerType entries from the Context dictionary, initializes the model and
 * subscribes to its changes. Destroy undoes this, clears that dictionary and releases the model,
 * so it must follow Create.
 */
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Microsoft.Practices.Composite.Regions;

namespace Torravan.Desktop.Modules.Contacts.Customer
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using Torravan.Desktop.Infrastructure;

	/// <summary>
	/// Interaction logic for InteractionQueueView.xaml
	/// </summary>
	public partial class InteractionQueueView : UserControl, IInteractionQueueView, IView
	{
		private readonly IOpenHistoryHelper openHistoryManager;

		private string caseId;

		private InteractionContainerType interactionContainer;

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionQueueView"/> class.
		/// </summary>
		public InteractionQueueView(IInteractionQueueViewModel interactionQueueViewModel, IOpenHistoryHelper openHistoryManager)
		{
			this.Model = interactionQueueViewModel;

			this.openHistoryManager = openHistoryManager;
			InitializeComponent();
			// NaN is WPF's Auto size, letting the layout size the control instead of fixing it.
			this.Width = double.NaN;
			this.Height = double.NaN;
			caseId = "";
		}

		public IRegionManager RegionManager { get; set; }

		public void Create()
		{
			BundleParty interaction = null;
			// A false task flag disables the button but keeps it visible; the tooltip is made to
			// stay up for the maximum duration.
			if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUseContactHistory"] == false)
			{
				buttonInteractionInQueue.IsEnabled = false;
			}
			ToolTipService.SetShowDuration(buttonInteractionInQueue, int.MaxValue);
			var dict = this.Context as IDictionary<string, object>;
			if (dict != null)
			{
				interaction = dict.TryGetValue("BundleParty") as BundleParty;
				ICase aCase = dict.TryGetValue("Case") as ICase;
				if (aCase != null)
				{
					caseId = aCase.CaseId;
				}
				if (dict.ContainsKey("InteractionContainerType"))
				{
					try
					{
						// A value of the wrong type is ignored, leaving the container type at its
						// default.
						interactionContainer = (InteractionContainerType) dict["InteractionContainerType"];
					}
					catch
					{
					}
				}
			}

			this.Model.Initialize(interaction);
			// Subscribing after Initialize means only later count changes update the visibility.
			Model.PropertyChanged += Model_PropertyChanged;
		}

		public void Destroy()
		{
			Model.PropertyChanged -= Model_PropertyChanged;
			IDictionary<string, object> dict = this.Context as IDictionary<string, object>;
			if (dict != null)
			{
				// Empties the dictionary object that was handed in as Context, not a copy.
				dict.Clear();
			}

			this.Model.Release();
		}

		public object Context { get; set; }

		/// <summary>
		/// Gets the Model.
		/// </summary>
		/// <value>The Model.</value>
		public IInteractionQueueViewModel Model
		{
			get { return this.DataContext as IInteractionQueueViewModel; }
			set { this.DataContext = value; }
		}

		/// <summary>
		/// Changes raised off the UI thread are re-posted to the dispatcher at Send priority with
		/// the same arguments, and nothing happens without an application. A count of 1 shows
		/// OneInteraction, 2 or more shows FewInteractions, and 0 or less collapses the whole view.
		/// </summary>
		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == @"InteractionUCSCount")
			{
				if (Application.Current == null)
				{
					return;
				}
				if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
				{
					Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
						new PropertyChangedEventHandler(Model_PropertyChanged), sender, e);
					return;
				}
				if (Model.InteractionUCSCount > 0)
				{
					OneInteraction.Visibility = Visibility.Collapsed;
					FewInteractions.Visibility = Visibility.Collapsed;

					this.Visibility = Visibility.Visible;
				    if (Model.InteractionUCSCount < 2)
				    {
				        OneInteraction.Visibility = Visibility.Visible;
				        FewInteractions.Visibility = Visibility.Collapsed;
				    }
				    else
				    {
				        OneInteraction.Visibility = Visibility.Collapsed;
				        FewInteractions.Visibility = Visibility.Visible;
				    }
				}
				else
				{
					this.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// caseId stays empty unless Create found a Case in the context, so the click does nothing
		/// in that case.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(caseId))
				return;

			openHistoryManager.OpenHistory(caseId, interactionContainer);
		}
	}
}
