/*
 * Registration modes: default is 0, force is 1, local is 2.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum ControlMode
    {
        RegisterDefault = 0,
        RegisterForce = 1,
        RegisterLocal = 2
    }
}
