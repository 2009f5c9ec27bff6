/*
 * Kinds of address information, numbered 0 through 18 without gaps. Each value is written out
 * explicitly, so reordering the members leaves their numbers unchanged.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum AddressInfoType
    {
        AddressStatus = 0,
        MsgWaitingStatus = 1,
        AssociationStatus = 2,
        CallForwardingStatus = 3,
        AgentStatus = 4,
        NumberOfAgentsInQueue = 5,
        NumberOfAvailableAgentsInQueue = 6,
        NumberOfCallsInQueue = 7,
        AddressType = 8,
        CallsQuery = 9,
        SendAllCallsStatus = 10,
        QueueLoginAudit = 11,
        NumberOfIdleClassifiers = 12,
        NumberOfClassifiersInUse = 13,
        NumberOfIdleTrunks = 14,
        NumberOfTrunksInUse = 15,
        DatabaseValue = 16,
        DNStatus = 17,
        QueueStatus = 18
    }
}
