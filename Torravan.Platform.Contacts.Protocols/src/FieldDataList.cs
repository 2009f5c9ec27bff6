using System;
using System.Xml.XPath;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Xml.Serialization;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
    /// <summary>
    /// Defines a typed collection of <see cref="FieldData"/> elements.
    /// </summary>
    [Serializable]
    [XmlCodec(typeof(ListXmlCodec))]
    public class FieldDataList : AbstractList<FieldData>
    {
        /// <summary>
        /// Creates an empty <c>FieldDataList</c> instance.
        /// </summary>
        public FieldDataList() : base()
        {
        }
    }
}
