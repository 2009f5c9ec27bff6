/*
 * Dial modes with explicit values 0 to 12; the GVP variants of progress, predict and power take 9
 * to 11, apart from their plain and seize forms.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgDialMode
    {
        CFGDMNoDialMode = 0,
        CFGDMPredict = 1,
        CFGDMProgress = 2,
        CFGDMPreview = 3,
        CFGDMProgressAndSeize = 4,
        CFGDMPredictAndSeize = 5,
        CFGDMPower = 6,
        CFGDMPowerAndSeize = 7,
        CFGDMPushPreview = 8,
        CFGDMProgressGVP = 9,
        CFGDMPredictGVP = 10,
        CFGDMPowerGVP = 11,
        CFGDMMaxDialMode = 12
    };
}
