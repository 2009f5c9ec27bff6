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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();


	tmp = obj.InteractionId;
	if (tmp != null)
	{
		retval.Add("InteractionId", tmp);
	}

	// The key is written only when the converter returns a non-null value. When it returns null,
	// the key is omitted rather than sent with an empty value.
	tmp = BoolConverter.FromBool(obj.IncludeBinaryContent);
	if (tmp != null)
	{
		retval.Add("IncludeBinaryContent", tmp);
	}

	tmp = BoolConverter.FromBool(obj.IncludeAttachments);
	if (tmp != null)
	{
		retval.Add("IncludeAttachments", tmp);
	}

	// An enum reaches the wire only in the converter's form. A null result from the converter
	// drops the key.
	tmp = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
	if (tmp != null)
	{
		retval.Add("DataSource", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	// tmp is used only for the null test. The value that gets marshalled is read again from the
	// property.
	tmp = obj.InteractionAttributes;
	if (tmp != null)
	{
		retval.Add("InteractionAttributes", Marshal(obj.InteractionAttributes));
	}

	tmp = obj.InteractionContent;
	if (tmp != null)
	{
		retval.Add("InteractionContent", Marshal(obj.InteractionContent));
	}

	tmp = obj.EntityAttributes;
	if (tmp != null)
	{
		// The cast to object picks the factory's general Marshal rather than one of the typed
		// overloads in this class.
		retval.Add("EntityAttributes", Marshal((object)obj.EntityAttributes));
	}

	tmp = obj.Attachments;
		if( tmp != null)
		{
			foreach (Attachment obj_Attachments in obj.Attachments)
			{
				// Attachments are not wrapped in a list value. Each one is added under the same
				// key "Attachments", one entry per element, so the collection must allow duplicate
				// keys. If a receiver reads only one value per key, it gets just one attachment.
				retval.Add("Attachments", Marshal((Attachment)obj_Attachments));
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.DocumentId;
	if (tmp != null)
	{
		retval.Add("DocumentId", tmp);
	}

	tmp = obj.MimeType;
	if (tmp != null)
	{
		retval.Add("MimeType", tmp);
	}

	tmp = obj.TheName;
	if (tmp != null)
	{
		retval.Add("TheName", tmp);
	}

	tmp = obj.Description;
	if (tmp != null)
	{
		retval.Add("Description", tmp);
	}

	tmp = obj.TheSize;
	if (tmp != null)
	{
		retval.Add("TheSize", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	// Keys are added in the order the statements appear, and that order is kept in the collection.
	// Reordering these blocks changes the order on the wire.
	tmp = obj.InteractionSubtype;
	if (tmp != null)
	{
		retval.Add("InteractionSubtype", tmp);
	}

	tmp = obj.InteractionType;
	if (tmp != null)
	{
		retval.Add("InteractionType", tmp);
	}

	tmp = obj.MediaType;
	if (tmp != null)
	{
		retval.Add("MediaType", tmp);
	}

	tmp = StatusesEnumConverter.FromEnum(obj.Status);
	if (tmp != null)
	{
		retval.Add("Status", tmp);
	}

	tmp = obj.SubmittedBy;
	if (tmp != null)
	{
		retval.Add("SubmittedBy", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.IdList;
		if( tmp != null)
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.Language;
	if (tmp != null)
	{
		retval.Add("Language", tmp);
	}

	tmp = obj.TenantId;
	if (tmp != null)
	{
		retval.Add("TenantId", tmp);
	}

	tmp = obj.SubscriberId;
	if (tmp != null)
	{
		retval.Add("SubscriberId", tmp);
	}

	// The date is sent in the form DateTimeConverter produces, not as a DateTime. A null result
	// leaves "LastUpdate" out.
	tmp = DateTimeConverter.FromDateTime(obj.LastUpdate);
	if (tmp != null)
	{
		retval.Add("LastUpdate", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = BoolConverter.FromBool(obj.NeedsUpdate);
	if (tmp != null)
	{
		retval.Add("NeedsUpdate", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.Language;
	if (tmp != null)
	{
		retval.Add("Language", tmp);
	}

	tmp = obj.SubscriberId;
	if (tmp != null)
	{
		retval.Add("SubscriberId", tmp);
	}

	tmp = obj.TenantId;
	if (tmp != null)
	{
		retval.Add("TenantId", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = DateTimeConverter.FromDateTime(obj.LastUpdate);
	if (tmp != null)
	{
		retval.Add("LastUpdate", tmp);
	}

	tmp = obj.SRLContent;
		if( tmp != null)
		{
			foreach (Category obj_SRLContent in obj.SRLContent)
			{
				// Each category becomes its own entry under the repeated key "SRLContent", and the
				// list order is kept. A null list writes no key. An empty list also writes no key,
				// so a receiver cannot tell the two cases apart.
				retval.Add("SRLContent", Marshal((Category)obj_SRLContent));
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.ChildrenCategories;
		if( tmp != null)
		{
			foreach (Category obj_ChildrenCategories in obj.ChildrenCategories)
			{
				// Each child is marshalled by calling this same method, so nesting on the wire
				// matches the category tree. The call depth equals the tree depth. Child
				// categories are written before this category's own fields, so their entries come
				// first in the list.
				retval.Add("ChildrenCategories", Marshal((Category)obj_ChildrenCategories));
			}
		}

	tmp = obj.CategoryId;
	if (tmp != null)
	{
		retval.Add("CategoryId", tmp);
	}

	tmp = obj.ChildrenStdResponses;
		if( tmp != null)
		{
			foreach (StandardResponse obj_ChildrenStdResponses in obj.ChildrenStdResponses)
			{
				retval.Add("ChildrenStdResponses", Marshal((StandardResponse)obj_ChildrenStdResponses));
			}
		}

	tmp = obj.Description;
	if (tmp != null)
	{
		retval.Add("Description", tmp);
	}

	tmp = DateTimeConverter.FromDateTime(obj.ModifiedDate);
	if (tmp != null)
	{
		retval.Add("ModifiedDate", tmp);
	}

	tmp = obj.Name;
	if (tmp != null)
	{
		retval.Add("Name", tmp);
	}

	tmp = obj.Status;
	if (tmp != null)
	{
		retval.Add("Status", tmp);
	}

	tmp = obj.Type;
	if (tmp != null)
	{
		retval.Add("Type", tmp);
	}
	tmp = obj.Language;
	if (tmp != null)
	{
		// The wire key is "Lang", not the property name "Language". StandardResponse uses "Lang"
		// as well, so receivers match on that key.
		retval.Add("Lang", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.StandardResponseId;
	if (tmp != null)
	{
		retval.Add("StandardResponseId", tmp);
	}

	tmp = obj.AckUsageType;
	if (tmp != null)
	{
		retval.Add("AckUsageType", tmp);
	}

	tmp = obj.AgentDesktopUsageType;
	if (tmp != null)
	{
		retval.Add("AgentDesktopUsageType", tmp);
	}

	tmp = obj.AutoRespUsageType;
	if (tmp != null)
	{
		retval.Add("AutoRespUsageType", tmp);
	}

	tmp = obj.EmailOutUsageType;
	if (tmp != null)
	{
		retval.Add("EmailOutUsageType", tmp);
	}

	tmp = obj.VoiceAutoRespUsageType;
	if (tmp != null)
	{
		retval.Add("VoiceAutoRespUsageType", tmp);
	}

	tmp = obj.WSSUsageType;
	if (tmp != null)
	{
		retval.Add("WSSUsageType", tmp);
	}

	tmp = obj.CategoryId;
	if (tmp != null)
	{
		retval.Add("CategoryId", tmp);
	}

	tmp = obj.Body;
	if (tmp != null)
	{
		retval.Add("Body", tmp);
	}

	tmp = obj.CustomFieldCodes;
	if (tmp != null)
	{
		// CustomFieldCodes is added as a single value, not expanded per element like the
		// attachment lists.
		retval.Add("CustomFieldCodes", tmp);
	}

	tmp = obj.Description;
	if (tmp != null)
	{
		retval.Add("Description", tmp);
	}

	tmp = DateTimeConverter.FromDateTime(obj.ExpirationDate);
	if (tmp != null)
	{
		retval.Add("ExpirationDate", tmp);
	}

	tmp = obj.Id;
	if (tmp != null)
	{
		retval.Add("Id", tmp);
	}

	// IsActive passes through BoolConverter, unlike the string usage-type fields above, which are
	// sent as they are.
	tmp = BoolConverter.FromBool(obj.IsActive);
	if (tmp != null)
	{
		retval.Add("IsActive", tmp);
	}
	tmp = obj.Lang;
	if (tmp != null)
	{
		retval.Add("Lang", tmp);
	}
	tmp = obj.MimeType;
	if (tmp != null)
	{
		retval.Add("MimeType", tmp);
	}

	tmp = DateTimeConverter.FromDateTime(obj.ModifiedDate);
	if (tmp != null)
	{
		retval.Add("ModifiedDate", tmp);
	}

	tmp = obj.OwnerId;
	if (tmp != null)
	{
		retval.Add("OwnerId", tmp);
	}

	tmp = DateTimeConverter.FromDateTime(obj.StartDate);
	if (tmp != null)
	{
		retval.Add("StartDate", tmp);
	}

	tmp = obj.Status;
	if (tmp != null)
	{
		retval.Add("Status", tmp);
	}

	tmp = obj.StructuredBody;
	if (tmp != null)
	{
		retval.Add("StructuredBody", tmp);
	}

	tmp = obj.Subject;
	if (tmp != null)
	{
		retval.Add("Subject", tmp);
	}

	tmp = obj.TheName;
	if (tmp != null)
	{
		retval.Add("TheName", tmp);
	}

	tmp = obj.TenantId;
	if (tmp != null)
	{
		retval.Add("TenantId", tmp);
	}

	tmp = obj.Version;
	if (tmp != null)
	{
		retval.Add("Version", tmp);
	}

	tmp = obj.Attachments;
		if( tmp != null)
		{
			foreach (Attachment obj_Attachments in obj.Attachments)
			{
				// This uses the same repeated-key layout as the event attachments. Each element
				// goes through Marshal(Attachment), which runs its own null marking.
				retval.Add("Attachments", Marshal((Attachment)obj_Attachments));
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.DocumentId;
	if (tmp != null)
	{
		retval.Add("DocumentId", tmp);
	}

	tmp = BoolConverter.FromBool(obj.IncludeBinaryContent);
	if (tmp != null)
	{
		retval.Add("IncludeBinaryContent", tmp);
	}

	tmp = DataSourceTypeEnumConverter.FromEnum(obj.DataSource);
	if (tmp != null)
	{
		retval.Add("DataSource", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.MimeType;
	if (tmp != null)
	{
		retval.Add("MimeType", tmp);
	}

	tmp = obj.TheName;
	if (tmp != null)
	{
		retval.Add("TheName", tmp);
	}

	tmp = obj.Description;
	if (tmp != null)
	{
		retval.Add("Description", tmp);
	}

	tmp = obj.TheSize;
	if (tmp != null)
	{
		retval.Add("TheSize", tmp);
	}

	// Content is written last and only when it is non-null. A document event without content still
	// carries its metadata keys.
	tmp = obj.Content;
	if (tmp != null)
	{
		retval.Add("Content", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	tmp = obj.InteractionId;
	if (tmp != null)
	{
		retval.Add("InteractionId", tmp);
	}

	tmp = obj.DocumentId;
	if (tmp != null)
	{
		retval.Add("DocumentId", tmp);
	}

	tmp = obj.MimeType;
	if (tmp != null)
	{
		retval.Add("MimeType", tmp);
	}

	tmp = obj.TheName;
	if (tmp != null)
	{
		retval.Add("TheName", tmp);
	}

	tmp = obj.Description;
	if (tmp != null)
	{
		retval.Add("Description", tmp);
	}

	tmp = obj.TheSize;
	if (tmp != null)
	{
		retval.Add("TheSize", tmp);
	}

	// Content is added as one value after the metadata keys, and a null value leaves the key out.
	tmp = obj.Content;
	if (tmp != null)
	{
		retval.Add("Content", tmp);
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
	object tmp = null;
	KeyValueCollection retval = new KeyValueCollection();

	// The only key this event can hold is "DocumentId". Without it, the collection is empty.
	tmp = obj.DocumentId;
	if (tmp != null)
	{
		retval.Add("DocumentId", tmp);
	}

	return retval;
}

	}
}
