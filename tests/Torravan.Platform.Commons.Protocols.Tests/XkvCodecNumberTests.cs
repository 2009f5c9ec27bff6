using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Xunit;

namespace Torravan.Platform.Commons.Protocols.Tests
{
    /// <summary>
    /// Numbers in packed key-value lists, at the edges of their length prefixes.
    /// </summary>
    public class XkvCodecNumberTests
    {
        [Fact]
        public void PackedCollectionKeepsTwoToTheTwentyEighth()
        {
            var data = new KeyValueCollection();
            data.Add("N", 268435456);

            KeyValueCollection unpacked = XkvToKvCodec.XKVSerializer.Deserialize(XkvToKvCodec.XKVSerializer.GetBytes(data), null);

            Assert.Equal(268435456, unpacked["N"]);
        }
    }
}
