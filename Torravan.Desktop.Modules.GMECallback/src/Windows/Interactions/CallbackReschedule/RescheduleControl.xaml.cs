/*
 * Hosts a callback-scheduling view inside a popup opened from a toggle button, and keeps that
 * view's model in step with the surrounding interaction. Context values (interaction, contact,
 * phone number) that arrive before the hosted view exists are held in private fields.
 * NewCallbackViewFirstInit copies them into the model when it creates the view. After that, the
 * setters write straight to the model. Closing the popup copies the view's scheduling data into
 * SavedCallbackData and refreshes the tooltip. PopupOpened and RescheduleInProgress report popup
 * and checkbox state to subscribers.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.Model.CallbackType;
using Torravan.Desktop.Modules.GMECallback.Windows.NewCallback;
using Torravan.Platform.Commons.Logging;

using DictionaryData = System.Collections.Generic.Dictionary<string, object>;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
	/// <summary>
	/// Interaction logic for RescheduleControl.xaml
	/// </summary>
	public partial class RescheduleControl : UserControl, IDisposable
	{
		#region Constructor

		public RescheduleControl()
		{
			InitializeComponent();

		}
		#endregion

		#region fields
		/// <summary>
		/// Field initializers run before the constructor body, so ContainerAccessPoint.Container
		/// must already hold these services when the control is created, or construction fails.
		/// </summary>
		private ILogger log =
             ContainerAccessPoint.Container.Resolve<ILogger>()
             .CreateChildLogger("GMERescheduleControl");

		IViewManager viewManager =
            ContainerAccessPoint.Container.Resolve<IViewManager>();

		readonly IEventAggregator aggregator =
			ContainerAccessPoint.Container.Resolve<IEventAggregator>();


		/// <summary>
		/// Raised with true when the popup opens, and with false after the close handler has stored
		/// SavedCallbackData.
		/// </summary>
		public event Action<bool> PopupOpened;

		public event Action<bool> RescheduleInProgress;

		#endregion

		#region properties

		/// <summary>
		/// The control's own flag that selects the tooltip text. It is separate from the model's
		/// Rescheduled flag, which the checkbox sets.
		/// </summary>
		public bool Rescheduled
		{
			get { return (bool)GetValue(RescheduledProperty); }
			set { SetValue(RescheduledProperty, value); }
		}

		public static readonly DependencyProperty RescheduledProperty =
		DependencyProperty.Register("Rescheduled", typeof(bool), typeof(RescheduleControl),
			new UIPropertyMetadata(false));

		public ObservableCollection<string> PhonesSource
		{
			get { return (ObservableCollection<string>)GetValue(PhonesSourceProperty); }
			// XAML and bindings set dependency properties through SetValue and skip this CLR
			// setter, so the value reaches the model only when code assigns this property
			// directly.
			set
			{
				SetValue(PhonesSourceProperty, value);

				// update the property of the callback API Data
				if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
				{
					// A value assigned before the view exists stays only in the dependency
					// property; NewCallbackViewFirstInit does not copy it into the model.
					rescheduleCallbackView.Model.SetContextPhoneNumbers(PhonesSource);
				}

			}
		}

		public static readonly DependencyProperty PhonesSourceProperty =
		DependencyProperty.Register("PhonesSource", typeof(ObservableCollection<string>), typeof(RescheduleControl),
			new UIPropertyMetadata(new PropertyChangedCallback(onPhonesSourceChanged)));

		private static void onPhonesSourceChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{

		}

		public IGMECallbackType SelectedCallbackType
		{
			get { return (IGMECallbackType)GetValue(SelectedCallbackTypeProperty); }
			set
			{
				SetValue(SelectedCallbackTypeProperty, value);

				// update the property of the callback API Data
				if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
				{
					rescheduleCallbackView.Model.SetContextCallbackType(SelectedCallbackType);
				}

			}
		}

		public static readonly DependencyProperty SelectedCallbackTypeProperty =
		DependencyProperty.Register("SelectedCallbackType", typeof(IGMECallbackType), typeof(RescheduleControl),
			new UIPropertyMetadata());


		public string SelectedPhoneValue
		{
			get { return (string)GetValue(SelectedPhoneValueProperty); }
			set
			{
				SetValue(SelectedPhoneValueProperty, value);

				// update the property of the callback API Data
				if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
				{
					rescheduleCallbackView.Model.SetContextPhoneNumber(SelectedPhoneValue);
				}

			}
		}

		public static readonly DependencyProperty SelectedPhoneValueProperty =
		DependencyProperty.Register("SelectedPhoneValue", typeof(string), typeof(RescheduleControl),
			new UIPropertyMetadata());


		/// <summary>
		/// Clamps each negative component to zero and keeps only hours, minutes and seconds. For
		/// example, minus 90 minutes (Hours -1, Minutes -30) becomes 00:00:00, and 1 day 2:05:00
		/// becomes 02:05:00. The target property must hold a TimeSpan, or SetValue throws.
		/// </summary>
		void SetDate(DependencyProperty dependencyProperty, TimeSpan value)
		{
			var hours = value.Hours < 0 ? 0 : value.Hours;
			var minutes = value.Minutes < 0 ? 0 : value.Minutes;
			var seconds = value.Seconds < 0 ? 0 : value.Seconds;

			var newTime = new TimeSpan(hours, minutes, seconds);
			SetValue(dependencyProperty, newTime);
		}


		#endregion
		#region methods

		/// <summary>
		/// Runs once the template is applied, so the toggle button gets its first tooltip.
		/// </summary>
		public override void OnApplyTemplate()
		{
			log.Debug("[.GMECallback.Reschedule.] OnApplyTemplate...");
			base.OnApplyTemplate();

			UpdateRescheduleToggleButtonTooltip();
		}

		/// <summary>
		/// Creates the hosted view only on the first call; later calls do nothing while the view
		/// reference is set. It clears the model's Rescheduled flag and copies in any buffered
		/// context. If the region's view is not an INewCallbackView, the reference stays null and
		/// the next call tries again.
		/// </summary>
		public void NewCallbackViewFirstInit()
		{

			if (rescheduleCallbackView == null)
			{
				viewManager.InstantiateViewsInRegion(this, "RescheduleCallbackViewRegion");
				rescheduleCallbackView =
					viewManager.GetViewInRegion(this, "RescheduleCallbackViewRegion", "RescheduleCallbackView")
					as INewCallbackView;

				if (null != rescheduleCallbackView && rescheduleCallbackView.Model != null)
				{
					rescheduleCallbackView.Model.Rescheduled = false;

					if (ContextPhoneNumber != null)
					{
						rescheduleCallbackView.Model.SetContextPhoneNumber(ContextPhoneNumber);
					}
					if (ContextContact != null)
					{
						rescheduleCallbackView.Model.Contact = ContextContact;
					}
					if (ContextInteraction != null)
					{
						rescheduleCallbackView.Model.Interaction = ContextInteraction;
					}
				}
			}
		}

		/// <summary>
		/// Picks one of three texts: schedule a callback (not rescheduled); the scheduled date and
		/// time (rescheduled, and the model holds a non-default date); or a prompt to pick a date
		/// (rescheduled with no date or no model).
		/// </summary>
		public void UpdateRescheduleToggleButtonTooltip()
		{
			LanguageDictionary dictionary = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
			if (!Rescheduled)
			{
				rescheduleToggleButton.ToolTip = dictionary.Translate("GMECallback.RescheduleToolbarView.RescheduleTheCall", "ToolTip", "Schedule a callback", typeof(string)) as string;
			}
			else
			{
				if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null && rescheduleCallbackView.Model.DateTimeToScheduleCallback != default(DateTime))
				{
					var dateTime = (DateTime)rescheduleCallbackView.Model.DateTimeToScheduleCallback;
					var dateTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
					var shortDatePattern = dateTimeFormat.ShortDatePattern;
					var shortTimePattern = dateTimeFormat.ShortTimePattern;
					// {0} receives the current culture's short date and {1} its short time.
					rescheduleToggleButton.ToolTip = string.Format(dictionary.Translate("GMECallback.RescheduleToolbarView.CallRescheduled", "ToolTip", "Callback scheduled on {0} at {1}", typeof(string)) as string, dateTime.ToString(shortDatePattern), dateTime.ToString(shortTimePattern));
				}
				else
				{
					rescheduleToggleButton.ToolTip = dictionary.Translate("GMECallback.RescheduleToolbarView.SelectADateTimeToScheduleTheCall", "ToolTip", "Select a date and time to schedule a callback", typeof(string)) as string;
				}
			}

		}
		#endregion

		#region methods SetFocusToControl
		/// <summary>
		/// Sets both logical focus and keyboard focus; a null control is ignored.
		/// </summary>
		private void SetFocusToControl(Control ctl)
		{
			if (ctl == null)
			{
				return;
			}
			ctl.Focus();
			Keyboard.Focus(ctl);


		}
		#endregion

		#region Events
		/// <summary>
		/// The popup is made a focus scope so focus inside it is tracked apart from the window.
		/// Keyboard focus then goes to the checkbox, so key presses reach the popup's
		/// PreviewKeyDown handler.
		/// </summary>
		private void rescheduleToggleButton_Checked(object sender, RoutedEventArgs e)
		{
			reschedulePopup.IsOpen = true;
			FocusManager.SetIsFocusScope(reschedulePopup, true);

			schreduledCheckBox.Focus();
			Keyboard.Focus(schreduledCheckBox);
		}
		private void reschedulePopup_Opened(object sender, EventArgs e)
		{
			if (PopupOpened != null)
			{
				PopupOpened(true);
			}
		}

		/// <summary>
		/// Takes a new snapshot on every close, which may replace earlier data with null.
		/// Subscribers get PopupOpened(false) only after the snapshot, so they see the current
		/// value.
		/// </summary>
		private void reschedulePopup_Closed(object sender, EventArgs e)
		{
			if (rescheduleCallbackView != null)
			{
				SavedCallbackData = rescheduleCallbackView.GetDataToScheduleCallback();
				UpdateRescheduleToggleButtonTooltip();

				if (SavedCallbackData == null)
				{
					log.Debug("[.GMECallback.Reschedule.] reschedulePopup_Closed... save Data to schedule callback SavedCallbackData == NULL!! ");
				}
				else
				{
					log.Debug("[.GMECallback.Reschedule.] reschedulePopup_Closed... save Data to schedule callback SavedCallbackData != NULL and contains nb data : " + SavedCallbackData.Count);
				}
			}
			else
			{
				log.Debug("[.GMECallback.Reschedule.] reschedulePopup_Closed... rescheduleCallbackView == null CAN'T save Data to schedule callback !! ");
			}



			if (PopupOpened != null)
			{
				PopupOpened(false);
			}
		}

		private void reschedulePopup_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// Uses the tunnelling preview event, so Escape closes the popup before a child control can
		/// handle the key.
		/// </summary>
		private void reschedulePopup_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				reschedulePopup.IsOpen = false;
			}
		}

		/// <summary>
		/// Marks mouse-up as handled so the click does not bubble to the popup's ancestors.
		/// </summary>
		private void reschedulePopup_MouseUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		private void schreduledCheckBox_SwitchChecked(object sender, RoutedEventArgs e)
		{
			// With no subscriber, nothing in this handler runs: the model's Rescheduled flag and
			// the tooltip are left as they were.
			if (RescheduleInProgress != null)
			{
				if (schreduledCheckBox.IsChecked.GetValueOrDefault() == true)
				{
					RescheduleInProgress(true);
					if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
					{
						rescheduleCallbackView.Model.Rescheduled = true;
					}
				}
				else
				{
					RescheduleInProgress(false);
					if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
					{
						rescheduleCallbackView.Model.Rescheduled = false;
					}
				}
				UpdateRescheduleToggleButtonTooltip();
			}
		}


		private void buttonCloseReschedulePopup_Click(object sender, RoutedEventArgs e)
		{
			reschedulePopup.IsOpen = false;
		}
		#endregion

		#region Destroy
		/// <summary>
		/// Removes the hosted views and drops the view reference, so the next
		/// NewCallbackViewFirstInit builds a fresh view. The buffered context fields are kept and
		/// copied into that view. Dispose does the same.
		/// </summary>
		public void Destroy()
		{
			viewManager.RemoveAllViewsInRegion(this, "RescheduleCallbackViewRegion");
			rescheduleCallbackView = null;
		}

		#endregion

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			viewManager.RemoveAllViewsInRegion(this, "RescheduleCallbackViewRegion");
			rescheduleCallbackView = null;
		}


		#endregion


		#region CallbackReschedulePopup DataProvider

		/// <summary>
		/// Null until the popup has closed once while a hosted view existed; then holds the view's
		/// latest scheduling data.
		/// </summary>
		public DictionaryData SavedCallbackData;

		private INewCallbackView rescheduleCallbackView;


		/// <summary>
		/// Writes straight to the live model when there is one. Otherwise it buffers the value for
		/// NewCallbackViewFirstInit.
		/// </summary>
		public void SetContextInteraction(IInteraction contextInteraction)
		{
			log.Debug("[.GMECallback.Reschedule.] SetContextInteraction... ");

			if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
			{
				log.Debug("[.GMECallback.Reschedule.] SetContextInteraction... Interaction = " + contextInteraction);
				rescheduleCallbackView.Model.Interaction = contextInteraction;
			}
			else
			{
				ContextInteraction = contextInteraction;
			}
		}

		public void SetContextContact(IIWContact contextContact)
		{
			log.Debug("[.GMECallback.Reschedule.] SetContextContact... ");

			if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
			{
				log.Debug("[.GMECallback.Reschedule.] SetContextContact... Contact = " + contextContact);
				rescheduleCallbackView.Model.Contact = contextContact;
			}
			else
			{
				ContextContact = contextContact;
			}
		}


		public void SetContextPhoneNumber(string contextPhoneNumber)
		{
			log.Debug("[.GMECallback.Reschedule.] SetContextPhoneNumber... ");

			// If the view exists but its model is null, the number is buffered.
			// NewCallbackViewFirstInit does not copy it, because it only acts when no view exists.
			if (rescheduleCallbackView != null && rescheduleCallbackView.Model != null)
			{
				log.Debug("[.GMECallback.Reschedule.] SetContextPhoneNumber... contextPhoneNumber = " + contextPhoneNumber);
				rescheduleCallbackView.Model.SetContextPhoneNumber(contextPhoneNumber);
			}
			else
			{
				if (rescheduleCallbackView == null)
				{
					log.Debug("[.GMECallback.Reschedule.] SetContextPhoneNumber... DO NOTHING because rescheduleCallbackView == null");
				}
				else if (rescheduleCallbackView.Model == null)
				{
					log.Debug("[.GMECallback.Reschedule.] SetContextPhoneNumber... DO NOTHING because rescheduleCallbackView.Model == null");
				}

				ContextPhoneNumber = contextPhoneNumber;
			}
		}

		/// <summary>
		/// Buffered context. It is written only while no usable model exists, and it outlives
		/// Destroy and Dispose.
		/// </summary>
		IInteraction ContextInteraction;
		IIWContact ContextContact;
		string ContextPhoneNumber;


		#endregion CallbackReschedulePopup DataProvider



	}

}
