/*
 * Converts the attachment list between two key-value layouts on the wire. Marshal takes one flat
 * attachment carrying DocumentId and files it, keyed by that id, under a nested Attachments
 * collection in the output. It reuses that collection across calls, so successive attachments
 * accumulate in one place. UnMarshal reverses this, turning each id-keyed entry back into a flat
 * collection with DocumentId restored. Both return NotProcessed for other keys, or when the input
 * isn't in the layout they expect.
 */
namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	using System;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;
    
    using Torravan.Platform.Commons.Collections;
	using CollectionItem = System.Collections.DictionaryEntry;

	using Torravan.Platform.Contacts.Protocols.Internal;

    [Serializable]
    [XmlCodec(typeof(ListXmlCodec))]
    public class AttachmentList : AbstractList<Attachment>
    {
		
        public AttachmentList()
        {}
        #region CustomCode

        internal class CustomMarshaler : Torravan.Platform.Contacts.Protocols.Internal.ICustomMarshaling
        {

            public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if (key == "Attachments")
                {
                    /* Legacy 'Attachments' LIST format: [<DocId>,{<attr_name>=<attr_val>,...}]
                    : Ex: Attachments
                    :       [0] = "ingst_file"
                    :           [0] = {
                    :               DocumentCategory = 4 
                    :               DocumentSubject = ingst_file
                    :               DocumentType = 1 }
                    :    ...
                     */ 
                    var tdoAttachs = (KeyValueCollection)val;

                    // Without DocumentId there is no key to file the attachment under, so the
                    // value is declined rather than converted.
                    if (!tdoAttachs.Contains("DocumentId"))
                    {
                        return MarshalingResult.NotProcessed;
                    }

                    var outList = outKv.Get("Attachments") as KeyValueCollection;

                    if (outList == null)
                    {
                        outList = new KeyValueCollection();
                        outKv.Add("Attachments", outList);
                    }

                    var oneAttach = new KeyValueCollection();
                    // Example: {DocumentId=ingst_file, DocumentType=1} becomes
                    // Attachments{ingst_file={DocumentType=1}}; DocumentId is left out of the
                    // inner collection because it already serves as the key.
                    outList.Add(tdoAttachs.GetAsString("DocumentId"),  oneAttach);
                    foreach (CollectionItem item in tdoAttachs)
                    {
                        var attrName = (string) item.Key;
                        if (attrName != "DocumentId")
                        {
                            oneAttach.Add(attrName, item.Value);
                        }
                    }

                    return MarshalingResult.ProcessedCompletelly;
                }
                return MarshalingResult.NotProcessed;
            }

            public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if (key == "Attachments")
                {
                    var tmcAttSet = (KeyValueCollection)val;
                    
                    // An empty collection counts as handled and adds nothing to the output.
                    if (tmcAttSet.Count == 0) return MarshalingResult.ProcessedCompletelly;

                    // Only the first entry is inspected: if it lacks TheName the whole collection
                    // is declined, and the remaining entries are taken to share its layout.
                    var docId = tmcAttSet.AllKeys[0];
                    var attachSample = tmcAttSet.GetAsKeyValueCollection(docId);
                    if (!attachSample.Contains("TheName"))
                    {
                        return MarshalingResult.NotProcessed;
                    }

                    foreach (CollectionItem attachItem in tmcAttSet)
                    {
                        var attachId = (string) attachItem.Key;
                        var attributes = new KeyValueCollection(attachItem.Value as KeyValueCollection);
                        attributes.Add("DocumentId", attachId);                            
                        // Each attachment is added as a separate Attachments entry, so the output
                        // holds one entry per document id.
                        outKv.Add("Attachments", attributes);
                    }
                    return MarshalingResult.ProcessedCompletelly;
                }
                return MarshalingResult.NotProcessed;
            }
        }

        #endregion
    }
}
