/*
 * Carries the inputs an availability check reads about one device: a status value, a map from
 * names to boolean flags, and a function availability policy object. The predicates built by
 * DevicePolicyDescription take an instance and read only Status and Policy. The switchProperties
 * array is a fixed list of flag names kept alongside them.
 */
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.SwitchPolicy;
using System.Collections.Generic;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// A plain mutable holder with no validation. Until assigned, Status holds the enum's default
    /// value and the other two properties are null.
    /// </summary>
    public class DeviceContext
    {
        public DeviceStateType Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }

        /// <summary>
        /// The setter stores the reference it is given, so later changes made through the caller's
        /// dictionary show up here. Null is accepted.
        /// </summary>
        public IDictionary<string, bool> properties
        {
            get
            {
                return propertyValues;
            }

            set
            {
                propertyValues = value;
            }
        }

        /// <summary>
        /// No check is done here. The predicates in DevicePolicyDescription treat a null Policy as
        /// making an action unavailable.
        /// </summary>
        public FunctionAvailabilityPolicy Policy
        {
            get
            {
                return policy;
            }

            set
            {
                policy = value;
            }
        }

        DeviceStateType status;
        IDictionary<string, bool> propertyValues;
        FunctionAvailabilityPolicy policy;
        /// <summary>
        /// Forty-three names in alphabetical order. Readonly fixes only the array reference, so any
        /// code can still overwrite elements through this public field.
        /// </summary>
        public static readonly string[] switchProperties = new string[]
        {
            "AreAgentActionsPossibleWhileBusy",
            "CanAlwaysMakeCall",
            "CanCompleteNonActiveConsultCall",
            "CanConsultWhileConferencing",
            "CanConsultWhileDialing",
            "CanConsultWhileHeld",
            "CanConsultWhileIndependentCall",
            "CanConsultWhileRinging",
            "CanDndWhileBusy",
            "CanDndWhileLoggedIn",
            "CanDoubleConsultCall",
            "CanHoldConsultCall",
            "CanHoldInternalCall",
            "CanHoldMultipleCalls",
            "CanHoldWhileConferencing",
            "CanHoldWhileConferencingIfConferenceOwner",
            "CanHoldWhileDialing",
            "CanHoldWhileDialingBusy",
            "CanLogoutWhileReady",
            "CanMakeCallWhileLoggedOut",
            "CanMuteInternalCall",
            "CanMuteInternalCallWhileConferencing",
            "CanReleaseBusyConsultCall",
            "CanReleaseHeldCall",
            "CanReleaseWhileRinging",
            "CanRetrieveWhileOtherTalkingOrDialing",
            "EnableReleaseCallToForceOnHook",
            "IsBlindConferencePossible",
            "IsBlindConferencePossibleBusy",
            "IsBlindTransferPossible",
            "IsBlindTransferPossibleBusy",
            "IsBlindTransferPossibleWhileConferencing",
            "IsBlindTransferPossibleWhileConferencingBusy",
            "IsCompleteIndependent",
            "IsOtherDnReliableForConsultCall",
            "IsOtherDnReliableForInboundCall",
            "IsOtherDnReliableForOutboundCall",
            "IsSingleStepTransferRestricted",
            "RetrieveFirstConferencePartyInANI",
            "RetrieveFirstConferencePartyInDNIS",
            "RetrieveFirstConferencePartyInOtherDn",
            "UseLoginIdAsCallableNumber",
            "VerifyDnExistsAsLoginId"
        };
    }
}
