namespace Torravan.Platform.Configuration.Protocols.Types
{
    /// <summary>
    /// The kind of a script object (CfgScript.Type).
    /// </summary>
    public enum CfgScriptType
    {
        CFGNoScriptType = 0,
        CFGInteractionQueue
    };
}
