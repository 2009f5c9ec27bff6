/*
 * Converts the email protocol's messages to KeyValueCollection form, with FillActions registering
 * one binding action per field name and Create building an empty message from its name.
 * Marshal(object) picks a typed overload by runtime type. Each overload copies only the non-null
 * fields into a new collection. The request overload calls back into Marshal for user data and for
 * each attachment.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Collections.Internal;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail
{
	public class EspEmailFactory : AbstractBindingFactory
	{
		/// <summary>
		///Initializes a new instance of the <see cref="EspEmailFactory"/> class.
		/// </summary>
		public EspEmailFactory() 
			: base(new EspEmailMessagesResolver())
		{
		}

		/// <summary>
		/// Actions are keyed by bare field name, so the attachment fields (FileName, ContentType,
		/// Content) share one key space with the message fields. The keys match the ones written by
		/// the Marshal overloads below.
		/// </summary>
		protected override void FillActions()
		{
			actions.Add("Subject", new RequestCreateWebEmailInSubjectAction());			
			actions.Add("Text", new RequestCreateWebEmailInTextAction());			
			actions.Add("Mailbox", new RequestCreateWebEmailInMailboxAction());			
			actions.Add("ParentId", new RequestCreateWebEmailInParentIdAction());			
			actions.Add("FromAddress", new RequestCreateWebEmailInFromAddressAction());			
			actions.Add("FirstName", new RequestCreateWebEmailInFirstNameAction());			
			actions.Add("LastName", new RequestCreateWebEmailInLastNameAction());			
			actions.Add("SubscriberId", new RequestCreateWebEmailInSubscriberIdAction());			
			actions.Add("UserData", new RequestCreateWebEmailInUserDataAction());			
			actions.Add("Attachments", new RequestCreateWebEmailInAttachmentsAction());			
			actions.Add("FileName", new RequestCreateWebEmailInEmailAttachmentFileNameAction());			
			actions.Add("ContentType", new RequestCreateWebEmailInEmailAttachmentContentTypeAction());			
			actions.Add("Content", new RequestCreateWebEmailInEmailAttachmentContentAction());			
			actions.Add("NewInteractionId", new EventCreateWebEmailInNewInteractionIdAction());			
			actions.Add("UserData", new EventCreateWebEmailInUserDataAction());			
			actions.Add("FaultCode", new EventErrorFaultCodeAction());			
			actions.Add("FaultString", new EventErrorFaultStringAction());
		}

		/// <summary>
		/// Dispatches on runtime type to the typed overload. Anything else is cast with as, so a
		/// KeyValueCollection comes back as the same instance, while any other type, or null,
		/// yields null.
		/// </summary>
		public override KeyValueCollection Marshal(object obj)
		{
			if (obj is Torravan.Platform.WebMedia.Protocols.EspEmail.Requests.RequestCreateWebEmailIn)
			{
				return Marshal((Requests.RequestCreateWebEmailIn)obj);
			}

			if (obj is Torravan.Platform.WebMedia.Protocols.EspEmail.Events.EventCreateWebEmailIn)
			{
				return Marshal((Events.EventCreateWebEmailIn)obj);
			}

			if (obj is Torravan.Platform.WebMedia.Protocols.EspEmail.Events.EventError)
			{
				return Marshal((Events.EventError)obj);
			}

			return obj as KeyValueCollection;
		}

		/// <summary>
		/// Copies each non-null property under its own name, so an unset field leaves no key at all
		/// rather than a null value.
		/// </summary>
		public KeyValueCollection Marshal(WebMedia.Protocols.EspEmail.Requests.RequestCreateWebEmailIn obj)
		{
			object tempValue = null;
			KeyValueCollection res = new KeyValueCollection();

			tempValue = obj.Subject;
			if (tempValue != null)
			{
				res.Add("Subject", tempValue);
			}
			
			tempValue = obj.Text;
			if (tempValue != null)
			{
				res.Add("Text", tempValue);
			}
			
			tempValue = obj.Mailbox;
			if (tempValue != null)
			{
				res.Add("Mailbox", tempValue);
			}
			
			tempValue = obj.ParentId;
			if (tempValue != null)
			{
				res.Add("ParentId", tempValue);
			}
			
			tempValue = obj.FromAddress;
			if (tempValue != null)
			{
				res.Add("FromAddress", tempValue);
			}
			
			tempValue = obj.FirstName;
			if (tempValue != null)
			{
				res.Add("FirstName", tempValue);
			}
			
			tempValue = obj.LastName;
			if (tempValue != null)
			{
				res.Add("LastName", tempValue);
			}
			
			tempValue = obj.SubscriberId;
			if (tempValue != null)
			{
				res.Add("SubscriberId", tempValue);
			}
			
			tempValue = obj.UserData;
			if (tempValue != null)
			{
				res.Add("UserData", Marshal(obj.UserData));
			}
		
			tempValue = obj.Attachments;
			if (tempValue != null)
			{
				// Each attachment becomes its own nested collection. The call is one Add per item,
				// all under the same key Attachments.
				foreach (WebMedia.Protocols.EspEmail.EmailAttachment item in obj.Attachments)
				{
					res.Add("Attachments", Marshal(item));
				}
			}

			return res;
		}


		/// <summary>
		/// Builds the nested collection for one attachment with the same skip-null rule as the
		/// request.
		/// </summary>
		public KeyValueCollection Marshal(WebMedia.Protocols.EspEmail.EmailAttachment obj)
		{
			object tempValue = null;
			KeyValueCollection res = new KeyValueCollection();

			tempValue = obj.FileName;
			if (tempValue != null)
			{
				res.Add("FileName", tempValue);
			}
			
			tempValue = obj.ContentType;
			if (tempValue != null)
			{
				res.Add("ContentType", tempValue);
			}
			
			tempValue = obj.Content;
			if (tempValue != null)
			{
				// The byte array is stored as is, without any encoding.
				res.Add("Content", tempValue);
			}
		

			return res;
		}

		public KeyValueCollection Marshal(WebMedia.Protocols.EspEmail.Events.EventCreateWebEmailIn obj)
		{
			object tempValue = null;
			KeyValueCollection res = new KeyValueCollection();

			tempValue = obj.NewInteractionId;
			if (tempValue != null)
			{
				res.Add("NewInteractionId", tempValue);
			}
			
			tempValue = obj.UserData;
			if (tempValue != null)
			{
				// UserData is a KeyValueCollection, so this call binds to Marshal(object) and
				// stores the same collection instance, not a copy.
				res.Add("UserData", Marshal(obj.UserData));
			}
		

			return res;
		}

		public KeyValueCollection Marshal(WebMedia.Protocols.EspEmail.Events.EventError obj)
		{
			object tempValue = null;
			KeyValueCollection res = new KeyValueCollection();

			// The fault code goes through ErrorCodesEnumConverter before storing, and the key is
			// skipped when that conversion returns null.
			tempValue = ErrorCodesEnumConverter.FromEnum(obj.FaultCode);

			if (tempValue != null)
			{
				res.Add("FaultCode", tempValue);
			}
			tempValue = obj.FaultString;
			if (tempValue != null)
			{
				res.Add("FaultString", tempValue);
			}
		

			return res;
		}

		/// <summary>
		/// Creates a message by its name.
		/// </summary>
		/// <param name="key">The name of the message to be created. For example, RequestCreateWebEmailIn or EventError.</param>
		/// <returns>The object in question.</returns>
		public static object Create(string key)
		{
			// Matches only the three exact message names. Any other key, including null, falls
			// through to return null.
			switch (key)
			{
				case "RequestCreateWebEmailIn":
					return new Torravan.Platform.WebMedia.Protocols.EspEmail.Requests.RequestCreateWebEmailIn();
				case "EventCreateWebEmailIn":
					return new Torravan.Platform.WebMedia.Protocols.EspEmail.Events.EventCreateWebEmailIn();
				case "EventError":
					return new Torravan.Platform.WebMedia.Protocols.EspEmail.Events.EventError();

			}
			return null;
		}

		public static bool IsListEmpty(object obj)
		{
			// Returns false for every argument, null included.
			return false;
		}
	}
}
