/*
 * Holds email attachments as a typed list over the base list storage and converts the wire form of
 * attachments in both directions. Lookup and removal by name scan the list in order and act on the
 * first attachment whose Name equals the given name. The nested marshaler only reacts to the key
 * "Attachments". On the way out it folds one attachment description into a name-keyed
 * "Attachments" collection. On the way in it turns each name-keyed entry back into its own flat
 * description that carries a Name field.
 */
using System.Collections;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols.Email.Requests;

using Torravan.Platform.WebMedia.Protocols.Email.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Email
{
    public class AttachmentCollection : AbstractList
    {
        /// <summary>
        /// Returns the index at which the attachment was stored, as reported by the underlying
        /// list.
        /// </summary>
        public int Add(Attachment item)
        {
            return list.Add(item);
        }

        public Attachment Get(int idx)
        {
            return (Attachment)list[idx];
        }

        public void Set(int idx, Attachment item)
        {
            list[idx] = item;
        }

        public Attachment this[int idx]
        {
            get { return (Attachment)list[idx]; }
            set { list[idx] = value; }
        }

        /// <summary>
        /// Removes at most one attachment, the first one GetAttachment finds with that name; an
        /// unknown name leaves the list unchanged.
        /// </summary>
        public void RemoveAttachment(string name)
        {
            Attachment attach = GetAttachment(name);
            if (attach != null)
            {
                list.Remove(attach);
            }
        }

        public Attachment GetAttachment(string name)
        {
            for (int idx = 0; idx < list.Count; ++idx)
            {
                Attachment item = this[idx];
                // The comparison is exact, case-sensitive string equality, and a null name matches
                // an attachment whose Name is null.
                if (item.Name == name) return item;
            }

            // No match, including on an empty list, yields null rather than an exception.
            return null;
        }

        internal class CustomMarshaler : ICustomMarshaling
        {
            #region ICustomMarshaling impl.
            /// <summary>
            /// Each call handles one attachment: val holds its Name, ContentType and Content, and
            /// the result is stored under the attachment's name inside outKv's shared "Attachments"
            /// collection, so repeated calls accumulate there.
            /// </summary>
            public MarshalingResult Marshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if (key == "Attachments")
                {
                    KeyValueCollection src = (KeyValueCollection)val;
                    // Reuses the collection an earlier call created, so several attachments end up
                    // side by side; it is created only for the first one.
                    KeyValueCollection attach = outKv.Get("Attachments") as KeyValueCollection;
                    if (null == attach)
                    {
                        attach = new KeyValueCollection();
                        outKv.Add("Attachments", attach);
                    }

                    KeyValueCollection dst = new KeyValueCollection();

                    // Only non-null fields are copied, so a missing content type or content is
                    // simply absent from the output entry.
                    if (src["ContentType"] != null)
                    {
                        dst["ContentType"] = src["ContentType"];
                    }

                    if (src["Content"] != null)
                    {
                        dst["Content"] = src["Content"];
                    }

                    // The name becomes the key: an attachment named report.pdf ends up as
                    // Attachments, then report.pdf, then its ContentType and Content.
                    attach.Add(src.GetAsString("Name"), dst);

                    return MarshalingResult.ProcessedCompletelly;
                }

                // Keys other than "Attachments" are reported as not processed and left untouched.
                return MarshalingResult.NotProcessed;
            }

            /// <summary>
            /// Does the reverse of Marshal: val maps each attachment name to its fields, and every
            /// entry is added to outKv under the "Attachments" key as its own collection, with the
            /// name restored as a Name field.
            /// </summary>
            public MarshalingResult UnMarshal(KeyValueCollection outKv, string key, object val, KeyValueCollection inKv)
            {
                if (key == "Attachments")
                {
                    KeyValueCollection src = (KeyValueCollection)val;
                    foreach (DictionaryEntry de in src)
                    {
                        string name = (string)de.Key;

                        KeyValueCollection infos = de.Value as KeyValueCollection;

                        KeyValueCollection att = new KeyValueCollection();
                        att["Name"] = name;

                        if (infos["Content"] != null)
                        {
                            att["Content"] = infos["Content"];
                        }

                        if (infos["ContentType"] != null)
                        {
                            att["ContentType"] = infos["ContentType"];
                        }

                        outKv.Add("Attachments", att);
                    }
                    return MarshalingResult.ProcessedCompletelly;
                }

                return MarshalingResult.NotProcessed;
            }
            #endregion
        }
    }
}
