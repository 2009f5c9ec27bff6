/*
 * Defines a hook that marshals or unmarshals one key and value between two key-value collections,
 * reporting one of three MarshalingResult values.
 */
using System;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.Email.Internal
{
	internal enum MarshalingResult
	{
		ProcessedCompletelly,
		ProcessedNeedDefault,
		NotProcessed,
	}

	internal interface ICustomMarshaling
	{
		MarshalingResult Marshal( KeyValueCollection outKv, String key, Object val, KeyValueCollection inKv );
		MarshalingResult UnMarshal( KeyValueCollection outKv, String key, Object val, KeyValueCollection inKv );
	}
}
