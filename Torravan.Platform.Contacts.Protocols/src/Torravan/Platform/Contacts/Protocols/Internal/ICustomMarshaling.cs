/*
 * Declares the hook list types implement to marshal chosen keys themselves, and the result saying
 * whether the caller's default handling still applies.
 */
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.Contacts.Protocols.Internal
{
    internal enum MarshalingResult
    {
        ProcessedCompletelly,
        ProcessedNeedDefault,
        NotProcessed
    }

    internal interface ICustomMarshaling
    {
        MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv);
        MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv);
    }
}
