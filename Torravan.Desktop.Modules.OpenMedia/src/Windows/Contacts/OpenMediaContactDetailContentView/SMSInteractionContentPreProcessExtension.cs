/*
 * Fills in missing interaction attributes and message text for an SMS interaction's content
 * wrapper, returning a filled copy instead of changing the wrapper passed in. GetNormalizedContent
 * checks whether the wrapper's raw content is an ISMSInteraction. It then fills each empty part
 * separately: attributes are built from the interaction's typed properties, falling back to named
 * keys in its attribute collection, and the text is taken from the transcript. Both parts are
 * written onto one copy made by GetNewContent, which resolves a fresh instance from the Unity
 * container and assigns every property of the original to it.
 */
using System;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Contacts.OpenMediaContactDetailContentView
{
    /// <summary>
    /// Preprocessor is mean to create an IWContactDetailContent object from filled interaction object 
    /// </summary>
    internal class SMSInteractionContentPreProcessExtension : IIWInteractionContentPreProcessExtension
    {
        /// <summary>
        /// Used only to resolve new IIWInteractionContent instances in GetNewContent.
        /// </summary>
        private readonly IUnityContainer container;
        public SMSInteractionContentPreProcessExtension(IUnityContainer container)
        {
            this.container = container;
        }
        /// <summary>
        /// Returns null for null input. Returns the input itself when its raw content is not SMS,
        /// or when nothing needed filling. Otherwise it returns one new object. For example, an SMS
        /// wrapper that has attributes but no content comes back as a copy holding the original
        /// attributes plus the transcript text.
        /// </summary>
        public IIWInteractionContent GetNormalizedContent(IIWInteractionContent interactionContent)
        {
            if(interactionContent == null)
                return null;

            IIWInteractionContent newContent = null;

            ISMSInteraction interaction = interactionContent.RawContent as ISMSInteraction;

            // When AllAttributes is null this whole block is skipped, newContent stays null, and
            // the attributes remain unset.
            if (interactionContent.InteractionAttributes == null && interaction != null)
            {
                if (interaction.AllAttributes != null)
                {
                    // The copy still holds the original's null InteractionAttributes until the
                    // assembled attributes replace them at the end of this block.
                    newContent = GetNewContent(interactionContent);
                    
                    var iAttributes = new InteractionAttributes();
                    iAttributes.AllAttributes = interaction.AllAttributes;
                    iAttributes.CategoryId = ((IOpenMediaInteraction)interaction).CategoryId;
                    if (interaction.AllAttributes.Contains("ContactId"))
                    {
                        iAttributes.ContactId = interaction.AllAttributes["ContactId"] as string;
                    }
                    iAttributes.EndDate = ((IInteraction)interaction).EndDate;
                    iAttributes.EntityTypeId = (NullableEntityTypes)(EntityTypes)EntityTypes.Interaction;

                    // An empty typed Id falls through to the "InteractionId" key; if that key is
                    // also absent, Id stays unset.
                    if (!string.IsNullOrEmpty(((IInteraction)interaction).Id))
                    {
                        iAttributes.Id = ((IInteraction)interaction).Id;
                    }
                    else if (interaction.AllAttributes.Contains("InteractionId"))
                    {
                        iAttributes.Id = interaction.AllAttributes["InteractionId"] as string;
                    }

                    // With an IdType present, TypeId is "Inbound" only when Direction equals
                    // MediaDirectionType.Inbound, and every other direction gives "Outbound".
                    // Without one, each of the three values comes from its attribute key and is
                    // left unset when the key is absent.
                    if (((IInteraction)interaction).IdType != null)
                    {
                        iAttributes.MediaTypeId = ((IInteraction)interaction).IdType.SubMediaType;
                        iAttributes.SubtypeId = ((IInteraction)interaction).IdType.Subtype;
                        iAttributes.TypeId = "Outbound";
                        if (MediaDirectionType.Inbound.Equals(((IInteraction)interaction).IdType.Direction))
                        {
                            iAttributes.TypeId = "Inbound";
                        }
                    }
                    else
                    {
                        if (interaction.AllAttributes.Contains("MediaType"))
                        {
                            iAttributes.MediaTypeId = interaction.AllAttributes["MediaType"] as string;
                        }
                        if (interaction.AllAttributes.Contains("InteractionSubtype"))
                        {
                            iAttributes.SubtypeId = interaction.AllAttributes["InteractionSubtype"] as string;
                        }
                        if (interaction.AllAttributes.Contains("InteractionType"))
                        {
                            iAttributes.TypeId = interaction.AllAttributes["InteractionType"] as string;
                        }
                    }

                    iAttributes.OwnerId = (NullableInt)((IOpenMediaInteraction)interaction).OwnerID;
                    iAttributes.ParentId = ((IOpenMediaInteraction)interaction).ParentID;
                    iAttributes.StartDate = ((IInteraction)interaction).StartDate;

                    // Same precedence as Id: the typed Subject wins unless it is null or empty, in
                    // which case the "Subject" key is used.
                    if (!string.IsNullOrEmpty(((IOpenMediaInteraction)interaction).Subject))
                    {
                        iAttributes.Subject = ((IOpenMediaInteraction)interaction).Subject;
                    }
                    else if (interaction.AllAttributes.Contains("Subject"))
                    {
                        iAttributes.Subject = interaction.AllAttributes["Subject"] as string;
                    }
                    // This is an unboxing cast, so a stored value that is not a boxed int makes it
                    // throw instead of yielding null as the string lookups do.
                    if (interaction.AllAttributes.Contains("TenantId"))
                    {
                        iAttributes.TenantId = (int)interaction.AllAttributes["TenantId"];
                    }
                    iAttributes.ThreadId = ((IOpenMediaInteraction)interaction).ThreadID;
                    iAttributes.Timeshift = ((IOpenMediaInteraction)interaction).TimeShift;

                    newContent.InteractionAttributes = iAttributes;
                }

            }

            // This runs independently of the attribute block. It reuses the copy already made
            // there, so both fills end up on the same object.
            if (interactionContent.InteractionContent == null && interaction != null)
            {
                if (newContent == null)
                {
                    newContent = GetNewContent(interactionContent);
                }

                var iContent = new InteractionContent();
                iContent.Text = interaction.Transcript;

                newContent.InteractionContent = iContent;
            }

            // When neither block ran, the caller gets back the very object it passed in.
            return newContent ?? interactionContent;
        }

        /// <summary>
        /// Copies property references only, so the copy shares its attachments, contact and raw
        /// content with the original.
        /// </summary>
        private IIWInteractionContent GetNewContent(IIWInteractionContent interactionContent)
        {
            IIWInteractionContent newContent = container.Resolve<IIWInteractionContent>();
            newContent.Attachments = interactionContent.Attachments;
            newContent.DataSourceType = interactionContent.DataSourceType;
            newContent.EntityAttributes = interactionContent.EntityAttributes;
            newContent.InteractionAttributes = interactionContent.InteractionAttributes;
            newContent.InteractionContent = interactionContent.InteractionContent;
            newContent.IWContact = interactionContent.IWContact;
            newContent.RawContent = interactionContent.RawContent;
            return newContent;
        }
    }
}
