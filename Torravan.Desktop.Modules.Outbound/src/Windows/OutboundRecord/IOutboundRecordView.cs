using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord
{
    /// <summary>
    /// View interface for outbound record
    /// </summary>
    public interface IOutboundRecordView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IOutboundRecordViewModel Model { get; set; }
    }

    /// <summary>
    /// View model interface for outbound record
    /// </summary>
    public interface IOutboundRecordViewModel : IGenericDataViewModel
    {
        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        IInteraction Interaction { get; set; }

        /// <summary>
        /// Gets or sets the outbound chain record.
        /// </summary>
        /// <value>The outbound chain record.</value>
        IChainRecord OutboundChainRecord { get; set; }

        /// <summary>
        /// Gets or sets the outbound record.
        /// </summary>
        /// <value>The outbound record.</value>
        IRecord OutboundRecord { get; set; }

        /// <summary>
        /// Gets or sets the list of case data.
        /// </summary>
        /// <value>The list of case data.</value>
        IList<CaseData> ListOfCaseData { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has outbound record data.
        /// </summary>
        /// <value><c>true</c> if this instance has outbound record data; otherwise, <c>false</c>.</value>
        bool HasOutboundRecordData { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is containing visible information.
        /// </summary>
        /// <value><c>true</c> if this instance is containing visible information; otherwise, <c>false</c>.</value>
        bool IsContainingVisibleInformation { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is a preview record.
        /// </summary>
        /// <value><c>true</c> if this instance is a preview record; otherwise, <c>false</c>.</value>
        bool IsPreviewRecord { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is a push preview record.
        /// </summary>
        /// <value><c>true</c> if this instance is a push preview record; otherwise, <c>false</c>.</value>
        bool IsPushPreviewRecord { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is a pull preview record.
        /// </summary>
        /// <value><c>true</c> if this instance is a pull preview record; otherwise, <c>false</c>.</value>
        bool IsPullPreviewRecord { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the record is read only.
        /// </summary>
        /// <value><c>true</c> if read only; otherwise, <c>false</c>.</value>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Updates the record.
        /// </summary>
        /// <param name="rescheduledRecord">The rescheduled record.</param>
        /// <returns></returns>
        bool UpdateRecord(IRecord rescheduledRecord);

        /// <summary>
        /// Marks the outbound chain as processed.
        /// </summary>
        /// <param name="rescheduledRecord">The rescheduled record.</param>
        /// <param name="rescheduleError">The reschedule error.</param>
        /// <returns></returns>
        bool MarkProcessedOutboundChain(IRecord rescheduledRecord, bool? rescheduleError);

        /// <summary>
        /// Marks the outbound chain as processed.
        /// </summary>
        /// <param name="rescheduledRecord">The rescheduled record.</param>
        /// <param name="rescheduleError">The reschedule error.</param>
        /// <param name="chainOfCommandName">Name of the chain of command.</param>
        /// <returns></returns>
        bool MarkProcessedOutboundChain(IRecord rescheduledRecord, bool? rescheduleError, string chainOfCommandName);

        /// <summary>
        /// Marks the outbound chain as processed.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="rescheduledRecord">The rescheduled record.</param>
        /// <param name="rescheduleError">The reschedule error.</param>
        /// <param name="chainOfCommandName">Name of the chain of command.</param>
        /// <returns></returns>
        bool MarkProcessedOutboundChain(IInteraction interaction, IRecord rescheduledRecord, bool? rescheduleError, string chainOfCommandName);

        /// <summary>
        /// Rejects the record.
        /// </summary>
        /// <returns></returns>
        bool RejectRecord();

        /// <summary>
        /// Cancels the record.
        /// </summary>
        /// <returns></returns>
        bool CancelRecord();

        /// <summary>
        /// Marks the record as do not call.
        /// </summary>
        /// <returns></returns>
        bool DoNotCallRecord();

        /// <summary>
        /// Sets the call result.
        /// </summary>
        /// <param name="callResult">The call result.</param>
        void SetCallResult(CallResult? callResult);
    }
}
