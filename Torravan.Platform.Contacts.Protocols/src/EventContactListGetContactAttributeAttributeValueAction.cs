/*
 * Copies an incoming value onto the Attribute being unmarshaled, converted by
 * KeyValueObject.FromKVList, and sets ListParsed before returning the same context.
 */
using System;
using Torravan.Platform.Commons.Collections.Binding;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    internal class EventContactListGetContactAttributeAttributeValueAction : IAction
    {
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
        {
            ((Attribute) ctx.CurrentObject).AttributeValue = KeyValueObject.FromKVList(val);
            ctx.ListParsed = true;
            return ctx;
        }

        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
        {
            // The value test here passes for every value, null included, so only whether
            // CurrentObject is an Attribute decides the match.
            return ctx.CurrentObject is Attribute && (val != null || val == null);
        }
    }
}
