/*
 * Turns protocol messages into transport calls for sending, and rebuilds messages from the
 * transport's per-attribute callbacks on receipt. On send, SendMessage walks each message
 * property, encodes it by its declared type or codec, and threads an opaque transport state
 * through each call. On receipt, the transport calls OnNewMessage, then OnAttribute,
 * OnComplexAttribute and OnComplexEnd, then OnMessageEnd, each returning the state for the next
 * call. Values are stored into message properties, nested into complex children, and passed to the
 * message's custom packagers along the way. Problems are reported through the Error event, and
 * completed messages through the Message event.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using Torravan.Platform.Commons.Connection.Configuration;
using System.Reflection;
using Torravan.Platform.Commons.Util;
using System.Xml;
using Torravan.Platform.Commons.Connection.Xml;

namespace Torravan.Platform.Commons.Protocols.Internal
{
	public class ProtocolMessagePackagerImpl : AbstractLogEnabled, IMessagePackager, IMessageStructureHandler, IXmlStructureHandler, ICodecSupport, IDisposable
	{
		/// <summary>
		/// Set by SetConnection. It supplies the outgoing transport, the text encoding handed to
		/// codecs and attribute subscriptions, so it must be set before SendMessage or any codec
		/// that needs an encoding runs.
		/// </summary>
		private ConnectionBase conn;

		private IMessageFactory factory;

		/// <summary>
		/// Only read back by the ProtocolData property; codecs here receive factory.ProtocolData,
		/// not this value.
		/// </summary>
		private object protocolData;

		private EventHandler eventHandler;

		private EventHandler evErrorHandler;

		private bool disposing;

		/// <summary>
		/// Null when built with the one-argument constructor. A null config turns lazy parsing off
		/// and is still passed to codecs' Configure.
		/// </summary>
		private IConnectionConfiguration config;

		/// <summary>
		/// Raised by NotifyMessage once OnMessageEnd has finished a received message.
		/// </summary>
		public virtual event EventHandler Message
		{
			add
			{
				eventHandler += value;
			}
			remove
			{
				eventHandler -= value;
			}
		}

		/// <summary>
		/// Raised by FireError with an ErrorArgs wrapping the exception.
		/// </summary>
		public virtual event EventHandler Error
		{
			add
			{
				evErrorHandler += value;
			}
			remove
			{
				evErrorHandler -= value;
			}
		}

		protected IConnectionConfiguration Configuration => config;

        public ProtocolMessagePackagerImpl(IMessageFactory factory) : this(factory, null)
        {
        }

		public ProtocolMessagePackagerImpl(IMessageFactory factory, IConnectionConfiguration config)
		{
			this.factory = factory;
			this.config = config;
		}

		public object ProtocolData
		{
			get
			{
				return protocolData;
			}
			set
			{
				protocolData = value;
			}
		}

		/// <summary>
		/// A message that is not an IMessage fails the cast before the try. A message that is not
		/// an IDataSupport makes TransportData throw ArgumentNullException, which is not caught
		/// here because only PlatformException is handled.
		/// </summary>
		public virtual void SendMessage(object message)
		{
			IMessage msg = (IMessage)message;
			IMessageTransport transport = conn.MessageTransport;

			try
			{
				// The transport returns the state object that every later call for this message
				// must receive.
				var state = transport.OnNewMessage(message, msg.Id);

                StringBuilder sb = new StringBuilder(); 
				// Per-property problems are collected in sb rather than thrown, so one bad
				// property does not stop the rest from being sent.
				TransportData(transport, state, msg as IDataSupport, ref sb);
                if (sb.Length > 0)
                {
                    Logger.WarnFormat("Problems sending message: \n{0}", sb.ToString());
                }
                
                // OnMessageEnd runs even when problems were collected, so a partly sent message is
                // still closed.
                transport.OnMessageEnd(state);
			}
			catch (PlatformException ex)
			{
				Logger.Error("Problems sending message", ex);
				FireError(this, ex);
			}
		}

		/// <summary>
		/// Sends each non-null property in the order the properties collection enumerates them. A
		/// property is sent raw, through its attribute codec, as a primitive, or as a nested
		/// complex object, and the state returned by each transport call becomes the input of the
		/// next.
		/// </summary>
		private void TransportData(IMessageTransport transport, object state, IDataSupport data, ref StringBuilder sb)
		{
			if (data == null)
            {
				throw new ArgumentNullException("data", "ProtocolMessagePackager.TransportData can't transport [null] message");
            }
			foreach (DictionaryEntry de in data.Properties)
			{
				if (de.Value == null)
                {
					continue;
                }
                // Raw values skip the attribute lookup entirely and are sent under the property
                // key as-is.
                if (de.Value is AttributeRawValue)
                {
                    state = transport.OnRawAttribute(state, (string) de.Key, de.Value);
                    continue;
                }

                AttributeInfo ai = (AttributeInfo)data.AttrsInfo[(string)de.Key];
				// Properties without attribute info, or whose attribute is marked for internal
				// use, are not sent and are only reported.
				if (ai == null || ai.IsInternalUsage)
				{
                    sb.AppendLine($"Unknown property {de.Key}");
					continue;
				}
				// The codec gets the message, the factory's protocol data, and the encoding and
				// configuration when it supports them, all before encoding.
				if (ai.HasCodec)
				{
					ICustomTypeCodec codec = ai.CreateCodec();
                    if (data is IMessage)
                    {
                        codec.SetMessage((IMessage) data);
                    }
					codec.SetProtocolData(factory.ProtocolData);
					if (codec is IEncodingSupport)
                    {
						((IEncodingSupport)codec).SetEncoding(conn.GetEncoding());
                    }

					if (codec is IConfigurationSupport)
                    {
						((IConfigurationSupport)codec).Configure(config);
                    }

					state = codec.EncodeForConnection(de.Value, ai.Id, transport, state);
					continue;
				}

				Type t = ai.Type;
				if (typeof(int).Equals(t))
				{
					state = transport.OnAttribute(state, ai.Id, (int)de.Value);
				}
				else if (typeof(long).Equals(t))
				{
					state = transport.OnAttribute(state, ai.Id, (long)de.Value);
				}
				else if (typeof(string).Equals(t))
				{
					state = transport.OnAttribute(state, ai.Id, (string)de.Value);
				}
				else if (typeof(byte[]).Equals(t))
				{
					state = transport.OnAttribute(state, ai.Id, (byte[])de.Value);
				}
				else if (typeof(bool).Equals(t))
				{
					// Booleans go out as integers: true is sent as 1 and false as 0. ConvertValue
					// turns any nonzero integer back into true.
					state = transport.OnAttribute(state, ai.Id, Convert.ToInt32((bool)de.Value));
				}
				else if (typeof(DateTime).Equals(t))
				{
					state = transport.OnAttribute(state, ai.Id, DateTimeConverter.ToString((DateTime)de.Value));
				}
				else if (t.IsEnum)
				{
					// An enum is sent as its numeric value by unboxing to int, so this branch
					// expects enums whose underlying type is int.
					state = transport.OnAttribute(state, ai.Id, (int)de.Value);
				}
				else if (de.Value is IComplexClass)
				{
					IComplexClass cc = de.Value as IComplexClass;
					IDataSupport ds = cc as IDataSupport;
                    // XML-oriented transports get an explicit open and close around the child's
                    // attributes. Other transports receive the child's attributes on the same
                    // state as the parent's.
                    var isXmlOriented = transport is IXmlStructureHandler;
                    var complexState = state;
                    if (isXmlOriented)
                    {
                        // If the transport returns null for the child, the child's attributes are
                        // written on the parent state.
                        complexState = ((IXmlStructureHandler) transport).OnComplexAttribute(state, ai.Id, null) ?? state;
                    }

                    // The state returned from the child is not kept. The parent continues with the
                    // state it had before the child.
                    TransportData(transport, complexState, ds, ref sb);

                    if (isXmlOriented)
                    {
                        ((IXmlStructureHandler) transport).OnComplexEnd(state, ai.Id);
                    }
                }
				else
				{
					// A value that is itself a codec encodes itself. Only this path catches
					// exceptions, turning them into collected problems.
					if (de.Value is ICustomTypeCodec)
					{
						try
						{
							ICustomTypeCodec codec = de.Value as ICustomTypeCodec;
							codec.SetProtocolData(factory.ProtocolData);
							state = codec.EncodeForConnection(de.Value, ai.Id, transport, state);
                            continue;
						}
						catch (Exception e)
                        {
                            sb.AppendLine($"Exception in codec {de.Value.GetType()}: {e.Message}");
                            continue;
                        }
					}
					Type val_type = de.Value.GetType();
					// For a value type the runtime type must match exactly. For example, a long
					// value on an int attribute is reported, since it reached this branch.
					if (val_type.IsValueType)
					{
						if (!val_type.Equals(t))
						{
							sb.AppendLine($"Type {t.ToString()} is expected for property {ai.Name}, but got: {val_type}");
						}
					}
					else
					{
						// In the case of complex type we can pass a derived type instead
						if (!val_type.IsSubclassOf(t) && !val_type.Equals(t))
						{
							sb.AppendLine($"Type {t.ToString()} is expected for property {ai.Name}, but got: {val_type}");
						}
					}

					// This line is added for every value that reaches this branch, whether or not
					// a mismatch line was added above.
					sb.AppendLine($"Not supported type {val_type}. If it is a custom-type, it shall implement ICodec interface.");
				}
			}
		}

		public virtual void SetConnection(ConnectionBase connection)
		{
			conn = connection;
		}

		public void FireError(object sender, Exception ex)
		{
			if (evErrorHandler != null)
			{
				evErrorHandler(sender, new ErrorArgs(ex));
			}
		}

		/// <summary>
		/// Starts decoding a received message. The created message is returned as the state the
		/// transport passes to the following attribute callbacks.
		/// </summary>
		public virtual object OnNewMessage(object state, int messageId)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("New message #" + messageId);
			}

			IMessage msg;

			try
			{
				msg = factory.CreateMessage(messageId);
			}
			catch (ArgumentException e)
			{
				ProtocolException ex =
					new ProtocolException($"Failed to create message #{messageId}", e);
				FireError(this, ex);
				throw ex;
			}

			IDataSupport ds = msg as IDataSupport;
			IList packagers = ds != null ? ds.CustomPackagers : null;

			// Custom packagers are started before any attribute arrives, because every stored
			// attribute is forwarded to them.
			if (packagers != null)
			{
				InitPackagers(packagers, msg);
			}
			return msg;
		}

		public static AttributeInfo AttributeById(IDataSupport data, string id)
		{
			string ignoredKey;
			return AttributeById(data, id, out ignoredKey);
		}

		/// <summary>
		/// Resolves an attribute either by dictionary key or by its Id. key receives the property
		/// name to store under. It is empty when data is null, and null when nothing matches.
		/// </summary>
		public static AttributeInfo AttributeById(IDataSupport data, string id, out string key)
		{
			if (data == null)
			{
				key = string.Empty;
				return null;
			}

			// A direct key hit counts only if the entry carries a PropertyName; otherwise the
			// linear scan by Id runs, which skips internal-use attributes.
			if (data.AttrsInfo.Contains(id))
			{
				AttributeInfo res = data.AttrsInfo[id] as AttributeInfo;
				if (res != null && res.PropertyName != null)
				{
					key = res.PropertyName;
					return res;
				}
			}
			foreach (DictionaryEntry kvp in data.AttrsInfo)
			{
				AttributeInfo ai = (AttributeInfo)kvp.Value;
				if (ai.IsInternalUsage)
				{
					continue;
				}
				if (ai.Id == id)
				{
					key = kvp.Key as string;
					return kvp.Value as AttributeInfo;
				}
			}
			key = null;
			return null;
		}

		/// <summary>
		/// Text values are converted by the attribute's declared type. int and long are parsed
		/// here, outside StoreAttribute's error handling, so for example "12a" on an int attribute
		/// throws FormatException out of this call.
		/// </summary>
		public virtual object OnAttribute(object state, string id, string value)
		{
			IDataSupport data = state as IDataSupport;
			string propName;
            object rawValue = value;
            AttributeInfo ai = AttributeById(data, id, out propName);
			if (ai == null)
			{
				// An unknown id still goes through the lookup-free store, which can route it into
				// complex children or report it as missing.
				StoreAttribute(data, id, rawValue);
				return state;
			}
			Type t = ai.Type;
			if (t == null || typeof(string).Equals(t))
            {
				StoreAttribute(data, id, rawValue, ai, propName);
			}
			else if (typeof(int).Equals(t))
            {
				StoreAttribute(data, id, int.Parse(value), ai, propName);
			}
			else if (typeof(long).Equals(t))
            {
				StoreAttribute(data, id, long.Parse(value), ai, propName);
			}
            else
            {
				StoreAttribute(data, id, rawValue, ai, propName);
			}
			return state;
		}

		/// <summary>
		/// Integer, byte and long values skip the lookup here; DoStoreAttribute resolves the
		/// attribute itself.
		/// </summary>
		public virtual object OnAttribute(object state, string id, int value)
		{
			StoreAttribute(state as IDataSupport, id, value);
			return state;
		}

		public virtual object OnAttribute(object state, string id, byte[] value)
		{
			StoreAttribute(state as IDataSupport, id, value);
			return state;
		}

		public virtual object OnAttribute(object state, string id, long value)
		{
			StoreAttribute(state as IDataSupport, id, value);
			return state;
		}

        public virtual object OnRawAttribute(object state, string id, object value)
        {
            IDataSupport data = state as IDataSupport;
            // Nothing is stored when the state is not a data object or the id is null or empty.
            if (data == null || id == null || id == "")
            {
                return state;
            }

            // Add new or owerwrite old value
            data.Properties[id] = value;
            
            return state;
        }

		private bool NotifyAttrSubscription(IMessage msg, string id, object value)
		{
			// It's impossible to find attribute by Id, so try to store raw array of bytes
			// if user has subscripton on ID and one wants this attribute
			if (conn == null || msg == null || id == null || id == "")
			{
				return false;
			}
			if (conn.AttributeSubscribed(msg.Id, id))
			{
                ((IDataSupport)msg).Properties[id] = value;
                Logger.DebugFormat("User has subscription on attribute {0} in message {1}", id, msg.Id);    
                return true;
			}
			return false;
		}

        /// <summary>
        /// Both StoreAttribute overloads report the attribute as missing when there is no data
        /// object or the store did not succeed, so parse failures and unmatched ids end up as
        /// MissingAttributeException errors.
        /// </summary>
        private void StoreAttribute(IDataSupport dataSupport,
                                    string id, 
                                    object value, 
                                    AttributeInfo ai, 
                                    string propName)
        {
            bool attributeWasStored = dataSupport != null && DoStoreAttribute(dataSupport, id, value, ai, propName);
            if (!attributeWasStored)
            {
                ComplainMissingAttribute(dataSupport, id, value);
            }
        }

        private void StoreAttribute(IDataSupport dataSupport, string id, object value)
        {
            bool attributeWasStored = dataSupport != null && DoStoreAttribute(dataSupport, id, value);
            if (!attributeWasStored)
            {
                ComplainMissingAttribute(dataSupport, id, value);
            }

        }

		/// <summary>
		/// Finishes each custom packager of the received message, deferring those the lazy parser
		/// can handle, and then raises Message even when the state is not an IMessage (the event
		/// then carries null).
		/// </summary>
		public virtual object OnMessageEnd(object state)
		{
			IDataSupport ds = state as IDataSupport;

			IList packagers = ds != null ? ds.CustomPackagers : null;
			if (packagers != null)
			{
				bool lazyParsingAllowed = LazyParsingEnabled;

				foreach (ICustomPackager packager in packagers)
				{
					// Try use Lazy parsing
					if (lazyParsingAllowed)
					{
						var ai = FindAttributeInfo(ds, packager);
						// A packager is deferred only when lazy parsing is enabled, its attribute
						// supports it, the attribute has a property name and the message has a
						// lazy parser; otherwise it completes immediately.
						if (ai != null && ai is ILazyParsingPossible lazy && lazy.LazyParsingPossible)
						{
							if (ai.PropertyName != null && ds.LazyParser != null)
							{
								ds.LazyParser.AddAction(ai.PropertyName, packager, ai);
								continue;
							}
						}
					}
					// No Lazy parsing
					packager.OnMessageEnd();
					// Packager failures are recorded by the packager rather than thrown, so they
					// are read back here and raised through Error.
					if (packager is ICodecExceptionSupport)
                    { 
						Exception ex = (packager as ICodecExceptionSupport).OperationException;
                        if (ex != null)
                        {
                            FireError(this, ex);
                        }
                    }
				}
			}
			NotifyMessage(state as IMessage);
			return state;
		}

		/// <summary>
		/// Returns the first codec attribute whose codec matches the packager, or null when there
		/// is none.
		/// </summary>
		private AttributeInfo FindAttributeInfo(IDataSupport msg, ICustomPackager packager)
		{
			if (msg == null || packager == null)
            {
				return null;
            }

			foreach (DictionaryEntry de in msg.AttrsInfo)
			{
				AbstractCodecAttributeInfo ai = de.Value as AbstractCodecAttributeInfo;
				if (ai != null && ai.IsSameCodec(packager))
				{
					return ai;
				}
			}
			return null;
		}

		public void NotifyMessage(IMessage msg)
		{
			if (eventHandler != null)
			{
				eventHandler(this, new MessageEventArgs(msg));
			}
            else
            {
                Logger.Warn("MessageHandler is null in MessagePackager");
            }
		}

		/// <summary>
		/// A codec that handles XML structure for this attribute decides alone. Otherwise the
		/// answer is true unless any XML-aware packager says false; for example, with two packagers
		/// returning true and false the result is false.
		/// </summary>
		public bool NeedsProcessing(object state, string attributeId, XmlElement complexElement)
		{
			IDataSupport data = state as IDataSupport;

			if (data == null)
			{
				throw new InvalidOperationException("ProtocolMessagePackager.NeedsProcessing can not process non-DataSupport objects");
			}

			AttributeInfo ai = AttributeById(data, attributeId);

			if (ai != null && ai.HasCodec)
			{
				IXmlStructureHandler handler = ai.CreateCodec() as IXmlStructureHandler;
				if (handler != null)
				{
					return handler.NeedsProcessing(state, attributeId, complexElement);
				}
			}
			bool res = true;
			IList packagers = data.CustomPackagers;
			if (packagers != null)
			{
				foreach (var packager in packagers)
				{
					if (packager is IXmlStructureHandler)
					{
						res &= ((IXmlStructureHandler)packager).NeedsProcessing(state, attributeId, complexElement);
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Opens a nested XML element. The returned object becomes the state for the element's
		/// attributes until OnComplexEnd.
		/// </summary>
		public object OnComplexAttribute(object state, string attributeId, XmlElement elem)
		{
			object res = state;
			IDataSupport data = state as IDataSupport;
			string propName;

			AttributeInfo ai = AttributeById(data, attributeId, out propName);

			if (ai != null)
			{
				// With a codec, the codec's result is returned and the message's packagers are not
				// told about the element.
				if (ai.HasCodec)
				{
                    IXmlStructureHandler handler = ai.CreateCodec() as IXmlStructureHandler;
                    if (handler != null)
                    {
                        var cs = handler as IConfigurationSupport;

                        if (cs != null)
                        {
                            cs.Configure(this.config);
                        }

                        var exCodec = handler as IXmlStructureHandlerEx;
                        if (exCodec != null)
                        {
                            // PackagerMode is switched on only for the duration of the call, so
                            // the codec can tell it is being driven from here.
                            exCodec.PackagerMode = true;
                        }

                        res = handler.OnComplexAttribute(state, attributeId, elem);

                        if (exCodec != null)
                        {
                            exCodec.PackagerMode = false;
                        }
                    }

					return res ?? state;
				}
				// The new child is stored in the parent under propName and returned, so following
				// attributes land in the child.
				if (ai.IsComplex)
				{
					// Create a new child and attach to the current parent 'state' by attribute 'propName'
					res = ai.CreateComplexClass() ?? CreateComplexClass(ai.Type);

					((IDataSupport)state).Properties[propName] = res;
				}
			}

			// Every XML-aware packager of the parent sees the element, with its own return value
			// ignored.
			IList packagers = data != null ? data.CustomPackagers : null;
			if (packagers != null)
			{
				foreach (var packager in packagers)
				{
					if (packager is IXmlStructureHandler)
					{
                        var exCodec = packager as IXmlStructureHandlerEx;
                        if (exCodec != null)
                        {
                            exCodec.PackagerMode = true;
                        }

                        ((IXmlStructureHandler)packager).OnComplexAttribute(state, attributeId, elem);

                        if (exCodec != null)
                        {
                            exCodec.PackagerMode = false;
                        }
                    }
				}
			}
			return res ?? state;
		}

		/// <summary>
		/// Only codec-backed attributes get work at the end of an element; otherwise the state
		/// passed in is returned unchanged.
		/// </summary>
		public object OnComplexEnd(object state, string attributeId)
		{
			AttributeInfo ai = AttributeById(state as IDataSupport, attributeId);

			if (ai != null && ai.HasCodec)
			{
				IXmlStructureHandler handler = ai.CreateCodec() as IXmlStructureHandler;
				if (handler != null)
				{
					return handler.OnComplexEnd(state, attributeId);
				}
			}
			return state;
		}

		/// <summary>
		/// Prepares each packager in a fixed order: logging, protocol data, configuration, and only
		/// then OnMessageStart, so a packager starts fully set up. Every entry must be an
		/// ICustomPackager or the loop's cast fails.
		/// </summary>
		private void InitPackagers(IList packagers, IMessage message)
		{
			// Initialize protocol data
			object protocolData = factory.ProtocolData;

			foreach (ICustomPackager codec in packagers)
			{
				// Initialize logs
				var loggableCodec = codec as ILogEnabled;
				if (loggableCodec != null)
				{
					loggableCodec.EnableLogging(Logger.CreateChildLogger(codec.GetType().Name));
				}

				if (protocolData != null)
				{
					codec.SetProtocolData(protocolData);
				}

				if (codec is IConfigurationSupport)
				{
					((IConfigurationSupport)codec).Configure(config);
				}

				codec.OnMessageStart(message);
			}
		}

	    /// <summary>
	    /// Starts packagers of a complex child that is not a message. Only internal packagers are
	    /// started, each paired with an internal codec attribute.
	    /// </summary>
	    private void InitPackagersDs(IList packagers, IDataSupport ds)
	    {
	        if (packagers == null || ds == null)
	        {
	            return;
	        }

	        object protocolData = factory.ProtocolData;

	        List<AbstractCodecAttributeInfo> dsAttrs = ds.AttrsInfo.Values
	            .OfType<AbstractCodecAttributeInfo>()
	            .Where(info => info.IsInternalUsage)
	            .ToList();
	        
	        foreach (ICustomPackager codec in packagers)
	        {
	            if (!(codec is IInternalCustomPackager internalCodec))
	            {
	                continue;
	            }

	            if (codec is ILogEnabled loggableCodec)
	            {
	                loggableCodec.EnableLogging(Logger.CreateChildLogger(codec.GetType().Name));
	            }

	            if (protocolData != null)
	            {
	                codec.SetProtocolData(protocolData);
	            }

	            if (codec is IConfigurationSupport)
	            {
	                ((IConfigurationSupport)codec).Configure(config);
	            }

	            // Without internal codec attributes every internal packager starts with null
	            // attribute info.
	            if (!dsAttrs.Any())
	            {
	                internalCodec.OnMessageStart(ds, null);
	                continue;
	            }

	            // A matched attribute is removed from the list, so two packagers of the same codec
	            // get different attributes. For example, with matching attributes A and B, the
	            // first packager gets A and the second gets B.
	            var attributeInfo = dsAttrs.FirstOrDefault(info => info.IsSameCodec(codec));

	            internalCodec.OnMessageStart(ds, attributeInfo);

	            if (attributeInfo != null)
	            {
	                dsAttrs.Remove(attributeInfo);
	            }
	        }
	    }

		/// <summary>
		/// Stores a value whose attribute is already known. Complex or unknown attributes are
		/// routed through the lookup-based overload instead.
		/// </summary>
		private bool DoStoreAttribute(IDataSupport data, string id, object value, AttributeInfo ai, string propName)
		{
			if (ai == null || ai.IsComplex)
			{
				return DoStoreAttribute(data, id, value);
			}
			NotifyCustomPackagers(data, id, value);

			try
			{
				object converted = ConvertValue(propName, ai, value, data);
				// A null result, either deferred to the lazy parser or from a codec without
				// attribute decoding, leaves the property unset but still counts as stored.
				if (converted != null)
				{
					data.Properties[propName] = converted;
				}
			}
			catch (Exception e)
			{
				// Conversion failures are logged and return false, so the caller reports the
				// attribute as missing.
				Logger.Error("Can't parse " + propName + " property", e);
			    return false;
            }

            return true;
		}

		/// <summary>
		/// Stores a value by id, descending into complex children when this level has no atomic
		/// attribute for it. Packagers are notified at every level the search passes through.
		/// </summary>
		private bool DoStoreAttribute(IDataSupport data, string id, object value)
		{
            NotifyCustomPackagers(data, id, value);

			string propName;
			AttributeInfo ai = Custom.AbstractMessage.GetAttributeInfo(data, id, out propName);
			if (ai != null)
			{
				if (ai.IsComplex)
				{   // Check if child exists
					object child = data.Properties[propName];
					if (child == null)
					{   // Create a new child and attach to the current parent 'data' by attribute 'propName'
						child = CreateComplexChild(ai);
					}

					// The child is attached only if it accepted the value. A child that did not
					// accept it is not attached to the parent.
					if (child is IDataSupport && DoStoreAttribute(child as IDataSupport, id, value))
					{
						data.Properties[propName] = child;
					    return true;
                    }
                }
                else
                { // Atomic attribute
                    try
                    {
						object converted = ConvertValue(propName, ai, value, data);
						if (converted != null)
						{
							// CheckBeforeWrite selects indexer assignment, which overwrites an
							// existing value. Otherwise Add is used, and anything it throws is
							// caught below and reported as a parse failure.
							if (ai.CheckBeforeWrite)
							{
								data.Properties[propName] = converted;
							}
							else
							{
								data.Properties.Add(propName, converted);
							}
						}
					}
					catch (Exception e)
					{
						Logger.Error("Can't parse " + propName + " property", e);
					    return false;
                    }
					return true;
				}
			}

			// Forwarding into child data-supports
			foreach (DictionaryEntry de in data.AttrsInfo)
			{
				AttributeInfo childAI = de.Value as AttributeInfo;
				if (childAI == null || childAI.IsInternalUsage)
				{
					continue;
				}

				if (!childAI.IsComplex)
				{
					continue;
				}

				string childPropName = childAI.PropertyName ?? de.Key as string;
				if (!string.IsNullOrEmpty(childPropName))
				{
					// Check if child exists
					object child = data.Properties[childPropName];
					if (child == null)
					{   // Create a new child and attach to the current parent 'data' by attribute 'propName'
						child = CreateComplexChild(childAI);
					}
					if (child is IDataSupport && DoStoreAttribute(child as IDataSupport, id, value))
					{
						data.Properties[childPropName] = child;
					    return true;
                    }
				}
			}
            return false;
		}

		/// <summary>
		/// Creates a complex child for the attribute and starts its packagers.
		/// </summary>
		private object CreateComplexChild(AttributeInfo ai)
		{
			// A factory on the attribute is tried first; otherwise the type's static Create method
			// is used.
			object child = ai.CreateComplexClass() ?? CreateComplexClass(ai.Type);

			IDataSupport ds = child as IDataSupport;
			IMessage msg = child as IMessage;
			if (ds != null)
			{
				if (msg != null)
				{
					InitPackagers(ds.CustomPackagers, msg);
				}
				else
				{
					InitPackagersDs(ds.CustomPackagers, ds);
				}
			}
			return child;
		}

		private IComplexClass CreateComplexClass(Type t)
		{
			// GetMethod with an empty type array finds only a public parameterless Create; a type
			// without one leaves createMethod null.
			MethodInfo createMethod = t.GetMethod("Create", new Type[] { });
			return createMethod.Invoke(null, null) as IComplexClass;
		}

		public virtual void Configure(IConnectionConfiguration newConfig)
		{
			config = newConfig;
		}

		/// <summary>
		/// Reads the connection setting "lazy_parsing_enabled"; with no configuration lazy parsing
		/// is off.
		/// </summary>
		public bool LazyParsingEnabled => config != null && config.GetBoolean("lazy_parsing_enabled");

		/// <summary>
		/// Turns a received raw value into the attribute's property value. It returns null when the
		/// value was handed to the lazy parser or when the codec cannot decode attributes.
		/// </summary>
		private object ConvertValue(string propName, AttributeInfo ai, object val, IDataSupport msg)
		{
			if (ai.HasCodec)
			{
				ICustomTypeCodec codec = ai.CreateCodec();
				if (msg is IMessage)
                {
					codec.SetMessage((IMessage)msg);
				}
				codec.SetProtocolData(factory.ProtocolData);
				if (codec is IEncodingSupport)
                {
					((IEncodingSupport)codec).SetEncoding(conn.GetEncoding());
                }

				if (codec is IConfigurationSupport)
                {
					((IConfigurationSupport)codec).Configure(config);
                }

				if (codec is IAttributeTypeCodec)
				{
					IAttributeTypeCodec ac = (IAttributeTypeCodec)codec;
					if (ac is ILogEnabled)
                    {
                        ((ILogEnabled)codec).EnableLogging(Logger.CreateChildLogger(ac.GetType().Name));
                    }

					// Check lazy parsing
					if (ai is ILazyParsingPossible && ((ILazyParsingPossible)ai).LazyParsingPossible && LazyParsingEnabled && msg.LazyParser != null)
					{
						msg.LazyParser.AddAction(propName, ac, ai, val);
						return null;
					}

					return ac.DecodeFromConnection(val, ai);
				}
				return null;
			}

			Type t = ai.Type;
			if (typeof(int).Equals(t))
            {
				// Convert accepts both strings and numbers here; for example "42" and a boxed 42
				// both give 42.
				return Convert.ToInt32(val);
			}
            
            if (typeof(string).Equals(t))
            {
				return Convert.ToString(val);
			}
            
            if (typeof(long).Equals(t))
            {
				return Convert.ToInt64(val);
			}
            
            if (typeof(byte[]).Equals(t))
            {
				return (byte[])val;
			}
            
            if (typeof(bool).Equals(t))
            {
				// The unbox requires a boxed int: 0 becomes false and 5 becomes true.
				val = (int)val != 0;
			}
			else if (typeof(DateTime).Equals(t))
			{
                val = DateTimeConverter.Parse((string) val);
			}
			else if (t.IsEnum)
			{
				// Parsing ignores case and accepts either a member name or its number as text; for
				// example, a boxed 2 becomes "2" and maps to the member with value 2.
				val = Enum.Parse(t, val.ToString(), true);
			}
			else
			{
				throw new ProtocolException($"Not supported type {t}. If it is a custom-type, it shall implement ICodec interface.");
			}

			return val;
		}

		/// <summary>
		/// Every packager sees every stored attribute, including ones another packager or codec
		/// also handles.
		/// </summary>
		private void NotifyCustomPackagers(IDataSupport dataSupport, string id, object value)
		{
			var customPackagers = dataSupport.CustomPackagers;
			if (customPackagers != null)
			{
				foreach (ICustomPackager packager in customPackagers)
				{
					packager.OnAttribute(id, value);
				}
			}
		}

		/// <summary>
		/// Builds one description of the rejected attribute. A message is labelled by its id and
		/// name, a complex class by "Complex" and its name, and anything else by empty strings.
		/// </summary>
		private void ComplainMissingAttribute(IDataSupport dataSupport, string attrId, object rawValue)
		{
            string msgIdString = "";
            string msgName = "";
            IComplexClass cc = dataSupport as IComplexClass;
            IMessage msg = dataSupport as IMessage;
            
            if (msg != null)
            {
                msgIdString = msg.Id.ToString();
                msgName = msg.Name;
            }
            else if (cc != null)
            {
                msgIdString = "Complex";
                msgName = cc.Name;
            }

            string rawValueType = (rawValue == null) ? "null" : rawValue.GetType().ToString();
            string message = string.Format("Attribute is not accepted by the message. " +
                                           "attrId '{0}' of type '{1}' in msg '{2}'/{3}",
                                           attrId, rawValueType, msgIdString, msgName);

            // Unknown message - should not be notified as exceptions
			if (!(dataSupport is Protocols.Custom.ProtocolUnknownMessage))
			{
                var ex = new MissingAttributeException(message, msgIdString, attrId);
                FireError(this, ex);
            }
            
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug(message);
			}
		}

		/// <summary>
		/// Safe to call repeatedly: only the first call clears the connection, factory and
		/// handlers. Later calls that read conn or factory find null.
		/// </summary>
		public void Dispose()
		{
			if (disposing)
            {
				return;
            }

			disposing = true;
			conn = null;
			factory = null;
			protocolData = null;
			eventHandler = null;
			evErrorHandler = null;
			GC.SuppressFinalize(this);
		}
	}
}
