using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// <summary>
    /// Snapshot of an interaction's identity, routing location, timestamps and flags as reported by
    /// the server.
    /// </summary>
    [Serializable]
    public abstract class InteractionProperties : AbstractMessageBase, IComplexClass
    {
        public const string MessageName = "InteractionProperties";

        //--- Fields
 
        public abstract string InteractionId { get; set; }
 
        public abstract string InteractionParentInteractionId { get; set; }
 
        public abstract string InteractionType { get; set; }
 
        public abstract string InteractionSubtype { get; set; }
 
        public abstract string InteractionMediatype { get; set; }
 
        public abstract int InteractionTenantId { get; set; }
 
        /// <summary>
        /// Current processing state; the queue, agent, place and workbin fields describe where the
        /// interaction is.
        /// </summary>
        public abstract InteractionState InteractionState { get; set; }
 
        public abstract string InteractionQueue { get; set; }
 
        public abstract string InteractionAgentId { get; set; }
 
        public abstract string InteractionGroupId { get; set; }
 
        public abstract string InteractionPlaceId { get; set; }
 
        public abstract string InteractionPlaceGroupId { get; set; }
 
        public abstract DateTime InteractionReceivedAt { get; set; }
 
        public abstract DateTime InteractionSubmittedAt { get; set; }
 
        public abstract DateTime InteractionDeliveredAt { get; set; }
 
        public abstract DateTime InteractionPlacedInQueueAt { get; set; }
 
        public abstract DateTime InteractionMovedToQueueAt { get; set; }
 
        public abstract DateTime InteractionAbandonedAt { get; set; }
 
        public abstract string InteractionSubmittedBy { get; set; }
 
        public abstract bool InteractionIsOnline { get; set; }
 
        public abstract bool InteractionIsLocked { get; set; }
 
        public abstract string InteractionWorkbinTypeId { get; set; }

        /// <summary>
        /// Attached user data as a key-value collection, which may be empty or unset.
        /// </summary>
        public abstract KeyValueCollection InteractionUserData { get; set; }
 
        /// <summary>
        /// Submit and place-in-queue sequences are strings, so compare them as the server supplies
        /// them rather than as numbers.
        /// </summary>
        public abstract string InteractionSubmitSeq { get; set; }
 
        public abstract string InteractionPlaceInQueueSeq { get; set; }
 
        public abstract DateTime InteractionCompletedAt { get; set; }
 
        public abstract string InteractionAssignedTo { get; set; }
 
        public abstract DateTime InteractionAssignedAt { get; set; }
 
        /// <summary>
        /// InteractionHeldAt is only meaningful when this flag is true.
        /// </summary>
        public abstract bool InteractionIsHeld { get; set; }
 
        public abstract DateTime InteractionHeldAt { get; set; }
 
        //----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the values of the indexer
        /// </summary>
        public abstract object this[string name] { get; set; }
 
        /// <summary>
        /// Determines is the value of indexer defined
        /// </summary>
        public abstract bool Contains(string name);
        /// <summary>
        /// Published fields
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        //----------------------------------------------------------------------------

        internal InteractionProperties() {}

        /// <summary>
        /// Creates an instance of InteractionProperties.
        /// </summary>
        public static InteractionProperties Create()
        {
            return new InteractionPropertiesData();
        }

        /// <summary>
        /// Creates an instance of InteractionProperties.
        /// </summary>
 
        /// <param name="interactionId"> InteractionId. </param>
 
        /// <param name="interactionParentInteractionId"> InteractionParentInteractionId. </param>
 
        /// <param name="interactionType"> InteractionType. </param>
 
        /// <param name="interactionSubtype"> InteractionSubtype. </param>
 
        /// <param name="interactionMediatype"> InteractionMediatype. </param>
 
        /// <param name="interactionTenantId"> InteractionTenantId. </param>
 
        /// <param name="interactionState"> InteractionState. </param>
 
        /// <param name="interactionQueue"> InteractionQueue. </param>
 
        /// <param name="interactionAgentId"> InteractionAgentId. </param>
 
        /// <param name="interactionGroupId"> InteractionGroupId. </param>
 
        /// <param name="interactionPlaceId"> InteractionPlaceId. </param>
 
        /// <param name="interactionPlaceGroupId"> InteractionPlaceGroupId. </param>
 
        /// <param name="interactionReceivedAt"> InteractionReceivedAt. </param>
 
        /// <param name="interactionSubmittedAt"> InteractionSubmittedAt. </param>
 
        /// <param name="interactionDeliveredAt"> InteractionDeliveredAt. </param>
 
        /// <param name="interactionPlacedInQueueAt"> InteractionPlacedInQueueAt. </param>
 
        /// <param name="interactionMovedToQueueAt"> InteractionMovedToQueueAt. </param>
 
        /// <param name="interactionAbandonedAt"> InteractionAbandonedAt. </param>
 
        /// <param name="interactionSubmittedBy"> InteractionSubmittedBy. </param>
 
        /// <param name="interactionIsOnline"> InteractionIsOnline. </param>
 
        /// <param name="interactionIsLocked"> InteractionIsLocked. </param>
 
        /// <param name="interactionWorkbinTypeId"> InteractionWorkbinTypeId. </param>
 
        /// <param name="interactionUserData"> InteractionUserData. </param>
 
        /// <param name="interactionSubmitSeq"> InteractionSubmitSeq. </param>
 
        /// <param name="interactionPlaceInQueueSeq"> InteractionPlaceInQueueSeq. </param>
 
        /// <param name="interactionCompletedAt"> InteractionCompletedAt. </param>
 
        /// <param name="interactionAssignedTo"> InteractionAssignedTo. </param>
 
        /// <param name="interactionAssignedAt"> InteractionAssignedAt. </param>
 
        /// <param name="interactionIsHeld"> InteractionIsHeld. </param>
 
        /// <param name="interactionHeldAt"> InteractionHeldAt. </param>
        public static InteractionProperties Create(string interactionId, string interactionParentInteractionId, string interactionType, string interactionSubtype, string interactionMediatype, int interactionTenantId, InteractionState interactionState, string interactionQueue, string interactionAgentId, string interactionGroupId, string interactionPlaceId, string interactionPlaceGroupId, DateTime interactionReceivedAt, DateTime interactionSubmittedAt, DateTime interactionDeliveredAt, DateTime interactionPlacedInQueueAt, DateTime interactionMovedToQueueAt, DateTime interactionAbandonedAt, string interactionSubmittedBy, bool interactionIsOnline, bool interactionIsLocked, string interactionWorkbinTypeId, KeyValueCollection interactionUserData, string interactionSubmitSeq, string interactionPlaceInQueueSeq, DateTime interactionCompletedAt, string interactionAssignedTo, DateTime interactionAssignedAt, bool interactionIsHeld, DateTime interactionHeldAt)
        {
            // Arguments map to properties in the same order as declared above.
            return new InteractionPropertiesData(interactionId, interactionParentInteractionId, interactionType, interactionSubtype, interactionMediatype, interactionTenantId, interactionState, interactionQueue, interactionAgentId, interactionGroupId, interactionPlaceId, interactionPlaceGroupId, interactionReceivedAt, interactionSubmittedAt, interactionDeliveredAt, interactionPlacedInQueueAt, interactionMovedToQueueAt, interactionAbandonedAt, interactionSubmittedBy, interactionIsOnline, interactionIsLocked, interactionWorkbinTypeId, interactionUserData, interactionSubmitSeq, interactionPlaceInQueueSeq, interactionCompletedAt, interactionAssignedTo, interactionAssignedAt, interactionIsHeld, interactionHeldAt);
        }
        /// <summary>Protocol message name</summary>
        public string Name
        {
            get { return MessageName; }
        }
        
        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            // Default text form hides and truncates values.
            return ToString(true, true);
        }
    }
}
