/*
 * Holds one string constant, Location, naming a user-data key.
 */
namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    abstract class GAD_RoutingBasedVoiceUserData
    {
        public const string Location = "GD_TransferTargetLocation";
    }
}
