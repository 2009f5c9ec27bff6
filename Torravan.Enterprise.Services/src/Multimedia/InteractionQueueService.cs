/*
 * Implements queue snapshots over the interaction server. TakeSnapshot asks for a snapshot and
 * returns its id and total size. GetSnapshotInteractions turns one page of the answer into open
 * media interactions keyed by id. ReleaseSnapshot frees the snapshot. Each call first wraps the
 * answer without a payload, returns that envelope as is when there is no answer or it is an error,
 * and otherwise wraps the same answer again with the filled snapshot.
 */
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using OpenMediaInteraction = Torravan.Enterprise.Interaction.OpenMediaInteraction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Snapshots the interaction server takes of the interactions a condition selects: their id
    /// and size, then their interactions a page at a time.
    /// </summary>
    public class InteractionQueueService : CustomSubscriber<IEnvelope<IInteractionQueueSnapshot>>, IInteractionQueueService
    {
        private const string kSource = "interactionQueueService";
        /// <summary>
        /// Backs the settable Description, which starts as null.
        /// </summary>
        private string m_Description;

        [InjectionConstructor]
        public InteractionQueueService(IContainerBase provider) : base(provider) { }

        public override string ServiceName { get { return kSource; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        /// <summary>
        /// SnapshotId is nullable because a snapshot read from an answer may carry no id.
        /// NumberOfInteraction is the server's total from TakeSnapshot, but only the page size from
        /// GetSnapshotInteractions.
        /// </summary>
        public sealed class Snapshot : IInteractionQueueSnapshot
        {
            public int? SnapshotId { get; set; }
            public int NumberOfInteraction { get; set; }
            public IDictionary<string, IOpenMediaInteraction> Interactions { get; } = new Dictionary<string, IOpenMediaInteraction>();
        }

        public IEnvelope<IInteractionQueueSnapshot> TakeSnapshot(IClientChannel channel, IDevice place, string condition, bool lockInteractions, string viewId, string order)
        {
            // Waits without limit and sends no correlator data. The place parameter is not used in
            // the request.
            var answer = MultimediaRequest.Ask(channel, RequestTakeSnapshot.Create(0, null, viewId, condition, order, lockInteractions, false, 0, 0), Timeout.Infinite, null, kSource);
            var envelope = MultimediaRequest.Envelope<IInteractionQueueSnapshot>(null, answer, kSource);
            // This envelope has no snapshot, so callers get no payload on failure or when no
            // answer came.
            if (envelope == null || envelope.Header.State > 0) return envelope;
            var msg = answer.Header.CurrentContext.msg;
            // SnapshotId becomes null if the message lacks it. The count falls back to 0 when the
            // value is missing or is not an int.
            return MultimediaRequest.Envelope<IInteractionQueueSnapshot>(new Snapshot { SnapshotId = (int?)msg["SnapshotId"], NumberOfInteraction = msg["NumberOfInteractions"] as int? ?? 0 }, answer, kSource);
        }

        public IEnvelope<IInteractionQueueSnapshot> GetSnapshotInteractions(IClientChannel channel, IDevice place, int snapshotId, int startFrom, int count)
        {
            var answer = MultimediaRequest.Ask(channel, RequestGetSnapshotInteractions.Create(0, null, snapshotId, startFrom, count, false), Timeout.Infinite, null, kSource);
            var envelope = MultimediaRequest.Envelope<IInteractionQueueSnapshot>(null, answer, kSource);
            if (envelope == null || envelope.Header.State > 0) return envelope;
            // The snapshot echoes the requested id, not one read from the answer.
            var snapshot = new Snapshot { SnapshotId = snapshotId };
            // Keys of this collection are interaction ids. Without it, the result is an empty
            // snapshot with count 0.
            var content = answer.Header.CurrentContext.msg["Interactions"] as KeyValueCollection;
            if (content != null)
                foreach (string id in content.AllKeys)
                {
                    var interaction = new OpenMediaInteraction();
                    // A missing or non-collection entry yields an interaction with no properties.
                    interaction.SetProperties(content[id] as KeyValueCollection ?? new KeyValueCollection());
                    // When the properties carry no id, the key becomes the InteractionId, so every
                    // entry has an id.
                    if (interaction.Id == null) interaction.SetProperties(new System.Collections.Hashtable { { "InteractionId", id } });
                    // Each interaction keeps the channel it was read on.
                    interaction.ActiveChannel = channel;
                    snapshot.Interactions[id] = interaction;
                }
            // Counts only this page. For example, asking startFrom 20 and count 10 when the server
            // returns 5 entries gives 5.
            snapshot.NumberOfInteraction = snapshot.Interactions.Count;
            return MultimediaRequest.Envelope<IInteractionQueueSnapshot>(snapshot, answer, kSource);
        }

        public IEnvelope<IInteractionQueueSnapshot> ReleaseSnapshot(IClientChannel channel, IDevice place, int snapshotId, KeyValueCollection extensions)
        {
            var answer = MultimediaRequest.Ask(channel, RequestReleaseSnapshot.Create(0, extensions, snapshotId), Timeout.Infinite, null, kSource);
            // The answer is wrapped directly, without the error check the other calls do, and the
            // payload carries only the snapshot id.
            return MultimediaRequest.Envelope<IInteractionQueueSnapshot>(new Snapshot { SnapshotId = snapshotId }, answer, kSource);
        }
    }
}
