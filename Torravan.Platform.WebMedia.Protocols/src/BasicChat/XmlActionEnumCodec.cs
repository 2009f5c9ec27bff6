using System;
using System.Xml.XPath;
 
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.WebMedia.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	/// <summary>
	/// Generic codec for all enumeration fields in the protocol being defined.
	/// The actual implementation should provide number of convertors.
	/// </summary>
	internal class XmlActionEnumCodec : XmlEnumCodec
	{
		/// <summary>
		/// Converts enum values to the protocol.
		/// </summary>
		protected override String FromEnumToString(Object customTypeObject)
		{
			// Explicit tags are needed because upper-casing alone gives "FORCECLOSE", not
			// "FORCE_CLOSE".
			Action en = (Action)customTypeObject;
			switch (en)
			{
				case (Action.ForceClose):
					return "FORCE_CLOSE";
				case (Action.CloseIfNoAgents):
					return "CLOSE_IF_NO_AGENTS";
				case (Action.KeepAlive):
					return "KEEP_ALIVE";
				default:
					return customTypeObject.ToString().ToUpper();
			}
		}

		/// <summary>
		/// Converts enum values to the protocol.
		/// </summary>
		public override Object DecodeFromConnection(Object customObject, AttributeInfo ai)
		{
			// Unlike the base codec, a non-string input throws ProtocolException instead of
			// returning null.
			string objectString = customObject as string;
			if (objectString == null)
			{
				throw new ProtocolException("Wrong Action enum value");
			}
				
			// Case-insensitive match, so "force_close" is also accepted. Any other string throws.
			if (String.Compare(objectString, "FORCE_CLOSE", true) == 0)
			{
				return Action.ForceClose;
			}
			if (String.Compare(objectString, "CLOSE_IF_NO_AGENTS", true) == 0)
			{
				return Action.CloseIfNoAgents;
			}
			if (String.Compare(objectString, "KEEP_ALIVE", true) == 0)
			{
				return Action.KeepAlive;
			}
			throw new ProtocolException("Wrong Action enum value");
		}
	}
}
