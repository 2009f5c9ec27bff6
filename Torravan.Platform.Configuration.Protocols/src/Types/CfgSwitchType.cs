namespace Torravan.Platform.Configuration.Protocols.Types
{
    /// <summary>
    /// The kind of a switch (CfgSwitch.Type), as the desktop names them.
    /// </summary>
    public enum CfgSwitchType
    {
        CFGNoSwitchType = 0,
        CFGATT999,
        CFGAlcatelA4400DHS3,
        CFGAlcatelA4400SIP,
        CFGAspectACD,
        CFGCallCenter,
        CFGCiscoCallManager,
        CFGDMS,
        CFGEADSIntecomM6880,
        CFGEricssonMD110,
        CFGMeridian,
        CFGNECNEAX,
        CFGNECSV7000,
        CFGNecNeax2400,
        CFGNortelDMS100,
        CFGNortelMeridian,
        CFGNortelMeridianCallCenter,
        CFGOpenSIP,
        CFGRockwellSpectrum,
        CFGSIPSwitch,
        CFGSiemensHiPath,
        CFGSiemensHiPath4000,
        CFGSiemensHicom,
        CFGSiemensHicom300E,
        CFGSiemensHicom300H,
        CFGSiemensHipath4000,
        CFGSimulation,
        CFGSpectrum,
        CFGSwitchA4400,
        CFGTadiran,
        /// <summary>
        /// Other names the desktop gives to the kinds above (the voice interaction's); they add no kind.
        /// </summary>
        CFGSwitchAspect = CFGAspectACD,
        CFGSwitchCiscoCallManager = CFGCiscoCallManager,
        CFGSwitchGenSoftSwitch = CFGSIPSwitch,
        CFGSwitchSoftswitch = CFGSIPSwitch
    };
}
