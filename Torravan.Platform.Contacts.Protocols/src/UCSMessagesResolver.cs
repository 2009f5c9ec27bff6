/*
 * Turns a message key into a root unmarshal context. Its current object is the one
 * ContactServerFactory creates for that key, and its CanBeEmpty flag is the factory's answer for
 * that object. The kvlist argument is not used.
 */
#region Using Directives

using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;

#endregion

namespace Torravan.Platform.Contacts.Protocols.ContactServer {

	/// <summary>
	/// Resovles UCS messages by key.
	/// </summary>
	internal class UCSMessagesResolver:IResolver
	{

		public UCSMessagesResolver() {
		}

		public UnmarshalContext Resolve(String key, KeyValueCollection kvlist)
		{
			UnmarshalContext context = UnmarshalContext.CreateRootContext();

			context.CurrentObject = ContactServerFactory.Create(key);
			context.CanBeEmpty = ContactServerFactory.IsListEmpty(context.CurrentObject);

			return context;
		}
	}
}
