using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Interactions;

namespace Torravan.Desktop.Modules.Callback.Model.Interactions
{
  /// <summary>
  /// Callback-specific state layered on an open-media interaction. The toolbar reads
  /// EntrepriseCallbackInteractionCurrent for the phone number and ids, sets Bundle from its view
  /// context, and clears AutoDial once a dial is attempted.
  /// </summary>
  public interface IInteractionCallback : Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia
  {
    /// <summary>
    /// Gets or sets the instance of corresponding Enterprise Callback Interaction.
    /// </summary>
    /// <value>The instance of corresponding Enterprise Callback Interaction.</value>
    Torravan.Enterprise.Model.Interaction.ICallbackInteraction
            EntrepriseCallbackInteractionCurrent { get;}

    /// <summary>
    /// Gets or sets the bundle.
    /// </summary>
    /// <value>The bundle.</value>
    IInteractionsBundle Bundle { get; set; }

    /// <summary>
    /// Determines whether voice call  is in progress.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if [is call in progress]; otherwise, <c>false</c>.
    /// </returns>
    bool IsCallInProgress();

    /// <summary>
    /// Update the state of the property "IsItPossibleToCallNumber" on decline action.
    /// </summary>
    void UpdatePossiblesAfterDecline();

    /// <summary>
    /// Update the state of the property "IsItPossibleToCallNumber" after the voice call is disconnected.
    /// </summary>
    /// <param name="voiceDCValue">The voice disposition code value.</param>
    void UpdatePossiblesAfterCallDisconnected(IDispositionCodeValue voiceDCValue);

    /// <summary>
    /// Update the state of the property "IsItPossibleToCallNumber" after the rescheduled date is changed.
    /// </summary>
    void UpdatePossiblesAfterRescheduledChanged();

    /// <summary>
    /// The call back voice call needs to keep track of this other interaction.
    /// Set the callback voice interaction instance.
    /// </summary>
    /// <param name="voice">Voice interaction instance.</param>
    void SetVoiceInteraction(IInteractionVoice voice);

    /// <summary>
    /// Gets a value indicating whether this instance is it possible to call number.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is it possible to call number; otherwise, <c>false</c>.
    /// </value>
    bool IsItPossibleToCallNumber
    { get; set; }

    /// <summary>
    /// Gets a value indicating whether the need to auto call parameter from callback grid or from send all scheduled callback.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [auto dial]; otherwise, <c>false</c>.
    /// </value>
    bool AutoDial { get; set; }

    bool IsRescheduled { get; set; }
    bool IsRescheduleInProgress { get; set; }
  }
}
