/*
 * Describes one tracked invite: its esdk, case and owner interaction ids, media type, transmitter
 * or receiver role, state and expiration Timer.
 */
using System.Threading;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    public enum ItemInviteType
    {
        Transmitter,
        Receiver
    }

    public enum ItemInviteState
    {
        Unkbown,
        Expiration,
        Error,
        StopInProgress,
        Stopped
    }
    
    public interface IItemInvite
    {
        Timer ExpirationTimer { get; set; }

        string EsdkId { get; set; }

        string CaseId { get; set; }

        string OwnerInteractionId { get; set; }

        string MediaType { get; set; }

        ItemInviteType Type { get; set; }

        ItemInviteState State { get; set; }

        bool IsExpired { get; set; }

        bool IsAborted { get; set; }

        /// <summary>
        /// Each Handle method takes a single object argument, which is the TimerCallback signature,
        /// so it can be passed straight to a System.Threading.Timer.
        /// </summary>
        void HandleTransmitterExpiration(object state);

        void HandleReceiverExpiration(object state);

        void HandleTransmitterError(object state);

        void HandleReceiverError(object state);

        IExtendedAction ExtendedAction { get; set; }
    }
}
