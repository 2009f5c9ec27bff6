/*
 * Extension that places a bare name in the metadata namespace CfgMetadata.Ns as an XName.
 */
using System.Xml.Linq;
using Torravan.Platform.Configuration.Protocols.Metadata;

namespace Torravan.Platform.Configuration.Protocols.Utilities.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The name must be a valid XML local name; XName.Get atomizes, so equal names yield the
        /// same instance and compare with ==.
        /// </summary>
        public static XName GetXName(this string name)
        {
            return XName.Get(name, CfgMetadata.Ns);
        }
    }
}
