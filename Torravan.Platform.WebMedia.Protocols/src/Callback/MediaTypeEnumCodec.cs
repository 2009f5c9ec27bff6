using System;
using System.Xml.XPath;
 
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.WebMedia.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.Callback
{
	/// <summary>
	/// Generic codec for all enumeration fields in the protocol being defined.
	/// The actual implementation should provide number of convertors.
	/// </summary>
	internal class MediaTypeEnumCodec : XmlEnumCodec, IAttributeTypeCodec
	{
		/// <summary>
		/// Converts enum values to the protocol.
		/// </summary>
		protected override String FromEnumToString(Object customTypeObject)
		{
			// VoiceOverIp would lower-case to "voiceoverip", so the wire tag "voip" is given
			// explicitly.
			MediaType en = (MediaType)customTypeObject;
			switch (en)
			{
				case (MediaType.Voice):
					return "voice";
				case (MediaType.VoiceOverIp):
					return "voip";
				default:
					return customTypeObject.ToString().ToLower();
			}
		}

		/// <summary>
		/// Converts enum values to the protocol.
		/// </summary>
		public override Object DecodeFromConnection(Object customObject, AttributeInfo ai)
		{
			// Unlike the Action codec, unrecognized or non-string input is returned unchanged
			// rather than throwing.
			string objectString = customObject as string;
			if (objectString == null)
			{
				return customObject;
			}
			
			objectString = objectString.ToLower();
			
			// Case-insensitive, so "VOICE" and "Voip" both map to constants.
			if (String.Compare(objectString, "voice", true) == 0)
			{
				return MediaType.Voice;
			}
			if (String.Compare(objectString, "voip", true) == 0)
			{
				return MediaType.VoiceOverIp;
			}
			return customObject;
		}
	}
}
