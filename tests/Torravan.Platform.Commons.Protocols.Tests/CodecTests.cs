/*
 * Checks plain values against the protocol library. It covers a round trip through the packed
 * key-value serializer, equality of RequestorInfo, and encoding and decoding of a list with a null
 * entry as XML. It also covers equality of AbstractPrintable and AbstractList subclasses. Blob and
 * Names are minimal subclasses whose equality comes entirely from their base types.
 */
using System;
using System.Collections;
using System.Xml;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Xunit;

namespace Torravan.Platform.Commons.Protocols.Tests
{
    /// <summary>
    /// Codecs, serializers and value types of the protocol library, on plain values.
    /// </summary>
    public class CodecTests
    {
        [Fact]
        public void PackedCollectionKeepsTheSmallestInt()
        {
            var data = new KeyValueCollection();
            data.Add("LOW", int.MinValue);
            // The key after the smallest int checks that reading continues correctly past it.
            data.Add("NEXT", "x");

            byte[] packed = XkvToKvCodec.XKVSerializer.GetBytes(data);
            KeyValueCollection unpacked = XkvToKvCodec.XKVSerializer.Deserialize(packed, null);

            Assert.Equal(int.MinValue, unpacked["LOW"]);
            Assert.Equal("x", unpacked["NEXT"]);
        }

        [Fact]
        public void RequestorWithANameDiffersFromAnEmptyOne()
        {
            var named = new RequestorInfo { RequestorAppName = "desk" };

            Assert.False(named.Equals(new RequestorInfo()));
        }

        [Fact]
        public void ListWithAnEmptyEntryEncodesEveryEntry()
        {
            var doc = new XmlDocument();
            XmlElement element = doc.CreateElement("names");
            doc.AppendChild(element);

            // The null entry in the middle still gets its own element, which keeps b third, and it
            // decodes back to null.
            new ListXmlCodec().EncodeToXml(new ArrayList { "a", null, "b" }, ref element);

            Assert.Equal(3, element.ChildNodes.Count);
            Assert.Equal("b", element.ChildNodes[2].InnerText);

            var decoded = (IList) new ListXmlCodec().DecodeFromXml(element.CreateNavigator(), null);

            Assert.Equal(3, decoded.Count);
            Assert.Equal("a", decoded[0]);
            Assert.Null(decoded[1]);
            Assert.Equal("b", decoded[2]);
        }

        [Fact]
        public void ValuesWithDifferentBytesAreNotEqual()
        {
            var first = new Blob { Data = new byte[] { 1, 1, 2, 2 } };
            var second = new Blob { Data = new byte[] { 3, 3, 4, 4 } };

            Assert.False(first.Equals(second));
            // A separate array with the same bytes is equal, so Data is compared by content, not
            // by reference.
            Assert.True(first.Equals(new Blob { Data = new byte[] { 1, 1, 2, 2 } }));
        }

        [Fact]
        public void ListsInAnotherOrderAreNotEqual()
        {
            var first = new Names { "x", "y" };
            var second = new Names { "y", "x" };

            Assert.False(first.Equals(second));
            // The same items in the same order are equal, so order alone made the first pair
            // differ.
            Assert.True(first.Equals(new Names { "x", "y" }));
        }

        public sealed class Blob : AbstractPrintable
        {
            [XmlSerializable]
            public byte[] Data { get; set; }

            /// <summary>
            /// Ignores ident and returns fixed text; no test prints a Blob.
            /// </summary>
            public override string ToString(int ident)
            {
                return "Blob";
            }
        }

        public sealed class Names : AbstractList<string>
        {
        }
    }
}
