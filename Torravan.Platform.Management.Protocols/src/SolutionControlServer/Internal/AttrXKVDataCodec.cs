/*
 * Acts as the codec for an xkv custom-type attribute by handing every operation to a newly built
 * inner codec: AlarmDescriptionCodec for alarm descriptions and XkvToKvCodec for key-value
 * collections. Encoding paths pick the inner codec from the runtime type of the value. Decoding
 * paths pick it from the message bound through SetMessage, and then store the decoded result back
 * onto that message. Before each hand-off the inner codec receives this instance's configuration,
 * protocol data and message, so SetProtocolData and SetMessage belong before any encode or decode
 * call. With no message bound, every decode method throws ArgumentException.
 */
using System;
using System.Text;
using System.Xml;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Events;
using Torravan.Platform.Management.Protocols.SolutionControlServer.Requests;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Internal
{
	/// <summary>
	/// Provides serialization and de-serialization of attribute defined
	/// as custom type.
	/// </summary>
	internal class AttrXKVDataCodec : AbstractLogEnabled, IAttributeTypeCodec, ICustomTypeCodec, IPrintable, IDisposable, IConfigurationSupport, IXDocumentCodec
	{
		/// <summary>
		/// Starts as an empty PropertyConfiguration so inner codecs receive a configuration even if
		/// Configure is never called.
		/// </summary>
		private IConnectionConfiguration _configuration = new PropertyConfiguration();

		public IConnectionConfiguration Configuration
		{
			get { return _configuration; }
		}

		/// <summary>
		/// Stores the reference as given. Every later encode or decode passes it to the inner codec
		/// it creates, so a new configuration applies from the next call on.
		/// </summary>
		public void Configure(IConnectionConfiguration connectionConfiguration)
		{
			_configuration = connectionConfiguration;
		}

		/// <summary>
		/// Decodes a wire value according to the bound message. EventAlarmInfo goes through
		/// AlarmDescriptionCodec; RequestRetrieveEnvironment, EventEnvironmentInfo and
		/// EventXResponse go through PrepareKV. The result is also written into the message, so the
		/// returned object and the message field are the same instance. Any other message, null
		/// included, raises ArgumentException.
		/// </summary>
		public object DecodeFromConnection(object value, AttributeInfo ai)
		{
			// Look at comments in PrepareKV() 
			if (_msg is EventAlarmInfo)
			{
				var cd = new AlarmDescriptionCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);
				// A non-null result of another type makes this cast throw InvalidCastException. A
				// null result is stored on the message as null.
				var ad = (AlarmDescription)cd.DecodeFromConnection(value, ai);
				((EventAlarmInfo)_msg).AlarmDescription = ad;
				return ad;
			}
			else if (_msg is RequestRetrieveEnvironment || _msg is EventEnvironmentInfo || _msg is EventXResponse)
			{
				var kv = PrepareKV(value, ai);
				// Only one branch can run, because the outer test has already narrowed _msg to
				// these three types.
				if (_msg is RequestRetrieveEnvironment)
				{
					((RequestRetrieveEnvironment) _msg).RequestData = kv;
				}
				else if (_msg is EventEnvironmentInfo)
				{
					((EventEnvironmentInfo) _msg).EventData = kv;
				}
				else if (_msg is EventXResponse)
				{
					((EventXResponse) _msg).EventData = kv;
				}
				return kv;
			}

			throw new ArgumentException("The method or operation is not supported.");
		}

		/// <summary>
		/// Builds an XkvToKvCodec set up like this codec: configuration, a child logger named
		/// XkvToKvCodec, protocol data and message. It then casts the decoded output to
		/// KeyValueCollection.
		/// </summary>
		private KeyValueCollection PrepareKV(object value, AttributeInfo ai)
		{
			// Couldn't find solution, why KeyValueCollection codec 
			//  is invoked, instead of custom codec. So another agreement is to 
			//  clone kv codec, and cast back it's output to KeyValueCollection.
			var cd = new XkvToKvCodec();
			if (cd is IConfigurationSupport)
			{
				((IConfigurationSupport)cd).Configure(_configuration);
			}
			if (cd is ILogEnabled)
				((ILogEnabled)cd).EnableLogging(Logger.CreateChildLogger("XkvToKvCodec"));
			cd.SetProtocolData(_protocolData);
			cd.SetMessage(_msg);

			return (KeyValueCollection)cd.DecodeFromConnection(value, ai);
		}

		#region ICustomTypeCodec Members
		/// <summary>
		/// Shared state that is copied into every inner codec. Both fields stay null until set and
		/// are cleared again by Dispose.
		/// </summary>
		private object _protocolData = null;
		private IMessage _msg = null;

		public void SetProtocolData(object protocolData)
		{
			_protocolData = protocolData;
		}

		public void SetMessage(IMessage message)
		{
			_msg = message;
		}

		#endregion

		#region ICustomTypeCodec Members


		/// <summary>
		/// Encodes by the value's own type, not by the bound message. The id argument is not passed
		/// on; each inner codec receives the literal "13" instead. Any other value, null included,
		/// throws ArgumentException.
		/// </summary>
		public object EncodeForConnection(object customTypeObject, string id, Torravan.Platform.Commons.Connection.IMessageTransport transport, Object transportState)
		{
			if (customTypeObject is AlarmDescription)
			{
				var cd = new AlarmDescriptionCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);
				return cd.EncodeForConnection(customTypeObject, "13", transport, transportState);
			}
			else if (customTypeObject is KeyValueCollection)
			{
				// Only the key-value branch attaches a child logger; the AlarmDescriptionCodec
				// branch does not.
				ICustomTypeCodec cd = new XkvToKvCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				if(cd is ILogEnabled)
					((ILogEnabled)cd).EnableLogging(Logger.CreateChildLogger("XkvToKvCodec"));
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				return cd.EncodeForConnection(customTypeObject, "13", transport, transportState);
			}

			throw new ArgumentException("customTypeObject is not valid");
		}

		#endregion

		#region ICustomTypeCodec Members


		/// <summary>
		/// Uses the same type dispatch as EncodeForConnection. The element is passed by ref, so any
		/// element the inner codec substitutes reaches the caller.
		/// </summary>
		public void EncodeToXml(object customTypeObject, ref XmlElement attributeElement)
		{
			if (customTypeObject is AlarmDescription)
			{
				var cd = new AlarmDescriptionCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				cd.EncodeToXml(customTypeObject, ref attributeElement);
				return;
			}
			else if (customTypeObject is KeyValueCollection)
			{
				ICustomTypeCodec cd = new XkvToKvCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				if(cd is ILogEnabled)
					((ILogEnabled)cd).EnableLogging(Logger.CreateChildLogger("XkvToKvCodec"));
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				cd.EncodeToXml(customTypeObject, ref attributeElement);
				return;
			}

			throw new ArgumentException("customTypeObject is not valid");
		}

		#endregion


		#region ICustomTypeCodec Members


		/// <summary>
		/// Decodes from XML according to the bound message. Unlike DecodeFromConnection, the
		/// key-value branch here also accepts RequestXRequest, whose RequestData receives the
		/// result.
		/// </summary>
		public object DecodeFromXml(System.Xml.XPath.XPathNavigator attributeElement, AttributeInfo ai)
		{
			if (_msg is RequestRetrieveEnvironment || _msg is EventEnvironmentInfo || _msg is EventXResponse || _msg is RequestXRequest)
			{
				ICustomTypeCodec cd = new XkvToKvCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				if(cd is ILogEnabled)
					((ILogEnabled)cd).EnableLogging(Logger.CreateChildLogger("XkvToKvCodec"));
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				// The collection is stored on the message before it is returned, so the caller and
				// the message share one instance.
				var kv = (KeyValueCollection)cd.DecodeFromXml(attributeElement, ai);
				if (_msg is RequestRetrieveEnvironment)
				{
					((RequestRetrieveEnvironment)_msg).RequestData = kv;
				}
				else if (_msg is EventEnvironmentInfo)
				{
					((EventEnvironmentInfo)_msg).EventData = kv;
				}
				else if (_msg is EventXResponse)
				{
					((EventXResponse) _msg).EventData = kv;
				}
				else if (_msg is RequestXRequest)
				{
					((RequestXRequest) _msg).RequestData = kv;
				}
				return kv;
			}
			else if (_msg is EventAlarmInfo)
			{
				var cd = new AlarmDescriptionCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				var ad = (AlarmDescription)cd.DecodeFromXml(attributeElement, ai);
				((EventAlarmInfo)_msg).AlarmDescription = ad;
				return ad;
			}

			throw new ArgumentException("The method or operation is not supported.");
		}

		#endregion

		#region ICustomTypeCodec Members

		/// <summary>
		/// Fixed tag that names this custom type in log output.
		/// </summary>
		public string GetLogType()
		{
			return "xkv";
		}

		/// <summary>
		/// Appends a log rendering chosen by the value's type. Here the inner codec gets only the
		/// protocol data (and, for key-value collections, a logger), with no configuration or
		/// message. A value of any other type, null included, appends nothing and throws nothing.
		/// </summary>
		public void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
		{
			if (customTypeObject is AlarmDescription)
			{
				var cd = new AlarmDescriptionCodec();
				cd.SetProtocolData(_protocolData);
				cd.AppendLogValue(buf, customTypeObject, indent, truncate, hide);
				return;
			}
			else if (customTypeObject is KeyValueCollection)
			{
				ICustomTypeCodec cd = new XkvToKvCodec();
				if(cd is ILogEnabled)
					((ILogEnabled)cd).EnableLogging(Logger.CreateChildLogger("XkvToKvCodec"));
				cd.SetProtocolData(_protocolData);
				cd.AppendLogValue(buf, customTypeObject, indent, truncate, hide);
				return;
			}
		}

		#endregion

		#region Implementation of IDisposable

		/// <summary>
		/// Disposes the bound message when it implements IDisposable, so a message should not be
		/// used after the codec holding it is disposed. The configuration is kept. Decode calls
		/// throw ArgumentException until SetMessage binds a message again.
		/// </summary>
		public void Dispose()
		{
			_protocolData = null;
			if (_msg is IDisposable)
				((IDisposable)_msg).Dispose();
			_msg = null;
		}

		#endregion

		#region Implementation of IXDocumentCodec

		/// <summary>
		/// XElement counterpart of EncodeToXml with the same dispatch. The concrete XkvToKvCodec is
		/// given its logger directly instead of through a type test.
		/// </summary>
		public void EncodeToXDocument(object customTypeObject, ref System.Xml.Linq.XElement attributeElement)
		{
			if (customTypeObject is AlarmDescription)
			{
				var cd = new AlarmDescriptionCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				cd.EncodeToXDocument(customTypeObject, ref attributeElement);
				return;
			}
			else if (customTypeObject is KeyValueCollection)
			{
				var cd = new XkvToKvCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.EnableLogging(Logger.CreateChildLogger("XkvToKvCodec"));
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				cd.EncodeToXDocument(customTypeObject, ref attributeElement);
				return;
			}

			throw new ArgumentException("customTypeObject is not valid");
		}

		/// <summary>
		/// XElement counterpart of DecodeFromXml: it accepts the same message types and writes the
		/// decoded value back into the message in the same way.
		/// </summary>
		public object DecodeFromXDocument(System.Xml.Linq.XElement attributeElement, AttributeInfo ai)
		{
			if (_msg is RequestRetrieveEnvironment || _msg is EventEnvironmentInfo || _msg is EventXResponse || _msg is RequestXRequest)
			{
				var cd = new XkvToKvCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.EnableLogging(Logger.CreateChildLogger("XkvToKvCodec"));
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				var kv = (KeyValueCollection)cd.DecodeFromXDocument(attributeElement, ai);
				if (_msg is RequestRetrieveEnvironment)
				{
					((RequestRetrieveEnvironment)_msg).RequestData = kv;
				}
				else if (_msg is EventEnvironmentInfo)
				{
					((EventEnvironmentInfo)_msg).EventData = kv;
				}
				else if (_msg is EventXResponse)
				{
					((EventXResponse) _msg).EventData = kv;
				}
				else if (_msg is RequestXRequest)
				{
					((RequestXRequest) _msg).RequestData = kv;
				}
				return kv;
			}
			else if (_msg is EventAlarmInfo)
			{
				var cd = new AlarmDescriptionCodec();
				if(cd is IConfigurationSupport)
				{
					((IConfigurationSupport)cd).Configure(_configuration);
				}
				cd.SetProtocolData(_protocolData);
				cd.SetMessage(_msg);

				var ad = (AlarmDescription)cd.DecodeFromXDocument(attributeElement, ai);
				((EventAlarmInfo)_msg).AlarmDescription = ad;
				return ad;
			}

			throw new ArgumentException("The method or operation is not supported.");
		}

		#endregion
	}
}
