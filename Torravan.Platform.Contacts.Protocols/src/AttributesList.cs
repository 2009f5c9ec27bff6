/*
 * Converts a list of attribute headers between two forms. In the flat form each header carries
 * AttrName and a repeated AttributesInfoList; in the nested form entries are keyed first by
 * attribute name and then by index, as sketched in the Marshal comment. Marshal handles one header
 * per call and accumulates it under the output key, after normalising the info indexes through
 * PrepareAtrrsList. UnMarshal walks the nested form and rebuilds one header per name. Duplicate
 * names and mixed indexing are rejected with ProtocolException.
 */
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	using System;
	using System.Collections.Generic;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	using Torravan.Platform.Commons.Collections;
	using CollectionItem = System.Collections.DictionaryEntry;

    [Serializable]
    [XmlCodec(typeof(ListXmlCodec))]
    public class AttributesList : AbstractList<AttributesHeader>
    {
		
        public AttributesList()
        {}
        #region CustomCode
        internal class CustomMarshaler : Torravan.Platform.Contacts.Protocols.Internal.ICustomMarshaling
        {
	        public Torravan.Platform.Contacts.Protocols.Internal.MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                /* Alternative of LIST Format:
                 . AttributeName=>AttrIndex=>AttributesInfo
                . 
                : Ex: Attributes
                :       ('AttrName') Entity
                :           (0) {
                :               AttrUniqueString = Process_Objects 
                :               AttrMaxVersion = 1 
                :               AttrMinVersion = 1 
                :               AttrIndex = 0 }
                :    ...
                 */
                var outList = (KeyValueCollection)val;

                // Unlike the attachment marshaler this one checks no key and always reports the
                // value as handled; the nested collection under the key is created on first use
                // and reused by later headers.
                var stdAttsList = outKv.Get(key) as KeyValueCollection;
                if (stdAttsList == null)
                {
                    stdAttsList = new KeyValueCollection();
                    outKv.Add(key, stdAttsList);
                }

                var attrName = outList.GetAsString("AttrName");
                var attDic = stdAttsList.Get(attrName) as KeyValueCollection;

                // Each AttrName may appear only once among calls that share the same output, since
                // the per-name collection is only created here.
                if (attDic == null)
                {
                    attDic = new KeyValueCollection();
                    stdAttsList.Add(attrName, attDic);
                }
                else
                {
                    throw new ProtocolException("AttributesList contains one or more AttributeHeader objects with the same AttrName=\"" + attrName + "\" (must be unique)");
                }

                var attrInfos = PrepareAtrrsList(outList);
                foreach (object attrInfoObj in attrInfos)
                {
                    var attrInfoItem = (KeyValueCollection)attrInfoObj;
                    var keyIndex = "undefined";

                    if (attrInfoItem.ContainsKey("AttrIndex"))
                    {
                        // The index becomes the string key, so 0 becomes "0". It is removed from a
                        // new collection built from the item rather than from the item itself, so
                        // it isn't stored twice.
                        keyIndex = attrInfoItem.GetAsInt("AttrIndex").ToString();
                        attrInfoItem = new KeyValueCollection(attrInfoItem);
                        attrInfoItem.Remove("AttrIndex");
                    }
                    else
                    {
                        throw new ProtocolException("AttributesInfoList contains one or more AttributesInfo objects with undefined AttrIndex");
                    }

                    // Infos that share an index end up in the same per-index collection.
                    var indexAttrInfo = attDic.Get(keyIndex) as KeyValueCollection;
                    if (indexAttrInfo == null)
                    {
                        indexAttrInfo = new KeyValueCollection();
                        attDic.Add(keyIndex, indexAttrInfo);
                    }

                    indexAttrInfo.Add(attrInfoItem);
                }

                return Torravan.Platform.Contacts.Protocols.Internal.MarshalingResult.ProcessedCompletelly;
            }
        
            /// <summary>
            /// Makes AttrIndex either all explicit or all automatic. The first item decides the
            /// mode: if it has AttrIndex, every later item must have one too; if not, each item
            /// gets its position as index, and any later item with its own index is refused.
            /// Example: three unindexed items get 0, 1 and 2, while an indexed item followed by an
            /// unindexed one throws. The indexes are added to the items returned by GetValues.
            /// </summary>
            private object[] PrepareAtrrsList(KeyValueCollection kv)
            {
                var indexAssigned = false;
                var attrInfos = kv.GetValues("AttributesInfoList");

                for (var i = 0; i < attrInfos.Length; i++)
                {
                    var attrInfoItem = (KeyValueCollection)attrInfos[i];
                    if (i == 0)
                    {
                        if (attrInfoItem.ContainsKey("AttrIndex"))
                        {
                            indexAssigned = false;
                        }
                        else
                        {
                            indexAssigned = true;
                            attrInfoItem.Add("AttrIndex", i);
                        }
                    }
                    else
                    {
                        if (indexAssigned)
                        {
                            if (attrInfoItem.ContainsKey("AttrIndex"))
                            {
                                throw new ProtocolException("AttributesInfo.AttrIndex should be manually set for all elements in AttributesInfoList, or not set at all (will be set automatically). Partial indexing is not supported.");
                            }
                            attrInfoItem.Add("AttrIndex",i);
                        }
                        else
                        {
                             if(!attrInfoItem.ContainsKey("AttrIndex"))
                             {
                                 throw new ProtocolException("AttributesInfo.AttrIndex should be manually set for all elements in AttributesInfoList, or not set at all (will be set automatically). Partial indexing is not supported.");
                             }
                        }
                     }
                }
                return attrInfos;
            }

            public Torravan.Platform.Contacts.Protocols.Internal.MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
      
                // Example: {Entity={"0"={AttrUniqueString=Process_Objects}}} yields one entry
                // under key, {AttrName=Entity,
                // AttributesInfoList={AttrUniqueString=Process_Objects, AttrIndex=0}}.
                var mixkv = (KeyValueCollection) val;

                foreach (CollectionItem mixItem in mixkv)
                {
                    var attrName = (string) mixItem.Key;
                    var attrIdx = mixItem.Value as KeyValueCollection;

                    var outAttr = new KeyValueCollection();
                    outAttr.Add("AttrName", attrName);
                    outKv.Add(key, outAttr);

                    foreach (CollectionItem mixAttrInfo in attrIdx)
                    {
                        var attrInfoKey = (string) mixAttrInfo.Key;
                        var attrInfoVal = mixAttrInfo.Value as KeyValueCollection;

                        var outAttrInfo = new KeyValueCollection();
                        outAttrInfo.Add(attrInfoVal);
                        // The index comes back from the string key via int.Parse, which throws
                        // FormatException for a key that isn't a number.
                        outAttrInfo.Add("AttrIndex", int.Parse(attrInfoKey));
                        // Each index yields its own AttributesInfoList entry on the header.
                        outAttr.Add("AttributesInfoList", outAttrInfo);
                    }
                }
                return Torravan.Platform.Contacts.Protocols.Internal.MarshalingResult.ProcessedCompletelly;
            }
        }
        #endregion
    }
}
