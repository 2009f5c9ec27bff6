namespace Torravan.Platform.Configuration.Protocols.Types
{
    /// <summary>
    /// Where a connection's ADDP keep-alive is traced (CfgConnInfo.Mode).
    /// </summary>
    public enum CfgTraceMode
    {
        CFGTMNoTraceMode = 0,
        CFGTMLocal = 1,
        CFGTMRemote = 2,
        CFGTMBoth = 3
    };
}
