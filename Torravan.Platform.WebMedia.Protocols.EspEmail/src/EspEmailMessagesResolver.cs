/*
 * Builds the root unmarshal context for a message key: EspEmailFactory supplies the target object,
 * and whether it may be empty.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	internal class EspEmailMessagesResolver : IResolver
	{
		public UnmarshalContext Resolve(string key, KeyValueCollection kvlist) 
		{
			UnmarshalContext r = UnmarshalContext.CreateRootContext();
			r.CurrentObject = EspEmailFactory.Create(key);
			r.CanBeEmpty = EspEmailFactory.IsListEmpty(r.CurrentObject);
			return r;
		}
	}
}
