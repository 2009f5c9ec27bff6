/*
 * Declares the queue snapshot operations. TakeSnapshot yields a snapshot id for the interactions a
 * condition selects. GetSnapshotInteractions reads them a page at a time, and ReleaseSnapshot
 * frees the snapshot by that id.
 */
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Snapshots of the interactions a condition selects in the interaction server's queues.
    /// </summary>
    [EnterpriseService("interactionQueueService")]
    public interface IInteractionQueueService
    {
        IEnvelope<IInteractionQueueSnapshot> TakeSnapshot(IClientChannel channel, IDevice place, string condition, bool lockInteractions, string viewId, string order);
        /// <summary>
        /// startFrom and count select one page of the snapshot that TakeSnapshot returned.
        /// </summary>
        IEnvelope<IInteractionQueueSnapshot> GetSnapshotInteractions(IClientChannel channel, IDevice place, int snapshotId, int startFrom, int count);
        IEnvelope<IInteractionQueueSnapshot> ReleaseSnapshot(IClientChannel channel, IDevice place, int snapshotId, KeyValueCollection extensions);
    }
}
