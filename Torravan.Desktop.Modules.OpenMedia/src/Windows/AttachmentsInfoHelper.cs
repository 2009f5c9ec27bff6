/*
 * Builds lookups of an email's embedded images from its "_AttachmentsInfo" attached data, a
 * collection keyed by content id whose entries each carry a documentId. There are two sources for
 * each operation: interaction content read through the contacts module, and a live open-media
 * email. The image methods match each documentId against the email's attachments and map the
 * content id to an attachment graphic resolved from the Unity container. The DocumentId methods
 * return only the set of referenced document ids. A null or unmatched input yields an empty
 * result. Any exception is logged and whatever was collected before it is returned.
 */
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;

using Torravan.Enterprise.Services;
using System;
using Torravan.Enterprise.Model.Contact;
using Torravan.Platform.Contacts.Protocols.ContactServer;



namespace Torravan.Desktop.Modules.OpenMedia.Windows
{
    class AttachmentsInfoHelper : IAttachmentsInfoHelper
    {
        IUnityContainer container;
        ILogger log;

        /// <summary>
        /// The container is kept to resolve an IAttachmentGraphic for each matched image. The
        /// logger is a child named after this class.
        /// </summary>
        public AttachmentsInfoHelper(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("AttachmentsInfoHelper");
        }

        #region Contact Management Module

