using System;
using System.Collections.Generic;
using System.Threading;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Xunit;

namespace Torravan.Platform.Commons.Protocols.Tests
{
    /// <summary>
    /// Received packed key-value data whose nesting would run the decoder out of stack: the decode
    /// fails as corrupt data instead of ending the process. Decoding runs on a thread with a small
    /// stack, as a receiving thread may have.
    /// </summary>
    public class XkvCodecDepthTests
    {
        private const string Corrupt = "Deserialize: packed data incorrect or corrupt";

        [Fact]
        public void DeeplyNestedListsFailAsCorruptData()
        {
            var inner = new KeyValueCollection();
            inner.Add("DEPTH", 3);
            var middle = new KeyValueCollection();
            middle.Add("C", inner);
            var outer = new KeyValueCollection();
            outer.Add("B", middle);
            var data = new KeyValueCollection();
            data.Add("A", outer);

            var decoded = (KeyValueCollection)DecodeOnSmallStack(XkvToKvCodec.XKVSerializer.GetBytes(data));
            Assert.Equal(3, ((KeyValueCollection)((KeyValueCollection)((KeyValueCollection)decoded["A"])["B"])["C"])["DEPTH"]);

            Exception error = DecodeOnSmallStack(NestedLists(5000)) as Exception;
            Assert.NotNull(error);
            Assert.Equal(Corrupt, error.Message);
            for (Exception cause = error; cause != null; cause = cause.InnerException)
                Assert.IsNotType<StackOverflowException>(cause);
        }

        /// <summary>
        /// Returns the decoded collection, or the exception the decode threw.
        /// </summary>
        private static object DecodeOnSmallStack(byte[] packed)
        {
            object result = null;
            var thread = new Thread(() =>
            {
                try
                {
                    result = new XkvToKvCodec().DecodeFromConnection(packed, null);
                }
                catch (Exception e)
                {
                    result = e;
                }
            }, 256 * 1024);
            thread.Start();
            thread.Join();
            return result;
        }

        /// <summary>
        /// Packed lists each holding the next under key "A", the innermost one empty.
        /// </summary>
        private static byte[] NestedLists(int depth)
        {
            var sizes = new int[depth + 1];
            sizes[depth] = 3;
            for (int i = depth - 1; i >= 0; i--)
                sizes[i] = 7 + Vlp(sizes[i + 1]).Length + sizes[i + 1];
            var bytes = new List<byte>(sizes[0]);
            for (int i = 0; i < depth; i++)
            {
                bytes.AddRange(new byte[] { 0xc5, 0x60, 0x03, 0x81, (byte)'A', 0x00 });
                bytes.AddRange(Vlp(sizes[i + 1]));
            }
            bytes.AddRange(new byte[] { 0xc5, 0x60, 0xed });
            for (int i = 0; i < depth; i++)
                bytes.Add(0xed);
            return bytes.ToArray();
        }

        private static byte[] Vlp(int n)
        {
            var groups = new List<byte> { (byte)(0x80 | (n & 0x7f)) };
            while ((n >>= 7) > 0)
                groups.Insert(0, (byte)(n & 0x7f));
            // 127 alone would read as the minus marker, so it takes a leading zero group.
            if (groups[0] == 0xff)
                groups.Insert(0, 0x00);
            return groups.ToArray();
        }
    }
}
