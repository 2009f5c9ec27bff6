/*
 * Picks the WPF brush for a message's prompt or text from the shared ContactsOptions.Default
 * settings, based on who sent it and whether it is a chat or an SMS. There are two pairs of static
 * lookups. One pair takes the party type as a string, matched without regard to case. The other
 * pair takes the SmsMessagePartyType enum. Every path reads the brushes at call time, so it
 * reflects the current option values. The nested Mediatype enum has only the two values chat and
 * sms.
 */
using System;
using System.Windows.Media;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;

namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
	/// <summary>
	/// Marker interface that declares no members; the class implements it while exposing all its
	/// behaviour as static methods.
	/// </summary>
	public interface IContactDetailGestColorOption
	{
	}

	public class ContactDetailGestColorOption : IContactDetailGestColorOption
	{
		#region Text color

		/// <summary>
		/// Returns the prompt brush for a party name such as "Agent" or "client" and a media type;
		/// for example ("Client", sms) gives SmsClientPromptColor.
		/// </summary>
		static public Brush GetBrushPromptColor(string partyType, Mediatype mediatype)
		{
			// A null party is treated as a system message and returns at once; any media value
			// other than chat or sms throws here instead of falling back.
			if (partyType == null)
			{
				if (mediatype == Mediatype.chat)
				{
					return ContactsOptions.Default.ChatSystemTextColor;
				}
				else if (mediatype == Mediatype.sms)
				{
					return ContactsOptions.Default.SmsSystemTextColor;
				}
				else
				{
					throw new NotImplementedException("System text color not supported.");
				}
			}

			// default value
			Brush result = ContactsOptions.Default.ChatAgentPromptColor;
			// Lowercasing makes "Agent", "AGENT" and "agent" all match the first case.
			switch (partyType.ToLower())
			{
				case "agent":
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatAgentPromptColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsAgentPromptColor;
					}
					break;
				case "otheragent":
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatOtherAgentPromptColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsOtherAgentPromptColor;
					}
					break;
				case "client":
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatClientPromptColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsClientPromptColor;
					}
					break;
				case "system":
				// "system" and any unrecognised party name share this branch, so they get the
				// system text brush even when a prompt brush is asked for.
				default:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatSystemTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsSystemTextColor;
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Same lookup as the string prompt overload but returns body text brushes; for example
		/// ("OtherAgent", chat) gives ChatOtherAgentTextColor, and null throws
		/// NotImplementedException for a media value outside chat and sms.
		/// </summary>
		static public Brush GetBrushTextColor(string partyType, Mediatype mediatype)
		{
			if (partyType == null)
			{
				if (mediatype == Mediatype.chat)
				{
					return ContactsOptions.Default.ChatSystemTextColor;
				}
				else if (mediatype == Mediatype.sms)
				{
					return ContactsOptions.Default.SmsSystemTextColor;
				}
				else
				{
					throw new NotImplementedException("System text color not supported.");
				}
			}

			// default value
			Brush result = ContactsOptions.Default.ChatAgentTextColor;
			switch (partyType.ToLower())
			{
				case "agent":
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatAgentTextColor;
					}
					else if(mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsAgentTextColor;
					}
					break;
				case "otheragent":
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatOtherAgentTextColor;
					}
					else if(mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsOtherAgentTextColor;
					}
					break;
				case "client":
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatClientTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsClientTextColor;
					}
					break;
				case "system":
				default:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatSystemTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsSystemTextColor;
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Enum-keyed prompt lookup. Unlike the string overload, it has no null case and never
		/// throws.
		/// </summary>
		static public Brush GetBrushPromptColor(SmsMessagePartyType partyType, Mediatype mediatype)
		{
			// Stays null when the media value is neither chat nor sms, because both this
			// pre-assignment and every switch branch test only those two values.
			Brush result = null;

			// Agent brush chosen first; each switch branch overwrites it for chat and sms, so it
			// only survives if no branch assigns.
			if (mediatype == Mediatype.chat)
			{
				result = ContactsOptions.Default.ChatAgentPromptColor;
			}
			else if (mediatype == Mediatype.sms)
			{
				result = ContactsOptions.Default.SmsAgentPromptColor;
			}

			switch (partyType)
			{
				case SmsMessagePartyType.Agent:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatAgentPromptColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsAgentPromptColor;
					}
					break;

				case SmsMessagePartyType.OtherAgent:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatOtherAgentPromptColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsOtherAgentPromptColor;
					}
					break;

				case SmsMessagePartyType.Client:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatClientPromptColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsClientPromptColor;
					}
					break;

				case SmsMessagePartyType.System:
				// System and any enum value not listed above use the system text brush.
				default:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatSystemTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsSystemTextColor;
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Enum-keyed text lookup that mirrors the prompt version: agent brush first, then the
		/// party-specific brush, and null for an unknown media value.
		/// </summary>
		static public Brush GetBrushTextColor(SmsMessagePartyType partyType, Mediatype mediatype)
		{
			Brush result = null;

			if (mediatype == Mediatype.chat)
			{
				result = ContactsOptions.Default.ChatAgentTextColor;
			}
			else if (mediatype == Mediatype.sms)
			{
				result = ContactsOptions.Default.SmsAgentTextColor;
			}

			switch (partyType)
			{
				case SmsMessagePartyType.Agent:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatAgentTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsAgentTextColor;
					}
					break;

				case SmsMessagePartyType.OtherAgent:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatOtherAgentTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsOtherAgentTextColor;
					}
					break;

				case SmsMessagePartyType.Client:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatClientTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsClientTextColor;
					}
					break;

				case SmsMessagePartyType.System:
				default:
					if (mediatype == Mediatype.chat)
					{
						result = ContactsOptions.Default.ChatSystemTextColor;
					}
					else if (mediatype == Mediatype.sms)
					{
						result = ContactsOptions.Default.SmsSystemTextColor;
					}
					break;
			}
			return result;
		}

		#endregion

		public enum Mediatype
		{
			chat,
			sms,
		}
	}
}
