/*
 * Converts configuration objects between wire strings and XDocument for version-7 protocol
 * messages, taking the class name from schema metadata by object type. On the way out it encodes
 * create and update requests; on the way in it builds the document for object read, created and
 * updated events in OnMessageEnd. Update messages use a delta class name made by inserting Delta
 * after the third character of the schema name. Decode failures in OnMessageEnd are not thrown but
 * stored in OperationException, which every callback clears first.
 */
using System;
using System.Text;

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
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;
using Torravan.Platform.Configuration.Protocols.Types;

using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Internal.Codecs
{
	internal class XDocumentCodecV7 : XDocumentCodec, ICustomPackager, IAttributeTypeCodec, ICustomTypeCodec, IPrintable, ICodecExceptionSupport
	{
		public interface IXObjectSerializerStorageV7
		{
			XObjectSerializerV7 ConfXObjectSerializerV7
			{
				get;
				set;
			}
		}


		public XDocumentCodecV7()
		{}

		public override object EncodeForConnection(object customTypeObject, string id, IMessageTransport transport, object transportState)
		{
			int objectType;
			string objName = null;
			// Only RequestCreateObject and RequestUpdateObject are accepted. Their object type
			// must lie between 1 and CFGLastObjectType - 1, or ArgumentOutOfRangeException is
			// thrown before the metadata lookup.
			if (message is RequestCreateObject)
			{
				objectType = ((RequestCreateObject)message).ObjectType;
				if (objectType <= 0 || objectType >= (int)CfgObjectType.CFGLastObjectType)
				{
					throw new ArgumentOutOfRangeException("Object Type [" + objectType + "] is out of range");
				}
				objName = serializer.Metadata[objectType].Name;
			}
			else if (message is RequestUpdateObject)
			{
				objectType = ((RequestUpdateObject)message).ObjectType;
				if (objectType <= 0 || objectType >= (int)CfgObjectType.CFGLastObjectType)
				{
					throw new ArgumentOutOfRangeException("Object Type [" + objectType + "] is out of range");
				}
				// A schema name "AbcXyz" becomes "Abc" + Delta + "Xyz".
				objName = serializer.Metadata[objectType].Name.Insert(3, XDocumentCodecV7.Delta);
			}
			else
			{
				throw new PlatformException("XmlDocumentCodecV7: Unexpected message");
			}
			if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Encoding type '{0}'", objName);
			}
			return ((IMessageStructureHandler)transport).OnAttribute(transportState, id, serializer.Deserialize(objName, (XDocument)customTypeObject));
		}

		override public void SetProtocolData(object protocolData)
		{
			if (protocolData is IXObjectSerializerStorageV7)
			{
				serializer = ((IXObjectSerializerStorageV7)protocolData).ConfXObjectSerializerV7;
			}
			if (serializer == null && Logger.IsWarnEnabled)
			{
				Logger.Warn("Failed to get XObjectSerializer from protocol data");
			}
		}

		// IAttributeTypeCodec
		object IAttributeTypeCodec.DecodeFromConnection(object obj, AttributeInfo ai)
		{
			// The string is returned unchanged, because the document is built in OnMessageEnd from
			// the collected conf object.
			return obj;
		}


		public Exception OperationException { get; private set; }

		public void OnAttribute(string id, object value)
		{
			// Clearing OperationException here and in the other callbacks means it only reports
			// the most recent OnMessageEnd failure.
			OperationException = null;
			// int.Parse throws on a non-numeric id. Ids other than Object and ConfObject are
			// ignored.
			switch (int.Parse(id))
			{
				case (int)Keys.Object:
					objectType = (int)value;
					break;
				case (int)Keys.ConfObject:
					confObject = (string)value;
					break;
			}
		}
		public void OnMessageStart(IMessage message)
		{
			OperationException = null;
			((ICustomTypeCodec)this).SetMessage(message);
		}
		public void OnMessageEnd()
		{
			OperationException = null;
			// A message with no conf object attribute leaves the event's ConfObject unset.
			if (confObject == null)
			{
				return;
			}
			string objectName = string.Empty;
			XDocument objectData = null;

			try
			{
				// A failed metadata lookup is logged and recorded as a CodecException. objectName
				// is then set to null, so parsing is skipped and the event receives a null
				// document.
				objectName = serializer.Metadata[objectType].Name;
			}
			catch (Exception)
			{
				if (Logger != null && Logger.IsErrorEnabled)
				{
					Logger.Error(string.Format("Object type [{0}] does not exist in current shema", objectType));
				}

				OperationException = new CodecException(string.Format("Object type [{0}] does not exist in current shema", objectType));
				objectName = null;
			}

			int messageId = message.Id;
			if (!string.IsNullOrEmpty(objectName))
			{
				// Updated events are parsed with the same delta class name used for
				// RequestUpdateObject.
				if (messageId == EventObjectUpdated.MessageId)
				{
					objectName = objectName.Insert(3, XDocumentCodecV7.Delta);
				}
				if (Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("Decoding type '{0}'", objectName);
				}
				try
				{
					objectData = serializer.Serialize(objectName, confObject);
				}
				catch (Exception ex)
				{
					// A parse failure keeps the inner exception in OperationException and leaves
					// the data null, so the event still gets its ConfObject set.
					OperationException = new CodecException(string.Format("Error parsing objects data of type [{0}]", objectName), ex);
					if (Logger != null && Logger.IsErrorEnabled)
					{
						Logger.Error(string.Format("Error parsing objects data of type [{0}]", objectName));
					}
					objectData = null;
				}
			}

			// Only the read, created and updated events receive the document, which may be null.
			// Any other message is logged at debug level and the document is dropped.
			switch (messageId)
			{
				case EventObjectsRead.MessageId:
					((EventObjectsRead)message).ConfObject = objectData;
					break;
				case EventObjectCreated.MessageId:
					((EventObjectCreated)message).ConfObject = objectData;
					break;
				case EventObjectUpdated.MessageId:
					((EventObjectUpdated)message).ConfObject = objectData;
					break;
				default:
					if (Logger != null && Logger.IsDebugEnabled)
					{
						Logger.Debug(string.Format("Unexpected message in XDocumentCodecV7: {0}", message));
					}
					break;
			}
		}
	}
}
