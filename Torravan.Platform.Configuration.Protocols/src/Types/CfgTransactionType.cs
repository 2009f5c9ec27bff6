namespace Torravan.Platform.Configuration.Protocols.Types
{
    /// <summary>
    /// The kind of a transaction object (CfgTransaction.Type).
    /// </summary>
    public enum CfgTransactionType
    {
        CFGNoTransactionType = 0,
        CFGTransactionList
    };
}
