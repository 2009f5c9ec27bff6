/*
 * Defines the single constant Location, a user-data key name string.
 */
namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    abstract class RoutingBasedVoiceUserData
    {
        public const string Location = "IW_RoutingBasedLocation";
    }
}