        /// <summary>
        /// The null chain below lets content without attributes, or without "_AttachmentsInfo",
        /// fall through to an empty dictionary instead of throwing.
        /// </summary>
        public IDictionary<string, IAttachmentGraphic> GetEmbeddedImages(IIWInteractionContent interactionContent)
        {
            Dictionary<string, IAttachmentGraphic> dico = new Dictionary<string, IAttachmentGraphic>();
            try
            {
                if (interactionContent != null
                    && interactionContent.InteractionAttributes != null
                    && interactionContent.InteractionAttributes.AllAttributes != null
                    && interactionContent.InteractionAttributes.AllAttributes.ContainsKey("_AttachmentsInfo"))
                {
                    KeyValueCollection dicoAttachmentsInfo = interactionContent.InteractionAttributes.AllAttributes["_AttachmentsInfo"] as KeyValueCollection;
                    // Images are resolved only when the email has both attachment info and at
                    // least one attachment. Otherwise there is nothing to match against.
                    if (dicoAttachmentsInfo != null && dicoAttachmentsInfo.Count > 0 && interactionContent.Attachments != null && interactionContent.Attachments.Count > 0)
                    {
                        // Look into
                        foreach (string ContentId in dicoAttachmentsInfo.AllKeys)
                        {
                            // Entries that are not nested collections, are empty, or lack a
                            // documentId are skipped. Their content ids do not appear in the
                            // result.
                            KeyValueCollection oneAttachment = dicoAttachmentsInfo[ContentId] as KeyValueCollection;
                            if (oneAttachment != null && oneAttachment.Count > 0)
                            {
                                string documentId = oneAttachment.GetAsString("documentId");
                                if (!string.IsNullOrEmpty(documentId))
                                {
                                    foreach (Attachment emailAttachment in interactionContent.Attachments)
                                    {
                                        // Example: "_AttachmentsInfo" is {"img1": {documentId:
                                        // "D7"}} and an attachment has DocumentId "D7". The result
                                        // is {"img1": graphic for D7}. A content id with no
                                        // matching attachment is omitted.
                                        if (emailAttachment.DocumentId == documentId)
                                        {
                                            IAttachmentGraphic attachmentGraphic = container.Resolve<IAttachmentGraphic>();
                                            attachmentGraphic.DocumentId = emailAttachment.DocumentId;
                                            attachmentGraphic.DataSourceType = interactionContent.DataSourceType;
                                            attachmentGraphic.DocumentName = emailAttachment.TheName;
                                            // The size is set only when a value is present.
                                            // Otherwise DocumentSize keeps whatever the resolved
                                            // graphic holds.
                                            if (emailAttachment.TheSize != null && ((emailAttachment.TheSize.IsNull))==false)
                                                attachmentGraphic.DocumentSize = emailAttachment.TheSize.ToString();

                                            dico[ContentId] = attachmentGraphic;
                                            // Only the first attachment with the matching id is
                                            // used for each content id.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetEmbeddedImages Exception", ex);
            }
            return dico;
        }

        /// <summary>
        /// Unlike GetEmbeddedImages, this does not look at the attachment list. Every non-empty
        /// documentId is returned, and the HashSet collapses content ids that point at the same
        /// document.
        /// </summary>
        public HashSet<string> GetEmbeddedImagesDocumentId(IIWInteractionContent interactionContent)
        {
            HashSet<string> hashset = new HashSet<string>();
            try
            {
                if (interactionContent != null
                    && interactionContent.InteractionAttributes != null
                    && interactionContent.InteractionAttributes.AllAttributes != null
                    && interactionContent.InteractionAttributes.AllAttributes.ContainsKey("_AttachmentsInfo"))
                {
                    KeyValueCollection dicoAttachmentsInfo = interactionContent.InteractionAttributes.AllAttributes["_AttachmentsInfo"] as KeyValueCollection;
                    if (dicoAttachmentsInfo != null && dicoAttachmentsInfo.Count > 0)
                    {
                        // Look into
                        foreach (string ContentId in dicoAttachmentsInfo.AllKeys)
                        {
                            KeyValueCollection oneAttachment = dicoAttachmentsInfo[ContentId] as KeyValueCollection;
                            if (oneAttachment != null && oneAttachment.Count > 0)
                            {
                                string documentId = oneAttachment.GetAsString("documentId");
                                if (!string.IsNullOrEmpty(documentId))
                                {
                                    hashset.Add(documentId);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetEmbeddedImagesDocumentId Exception", ex);
            }
            return hashset;
        }

        #endregion Contact Management Module

        #region Open Media Module

        /// <summary>
        /// Same matching as the interaction-content overload, but it reads attached data from the
        /// live email and compares against its enterprise attachments by Id. DataSourceType is left
        /// at the enum default because this email carries no source type.
        /// </summary>
        public IDictionary<string, IAttachmentGraphic> GetEmbeddedImages(IInteractionEmail interactionEmail)
        {
            Dictionary<string, IAttachmentGraphic> dico = new Dictionary<string, IAttachmentGraphic>();
            if (interactionEmail != null)
            {
                try
                {
                    Torravan.Platform.Commons.Collections.KeyValueCollection dicoAttachmentsInfo = interactionEmail.GetAttachedData("_AttachmentsInfo") as Torravan.Platform.Commons.Collections.KeyValueCollection;
                    if (dicoAttachmentsInfo != null && interactionEmail.EntrepriseEmailAttachments != null && dicoAttachmentsInfo.Count > 0 && interactionEmail.EntrepriseEmailAttachments.Count > 0)
                    {
                        // Look into
                        foreach (string ContentId in dicoAttachmentsInfo.AllKeys)
                        {
                            Torravan.Platform.Commons.Collections.KeyValueCollection oneAttachment = dicoAttachmentsInfo[ContentId] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                            if (oneAttachment != null && oneAttachment.Count > 0)
                            {
                                string documentId = oneAttachment.GetAsString("documentId");
                                if (!string.IsNullOrEmpty(documentId))
                                {
                                    foreach (IAttachment email_attachment in interactionEmail.EntrepriseEmailAttachments)
                                    {
                                        // Null entries in the attachment list are skipped rather
                                        // than throwing.
                                        if (email_attachment != null && email_attachment.Id == documentId)
                                        {
                                            IAttachmentGraphic attachmentGraphic = container.Resolve<IAttachmentGraphic>();
                                            attachmentGraphic.DocumentId = email_attachment.Id;
                                            attachmentGraphic.DataSourceType = default(DataSourceType);
                                            attachmentGraphic.DocumentName = email_attachment.Name;
                                            // The size string is written only when the nullable
                                            // size has a value.
                                            if (email_attachment.Size != null && ((email_attachment.Size.HasValue)))
                                                attachmentGraphic.DocumentSize = email_attachment.Size.ToString();

                                            dico[ContentId] = attachmentGraphic;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("GetEmbeddedImages Exception", ex);
                }
            }
            return dico;
        }

        /// <summary>
        /// Reads "_ParentAttachmentsInfo" instead. No attachment matching is done, so each graphic
        /// carries only the document id and the default data source type, with no name or size.
        /// Every non-empty documentId produces an entry keyed by its content id.
        /// </summary>
        public IDictionary<string, IAttachmentGraphic> GetEmbeddedImagesFromParentInteraction(IInteractionEmail interactionEmail)
        {
            Dictionary<string, IAttachmentGraphic> dico = new Dictionary<string, IAttachmentGraphic>();
            if (interactionEmail != null)
            {
                try
                {
                    Torravan.Platform.Commons.Collections.KeyValueCollection dicoParentAttachmentsInfo = interactionEmail.GetAttachedData("_ParentAttachmentsInfo") as Torravan.Platform.Commons.Collections.KeyValueCollection;
                    if (dicoParentAttachmentsInfo != null && dicoParentAttachmentsInfo.Count > 0)
                    {
                        // Look into
                        foreach (string ContentId in dicoParentAttachmentsInfo.AllKeys)
                        {
                            Torravan.Platform.Commons.Collections.KeyValueCollection oneAttachment = dicoParentAttachmentsInfo[ContentId] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                            if (oneAttachment != null && oneAttachment.Count > 0)
                            {
                                string documentId = oneAttachment.GetAsString("documentId");
                                if (!string.IsNullOrEmpty(documentId))
                                {
                                    IAttachmentGraphic attachmentGraphic = container.Resolve<IAttachmentGraphic>();
                                    attachmentGraphic.DocumentId = documentId;
                                    attachmentGraphic.DataSourceType = default(DataSourceType);

                                    dico[ContentId] = attachmentGraphic;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("GetEmbeddedImagesFromParentInteraction Exception", ex);
                }
            }
            return dico;
        }

        /// <summary>
        /// Open-media counterpart of the set-returning method above. It collects each non-empty
        /// documentId under "_AttachmentsInfo" without consulting the attachments.
        /// </summary>
        public HashSet<string> GetEmbeddedImagesDocumentId(IInteractionEmail interactionEmail)
        {
            HashSet<string> hashset = new HashSet<string>();
            if (interactionEmail != null)
            {
                try
                {
                    Torravan.Platform.Commons.Collections.KeyValueCollection dicoAttachmentsInfo = interactionEmail.GetAttachedData("_AttachmentsInfo") as Torravan.Platform.Commons.Collections.KeyValueCollection;
                    if (dicoAttachmentsInfo != null && dicoAttachmentsInfo.Count > 0)
                    {
                        // Look into
                        foreach (string ContentId in dicoAttachmentsInfo.AllKeys)
                        {
                            Torravan.Platform.Commons.Collections.KeyValueCollection oneAttachment = dicoAttachmentsInfo[ContentId] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                            if (oneAttachment != null && oneAttachment.Count > 0)
                            {
                                string documentId = oneAttachment.GetAsString("documentId");
                                if (!string.IsNullOrEmpty(documentId))
                                {
                                    hashset.Add(documentId);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("GetEmbeddedImagesDocumentId Exception", ex);
                }
            }
            return hashset;
        }

        #endregion Open Media Module
    }
}
