/*
 * Unmarshal action that stores a string value as the FaultString of the EventError being built,
 * then flags the context's list as parsed.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.WebMedia.Protocols.EspEmail.Events;
namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	internal class EventErrorFaultStringAction : IAction
	{
		public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((EventError)ctx.CurrentObject).FaultString = (string)val;
			ctx.ListParsed = true;
			return ctx;
		}

		public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			// A null value also passes, so the cast in PerformAction yields a null FaultString.
			if (ctx.CurrentObject is EventError && ((val is string) || (val == null)))
			{
				return true;
			}

			return false;
		}
	}
}
