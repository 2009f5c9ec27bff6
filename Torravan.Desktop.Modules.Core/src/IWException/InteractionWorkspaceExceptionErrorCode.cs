/*
 * Lists error codes with explicit values from 0 to 19, one value per member and no gaps, so each
 * number stays fixed if members are reordered. Unknown is 0, which makes it the value of
 * default(InteractionWorkspaceExceptionErrorCode) and of any unset field of this type.
 */
namespace Torravan.Desktop.Modules.Core.IWException
{
    public enum InteractionWorkspaceExceptionErrorCode
    {
        Unknown = 0,
        ConfigAgentMustBeReloaded = 1,
        ConfigServerNotConnected = 2,
        ApplicationUnknown = 3,
        AgentUnknown = 4,
        PlaceUnknown = 5,
        DnNoRegistered = 6,
        NoPermission = 7,
        NotAgent = 8,
        NoPossiblePlaces = 9,
        ChannelNotConnected = 10,
        MissingConnectionInformation = 11,
        MissingLocationInformation = 12,
        MissingConfigurationInformation = 13,
        MediaPlaceGroupLoginFailure = 14,
        EservicesBroken = 15,
        InvalidServiceCredentials = 16,
        MediaMustReload = 17,
        Timeout = 18,
        TserverNotDefined = 19
    }
}
