/*
 * Converts NoticeType values to and from fixed upper-case names. Encoding is a switch over the
 * twelve declared members. Decoding compares the incoming string against the same twelve names, so
 * each declared member round-trips.
 */
using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols
{
	internal class NoticeTypeEnumCodec : XmlEnumCodec
	{
		protected override string FromEnumToString( Object customTypeObject )
		{
			NoticeType ctype = ( NoticeType ) customTypeObject;
			switch ( ctype )
			{
				case NoticeType.None:
					return "NONE";
				case NoticeType.Custom:
					return "USER_CUSTOM";
				case NoticeType.PushUrl:
					return "USER_PUSHED_URL";
				case NoticeType.TypingStarted:
					return "USER_TYPING_ON";
				case NoticeType.TypingStopped:
					return "USER_TYPING_OFF";
				case NoticeType.UpdateUserData:
					return "SYS_UPDATE_USERDATA";
				case NoticeType.SaveTranscript:
					return "SYS_SAVE_TRANSCRIPT";
				case NoticeType.Reserved:
					return "SYS_RESERVED";
				case NoticeType.TranscriptSaveFailed:
					return "TRANSCRIPT_SAVE_FAILED";
				case NoticeType.TranscriptSaveDone:
					return "TRANSCRIPT_SAVE_DONE";
				case NoticeType.Ping:
					return "PING";
				case NoticeType.UserUpdateNick:
					return "USER_UPDATE_NICK";
				default:
					// Reached only for numeric values outside the declared members; for example,
					// (NoticeType)42 becomes "42", which DecodeFromConnection then rejects.
					return customTypeObject.ToString().ToUpper();
			}
		}

		public override Object DecodeFromConnection( Object customObject, AttributeInfo ai )
		{
			string s = customObject as string;
			// Input that is not a string, including null, is rejected with the same
			// ProtocolException as an unknown name.
			if ( s == null )
				throw new ProtocolException( "Wrong NoticeType enum value" );

			// The comparison ignores case under the current culture, so "ping" and "Ping" both
			// decode to NoticeType.Ping.
			if ( String.Compare( s, "NONE", true ) == 0 )
				return NoticeType.None;
			if ( String.Compare( s, "USER_CUSTOM", true ) == 0 )
				return NoticeType.Custom;
			if ( String.Compare( s, "USER_PUSHED_URL", true ) == 0 )
				return NoticeType.PushUrl;
			if ( String.Compare( s, "USER_TYPING_ON", true ) == 0 )
				return NoticeType.TypingStarted;
			if ( String.Compare( s, "USER_TYPING_OFF", true ) == 0 )
				return NoticeType.TypingStopped;
			if ( String.Compare( s, "SYS_UPDATE_USERDATA", true ) == 0 )
				return NoticeType.UpdateUserData;
			if ( String.Compare( s, "SYS_SAVE_TRANSCRIPT", true ) == 0 )
				return NoticeType.SaveTranscript;
			if ( String.Compare( s, "SYS_RESERVED", true ) == 0 )
				return NoticeType.Reserved;
			if ( String.Compare( s, "TRANSCRIPT_SAVE_FAILED", true ) == 0 )
				return NoticeType.TranscriptSaveFailed;
			if ( String.Compare( s, "TRANSCRIPT_SAVE_DONE", true ) == 0 )
				return NoticeType.TranscriptSaveDone;
			if ( String.Compare( s, "PING", true ) == 0 )
				return NoticeType.Ping;
			if ( String.Compare( s, "USER_UPDATE_NICK", true ) == 0 )
				return NoticeType.UserUpdateNick;

			throw new ProtocolException( "Wrong NoticeType enum value" );
		}
	}
}
