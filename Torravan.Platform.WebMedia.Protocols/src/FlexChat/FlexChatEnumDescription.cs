/*
 * Finds a description for an enum value by first matching the enum Type against UserType,
 * EventType, RequestResult and TreatAs of this namespace, then casting the integer to that enum
 * and switching on it. A value with no case, or a Type outside these four, drops through to a
 * fallback return of the same form as the listed cases.
 */
using System;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
	public class FlexChatEnumDescription
	{
		public static string GetDescription( Type enumType, int value )
		{
			// Types are compared exactly with Equals, so BasicChat.UserType does not reach this
			// branch even though its members are the same.
			if( typeof( UserType ).Equals( enumType ) )
			{
				switch( ( UserType ) value )
				{
					case UserType.Client:
					{
						return "";
					}
					case UserType.Agent:
					{
						return "";
					}
					case UserType.Supervisor:
					{
						return "";
					}
					case UserType.External:
					{
						return "";
					}
				}
				return "";
			}
			if( typeof( EventType ).Equals( enumType ) )
			{
				switch( ( EventType ) value )
				{
					case EventType.Connect:
					{
						return "";
					}
					case EventType.Message:
					{
						return "";
					}
					case EventType.Abandon:
					{
						return "";
					}
					case EventType.Notice:
					{
						return "";
					}
				}
				return "";
			}
			if( typeof( RequestResult ).Equals( enumType ) )
			{
				switch( ( RequestResult ) value )
				{
					case RequestResult.Success:
					{
						return "";
					}
					case RequestResult.Error:
					{
						return "";
					}
				}
				return "";
			}
			if( typeof( TreatAs ).Equals( enumType ) )
			{
				switch( ( TreatAs ) value )
				{
					case TreatAs.NORMAL:
					{
						return "";
					}
					case TreatAs.SYSTEM:
					{
						return "";
					}
				}
				return "";
			}

			return "";
		}
	}
}
