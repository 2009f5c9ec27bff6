/*
 * Agent work modes, with Unknown as the zero default.
 */
namespace Torravan.Platform.Voice.Protocols.TServer
{
    public enum AgentWorkMode
    {
        Unknown = 0,
        ManualIn = 1,
        AutoIn = 2,
        /// <summary>
        /// Equals AutoIn's value 2, so the two cannot be told apart.
        /// </summary>
        LegalGuard = 2,
        AfterCallWork = 3,
        AuxWork = 4,
        NoCallDisconnect = 5,
        WalkAway = 6,
        ReturnBack = 7
    }
}
