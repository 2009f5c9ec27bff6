/*
 * Adds a Primary accessor to the list of attribute infos, which picks the element that counts as
 * the main one.
 */
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	using Torravan.Platform.Commons.Collections;
	using CollectionItem = System.Collections.DictionaryEntry;

    [Serializable]
    [XmlCodec(typeof(ListXmlCodec))]
    public class AttributesInfoList : AbstractList<AttributesInfo>
    {
        /// <summary>
        /// Primary AttributesInfo.
        /// "Primary" considered AttributesInfo element with AttrIndex = 0.
        /// If AttrIndex values are not set Primary returns first element.
        /// </summary>
        public AttributesInfo Primary
        {
            get
            {
                if (Count > 0)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        // The first element whose AttrIndex is set and equals 0 wins; with indexes
                        // 2, 0, 1 the second element is returned.
                        if (this[i].AttrIndex != null && !this[i].AttrIndex.IsNull && (int)this[i].AttrIndex == 0)
                        {
                            return this[i];
                        }
                    }

                    // When no element has index 0, the first one is the fallback; an empty list
                    // yields null.
                    return Get(0);
                }
                else
                    return null;
            }
        }
    }
}
