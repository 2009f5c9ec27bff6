/*
 * Turns an int value into a ResponseType for a RequestAddStdRespUsage through
 * ResponseTypeEnumConverter.ToEnum.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;


namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	// Action for setting ResponseType in Object  RequestAddStdRespUsage
	internal class RequestAddStdRespUsageResponseTypeAction : IAction
	{
        /// <summary>
        /// A null value becomes default(NullableInt) before conversion, and an int is wrapped as
        /// NullableInt, so the converter sees a NullableInt in both cases.
        /// </summary>
        public UnmarshalContext PerformAction(string key, object val, UnmarshalContext ctx)
		{
			((RequestAddStdRespUsage) ctx.CurrentObject).ResponseType = ResponseTypeEnumConverter.ToEnum(val == null ? default(NullableInt) : (NullableInt)(int) val);
			ctx.ListParsed = true;
			return ctx;
		}

        /// <summary>
        /// Only int or null values pass, which both branches of the conversion rely on.
        /// </summary>
        public bool CheckConditions(string key, object val, UnmarshalContext ctx)
		{
			return (ctx.CurrentObject is RequestAddStdRespUsage) && 
				((val is int) || (val == null));
		}
	}
}
