/*
 * Binds the XML message serialization of XmlMessageHelper to LINQ to XML. The constructors wrap
 * the document in an XElementWorker, whose element type is XElement. The two codec hooks accept
 * only codecs implementing IXDocumentCodec and hand them the XElement directly. Any other codec
 * makes encoding or decoding throw DataFormatException.
 */
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols
{
	internal class XElementHelper : XmlMessageHelper<XElement>
	{
		public XElementHelper(IMessageFactory factory, XDocument doc)
			: base(factory, new XElementWorker(doc))
		{
		}

		public XElementHelper(IMessageFactory factory, XDocument doc, bool wrapUtfString)
			: base(factory, new XElementWorker(doc), wrapUtfString)
		{
		}

		protected override void Encode(ICustomTypeCodec codec, object val, ref XElement elem)
		{
			if (codec is IXDocumentCodec)
			{
				((IXDocumentCodec)codec).EncodeToXDocument(val, ref elem);
			}
			else
			{
				throw new DataFormatException("XDocumentSerializer can not serialize given IMessage object. Use XmlMessageSerializer instead.");
			}
		}

		protected override object Decode(ICustomTypeCodec codec, XElement elm,
			AttributeInfo ai, IDataSupport data)
		{
			if (codec is IXDocumentCodec)
			{
				return ((IXDocumentCodec)codec).DecodeFromXDocument(elm, ai);
			}
			else
			{
				throw new DataFormatException("XDocumentSerializer can not deserialize given IMessage object. Use XmlMessageSerializer instead.");
			}
		}
	}
}
