/*
 * Turns buffered binary current-target-state attributes of StatServer events into object trees,
 * and encodes and decodes the same trees as XML. Binary parsing depends on the call order
 * OnMessageStart, then OnAttribute for each attribute, then OnMessageEnd. Attributes "65" and "62"
 * are kept in fields, and at message end the bytes are parsed into a snapshot or a delta, chosen
 * by the event type, and stored in the message's Properties. After that, all per-message fields
 * are cleared, so one instance can handle only one message at a time. The XML path picks its
 * result type from the message set through SetMessage.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Reporting.Protocols.StatServer.Events;


namespace Torravan.Platform.Reporting.Protocols.Internal
{
	/// <summary>
	/// Codec of 'current target state'.
	/// </summary>
	internal class TargetStateCodec : AbstractLogEnabled, ICustomPackager, ICustomTypeCodec, IPrintable, IConfigurationSupport
	{
        /// <summary>
        /// Every string in the binary data is decoded with this encoding; Configure can replace it
        /// through the "string-attribute-encoding" option.
        /// </summary>
        private Encoding encoding = Encoding.Default;

		/// <summary>
		/// These ids are compared with the id passed to OnAttribute, to choose which raw buffer to
		/// keep.
		/// </summary>
		private static string VoidValueExAttribute       = "65";
		private static string CurrentTargetStateInfoAttribute = "62";

		/// <summary>
		/// Per-message state: it is set between OnMessageStart and OnMessageEnd and reset at the
		/// end of each message.
		/// </summary>
		private IMessage currentMessage = null;
		private byte[] voidValueEx = null;
		private byte[] curTargetState = null;
		private IConnectionConfiguration config;

        /// <summary>
        /// Reads one media capacity entry in wire order: a string, then four DWords cast to int.
        /// idx is advanced past the entry, so the caller continues reading right after it.
        /// </summary>
        private MediaCapacityInfo ReadMediaCapacityInfo(byte[] buf, ref int idx)
        {
            if (buf == null)
                return null;

            MediaCapacityInfo mediaCap = new MediaCapacityInfo();
            mediaCap.MediaType = BinaryParsingHelper.GetString(buf, ref idx, encoding);
            mediaCap.CurrentInteractionsCount = (int)BinaryParsingHelper.GetDWord(buf, ref idx);
            mediaCap.MaxInteractionsCount = (int)BinaryParsingHelper.GetDWord(buf, ref idx);
            mediaCap.CurrentMarginCount = (int)BinaryParsingHelper.GetDWord(buf, ref idx);
            mediaCap.Timestamp = (int)BinaryParsingHelper.GetDWord(buf, ref idx);

            return mediaCap;
        }

        /// <summary>
        /// Reads one target state in wire order: two DWord ids, three strings, a word-counted list
        /// of media capacities, a word-counted list of DN statuses, and then a DWord-sized
        /// key-value block. The two lists stay null when their count is zero, not empty.
        /// </summary>
        private CurrentTargetStateInfo ReadCurrentTargetState(byte[] buf, ref int idx)
        {
            if (buf == null)
                return null;

            CurrentTargetStateInfo targetState = new CurrentTargetStateInfo();
            targetState.AgentDbId = (long)BinaryParsingHelper.GetDWord(buf, ref idx);
            targetState.PlaceDbId = (long)BinaryParsingHelper.GetDWord(buf, ref idx);
            targetState.AgentId = BinaryParsingHelper.GetString(buf, ref idx, encoding);
            targetState.PlaceId = BinaryParsingHelper.GetString(buf, ref idx, encoding);
            targetState.LoginId = BinaryParsingHelper.GetString(buf, ref idx, encoding);

            int cntMedia = BinaryParsingHelper.GetWord(buf, ref idx);
            if(cntMedia > 0)
                targetState.MediaCapacity = new MediaCapacityInfoCollection();
            for(int i = 0; i < cntMedia; i++)
                targetState.MediaCapacity.Add(ReadMediaCapacityInfo(buf, ref idx));

            int cntDnStatus = BinaryParsingHelper.GetWord(buf, ref idx);
            if(cntDnStatus > 0)
                targetState.DnStatuses = new DnStatusExCollection();
            for(int i = 0; i < cntDnStatus; i++)
                targetState.DnStatuses.Add(DnStatusEx.Create(buf, ref idx, voidValueEx, encoding));

            // KV Extensions
            int kvSize = (int)BinaryParsingHelper.GetDWord(buf, ref idx);
            targetState.Extensions = null;
            if (kvSize > 0)
            {
                // Deserialize takes an offset rather than a ref index, so idx is moved past the
                // block by hand on the next line; otherwise the next target state would be read
                // from inside this block.
                targetState.Extensions = Torravan.Platform.Commons.Collections.KeyValueCollectionSerializer.Deserialize(buf, idx, kvSize, true, encoding);
                idx += kvSize;

                foreach (DictionaryEntry k in targetState.Extensions)
                {
                    string name = (string)k.Key;

                    // Only the "DEVCAP" entry is parsed further; all other extension entries stay
                    // as plain key-value data.
                    if (!"DEVCAP".Equals(name))
                        continue;

                    byte[] devCap = k.Value as byte[];
                    if (devCap == null || devCap.Length == 0)
                        break;

                    int i = 0;
                    // DEVCAP holds a word count, then one record per device: a word for
                    // MultiMedia, a DWord-counted list of media capacities, and a DWord-sized
                    // key-value block. The records are matched to DnStatuses by position.
                    int cnt = BinaryParsingHelper.GetWord(devCap, ref i);
                    for(int j = 0; j < cnt; j++)
                    {
                        // Records beyond the number of parsed DN statuses, or any record at all
                        // when there are none, stop the parse, because there is no status to
                        // attach them to.
                        if (targetState.DnStatuses == null || j >= targetState.DnStatuses.Count)
                            break;

                        DnStatusEx ePair = targetState.DnStatuses[j];

                        ePair.MultiMedia = (int)BinaryParsingHelper.GetWord(devCap, ref i);
                        long mediaCapCnt = BinaryParsingHelper.GetDWord(devCap, ref i);
                        if (mediaCapCnt > 0)
                            ePair.MediaCapacity = new MediaCapacityInfoCollection();
                        for (int k0 = 0; k0 < mediaCapCnt; k0++)
                            ePair.MediaCapacity.Add(ReadMediaCapacityInfo(devCap, ref i));

                        // The device's key-value block is parsed in place, then i is advanced
                        // past it.
                        long size = BinaryParsingHelper.GetDWord(devCap, ref i);
                        if (size > 0)
                            ePair.Extensions = Torravan.Platform.Commons.Collections.KeyValueCollectionSerializer.Deserialize(devCap, i, (int)size, true, encoding);
                        // The index moves past the block even when it was not parsed, so the next
                        // device record starts at the right place.
                        i += (int)size;
                    }
                }
            }

            return targetState;
        }

		/// <summary>
		/// Returns null unless both the "62" bytes and a message are present. The buffer starts
		/// with a word count, followed by that many target states stored back to back, each read
		/// from where the previous one ended.
		/// </summary>
		private CurrentTargetStateSnapshot ReadCurrentTargetStateSnapshot()
		{
            if (curTargetState == null || currentMessage == null)
			    return null;

            CurrentTargetStateSnapshot snapshot = new CurrentTargetStateSnapshot();
            int idx = 0;

		    int countDataStreams = BinaryParsingHelper.GetWord(curTargetState, ref idx);
		    for (int n = 0; n < countDataStreams; n++)
		    {
                CurrentTargetStateInfo targetState = ReadCurrentTargetState(curTargetState, ref idx);
                snapshot.Add(targetState);
		    }

            return snapshot;
		}

        /// <summary>
        /// A request entry is two DWords on the wire, a request id and then a tag, both cast to
        /// int.
        /// </summary>
        private RequestInfo ReadRequestPair(byte[] buf, ref int idx)
        {
            if (buf == null)
                return null;

            RequestInfo pair = new RequestInfo();
            pair.RequestId = (int)BinaryParsingHelper.GetDWord(buf, ref idx);
            pair.Tag = (int)BinaryParsingHelper.GetDWord(buf, ref idx);

            return pair;
        }

		/// <summary>
		/// A delta holds a word-counted list of request entries followed by exactly one target
		/// state; Requests stays null when the count is zero.
		/// </summary>
		private CurrentTargetStateDelta ReadCurrentTargetStateDelta()
		{
            if (curTargetState == null || currentMessage == null)
			    return null;

            CurrentTargetStateDelta state = new CurrentTargetStateDelta();
            int idx = 0;

		    int n = BinaryParsingHelper.GetWord(curTargetState, ref idx);
            if (n > 0)
                state.Requests = new RequestInfoCollection();
            for (int i = 0; i < n; i++)
                {
                    RequestInfo item = ReadRequestPair(curTargetState, ref idx);
                    state.Requests.Add(item);
		    }

            state.TargetState = ReadCurrentTargetState(curTargetState, ref idx);

            return state;
		}

		public void SetProtocolData(Object protocolData)
		{
		}

		public void SetMessage(IMessage message)
		{
			this.currentMessage = message;
		}

		public Object EncodeForConnection(Object customTypeObject, string id, IMessageTransport transport, Object transportState)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Marked properties are written first, with no type wrapper. A snapshot then appends its
		/// collection items; any other type is also handed to the codec named by its own
		/// XmlCodecAttribute, when it has exactly one.
		/// </summary>
		public void EncodeToXml(Object customTypeObject, ref XmlElement attributeElement)
		{
            StatObjectXmlEngine.EncodeToXml(customTypeObject, ref attributeElement, false);

            if (customTypeObject is CurrentTargetStateSnapshot)
            {
                BaseCollection.XmlCodec.EncodeToXml((customTypeObject as BaseCollection).GetEnumerator(), ref attributeElement);
            }
            else
            {
                object[] attrs = customTypeObject.GetType().GetCustomAttributes(typeof(XmlCodecAttribute), true);
                if (attrs.Length != 1)
                    return;
                
                XmlCodecAttribute attr = (XmlCodecAttribute)attrs[0];
                ICustomTypeCodec customCodec = attr.Codec;
                if (customCodec != null)
                {
                    customCodec.EncodeToXml(customTypeObject, ref attributeElement);
                }
            }              
		}

        /// <summary>
        /// The result type depends on the message given to SetMessage, so that must be called
        /// first; with no message, or any other event type, this returns null.
        /// </summary>
        public Object DecodeFromXml(XPathNavigator attributeElement, AttributeInfo ai)
		{
			if (currentMessage is EventCurrentTargetStateSnapshot)
			{
                CurrentTargetStateSnapshot result = new CurrentTargetStateSnapshot();
                BaseCollection.XmlCodec.DecodeFromXml(attributeElement, result);

				return result;
			}
			else if (currentMessage is EventCurrentTargetStateTargetAdded || 
                     currentMessage is EventCurrentTargetStateTargetRemoved || 
                     currentMessage is EventCurrentTargetStateTargetUpdated)
			{
                // An explicit type is passed, so the XML must have no type wrapper element.
                return StatObjectXmlEngine.DecodeFromXml(attributeElement, ai, typeof(CurrentTargetStateDelta));
			}

			return null;
		}

		public string GetLogType()
		{
			return "CurrentTargetState";
		}

		public void AppendLogValue(StringBuilder buf, object customTypeObject, int indent, bool truncate, bool hide)
		{
			// Objects that are not IPrintable add nothing to the log buffer.
			if (customTypeObject is IPrintable)
			{
				((IPrintable)customTypeObject).AppendLogValue(buf, customTypeObject, indent, truncate, hide);
			}
		}

		public void OnMessageStart(IMessage message)
		{
			SetMessage(message);
		}

		public void OnAttribute(string id, object value)
		{
			// Other ids are ignored, a repeated id overwrites the earlier buffer, and a value that
			// is not a byte array throws InvalidCastException.
			if (VoidValueExAttribute.Equals(id))
			{
				voidValueEx = (byte[])value;
			}
			else if (CurrentTargetStateInfoAttribute.Equals(id))
			{
				curTargetState = (byte[])value;
			}
		}

		public void OnMessageEnd()
		{
			if (currentMessage is EventCurrentTargetStateSnapshot)
			{
                // fill body with original data
                CurrentTargetStateSnapshot snapshot = ReadCurrentTargetStateSnapshot();
                ((IDataSupport)currentMessage).Properties["CurrentTargetStateSnapshot"] = snapshot;
			}
			else if (currentMessage is EventCurrentTargetStateTargetAdded ||
                     currentMessage is EventCurrentTargetStateTargetRemoved ||
                     currentMessage is EventCurrentTargetStateTargetUpdated)
			{
                CurrentTargetStateDelta state = ReadCurrentTargetStateDelta();
                ((IDataSupport)currentMessage).Properties["CurrentTargetStateDelta"] = state;
			}

			// The reset runs for every event type, so bytes from one message can never be parsed
			// as part of the next.
			currentMessage = null;
			voidValueEx = null;
			curTargetState = null;
        }

        /// <summary>
        /// A null configuration or an empty option keeps the current encoding; Encoding.GetEncoding
        /// throws for a name it does not know. Only strings parsed after this call use the new
        /// encoding.
        /// </summary>
        public void Configure(Commons.Connection.Configuration.IConnectionConfiguration cfg)
        {
            this.config = cfg;

            if (config != null)
            {
                string val = config.GetOption("string-attribute-encoding");
                if (val != null && val.Length > 0)
                    this.encoding = Encoding.GetEncoding(val);
            }
        }

        public IConnectionConfiguration Configuration
        {
            get { return this.config; }
        }
	}
}
