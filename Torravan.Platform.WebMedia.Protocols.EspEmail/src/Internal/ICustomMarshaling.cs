/*
 * Custom marshaling hook for key/value collections that reports one of three outcomes: fully
 * processed, processed but still needing default handling, or not processed.
 */
using Torravan.Platform.Commons.Collections;
namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Internal
{
	enum MarshalingResult
	{
		ProcessedCompletelly,
		ProcessedNeedDefault,
		NotProcessed
	}
	interface ICustomMarshaling
	{
		MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv);
		MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv);
	}
}
