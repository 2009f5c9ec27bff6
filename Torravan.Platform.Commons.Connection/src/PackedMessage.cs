using System;
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection {
	
	/// <summary>
	/// Builds one binary protocol packet: a 4-byte big-endian length, an attribute-count byte at
	/// offset 4, the message type, then attributes each tagged with a type byte.
	/// </summary>
	public class PackedMessage: AbstractLogEnabled, IDisposable {

		/// <summary>
		/// Buffer capacity always grows in whole multiples of this size.
		/// </summary>
		private const int MAX_BUFFER_LEN = 8*1024;
		/// <summary>
        /// Maximum protocol string length in bytes.
        /// </summary>
        public const int MaxStringLen = 0xFFFF;
        private const int MAX_BINARY_LEN = 0x7FFFFFFF;

		/// <summary>
		/// Buffer.
		/// </summary>
		protected byte[] buf=null;
		/// <summary>
		/// Length of buffer.
		/// </summary>
		protected int len;
		/// <summary>
		/// Message type.
		/// </summary>
		protected int msgType;
		/// <summary>
		/// Number of attributes in the message.
		/// </summary>
		protected int numAttr;
		/// <summary>
		/// Current buffer length in bytes.
		/// </summary>
		protected int curBufferLen;
        private Encoding encoding = Encoding.Default;

        internal Encoding MessageEncoding {
            get { return encoding ?? Encoding.Default; }
        }

        private int monitoredLen;

        /// <summary>
        /// Last sent message length in bytes.
        /// <para>Updated by <code>WriteTo</code> or <code>WriteInnerMessageTo</code> method call.</para>
        /// </summary>
        public int MessageLength {
            get { return monitoredLen; }
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="encoding">Encoding used for String attributes.</param>
        public PackedMessage(ConnectionMessage message, Encoding encoding) : this(message.Id, encoding) {
			foreach (System.Collections.DictionaryEntry d in message.Properties) {
				AddObject((int)d.Key, d.Value);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="msg_id">The message id</param>
        /// <param name="encoding">Encoding used for String attributes.</param>
		public PackedMessage(int msg_id, Encoding encoding) {
		    this.encoding = encoding;
            curBufferLen=MAX_BUFFER_LEN;
			buf=new byte[curBufferLen];
			// Offsets 0-3 are kept for the length and offset 4 for the attribute count, so writing
			// starts at 5.
			len=5;
			numAttr=0;
			AddInt(msgType=msg_id);
		}



        ///<summary>
        ///Shrink internal buffer to 8K (which is default buffer capacity)
        ///</summary>
        internal void ShrinkMessage() {
            if (curBufferLen > MAX_BUFFER_LEN) {
                // Drops the content along with the buffer; Init must be called before the message
                // is used again.
                len = 0;
                curBufferLen = MAX_BUFFER_LEN;
                buf = new byte[curBufferLen];
            }
        }

        ///<summary>
        ///Set message ID
        ///</summary>
        ///<param name="id">The ID</param>
        public void SetMessageId(int id) {
            // Overwrites only the type field at offsets 5-8 and keeps the attributes already
            // written.
            int oldLength = len;
            len = 5;
            AddInt(msgType = id);
            len = oldLength;
        }


		/// <summary>
		/// Initializes message.
		/// </summary>
		/// <param name="msg_id">The message id</param>
		public void Init(int msg_id) {
			len=5;
			numAttr=0;
			AddInt(msgType=msg_id);
		}

		/// <summary>
		/// Adds an integer attribute to the message.
		/// </summary>
		/// <param name="attrId">Attribute id.</param>
		/// <param name="attrVal">Attribute value.</param>
		public void AddIntAttrib(int attrId, int attrVal) {
			AddInt(attrId);
			CheckSize(1);
			buf[len++]=(int)'i';
			AddInt(attrVal);
			numAttr++;
		}

		/// <summary>
		/// Adds a long integer attribute to the message.
		/// </summary>
		/// <param name="attrId">Attribute id.</param>
		/// <param name="attrVal">Attribute value.</param>
		public void AddLongAttrib(int attrId, long attrVal) {
			AddInt(attrId);
			CheckSize(1);
			buf[len++]=(int)'l';
			AddLong(attrVal);
			numAttr++;
		}


		/// <summary>
		/// Adds a string attribute.
		/// </summary>
		/// <param name="attrId">Attribute id.</param>
		/// <param name="attrVal">Attribute value.</param>
		public void AddStringAttrib(int attrId, String attrVal) {
			if(attrVal == null) return;

			AddInt(attrId);
            // The length is measured in encoded bytes, not characters, and picks the form: up to
            // 65535 bytes use 's' with a 2-byte length, anything longer uses 'S' with a 4-byte
            // length.
            byte[] str = encoding.GetBytes(attrVal);
			int dataLength = str.Length;
			CheckSize(1 + dataLength + 4);

			if (dataLength > MaxStringLen) {
				buf[len++]=(int)'S';
				AddInt(dataLength);
			} else {
				buf[len++]=(int)'s';
				AddUnsignedShort(dataLength);
			}

			System.Buffer.BlockCopy(str, 0, buf, len, dataLength);
			len+=dataLength;
			numAttr++;
		}

        /// <summary>
        /// Adds a hex byte string attribute.
        /// </summary>
        /// <param name="attrId">Attribute id.</param>
        /// <param name="strBytes">Attribute value.</param>
        internal void AddHexBytesStringAttrib(int attrId, byte[] strBytes) {
            if (strBytes == null) return;

            AddInt(attrId);
            int dataLength = strBytes.Length;
            CheckSize(1 + dataLength + 4);

            if (dataLength > MaxStringLen) {
                buf[len++] = (int)'S';
                AddInt(dataLength);
            } else {
                buf[len++] = (int)'s';
                AddUnsignedShort(dataLength);
            }

            System.Buffer.BlockCopy(strBytes, 0, buf, len, dataLength);
            len += dataLength;
            numAttr++;
        }

        /// <summary>
        /// Adds a raw byte string attribute.
        /// </summary>
        /// <param name="attrId">Attribute id.</param>
        /// <param name="bb">Attribute value.</param>
        public void AddBStringAttrib(int attrId, byte[] bb) {
			if(bb == null) return;
			int copyLength=bb.Length;
			// Content longer than 65533 bytes is silently cut off; the length field counts 2 more
			// bytes than are copied.
			if (copyLength > MaxStringLen-2) copyLength = MaxStringLen-2;
			AddInt(attrId);
			CheckSize(1 + copyLength + 2);
			buf[len++]=(int)'b';
			AddUnsignedShort(copyLength+2);
			System.Buffer.BlockCopy(bb,0,buf,len,copyLength);
			len+=copyLength;
			numAttr++;
		}

		/// <summary>
		/// Adds a raw byte array attribute.
		/// </summary>
		/// <param name="attrId">Attribute id.</param>
		/// <param name="bb">Attribute value.</param>
		public void AddBinaryAttrib(int attrId, byte[] bb) {
			if(bb == null) return;
			AddBinaryAttrib(attrId, bb, 0, bb.Length);
		}

        /// <summary>
        /// Adds a part of byte array as a raw byte array attribute.
        /// </summary>
        /// <param name="attrId">Attribute id.</param>
        /// <param name="bb">The array</param>
        /// <param name="pos">Start position in the array</param>
        /// <param name="alen">The amount of bytes to write</param>
        public void AddBinaryAttrib(int attrId, byte[] bb, int pos, int alen) {
			// A negative position or length is not checked here.
			if (bb == null || pos > bb.Length) return;
            if (alen == 0) return;
            if (alen > MAX_BINARY_LEN) alen = MAX_BINARY_LEN;
            AddInt(attrId);
			CheckSize(1 + alen + 4);
			buf[len++]=(int)'B';
			AddInt(alen);
			System.Buffer.BlockCopy(bb, pos, buf, len, alen);
			len+=alen;
			numAttr++;
		}

        /// <summary>
        /// AddRawAttrib allows to pass raw data of any type
        /// </summary>
        public void AddRawAttrib(int attrId, AttributeRawValue value) {
            if (value == null) return;
            if (value.RawData == null) return;

            int alen = value.RawData.Length;
            
            if (alen == 0) return;
            if (alen > MAX_BINARY_LEN) alen = MAX_BINARY_LEN;

            // Each case makes room in the buffer before any byte is written, so an unknown marker
            // returns and leaves the buffer untouched.
            switch (value.DataTypeMarker) {
                case 'i':
                case 'l':
                    CheckSize(1 + alen + 4);
                    break;
                case 'b':
                    CheckSize(1 + alen + 4 + 2);
                    break;
                case 's':
                    CheckSize(1 + alen + 4 + 2);
                    break;
                case 'B':
                case 'S':
                    CheckSize(1 + alen + 4 + 4);
                    break;
                default:
                    if (Logger != null && Logger.IsDebugEnabled) {
                        Logger.DebugFormat("PackedMessage. Cannot add unknown attribute Id:[{0}] {1}",
                            attrId, value);
                    }
                    return;
            }

            AddInt(attrId);
            
            // The 'i' and 'l' markers write no length prefix; the raw bytes follow the marker
            // directly.
            buf[len++] = (byte)value.DataTypeMarker;

            switch (value.DataTypeMarker) {
                case 'b':
                    AddUnsignedShort(alen + 2);
                    break;
                case 's':
                    AddUnsignedShort(alen);
                    break;
                case 'B':
                case 'S':
                    AddInt(alen);
                    break;
            }

            System.Buffer.BlockCopy(value.RawData, 0, buf, len, alen);
            len += alen;
            numAttr++;
        }

		public void AddTKVListAttrib(int attrId, KeyValueCollection attrVal) {
			if(attrVal == null) return;

            byte[] bb = KeyValueCollectionSerializer.GetBytes(attrVal, encoding);
			int serializedLength = bb.Length;
			// Serialized collections that do not fit a 'b' field go out as 'B' binary, so no data
			// is cut.
			if (serializedLength > MaxStringLen-2) {
				AddBinaryAttrib(attrId, bb);
				return;
			}
			AddBStringAttrib(attrId, bb);
		}

		/// <summary>
		/// Gets number of attributes in the message.
		/// </summary>
		/// <returns></returns>
		public int GetNumAttr() {
			return numAttr;
		}

		public void WriteInnerMessageTo(IWritePoint endpoint) {
            if (endpoint == null) return;
            if (len < 0) return;
			// The count is one byte, so more than 255 attributes wrap around.
			buf[4]=(byte)numAttr;
			// The length field counts the bytes after itself: a 100-byte buffer is sent with
			// length 96.
			SetLength(buf, 0, len - 4);
			endpoint.Write(buf, 0, len);
            monitoredLen = len;
		}

		/// <summary>
		/// Writes message to a endpoint.
		/// </summary>
		/// <param name="endpoint">Endpoint to write message.</param>
		public void WriteTo(IWritePoint endpoint) {
            if (endpoint == null) return;
            if (len < 0) return;
			buf[4]=(byte)numAttr;
			// Packets up to 16384 bytes go in one write; larger ones get an extension header and
			// then chunks of at most 16380 bytes of body, each with its own 4-byte length, so each
			// framed chunk is at most 16384 bytes.
			if (len <= 16384) {
				SetLength(buf, 0, len - 4);
				endpoint.Write(buf, 0, len);
                monitoredLen = len;
                return;
			}

            // Counts every byte written, so headers and the prefixes of each chunk are included.
            monitoredLen = 0;
            // First write extended packet header
			WriteExtHeader(endpoint);

			int writeLen = len - 4;
			
			// Write source buffer in chunks
			int dataOffset=4;

			while (writeLen>0) {
				int curLen = writeLen > 16380 ? 16380 : writeLen;
				byte[] lenbuf=new byte [4];
				SetLength(lenbuf, 0, curLen);
				endpoint.Write(lenbuf, 0, 4);
                monitoredLen += 4;

				endpoint.Write(buf, dataOffset, curLen);
                monitoredLen += curLen;
				writeLen -= curLen;
				dataOffset += curLen;
			}
		}

		private void AddUnsignedShort(int x) {
			CheckSize(2);
			buf[len++] = (byte)(x >>8); 
			buf[len++] = (byte)(x >>0);
		}

		private void AddInt(int x) {
			CheckSize(4);
			buf[len++] = (byte)(x>>24);
			buf[len++] = (byte)(x>>16);
			buf[len++] = (byte)(x>>8);
			buf[len++] = (byte)(x>>0);
		}
		
        ///<summary>
        /// Write long integer into the bytebuffer
        ///</summary>
        ///<param name="x">Integer value to be written</param>
		private void AddLong(long x) {
			CheckSize(8);
			buf[len++] = (byte)(x>>56);
			buf[len++] = (byte)(x>>48);
			buf[len++] = (byte)(x>>40);
			buf[len++] = (byte)(x>>32);
			buf[len++] = (byte)(x>>24);
			buf[len++] = (byte)(x>>16);
			buf[len++] = (byte)(x>>8);
			buf[len++] = (byte)(x>>0);
		}
	
		private void CheckSize(int l) {
			// Grows when the data would reach capacity, not only when it would pass it: with len
			// 8190 and l 2, the new capacity is 8192*(8192/8192+1)=16384.
			if(len+l >= curBufferLen) {
				curBufferLen = MAX_BUFFER_LEN*((len+l)/MAX_BUFFER_LEN + 1);
				byte[] tempBuf=new byte[curBufferLen];
				System.Buffer.BlockCopy(buf, 0, tempBuf, 0, len);
				buf=tempBuf;
			}
		}

		private void SetLength(byte[] buffer, int offset, int length) {
			buffer[offset + 0] = (byte)(length >> 24);
			buffer[offset + 1] = (byte)(length >> 16);
			buffer[offset + 2] = (byte)(length >> 8);
			buffer[offset + 3] = (byte)length;
		}
		
		private void AddObject(int attrId, Object attr) {
			if(attr is System.Int32) {
				AddIntAttrib(attrId, (int)attr);
			} else if(attr is string) {
				AddStringAttrib(attrId, (String)attr);
			} else if(attr is byte[]) {
				byte[] _bb=(byte[])attr;
				if (_bb.Length > MaxStringLen-2) {
					AddBinaryAttrib(attrId, _bb);
					return;
				}
				AddBStringAttrib(attrId, _bb);
			} else if(attr is KeyValueCollection) {
				AddTKVListAttrib(attrId, (KeyValueCollection)attr);
			} else if(attr is System.Int64) {
				AddLongAttrib(attrId, (long)attr);
			} else {
				if (Logger.IsWarnEnabled)
					Logger.Warn("Invalid attribute type in Message: "+attr.GetType());
			}
		}

        private void WriteExtHeader(IWritePoint endpoint) {
            // Layout: a 4-byte length equal to the tag length + 4, then the tag, then the body
            // length of the whole message.
            byte[] buffer = new byte[Constants.ExtendedPacketTagLength + 8];

            for (int i = 0; i < Constants.ExtendedPacketTagLength; i++) {
                buffer[4 + i] = (byte)"$PACKET EXTENSION V1.00$"[i];
            }
            SetLength(buffer, Constants.ExtendedPacketTagLength + 4, len - 4);
            SetLength(buffer, 0, Constants.ExtendedPacketTagLength + 4);

            endpoint.Write(buffer, 0, buffer.Length);
            monitoredLen += buffer.Length;
        }

		#region IDisposable implementation
		public void Dispose() {
			buf=null;
		}
		#endregion
	}
}
