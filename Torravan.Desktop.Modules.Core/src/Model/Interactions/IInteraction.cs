using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Defines an interaction handled by the agent.
    /// </summary>
    public interface IInteraction : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the media.
        /// </summary>
        Agents.IMedia Media { get; }

        /// <summary>
        /// Gets or sets the interaction id.
        /// </summary>
        string InteractionId { get; set; }

        /// <summary>
        /// Gets or sets the bundle id.
        /// </summary>
        string BundleId { get; set; }

        /// <summary>
        /// Gets or sets the case id.
        /// </summary>
        string CaseId { get; set; }

        /// <summary>
        /// Gets or sets the external bundle id.
        /// </summary>
        string ExternalBundleId { get; set; }

        /// <summary>
        /// Gets or sets the external case id.
        /// </summary>
        string ExternalCaseId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Gets a value indicating whether the disposition code is created.
        /// </summary>
        bool IsDispositionCodeCreated { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a child interaction.
        /// </summary>
        bool IsChildInteraction { get; set; }

        /// <summary>
        /// Gets the child interactions.
        /// </summary>
        IList<IInteraction> ChildInteractions { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has a child interaction.
        /// </summary>
        bool HasChildInteraction { get; }

        /// <summary>
        /// Gets or sets the parent interaction id.
        /// </summary>
        string ParentInteractionId { get; set; }

        /// <summary>
        /// Gets the parent interaction.
        /// </summary>
        IInteraction ParentInteraction { get; }

        /// <summary>
        /// Gets the ancestor ids.
        /// </summary>
        string[] AncestorIds { get; }

        /// <summary>
        /// Gets the enterprise interactions.
        /// </summary>
        IList<Torravan.Enterprise.Model.Interaction.IInteraction> EntrepriseInteractions { get; }

        /// <summary>
        /// Gets or sets the current enterprise interaction.
        /// </summary>
        Torravan.Enterprise.Model.Interaction.IInteraction EntrepriseInteractionCurrent { get; set; }

        /// <summary>
        /// Gets or sets the last enterprise interaction event.
        /// </summary>
        IMessage EntrepriseLastInteractionEvent { get; set; }

        /// <summary>
        /// Gets the agent.
        /// </summary>
        Agents.IAgent Agent { get; }

        /// <summary>
        /// Gets the enterprise agent.
        /// </summary>
        Torravan.Enterprise.Agent.IAgent EnterpriseAgent { get; }

        /// <summary>
        /// Gets the start date.
        /// </summary>
        DateTime StartDate { get; }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Gets the duration while in focus.
        /// </summary>
        TimeSpan InFocusDuration { get; }

        /// <summary>
        /// Gets or sets the disposition code.
        /// </summary>
        IDispositionCode DispositionCode { get; set; }

        /// <summary>
        /// Gets the contextual config manager.
        /// </summary>
        IConfigManager ContextualConfigManager { get; }

        /// <summary>
        /// Gets the user data.
        /// </summary>
        IDictionary<string, object> UserData { get; }

        /// <summary>
        /// Gets the view data.
        /// </summary>
        IDictionary<string, object> ViewData { get; }

        /// <summary>
        /// Sets an attached data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        bool SetAttachedData(string key, object value);

        /// <summary>
        /// Sets the attached data.
        /// </summary>
        /// <param name="attacheddata">The attached data.</param>
        /// <returns></returns>
        bool SetAttachedData(KeyValueCollection attacheddata);

        /// <summary>
        /// Removes an attached data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        bool RemoveAttachedData(string key);

        /// <summary>
        /// Gets an attached data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        object GetAttachedData(string key);

        /// <summary>
        /// Gets all the attached data.
        /// </summary>
        /// <returns></returns>
        KeyValueCollection GetAllAttachedData();

        /// <summary>
        /// Extracts the attached data.
        /// </summary>
        /// <returns></returns>
        KeyValueCollection ExtractAttachedData();

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Creates the disposition code.
        /// </summary>
        /// <returns></returns>
        bool CreateDispositionCode();

        /// <summary>
        /// Selects the disposition code value and sets it in the attached data.
        /// </summary>
        /// <param name="dispositionCodeValueName">Name of the disposition code value.</param>
        void SelectDispositionCodeSetAttachedData(string dispositionCodeValueName);

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Updates this instance with the specified interaction envelope.
        /// </summary>
        /// <param name="interactionEnvelope">The interaction envelope.</param>
        void Update(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> interactionEnvelope);

        /// <summary>
        /// Called when an interaction event is received.
        /// </summary>
        /// <param name="interactionEnvelope">The interaction envelope.</param>
        void OnInteractionEvent(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> interactionEnvelope);

        /// <summary>
        /// Occurs when an interaction event is received.
        /// </summary>
        event EventHandler<InteractionEventArgs> InteractionEvent;

        /// <summary>
        /// Gets the formatted object.
        /// </summary>
        IFormattedObject FormattedObject { get; }

        /// <summary>
        /// Gets the attached data information.
        /// </summary>
        KeyValueCollection AttachedDataInformation { get; }

        /// <summary>
        /// Evaluates the specified party.
        /// </summary>
        /// <param name="party">The party.</param>
        /// <returns></returns>
        IFormattedObject EvaluateParty(Torravan.Enterprise.Model.Interaction.IParty party);

        /// <summary>
        /// Gets the type.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has been presented in.
        /// </summary>
        bool HasBeenPresentedIn { get; }

        /// <summary>
        /// Gets a value indicating whether it is possible to mark done.
        /// </summary>
        bool IsItPossibleToMarkDone { get; }

        /// <summary>
        /// Gets a value indicating whether it is possible to consult.
        /// </summary>
        bool IsItPossibleToConsult { get; }

        /// <summary>
        /// Gets a value indicating whether it is possible to insert a standard response.
        /// </summary>
        bool IsItPossibleToInsertStandardResponse { get; }

        /// <summary>
        /// Gets or sets a value indicating whether it is possible to mark do not call.
        /// </summary>
        bool IsItPossibleToMarkDoNotCall { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is possible to set the call result.
        /// </summary>
        bool IsItPossibleToSetCallResult { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is possible to submit a new callback.
        /// </summary>
        bool IsItPossibleToSubmitNewCallback { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is possible to reschedule.
        /// </summary>
        bool IsItPossibleToReschedule { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is possible to reschedule on a new number.
        /// </summary>
        bool IsItPossibleToRescheduleOnNewNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is possible to get the next record.
        /// </summary>
        bool IsItPossibleToGetNextRecord { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is idle.
        /// </summary>
        bool IsIdle { get; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        Torravan.Enterprise.Model.Interaction.InteractionStateType State { get; }

        /// <summary>
        /// Gets the interaction parties.
        /// </summary>
        IList<IInteractionParty> InteractionParties { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is marked as consultation.
        /// </summary>
        bool IsMarkedConsultation { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is pending.
        /// </summary>
        bool IsPending { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is silent monitoring.
        /// </summary>
        bool IsSilentMonitoring { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is monitored by me.
        /// </summary>
        bool IsMonitoredByMe { get; }

        /// <summary>
        /// Gets or sets the monitoring mode.
        /// </summary>
        SupervisorMode MonitoringMode { get; set; }

        /// <summary>
        /// Gets a value indicating whether the call is recording.
        /// </summary>
        bool IsCallRecording { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the screen is recording.
        /// </summary>
        bool IsScreenRecording { get; set; }

        /// <summary>
        /// Gets the alarm.
        /// </summary>
        Alarm Alarm { get; }

        /// <summary>
        /// Gets or sets the outbound chain record.
        /// </summary>
        Torravan.Enterprise.Model.Interaction.IChainRecord OutboundChainRecord { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has an outbound chain record.
        /// </summary>
        bool HasOutboundChainRecord { get; }

        /// <summary>
        /// Determines whether this call comes from an outbound preview interaction.
        /// </summary>
        /// <returns></returns>
        bool IsCallFromOutboundPreviewInteraction();

        /// <summary>
        /// Gets or sets a value indicating whether this instance is outbound ASM.
        /// </summary>
        bool IsOutboundASM { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is rescheduled.
        /// </summary>
        bool IsRescheduled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a callback is set.
        /// </summary>
        bool IsCallbackSet { get; set; }

        /// <summary>
        /// Gets or sets the parent callback id.
        /// </summary>
        string ParentIWCallbackId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has a parent callback.
        /// </summary>
        bool HasParentCallback { get; }

        /// <summary>
        /// Determines whether this call comes from a GME callback.
        /// </summary>
        /// <returns></returns>
        bool IsCallFromGMECallback();

        /// <summary>
        /// Gets or sets the GME callback session id.
        /// </summary>
        string GMECallbackSessionId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the GME callback disposition is available.
        /// </summary>
        bool GMECallbackDispositionAvailable { get; set; }

        /// <summary>
        /// Determines whether the specified disposition type is displayed.
        /// </summary>
        /// <param name="dispositionType">The disposition type.</param>
        /// <returns></returns>
        bool IsDispositionTypeDisplayed(string dispositionType);

        /// <summary>
        /// Gets a value indicating whether this instance is observer.
        /// </summary>
        bool IsObserver { get; }

        /// <summary>
        /// Gets the call type.
        /// </summary>
        /// <returns></returns>
        string GetIWCallType();

        /// <summary>
        /// Gets or sets the last called agent information.
        /// </summary>
        LastCalledAgentInformation LastCalledAgentInfo { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the category is approved.
        /// </summary>
        bool IsCategoryApproved { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is hidden.
        /// </summary>
        bool IsHidden { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is restoring.
        /// </summary>
        bool IsRestoring { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether an e-mail action is in progress.
        /// </summary>
        bool IsEmailActionInProgress { get; set; }

        /// <summary>
        /// Gets or sets the visual state.
        /// </summary>
        string VisualState { get; set; }

        /// <summary>
        /// Starts the in focus duration timer.
        /// </summary>
        void StartInFocusDurationTimer();

        /// <summary>
        /// Stops the in focus duration timer.
        /// </summary>
        void StopInFocusDurationTimer();

        /// <summary>
        /// Gets an attribute of the interaction.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        object GetAttributeInteraction(string key);
    }
}
