/*
 * Side toggle for a case's responses panel. Clicking it publishes ContainerView events that show
 * or hide ResponsesView on the right. ContainerView's "UserControlLoaded" events come back through
 * ActionEventHandler and keep the checked state matching what is shown. Create reads the case from
 * Context and subscribes the handler, and Destroy undoes both, so Context must be set before
 * Create. Events carrying another case id are ignored.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.StandardResponse;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
using System.Windows;

namespace Torravan.Desktop.Modules.StandardResponse
{
	public partial class SRLSideButtonView : ISRLSideButtonView
	{
		#region Private fields
		readonly IObjectContainer container;
		readonly IViewEventManager viewEventManager;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SRLSideButtonView"/> class.
		/// </summary>
		/// <param name="viewModel">The view model.</param>
		/// <param name="container">The container.</param>
		/// <param name="viewEventManager">The eventManager.</param>
		public SRLSideButtonView(IResponsesViewModel viewModel, IObjectContainer container, IViewEventManager viewEventManager)
		{
			// The view model becomes DataContext before InitializeComponent, so bindings built
			// while the markup loads already see it.
			Model = viewModel;
			this.container = container;
			this.viewEventManager = viewEventManager;
			InitializeComponent();

			// Format the UI
			Width = Double.NaN;
			// NaN sizes are WPF's Auto, so the surrounding layout sizes the view.
			Height = Double.NaN;
		}
		#endregion

		#region Public methods

		public object Context { get; set; }

		public void Create()
		{
			// Context must hold a string-keyed dictionary. Its "Case" entry becomes the model's
			// case, or null when it is not an ICase, and then the handler ignores every event.
			Model.Case = (Context as IDictionary<string, object>).TryGetValue("Case") as Core.Model.Interactions.ICase;
			viewEventManager.SubscribeUIThread(ActionEventHandler);
		}

		public void Destroy()
		{
			// Reverses Create: the handler is detached before the case is cleared.
			viewEventManager.Unsubscribe(ActionEventHandler);
			Model.Case = null;
		}
		#endregion

		#region Public properties

		public IResponsesViewModel Model
		{
			get { return DataContext as IResponsesViewModel; }
			set { DataContext = value; }
		}

		#endregion

		#region IViewEventHandler Members

		public void ActionEventHandler(Object eventObject)
		{
			GenericEvent ev = eventObject as GenericEvent;
			if (ev != null)
			{
				// Only ContainerView events for this view's own case are handled, so panel changes
				// in other cases leave this button alone.
				if (Model.Case != null && ev.Context == Model.Case.CaseId && ev.Target == "ContainerView")
				{
					foreach (GenericAction actionEvent in ev.Action)
					{
						string action = actionEvent.Action as String;
						switch (action)
						{
							case "UserControlLoaded":
								// Parameters carry a panel's visibility, then its name. {Visible,
								// "ResponsesView"} checks the button. {Visible, another name} or
								// {Collapsed, "ResponsesView"} unchecks it. Fewer than two
								// parameters change nothing.
								if (actionEvent.Parameters.Length > 1)
								{
									responsesSideButton.IsChecked = ((Visibility)actionEvent.Parameters[0] == Visibility.Visible &&
																	 actionEvent.Parameters[1] as String == "ResponsesView");
								}
								break;
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// When Click runs, IsChecked has already flipped, so its new value chooses Visible or
		/// Collapsed. Model.Case must be set, because every event carries its CaseId.
		/// </summary>
		private void responsesSideButton_Click(object sender, RoutedEventArgs e)
		{
			// Three events go out in order: LockMinSize true for InteractionContainerView, then
			// the show/hide and activation request, then LockMinSize false. The panel change
			// therefore sits between the lock and the unlock.
			this.viewEventManager.Publish(new GenericEvent
			{
				Target = "ContainerView",
				Context = Model.Case.CaseId,
				Action = new[]
				                     	{
				                     		new GenericAction
				                     			{
				                     				Action = "LockMinSize",
				                     				Parameters = new object[]
				                     				             	{
																			true,
				                     				             		"InteractionContainerView"
				                     				             	}
				                     			},
											}
			});
			
			this.viewEventManager.Publish(new GenericEvent
			{
				Target = "ContainerView",
				Context = Model.Case.CaseId,
				Action = new[]
				                     	{
				                     		new GenericAction
				                     			{
				                     				// Uses the same parameter layout as
				                     				// UserControlLoaded, visibility first and panel name
				                     				// second; a null IsChecked collapses the panel.
				                     				Action = "ShowHidePanelRight",
				                     				Parameters = new object[]
				                     				             	{
				                     				             		responsesSideButton.IsChecked == true ? Visibility.Visible : Visibility.Collapsed,
				                     				             		"ResponsesView"
				                     				             	}
				                     			},
				                     		new GenericAction
				                     			{
				                     				Action = "ActivedThisPanel",
				                     				Parameters = new object[]
				                     				             	{
				                     				             		"ResponsesView"
				                     				             	}
				                     			}
				                     	}
			});

			this.viewEventManager.Publish(new GenericEvent
			{
				Target = "ContainerView",
				Context = Model.Case.CaseId,
				Action = new[]
				                     	{
				                     		new GenericAction
				                     			{
				                     				Action = "LockMinSize",
				                     				Parameters = new object[]
				                     				             	{
																			false,
				                     				             		"InteractionContainerView"
				                     				             	}
				                     			}
				                     	}
			});
		}

		public int SortIndex
		{
			get { return 20; }
		}

	}
}
