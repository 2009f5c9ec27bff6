/*
 * Hosts the add-number dialog window. Create registers the window with the theme manager,
 * subscribes it to GenericViewEvent and fills "AddOutboundRecordNumberViewRegion" with the child
 * form, which the Call button later relies on. Events aimed at "AddOutboundRecordNumberView"
 * either set the title and per-interaction CoreOptions (LoadInteraction) or close the window. The
 * Call button reads the form's data dictionary and checks the phone number against the options'
 * regular expression. On failure it publishes an AlertWarning for the form's alert section;
 * otherwise it runs the "CallOutboundRecordNewNumber" chain of command with that dictionary.
 * Destroy undoes what Create set up, so it must come after Create.
 */
#pragma warning disable 1591

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.AddOutboundRecord
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Reflection;

	using Microsoft.Practices.Composite.Modularity;
	using Microsoft.Practices.Composite.Events;
	using Microsoft.Practices.Composite.Wpf.Events;
	using Microsoft.Practices.Unity;
	using Torravan.Desktop.Infrastructure;

	using Torravan.Desktop.Infrastructure.Commands;
	using Torravan.Desktop.Infrastructure.Events;
	using Torravan.Desktop.Infrastructure.ViewManager;
	using Torravan.Desktop.WPFCommon.Controls;
	using Torravan.Desktop.Modules.Windows.Event;
	using Torravan.Desktop.Modules.Windows.Views.Error.Last;
	using Torravan.Desktop.Infrastructure.DependencyInjection;
	using Torravan.Desktop.Infrastructure.Theming;
	using Torravan.Platform.Commons.Logging;
	using Torravan.Desktop.Modules.Core;

	/// <summary>
	/// Interaction logic for AddOutboundRecordNumberContainerView.xaml
	/// </summary>
	public partial class AddOutboundRecordNumberContainerView : CustomWindow, IAddOutboundRecordNumberContainerView
	{
		/// <summary>
		/// Starts as the default options and is replaced by the interaction's contextual options on
		/// LoadInteraction; its phone-number expression is what IsStringValidPhoneNumber matches
		/// against.
		/// </summary>
		private CoreOptions coreOptions = CoreOptions.Default;

		#region Private definitions
		private IUnityContainer container;
		private readonly ILogger log;
		private readonly IViewManager viewManager;
		private readonly IEventAggregator aggregator;
		/// <summary>
		/// Token from the subscription made in Create, kept so Destroy can unsubscribe exactly that
		/// registration.
		/// </summary>
		private SubscriptionToken subscriptionTokenActionEventHandler;
		/// <summary>
		/// Child form looked up during Create; it is null before Create and after Destroy, and then
		/// the Call button only logs.
		/// </summary>
		private IAddOutboundRecordNumberView addOutboundRecordNumberView;
		private Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPreview previewInteraction;

		#endregion

		#region Constructor
		public AddOutboundRecordNumberContainerView(IUnityContainer container, ILogger log, IAddOutboundRecordNumberContainerViewModel viewModel, IViewManager viewManager, IEventAggregator aggregator)
		{
			this.container							= container;
			this.log								= log.CreateChildLogger("NewCallbackContainerView");
			this.log.Debug("NewCallbackContainerView()");
			Model									= viewModel;
			this.viewManager						= viewManager;
			this.aggregator							= aggregator;
			this._maskResizeCursor					= true;
			InitializeComponent();
		}
		#endregion

		#region IWindowLayoutView Members
		/// <summary>
		/// Backed by DataContext so XAML bindings see the view model; the getter returns null if
		/// DataContext holds something that does not implement this interface.
		/// </summary>
		public IAddOutboundRecordNumberContainerViewModel Model
		{
			get
			{
				return DataContext as IAddOutboundRecordNumberContainerViewModel;
			}
			set
			{
				DataContext							= value;
			}
		}

		public object Context
		{
			get;
			set;
		}

		public void Create()
		{
			container.Resolve<IThemeManager>().Register(this);
			Model.Context							= Context;

			// The handler runs on the publishing thread, and the third argument keeps a strong
			// reference to this window until Destroy unsubscribes with the token.
			subscriptionTokenActionEventHandler		= aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);

			viewManager.InstantiateViewsInRegion(this, "AddOutboundRecordNumberViewRegion");
			// The lookup happens only once, so a second Create keeps the view found by the first.
			if (addOutboundRecordNumberView == null)
			{
				addOutboundRecordNumberView = (viewManager.GetViewInRegion(this, "AddOutboundRecordNumberViewRegion", "AddOutboundRecordNumberView")) as IAddOutboundRecordNumberView;
			}
		}

		public void Destroy()
		{
			container.Resolve<IThemeManager>().Unregister(this);
			aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);

			viewManager.RemoveAllViewsInRegion(this, "AddOutboundRecordNumberViewRegion");
			addOutboundRecordNumberView				= null;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(String name)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion

		#region Actions
		public void ActionEventHandler(object EventObject)
		{
			GenericEvent genericEvent = EventObject as GenericEvent;
			Contacts.General.GestDictionnary.GetContextId(Context);

			if (genericEvent != null)
			{
				// This target string is the same one the child form answers to, so a single
				// LoadInteraction event reaches both the window and the form.
				if (genericEvent.Target == "AddOutboundRecordNumberView")
				{
					foreach (object obj in genericEvent.Action)
					{
						var gAction						= obj as GenericAction;
						if (gAction != null)
						{
							var objectSimpleAction			= gAction.Action as string;
							Object[] objectParameters		= gAction.Parameters;
							if (objectSimpleAction != null)
							{
								switch (objectSimpleAction)
								{
									case "LoadInteraction":
										{
											log.Debug("[.Outbound.NewNumber.] ActionEventHandler... LoadInteraction...");
											// Only the first parameter is used here, read as an
											// interaction preview; if it is not one, the options
											// stay as they were but the title is still set.
											if(objectParameters != null && objectParameters.Length >= 1)
											{
												previewInteraction	= objectParameters[0] as Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPreview;
												if(previewInteraction != null)
												{
													coreOptions		= CoreOptions.GetContextualInstance(previewInteraction);
												}
												var dictionnary		= Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
												// Falls back to the English title when the
												// dictionary has no translation for the key.
												Title				= dictionnary.Translate<string>("Outbound.NewNumberDialog.NewNumberTitle", "Content") ?? "New Phone Number";
											}
											break;
										}
									case "CloseAddOutboundRecordNumberDialog":
										{
											Close();
											break;
										}
									default:
										{
											log.Debug("[.Outbound.NewNumber.] ActionEventHandler... default ... objectSimpleAction : " + objectSimpleAction);
											break;
										}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Unregisters from the theme manager through the static container access point, separately
		/// from Destroy.
		/// </summary>
		void MyAddOutboundRecordNumberContainerView_Closed(object sender, EventArgs e)
		{
			ContainerAccessPoint.Container.Resolve<IThemeManager>().Unregister(this);
		}
		#endregion

		#region GUI objects raisable events
		private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A double-click maximizes the window unless resizing is disabled; any single press
			// starts a window drag.
			if (e.ClickCount == 2)
			{
				if (ResizeMode == ResizeMode.NoResize)
				{
				}
				else
				{
					CustomWindowCommands.MaximizeWindow.Execute(null);
				}
			}
			else
			{
				DragMove();
			}
		}

		private void CallButton_Click(object sender, RoutedEventArgs e)
		{
			log.Debug("[.Outbound.] CallButton_Click...");
			if (addOutboundRecordNumberView != null)
			{
				// Clears any earlier alert first, so a stale warning does not stay on screen after
				// a new attempt.
				addOutboundRecordNumberView.HideErrorMessage();
				var dataToAddOutboundRecordNumber = addOutboundRecordNumberView.GetDataToAddOutboundRecordNumber();
				if(dataToAddOutboundRecordNumber != null)
				{
					// A missing or empty number and a number failing the expression each publish a
					// warning to the form's alert section and return, so the chain of command
					// never runs for them.
					var newPhoneNumberStr	= dataToAddOutboundRecordNumber.TryGetValue("NewPhoneNumber") as string;
					if (string.IsNullOrEmpty(newPhoneNumberStr))
					{
						log.Debug("[.Outbound..##.].]... CallButton_Click... BUT NewPhoneNumber is empty!");
						var alertSectionStr = dataToAddOutboundRecordNumber.TryGetValue("AlertSection") as string;
						sendAlertEventToDisplay(alertSectionStr, "Outbound.NewNumberDialog.Warning.NewPhoneNumberIsEmpty", null);
						return;
					}
					else
					{
						if (!IsStringValidPhoneNumber(newPhoneNumberStr))
						{
							log.Debug("[.Outbound..##.].]... CallButton_Click... BUT NewPhoneNumber is not valid!");
							var alertSectionStr = dataToAddOutboundRecordNumber.TryGetValue("AlertSection") as string;
							sendAlertEventToDisplay(alertSectionStr, "Outbound.NewNumberDialog.Warning.NotValidPhoneNumber", null);
							return;
						}
					}
				}
				// Reached only when the number passed both checks; if no chain is registered under
				// this name, nothing happens.
				var chainOfCommand		= container.Resolve<ICommandManager>().GetChainOfCommandByName("CallOutboundRecordNewNumber");
				if (chainOfCommand != null)
				{
					chainOfCommand.Execute(dataToAddOutboundRecordNumber);
				}
			}
			else
				log.Debug("[.Outbound.] CallButton_Click... addOutboundRecordNumberView == null CAN'T get Data To Add OutboundRecordNumber");
		}
		#endregion

		#region Private members

		/// <summary>
		/// Returns true only when the expression taken from coreOptions matches the text; a null or
		/// malformed pattern throws inside the try, and that yields false.
		/// </summary>
		private bool IsStringValidPhoneNumber(string phoneNumberStr)
		{
			try
			{
				System.Text.RegularExpressions.Regex expression	= null;
				if(CoreOptions.Default != null)
				{
					expression	= new System.Text.RegularExpressions.Regex(coreOptions.ExpressionOutboundCampaignPhoneNumber);
				}
				if (expression != null && expression.IsMatch(phoneNumberStr))
				{
					return true;
				}
			}
			catch(Exception)
			{}
			return false;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// With no detail, the alert's parameters are an empty array; otherwise they are a
		/// one-element array holding the detail, and both calls here pass null. The section comes
		/// from the form's own data, so it names the section the form gave its error view.
		/// </summary>
		private void sendAlertEventToDisplay(string alertSection, string errorMsgDicoId, string errorDetail)
		{
			log.Debug("[.outbound.] sendAlertEventToDisplay... send event to display ERROR message in alertSection : " + alertSection);
			object[]							arguments	= null;
			if(string.IsNullOrEmpty(errorDetail))
			{
				arguments							= new object[]{};
			}
			else
			{
				arguments							= new object[]{errorDetail};
			}
			var eventAggregator						= container.Resolve<IEventAggregator>();
			eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(alertSection) {Id = errorMsgDicoId, Target = "Text", Parameters = arguments});
		}
		#endregion
	}
}
#pragma warning restore 1591
