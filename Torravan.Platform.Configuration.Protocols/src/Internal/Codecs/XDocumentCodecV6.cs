/*
 * Converts configuration-object attributes between their wire string form and XDocument for
 * version-6 protocol messages, choosing the serializer class name (ConfId, ConfAcl or ConfLocale)
 * from the current message id. SetProtocolData has to supply the XObjectSerializerV6 before
 * anything is converted. OnMessageStart stores the message that EncodeForConnection,
 * DecodeFromConnection and OnAttribute then read. OnAttribute also collects the object type and
 * the conf object string, and OnMessageEnd turns them into the brief-info document for message 29.
 */
using System;

using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Threading;
using Torravan.Platform.Commons.Connection;


using Torravan.Platform.Configuration.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;
using Torravan.Platform.Configuration.Protocols.Metadata;
using System.Xml.Linq;
using System.Diagnostics;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
	internal class XDocumentCodecV6 : XDocumentCodec, IAttributeTypeCodec, ICustomPackager, ICustomTypeCodec, IPrintable
	{
		public interface IXObjectSerializerStorageV6
		{
			XObjectSerializerV6 ConfXObjectSerializerV6
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public XDocumentCodecV6()
		{}

		/// <summary>
		/// Picks the class name from the stored message's id, turns the XDocument into its string
		/// form with serializer.Deserialize, and passes it to the transport as the attribute with
		/// this id. Any id other than 24, 26, 30, 32 or 47 throws PlatformException.
		/// </summary>
		public override object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			string objName = null;
			switch (message.Id)
			{
				case 24:
				case 30:
				case 32:
				case 47:
					objName = this.ConfId;
					break;
				case 26:
					objName = this.ConfAcl;
					break;
				default:
					throw new PlatformException("XDocumentCodecV6: Unexpected message");
			}
			return ((IMessageStructureHandler)transport).OnAttribute(transportState, id, serializer.Deserialize(objName, (XDocument)customTypeObject));
		}


		/// <summary>
		/// Only protocol data that implements the storage interface replaces the serializer.
		/// Otherwise any earlier serializer stays, and a warning is logged only when none is set.
		/// </summary>
		override public void SetProtocolData(object protocolData)
		{
			if (protocolData is IXObjectSerializerStorageV6)
			{
				serializer = ((IXObjectSerializerStorageV6)protocolData).ConfXObjectSerializerV6;
			}
			if (serializer == null)
			{
				Logger.Warn("Failed to get XObjectSerializer from protocol data");
			}
		}

		// IAttributeTypeCodec
		object IAttributeTypeCodec.DecodeFromConnection(object obj, AttributeInfo ai)
		{
			// Parses the incoming string into an XDocument using the class name chosen by message
			// id. Message 29 returns null because its document is built later, in OnMessageEnd.
			string objName = null;
			switch (message.Id)
			{
				case 25:
				case 27:
					objName = this.ConfAcl;
					break;
				case 31:
				case 33:
				case 66:
					objName = this.ConfId;
					break;
				case 44:
				case 59:
					objName = this.ConfLocale;
					break;
				case 29:
					return null;
				default:
					throw new PlatformException("XDocumentCodecV6: Unexpected message");
			}
			return serializer.Serialize(objName, (string)obj);
		}

		public void OnMessageStart(IMessage message)
		{
			this.message = message;
		}
		public void OnAttribute(string id, object value)
		{
			int intId = GetIdAsInt(id);
			// The object type is only recorded for OnMessageEnd and returns early. The conf object
			// is recorded too, but it falls through to the attribute lookup below.
			if (intId == (int)Keys.Object)
			{
				objectType = (int)value;
				return;
			}
			if (intId == (int)Keys.ConfObject)
			{
				confObject = (string)value;
			}
			AttributeInfo ai = (AttributeInfo)((IDataSupport)message).AttrsInfo[id];
			// Attributes with no metadata, or that are already typed as XDocument, are skipped.
			// Others get a parsed document stored in Properties under the attribute name, for the
			// same message ids that DecodeFromConnection handles.
			if (ai == null || typeof(XDocument).IsAssignableFrom(ai.Type))
				return;

			int messageId = message.Id;
			switch (messageId)
			{
				case 25:
				case 27:
					((IDataSupport)message).Properties[ai.Name] = serializer.Serialize(this.ConfAcl, (string)value);
					break;
				case 31:
				case 33:
				case 66:
					((IDataSupport)message).Properties[ai.Name] = serializer.Serialize(this.ConfId, (string)value);
					break;
				case 44:
				case 59:
					((IDataSupport)message).Properties[ai.Name] = serializer.Serialize(this.ConfLocale, (string)value);
					break;
				default:
					break;
			}
		}
		public void OnMessageEnd()
		{
			// Runs only for message 29 once a conf object has been received. An object type
			// missing from the schema metadata throws ArgumentException.
			if (confObject != null && message.Id == 29)
			{
				CfgDescriptionObject cdo = serializer.Metadata[objectType];
				if (cdo == null)
				{
					throw new ArgumentException("Object Type [" + objectType + "] does not exist in current schema");
				}

				// The brief class name is the schema class name with Brief appended; a class named
				// "Abc" is parsed as "Abc" + Brief.
				string objectName = cdo.Name + Brief;
				if (Logger != null && Logger.IsDebugEnabled)
				{
					Logger.Debug("Decoding type '" + objectName);
				}
				XDocument xDocument = serializer.Serialize(objectName, confObject);
				((EventBriefInfo)message).BriefInfo = xDocument;
			}
		}
	}
}
