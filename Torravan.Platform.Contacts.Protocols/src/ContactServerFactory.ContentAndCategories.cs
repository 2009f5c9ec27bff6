using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
#pragma warning disable 472

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Generated class
	/// </summary>
	public partial class ContactServerFactory : AbstractBindingFactory   
	{

/// <summary>
/// Converts the Events.EventSetInteractionStatus object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Events.EventSetInteractionStatus object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Events.EventSetInteractionStatus obj)
{
	// This event carries no fields, so it always marshals to an empty collection.
	KeyValueCollection retval = new KeyValueCollection();

	return retval;
}
/// <summary>
/// Converts the Requests.RequestGetInteractionContent object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Requests.RequestGetInteractionContent object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Requests.RequestGetInteractionContent obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();


	fieldValue = obj.InteractionId;
	if (fieldValue != null)
	{
		retval.Add("InteractionId", fieldValue);
	}

	// The key is written only when the converter returns a non-null value. When it returns null,
	// the key is omitted rather than sent with an empty value.
	fieldValue = BoolConverter.FromBool(obj.IncludeBinaryContent);
	if (fieldValue != null)
	{
		retval.Add("IncludeBinaryContent", fieldValue);
	}

	fieldValue = BoolConverter.FromBool(obj.IncludeAttachments);
	if (fieldValue != null)
	{
		retval.Add("IncludeAttachments", fieldValue);
	}

	// An enum reaches the wire only in the converter's form. A null result from the converter
	// drops the key.
	fieldValue = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
	if (fieldValue != null)
	{
		retval.Add("DataSource", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Events.EventGetInteractionContent object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Events.EventGetInteractionContent object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Events.EventGetInteractionContent obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	// fieldValue is used only for the null test. The value that gets marshalled is read again from the
	// property.
	fieldValue = obj.InteractionAttributes;
	if (fieldValue != null)
	{
		retval.Add("InteractionAttributes", Marshal(obj.InteractionAttributes));
	}

	fieldValue = obj.InteractionContent;
	if (fieldValue != null)
	{
		retval.Add("InteractionContent", Marshal(obj.InteractionContent));
	}

	fieldValue = obj.EntityAttributes;
	if (fieldValue != null)
	{
		// The cast to object picks the factory's general Marshal rather than one of the typed
		// overloads in this class.
		retval.Add("EntityAttributes", Marshal((object)obj.EntityAttributes));
	}

	fieldValue = obj.Attachments;
		if( fieldValue != null)
		{
			foreach (Attachment obj_Attachments in obj.Attachments)
			{
				// Attachments are not wrapped in a list value. Each one is added under the same
				// key "Attachments", one entry per element, so the collection must allow duplicate
				// keys. If a receiver reads only one value per key, it gets just one attachment.
				retval.Add("Attachments", Marshal(obj_Attachments));
			}
		}

	return retval;
}
/// <summary>
/// Converts the Attachment object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Attachment object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Attachment obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.DocumentId;
	if (fieldValue != null)
	{
		retval.Add("DocumentId", fieldValue);
	}

	fieldValue = obj.MimeType;
	if (fieldValue != null)
	{
		retval.Add("MimeType", fieldValue);
	}

	fieldValue = obj.TheName;
	if (fieldValue != null)
	{
		retval.Add("TheName", fieldValue);
	}

	fieldValue = obj.Description;
	if (fieldValue != null)
	{
		retval.Add("Description", fieldValue);
	}

	fieldValue = obj.TheSize;
	if (fieldValue != null)
	{
		retval.Add("TheSize", fieldValue);
	}
	// This runs only after every field has been added, so it sees the finished list when it marks
	// the explicitly nulled attributes. Adding a field after this call would leave that field out
	// of the null handling. The cast yields null when the object does not implement
	// INullableAttributes, and no marking is done then. Only Attachment, Category and
	// StandardResponse get this step in this class.
	NullAttributesManager.PrepareKVList(retval, obj as INullableAttributes);
	return retval;
}
/// <summary>
/// Converts the Requests.RequestGetInteractionsWithStatus object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Requests.RequestGetInteractionsWithStatus object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Requests.RequestGetInteractionsWithStatus obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	// Keys are added in the order the statements appear, and that order is kept in the collection.
	// Reordering these blocks changes the order on the wire.
	fieldValue = obj.InteractionSubtype;
	if (fieldValue != null)
	{
		retval.Add("InteractionSubtype", fieldValue);
	}

	fieldValue = obj.InteractionType;
	if (fieldValue != null)
	{
		retval.Add("InteractionType", fieldValue);
	}

	fieldValue = obj.MediaType;
	if (fieldValue != null)
	{
		retval.Add("MediaType", fieldValue);
	}

	fieldValue = StatusesEnumConverter.FromEnum(obj.Status);
	if (fieldValue != null)
	{
		retval.Add("Status", fieldValue);
	}

	fieldValue = obj.SubmittedBy;
	if (fieldValue != null)
	{
		retval.Add("SubmittedBy", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Events.EventGetInteractionsWithStatus object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Events.EventGetInteractionsWithStatus object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Events.EventGetInteractionsWithStatus obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.IdList;
		if( fieldValue != null)
		{
			foreach (string obj_IdList in obj.IdList)
			{
				// Ids are added as raw strings under the repeated key "IdList", one entry per id,
				// in list order. A null list and an empty list both produce an empty collection.
				retval.Add("IdList", obj_IdList);
			}
		}

	return retval;
}
/// <summary>
/// Converts the Requests.RequestCheckForUpdates object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Requests.RequestCheckForUpdates object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Requests.RequestCheckForUpdates obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.Language;
	if (fieldValue != null)
	{
		retval.Add("Language", fieldValue);
	}

	fieldValue = obj.TenantId;
	if (fieldValue != null)
	{
		retval.Add("TenantId", fieldValue);
	}

	fieldValue = obj.SubscriberId;
	if (fieldValue != null)
	{
		retval.Add("SubscriberId", fieldValue);
	}

	// The date is sent in the form DateTimeConverter produces, not as a DateTime. A null result
	// leaves "LastUpdate" out.
	fieldValue = DateTimeConverter.FromDateTime(obj.LastUpdate);
	if (fieldValue != null)
	{
		retval.Add("LastUpdate", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Events.EventCheckForUpdates object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Events.EventCheckForUpdates object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Events.EventCheckForUpdates obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = BoolConverter.FromBool(obj.NeedsUpdate);
	if (fieldValue != null)
	{
		retval.Add("NeedsUpdate", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Requests.RequestGetAllCategories object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Requests.RequestGetAllCategories object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Requests.RequestGetAllCategories obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.Language;
	if (fieldValue != null)
	{
		retval.Add("Language", fieldValue);
	}

	fieldValue = obj.SubscriberId;
	if (fieldValue != null)
	{
		retval.Add("SubscriberId", fieldValue);
	}

	fieldValue = obj.TenantId;
	if (fieldValue != null)
	{
		retval.Add("TenantId", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Events.EventGetAllCategories object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Events.EventGetAllCategories object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Events.EventGetAllCategories obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = DateTimeConverter.FromDateTime(obj.LastUpdate);
	if (fieldValue != null)
	{
		retval.Add("LastUpdate", fieldValue);
	}

	fieldValue = obj.SRLContent;
		if( fieldValue != null)
		{
			foreach (Category obj_SRLContent in obj.SRLContent)
			{
				// Each category becomes its own entry under the repeated key "SRLContent", and the
				// list order is kept. A null list writes no key. An empty list also writes no key,
				// so a receiver cannot tell the two cases apart.
				retval.Add("SRLContent", Marshal(obj_SRLContent));
			}
		}

	return retval;
}
/// <summary>
/// Converts the Category object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Category object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Category obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.ChildrenCategories;
		if( fieldValue != null)
		{
			foreach (Category obj_ChildrenCategories in obj.ChildrenCategories)
			{
				// Each child is marshalled by calling this same method, so nesting on the wire
				// matches the category tree. The call depth equals the tree depth. Child
				// categories are written before this category's own fields, so their entries come
				// first in the list.
				retval.Add("ChildrenCategories", Marshal(obj_ChildrenCategories));
			}
		}

	fieldValue = obj.CategoryId;
	if (fieldValue != null)
	{
		retval.Add("CategoryId", fieldValue);
	}

	fieldValue = obj.ChildrenStdResponses;
		if( fieldValue != null)
		{
			foreach (StandardResponse obj_ChildrenStdResponses in obj.ChildrenStdResponses)
			{
				retval.Add("ChildrenStdResponses", Marshal(obj_ChildrenStdResponses));
			}
		}

	fieldValue = obj.Description;
	if (fieldValue != null)
	{
		retval.Add("Description", fieldValue);
	}

	fieldValue = DateTimeConverter.FromDateTime(obj.ModifiedDate);
	if (fieldValue != null)
	{
		retval.Add("ModifiedDate", fieldValue);
	}

	fieldValue = obj.Name;
	if (fieldValue != null)
	{
		retval.Add("Name", fieldValue);
	}

	fieldValue = obj.Status;
	if (fieldValue != null)
	{
		retval.Add("Status", fieldValue);
	}

	fieldValue = obj.Type;
	if (fieldValue != null)
	{
		retval.Add("Type", fieldValue);
	}
	fieldValue = obj.Language;
	if (fieldValue != null)
	{
		// The wire key is "Lang", not the property name "Language". StandardResponse uses "Lang"
		// as well, so receivers match on that key.
		retval.Add("Lang", fieldValue);
	}
	// This must stay the last step, after the "Lang" entry, so the null marking sees every key
	// this method writes. The cast yields null when the object does not implement
	// INullableAttributes.
	NullAttributesManager.PrepareKVList(retval, obj as INullableAttributes);
	return retval;
}
/// <summary>
/// Converts the StandardResponse object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The StandardResponse object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(StandardResponse obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.StandardResponseId;
	if (fieldValue != null)
	{
		retval.Add("StandardResponseId", fieldValue);
	}

	fieldValue = obj.AckUsageType;
	if (fieldValue != null)
	{
		retval.Add("AckUsageType", fieldValue);
	}

	fieldValue = obj.AgentDesktopUsageType;
	if (fieldValue != null)
	{
		retval.Add("AgentDesktopUsageType", fieldValue);
	}

	fieldValue = obj.AutoRespUsageType;
	if (fieldValue != null)
	{
		retval.Add("AutoRespUsageType", fieldValue);
	}

	fieldValue = obj.EmailOutUsageType;
	if (fieldValue != null)
	{
		retval.Add("EmailOutUsageType", fieldValue);
	}

	fieldValue = obj.VoiceAutoRespUsageType;
	if (fieldValue != null)
	{
		retval.Add("VoiceAutoRespUsageType", fieldValue);
	}

	fieldValue = obj.WSSUsageType;
	if (fieldValue != null)
	{
		retval.Add("WSSUsageType", fieldValue);
	}

	fieldValue = obj.CategoryId;
	if (fieldValue != null)
	{
		retval.Add("CategoryId", fieldValue);
	}

	fieldValue = obj.Body;
	if (fieldValue != null)
	{
		retval.Add("Body", fieldValue);
	}

	fieldValue = obj.CustomFieldCodes;
	if (fieldValue != null)
	{
		// CustomFieldCodes is added as a single value, not expanded per element like the
		// attachment lists.
		retval.Add("CustomFieldCodes", fieldValue);
	}

	fieldValue = obj.Description;
	if (fieldValue != null)
	{
		retval.Add("Description", fieldValue);
	}

	fieldValue = DateTimeConverter.FromDateTime(obj.ExpirationDate);
	if (fieldValue != null)
	{
		retval.Add("ExpirationDate", fieldValue);
	}

	fieldValue = obj.Id;
	if (fieldValue != null)
	{
		retval.Add("Id", fieldValue);
	}

	// IsActive passes through BoolConverter, unlike the string usage-type fields above, which are
	// sent as they are.
	fieldValue = BoolConverter.FromBool(obj.IsActive);
	if (fieldValue != null)
	{
		retval.Add("IsActive", fieldValue);
	}
	fieldValue = obj.Lang;
	if (fieldValue != null)
	{
		retval.Add("Lang", fieldValue);
	}
	fieldValue = obj.MimeType;
	if (fieldValue != null)
	{
		retval.Add("MimeType", fieldValue);
	}

	fieldValue = DateTimeConverter.FromDateTime(obj.ModifiedDate);
	if (fieldValue != null)
	{
		retval.Add("ModifiedDate", fieldValue);
	}

	fieldValue = obj.OwnerId;
	if (fieldValue != null)
	{
		retval.Add("OwnerId", fieldValue);
	}

	fieldValue = DateTimeConverter.FromDateTime(obj.StartDate);
	if (fieldValue != null)
	{
		retval.Add("StartDate", fieldValue);
	}

	fieldValue = obj.Status;
	if (fieldValue != null)
	{
		retval.Add("Status", fieldValue);
	}

	fieldValue = obj.StructuredBody;
	if (fieldValue != null)
	{
		retval.Add("StructuredBody", fieldValue);
	}

	fieldValue = obj.Subject;
	if (fieldValue != null)
	{
		retval.Add("Subject", fieldValue);
	}

	fieldValue = obj.TheName;
	if (fieldValue != null)
	{
		retval.Add("TheName", fieldValue);
	}

	fieldValue = obj.TenantId;
	if (fieldValue != null)
	{
		retval.Add("TenantId", fieldValue);
	}

	fieldValue = obj.Version;
	if (fieldValue != null)
	{
		retval.Add("Version", fieldValue);
	}

	fieldValue = obj.Attachments;
		if( fieldValue != null)
		{
			foreach (Attachment obj_Attachments in obj.Attachments)
			{
				// This uses the same repeated-key layout as the event attachments. Each element
				// goes through Marshal(Attachment), which runs its own null marking.
				retval.Add("Attachments", Marshal(obj_Attachments));
			}
		}
	// This stays after the attachment entries so the null marking sees the complete list. The
	// other request and event marshallers here do not mark nulled attributes.
	NullAttributesManager.PrepareKVList(retval, obj as INullableAttributes);
	return retval;
}
/// <summary>
/// Converts the Requests.RequestGetDocument object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Requests.RequestGetDocument object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Requests.RequestGetDocument obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.DocumentId;
	if (fieldValue != null)
	{
		retval.Add("DocumentId", fieldValue);
	}

	fieldValue = BoolConverter.FromBool(obj.IncludeBinaryContent);
	if (fieldValue != null)
	{
		retval.Add("IncludeBinaryContent", fieldValue);
	}

	fieldValue = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
	if (fieldValue != null)
	{
		retval.Add("DataSource", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Events.EventGetDocument object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Events.EventGetDocument object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Events.EventGetDocument obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.MimeType;
	if (fieldValue != null)
	{
		retval.Add("MimeType", fieldValue);
	}

	fieldValue = obj.TheName;
	if (fieldValue != null)
	{
		retval.Add("TheName", fieldValue);
	}

	fieldValue = obj.Description;
	if (fieldValue != null)
	{
		retval.Add("Description", fieldValue);
	}

	fieldValue = obj.TheSize;
	if (fieldValue != null)
	{
		retval.Add("TheSize", fieldValue);
	}

	// Content is written last and only when it is non-null. A document event without content still
	// carries its metadata keys.
	fieldValue = obj.Content;
	if (fieldValue != null)
	{
		retval.Add("Content", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Requests.RequestAddDocument object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Requests.RequestAddDocument object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Requests.RequestAddDocument obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	fieldValue = obj.InteractionId;
	if (fieldValue != null)
	{
		retval.Add("InteractionId", fieldValue);
	}

	fieldValue = obj.DocumentId;
	if (fieldValue != null)
	{
		retval.Add("DocumentId", fieldValue);
	}

	fieldValue = obj.MimeType;
	if (fieldValue != null)
	{
		retval.Add("MimeType", fieldValue);
	}

	fieldValue = obj.TheName;
	if (fieldValue != null)
	{
		retval.Add("TheName", fieldValue);
	}

	fieldValue = obj.Description;
	if (fieldValue != null)
	{
		retval.Add("Description", fieldValue);
	}

	fieldValue = obj.TheSize;
	if (fieldValue != null)
	{
		retval.Add("TheSize", fieldValue);
	}

	// Content is added as one value after the metadata keys, and a null value leaves the key out.
	fieldValue = obj.Content;
	if (fieldValue != null)
	{
		retval.Add("Content", fieldValue);
	}

	return retval;
}
/// <summary>
/// Converts the Events.EventAddDocument object instance to the KeyValueCollection object instance.
/// </summary>
/// <param name="obj">The Events.EventAddDocument object instance to convert.</param>
/// <returns>The KeyValueCollection object instance.</returns>
public KeyValueCollection Marshal(Events.EventAddDocument obj)
{
	object fieldValue = null;
	KeyValueCollection retval = new KeyValueCollection();

	// The only key this event can hold is "DocumentId". Without it, the collection is empty.
	fieldValue = obj.DocumentId;
	if (fieldValue != null)
	{
		retval.Add("DocumentId", fieldValue);
	}

	return retval;
}

	}
}
