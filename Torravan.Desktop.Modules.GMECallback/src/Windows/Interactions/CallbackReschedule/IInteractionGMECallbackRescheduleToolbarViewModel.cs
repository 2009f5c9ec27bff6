/*
 * Declares the reschedule toolbar view model, which also supplies button styling through
 * IButtonStyle. It holds the interaction, case view and reschedule control and offers a
 * new-callback command. Besides Load and Unload, it pairs InitializeParametersBeforeOpen with
 * SaveParametersBeforeClose. It can produce either scheduling data or key-value data to attach
 * before a transfer.
 */
using System.Windows;
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
	#region Interface declaration

	public interface IInteractionGMECallbackRescheduleToolbarViewModel : IButtonStyle
	{
		// Interface for xaml reference & update
		IInteraction Interaction { get; set; }
		ICaseView CaseView { get; set; }
		RescheduleControl RescheduleControl { get; set; }
		IChainOfCommand NewGMECallbackCommand { get; }

		void Load();
		void Unload();

		void UpdateFromInteraction();

		void InitializeParametersBeforeOpen();
		void SaveParametersBeforeClose();

		/// <summary>
		/// Returns the same dictionary shape that IIWGMECallbackService.ScheduleGMSCallback
		/// accepts.
		/// </summary>
		Dictionary<string, object> GetDataToScheduleCallback();
		/// <summary>
		/// This KeyValueCollection comes from Torravan.Platform.Commons.Collections. It is not
		/// the Platform one used by IGMECallbackType.
		/// </summary>
		KeyValueCollection GetRescheduleParametersToAddInAttachedDataBeforeTransfer();

	}
	#endregion Interface declaration

}
