/*
 * Form shown inside the add-number window. It keeps the interaction and outbound record delivered
 * by a LoadInteraction event and presets the phone-type combo box from the record. On Call, it
 * packs the typed number, the chosen type, the stored interaction and record, and its alert
 * section name into the dictionary the container reads. Create fills an error region with a
 * last-alert view bound to that section, so warnings published for it appear inside the form.
 * Events may arrive on any thread, and the handler moves itself onto the UI dispatcher before it
 * touches controls.
 */
#pragma warning disable 1591

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.AddOutboundRecord
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Reflection;

	using Microsoft.Practices.Composite.Modularity;
	using Microsoft.Practices.Composite.Events;
	using Microsoft.Practices.Composite.Wpf.Events;
	using Microsoft.Practices.Unity;
	using Torravan.Desktop.Infrastructure.Theming;
	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.ViewManager;
	using Torravan.Desktop.Modules.Windows.Views.Error.Last;
	using Torravan.Desktop.Modules.Windows.Event;
	using Torravan.Desktop.Modules.Core;
	using Core.Model.Interactions;
	using Platform.Commons.Logging;
	using Enterprise.Services;
	using interactionModel = Torravan.Enterprise.Model.Interaction;

	/// <summary>
	/// Interaction logic for AddOutboundRecordNumberView.xaml
	/// </summary>
	public partial class AddOutboundRecordNumberView : UserControl, IAddOutboundRecordNumberView
	{
		private readonly ILogger log;
		private IUnityContainer container;
		private readonly IViewManager viewManager;
		private readonly IEventAggregator aggregator;
		private SubscriptionToken subscriptionTokenActionEventHandler;
		private ILastAlertErrorView errorView;
		/// <summary>
		/// Set by LoadInteraction and passed on unchanged as "CommandParameter"; it stays null
		/// until that event arrives.
		/// </summary>
		private IInteraction interaction;
		private interactionModel.IRecord outboundRecord;

		#region Private definitions
		/// <summary>
		/// Serves both as the alert section given to the error view and as the event target this
		/// form answers to.
		/// </summary>
		private string AddOutboundRecordNumberViewAlertSection = "AddOutboundRecordNumberView";
		#endregion

		#region Constructor
		public AddOutboundRecordNumberView(IUnityContainer container, ILogger log, IAddOutboundRecordNumberViewModel viewModel, IViewManager viewManager, IEventAggregator aggregator)
		{
			this.log								= log.CreateChildLogger("AddOutboundRecordNumberView");
			this.log.Debug("AddOutboundRecordNumberView()");
			this.container							= container;
			this.viewManager						= viewManager;
			Model									= viewModel;
			this.aggregator							= aggregator;
			// This subscription is made on construction, and its token is kept for Destroy; Create
			// adds a second subscription by delegate.
			subscriptionTokenActionEventHandler		= aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);
			InitializeComponent();
			// In WPF, NaN means automatic size, so the form sizes to its content inside the host
			// region.
			this.Width								= Double.NaN;
			this.Height								= Double.NaN;
		}
		#endregion

		#region Model
		public IAddOutboundRecordNumberViewModel Model
		{
			get
			{
				return this.DataContext as IAddOutboundRecordNumberViewModel;
			}
			set
			{
				this.DataContext					= value;
			}
		}
		#endregion

		/// <summary>
		/// Maps the combo box's selected text to a PhoneType through the model's sorted list; with
		/// no selection, no list or an unknown key, it returns the enum's default value.
		/// </summary>
		protected Enterprise.Services.PhoneType getSelectedPhoneNumberType()
		{
			if (typesComboBox != null && typesComboBox.SelectedValue != null)
			{
				var phoneNumberActionStr			= typesComboBox.SelectedValue.ToString();
				if(Model.StringPhoneTypesSortedList != null && Model.StringPhoneTypesSortedList.ContainsKey(phoneNumberActionStr))
				{
					return Model.StringPhoneTypesSortedList[phoneNumberActionStr];
				}
			}
			return default(Enterprise.Services.PhoneType);
		}

		#region IAddOutboundRecordNumberView Members
		public void HideErrorMessage()
		{
			if (errorView != null)
			{
				errorView.Model.CloseLastAlertMessage();
			}
		}

		/// <summary>
		/// Returns a dictionary with data from this XAML Form
		/// 	obj.OutboundRecord,
		/// 	newPhoneNumberTextBox.Text
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, object> GetDataToAddOutboundRecordNumber()
		{
			// A dictionary is always returned; when Model is null it comes back empty.
			Dictionary<string, object>				dataToAddOutboundRecordNumber	= new Dictionary<string, object>();
			if (Model != null)
			{
				dataToAddOutboundRecordNumber.Add("CommandParameter", interaction);
				dataToAddOutboundRecordNumber.Add("OutboundRecord", outboundRecord);
				dataToAddOutboundRecordNumber.Add("NewPhoneNumber", newPhoneNumberTextBox.Text);
				dataToAddOutboundRecordNumber.Add("PhoneNumberSelectedType", getSelectedPhoneNumberType());
				dataToAddOutboundRecordNumber.Add("AlertSection", AddOutboundRecordNumberViewAlertSection);
				foreach (var key in dataToAddOutboundRecordNumber.Keys)
				{
					log.Debug("GetDataToAddOutboundRecordNumber : key = " + key + ", value = " + dataToAddOutboundRecordNumber[key]);
				}
			}
			return dataToAddOutboundRecordNumber;
		}
		#endregion

		#region IWindowLayoutViewModel Members
		public object Context
		{
			get;
			set;
		}

		public void Create()
		{
			container.Resolve<IThemeManager>().Register(this);
			Model.Context							= Context;
			viewManager.InstantiateViewsInRegion(this, "AddOutboundRecordNumberErrorRegion");
			// Binding the error view to this form's section is what lets alerts published under
			// that section appear in this region.
			errorView								= viewManager.GetViewInRegion(this, "AddOutboundRecordNumberErrorRegion", "AddOutboundRecordNumberErrorView") as ILastAlertErrorView;
			if (errorView != null)
			{
				errorView.Model.AlertSection		= AddOutboundRecordNumberViewAlertSection;
			}

			if (aggregator != null)
			{
				// Second subscription, made by delegate on the UI thread; Destroy removes it by
				// delegate because no token is kept for it.
				aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
			}
		}

		public void Destroy()
		{
			Model.Destroy();
			if (aggregator != null)
			{
				aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
				aggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
			}
			viewManager.RemoveAllViewsInRegion(this, "AddOutboundRecordNumberErrorRegion");
			container.Resolve<IThemeManager>().Unregister(this);
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(String name)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion

		private delegate void ActionEventHandlerDelegate(object EventObject);
		public void ActionEventHandler(object EventObject)
		{
			if (Application.Current == null)
				return;

			// When called off the UI thread, the handler re-posts itself to the dispatcher at Send
			// priority and returns, so the control updates below run on the UI thread whenever a
			// dispatcher exists.
			if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
			{
				Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
				return;
			}

			GenericEvent genericEvent = EventObject as GenericEvent;
			if (genericEvent != null)
			{
				if (genericEvent.Target == AddOutboundRecordNumberViewAlertSection)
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
											log.Debug("ActionEventHandler... LoadInteraction...");
											// Needs at least two parameters, the interaction first
											// and the outbound record second; either field ends up
											// null if its parameter is of another type.
											if(objectParameters != null && objectParameters.Length >= 2)
											{
												interaction				= objectParameters[0] as IInteraction;
												outboundRecord			= objectParameters[1] as interactionModel.IRecord;
												UpdateFromLoadInteractionActionEventHandler(interaction, outboundRecord);
											}
											break;
										}
									default:
										break;
								}
							}
						}
					}
				}
			}
		}

		private void addOutboundRecordNumberView_Loaded(object sender, RoutedEventArgs e)
		{
			SetFocusToControl(newPhoneNumberTextBox);
		}

		#region Private methods
		/// <summary>
		/// Keeps Model.SelectedPhoneTypeValue in step with the combo box; text that is not in the
		/// list leaves it unchanged.
		/// </summary>
		private void typesComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var comboBox				= sender as ComboBox;
			if(comboBox == null || comboBox.SelectedValue == null)
			{
				return;
			}
			var selectedValueStr		= comboBox.SelectedValue.ToString();
			if (Model.StringPhoneTypesSortedList != null && Model.StringPhoneTypesSortedList.ContainsKey(selectedValueStr) )
			{
				Model.SelectedPhoneTypeValue = Model.StringPhoneTypesSortedList[selectedValueStr];
			}
		}

		protected void UpdateFromLoadInteractionActionEventHandler(IInteraction loadedInteraction, interactionModel.IRecord loadedRecord)
		{
			// A null record leaves the current selection alone; otherwise the record's type is
			// converted to the combo box's string form so the matching item is selected.
			if(loadedRecord != null)
			{
				Model.SelectedPhoneTypeValue			= loadedRecord.PhoneNumberType;
				typesComboBox.SelectedValue				= Torravan.Desktop.Modules.Outbound.Model.OutboundFieldsConversion.PhoneTypeToString(Model.SelectedPhoneTypeValue);
			}
		}

		/// <summary>
		/// Sets both logical and keyboard focus so typing goes straight into the number box when
		/// the form loads.
		/// </summary>
		private void SetFocusToControl(Control ctl)
		{
			ctl.Focus();
			Keyboard.Focus(ctl);
		}
		#endregion
	}
}
#pragma warning restore 1591
